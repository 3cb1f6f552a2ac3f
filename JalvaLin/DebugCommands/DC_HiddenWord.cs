namespace JalvaLin.DebugCommands
{
    /// <summary>
    /// A hidden word: not listed by HELP, it answers with one console line of its own (as HELLO does)
    /// </summary>
    public abstract class DC_HiddenWord : DebugCommand
    {
        string s_Reply;

        /// <summary>
        /// Help stays unset; HELP and SpitCommands skip hidden commands anyway.
        /// </summary>
        protected DC_HiddenWord(string name, string reply)
        {
            Name = name;
            HiddenCommand = true;
            s_Reply = reply;
        }

        /// <summary>
        /// Ignores target and value and always succeeds. The console's echo of the word is written
        /// after the reply, so it lands just below it.
        /// </summary>
        public override bool Run(string s2, string s3, ref string message)
        {
            Debug.WriteConsoleMessage(s_Reply, Debug.ConsoleMessageType.Message);
            return true;
        }
    }

    public class DC_Play : DC_HiddenWord
    {
        public DC_Play() : base("PLAY", "You want to play? Close the console and pick Start Game.") { }
    }

    public class DC_FOAD : DC_HiddenWord
    {
        public DC_FOAD() : base("FOAD", "Charming. The console will pretend it did not hear that.") { }
    }

    public class DC_PIMA : DC_HiddenWord
    {
        public DC_PIMA() : base("PIMA", "The feeling is mutual.") { }
    }

    public class DC_Charlie : DC_HiddenWord
    {
        public DC_Charlie() : base("CHARLIE", "Charlie is not here right now. Try again later.") { }
    }

    public class DC_Velbeno : DC_HiddenWord
    {
        public DC_Velbeno() : base("VELBENO", "Velbeno was here.") { }
    }

    public class DC_Velnefen : DC_HiddenWord
    {
        public DC_Velnefen() : base("VELNEFEN", "Velnefen was here too.") { }
    }

    public class DC_Velravio : DC_HiddenWord
    {
        public DC_Velravio() : base("VELRAVIO", "Velravio was here first.") { }
    }
}
