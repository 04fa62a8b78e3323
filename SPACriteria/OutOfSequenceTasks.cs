/*
 * Finds tasks that have progressed further than their dependency links allow, judged from actual
 * start and finish dates. PerformCalculation builds a TaskDependencyHelper over the list to get
 * predecessor lists and link types, and indexes the tasks by UniqueID. It then checks every
 * predecessor link of each task against the rule for that link's type. Each offending task is
 * marked once, while every offending pair adds a line to the text returned by
 * AdditionalInformation. The score is the number of marked tasks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SPACommon;

namespace SPACriteria
{
    public class OutOfSequenceTasks : ISPACriteria
    {
        #region ISPACriteria implementation

        public string CriteriaName()
        {
            return "Out of Sequence Tasks";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            return "Determines tasks that have begun when their predecessors or successors are not 100% complete";
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{92F70415-1188-4453-B6F3-EF7A0A4778A6}";
        }

        public string LastError()
        {
            return lastError;
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks)
        {
            // The helper supplies Predecessors, keyed by successor UniqueID text, and
            // TaskLinkTypes, keyed by predecessor UID, a backslash and successor UID.
            TaskDependencyHelper dh = new TaskDependencyHelper(tasks);
            bool success = true;
            Reset();

            Dictionary<string, IBelrovelTask> task_dict = new Dictionary<string, IBelrovelTask>();

            foreach (IBelrovelTask task in tasks)
            {
                if (task == null)
                    continue;

                // Dictionary.Add throws on a repeated UniqueID, so each non-null task must have a
                // distinct one.
                task_dict.Add(task.UniqueID.ToString(), task);
            }
            
            foreach (IBelrovelTask task in tasks)
            {
                bool matched = false;

                // Only tasks with an entry in the helper's predecessor map are examined or counted
                // in totalCount.
                if (task != null && dh.Predecessors.ContainsKey(task.UniqueID.ToString()))
                {
                    List<string> predecessors =  dh.Predecessors[task.UniqueID.ToString()];

                    foreach (string pred_id in predecessors)
                    {
                        // The indexer throws when pred_id is not a task in this list, so every
                        // predecessor the helper reports must appear in tasks.
                        IBelrovelTask predecessor = task_dict[pred_id];

                        if (null == predecessor)
                            continue;

                        bool pred_external = predecessor.ExternalTask;
                        // A link from a task to itself is skipped unless that predecessor is
                        // marked external.
                        if (predecessor.UniqueID == task.UniqueID && !pred_external) 
                            continue;

                        // Set default values
                        bool pfinished = false;
                        bool pstarted = false;
                        bool sfinished = false;
                        bool sstarted = false;

                        // Gather start and finish dates
                        DateTime sactualfinish = task.ActualFinish;
                        DateTime sactualstart = task.ActualStart;
                        DateTime pactualfinish = predecessor.ActualFinish;
                        DateTime pactualstart = predecessor.ActualStart;

                        // DateTime.MinValue means no actual date was recorded, so each flag
                        // becomes true once its date is set.
                        if (sactualfinish != DateTime.MinValue) sfinished = true;
                        if (pactualfinish != DateTime.MinValue) pfinished = true;
                        if (sactualstart != DateTime.MinValue) sstarted = true;
                        if (pactualstart != DateTime.MinValue) pstarted = true;

                        bool outofsequence = false;

                        // Figure out what the type of link is between the predecessor and the task
                        TaskRelationship relationship =  TaskRelationship.FinishToStart;
                        if (dh.TaskLinkTypes.ContainsKey(pred_id + "\\" + task.UniqueID))
                        {
                            relationship = dh.TaskLinkTypes[pred_id + "\\" + task.UniqueID];
                        }

                        // Under finish-to-start, a successor with an actual start whose
                        // predecessor has no actual finish is out of sequence. Under
                        // finish-to-finish, the successor must have finished while the predecessor
                        // has not. Start-to-start and start-to-finish test the predecessor's
                        // actual start instead.
                        switch (relationship)
                        {
                            case TaskRelationship.FinishToFinish:
                                if (sfinished && !pfinished)
                                {
                                    outofsequence = true;
                                }
                                break;
                            case TaskRelationship.FinishToStart:
                                if (!pfinished)
                                {
                                    if (sstarted)
                                    {
                                        outofsequence = true;
                                    }
                                }
                                break;
                            case TaskRelationship.StartToFinish:
                                if (sfinished && !pstarted)
                                {
                                    outofsequence = true;
                                }
                                break;
                            case TaskRelationship.StartToStart:
                                if (sstarted && !pstarted)
                                {
                                    outofsequence = true;
                                }
                                break;
                        }

                        if (outofsequence)
                        {
                            // Adds one line per offending pair, naming both tasks and their UIDs;
                            // lines accumulate across all tasks of the run.
                            additionalInformation += "[" + predecessor.Name + " (UID: " + predecessor.UniqueID + ")] and [" + task.Name + " (UID: " + task.UniqueID + ")] are out of sequence.\r\n";
                            // matched keeps a task with several offending predecessors from being
                            // marked or counted more than once.
                            if (!matched)
                            {
                                markedTasks.Add(task.UniqueID);
                                matchCount++;
                                matched = true;
                            }
                        }
                    }

                    // A task counts once in the total, no matter how many predecessors it has.
                    totalCount++;
                }
            }

            return success;
        }

        /// <summary>
        /// Parses Successors-style text. Each comma-separated link drops everything through its
        /// last backslash. If the link is longer than two characters, a trailing SS, FF, SF or FS
        /// in any case is read as the link type and stripped. For Proj\12ff, the remainder is 12
        /// with finish-to-finish. The first link whose remainder equals the task's UniqueID text
        /// sets the result; with no match, it returns finish-to-start.
        /// </summary>
        private TaskRelationship GetRelationship(IBelrovelTask task, String successors)
        {
            String[] links = successors.Split(',');
            TaskRelationship rt = TaskRelationship.FinishToStart;

            foreach (String linkTag in links)
            {
                TaskRelationship rel = TaskRelationship.FinishToStart;
                String tag = linkTag;

                int index = tag.LastIndexOf('\\');
                if (index != -1)
                {
                    tag = tag.Substring(index, tag.Length - index).Trim('\\');
                }

                if(tag.Length > 2){
                    string rel_str = tag.Substring(tag.Length - 2, 2);
                    switch (rel_str.ToUpper())
                    {
                        case "SS":
                            rel = TaskRelationship.StartToStart;
                            tag = tag.Substring(0, tag.Length - 2);
                            break;
                        case "FF":
                            rel = TaskRelationship.FinishToFinish;
                            tag = tag.Substring(0, tag.Length - 2);
                            break;
                        case "SF":
                            rel = TaskRelationship.StartToFinish;
                            tag = tag.Substring(0, tag.Length - 2);
                            break;
                        case "FS":
                            rel = TaskRelationship.FinishToStart;
                            tag = tag.Substring(0, tag.Length - 2);
                            break;
                        default:
                            break;
                    }
                }
                
                if (tag == task.UniqueID.ToString())
                {
                    rt = rel;
                    break;
                }
            }

            return rt;
        }

        public float GetScore()
        {
            // Returns the match count as the score, in line with the TaskCount score type.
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

        public void Reset()
        {
            ResetLastError();

            markedTasks.Clear();
            // additionalInformation is cleared here too, since PerformCalculation only appends to
            // it.
            additionalInformation = "";
            score = 0.00f;
            matchCount = 0;
            totalCount = 0;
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

            // Boolean grading with Middle 1 and Left and Right 0.
            ss.GradeType = GradingType.BooleanGrade;
            ss.Left = 0;
            ss.Middle = 1;
            ss.Right = 0;
            return ss;
        }

        public string AdditionalInformation()
        {
            return additionalInformation;
        }

        public ScoreType CriteriaScoreType()
        {
            return ScoreType.TaskCount;
        }

        #endregion

        private void ResetLastError()
        {
            lastError = "";
        }

        private string lastError = "";
        private List<String> markedTasks = new List<string>();
        private float score = 0.00f;
        private string additionalInformation = "";

        private int matchCount;
        private int totalCount;
    }
}
