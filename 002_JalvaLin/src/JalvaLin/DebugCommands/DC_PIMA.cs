namespace JalvaLin.DebugCommands
{
    public class DC_PIMA : DebugCommand
    {
        public DC_PIMA()
        {
            Name = "PIMA";
            HiddenCommand = true;
        }

        public override bool Run(string s2, string s3, ref string message)
        {
            Debug.WriteConsoleMessage("The feeling is mutual.", Debug.ConsoleMessageType.Message);
            return true;
        }
    }
}
