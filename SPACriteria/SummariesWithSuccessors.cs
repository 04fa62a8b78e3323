/*
 * Counts summary tasks that CriteriaUtils.IsSummaryWithSuccessors reports as linked to successors,
 * and marks their UniqueIDs. PerformCalculation resets prior results and makes one pass. The match
 * count doubles as the score, matching the TaskCount score type, while the total covers every
 * non-null task.
 */
using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria
{
    public class SummarySuccesors : ISPACriteria
    {
        public string CriteriaName()
        {
            return "Summary Tasks with Successors";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            return "Summary tasks should not have predecessors or successors. Many scheduling software applications have difficulty calculating dates and critical paths when summary tasks and detail tasks are linked.";
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{E61353EA-02D5-4513-A63E-8357D5BE8514}";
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

            // A fresh CriteriaUtils for each run supplies the summary-with-successors test.
            CriteriaUtils CU = new CriteriaUtils();

            foreach (IBelrovelTask task in tasks)
            {
                // Null entries are skipped before either counter changes.
                if (null == task) continue;

                if (CU.IsSummaryWithSuccessors(task))
                {
                    matchCount++;
                    markedTasks.Add(task.UniqueID);
                }

                // Every non-null task counts toward the total, whether flagged or not and whether
                // summary or detail.
                totalCount++;
            }


            // The score is the raw count; for example, 2 flagged summaries out of 120 tasks gives
            // 2, not a percentage.
            score = matchCount;

            return success;
        }

        public float GetScore()
        {
            // Returns the same count that PerformCalculation stored in score.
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

            // Clearing in place empties any list handed out earlier by GetMarkedTasks.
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

            // The grading setup comes from ScoringStructure.makeBoolean, rather than from fields
            // set one by one as in the other checks.
            ss.makeBoolean();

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
