using System.IO;
using System.Reflection;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace SPAInternal
{
    /// <summary>
    /// Starts, finds and shows the Office applications the renderers and reports drive.
    /// </summary>
    public static class OfficeUtils
    {
        /// <summary>
        /// Each check only loads the interop assembly; it does not start the application.
        /// </summary>
        public static bool IsWordInstalled()
        {
            return CanStart("Microsoft.Office.Interop.Word");
        }

        public static bool IsExcelInstalled()
        {
            return CanStart("Microsoft.Office.Interop.Excel");
        }

        public static bool IsPowerPointInstalled()
        {
            return CanStart("Microsoft.Office.Interop.PowerPoint");
        }

        /// <summary>
        /// A new instance is started only when Running is null; otherwise the object Running yields
        /// is returned. Excel and PowerPoint below follow the same rule.
        /// </summary>
        public static Word._Application GetWordInstance()
        {
            return Word.Application.Running ?? new Word.Application();
        }

        public static Excel._Application GetExcelInstance()
        {
            return Excel.Application.Running ?? new Excel.Application();
        }

        public static PowerPoint._Application GetPowerPointInstance()
        {
            return PowerPoint.Application.Running ?? new PowerPoint.Application();
        }

        /// <summary>
        /// Only sets Visible, and a null app is ignored. The Excel and Project variants below do
        /// the same.
        /// </summary>
        public static void ForceWordToForeground(Word._Application app)
        {
            if (app != null)
            {
                app.Visible = true;
            }
        }

        public static void ForceExcelToForeground(Excel._Application app)
        {
            if (app != null)
            {
                app.Visible = true;
            }
        }

        public static void ForceProjectToForeground(MSProject.Application app)
        {
            if (app != null)
            {
                app.Visible = true;
            }
        }

        /// <summary>
        /// True when the application's automation assembly can be loaded, so the application can be started.
        /// </summary>
        private static bool CanStart(string interopAssemblyName)
        {
            // FileNotFoundException and FileLoadException both derive from IOException and give
            // false; other failures, such as BadImageFormatException, reach the caller.
            try
            {
                return Assembly.Load(interopAssemblyName) != null;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
