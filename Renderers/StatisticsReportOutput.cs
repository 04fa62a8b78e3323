/*
 * Builds an Excel worksheet per project key showing, for each criterion, how many of its matched
 * tasks fall into the LOE, discrete and PPkg categories and how many are detail tasks.
 * LoadSettings parses the settings dictionary into one MappingRelationship plus a field name and
 * value per category, and both Initialize and ShowCustomSettingsForm call it. RenderOutput calls
 * ProcessReport for each key, which checks preconditions and may start Microsoft Project. It then
 * rebuilds the shared task-id lists through BuildTaskMappingValues, turns each output item into a
 * DetailLineItem, and passes the rows to GenerateOutput to write through Excel interop. A task
 * joins a category either by ValueMatches on its fields or by appearing under a named Project
 * filter.
 */
using Microsoft.Office.Interop.Excel;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;
using System;
using System.Collections.Generic;
using System.Linq;
using office = Microsoft.Office.Interop.Excel;
using pculib;

namespace Renderers
{
    public class StatisticsReportOutput : IOutputRenderer
    {
        /// <summary>
        /// Chooses how each category is found. FlagField tests a flag field, Filter applies a named
        /// Project filter, and NotIdentified blocks rendering. Any other value compares the field's
        /// text with the configured value.
        /// </summary>
        private MappingRelationship PPkgMappingRelationship;
        private MappingRelationship LOEMappingRelationship;
        private MappingRelationship DiscreteMappingRelationship;

        /// <summary>
        /// Project instance, set only when some category uses Filter. BuildTaskMappingValues reads
        /// filtered tasks through it.
        /// </summary>
        private Microsoft.Office.Interop.MSProject.Application app;

        /// <summary>
        /// Task ids per category, cleared and rebuilt on each ProcessReport call. Field-matched
        /// entries hold the task's UniqueID, and filter entries hold "projectFile|UniqueID". Both
        /// forms are compared with each item's MatchedIds exactly as stored.
        /// </summary>
        List<string> loeTasks = new List<string>();
        List<string> discreteTasks = new List<string>();
        List<string> ppkgTasks = new List<string>();
        List<string> detailTasks = new List<string>();

        /// <summary>
        /// Passed for optional COM arguments left at their defaults.
        /// </summary>
        private object missing = System.Type.Missing;

        /// <summary>
        /// Either a CriteriaFieldType name for field matching or a Project filter name when the
        /// relationship is Filter, plus the text a field must equal.
        /// </summary>
        string LOEFieldName = "";
        string LOETextFieldValue = "";

        string PPkgFieldName = "";
        string PPkgFieldValue = "";

        string DiscreteFieldName = "";
        string DiscreteFieldValue = "";

        private string lastError = "";

        #region IOutputRenderer Members

        public event SPACommon.OutputRequestDelegate OutputRequest;

