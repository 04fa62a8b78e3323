using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria {
/// <summary>
/// Pass/fail check on the project status date. A score of 0 means a date is set (pass) and -1 means
/// none is (fail).
/// </summary>
public class ProjectHasStatus : ISPACriteria {
    private string lastError="";
    private List<String> markedTasks = new List<String>();

    private int matchCount;
    private int totalCount;
    private float score;
    string statusDate = "";

    #region ISPACriteria Members

    public string CriteriaName() {
        return "Project Has Status Date";
    }

    public string Author() {
        return CriteriaGlobals.Author;
    }

    public string Description() {
        return "Without a status date, it isn't known whether the status information in the file is up to date.";
    }

    public string Version() {
        return CriteriaGlobals.CriteriaVersion;
    }

    public string id() {
        return "{CDB6E2A9-606A-45bc-BA45-6E090F8CE033}";
    }

    public bool PerformCalculation(List<IBelrovelTask> tasks) {
        bool bReturn = true;
        Reset();

        // Only the first task's StatusDate is read. An empty list counts as having no status date.
        DateTime statDate = tasks.Count > 0 ? tasks[0].StatusDate : DateTime.MinValue;

        // DateTime.MinValue stands for an unset date.
        if (statDate != DateTime.MinValue) {
            score = 0;
            // Formatted with the current culture and kept for the tooltip text.
            statusDate = statDate.ToString();
        } else { score = -1; }

        return bReturn;
    }

    public float GetScore() {
        return score;
    }

    /// <summary>
    /// Returns 0 when a date is set and -1 when not, mirroring the score.
    /// </summary>
    public int GetMatched() {
        return (int)(score);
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
        retVal.GradeType = GradingType.BooleanGrade;
        retVal.Left = 0;   // Fail
        retVal.Middle = 1;   // Pass
        retVal.Right = 0;   // not applicable
        retVal.ColorCount = 2;
        return retVal;
    }

    /// <summary>
    /// Returns additional information that should be shown in a tooltip.
    /// If no information should be shown, return empty string or null.
    /// </summary>
    public string AdditionalInformation()
    {
        // The date text is shown only when the last run found a date.
        if (score == 0) return "The project status date is: " + statusDate;
        return "";
    }

    /// <summary>
    /// Gets what type of score shold be associated with the criteria.
    /// </summary>
    public ScoreType CriteriaScoreType()
    {
        return ScoreType.TaskCount;
    }
}
}
