using System;
using System.Collections.Generic;
using System.IO;
using SPAInternal;
using SPAInternal.Objects;

namespace SPA
{
    /// <summary>
    /// The program's own surface: the licence check, then scoring and the tools.
    /// </summary>
    public class SPAAutomation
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