        /// <summary>
        /// Loads the stored settings first so the form opens on them. On OK the edited values go
        /// both into the fields and into the dictionary, with the enums written by ToString so
        /// LoadSettings can parse them back. The method returns true whether the dialog was
        /// accepted or cancelled.
        /// </summary>
        public bool ShowCustomSettingsForm(ref Dictionary<string, string> settings)
        {
            LoadSettings(settings);

            StatisticsReport settingsForm = new StatisticsReport();
            settingsForm.LOEMappingRelationship = this.LOEMappingRelationship;
            settingsForm.PPkgMappingRelationship = this.PPkgMappingRelationship;
            settingsForm.DiscreteMappingRelationship = this.DiscreteMappingRelationship;
            settingsForm.LOEFieldName = this.LOEFieldName;
            settingsForm.LOETextFieldValue = this.LOETextFieldValue;
            settingsForm.PPkgFieldName = this.PPkgFieldName;
            settingsForm.PPkgFieldValue = this.PPkgFieldValue;
            settingsForm.DiscreteFieldName = this.DiscreteFieldName;
            settingsForm.DiscreteFieldValue = this.DiscreteFieldValue;
            if (settingsForm.ShowDialog() == true)
            {
                this.LOEMappingRelationship = settingsForm.LOEMappingRelationship;
                this.PPkgMappingRelationship = settingsForm.PPkgMappingRelationship;
                this.DiscreteMappingRelationship = settingsForm.DiscreteMappingRelationship;
                this.LOEFieldName = settingsForm.LOEFieldName;
                this.LOETextFieldValue = settingsForm.LOETextFieldValue;
                this.PPkgFieldName = settingsForm.PPkgFieldName;
                this.PPkgFieldValue = settingsForm.PPkgFieldValue;
                this.DiscreteFieldName = settingsForm.DiscreteFieldName;
                this.DiscreteFieldValue = settingsForm.DiscreteFieldValue;

                settings["LOEMappingRelationship"] = settingsForm.LOEMappingRelationship.ToString();
                settings["PPkgMappingRelationship"] = settingsForm.PPkgMappingRelationship.ToString();
                settings["DiscreteMappingRelationship"] = settingsForm.DiscreteMappingRelationship.ToString();
                settings["LOEFieldName"] = settingsForm.LOEFieldName;
                settings["LOETextFieldValue"] = settingsForm.LOETextFieldValue;
                settings["PPkgFieldName"] = settingsForm.PPkgFieldName;
                settings["PPkgFieldValue"] = settingsForm.PPkgFieldValue;
                settings["DiscreteFieldName"] = settingsForm.DiscreteFieldName;
                settings["DiscreteFieldValue"] = settingsForm.DiscreteFieldValue;

            }
            return true;
        }

        /// <summary>
        /// Always returns true. A malformed relationship value throws from LoadSettings instead.
        /// </summary>
        public bool Initialize(Dictionary<string, string> settings)
        {
            this.LoadSettings(settings);
            return true;
        }

        /// <summary>
        /// Adds one worksheet per project key and stops at the first key that fails, leaving sheets
        /// already written in Excel. The reason is in LastError.
        /// </summary>
        public bool RenderOutput(ReportOutput reportOutput, FinalReportOutputInformation finalReportInfo)
        {
            foreach (string key in reportOutput.ProjectKeys)
            {
                if (!ProcessReport(reportOutput, key))
                {
                    return false;
                }
            }
            return true;
        }

        private bool ProcessReport(ReportOutput reportOutput, string key)
        {
            if (!OfficeUtils.IsExcelInstalled())
            {
                lastError = "Could not find an Excel installation";
                return false;
            }

            // Any category still NotIdentified fails the key before Project or Excel is touched.
            if (this.PPkgMappingRelationship == MappingRelationship.NotIdentified || this.LOEMappingRelationship == MappingRelationship.NotIdentified || this.DiscreteMappingRelationship == MappingRelationship.NotIdentified)
            {
                lastError = "One or more of task mappings are not defined.  Please click the links above to resolve";
                return false;
            }

            // Project is launched on each call when any category uses Filter, because
            // BuildTaskMappingValues reads filtered tasks through app.
            if (this.DiscreteMappingRelationship == MappingRelationship.Filter || this.LOEMappingRelationship == MappingRelationship.Filter || this.PPkgMappingRelationship == MappingRelationship.Filter)
            {
                PCUtil pcUtils = new PCUtil();
                app = pcUtils.LaunchProject(); 
                
            }

            this.BuildTaskMappingValues(reportOutput);
            List<DetailLineItem> lineItems = new List<DetailLineItem>();

            foreach (ReportOutputItem reportOutputItem in reportOutput.OutputItems)
            {
                // Each category's ids are kept where this item's MatchedIds for the key contain
                // them. Categories can overlap, so the four percentages need not add up to 1.
                List<string> loeTasksMatched = this.loeTasks.Where(v => reportOutputItem.Score[key].MatchedIds.Contains(v)).ToList();
                List<string> discreteTasksMatched = this.discreteTasks.Where(d => reportOutputItem.Score[key].MatchedIds.Contains(d)).ToList();
                List<string> ppkgTasksMatched = this.ppkgTasks.Where(p => reportOutputItem.Score[key].MatchedIds.Contains(p)).ToList();
                List<string> detailTasksMatched = this.detailTasks.Where(d => reportOutputItem.Score[key].MatchedIds.Contains(d)).ToList();
                double discretePercent = 0;
                double ppkgPercent = 0;
                double loePercent = 0;
                double detailPercent = 0;
                // Each fraction is the category count divided by the matched count. For example, 4
                // matched tasks of which 1 is discrete gives 0.25. With no matched tasks the
                // counts are also 0, and the check keeps every fraction at 0 instead of NaN.
                if (reportOutputItem.Score[key].MatchedIds.Count() != 0)
                {
                    discretePercent = (double)discreteTasksMatched.Count() / reportOutputItem.Score[key].MatchedIds.Count();
                    loePercent = (double)loeTasksMatched.Count() / reportOutputItem.Score[key].MatchedIds.Count();
                    ppkgPercent = (double)ppkgTasksMatched.Count() / reportOutputItem.Score[key].MatchedIds.Count();
                    detailPercent = (double)detailTasksMatched.Count() / reportOutputItem.Score[key].MatchedIds.Count();
                }
                lineItems.Add(
                    new DetailLineItem()
                    {
                        CriteriaName = reportOutputItem.Criteria.Name,
                        DiscreteTotal = discreteTasksMatched.Count(),
                        DiscretePercent = discretePercent,
                        LOETotal = loeTasksMatched.Count(),
                        LOEPercent = loePercent,
                        PPkgTotal = ppkgTasksMatched.Count(),
                        PPkgPercent = ppkgPercent,
                        DetailTotal = detailTasksMatched.Count(),
                        DetailPercent = detailPercent
                    }
                );
            }
            return this.GenerateOutput(reportOutput, lineItems, key);
        }

