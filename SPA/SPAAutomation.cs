using System;
using SPAInternal;

namespace SPA
{
    /// <summary>
    /// The program's own surface: the licence check, then scoring and the tools.
    /// </summary>
    public class SPAAutomation
    {
        /// <summary>
        /// Returns True if the licence allows the program to run.
        /// </summary>
        public bool Initialize()
        {
            return KeyManager.AllowRun();
        }
    }
}
