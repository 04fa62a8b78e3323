using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria {
/// <summary>
/// Counts non-summary tasks whose start or finish is on or before the status date while the
/// matching actual date is still unset.
/// </summary>
public class Delinquent : ISPACriteria {
    private string lastError="";
    private List<String> markedTasks = new List<String>();

    private int matchCount;
    private int totalCount;
    private float score;

    #region ISPACriteria Members

    public string CriteriaName() {
        return "Delinquent Tasks";
    }

    public string Author() {
        return CriteriaGlobals.Author;
    }

    public string Description() {
        string retValue = "Tasks that should have started but didn't or should have finished (but didn't).\r\n";
        retValue += "\r\n";
        retValue += "Task.Summary is No\r\n";
        retValue += "and\r\n";
        retValue += "    Task.Start <= Project.StatusDate\r\n";
        retValue += "    and\r\n";
        retValue += "    ActualStart is not set\r\n";
        retValue += "or\r\n";
        retValue += "    Task.Finish <= Project.Status\r\n";
        retValue += "    and\r\n";
        retValue += "    ActualFinish is not set\r\n";

        return retValue;
    }

    public string Version() {
        return CriteriaGlobals.CriteriaVersion;
    }

    public string id() {
        return "{1321B819-9529-4073-9F92-B28D1B1CF0E2}";
    }

    public bool PerformCalculation(List<IBelrovelTask> tasks) {
        // The whole list is judged against one status date. It is taken from the first non-null
        // task when that task's StatusDate is set, and otherwise the current time is used.
        DateTime statusDate=DateTime.Now;
        // Find returns null for an empty list or a list of only nulls, so the current-time
        // fallback stays in force.
        IBelrovelTask first = tasks.Find(t => t != null);
        if (first != null && first.StatusDate != DateTime.MinValue) {
            statusDate = first.StatusDate;
        }
        
        bool bReturn=true;

        // Reset runs before counting so repeated calls do not add to the previous counts or marked
        // ids.
        Reset();

        foreach (IBelrovelTask tk in tasks) {
            if (tk != null && !tk.Summary) {
                DateTime start = DateTime.MinValue;
                DateTime actualFinish = DateTime.MinValue;
                DateTime actualStart = DateTime.MinValue;
                DateTime finish = DateTime.MinValue;
                
                start = tk.Start;
                finish = tk.Finish;
                actualStart = tk.ActualStart;
                actualFinish = tk.ActualFinish;

                // DateTime.MinValue means the actual date is unset. A task meeting both conditions
                // is still counted once. Example: with a status date of 10 Mar, a task starting 1
                // Mar with no actual start matches. A task starting 1 Mar with an actual start of
                // 2 Mar and a finish of 20 Mar does not.
                if((start <= statusDate && actualStart == DateTime.MinValue) ||
                    (finish <= statusDate && actualFinish == DateTime.MinValue)){
                    matchCount++;
                    markedTasks.Add(tk.UniqueID);
                }
                
                // totalCount covers every non-null, non-summary task, whether matched or not.
                if (!tk.Summary) {
                    totalCount++;
                }
            }
        }

        return bReturn;
    }

    public float GetScore() {
        // The score is the raw number of delinquent tasks, in line with ScoreType.TaskCount.
        return matchCount;
    }

    public int GetMatched() {
        return matchCount;
    }

    public int GetTotal() {
        return totalCount;
    }

    public List<string> GetMarkedTasks() {
        // Returns the live list. Reset clears it in place, so a caller holding the reference sees
        // it change on the next calculation.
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
        // Boolean grade, using Left and Middle as marked inline.
        retVal.GradeType = GradingType.BooleanGrade;
        retVal.Left = 0;   // Fail
        retVal.Middle = 1;   // Pass
        retVal.Right = 0;   // not applicable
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