        /// <summary>
        /// First attaches to a running Excel through GetActiveObject, ignoring failure. If none is
        /// found it starts a new instance, and failure to start sets lastError and returns false.
        /// Every successful call adds a fresh sheet to the active workbook, creating a workbook if
        /// none is open.
        /// </summary>
        private bool GenerateOutput(ReportOutput reportOutput, List<DetailLineItem> lineItems, string key)
        {
            bool error = false;
            office.Application excelApp = null;
            try
            {
                //try to attach to an existing instance
                excelApp = System.Runtime.InteropServices.Marshal.GetActiveObject("Excel.Application") as office.Application;
            }
            catch (Exception) { }

            if (excelApp == null)
            {
                //try to launch a new instance of Excel
                try
                {
                    excelApp = new office.Application();
                    excelApp.Visible = true;
                }
                catch (Exception e)
                {
                    lastError = e.Message;
                    error = true;
                }
            }

            if (error == false && excelApp != null)
            {
                if (excelApp.ActiveWorkbook == null)
                {
                    excelApp.Workbooks.Add(missing);
                }
                office.Worksheet worksheet = excelApp.ActiveWorkbook.Sheets.Add(missing, missing, missing, missing) as office.Worksheet;
                this.SetCellText(worksheet, 1, 1, "Belrovel Project Analyzer Statistics Report - http://www.belrovel.example");
                this.SetCellText(worksheet, 2, 1, "Run Date: " + reportOutput.RunDate.ToString());
                this.SetCellText(worksheet, 3, 1, "Status Date: " + reportOutput.StatusDate.ToShortDateString());
                this.SetCellText(worksheet, 4, 1, "Starting Task: " + reportOutput.FirstTaskName);
                this.SetCellText(worksheet, 5, 1, "Ending Task: " + reportOutput.LastTaskName);
                // Summary tasks are derived rather than counted. For example, TotalTasks 120 with
                // 100 detail tasks prints "120 total tasks = 20 summary task(s) + 100 detail
                // task(s)".
                int summaryTasksCount = reportOutput.TotalTasks - this.detailTasks.Count();
                this.SetCellText(worksheet, 7, 1, reportOutput.TotalTasks.ToString() + " total tasks = " + summaryTasksCount.ToString() + " summary task(s) + " + this.detailTasks.Count() + " detail task(s)");

                this.SetCellText(worksheet, 9, 1, "Criteria", true);
                this.SetCellText(worksheet, 9, 2, "Detailed", true);
                this.SetCellText(worksheet, 9, 3, "Discrete", true);
                this.SetCellText(worksheet, 9, 4, "LOE", true);
                this.SetCellText(worksheet, 9, 5, "PPkg", true);
                // Headers sit on row 9 and data starts at row 10. Selecting row 10 and setting
                // FreezePanes keeps rows 1 to 9 in view while scrolling.
                int rowIndex = 10;
                Microsoft.Office.Interop.Excel.Range topRow = worksheet.Cells[rowIndex, 1] as Microsoft.Office.Interop.Excel.Range;
                topRow.EntireRow.Select();
                excelApp.ActiveWindow.FreezePanes = true;


                foreach (DetailLineItem item in lineItems)
                {
                    this.SetCellText(worksheet, rowIndex, 1, item.CriteriaName);
                    // Each cell is text such as "3 (75.00 %)", with the fraction formatted by the
                    // "p" specifier in the current culture, so Excel stores it as a string rather
                    // than a number.
                    this.SetCellText(worksheet, rowIndex, 2, item.DetailTotal.ToString() + " (" + item.DetailPercent.ToString("p") + ")");
                    this.SetCellText(worksheet, rowIndex, 3, item.DiscreteTotal.ToString() + " (" + item.DiscretePercent.ToString("p") + ")");
                    this.SetCellText(worksheet, rowIndex, 4, item.LOETotal.ToString() + " (" + item.LOEPercent.ToString("p") + ")");
                    this.SetCellText(worksheet, rowIndex, 5, item.PPkgTotal.ToString() + " (" + item.PPkgPercent.ToString("p") + ")");
                    rowIndex++;
                }
                (worksheet.Cells[1, 1] as office.Range).EntireColumn.AutoFit();
                (worksheet.Cells[1, 2] as office.Range).EntireColumn.AutoFit();
                (worksheet.Cells[1, 3] as office.Range).EntireColumn.AutoFit();
                (worksheet.Cells[1, 4] as office.Range).EntireColumn.AutoFit();
                (worksheet.Cells[1, 5] as office.Range).EntireColumn.AutoFit();
            }
            // Excel is also made visible on the error path if an instance was attached.
            if (excelApp != null)
            {
                excelApp.Visible = true;
            }
            return !error;
        }

