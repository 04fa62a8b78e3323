/*
 * Holds one task's identifiers, name, duration and start and finish dates; predecessors and
 * resource names are each stored as a single string, and the dates are not checked against each
 * other.
 */
using System;

namespace SPACommon
{
    [Serializable]
    public class TaskInformation
    {
        public string UniqueIdentifier { get; set; }

        public string TaskId { get; set; }

        public string TaskName { get; set; }

        public double Duration { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime FinishDate { get; set; }

        public string Predecessors { get; set; }

        public string ResourceNames { get; set; }
    }
}
