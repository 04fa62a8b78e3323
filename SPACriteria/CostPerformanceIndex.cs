/*
 * Computes a cost performance index: the sum of BCWP divided by the sum of ACWP over all
 * non-summary, non-milestone tasks. It also marks each such task whose own BCWP is below its ACWP.
 * PerformCalculation resets earlier results first, so the sums, marked list and score describe
 * only the latest task list. The score is the raw ratio, not a percentage or a count.
 */
using SPACommon;
using System;
using System.Collections.Generic;

namespace SPACriteria
{
    public class CostPerformanceIndex : ISPACriteria
    {
        public string CriteriaName()
        {
            return "Cost Performance Index";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            return "The CPI (Cost Performance Index) is an earned value measure that indicates whether a project is over or under budget.  If less than 1.0, the project is over budget, and if greater than 1.00, the project is under budget.  If the value is under 1.0, there may or may not be a problem, and the reasons bear investigation.";
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{CB4E8DE8-6FAE-4018-BB55-423E767F25D8}";
        }

        private int matchCount;
        private int totalCount;
        private string lastError = "";
        private List<String> markedTasks = new List<string>();
        /// <summary>
        /// Running sums of BCWP and ACWP; the index is taken from these totals, not averaged per
        /// task.
        /// </summary>
        private double numeratorTotal = 0.00;
        private double denominatorTotal = 0.00;
        private float score = 0.00f;

        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {

            bool success = true;
            Reset();

            foreach (IBelrovelTask task in tasks)
            {
                if (null == task) continue;

                bool summary = task.Summary;
                bool milestone = task.Milestone;

                // Summary and milestone tasks are left out of both sums and out of totalCount.
                if (summary || milestone) { continue; }

                double bcwp = task.BCWP;
                double acwp = task.ACWP;
                numeratorTotal += bcwp;
                denominatorTotal += acwp;
                totalCount++;
                // Marking compares each task on its own, so the overall ratio can be at or above 1
                // while some tasks are still marked.
                if (bcwp < acwp) { matchCount++; markedTasks.Add(task.UniqueID); }

            }
            // For BCWP 90 and 50 against ACWP 100 and 40, the score is 140 / 140 = 1.0, with the
            // first task marked; with no positive ACWP total, the score stays 0.
            if (0 < denominatorTotal) { score = (float)(numeratorTotal / denominatorTotal); }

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
            markedTasks.Clear();

            numeratorTotal = 0.00;
            denominatorTotal = 0.00;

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

            // Grades with higher scores better, using Middle 0.95 and a display scale from 0 to
            // 1.5 with two colors.
            ss.GradeType = GradingType.HigherIsBetter;
            ss.Left = 0;
            ss.Middle = 0.95;
            ss.Right = 0;
            ss.ScaleLeft = 0;
            ss.ScaleRight = 1.5;
            ss.ColorCount = 2;
            return ss;
        }

        public string AdditionalInformation()
        {
            return "";
        }

        public ScoreType CriteriaScoreType()
        {
            return ScoreType.RawValue;
        }
    }
}