        /// <summary>
        /// Writes text into a cell. Bold is only ever switched on, so false leaves the existing
        /// formatting.
        /// </summary>
        private void SetCellText(Microsoft.Office.Interop.Excel.Worksheet worksheet, int rowIndex, int columnIndex, string text, bool bold)
        {
            Microsoft.Office.Interop.Excel.Range cell = worksheet.Cells[rowIndex, columnIndex] as Microsoft.Office.Interop.Excel.Range;
            cell.Value2 = text;
            if (bold)
            {
                cell.Font.Bold = true;
            }
        }

        private void SetCellText(Microsoft.Office.Interop.Excel.Worksheet worksheet, int rowIndex, int columnIndex, string text)
        {
            this.SetCellText(worksheet, rowIndex, columnIndex, text, false);
        }

        /// <summary>
        /// Clears all four lists first so repeated keys do not accumulate ids. For a non-Filter
        /// category each task is tested with ValueMatches. For a Filter category the filter is read
        /// only while handling the first task, compared by reference with Tasks[0], and there every
        /// file in ProjectSets is opened and all tasks the filter shows are collected. An empty
        /// task list collects nothing.
        /// </summary>
        private void BuildTaskMappingValues(ReportOutput reportOutput)
        {
            this.loeTasks.Clear();
            this.discreteTasks.Clear();
            this.ppkgTasks.Clear();
            this.detailTasks.Clear();

            foreach (IBelrovelTask task in reportOutput.Tasks)
            {
                if (this.LOEMappingRelationship != MappingRelationship.Filter)
                {
                    if (ValueMatches(task, LOEFieldName, LOEMappingRelationship == MappingRelationship.FlagField, LOETextFieldValue))
                    {
                        this.loeTasks.Add(task.UniqueID);
                    }
                }
                else if (task == reportOutput.Tasks[0])
                {
                    // the tasks the filter shows, read once
                    foreach (string projectFile in reportOutput.ProjectSets)
                    {
                        // Opens each project file without its resource pool.
                        app.FileOpen(projectFile, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, Microsoft.Office.Interop.MSProject.PjPoolOpen.pjDoNotOpenPool, missing, missing, missing, missing);
                        // Resets the view to All Tasks, then applies the filter whose name is
                        // stored in the category's field name setting, and selects everything it
                        // shows.
                        app.FilterApply("All Tasks", missing, missing, missing);
                        app.FilterApply(this.LOEFieldName, missing, missing, missing);
                        app.SelectAll();

                        foreach (Microsoft.Office.Interop.MSProject.Task loeTask in app.ActiveSelection.Tasks)
                        {
                            // Null entries in the selection are skipped.
                            if (loeTask != null) loeTasks.Add(projectFile + "|" + loeTask.UniqueID);
                        }
                    }
                    
                
                }

                if (this.PPkgMappingRelationship != MappingRelationship.Filter)
                {
                    if (ValueMatches(task, PPkgFieldName, PPkgMappingRelationship == MappingRelationship.FlagField, PPkgFieldValue))
                    {
                        this.ppkgTasks.Add(task.UniqueID);
                    }
                }
                else if (task == reportOutput.Tasks[0])
                {
                    // the tasks the filter shows, read once
                    foreach (string projectFile in reportOutput.ProjectSets)
                    {
                        app.FileOpen(projectFile, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, Microsoft.Office.Interop.MSProject.PjPoolOpen.pjDoNotOpenPool, missing, missing, missing, missing);
                        app.FilterApply("All Tasks", missing, missing, missing);
                        app.FilterApply(this.PPkgFieldName, missing, missing, missing);
                        app.SelectAll();

                        foreach (Microsoft.Office.Interop.MSProject.Task ppkgTask in app.ActiveSelection.Tasks)
                        {
                            if (ppkgTask != null) ppkgTasks.Add(projectFile + "|" + ppkgTask.UniqueID);
                        }
                    }
                    

                }

                if (this.DiscreteMappingRelationship != MappingRelationship.Filter)
                {
                    if (ValueMatches(task, DiscreteFieldName, DiscreteMappingRelationship == MappingRelationship.FlagField, DiscreteFieldValue))
                    {
                        this.discreteTasks.Add(task.UniqueID);
                    }
                }
                else if (task == reportOutput.Tasks[0])
                {
                    // the tasks the filter shows, read once
                    foreach (string projectFile in reportOutput.ProjectSets)
                    {
                        app.FileOpen(projectFile, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, Microsoft.Office.Interop.MSProject.PjPoolOpen.pjDoNotOpenPool, missing, missing, missing, missing);
                        app.FilterApply("All Tasks", missing, missing, missing);
                        app.FilterApply(this.DiscreteFieldName, missing, missing, missing);
                        app.SelectAll();

                        foreach (Microsoft.Office.Interop.MSProject.Task discreteTask in app.ActiveSelection.Tasks)
                        {
                            if (discreteTask != null) discreteTasks.Add(projectFile + "|" + discreteTask.UniqueID);
                        }
                    }


                }

                // Non-summary tasks count as detail tasks whatever their category. GenerateOutput
                // also uses this count to derive the summary count.
                if (task.Summary == false)
                {
                    this.detailTasks.Add(task.UniqueID);
                }
            }
        }

