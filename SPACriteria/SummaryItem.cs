using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria {
public class SummaryItem : ISPACriteria {
    private string lastError="";
    private List<String> markedTasks = new List<String>();

    private int matchCount;
    private int totalCount;
    private float score;

    #region ISPACriteria Members

    public string CriteriaName() {
        return "Summary Tasks";
    }

    public string Author() {
        return CriteriaGlobals.Author;
    }

    public string Description() {
        return "The schedule should be primarily made up of discrete tasks that have work associated with them.\r\n" +
                    "Summaries are needed for reporting and program tracking but should not be the majority of the line items.";

    }

    public string Version() {
        return CriteriaGlobals.CriteriaVersion;
    }

    public string id() {
        return "{6748BDF1-B90C-43ad-9423-A4C81B3E957F}";
    }

    public String LastError() {
        return lastError;
    }

    public bool PerformCalculation(List<IBelrovelTask> tasks) {
        bool bReturn=true;

        Reset();

        foreach(IBelrovelTask tk in tasks) {
            if (tk!= null) {
                if (tk.Summary) {
                    matchCount++;
                    markedTasks.Add(tk.UniqueID);
                }
                totalCount++;
            }
        }

        if(totalCount>0) {
            score=((float)matchCount/totalCount)*100;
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
        retVal.Left = 20;
        retVal.Middle = 30;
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
