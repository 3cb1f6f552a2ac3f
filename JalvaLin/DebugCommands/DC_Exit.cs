namespace JalvaLin.DebugCommands
{
    /// <summary>
    /// Debug console command that ignores its target and parameters, asks the engine to exit, and
    /// always reports success.
    /// </summary>
    public class DC_Exit : DebugCommand
    {
        /// <summary>
        /// Constructs and initializes the DebugCommand
        /// </summary>
        public DC_Exit()
        {
            this.Name = "EXIT";
            this.HiddenCommand = false;
            this.Help = "is used to force the engine to exit";
        }

        /// <summary>
        /// Runs the debug command
        /// </summary>
        /// <param name="s2">The target name, this is ignored if HiddenCommand is true, this is the first string</param>
        /// <param name="s3">The actions parameters, this is the second string</param>
        /// <param name="message">The messages given back when the commadn was not run</param>
        /// <returns>True if the command executed successfully, false if it failed</returns>
        public override bool Run(string s2, string s3, ref string message)
        {
            // The base Run is never called, so a HELP target gets no special handling here.
            Engine.Instance.Exit();
            return true;
        }
    }
}
