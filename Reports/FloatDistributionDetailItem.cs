/*
 * Carries the task counts for one float range and derives each count as a percentage of
 * TotalTasks; for example, Started 25 of 200 gives a StartedPct of 12.5.
 */
namespace Reports
{
    public class FloatDistributionDetailItem
    {
        public string RangeName { get; set; }
        public int Started { get; set; }
        public int Starting { get; set; }
        public int StartingAfter { get; set; }
        public int NotFinished { get; set; }
        public int TotalTasks { get; set; }
        public double StartedPct
        {
            get
            {
                // Double division never throws: with TotalTasks 0, a zero count gives NaN and a
                // positive count gives infinity.
                return (((double)(Started)) / TotalTasks) * 100;
            }
            set
            {
            }
        }
        public double StartingPct
        {
            get
            {
                return (((double)(Starting)) / TotalTasks) * 100;
            }
            set
            {
            }
        }
        public double StartingAfterPct
        {
            get
            {
                return (((double)(StartingAfter)) / TotalTasks) * 100;
            }
            set
            {
            }
        }
        public double NotFinishedPct
        {
            get
            {
                return (((double)(NotFinished)) / TotalTasks) * 100;
            }
            set
            {
            }
        }
    }
}
