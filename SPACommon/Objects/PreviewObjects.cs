/*
 * Holds the result of one scoring pass, plus the event arguments that carry it. Score keeps a
 * matched amount and a total. computePercent turns those into Percent only when the total is
 * non-zero. MatchedIds and MatchedTasks create empty lists on first read, so callers can add to
 * them without checking for null. RendererEventArgs bundles a Score with its Criteria and a Key.
 */
using System;
using System.Collections.Generic;

namespace SPACommon.Objects
{
    [Serializable()]
    public class Score
    {
        private float percent;
        private float matched;
        private float raw;
        private int total;
        private string errorText;
        private string additionalInformation;
        private bool prerequisitesSatisfied;

        /// <summary>
        /// Starts with zero counts and PrerequisitesSatisfied set to true. A score counts as
        /// satisfied until something sets it false, while ErrorText and AdditionalInformation stay
        /// null.
        /// </summary>
        public Score()
        {
            this.percent = 0.0f;
            this.matched = 0.0f;
            this.total = 0;
            this.raw = 0.0f;
            this.prerequisitesSatisfied = true;
        }

        #region Properties
        public string CriteriaId { get; set; }

        public float Percent
        {
            get { return percent; }
            set { percent = value; }
        }

        public float Matched
        {
            get { return matched; }
            set { matched = value; }
        }

        public int Total
        {
            get { return total; }
            set { total = value; }
        }

        public float Raw
        {
            get { return raw; }
            set { raw = value; }
        }

        public string ErrorText
        {
            get { return errorText; }
            set { errorText = value; }
        }

        public string AdditionalInformation
        {
            get { return additionalInformation; }
            set { additionalInformation = value; }
        }

        public bool PrerequisitesSatisfied
        {
            get { return prerequisitesSatisfied; }
            set { prerequisitesSatisfied = value; }
        }
        #endregion

        /// <summary>
        /// Because matched is float, the division is floating point. For example, matched 3 and
        /// total 4 gives 3 / 4 * 100 = 75. A total of 0 returns early and leaves Percent at its
        /// previous value.
        /// </summary>
        public void computePercent()
        {
            if (total == 0)
            {
                return;
            }

            // calculate from matched and total
            percent = matched / total * 100;
        }

        private List<string> matchedIds;
        /// <summary>
        /// Creates the list on first read, so a null assigned through the setter is replaced by a
        /// fresh empty list on the next read. MatchedTasks below behaves the same way.
        /// </summary>
        public List<string> MatchedIds
        {
            get
            {
                if (matchedIds == null)
                {
                    matchedIds = new List<string>();
                }
                return matchedIds;
            }
            set
            {
                matchedIds = value;
            }
        }

        private List<TaskInformation> matchedTasks;
        public List<TaskInformation> MatchedTasks
        {
            get
            {
                if (matchedTasks == null)
                {
                    matchedTasks = new List<TaskInformation>();
                }
                return matchedTasks;
            }
            set
            {
                matchedTasks = value;
            }
        }

    }

    /// <summary>
    /// Carries the Score, the Criteria it belongs to, and a string Key; all three are plain
    /// settable properties with no defaults.
    /// </summary>
    public class RendererEventArgs : EventArgs
    {
        public Score Score { get; set; }
        public Criteria Criteria { get; set; }
        public string Key { get; set; }
    }

}
