using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria {
/// <summary>
/// Tasks carrying a constraint date, as a percentage of unfinished detail tasks.
/// </summary>
public class ConstrainedTasks : ISPACriteria {
    private string lastError="";
    private List<String> markedTasks = new List<String>();

    private int matchCount;
    private int totalCount;
    private float score;

    #region ISPACriteria Members

    public string CriteriaName() {
        return "Tasks With Constrained Dates";
    }

    public string Author() {
        return CriteriaGlobals.Author;
    }

    public string Description() {
        return "Tasks should rarely be artificially tied to dates. Durations and/or Resources combined with schedule logic and work day calendars should determine schedule dates. If a significant number of constrained dates are used, the schedule may not calculate the critical path and near critical paths correctly.\r\n\r\n" +
                    "Calculation is tasks with a constrained date as a percentage of total without an actual finish.";

    }

    public string Version() {
        return CriteriaGlobals.CriteriaVersion;
    }

    public string id() {
        return "{128DA9D1-528B-49e5-87C8-F2891C7D391A}";
    }

    public bool PerformCalculation(List<IBelrovelTask> tasks) {
        bool bReturn=true;

        // Reset runs first so repeated calls on one instance start from zero.
        Reset();

        CriteriaUtils Utils = new CriteriaUtils();
        foreach (IBelrovelTask tk in tasks) {
            if (tk != null) {
                // Every constrained task counts as a match, summaries and finished tasks included,
                // while the total below counts only unfinished detail tasks.
                if (Utils.IsConstrainedTask(tk)) {
                    matchCount++;
                    markedTasks.Add(tk.UniqueID);
                }

                // DateTime.MinValue marks an unset actual finish, so this counts tasks not yet
                // finished.
                if (tk.ActualFinish == DateTime.MinValue && tk.Summary == false) {
                    totalCount++;
                }
            }
        }

        // With no unfinished detail tasks the score stays 0 instead of dividing by zero. Example:
        // 3 constrained out of 40 gives 7.5.
        if (totalCount > 0) {
            score = ((float)matchCount / totalCount) * 100;
        }

        return bReturn;
    }

    public float GetScore() {
        return score;
    }

    public int GetMatched() {
        return matchCount;
    }

    public int GetTotal() {
        return totalCount;
    }

    public List<string> GetMarkedTasks() {
        return markedTasks;
    }

    public void Reset() {
        ResetLastError();
        markedTasks.Clear();
        score = 0;
        matchCount = 0;
        totalCount = 0;
    }

    public string LastError() {
        return lastError;
    }

    private void ResetLastError() {
        lastError = "";
    }

    #endregion

    public bool HasInputs()
    {
        return false;
    }

    /// <summary>
    /// Returns a List<CriteriaInput> of the collection of currently
    /// selected collection options. These options provide choices for
    /// the user to alter their query. An example is "1,2,3 days".
    /// </summary>
    public List<CriteriaInput> GetInputs()
    {
        return null;
    }

    /// <summary>
    /// Set the current selections of options for the collection. These options
    /// must match one or more ids returned by the defautl collection options.
    /// </summary>
    /// <param name="inputs"></param>
    public void SetInputs(List<CriteriaInput> inputs)
    {
    }

    /// <summary>
    /// Gets the default thresholds for this criteria.
    /// </summary>
    public ScoringStructure GetDefaultScoring()
    {
        ScoringStructure retVal = new ScoringStructure();
        retVal.GradeType = GradingType.LowerIsBetter;
        retVal.Left = 15;
        retVal.Middle = 20;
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
        return ScoreType.Percentage;
    }
}
}
