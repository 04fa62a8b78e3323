using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using pculib;
using SPA.Tools;
using SPA.Tools.criticalpath;
using SPAInternal;
using SPAInternal.Objects;

namespace SPA
{
    /// <summary>
    /// The program's own surface: the licence check, then scoring and the tools.
    /// </summary>
    public class SPAAutomation : ISPAAutomation
    {
        private List<string> errorList = new List<string>();

        /// <summary>
        /// Why the last command failed.
        /// </summary>
        public List<string> ErrorList
        {
            get { return errorList; }
        }

        /// <summary>
        /// Returns True if the licence allows the program to run.
        /// </summary>
        public bool Initialize()
        {
            return KeyManager.AllowRun();
        }

        /// <summary>
        /// Scores a project file with the report sets of the item set. Returns false if the file cannot be imported or a
        /// report fails; ErrorList says why.
        /// </summary>
        public bool DoScore(string fileName)
        {
            Globals.Log.WriteLogLine(LogType.Info, "Scoring " + fileName);
            ProjectSetItem projectSet = new ProjectSetItem { Name = Path.GetFileName(fileName), Singleton = true };
            projectSet.ProjectFiles.Add(new ProjectFileSet { FileName = Path.GetFullPath(fileName) });
            List<ReportSetItem> reportSets = new List<ReportSetItem>();
            AddReportSets(new TreeSetItemManager().LoadTreeItems(Path.Combine(Globals.AppDataFolder, "ItemSet.xml")), reportSets);

            ReportCaller reportCaller = new ReportCaller();
            bool scored = reportCaller.Run(new AnalysisSetItem
            {
                AnalysisSetName = projectSet.Name,
                ProjectSets = new List<ProjectSetItem> { projectSet },
                ReportItems = reportSets
            });
            errorList = reportCaller.ErrorList;
            return scored;
        }

        /// <summary>
        /// Opens a project file in MS Project as its active project, the one the tools work on. Returns false if it cannot be
        /// opened; ErrorList says why.
        /// </summary>
        public bool OpenProject(string fileName)
        {
            try
            {
                new PCUtil().LaunchProject().FileOpen(Path.GetFullPath(fileName), true);
                return true;
            }
            catch (COMException ex)
            {
                errorList.Add(ex.Message);
                return false;
            }
        }

        public void RunLongestPath()
        {
            LongestPathSettings settings = new LongestPathSettings
            {
                LongestPathUseProjectStart = true,
                LongestPathUseProjectEnd = true,
                ApplicationDirectory = Win32Helper.GetSPALocation(),
                ApplicationFolder = Globals.AppDataFolder,
                ApplicationTitle = Globals.ApplicationTitle
            };
            ShowTool("Trace Tool", () => new LongestPath(new PCUtil().LaunchProject(), settings));
        }

        public void RunScheduleCompare()
        {
            ShowTool("Schedule Comparison Tool", () => new ScheduleCompare(new PCUtil().LaunchProject(), Globals.AppDataFolder, Globals.ApplicationTitle));
        }

        public void RunCircularDependencyCheck()
        {
            ShowTool("Circular Dependency Checker", () => new CircularDependencyChecker(new PCUtil().LaunchProject(), Globals.AppDataFolder, Globals.ApplicationTitle));
        }

        public void RunDCMAAssessment()
        {
            ShowTool("DCMA 14 Point Assessment", () => new DCMA14ptAssessment(new PCUtil().LaunchProject(), Globals.AppDataFolder, Globals.ApplicationTitle));
        }

        public void Return()
        {
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Shows a tool window until the user closes it; a window that cannot be shown (as under Mono, which has no WPF) is
        /// reported in ErrorList.
        /// </summary>
        private void ShowTool(string toolName, Func<Window> createWindow)
        {
            try
            {
                Win32Helper.ShowDialog(createWindow);
            }
            catch (Exception ex)
            {
                errorList.Add("The " + toolName + " window could not be shown: " + ex.Message);
            }
        }

        private static void AddReportSets(IEnumerable<TreeSetItem> items, List<ReportSetItem> reportSets)
        {
            foreach (TreeSetItem item in items)
            {
                if (item.SetItem is ReportSetItem)
                {
                    reportSets.Add((ReportSetItem)item.SetItem);
                }
                AddReportSets(item.Children, reportSets);
            }
        }
    }
}
