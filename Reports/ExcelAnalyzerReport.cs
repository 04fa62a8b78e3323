/*
 * Excel scorecard report: RunReport only keeps the ReportOutput passed as data, and DisplayReport
 * later opens an ExcelAnalyzerTable window on it, where the user generates the workbook. RunReport
 * must come before DisplayReport, or the window receives a null output.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Office.Interop.Excel;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;
using Window = System.Windows.Window;

namespace Reports
{
    public class ExcelAnalyzerReport : ISPAReport
    {
        #region ISPAReport Members

        public string Id => "{BB8C54F1-B229-466b-AC29-BA078ECA14B8}";

        public string ReportName => "Excel Analyzer Scorecard";

        public string ReportDescription => "An Excel based report where the criteria and scores are formatted similarly to the Scorecard.";

        private ReportOutput reportOutput;

        public bool RunReport(Dictionary<string, List<IBelrovelTask>> tasks, Dictionary<string, List<Score>> scores, List<string> inputNames, object data)
        {
            // The as cast yields null, with no exception, when data is not a ReportOutput.
            reportOutput = data as ReportOutput;
            return true;
        }

        private bool hadError = false;
        public bool HadError { get { return hadError; } }

        private string lastError = "";
        public string LastError { get { return lastError; } }

        public bool NeedsReportSettings { get { return true; } }

        public bool BuiltInRenderer { get { return false; } }

        public List<string> SupportedRenderers
        {
            get
            {
                return new List<string>() { "{19400320-6CD8-41a6-B720-46D93CD36491}" };
            }
        }

        public bool DisplayReport()
        {
            try
            {
                // Passes a factory lambda rather than a built window. Any exception from creating
                // or showing the window is caught below, recorded in hadError and lastError, and
                // reported as false.
                Win32Helper.ShowDialog(() => new ExcelAnalyzerTable(reportOutput));
                return true;
            }
            catch (Exception ex)
            {
                hadError = true;
                lastError = "The Excel Analyzer window could not be shown: " + ex.Message;
                return false;
            }
        }

        #endregion
    }
}
