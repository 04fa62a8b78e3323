/*
 * Scores a list of schedule tasks against a set of quality criteria and reports each result as a
 * percentage or a raw value. Each criterion class follows the same cycle: a call to
 * PerformCalculation first calls Reset, then walks the tasks, counts matches and a total, and adds
 * each matched task's UniqueID to a marked list. After that, the score is derived from those
 * counts or from summed field values. The scores, counts, marked IDs and optional extra text stay
 * in instance fields until the next run, so the getters report only the most recent calculation.
 * Criteria that take inputs read them by position from a CriteriaInput list, which SetInputs can
 * replace. NegativeLag differs from the others: it reads Microsoft Project interop tasks directly
 * and keeps integer IDs.
 */
using System;
using System.Collections.Generic;
using SPACommon;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace SPACriteria
{
    /// <summary>
    /// Counts non-summary tasks that should already be under way and reports them as a percentage
    /// of all non-null, non-summary tasks, using the current clock time as the cut-off.
    /// </summary>
    public class ShouldStartTasks : ISPACriteria
    {
        /// <summary>
        /// matchCount, totalCount and score hold the results of the last PerformCalculation and are
        /// zeroed by Reset before each run.
        /// </summary>
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        private string lastError = "";
        /// <summary>
        /// Holds the UniqueIDs of matched tasks. GetMarkedTasks hands out this same list, so a
        /// caller holding it will see it emptied by the next Reset.
        /// </summary>
        private List<string> markedTasks = new List<string>();

        public ShouldStartTasks()
        { }
        #region name
        public string CriteriaName()
        {
            return "Should Start Tasks";
        }
        #endregion
        #region Author
        public string Author()
        {
            return CriteriaGlobals.Author;
        }
        #endregion
        #region Description
        public string Description()
        {
            return "Tasks that have a start date that has passed as a percentage of non-summary tasks";
        }
        #endregion
        #region Version
        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }
        #endregion
        #region ID
        public string id()
        {
            return "{648D90A5-B09D-4931-9C9F-CAF10F850995}";
        }
        #endregion
        #region Perform Calculation
        /// <summary>
        /// First builds a predecessor map and an ID lookup, then classifies each non-summary task.
        /// A task passes the predecessor test if all its predecessors have an actual finish and it
        /// has an actual start. A task that does not pass that test is checked with the date rules
        /// below. Null tasks are skipped in both passes. In every case that does not throw, the
        /// method returns true.
        /// </summary>
        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {
            // Captured once, so every task is compared against the same instant even if the loop
            // runs across a clock tick.
            DateTime now = DateTime.Now;

            // Supplies Predecessors, which is keyed by a task's UniqueID string and lists the
            // UniqueID strings of that task's predecessors.
            TaskDependencyHelper tdh = new TaskDependencyHelper(tasks);
            // Maps each UniqueID string to its task so that the predecessor IDs can be resolved
            // below.
            Dictionary<string, IBelrovelTask> taskLookup = new Dictionary<string, IBelrovelTask>();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, so two tasks
                    // sharing a UniqueID stop the calculation here.
                    taskLookup.Add(task.UniqueID.ToString(), task);
                }
            }

            bool returnValue = true;

            // Reset runs after the lookup is built but before any counting, so results from a
            // previous run never leak into this one.
            Reset();

            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    // skip if task is a summary task
                    if (!task.Summary)
                    {
                        // DateTime.MinValue marks an unset date in these comparisons: an
                        // ActualFinish of MinValue means not finished, and an ActualStart of
                        // MinValue means not started.
                        DateTime af = task.ActualFinish;
                        DateTime ac = task.ActualStart;
                        DateTime start = task.Start;
                        DateTime resume = task.Resume;

                        // Set only when the predecessor test has already counted the task, so that
                        // the date rules below cannot count it a second time.
                        bool tested = false;
                        // Check Predecessors 
                        if (tdh.Predecessors.ContainsKey(task.UniqueID.ToString()))
                        {
                            // Every ID in this list must also be a key in taskLookup, because the
                            // dictionary indexer below throws KeyNotFoundException for a missing
                            // key.
                            List<string> pt = tdh.Predecessors[task.UniqueID.ToString()];
                            // Starts true, so a task whose predecessor list is empty counts as
                            // having all predecessors finished.
                            bool allPredecessorsFinished = true;
                            foreach (String s in pt)
                            {
                                IBelrovelTask test = taskLookup[s];
                                if (test != null)
                                {
                                    // A single predecessor with no actual finish is enough to make
                                    // the flag false. Predecessor entries that resolve to null are
                                    // ignored.
                                    if (test.ActualFinish == DateTime.MinValue)
                                    {
                                        allPredecessorsFinished = false;
                                    }
                                }
                            }
    
                            if (allPredecessorsFinished)
                            {
                                // The task has an actual start, and all its predecessors are done,
                                // so it is counted as a task that should be under way.
                                if (ac != DateTime.MinValue)
                                {
                                    tested = true;
                                    matchCount++;
                                    markedTasks.Add(task.UniqueID);
                                }
                            }
                        }

                        // Tasks with no predecessor entry, with an unfinished predecessor, or with
                        // no actual start all arrive here.
                        if (!tested)
                        {
                            // Matches a task that has started but not finished and whose Resume
                            // date is already past. For example, a task started last week with a
                            // Resume of yesterday and no actual finish is counted.
                            if (ac != DateTime.MinValue && (resume < now) && af == DateTime.MinValue && now != DateTime.MinValue)
                            {
                                matchCount++;
                                markedTasks.Add(task.UniqueID);
                            }
                            else if (start < now)
                            {
                                // Reached when the first date rule fails: any task whose Start is
                                // before now matches here, whether or not it has started or
                                // finished.
                                matchCount++;
                                markedTasks.Add(task.UniqueID);
                            }

                        }
                        // Every non-null non-summary task adds to the denominator, whether or not
                        // it matched.
                        totalCount++;

                    }
                }
            }
            // Percentage of matches. For example, 3 matches out of 8 tasks gives (3 / 8) * 100 =
            // 37.5. With no qualifying tasks, the score keeps the 0 set by Reset.
            if (totalCount > 0)
                score = ((float)matchCount / totalCount) * 100;

            return returnValue;
        }
        #endregion
        #region get calculation results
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
        /// <summary>
        /// Returns the live list rather than a copy. Its contents change on the next Reset or
        /// PerformCalculation.
        /// </summary>
        public List<string> GetMarkedTasks()
        {
            return markedTasks;
        }
        #endregion
        #region reset calculations
        /// <summary>
        /// Zeroes every result field and empties the marked list. PerformCalculation calls this
        /// itself, so callers need not call it first.
        /// </summary>
        public void Reset()
        {
            ResetLastError();
            markedTasks.Clear();
            score = 0;
            matchCount = 0;
            totalCount = 0;
        }
        #endregion
        #region last error
        /// <summary>
        /// Nothing in this class assigns lastError except to clear it, so this returns an empty
        /// string.
        /// </summary>
        public string LastError()
        {
            return lastError;
        }
        private void ResetLastError()
        {
            lastError = "";
        }
        #endregion
        #region criteria input functions
        /// <summary>
        /// False means the criterion takes no configuration. GetInputs then returns null, and
        /// SetInputs ignores whatever it is given.
        /// </summary>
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
        #endregion

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScoringStructure = new ScoringStructure();
            // Lower percentages grade better for this criterion. Left is 5 and Middle is 10 on the
            // score's own scale, and Right is 0.
            defaultScoringStructure.GradeType = GradingType.LowerIsBetter;
            defaultScoringStructure.Left = 5;
            defaultScoringStructure.Middle = 10;
            defaultScoringStructure.Right = 0;
            return defaultScoringStructure;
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
    /// <summary>
    /// Reports the share of non-null tasks that CriteriaUtils classes as effort tasks, as a
    /// percentage.
    /// </summary>
    public class EffortTasks : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        #region name
        public string CriteriaName()
        {
            return "Effort Tasks";
        }
        #endregion
        #region Author
        public string Author()
        {
            return CriteriaGlobals.Author;
        }
        #endregion
        #region Description
        public string Description()
        {
            return "Effort tasks as a percentage of all tasks.";
        }
        #endregion
        #region Version
        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }
        #endregion
        #region ID
        public string id()
        {
            return "{149F7574-DCC0-4ad6-9F18-60E423FCD047}";
        }
        #endregion
        #region Perform Calculation
        /// <summary>
        /// Every non-null task counts toward the total, including summary tasks and milestones.
        /// Only tasks that IsEffortTask accepts count as matches.
        /// </summary>
        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {

            bool returnValue = true;

            Reset();
            // A fresh CriteriaUtils is created on each run; no state from it is kept in this
            // class.
            CriteriaUtils criteriaUtils = new CriteriaUtils();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    if (criteriaUtils.IsEffortTask(task))
                    {
                        matchCount++;
                        markedTasks.Add(task.UniqueID);

                    }
                    // Counted after the match test, so the denominator includes tasks that did not
                    // match.
                    totalCount++;
                }
            }
            // For example, 12 effort tasks among 20 non-null tasks give (12 / 20) * 100 = 60. An
            // empty or all-null list leaves the score at 0.
            if (totalCount > 0)
                score = ((float)matchCount / totalCount) * 100;

            return returnValue;
        }
        #endregion
        #region get calculation results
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
        #endregion
        #region reset calculations
        public void Reset()
        {
            ResetLastError();
            markedTasks.Clear();
            score = 0;
            matchCount = 0;
            totalCount = 0;
        }
        #endregion
        #region last error
        public string LastError()
        {
            return lastError;
        }
        private void ResetLastError()
        {
            lastError = "";
        }
        #endregion
        #region criteria input functions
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
        #endregion

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScoringStructure = new ScoringStructure();
            // Higher percentages grade better here, with Left at 60 and Middle at 70.
            defaultScoringStructure.GradeType = GradingType.HigherIsBetter;
            defaultScoringStructure.Left = 60;
            defaultScoringStructure.Middle = 70;
            defaultScoringStructure.Right = 0;
            return defaultScoringStructure;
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
    /// <summary>
    /// Counts non-summary, non-milestone tasks whose duration in days passes a configurable
    /// comparison, and reports them against the number of effort tasks. The default comparison is
    /// greater than 20 days.
    /// </summary>
    public class DurationTasks : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        private List<string> markedTasks = new List<string>();
        /// <summary>
        /// Positional inputs: index 0 is the day count and index 1 is the comparison operator.
        /// PerformCalculation reads them by index, not by name.
        /// </summary>
        private List<CriteriaInput> inputs;
        private string lastError = "";

        /// <summary>
        /// Seeds the defaults: Days = 20 and Comparison = GreaterThan. Together these reproduce the
        /// rule used by Duration20Days.
        /// </summary>
        public DurationTasks()
        {
            inputs = new List<CriteriaInput>();
            inputs.Add(new CriteriaInput("Days", CriteriaInputType.Integer, 20));
            inputs.Add(new CriteriaInput("Comparison", CriteriaInputType.Operator, CriteriaOperatorType.GreaterThan));

        }

        #region name
        public string CriteriaName()
        {
            return "Duration Tasks";
        }
        #endregion
        #region Author
        public string Author()
        {
            return CriteriaGlobals.Author;
        }
        #endregion
        #region Description
        public string Description()
        {
            return "Tasks with a duration that meets the specified inputs as a percentage of effort tasks";
        }
        #endregion
        #region Version
        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }
        #endregion
        #region ID
        public string id()
        {
            return "{18824EA7-67BE-4894-8419-DE20FE4C5454}";
        }
        #endregion
        #region Perform Calculation
        /// <summary>
        /// Reads both inputs before scanning the tasks. Matches and the total come from separate
        /// tests: a task is matched through DurationEvaluation and added to the total through
        /// IsEffortTask, so a matched task is in the total only if IsEffortTask also accepts it.
        /// </summary>
        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {
            bool returnValue = true;

            Reset();
            // The value is turned into text and parsed as base 10. A value whose text is not an
            // integer makes Convert.ToInt32 throw FormatException.
            int days = Convert.ToInt32(inputs[0].InputValue.ToString(), 10);
            // Unboxing cast: the stored value must be a CriteriaOperatorType, otherwise an
            // InvalidCastException is thrown.
            CriteriaOperatorType operationType = (CriteriaOperatorType)inputs[1].InputValue;
            CriteriaUtils criteriaUtils = new CriteriaUtils();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    // For example, with the defaults, a 25-day task passes (25 > 20) and a 20-day
                    // task does not.
                    if (criteriaUtils.DurationEvaluation(task, DurationUnits.Days, operationType, days))
                    {
                        bool summary = task.Summary;
                        bool milestone = task.Milestone;
                        // Summary tasks and milestones are dropped after the duration test, so
                        // they never add to matchCount even when their duration qualifies.
                        if (!milestone && !summary)
                        {
                            matchCount++;
                            markedTasks.Add(task.UniqueID);
                        }
                    }
                    // Runs for every non-null task, independently of the duration test above.
                    if (criteriaUtils.IsEffortTask(task))
                    {
                        totalCount++;
                    }
                    
                }
            }
            // For example, 4 long tasks out of 16 effort tasks give (4 / 16) * 100 = 25. With no
            // effort tasks, the score stays 0.
            if (totalCount > 0)
                score = ((float)matchCount / totalCount) * 100;

            return returnValue;
        }
        #endregion
        #region get calculation results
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
        #endregion
        #region reset calculations
        public void Reset()
        {
            ResetLastError();
            markedTasks.Clear();
            score = 0;
            matchCount = 0;
            totalCount = 0;
        }
        #endregion
        #region last error
        public string LastError()
        {
            return lastError;
        }
        private void ResetLastError()
        {
            lastError = "";
        }
        #endregion
        #region criteria input functions
        public bool HasInputs()
        {
            return true;
        }

        public List<CriteriaInput> GetInputs()
        {
            return inputs;
        }

        /// <summary>
        /// A null list is ignored and the current inputs are kept. Any other list replaces them by
        /// reference and must keep the days-then-operator order.
        /// </summary>
        public void SetInputs(List<CriteriaInput> inputs)
        {
            if (inputs != null)
            {
                this.inputs = inputs;
            }
        }
        #endregion

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScoringStructure = new ScoringStructure();
            // Lower percentages grade better here, with Left at 25 and Middle at 35.
            defaultScoringStructure.GradeType = GradingType.LowerIsBetter;
            defaultScoringStructure.Left = 25;
            defaultScoringStructure.Middle = 35;
            defaultScoringStructure.Right = 0;
            return defaultScoringStructure;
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
    /// <summary>
    /// Counts tasks that CriteriaUtils reports as missing a baseline, as a percentage of
    /// non-summary tasks without an actual finish.
    /// </summary>
    public class TasksNoBaselineFinish : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        #region name
        public string CriteriaName()
        {
            return "Tasks Without Baseline Finish";
        }
        #endregion
        #region Author
        public string Author()
        {
            return CriteriaGlobals.Author;
        }
        #endregion
        #region Description
        public string Description()
        {
            return "Baseline dates for tasks and milestones should be established in the project schedule early in the program. For large projects involving a customer, the contract may require this to be done in 60 to 90 days after the start date and prior to a formal review.\r\n\r\nCalculation is tasks with out a baseline finish as a percentage of incomplete tasks and milestones.";
        }
        #endregion
        #region Version
        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }
        #endregion
        #region ID
        public string id()
        {
            return "{DAFC5796-91F5-4409-9BB8-D9B29874AEFE}";
        }
        #endregion
        #region Perform Calculation
        /// <summary>
        /// The match test and the total test are independent, as in the duration criteria. A task
        /// with no baseline adds to the match count even if it is finished or is a summary task,
        /// while only unfinished non-summary tasks add to the total.
        /// </summary>
        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {

            bool returnValue = true;

            Reset();

            CriteriaUtils criteriaUtils = new CriteriaUtils();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    // ActualFinish, not the baseline finish, is what decides whether the task
                    // joins the denominator.
                    DateTime finish = task.ActualFinish;

                    if (criteriaUtils.IsMissingBaselineTask(task))
                    {
                        matchCount++;
                        markedTasks.Add(task.UniqueID);
                    }
                    // An ActualFinish equal to DateTime.MinValue means the task has no recorded
                    // finish.
                    if (finish == DateTime.MinValue && !task.Summary)
                    {
                        totalCount++;
                    }
                }
            }
            // For example, 2 tasks without a baseline against 10 open non-summary tasks give (2 /
            // 10) * 100 = 20.
            if (totalCount > 0)
                score = ((float)matchCount / totalCount) * 100;

            return returnValue;
        }
        #endregion
        #region get calculation results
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
        #endregion
        #region reset calculations
        public void Reset()
        {
            ResetLastError();
            markedTasks.Clear();
            score = 0;
            matchCount = 0;
            totalCount = 0;
        }
        #endregion
        #region last error
        public string LastError()
        {
            return lastError;
        }
        private void ResetLastError()
        {
            lastError = "";
        }
        #endregion
        #region criteria input functions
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
        #endregion

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScoringStructure = new ScoringStructure();
            // The ScoringStructure's makeBoolean method supplies this criterion's defaults; no
            // thresholds are set here.
            defaultScoringStructure.makeBoolean();
            return defaultScoringStructure;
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
    /// <summary>
    /// Counts summary tasks that CriteriaUtils reports as having predecessors, and reports that
    /// count directly as a raw value.
    /// </summary>
    public class SummaryPredecessors : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        #region name
        public string CriteriaName()
        {
            return "Summary Tasks with Predecessors";
        }
        #endregion
        #region Author
        public string Author()
        {
            return CriteriaGlobals.Author;
        }
        #endregion
        #region Description
        public string Description()
        {
            return "Summary tasks should not have predecessors or successors. Many scheduling software applications have difficulty calculating dates and critical paths when summary tasks and detail tasks are linked.";
        }
        #endregion
        #region Version
        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }
        #endregion
        #region ID
        public string id()
        {
            return "{B16177D2-4704-4030-B48E-B5ACC76BFD6D}";
        }
        #endregion
        #region Perform Calculation
        /// <summary>
        /// The total counts only summary tasks, and matches come from IsSummaryWithPredecessors, so
        /// both counts cover the summary-level part of the list.
        /// </summary>
        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {

            bool returnValue = true;

            Reset();

            CriteriaUtils criteriaUtils = new CriteriaUtils();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    // Add 1 to the match count if the task is a summary task with predecessors
                    if (criteriaUtils.IsSummaryWithPredecessors(task))
                    {
                        matchCount++;
                        markedTasks.Add(task.UniqueID);
                    }
                    // Add One to the total if the task is a summary task.
                    if (task.Summary)
                    {
                        totalCount++;
                    }
                }
            }
            // A percentage is stored in score here, but the value that callers receive comes from
            // GetScore below.
            if (totalCount > 0)
                score = ((float)matchCount / totalCount) * 100;

            return returnValue;
        }
        #endregion
        #region get calculation results
        /// <summary>
        /// Returns the number of matched summary tasks as the score, which agrees with
        /// CriteriaScoreType returning RawValue.
        /// </summary>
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
        #endregion
        #region reset calculations
        public void Reset()
        {
            ResetLastError();
            markedTasks.Clear();
            score = 0;
            matchCount = 0;
            totalCount = 0;
        }
        #endregion
        #region last error
        public string LastError()
        {
            return lastError;
        }
        private void ResetLastError()
        {
            lastError = "";
        }
        #endregion
        #region criteria input functions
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
        #endregion

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScoringStructure = new ScoringStructure();
            // Boolean grading with Left 0 and Middle 1 is applied to the raw count of linked
            // summary tasks.
            defaultScoringStructure.GradeType = GradingType.BooleanGrade;
            defaultScoringStructure.Left = 0;
            defaultScoringStructure.Middle = 1;
            defaultScoringStructure.Right = 0;
            return defaultScoringStructure;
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
    /// <summary>
    /// Computes the Schedule Performance Index as the sum of BCWP divided by the sum of BCWS over
    /// all non-summary, non-milestone tasks. It also marks each task whose own BCWP is below its
    /// BCWS.
    /// </summary>
    public class SchedulePerformanceIndex : ISPACriteria
    {
        /// <summary>
        /// The running sums are accumulated with += during the task loop, so Reset must zero them
        /// before each run.
        /// </summary>
        private double numeratorTotal = 0;
        private double denominatorTotal = 0;
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        #region name
        public string CriteriaName()
        {
            return "Schedule Performance Index";
        }
        #endregion
        #region Author
        public string Author()
        {
            return CriteriaGlobals.Author;
        }
        #endregion
        #region Description
        public string Description()
        {
            return "The SPI (Schedule Performance Index) is an Earned Value measure that indicates whether a project is ahead of or behind schedule.  If the value is less than 1.0, the project is behind schedule.  If the value is over 1.0, the project is ahead of schedule.";
        }
        #endregion
        #region Version
        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }
        #endregion
        #region ID
        public string id()
        {
            return "{EF5E8FF5-0B33-430f-A5BD-AA07E3C2D237}";
        }
        #endregion
        #region Perform Calculation
        /// <summary>
        /// The score is a ratio of sums, not an average of per-task ratios. Large tasks therefore
        /// weigh more than small ones.
        /// </summary>
        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {

            bool returnValue = true;

            Reset();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    bool summary = task.Summary;
                    bool milestone = task.Milestone;
                    // Summary tasks and milestones are excluded from both the sums and the count.
                    if (!summary && !milestone)
                    {
                        double bcwp = task.BCWP;
                        double bcws = task.BCWS;
                        // For example, task A with BCWP 50 and BCWS 100, plus task B with BCWP 120
                        // and BCWS 100, give totals of 170 and 200.
                        numeratorTotal += bcwp;
                        denominatorTotal += bcws;
                        totalCount++;
                        // Marks tasks that individually fall behind. In the example above only
                        // task A is marked, even though the overall score is 0.85.
                        if (bcwp < bcws)
                        {
                            matchCount++;
                            markedTasks.Add(task.UniqueID);
                        }
                    }
                }
            }
            // Continuing the example, 170 / 200 = 0.85. A BCWS total of zero or less leaves the
            // score at 0, which avoids a division by zero.
            if (denominatorTotal > 0)
                score = (float) (numeratorTotal / denominatorTotal);

            return returnValue;
        }
        #endregion
        #region get calculation results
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
        #endregion
        #region reset calculations
        public void Reset()
        {
            ResetLastError();
            markedTasks.Clear();
            // Clears the sums along with the counts. Without this, a second run would add on top
            // of the first run's totals.
            numeratorTotal = 0;
            denominatorTotal = 0;
            score = 0;
            matchCount = 0;
            totalCount = 0;
        }
        #endregion
        #region last error
        public string LastError()
        {
            return lastError;
        }
        private void ResetLastError()
        {
            lastError = "";
        }
        #endregion
        #region criteria input functions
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
        #endregion

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScoringStructure = new ScoringStructure();
            // Higher values grade better, with Middle at 0.95 on the raw ratio scale.
            defaultScoringStructure.GradeType = GradingType.HigherIsBetter;
            defaultScoringStructure.Left = 0;
            defaultScoringStructure.Middle = 0.95;
            defaultScoringStructure.Right = 0;

            // Sets a display range of 0 to 1.5 and two colours, which covers ratios on either side
            // of 1.0.
            defaultScoringStructure.ScaleLeft = 0;
            defaultScoringStructure.ScaleRight = 1.5;
            defaultScoringStructure.ColorCount = 2;
            return defaultScoringStructure;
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
    /// <summary>
    /// Generalises the SPI calculation to any two task fields chosen through inputs. It divides the
    /// summed numerator field by the summed denominator field over all non-summary, non-milestone
    /// tasks.
    /// </summary>
    public class PerformanceIndex : ISPACriteria
    {
        private double numeratorTotal = 0;
        private double denominatorTotal = 0;
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        /// <summary>
        /// Positional inputs: index 0 is the numerator field and index 1 is the denominator field.
        /// Both are read by index and cast to CriteriaFieldType.
        /// </summary>
        private List<CriteriaInput> inputs;

        /// <summary>
        /// The defaults are BCWP over BCWS, so an unconfigured instance computes the same ratio as
        /// SchedulePerformanceIndex.
        /// </summary>
        public PerformanceIndex() {

            inputs = new List<CriteriaInput>();
            inputs.Add(new CriteriaInput("Numerator", CriteriaInputType.Field, CriteriaFieldType.BCWP));
            inputs.Add(new CriteriaInput("Denominator", CriteriaInputType.Field, CriteriaFieldType.BCWS));
        }

        #region name
        public string CriteriaName()
        {
            return "Performance Index";
        }
        #endregion
        #region Author
        public string Author()
        {
            return CriteriaGlobals.Author;
        }
        #endregion
        #region Description
        public string Description()
        {
            return "The ratio of two fields selectable through criteria input";
        }
        #endregion
        #region Version
        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }
        #endregion
        #region ID
        public string id()
        {
            return "{6ff4c1c3-39df-4cc8-b239-73a18a5dc54c}";
        }
        #endregion
        #region Perform Calculation
        /// <summary>
        /// Field choices are read before Reset, which is harmless because Reset leaves inputs
        /// untouched. Values are fetched per task through GetFieldValue and summed, and the score
        /// is the ratio of the two totals.
        /// </summary>
        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {

            // An input value that is not a boxed CriteriaFieldType makes these casts throw
            // InvalidCastException before any counting starts.
            CriteriaFieldType numeratorFieldType = (CriteriaFieldType)inputs[0].InputValue;
            CriteriaFieldType denominatorFieldType = (CriteriaFieldType)inputs[1].InputValue;

            bool returnValue = true;

            Reset();
            CriteriaUtils criteriaUtils = new CriteriaUtils();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    bool summary = task.Summary;
                    bool milestone = task.Milestone;
                    if (!summary && !milestone)
                    {
                        // GetFieldValue returns each chosen field as a double, so any field pair
                        // can be summed and compared the same way.
                        double numerator = criteriaUtils.GetFieldValue(task, numeratorFieldType);
                        double denominator = criteriaUtils.GetFieldValue(task, denominatorFieldType);
                        numeratorTotal += numerator;
                        denominatorTotal += denominator;
                        totalCount++;
                        // Marks a task whose own numerator is below its denominator. For example,
                        // a field pair reading 30 and 40 marks the task.
                        if (numerator < denominator)
                        {
                            matchCount++;
                            markedTasks.Add(task.UniqueID);
                        }
                    }
                }
            }
            // For example, totals of 90 and 100 give 0.9. A denominator total of zero or less
            // leaves the score at 0.
            if (denominatorTotal > 0)
                score = (float)(numeratorTotal / denominatorTotal);

            return returnValue;
        }
        #endregion
        #region get calculation results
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
        #endregion
        #region reset calculations
        public void Reset()
        {
            ResetLastError();
            markedTasks.Clear();
            numeratorTotal = 0;
            denominatorTotal = 0;
            score = 0;
            matchCount = 0;
            totalCount = 0;
        }
        #endregion
        #region last error
        public string LastError()
        {
            return lastError;
        }
        private void ResetLastError()
        {
            lastError = "";
        }
        #endregion
        #region criteria input functions
        public bool HasInputs()
        {
            return true;
        }

        public List<CriteriaInput> GetInputs()
        {
            return inputs;
        }

        /// <summary>
        /// Ignores null. Otherwise it keeps the caller's list itself, so later edits to that list
        /// change the fields used in the next calculation.
        /// </summary>
        public void SetInputs(List<CriteriaInput> inputs)
        {
            if (inputs != null)
            {
                this.inputs = inputs;
            }
        }
        #endregion

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScoringStructure = new ScoringStructure();
            defaultScoringStructure.GradeType = GradingType.HigherIsBetter;
            // Higher ratios grade better, with Left at 0.85 and Middle at 0.95.
            defaultScoringStructure.Left = 0.85;
            defaultScoringStructure.Middle = 0.95;
            defaultScoringStructure.Right = 0;
            return defaultScoringStructure;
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
    /// <summary>
    /// Computes the Baseline Execution Index: tasks finished divided by tasks whose baseline finish
    /// falls on or before the status date. It also lists tasks that have no baseline finish in
    /// AdditionalInformation.
    /// </summary>
    public class BaselineExecutionIndex : ISPACriteria
    {
        /// <summary>
        /// finishedCount is the numerator, shouldBeFinishedCount the denominator, and
        /// notFinishedButShouldBeCount the tasks marked as overdue against baseline.
        /// </summary>
        private int finishedCount = 0;
        private int shouldBeFinishedCount = 0;
        private int notFinishedButShouldBeCount = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        /// <summary>
        /// Built during PerformCalculation and cleared by Reset. It stays empty when every task has
        /// a baseline finish.
        /// </summary>
        private string additionalInformation = "";
        #region name
        public string CriteriaName()
        {
            return "Baseline Execution Index";
        }
        #endregion
        #region Author
        public string Author()
        {
            return CriteriaGlobals.Author;
        }
        #endregion
        #region Description
        public string Description()
        {
            return "Finished tasks as a percentage of tasks that should be finished";
        }
        #endregion
        #region Version
        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }
        #endregion
        #region ID
        public string id()
        {
            return "{a773c2bf-a100-4363-ad83-2438027a02f3}";
        }
        #endregion
        #region Perform Calculation
        /// <summary>
        /// Uses one status date for the whole list and sorts each non-null task into one of three
        /// outcomes: no baseline, complete, or incomplete and due. Tasks that fit none of these add
        /// to no count.
        /// </summary>
        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {

            bool returnValue = true;

            Reset();
            // Today is only a fallback. It is replaced by the status date of the first non-null
            // task, whenever the list contains one.
            DateTime now = DateTime.Today;
            // Only the first non-null task's StatusDate is read, so the calculation treats all
            // tasks as sharing that date.
            IBelrovelTask first = tasks.Find(t => t != null);
            if (first != null)
            {
                // If this StatusDate is DateTime.MinValue, no dated baseline finish can be on or
                // before it, so nothing counts as due and the score stays 0.
                now = first.StatusDate;
            }
            
            CriteriaUtils criteriaUtils = new CriteriaUtils();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    DateTime finish = task.BaselineFinish;
                    // A missing baseline finish removes the task from every count, because the
                    // comparison to the status date would be meaningless.
                    if (finish == DateTime.MinValue)
                    {
                        // The heading line is added only once, the first time a task without a
                        // baseline finish is found in this run.
                        if (additionalInformation.Length == 0)
                        {
                            additionalInformation = "The following tasks are missing a baseline finish.  This can cause the BEI calculation to be invalid.\r\n";
                        }
                        additionalInformation += "Task: " + task.Name + " UID: " + task.UniqueID + "\r\n";
                        
                    }
                    else if (criteriaUtils.IsCompleteTask(task))
                    {
                        // Every complete task with a baseline adds to the numerator, even when its
                        // baseline finish is after the status date.
                        finishedCount++;
                        // For example, 4 finished tasks all due plus 1 overdue open task give 4 /
                        // 5 = 0.8. A finished task that is not yet due adds to the numerator only.
                        if (finish <= now)
                        {
                            shouldBeFinishedCount++;
                        }
                    }
                    else if (criteriaUtils.IsIncompleteTask(task) && task.BaselineFinish <= now)
                    {
                        // An incomplete task past its baseline finish adds to the denominator but
                        // not the numerator, and it is marked.
                        shouldBeFinishedCount++;
                        notFinishedButShouldBeCount++;
                        markedTasks.Add(task.UniqueID);
                    }
                }
            }
            // The result is a plain ratio, not a percentage. With nothing due, the score keeps the
            // 0 set by Reset.
            if (shouldBeFinishedCount > 0)
                score = (float)finishedCount / shouldBeFinishedCount;

            return returnValue;
        }
        #endregion
        #region get calculation results
        public float GetScore()
        {
            return score;
        }
        /// <summary>
        /// The matched count here is the number of overdue incomplete tasks, not the finished count
        /// used in the score.
        /// </summary>
        public int GetMatched()
        {
            return notFinishedButShouldBeCount;
        }
        /// <summary>
        /// The total reported is the number of tasks due by the status date, which is the score's
        /// denominator.
        /// </summary>
        public int GetTotal()
        {
            return shouldBeFinishedCount;
        }
        public List<string> GetMarkedTasks()
        {
            return markedTasks;
        }
        #endregion
        #region reset calculations
        public void Reset()
        {
            ResetLastError();
            markedTasks.Clear();
            // Clearing this text is needed because it is built up with +=. Without the clear,
            // repeated runs would append duplicate task lines.
            additionalInformation = "";
            score = 0;
            finishedCount = 0;
            shouldBeFinishedCount = 0;
            notFinishedButShouldBeCount = 0;
        }
        #endregion
        #region last error
        public string LastError()
        {
            return lastError;
        }
        private void ResetLastError()
        {
            lastError = "";
        }
        #endregion
        #region criteria input functions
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
        #endregion

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScoringStructure = new ScoringStructure();
            defaultScoringStructure.GradeType = GradingType.HigherIsBetter;
            defaultScoringStructure.Left = 0.85;
            defaultScoringStructure.Middle = 0.95;
            defaultScoringStructure.Right = 0;
            return defaultScoringStructure;
        }

        public string AdditionalInformation()
        {
            return additionalInformation;
        }

        public ScoreType CriteriaScoreType()
        {
            return ScoreType.RawValue;
        }
    }
    /// <summary>
    /// Counts Microsoft Project interop tasks whose predecessor text contains a minus sign and
    /// reports the count as a raw value. Unlike the other classes it takes interop tasks and keeps
    /// integer UniqueIDs.
    /// </summary>
    public class NegativeLag
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        private string lastError = "";
        /// <summary>
        /// The list holds interop UniqueIDs as integers, so GetMarkedTasks returns List&lt;int&gt;
        /// rather than List&lt;string&gt;.
        /// </summary>
        private List<int> markedTasks = new List<int>();
        private string statusDate = "";
        #region name
        public string CriteriaName()
        {
            return "Predecessors With Negative Lag";
        }
        #endregion
        #region Author
        public string Author()
        {
            return CriteriaGlobals.Author;
        }
        #endregion
        #region Description
        public string Description()
        {
            return "Negative lag can sometimes be used as a shortcut to fix start and finish dates.";
        }
        #endregion
        #region Version
        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }
        #endregion
        #region ID
        public string id()
        {
            return "{BEC3DA93-7E15-42bb-A548-A8274D3C1424}";
        }
        #endregion
        #region Perform Calculation
        /// <summary>
        /// Every non-null task adds to the total, and a task matches when any '-' appears in its
        /// predecessor text. The score is the match count.
        /// </summary>
        public bool PerformCalculation(MSProject.Project project, List<MSProject.Task> tasks)
        {

            bool returnValue = true;

            Reset();
            foreach (MSProject.Task task in tasks)
            {
                if (task != null)
                {
                    // The interop Predecessors property is the predecessor text shown in Microsoft
                    // Project, for example "5FS-1d" for finish-to-start with one day of negative
                    // lag.
                    string predecessors = task.Predecessors;
                    // Any minus sign anywhere in the text counts, so "5FS-1d" matches and "5FS+1d"
                    // does not.
                    if (predecessors.IndexOf('-') >= 0)
                    {
                        matchCount++;
                        markedTasks.Add(task.UniqueID);
                    }
                    // totalCount is reported by GetTotal but plays no part in the score.
                    totalCount++;
                }
            }
            // The score is the plain number of matched tasks, with no division.
            score = matchCount;

            return returnValue;
        }
        #endregion
        #region get calculation results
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
        /// <summary>
        /// Returns the live integer list, which is emptied by the next Reset.
        /// </summary>
        public List<int> GetMarkedTasks()
        {
            return markedTasks;
        }
        #endregion
        #region reset calculations
        public void Reset()
        {
            ResetLastError();
            markedTasks.Clear();
            score = 0;
            matchCount = 0;
            totalCount = 0;
        }
        #endregion
        #region last error
        public string LastError()
        {
            return lastError;
        }
        private void ResetLastError()
        {
            lastError = "";
        }
        #endregion
        #region criteria input functions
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
        #endregion

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScoringStructure = new ScoringStructure();
            // makeBoolean sets the default grading, as it does for TasksNoBaselineFinish.
            defaultScoringStructure.makeBoolean();
            return defaultScoringStructure;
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
    /// <summary>
    /// A fixed form of DurationTasks: it counts non-summary, non-milestone tasks longer than 20
    /// days, as a percentage of effort tasks, with no configurable inputs.
    /// </summary>
    public class Duration20Days : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        #region name
        public string CriteriaName()
        {
            return "Duration > 20 Days";
        }
        #endregion
        #region Author
        public string Author()
        {
            return CriteriaGlobals.Author;
        }
        #endregion
        #region Description
        public string Description()
        {
            string description;
            description = "Task durations should generally be between 5 and 20 working days.\r\n\r\n";
            description += "Too much detail can make the schedule unreadable, unmaintainable, and ultimately unusable as a management tool. Too little detail can make the schedule little more than window dressing. Sufficient detail must exist to clearly identify all the key deliverables and must contain enough information to know what state the project is in at any given point in time.\r\n\r\n";
            description += "Industry consensus is that near term tasks should be a week to a month in length. When less than a week, you will spend more time maintaining and updating the schedule than is practical. When more than a month, you will not be able to get an accurate estimate of progress and forecasted completion dates.\r\n\r\n";
            description += "Calculation is tasks with a duration of greater than 20 days as a percentage of effort tasks.";
            return description;
        }
        #endregion
        #region Version
        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }
        #endregion
        #region ID
        public string id()
        {
            return "{5C42D6CE-7539-42c1-BE17-E34C45497130}";
        }
        #endregion
        #region Perform Calculation
        /// <summary>
        /// Matches and the total use separate tests: a task is matched through DurationEvaluation
        /// and added to the total through IsEffortTask.
        /// </summary>
        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {

            bool returnValue = true;

            // Created before Reset here, unlike the other criteria. The order does not matter,
            // because Reset touches only this class's fields.
            CriteriaUtils criteriaUtils = new CriteriaUtils();
            Reset();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    // The rule is strictly greater than 20 days, so a task of exactly 20 days is
                    // not matched.
                    if (criteriaUtils.DurationEvaluation(task, DurationUnits.Days, DurationEvalutator.GreaterThan, 20))
                    {
                        bool milestone = task.Milestone;
                        bool summary = task.Summary;
                        // Summary tasks and milestones are excluded after the duration test, so
                        // only detail tasks add to matchCount.
                        if (!milestone && !summary)
                        {
                            matchCount++;
                            markedTasks.Add(task.UniqueID);
                        }
                    }

                    // Runs for every non-null task, whether or not it passed the duration test.
                    if (criteriaUtils.IsEffortTask(task))
                    {
                        totalCount++;
                    }

                }
            }
            // For example, 3 long tasks among 30 effort tasks give (3 / 30) * 100 = 10. With no
            // effort tasks, the score stays 0.
            if (totalCount > 0)
                score = ((float)matchCount / totalCount) * 100;

            return returnValue;
        }
        #endregion
        #region get calculation results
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
        #endregion
        #region reset calculations
        public void Reset()
        {
            ResetLastError();
            markedTasks.Clear();
            score = 0;
            matchCount = 0;
            totalCount = 0;
        }
        #endregion
        #region last error
        public string LastError()
        {
            return lastError;
        }
        private void ResetLastError()
        {
            lastError = "";
        }
        #endregion
        #region criteria input functions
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
        #endregion

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScoringStructure = new ScoringStructure();
            defaultScoringStructure.GradeType = GradingType.LowerIsBetter;
            defaultScoringStructure.Left = 5;
            defaultScoringStructure.Middle = 10;
            defaultScoringStructure.Right = 0;
            return defaultScoringStructure;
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

    /// <summary>
    /// Shared author and version text returned by each criterion's Author and Version methods.
    /// </summary>
    class CriteriaGlobals
    {
        /// <summary>
        /// These are public static fields that can be written, so assigning either one changes the
        /// value every criterion reports.
        /// </summary>
        public static string Author = "Belrovel Software";
        public static string CriteriaVersion = "1.0";

    }
}
