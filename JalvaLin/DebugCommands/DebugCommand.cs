using System.Collections.Generic;

namespace JalvaLin.DebugCommands
{
    /// <summary>
    /// Base for debug console commands. A command either overrides Run directly or registers named
    /// targets that the default Run dispatches to.
    /// </summary>
    public abstract class DebugCommand
    {
        /// <summary>
        /// If true the command will not be shown when help commands
        /// </summary>
        private bool b_HiddenCommand;
        public bool HiddenCommand
        {
            get
            {
                return b_HiddenCommand;
            }
            protected set
            {
                b_HiddenCommand = value;
            }
        }

        /// <summary>
        /// The name of this command
        /// </summary>
        private string s_Name;
        public string Name
        {
            get
            {
                return s_Name;
            }
            protected set
            {
                s_Name = value;
            }
        }

        /// <summary>
        /// The message that will display as the main help message
        /// for this command.
        /// </summary>
        private string s_Help;
        public string Help
        {
            get
            {
                return s_Help;
            }
            protected set
            {
                s_Help = value;
            }
        }

        /// <summary>
        /// The list of targets for this command
        /// </summary>
        public List<DebugCommandTarget> TargetList
        {
            get
            {
                return list_Targets;
            }
        }

        protected List<DebugCommandTarget> list_Targets = new List<DebugCommandTarget>();

        /// <summary>
        /// Adds a new command target to this DebugCommand
        /// </summary>
        /// <param name="target">The target</param>
        /// <returns>True if the add was successful, false if a command target already exists that uses the same name</returns>
        public bool AddTarget(DebugCommandTarget target)
        {
            // Target names must be unique within a command. A duplicate is rejected and the list
            // is left unchanged.
            int imax = list_Targets.Count;

            for (int x = 0; x < imax; x++)
            {
                // This uses ordinal, case-sensitive string equality, so names that differ only in
                // case both fit.
                if (list_Targets[x].Name == target.Name)
                {
                    return false;
                }
            }

            list_Targets.Add(target);
            return true;
        }

        /// <summary>
        /// Runs the debug command
        /// </summary>
        /// <param name="s2">The target name, this is ignored if HiddenCommand is true, this is the first string</param>
        /// <param name="s3">The actions parameters, this is the second string</param>
        /// <param name="message">The messages given back when the commadn was not run</param>
        /// <returns>True if the command executed successfully, false if it failed</returns>
        public virtual bool Run(string s2, string s3, ref string message)
        {
            // HELP is checked before any target, so a target named HELP can never be reached
            // through this Run.
            if (s2 == "HELP")
            {
                ShowHelp();
                return true;
            }

            // The first target whose name matches runs and decides the result. The list is also
            // reachable through TargetList, which bypasses the uniqueness check in AddTarget.
            foreach (DebugCommandTarget target in list_Targets)
            {
                if (target.Name == s2)
                    return target.Run(s3, ref message);
            }
            // A null s2 also ends here, and it concatenates as an empty target name.
            message = "Target " + s2 + " is not valid for the " + this.Name + " command";
            return false;
        }

        /// <summary>
        /// Shows the help for this debug command
        /// </summary>
        private void ShowHelp()
        {
            Debug.WriteConsoleMessage(this.Name + " " + this.Help, Debug.ConsoleMessageType.Message);
            foreach (DebugCommandTarget target in list_Targets)
            {
                // Hidden targets still run when named; they are only left out of the help listing.
                if (!target.HiddenCommand)
                    Debug.WriteConsoleMessage(this.Name + " " + target.Name + " - " + target.Help, Debug.ConsoleMessageType.Message);
            }
        }
    }
}
