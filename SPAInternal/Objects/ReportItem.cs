/*
 * Describes a report: its name and id, the target outputs it writes to, and the scorecard entries
 * it places, each entry tying a criteria id to a column and row number. Both lists are created
 * empty on first read, so they are never null unless null is assigned, and the live report
 * interface is kept out of the XML.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using SPACommon;

namespace SPAInternal.Objects
{
    /// <summary>
    /// Definition of output item
    /// </summary>
    public class ReportItem
    {
        public string ReportName { get; set; }

        public string ReportId { get; set; }

        private List<TargetOutputItem> targetOutputs;
        public List<TargetOutputItem> TargetOutputs
        {
            get
            {
                if (targetOutputs == null)
                {
                    targetOutputs = new List<TargetOutputItem>();
                }
                return targetOutputs;
            }
            set
            {
                targetOutputs = value;
            }
        }

        private List<ReportItemInformation> reportItems;
        public List<ReportItemInformation> ReportItems
        {
            get
            {
                if (reportItems == null)
                {
                    reportItems = new List<ReportItemInformation>();
                }
                return reportItems;
            }
            set
            {
                reportItems = value;
            }
        }

        /// <summary>
        /// Not serialized, so after deserialization this stays null until it is assigned.
        /// </summary>
        [XmlIgnore]
        public ISPAReport ReportInterface { get; set; }
    }

    /// <summary>
    /// Definition of a report item that is a scorecard item
    /// </summary>
    [Serializable]
    public class ReportItemInformation
    {
        public string CriteriaId { get; set; }

        public double x { get; set; }

        public double y { get; set; }

        public int ColumnNumber { get; set; }

        public int RowNumber { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild entries.
        /// </summary>
        public ReportItemInformation() { }

        public ReportItemInformation(string criteriaId)
        {
            CriteriaId = criteriaId;
        }
    }
}
