/*
 * Hidden debug command HELLO that ignores its arguments, prints one fixed reply to the debug
 * console and always reports success.
 */
namespace JalvaLin.DebugCommands
{
    public class DC_Hello : DebugCommand
    {
        public DC_Hello()
        {
            Name = "HELLO";
            HiddenCommand = true;
        }

        public override bool Run(string s2, string s3, ref string message)
        {
            Debug.WriteConsoleMessage("Why are you trying to talk to a computer?", Debug.ConsoleMessageType.Message);
            return true;
        }
    }
}
