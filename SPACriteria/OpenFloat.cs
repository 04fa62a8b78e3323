/*
 * Counts unfinished detail tasks whose total slack, cut to whole days, falls inside a configurable
 * window. The result is a count of matches against all unfinished detail tasks. The constructor
 * seeds four inputs in a fixed order (days, operator, days, operator), and PerformCalculation
 * reads them by position, so any list passed to SetInputs must keep that layout.
 * PerformCalculation clears the counters, then checks each eligible task with SlackConditionMet,
 * once for each day/operator pair.
 */
using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria
{
    public class OpenFloat : ISPACriteria
    {
        #region Member Variables
        private string lastError = "";
        private float score;
        private int matchCount;
        private int totalCount;
        private List<String> markedTasks = new List<String>();
        private string additionalInformation = "";
        /// <summary>
        /// Indices 0 to 3 are read positionally by PerformCalculation, so a shorter list throws
        /// when a calculation runs.
        /// </summary>
        private List<CriteriaInput> inputs;
        #endregion

        #region Constructor
        public OpenFloat()
        {
            inputs = new List<CriteriaInput>();
            // With these defaults a task matches when its slack in days is greater than 0 and less
            // than 20, so 1 to 19 days.
            inputs.Add(new CriteriaInput("Days", CriteriaInputType.Integer, 0));
            inputs.Add(new CriteriaInput("Comparison", CriteriaInputType.Operator, CriteriaOperatorType.GreaterThan));
            inputs.Add(new CriteriaInput("And Days", CriteriaInputType.Integer, 20));
            inputs.Add(new CriteriaInput("Comparison", CriteriaInputType.Operator, CriteriaOperatorType.LessThan));
        }

        #endregion

        #region Other Functions

        public string CriteriaName()
        {
            return "Open Float Tasks";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            return "Returns the total float for tasks that have no finish date";

        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{3F6EB95E-4A6D-4c51-B0CC-3C793B7E4D49}";
        }

        public String LastError()
        {
            return lastError;
        }


        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {
            // InputValue is parsed as base-10 text, so a non-numeric value throws a
            // FormatException before Reset runs.
            int daysGreaterThan = System.Convert.ToInt32(inputs[0].InputValue.ToString(), 10);
            // The cast needs InputValue to hold a boxed CriteriaOperatorType; any other type
            // throws an InvalidCastException.
            CriteriaOperatorType operationGreaterThan = (CriteriaOperatorType)inputs[1].InputValue;
            int daysLessThan = System.Convert.ToInt32(inputs[2].InputValue.ToString(), 10);
            CriteriaOperatorType operationLessThan = (CriteriaOperatorType)inputs[3].InputValue;
            // Reset comes after the inputs are read, so an input error leaves the previous run's
            // counts and marked tasks in place.
            Reset();
            foreach (IBelrovelTask tk in tasks)
            {
                // Summary tasks, milestones and tasks with an actual finish are left out of both
                // the match count and the total.
                if (tk != null && !tk.Summary && !tk.Milestone &&
                    tk.ActualFinish == DateTime.MinValue)
                {
                    // Both bounds must hold. With the defaults, a task with 5 days of slack passes
                    // 5 > 0 and 5 < 20 and is marked.
                    if (SlackConditionMet(tk, daysGreaterThan, operationGreaterThan) &&
                        SlackConditionMet(tk, daysLessThan, operationLessThan))
                    {
                        matchCount++;
                        markedTasks.Add(tk.UniqueID);
                    }

                    // Every eligible task is counted here, whether it matched or not.
                    totalCount++;
                }
                
            }
            return true;
        }

        private bool SlackConditionMet(IBelrovelTask task, int days, CriteriaOperatorType opType)
        {
            bool bReturn = false;
            double slack = task.TotalSlack;
            if (Double.IsNaN(slack))
            {
                return bReturn;
            }
            // Convert.ToInt32 rounds the double to the nearest integer, with halves going to the
            // even number. The integer division below then truncates toward zero in units of 480.
            // For example, 9600 gives 20 days and 9599 gives 19 days, so that task fails the
            // default "< 20" test only when the value is 9600 or more. A value of -500 gives -1.
            int intSlack = System.Convert.ToInt32(slack);
            intSlack = (intSlack / (60 * 8)); // Converts to days.

            // An operator not listed here leaves bReturn false, so the task does not match.
            switch (opType)
            {
                case CriteriaOperatorType.EqualTo:
                    if (intSlack == days) bReturn = true;
                    break;
                case CriteriaOperatorType.GreaterThan:
                    if (intSlack > days) bReturn = true;
                    break;
                case CriteriaOperatorType.GreaterThanOrEqualTo:
                    if (intSlack >= days) bReturn = true;
                    break;
                case CriteriaOperatorType.LessThan:
                    if (intSlack < days) bReturn = true;
                    break;
                case CriteriaOperatorType.LessThanOrEqualTo:
                    if (intSlack <= days) bReturn = true;
                    break;
                case CriteriaOperatorType.NotEqual:
                    if (intSlack != days) bReturn = true;
                    break;
            }


            return bReturn;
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
            score = 0;
            matchCount = 0;
            totalCount = 0;

        }

        public bool HasInputs()
        {
            return true;
        }

        /// <summary>
        /// Returns a List<CriteriaInput> of the collection of currently
        /// selected collection options. These options provide choices for
        /// the user to alter their query. An example is "1,2,3 days".
        /// </summary>
        public List<CriteriaInput> GetInputs()
        {
            return this.inputs;
        }

        /// <summary>
        /// Set the current selections of options for the collection. These options
        /// must match one or more ids returned by the defautl collection options.
        /// </summary>
        /// <param name="inputs"></param>
        public void SetInputs(List<CriteriaInput> inputs)
        {
            // A null list is ignored and the current inputs stay. A non-null list is kept by
            // reference, so later changes to it affect the next calculation.
            if (inputs != null)
            {
                this.inputs = inputs;
            }
        }

        /// <summary>
        /// Gets the default thresholds for this criteria.
        /// </summary>
        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure retVal = new ScoringStructure();
            retVal.GradeType = GradingType.LowerIsBetter;
            retVal.Left = 25;
            retVal.Middle = 35;
            retVal.Right = 0;
            return retVal;
        }

        /// <summary>
        /// Returns additional information that should be shown in a tooltip.
        /// If no information should be shown, return empty string or null.
        /// </summary>
        public string AdditionalInformation()
        {
            return "";
        }

        /// <summary>
        /// Gets what type of score shold be associated with the criteria.
        /// </summary>
        public ScoreType CriteriaScoreType()
        {
            // The result is reported as a task count, read through GetMatched, rather than as a
            // percentage.
            return ScoreType.TaskCount;
        }

        private void ResetLastError()
        {
            lastError = "";
        }
        #endregion

    } // End OpenFloat class

} // End Namespace SPACriteria