        /// <summary>
        /// Parses fieldName as a CriteriaFieldType, where an unknown or empty name throws, and
        /// reads the task's value through CriteriaUtils. For flag fields the result is the flag and
        /// textComparison is ignored. Otherwise the text must equal textComparison exactly, case
        /// included, so "LOE" does not match "loe".
        /// </summary>
        private bool ValueMatches(IBelrovelTask task, string fieldName, bool flagField, string textComparison)
        {
            CriteriaUtils utils = new CriteriaUtils();
            CriteriaFieldType selectedThresholdField = (CriteriaFieldType)Enum.Parse(typeof(CriteriaFieldType), fieldName);
            double numberValue = 0.0;
            bool flagValue = false;
            string textValue = "";
            int durationValue = 0;
            DateTime dateValue = DateTime.MinValue;
            bool matched = false;
            utils.GetFieldValue(selectedThresholdField, task, out numberValue, out textValue, out flagValue, out durationValue, out dateValue);

            if (flagField)
            {
                matched = flagValue;
            }
            else if (textValue == textComparison)
            {
                matched = true;
            }
            return matched;
        }

        public string LastError
        {
            get { return lastError; }
        }

        public System.Windows.Controls.UserControl DoOutputDisplay()
        {
            return null;
        }

        /// <summary>
        /// Nothing is opened and success is reported, because GenerateOutput already left the sheet
        /// visible in Excel.
        /// </summary>
        public bool DoOutputFile(string fileName)
        {
            return true;
        }

