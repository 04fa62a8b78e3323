/*
 * Flags non-summary tasks whose actual start or actual finish lies after today's date, and reports
 * how many there are. PerformCalculation clears earlier results through Reset and walks the task
 * list once. It fills the match count, total and marked UniqueIDs that the getters then read, so
 * the getters reflect only the most recent run. The score is reported as a plain count of flagged
 * tasks, matching the TaskCount score type.
 */
using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria
{
    public class ActualStartFutureTasks : ISPACriteria
    {
        private int matchCount;
        private int totalCount;
        private string lastError = "";
        private List<String> markedTasks = new List<string>();
        private float score = 0.00f;
        private List<CriteriaInput> inputs;

        public string CriteriaName()
        {
            return "Actual Start / Finish Dates in the Future";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            return "Actual dates must reflect when a task started and or completed. They should not be auto-generated and should not exist in the future. An actual finish date cannot be earlier than the actual start date for a task.\r\n\r\nTasks with start / finish dates in the future as a percentage of effort tasks";
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{A10B0F77-090A-40f5-9793-3436AC061766}";
        }

        public ActualStartFutureTasks()
        {
            inputs = new List<CriteriaInput>();
            // Holds one DateTime input named Date, whose default is the short-date text of
            // DateTime.MinValue.
            inputs.Add(new CriteriaInput("Date", CriteriaInputType.DateTime, DateTime.MinValue.ToShortDateString()));
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {
            // DateTime.Today is midnight at the start of the current day, so an actual date later
            // today, such as 9:00, already counts as future.
            DateTime date = DateTime.Today;
            bool success = true;
            Reset();
            foreach (IBelrovelTask task in tasks)
            {
                // Null entries are skipped and count toward neither the matches nor the total.
                if (null == task) continue;

                bool summary = task.Summary;

                DateTime actualfinish = task.ActualFinish;
                DateTime actualstart = task.ActualStart;

                if (!summary)
                {
                    // An actual date of DateTime.MinValue can never be later than today, so a
                    // missing actual date never flags a task.
                    if (actualstart > date || actualfinish > date)
                    {
                        matchCount++;
                        markedTasks.Add(task.UniqueID);
                    }
                }
                // The denominator is every non-summary task, flagged or not.
                if (!task.Summary)
                {
                    totalCount++;
                }
            }
            if (totalCount > 0)
            {
                // This is the percentage of non-summary tasks flagged; for example, 3 of 60 gives
                // 5.0. GetScore returns the match count, not this value.
                score = ((float)matchCount / totalCount * 100);
            }
            return success;
        }

        public float GetScore()
        {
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
