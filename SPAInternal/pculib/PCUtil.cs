using Microsoft.Office.Interop.MSProject;

namespace pculib
{
    /// <summary>
    /// The connection to Microsoft Project: one running application per process.
    /// </summary>
    public class PCUtil
    {
        /// <summary>
        /// Static, so every PCUtil instance hands out the same Project application. TaskAbstracter
        /// and the checker window drive one Project.
        /// </summary>
        private static Application application;

        public Application LaunchProject()
        {
            if (application == null)
            {
                application = new Application();
            }
            return application;
        }
    }
}
