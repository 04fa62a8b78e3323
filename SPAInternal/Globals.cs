/*
 * Application-wide names and a log that is created lazily on first access, after its folders under
 * the user's roaming application data have been made.
 */
using System;
using SPACommon;

namespace SPAInternal
{
    public class Globals
    {
        public static string ApplicationTitle = "Belrovel Project Analyzer";
        /// <summary>
        /// Builds the organization segment from its own literal rather than from Organization
        /// below, so changing one field does not change the other.
        /// </summary>
        public static string AppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Belrovel Software\\" + ApplicationTitle;
        public static string Organization = "Belrovel Software";
        private static SPLog log = null;
        public static SPLog Log
        {
            get
            {
                // On the first read, makes sure the organization folder and the application folder
                // inside it exist, then opens the log there at Verbose level; later reads return
                // the same instance.
                if (log == null)
                {
                    string organizationPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + Organization;
                    if (!System.IO.Directory.Exists(organizationPath))
                    {
                        System.IO.Directory.CreateDirectory(organizationPath);
                    }
                    string appPath = organizationPath + "\\" + ApplicationTitle;
                    if (!System.IO.Directory.Exists(appPath))
                    {
                        System.IO.Directory.CreateDirectory(appPath);
                    }
                    log = new SPLog(appPath, LogType.Verbose);
                }
                return log;
            }
        }

    }
}
