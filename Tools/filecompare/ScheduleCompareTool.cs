/*
 * Compares two Microsoft Project plans task by task, matching tasks through a chosen field that
 * may differ per plan, and sorts the matching keys into added, removed, and several date and
 * duration categories. Calculate does all the work: it empties or creates each result collection,
 * indexes both plans' tasks by GetUniqueFieldTypeValue, then walks the first plan's tasks against
 * the second. Planned dates come from the first plan and actual dates from the second, judged
 * against the second plan's status date or, without one, the given file modification date.
 * AmountCompleted climbs from 10 to about 90 as progress during the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.MSProject;
using System.Windows.Forms;
using SPAInternal;
using SPA;
using SPACommon;

namespace SPA.Tools.filecompare
{
    class ScheduleCompareTool
    {
        private readonly Project project1;
        private readonly Project project2;

        /// <summary>
        /// Progress figure set in steps by Calculate: 10, 20, 30, 40, then a share of 50 for each
        /// first-plan task.
        /// </summary>
        public double AmountCompleted { get; set; }
        
        public DateTime P1StatusDate { get; set; }
        public DateTime P2StatusDate { get; set; }

        /// <summary>
        /// Keyed by the text of the matching field, so keys from both plans compare as strings.
        /// </summary>
        public Dictionary<object,Task> P1Tasks { get; set; }
        public Dictionary<object,Task> P2Tasks { get; set; }

        /// <summary>
        /// AddedTasks holds second-plan tasks whose key is absent from the first plan; RemovedTasks
        /// holds first-plan tasks whose key is absent from the second.
        /// </summary>
        public Dictionary<object, Task> AddedTasks { get; set; }
        public Dictionary<object, Task> RemovedTasks { get; set; }

        /// <summary>
        /// Each key list below holds only keys present in both plans, and one key can appear in
        /// several lists.
        /// </summary>
        public List<object> DidNotStartKeys { get; set; }
        public List<object> DidNotFinishKeys { get; set; }
        public List<object> ShouldNotHaveStartedKeys { get; set; }
        public List<object> ShouldNotHaveFinishedKeys { get; set; }
        public List<object> StartChangedKeys { get; set; }
        public List<object> FinishChangedKeys { get; set; }
        public List<object> DurationChangedKeys { get; set; }

        /// <summary>
        /// Field used as the matching key in each plan; the two may differ, for example UniqueID in
        /// one and a Text field in the other.
        /// </summary>
        CriteriaFieldType p1UniqueFieldType;
        CriteriaFieldType p2UniqueFieldType;

        public List<String> Messages;
        /// <summary>
        /// Used as the comparison date when the second plan has no status date.
        /// </summary>
        DateTime file2ModifiedDate;

        SPLog log;

        public ScheduleCompareTool(Project project1, Project project2, DateTime file2ModifiedDate,
            CriteriaFieldType p1UniqueFieldType, CriteriaFieldType p2UniqueFieldType, SPLog log)
        {
            this.project1 = project1;
            this.project2 = project2;

            this.p1UniqueFieldType = p1UniqueFieldType;
            this.p2UniqueFieldType = p2UniqueFieldType;

            this.file2ModifiedDate = file2ModifiedDate;
            this.log = log;
        }

        /// <summary>
        /// Compares the tasks of both projects.
        /// </summary>
        public void Calculate()
        {
            // Collections are cleared in place when they exist, so callers holding a reference see
            // it emptied and refilled by each call.
            if (P1Tasks != null)
                P1Tasks.Clear();
            else
                P1Tasks = new Dictionary<object, Task>();

            if (P2Tasks != null)
                P2Tasks.Clear();
            else
                P2Tasks = new Dictionary<object, Task>();

            if (Messages != null)
                Messages.Clear();
            else
                Messages = new List<string>();

            if (AddedTasks != null)
                AddedTasks.Clear();
            else
                AddedTasks = new Dictionary<object, Task>();

            if (RemovedTasks != null)
                RemovedTasks.Clear();
            else
                RemovedTasks = new Dictionary<object, Task>();

            if (DidNotStartKeys != null)
                DidNotStartKeys.Clear();
            else
                DidNotStartKeys = new List<object>();

            if (DidNotFinishKeys != null)
                DidNotFinishKeys.Clear();
            else
                DidNotFinishKeys = new List<object>();

            if (ShouldNotHaveStartedKeys != null)
                ShouldNotHaveStartedKeys.Clear();
            else
                ShouldNotHaveStartedKeys = new List<object>();

            if (ShouldNotHaveFinishedKeys != null)
                ShouldNotHaveFinishedKeys.Clear();
            else
                ShouldNotHaveFinishedKeys = new List<object>();

            if (StartChangedKeys != null)
                StartChangedKeys.Clear();
            else
                StartChangedKeys = new List<object>();

            if (FinishChangedKeys != null)
                FinishChangedKeys.Clear();
            else
                FinishChangedKeys = new List<object>();

            if (DurationChangedKeys != null)
                DurationChangedKeys.Clear();
            else
                DurationChangedKeys = new List<object>();


            P1StatusDate = ProjectUtils.ParseProjectDate(project1.StatusDate);
            P2StatusDate = ProjectUtils.ParseProjectDate(project2.StatusDate);

            // load P1 tasks
            AmountCompleted = 10;
            foreach(Task task in project1.Tasks)
            {
                if (task != null)
                {
                    // Indexer assignment rather than Add: tasks with equal key text, such as
                    // several with an empty Text field, overwrite one another, and only the last
                    // in task order is compared.
                    P1Tasks[GetUniqueFieldTypeValue(p1UniqueFieldType, task)] = task;
                }
            }
            // load P2 tasks
            AmountCompleted = 20;
            foreach (Task task in project2.Tasks)
            {
                if(task != null)
                {
                    P2Tasks[GetUniqueFieldTypeValue(p2UniqueFieldType, task)] = task;
                }
            }

            AmountCompleted = 30;

            // figure out added tasks
            foreach (KeyValuePair<object, Task> entry in P2Tasks)
            {
                // Keys are strings, so a number in one plan matches the same number held as text
                // in the other.
                if (!P1Tasks.ContainsKey(entry.Key))
                {
                    AddedTasks.Add(entry.Key, entry.Value);
                }
            }
            AmountCompleted = 40;

            // figure out deleted tasks
            double percentPerTask = Math.Round(50.0 / P1Tasks.Count, 2);
            foreach (KeyValuePair<object, Task> entry in P1Tasks)
            {
                if (!P2Tasks.ContainsKey(entry.Key))
                {
                    RemovedTasks.Add(entry.Key, entry.Value);
                }
                else
                {
                    // If the second plan's status date parses to DateTime.MinValue, which this
                    // method treats as no date, the second file's modification date is used
                    // instead.
                    DateTime statusDate = P2StatusDate != DateTime.MinValue ? P2StatusDate
                        : file2ModifiedDate;


                    DateTime p1_start = ProjectUtils.ParseProjectDate(entry.Value.Start);
                    DateTime p2_start = ProjectUtils.ParseProjectDate(P2Tasks[entry.Key].Start);

                    DateTime p1_act_start = ProjectUtils.ParseProjectDate(entry.Value.ActualStart);
                    DateTime p2_act_start = ProjectUtils.ParseProjectDate(P2Tasks[entry.Key].ActualStart);

                    DateTime p1_finish = ProjectUtils.ParseProjectDate(entry.Value.Finish);
                    DateTime p2_finish = ProjectUtils.ParseProjectDate(P2Tasks[entry.Key].Finish);

                    DateTime p1_act_finish = ProjectUtils.ParseProjectDate(entry.Value.ActualFinish);
                    DateTime p2_act_finish = ProjectUtils.ParseProjectDate(P2Tasks[entry.Key].ActualFinish);

                    double p1_dur = ProjectUtils.ParseProjectDouble(entry.Value.Duration);
                    double p2_dur = ProjectUtils.ParseProjectDouble(P2Tasks[entry.Key].Duration);

                    #region Did not start
                    // Counts a task the first plan scheduled to start by the status date when the
                    // second plan has no actual start by then. Example: planned start day 3,
                    // status day 10, no actual start gives a listed key; an actual start on day 12
                    // is also listed.
                    if (p1_start != DateTime.MinValue &&
                        p1_start <= statusDate)
                    {
                        if (p2_act_start == DateTime.MinValue ||
                            p2_act_start > statusDate)
                        {
                            DidNotStartKeys.Add(entry.Key);
                        }
                    }
                    #endregion

                    #region Did not finish
                    // Same test for finishes: an actual finish recorded after the status date
                    // still counts as not finished.
                    if (p1_finish != DateTime.MinValue &&
                        p1_finish <= statusDate)
                    {
                        if (p2_act_finish == DateTime.MinValue ||
                            p2_act_finish > statusDate)
                        {
                            DidNotFinishKeys.Add(entry.Key);
                        }
                    }
                    #endregion

                    #region should not have started
                    // Reverse case: the second plan shows an actual start by the status date while
                    // the first scheduled it later. A missing planned start is MinValue, never
                    // later than the status date, so such tasks are not listed here.
                    if (p2_act_start != DateTime.MinValue &&
                        p2_act_start <= statusDate &&
                        p1_start > statusDate)
                    {
                        ShouldNotHaveStartedKeys.Add(entry.Key);
                    }
                    #endregion

                    #region should not have finished
                    // Same reverse test for finishes, using the first plan's scheduled finish.
                    if (p2_act_finish != DateTime.MinValue &&
                        p2_act_finish <= statusDate &&
                        p1_finish > statusDate)
                    {
                        ShouldNotHaveFinishedKeys.Add(entry.Key);
                    }
                    #endregion

                    #region start changed
                    // Compares scheduled starts at full DateTime precision, so a change in time of
                    // day alone counts, as does a date present in one plan and missing in the
                    // other.
                    if (p1_start != p2_start)
                    {
                        StartChangedKeys.Add(entry.Key);
                    }
                    #endregion

                    #region finish changed
                    if (p1_finish != p2_finish)
                    {
                        FinishChangedKeys.Add(entry.Key);
                    }
                    #endregion

                    #region duration changed
                    // Durations are compared as doubles for exact equality; any difference,
                    // however small, lists the key.
                    if (p1_dur != p2_dur)
                    {
                        DurationChangedKeys.Add(entry.Key);
                    }
                    #endregion
                }

                // Added for every first-plan task, whether removed or matched.
                AmountCompleted += percentPerTask;
            }
        }

        /// <summary>
        /// Gets unique field from task.
        /// </summary>
        /// <param name="uniqueFieldType"></param>
        /// <param name="task"></param>
        /// <returns></returns>
        public object GetUniqueFieldTypeValue(CriteriaFieldType uniqueFieldType, Task task)
        {
            // Reads UniqueID or the chosen custom Number or Text field from the task; the value is
            // only turned into text at the end.
            object returnVal = null;

            switch(uniqueFieldType)
            {
                case CriteriaFieldType.UniqueID:
                    returnVal = task.UniqueID;
                    break;
                case CriteriaFieldType.Number1:
                    returnVal = task.Number1;
                    break;
                case CriteriaFieldType.Number10:
                    returnVal = task.Number10;
                    break;
                case CriteriaFieldType.Number11:
                    returnVal = task.Number11;
                    break;
                case CriteriaFieldType.Number12:
                    returnVal = task.Number12;
                    break;
                case CriteriaFieldType.Number13:
                    returnVal = task.Number13;
                    break;
                case CriteriaFieldType.Number14:
                    returnVal = task.Number14;
                    break;
                case CriteriaFieldType.Number15:
                    returnVal = task.Number15;
                    break;
                case CriteriaFieldType.Number16:
                    returnVal = task.Number16;
                    break;
                case CriteriaFieldType.Number17:
                    returnVal = task.Number17;
                    break;
                case CriteriaFieldType.Number18:
                    returnVal = task.Number18;
                    break;
                case CriteriaFieldType.Number19:
                    returnVal = task.Number19;
                    break;
                case CriteriaFieldType.Number2:
                    returnVal = task.Number2;
                    break;
                case CriteriaFieldType.Number20:
                    returnVal = task.Number20;
                    break;
                case CriteriaFieldType.Number3:
                    returnVal = task.Number3;
                    break;
                case CriteriaFieldType.Number4:
                    returnVal = task.Number4;
                    break;
                case CriteriaFieldType.Number5:
                    returnVal = task.Number5;
                    break;
                case CriteriaFieldType.Number6:
                    returnVal = task.Number6;
                    break;
                case CriteriaFieldType.Number7:
                    returnVal = task.Number7;
                    break;
                case CriteriaFieldType.Number8:
                    returnVal = task.Number8;
                    break;
                case CriteriaFieldType.Number9:
                    returnVal = task.Number9;
                    break;
                case CriteriaFieldType.Text1:
                    returnVal = task.Text1;
                    break;
                case CriteriaFieldType.Text10:
                    returnVal = task.Text10;
                    break;
                case CriteriaFieldType.Text11:
                    returnVal = task.Text11;
                    break;
                case CriteriaFieldType.Text12:
                    returnVal = task.Text12;
                    break;
                case CriteriaFieldType.Text13:
                    returnVal = task.Text13;
                    break;
                case CriteriaFieldType.Text14:
                    returnVal = task.Text14;
                    break;
                case CriteriaFieldType.Text15:
                    returnVal = task.Text15;
                    break;
                case CriteriaFieldType.Text16:
                    returnVal = task.Text16;
                    break;
                case CriteriaFieldType.Text17:
                    returnVal = task.Text17;
                    break;
                case CriteriaFieldType.Text18:
                    returnVal = task.Text18;
                    break;
                case CriteriaFieldType.Text19:
                    returnVal = task.Text19;
                    break;
                case CriteriaFieldType.Text2:
                    returnVal = task.Text2;
                    break;
                case CriteriaFieldType.Text20:
                    returnVal = task.Text20;
                    break;
                case CriteriaFieldType.Text21:
                    returnVal = task.Text21;
                    break;
                case CriteriaFieldType.Text22:
                    returnVal = task.Text22;
                    break;
                case CriteriaFieldType.Text23:
                    returnVal = task.Text23;
                    break;
                case CriteriaFieldType.Text24:
                    returnVal = task.Text24;
                    break;
                case CriteriaFieldType.Text25:
                    returnVal = task.Text25;
                    break;
                case CriteriaFieldType.Text26:
                    returnVal = task.Text26;
                    break;
                case CriteriaFieldType.Text27:
                    returnVal = task.Text27;
                    break;
                case CriteriaFieldType.Text28:
                    returnVal = task.Text28;
                    break;
                case CriteriaFieldType.Text29:
                    returnVal = task.Text29;
                    break;
                case CriteriaFieldType.Text3:
                    returnVal = task.Text3;
                    break;
                case CriteriaFieldType.Text30:
                    returnVal = task.Text30;
                    break;
                case CriteriaFieldType.Text4:
                    returnVal = task.Text4;
                    break;
                case CriteriaFieldType.Text5:
                    returnVal = task.Text5;
                    break;
                case CriteriaFieldType.Text6:
                    returnVal = task.Text6;
                    break;
                case CriteriaFieldType.Text7:
                    returnVal = task.Text7;
                    break;
                case CriteriaFieldType.Text8:
                    returnVal = task.Text8;
                    break;
                case CriteriaFieldType.Text9:
                    returnVal = task.Text9;
                    break;
                // Field types not listed above fall back to UniqueID, the same as the UniqueID
                // case.
                default:
                    returnVal = task.UniqueID;
                    break;
            }

            // as text, so that a number matches the same number in a text field or a field of another number type
            return Convert.ToString(returnVal, System.Globalization.CultureInfo.InvariantCulture);
        }


    }
}
