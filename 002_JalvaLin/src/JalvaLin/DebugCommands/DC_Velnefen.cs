namespace JalvaLin.DebugCommands
{
    public class DC_Velnefen : DebugCommand
    {
        public DC_Velnefen()
        {
            Name = "VELNEFEN";
            HiddenCommand = true;
        }

        public override bool Run(string s2, string s3, ref string message)
        {
            Debug.WriteConsoleMessage("Velnefen was here too.", Debug.ConsoleMessageType.Message);
            return true;
        }
    }
}
