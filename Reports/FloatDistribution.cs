/*
 * Float distribution report that renders into Excel itself. RunReport clears the error state,
 * checks that Excel is installed and renders each named input's task list in turn; DisplayReport
 * afterwards only brings the existing workbook forward. CreateDetailItem summarises one float
 * range by counting how many tasks in the shared category lists (started, not finished, starting
 * within or after 90 days) also belong to that range. Those lists and totalTasks must be non-null
 * before it is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;
using BorderStyle = Microsoft.Office.Interop.Excel.XlBordersIndex;
using LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle;
using Point = System.Drawing.Point;

namespace Reports
{
    public partial class FloatDistribution : ISPAReport
    {

        #region ISPAReport Members

        public string Id
        {
            get { return "{3E12ECB2-79A5-4b81-9E04-7207ED0D2008}"; }
        }

        public string ReportName
        {
            get { return "Float Distribution Report"; }
        }

        public string ReportDescription
        {
            get { return "Report that helps to visualize total slack distribution"; }
        }

        public bool DisplayReport()
        {
            // Fails when the Excel instance is gone or has no open workbook; this sets lastError
            // but leaves hadError unchanged.
            if (app != null && app.ActiveWorkbook != null)
            {
                OfficeUtils.ForceExcelToForeground(app);
            }
            else
            {
                lastError =
                    "Excel is no longer available.  You may have already closed Excel.  To view the report, please select Analyze and save the report.";
                return false;
            }

            return true;
        }

        public bool RunReport(Dictionary<string, List<IBelrovelTask>> tasks, Dictionary<string, List<Score>> scores,
            List<string> inputNames, object data)
        {
            // Errors from a previous run are cleared first, so HadError and LastError describe
            // only this run.
            ResetError();

            if (!OfficeUtils.IsExcelInstalled())
            {
                lastError = "Could not find an Excel installation";
                return false;
            }

            foreach (var inputName in inputNames)
            {
                // Indexing throws KeyNotFoundException when an input name has no task list. The
                // first render that returns false stops the remaining inputs.
                var floatTasks = tasks[inputName];

                if (!RenderReport(floatTasks))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Bold is only ever switched on, never cleared, so a cell keeps any bold it already had.
        /// </summary>
        private void SetCellText(Worksheet worksheet, int rowIndex, int columnIndex, string text, bool bold)
        {
            ((Range)worksheet.Cells[rowIndex, columnIndex]).Value2 = text;
            if (bold)
                ((Range)worksheet.Cells[rowIndex, columnIndex]).Font.Bold = true;
        }

        private void SetCellText(Worksheet worksheet, int rowIndex, int columnIndex, string text)
        {
            SetCellText(worksheet, rowIndex, columnIndex, text, false);
        }

        public bool HadError
        {
            get { return hadError; }
        }

        public string LastError
        {
            get { return lastError; }
        }

        private FloatDistributionDetailItem CreateDetailItem(List<IBelrovelTask> floatTasks, string name)
        {
            // Each count keeps the category tasks that also appear in floatTasks, using
            // List.Contains and therefore the tasks' equality. TotalTasks is the unfiltered
            // totalTasks count, so the percentages are of all tasks.
            return new FloatDistributionDetailItem
            {
                Started = startedTasks.Where(t => floatTasks.Contains(t)).Count(),
                RangeName = name,
                TotalTasks = totalTasks.Count,
                NotFinished = notFinishedTasks.Where(t => floatTasks.Contains(t)).Count(),
                Starting = startingIn90Days.Where(t => floatTasks.Contains(t)).Count(),
                StartingAfter = startingAfter90Days.Where(t => floatTasks.Contains(t)).Count()
            };
        }

        private void ResetError()
        {
            lastError = "";
            hadError = false;
        }

        private string lastError = "";
        private object missing = Type.Missing;
        private bool hadError = false;
        private ReportUtils reportUtils = new ReportUtils();
        /// <summary>
        /// Excel instance kept after a run so that DisplayReport can bring it forward.
        /// </summary>
        private _Application app;
        private List<IBelrovelTask> totalTasks;
        private List<IBelrovelTask> startedTasks;
        private List<IBelrovelTask> notFinishedTasks;
        private List<IBelrovelTask> startingIn90Days;
        private List<IBelrovelTask> startingAfter90Days;

        public bool NeedsReportSettings
        {
            get { return false; }
        }

        public bool BuiltInRenderer
        {
            get { return true; }
        }

        public List<string> SupportedRenderers
        {
            get { return new List<string> { "{50B01824-30A3-453c-8E3B-B6A9690840F9}" }; }
        }

        #endregion
    }
}
