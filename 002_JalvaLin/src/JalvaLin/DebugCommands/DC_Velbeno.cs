namespace JalvaLin.DebugCommands
{
    public class DC_Velbeno : DebugCommand
    {
        public DC_Velbeno()
        {
            Name = "VELBENO";
            HiddenCommand = true;
        }

        public override bool Run(string s2, string s3, ref string message)
        {
            Debug.WriteConsoleMessage("Velbeno was here.", Debug.ConsoleMessageType.Message);
            return true;
        }
    }
}
