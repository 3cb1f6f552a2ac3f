using System;
using JalvaLin;

namespace Octopede
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Debug builds run with no handler, so exceptions reach the debugger. Other builds
            // catch every exception and exit with no message.
            if (Engine.Build == Engine.BuildMode.Debug)
            {
                Engine.GameSkeleton = new OctopedeSkeleton();
                Engine.Instance.Run();
            }
            else
            {
                try
                {
                    Engine.GameSkeleton = new OctopedeSkeleton();
                    Engine.Instance.Run();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
