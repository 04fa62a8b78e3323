/*
 * Compares each task's planned dates with its actual dates relative to the project's status date,
 * and counts the tasks whose actuals differ from plan. Unlike the other checks, it takes the
 * Project itself, to read StatusDate, together with Microsoft Project Task objects. It casts each
 * task to IBelrovelTask to read its dates. Results are a percentage of all tasks passed in and are
 * reset at the start of each PerformCalculation.
 */
using Microsoft.Office.Interop.MSProject;
using SPACommon;
using System;
using System.Collections.Generic;
      
namespace SPACriteria
{
    class Variance
    {
        public string CriteriaName()
        {
            return "Variance";
        }

        public string Author()
        {
            return "Belrovel Software";
        }

        public string Description()
        {
            return "Is there variance between the planned and actual start and finish dates?";
        }

        public string Version()
        {
            return "1.0";
        }

        public string id()
        {
            return "{5DC8F2AE-FD88-46ec-902C-DA15D5997830}";
        }

        private int matchCount;
        private int totalCount;
        private string lastError = "";
        List<String> markedTasks = new List<string>();
        private float score = 0.00f;

        public bool PerformCalculation(Project project, List<Task> tasks)
        {
            bool success = true;
            Reset();
            object statusValue = project.StatusDate;
            DateTime statusDate;

            // StatusDate arrives as an object; any value that is not a DateTime falls back to the
            // current date and time.
            if (statusValue is DateTime)
            {
                statusDate = (DateTime)statusValue;
            }
            else
            {
                statusDate = DateTime.Now;
            }

            foreach (Task mstask in tasks)
            {
                IBelrovelTask task = (IBelrovelTask)mstask;
                bool differs = false;

                DateTime baselineStart = task.BaselineStart;
                DateTime baselineFinish = task.BaselineFinish;
                DateTime start = task.Start;
                DateTime finish = task.Finish;
                DateTime astart = task.ActualStart;
                DateTime afinish = task.ActualFinish;

                // Figure out what to use as plan start and plan finish: baseline or current
                DateTime planStart;
                DateTime planFinish;

                // A baseline date of DateTime.MinValue counts as no baseline, so the current Start
                // or Finish is used as the plan instead.
                if (baselineStart != DateTime.MinValue)
                    planStart = baselineStart;
                else
                    planStart = start;
                if (baselineFinish != DateTime.MinValue)
                    planFinish = baselineFinish;
                else
                    planFinish = finish;

                // There are three cases, by where the plan falls against the status date. If the
                // task was due to finish by then, both planned dates must equal the actuals. If it
                // was due to start but not finish, only the start must match. If it is not yet
                // due, any recorded actual start counts as a variance.
                if (planFinish < statusDate)
                {
                    // The comparison is exact to the tick, so a task planned to start at 08:00 and
                    // actually started at 08:01 is marked.
                    if (planStart != astart || planFinish != afinish)
                    {
                        differs = true;
                    }
                }
                else if (planStart < statusDate)
                {
                    if (planStart != astart)
                    {
                        differs = true;
                    }
                }
                else if (astart != DateTime.MinValue)
                {
                    differs = true;
                }

                if (differs)
                {
                    matchCount++;
                    markedTasks.Add(task.UniqueID);
                }

                totalCount++;
            }

            if (totalCount > 0)
            {
                // For example, 4 differing tasks out of 50 gives a score of 8.0.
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


        /// <summary>
        /// Reports that the score is not a bare count of tasks.
        /// </summary>
        public bool IsCountOnly()
        {
            return false;
        }
    }
}
