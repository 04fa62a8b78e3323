/*
 * Registers a comparison report type under a shared ID. Its run and display steps do no work and
 * simply report success, so HadError stays false and LastError stays empty.
 */
using System;
using System.Collections.Generic;
using SPACommon;
using SPAInternal;

namespace Reports
{
    public class ComparisonReport : ISPAReport
    {
        #region ISPAReport Members

        public string Id => ReportTypeIds.ComparisonId;

        public string ReportName => "Comparison";

        public string ReportDescription => "A table based report where the results of two or more files are displayed.";

        public bool DisplayReport()
        {
            return true;
        }

        /// <summary>
        /// Ignores all of its arguments; returning true tells the caller that the run succeeded.
        /// </summary>
        public bool RunReport(Dictionary<string, List<IBelrovelTask>> tasks, Dictionary<string, List<SPACommon.Objects.Score>> scores, List<string> inputNames, object data)
        {
            return true;
        }

        private bool hadError = false;
        public bool HadError { get { return hadError; } }

        private string lastError = "";
        public string LastError { get { return lastError; } }

        public bool NeedsReportSettings { get { return true; } }
        public bool BuiltInRenderer { get { return false; } }
        /// <summary>
        /// Builds a fresh list on each read, so changes a caller makes to the returned list are not
        /// kept.
        /// </summary>
        public List<string> SupportedRenderers
        {
            get
            {
                return new List<string>() { "{50B01824-30A3-453c-8E3B-B6A9690840F9}", "{6F7CCEF9-C347-4e4a-9009-1C9F2D3470CF}",
                  "{92E010F0-5618-4c00-B5B4-39D58A4E1894}", "{6C818566-AED2-43eb-B7ED-43518425623C}"};
            }
        }

        #endregion
    }
}