        /// <summary>
        /// Relationship keys are parsed with Enum.Parse, which throws on an unknown name, and an
        /// absent key keeps the previous enum value. Absent field and value keys set their fields
        /// to null through TryGetValue.
        /// </summary>
        private void LoadSettings(Dictionary<string, string> settings)
        {
            string value = "";
            if (settings.TryGetValue("PPkgMappingRelationship", out value))
            {
                this.PPkgMappingRelationship = (MappingRelationship)Enum.Parse(typeof(MappingRelationship), value);
            }

            if (settings.TryGetValue("LOEMappingRelationship", out value))
            {
                this.LOEMappingRelationship = (MappingRelationship)Enum.Parse(typeof(MappingRelationship), value);
            }

            if (settings.TryGetValue("DiscreteMappingRelationship", out value))
            {
                this.DiscreteMappingRelationship = (MappingRelationship)Enum.Parse(typeof(MappingRelationship), value);
            }

            settings.TryGetValue("LOEFieldName", out LOEFieldName);
            settings.TryGetValue("LOETextFieldValue", out LOETextFieldValue);
            settings.TryGetValue("PPkgFieldName", out PPkgFieldName);
            settings.TryGetValue("PPkgFieldValue", out PPkgFieldValue);            
            settings.TryGetValue("DiscreteFieldName", out DiscreteFieldName);
            settings.TryGetValue("DiscreteFieldValue", out DiscreteFieldValue);
        }

        #endregion

        #region IOutputRenderer Members


        public void DoCopy()
        {

        }

        public void DoPrint()
        {

        }
        #endregion

        #region IOutputRenderer Members


        public string Id
        {
            get { return "{36D00BEC-217A-4df4-BA58-4A16285F7333}"; }
        }

        public string ImageFileName
        {
            get { return "Excel-64.png"; }
        }

        public string SmallImageFileName
        {
            get { return "excel-icon.png"; }
        }

        public string RendererName
        {
            get { return "Statistics Report"; }
        }

        public string Author
        {
            get { return Globals.Author; }
        }

        public string Company
        {
            get { return Globals.Author; }
        }

        public string Version
        {
            get { return Globals.Version; }
        }

        public bool RequiresOutput
        {
            get { return false; }
        }

        public bool HasCustomSettings
        {
            get { return true; }
        }

        public bool CanCopy
        {
            get { return false; }
        }

        public bool CanPrint
        {
            get { return false; }
        }

        public bool HasOutputDisplay
        {
            get { return false; }
        }

        public bool HasOutputFile
        {
            get { return true; }
        }

        public bool HasDefaultSettings
        {
            get { return false; }
        }


        /// <summary>
        /// Returns null, matching HasDefaultSettings being false.
        /// </summary>
        public Dictionary<string, string> GetDefaultSettings(string reportId)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// One report row per criterion, giving counts of matched tasks per category and each count as
    /// a fraction from 0 to 1 of the criterion's matched tasks.
    /// </summary>
    public class DetailLineItem
    {
        public string CriteriaName { get; set; }

        public int DiscreteTotal { get; set; }

        public double DiscretePercent { get; set; }

        public int LOETotal { get; set; }

        public double LOEPercent { get; set; }

        public int PPkgTotal { get; set; }

        public double PPkgPercent { get; set; }

        public int DetailTotal { get; set; }

        public double DetailPercent { get; set; }
    }
}
