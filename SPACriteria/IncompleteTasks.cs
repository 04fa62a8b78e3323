using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria {
/// <summary>
/// Reports incomplete tasks as a percentage of effort tasks.
/// </summary>
public class IncompleteTasks : ISPACriteria {
    private string lastError="";
    private List<String> markedTasks = new List<String>();

    private int matchCount;
    private int totalCount;
    private float score;

    #region ISPACriteria Members

    public string CriteriaName() {
        return "Incomplete Tasks";
    }

    public string Author() {
        return CriteriaGlobals.Author;
    }

    public string Description() {
        return "The closer a project is to completion, the less we are able to influence its final financial and schedule outcome without a significant intervention.\r\n" +
                    "The calculation is incomplete tasks as a percentage of effort tasks.";

    }

    public string Version() {
        return CriteriaGlobals.CriteriaVersion;
    }

    public string id() {
        return "{65AF2B58-F45A-4ac7-A5B8-6C9A77918D28}";
    }

    public bool PerformCalculation(List<IBelrovelTask> tasks) {
        bool bReturn=true;

        CriteriaUtils Utils = new CriteriaUtils();
        // Reset runs before the loop so counts from an earlier call are not carried over.
        Reset();

        foreach (IBelrovelTask tk in tasks) {
            if (tk != null) {
                // Both checks run on every non-null task. The match uses IsIncompleteTask, while
                // the total uses IsEffortTask.
                if (Utils.IsIncompleteTask(tk)) {
                    matchCount++;
                    markedTasks.Add(tk.UniqueID);
                }

                // The denominator is effort tasks only, separate from the match test.
                if (Utils.IsEffortTask(tk)) {
                    totalCount++;
                }
            }
        }

        // With no effort tasks, score stays at the 0 set by Reset. Example: 30 incomplete out of
        // 120 effort tasks gives 25.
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
        // Returns the live list, which Reset clears in place.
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
        // Higher is better, with thresholds of 25 and 50 percent.
        retVal.GradeType = GradingType.HigherIsBetter;
        retVal.Left = 25;
        retVal.Middle = 50;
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
