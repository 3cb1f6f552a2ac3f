/*
 * Registers a debug command named "GAME" with two targets, RESTART and END. Each target's Run
 * ignores its arguments, calls one method on the GameBase singleton and reports success.
 */
namespace JalvaLin.DebugCommands
{
    /// <summary>
    /// Gives access to general game methods
    /// </summary>
    public class DC_Game : DebugCommand
    {
        public DC_Game()
        {
            Name = "GAME";
            HiddenCommand = false;
            Help = "is used to access general game methods";
            // The targets added to list_Targets are the sub-commands that GAME offers.
            list_Targets.Add(new DCT_Game_Restart());
            list_Targets.Add(new DCT_Game_End());
        }
    }

    public class DCT_Game_Restart : DebugCommandTarget
    {
        public DCT_Game_Restart()
        {
            DebugCommand = "GAME";
            Name = "RESTART";
            Help = "Restarts the game";
            HiddenCommand = false;
        }

        /// <summary>
        /// Ignores s3 and message and always returns true, so a restart is never reported as
        /// failed.
        /// </summary>
        public override bool Run(string s3, ref string message)
        {
            GameBase.Instance.StartNewGame();
            return true;
        }
    }

    public class DCT_Game_End : DebugCommandTarget
    {
        public DCT_Game_End()
        {
            DebugCommand = "GAME";
            Name = "END";
            Help = "Ends the game";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            GameBase.Instance.GameOver();
            return true;
        }
    }
}
