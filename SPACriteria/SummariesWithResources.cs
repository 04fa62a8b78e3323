/*
 * Counts summary tasks that carry resource assignments, as judged by
 * CriteriaUtils.IsSummariesWithResources, and reports them against the number of effort tasks.
 * PerformCalculation resets earlier results and makes one pass, testing each non-null task against
 * both rules independently. The score is the plain count of flagged summaries, in line with the
 * TaskCount score type. The effort-task total is available through GetTotal.
 */
using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria
{
    public class SummaryResourceTasks : ISPACriteria
    {
        public string CriteriaName()
        {
            return "Summaries With Resources";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            string desc = "As a general rule, summary tasks should not have resources assigned to them. They are strictly an outlining or rolling up feature and should not drive schedule dates or resource loading.\r\n\r\n";
            desc += "There may be instances when it is acceptable to assign resources to summary tasks instead of detail tasks. This is acceptable as long as resources are not loaded at both levels where they would be double counted.\r\n\r\n";
            desc += "The calculation is tasks with summary resources as a percentage of effort tasks.";

            return desc;
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{0EB8EC48-5FDF-4373-B22E-D6B14800C4AB}";
        }

        private int matchCount;
        private int totalCount;
        private string lastError = "";
        private List<String> markedTasks = new List<string>();
        private float score = 0.00f;

        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {
            bool success = true;
            Reset();

            // One CriteriaUtils instance serves both tests for the whole run.
            CriteriaUtils CU = new CriteriaUtils();

            foreach (IBelrovelTask task in tasks)
            {
                if (null == task) continue;

                // Flagging and totalling use separate predicates, so whether a flagged task also
                // counts toward the total depends on IsEffortTask.
                if (CU.IsSummariesWithResources(task))
                {
                    matchCount++;
                    markedTasks.Add(task.UniqueID);
                }

                if (CU.IsEffortTask(task))
                {
                    // The total counts only tasks that IsEffortTask accepts; for example, 40
                    // effort tasks and 2 flagged summaries give GetMatched 2 and GetTotal 40.
                    totalCount++;
                }
            }

            return success;
        }

        public float GetScore()
        {
            // The score is the number of flagged summary tasks, not a percentage of the total.
            return matchCount;
        }

        public int GetMatched()
        {
            return matchCount;
        }

        public int GetTotal()
        {
            return totalCount;
        }

        public List<string> GetMarkedTasks()
        {
            return markedTasks;
        }

        public void Reset()
        {
            ResetLastError();

            // The marked list is cleared in place, so a list returned earlier by GetMarkedTasks is
            // emptied by the next run.
            markedTasks.Clear();
            score = 0.00f;
            matchCount = 0;
            totalCount = 0;
        }

        public string LastError()
        {
            return lastError;
        }

        private void ResetLastError()
        {
            lastError = "";
        }

        public bool HasInputs()
        {
            return false;
        }

        public List<CriteriaInput> GetInputs()
        {
            return null;
        }

        public void SetInputs(List<CriteriaInput> inputs)
        {
        }

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure ss = new ScoringStructure();
            // Boolean grading with Middle 1 and Left and Right 0.
            ss.GradeType = GradingType.BooleanGrade;
            ss.Left = 0;
            ss.Middle = 1;
            ss.Right = 0;
            return ss;
        }

        public string AdditionalInformation()
        {
            return "";
        }

        public ScoreType CriteriaScoreType()
        {
            return ScoreType.TaskCount;
        }
    }
}
