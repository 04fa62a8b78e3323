/*
 * Counts tasks that CriteriaUtils.IsMissingWBS reports as lacking a WBS identifier, and scores
 * them as a percentage of all non-null tasks. PerformCalculation resets earlier results and makes
 * one pass over the list. It leaves the match count, total, marked UniqueIDs and score for the
 * getters to read.
 */
using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria
{
    public class MissingWBSTasks : ISPACriteria
    {
        private string lastError = "";

        public string CriteriaName()
        {
            return "Tasks With Missing WBS";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            return "All tasks should have a Work Breakdown Structure (WBS) identifier assigned. The WBS is the key to cost schedule integration. A missing WBS identifier gives the appearance of work being done that is not within the budget or scope of the program.\r\n\r\nCalculation is tasks with missing WBS as a percentage of all tasks.";
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{BD5BCDE9-8BC5-4f97-A708-9A31E4E5DBF1}";
        }

        private int matchCount;
        private int totalCount;
        private List<String> markedTasks = new List<string>();
        private float score = 0.00f;

        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {
            bool success = true;

            // A fresh CriteriaUtils for each run supplies the WBS test.
            CriteriaUtils CU = new CriteriaUtils();

            Reset();

            foreach (IBelrovelTask task in tasks)
            {
                // Null entries are skipped before either counter changes, so they do not dilute
                // the percentage.
                if (null == task) continue;

                if (CU.IsMissingWBS(task))
                {
                    matchCount++;
                    markedTasks.Add(task.UniqueID);
                }

                // Every non-null task counts toward the total, summary tasks included, since
                // nothing here filters them out.
                totalCount++;
            }

            if (totalCount > 0)
            {
                // For example, 3 missing out of 40 tasks gives 7.5; with no tasks, the score stays
                // 0 from Reset.
                score = ((float)matchCount / totalCount * 100);
            }

            return success;
        }

        public float GetScore()
        {
            return score;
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
            // emptied and refilled by the next run.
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
            return;
        }

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure ss = new ScoringStructure();

            // Grades with lower percentages better, with Left 2 and Middle 5.
            ss.GradeType = GradingType.LowerIsBetter;
            ss.Left = 2;
            ss.Middle = 5;
            ss.Right = 0;
            return ss;
        }

        public string AdditionalInformation()
        {
            return "";
        }

        public ScoreType CriteriaScoreType()
        {
            return ScoreType.Percentage;
        }
    }
}
