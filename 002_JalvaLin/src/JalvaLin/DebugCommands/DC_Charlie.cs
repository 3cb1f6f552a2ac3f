namespace JalvaLin.DebugCommands
{
    public class DC_Charlie : DebugCommand
    {
        public DC_Charlie()
        {
            Name = "CHARLIE";
            HiddenCommand = true;
        }

        public override bool Run(string s2, string s3, ref string message)
        {
            Debug.WriteConsoleMessage("Charlie is not here right now. Try again later.", Debug.ConsoleMessageType.Message);
            return true;
        }
    }
}
