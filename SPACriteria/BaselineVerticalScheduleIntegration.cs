using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria {
/// <summary>
/// Checks that each summary task's baseline dates are bounded by its direct outline children, and
/// that some child meets them exactly.
/// </summary>
public class BaselineVerticalScheduleIntegration : ISPACriteria {
    private string lastError="";
    private List<String> markedTasks = new List<String>();

    private int matchCount;
    private int totalCount;
    private float score;

    #region ISPACriteria Members

    public string CriteriaName() {
        return "Baseline Vertical Schedule Integration Error";
    }

    public string Author() {
        return CriteriaGlobals.Author;
    }

    public string Description() {
        return "Looks at each summary task and makes sure that the next level tasks all roll up.  The calculation compares the baseline start and finish dates of the summary tasks to those of the lower level details tasks.";

    }

    public string Version() {
        return CriteriaGlobals.CriteriaVersion;
    }

    public string id() {
        return "{7FBB3468-EDF5-49b3-914C-2028FCBC0776}";
    }

    public String LastError() {
        return lastError;
    }

    public bool PerformCalculation(List<IBelrovelTask> tasks) {
        bool bReturn=true;
        Reset();

        foreach(IBelrovelTask tk in tasks) {
            if (tk != null) {
                // Start and Finish record whether any child shares the summary's exact baseline
                // start or finish. They are reset per task so one summary's result does not carry
                // into the next.
                bool Start = false;
                bool Finish = false;
                if (tk.Summary) {
                    foreach (IBelrovelTask ctk in tk.OutlineChildren) {

                        // Set when this child falls outside the summary's baseline window, e.g. a
                        // summary of 1–10 with a child of 0–5 or 3–12.
                        bool outSideCheck = false;
                        if (ctk.BaselineStart == tk.BaselineStart) {
                            Start = true;
                        }
                        if (ctk.BaselineFinish == tk.BaselineFinish) {
                            Finish = true;
                        }
                        if (ctk.BaselineStart < tk.BaselineStart) {
                            outSideCheck = true;
                        }
                        if (ctk.BaselineFinish > tk.BaselineFinish) {
                            outSideCheck = true;
                        }

                        // Both child and summary are marked, so a summary with several outlying
                        // children appears in the list more than once.
                        if (outSideCheck) {
                            matchCount++;
                            markedTasks.Add(ctk.UniqueID);
                            markedTasks.Add(tk.UniqueID);
                        }
                    }
                    // A summary with no children never sets either flag, so it is always counted
                    // here. Comparisons are exact, so a child that differs only by time of day
                    // does not count as meeting the date.
                    if (!Start || !Finish) {
                        matchCount++;
                        markedTasks.Add(tk.UniqueID);
                    }
                }
                // The total counts every non-null task, summary or not.
                totalCount++;
            }
        }

        return bReturn;
    }

    /// <summary>
    /// The reported score is the raw match count, not a percentage.
    /// </summary>
    public float GetScore() {
        return matchCount;
    }

    public int GetMatched() {
        return matchCount;
    }

    public int GetTotal() {
        return totalCount;
    }

    /// <summary>
    /// Returns the internal list. The next Reset or calculation clears it, so a caller that keeps
    /// it should copy it.
    /// </summary>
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
        retVal.Left = 0;   
        retVal.Middle = 1;  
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
        return ScoreType.TaskCount;
    }
}
}
