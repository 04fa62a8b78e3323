/*
 * Serializable record grouping a named analysis set with its list of project sets and its list of
 * report set items.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace SPAInternal.Objects
{
    [Serializable]
    public class AnalysisSetItem
    {
        public string AnalysisSetName { get; set; }

        public List<ProjectSetItem> ProjectSets { get; set; }

        public List<ReportSetItem> ReportItems { get; set; }
    }
}
