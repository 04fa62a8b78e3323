/*
 * Holds the results of one report run: its identifiers, run and status dates, project sets,
 * filter, task counts, task list and project keys, plus output items that are created on first
 * access.
 */
using System;
using System.Collections.Generic;

namespace SPACommon.Objects
{
    [Serializable]
    public class ReportOutput
    {
        public string ReportTypeId { get; set; }
        public string ReportName { get; set; }
        public DateTime RunDate { get; set; }
        public List<string> ProjectSets { get; set; }
        public string Filter { get; set; }
        public DateTime StatusDate { get; set; }
        public string FirstTaskName { get; set; }
        public string LastTaskName { get; set; }
        public int TotalTasks { get; set; }
        public int SummaryTasks { get; set; }
        public int NonSummaryTasks { get; set; }
        public List<BelrovelTaskBase> Tasks { get; set; }
        public List<string> ProjectKeys { get; set; }

        private List<ReportOutputItem> outputItems;
        public List<ReportOutputItem> OutputItems
        {
            // Creates an empty list on first read, so callers can add items without a null check;
            // assigning null makes the next read return a new empty list.
            get
            {
                if (outputItems == null)
                {
                    outputItems = new List<ReportOutputItem>();
                }

                return outputItems;
            }
            set { outputItems = value; }
        }
    }
}
