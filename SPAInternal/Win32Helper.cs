using System;
using System.IO;
using System.Windows;
using System.Windows.Interop;

namespace SPAInternal
{
    /// <summary>
    /// The program's own folders: where it is installed, its templates, and where its documents go; and its WPF application.
    /// </summary>
    public static class Win32Helper
    {
        public static string GetSPALocation()
        {
            // CodeBase is a file URI, so it is parsed and LocalPath used. It gives the assembly's
            // original location even when the assembly runs from a shadow copy.
            return Path.GetDirectoryName(new Uri(typeof(Win32Helper).Assembly.CodeBase).LocalPath);
        }

        public static string GetLocalPath(string relativePath)
        {
            return Path.Combine(GetSPALocation(), relativePath);
        }

        public static string GetSPATemplateLocation()
        {
            return Path.Combine(GetSPALocation(), "Templates");
        }

        public static string GetSPADocumentOutputLocation()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Globals.ApplicationTitle);
            // Does nothing if the folder exists, so the returned folder always exists.
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Shows a WPF window as a dialog. The program's windows take the application's main window as their owner: here an
        /// invisible one, created (not shown) with the application before the first window. Throws where WPF cannot run.
        /// </summary>
        public static void ShowDialog(Func<Window> createWindow)
        {
            // Only one Application can be created per AppDomain. This check keeps a second call
            // from creating another.
            if (Application.Current == null)
            {
                Application application = new Application();
                application.MainWindow = new Window();
                new WindowInteropHelper(application.MainWindow).EnsureHandle();
            }
            createWindow().ShowDialog();
        }
    }
}
