using System;
using System.IO;

namespace SPAInternal
{
    /// <summary>
    /// The program's own folders: where it is installed, its templates, and where its documents go.
    /// </summary>
    public static class Win32Helper
    {
        public static string GetSPALocation()
        {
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
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
