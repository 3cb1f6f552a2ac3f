namespace JalvaLin.DebugCommands
{
    public class DC_Play : DebugCommand
    {
        public DC_Play()
        {
            Name = "PLAY";
            HiddenCommand = true;
        }

        public override bool Run(string s2, string s3, ref string message)
        {
            Debug.WriteConsoleMessage("You want to play? Close the console and pick Start Game.", Debug.ConsoleMessageType.Message);
            return true;
        }
    }
}
