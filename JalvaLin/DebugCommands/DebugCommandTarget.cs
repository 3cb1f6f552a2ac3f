namespace JalvaLin.DebugCommands
{
    /// <summary>
    /// A target is itself a DebugCommand, so it shares Name, Help and HiddenCommand. Its owning
    /// command invokes it through the single-string Run.
    /// </summary>
    public abstract class DebugCommandTarget : DebugCommand
    {
        /// <summary>
        /// The debug command that this target belogs to
        /// </summary>
        private string s_DebugCommand;
        public string DebugCommand
        {
            get
            {
                return s_DebugCommand;
            }
            protected set
            {
                s_DebugCommand = value;
            }
        }

        /// <summary>
        /// DebugCommandTargets only override the abstract version of Run()
        /// </summary>
        public abstract bool Run(string s3, ref string message);

        /// <summary>
        /// Run with a target name >> this is blank, please call the proper Run()
        /// </summary>
        public override bool Run(string s2, string s3, ref string message)
        {
            // In this class the two-string form always fails, so a target does not dispatch to
            // targets of its own.
            return false;
        }
    }
}
