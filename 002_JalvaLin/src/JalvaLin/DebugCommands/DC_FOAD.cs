namespace JalvaLin.DebugCommands
{
    public class DC_FOAD : DebugCommand
    {
        public DC_FOAD()
        {
            Name = "FOAD";
            HiddenCommand = true;
        }

        public override bool Run(string s2, string s3, ref string message)
        {
            Debug.WriteConsoleMessage("Charming. The console will pretend it did not hear that.", Debug.ConsoleMessageType.Message);
            return true;
        }
    }
}
