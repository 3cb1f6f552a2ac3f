namespace JalvaLin.DebugCommands
{
    public class DC_Velravio : DebugCommand
    {
        public DC_Velravio()
        {
            Name = "VELRAVIO";
            HiddenCommand = true;
        }

        public override bool Run(string s2, string s3, ref string message)
        {
            Debug.WriteConsoleMessage("Velravio was here first.", Debug.ConsoleMessageType.Message);
            return true;
        }
    }
}
