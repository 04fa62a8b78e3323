/*
 * Resolves the comma-separated Successors text of a list of tasks into lists of UniqueIDs. It also
 * inverts that into predecessor lists. Successors and Predecessors are each built once, on first
 * read, and then cached, so later changes to the tasks are not picked up. Building successors also
 * fills TaskLinkTypes as a side effect, so that dictionary stays empty until Successors or
 * Predecessors has been read.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FieldCommon;

namespace SPACommon
{
    public class TaskDependencyHelper
    {
        #region Private Members
        private Dictionary<string, List<string>> successors;
        private Dictionary<string, List<string>> predecessors;
        private Dictionary<string, TaskRelationship> taskLinkTypes;
        private List<IBelrovelTask> tasks;
        #endregion

        #region Properties
        /// <summary>
        /// The first read runs BuildSuccessors. Every non-null task without a Subproject gets an
        /// entry keyed by its UniqueID, and the entry's list is empty when nothing resolves.
        /// </summary>
        public Dictionary<string, List<string>> Successors
        {
            get
            {
                if (successors == null)
                {
                    this.BuildSuccessors();
                }
                return successors;
            }
        }

        /// <summary>
        /// The first read also builds successors if needed. Only tasks that some resolved link
        /// points to appear as keys here.
        /// </summary>
        public Dictionary<string, List<string>> Predecessors
        {
            get
            {
                if (predecessors == null)
                {
                    this.BuildPredecessors();
                }
                return predecessors;
            }
        }

        // the type of each link that is not finish-to-start, keyed by "predecessor UniqueID\successor UniqueID"
        public Dictionary<string, TaskRelationship> TaskLinkTypes
        {
            // Creates an empty dictionary if none exists yet. It is filled only while
            // BuildSuccessors runs.
            get
            {
                if (taskLinkTypes == null)
                {
                    taskLinkTypes = new Dictionary<string, TaskRelationship>();
                }
                return taskLinkTypes;
            }
        }
        #endregion

        /// <summary>
        /// Keeps the caller's list reference. Nothing is parsed until Successors or Predecessors is
        /// first read.
        /// </summary>
        public TaskDependencyHelper(List<IBelrovelTask> tasks)
        {
            this.tasks = tasks;
        }

        private void BuildSuccessors()
        {
            // build a hash of keys
            Dictionary<string, string> taskKeys = new Dictionary<string, string>();

            successors = new Dictionary<string, List<string>>();

            // Maps "Project\ID" to UniqueID for tasks that are neither in a subproject nor
            // external. When two tasks share a key, the first one in list order wins.
            foreach (IBelrovelTask t in tasks)
            {
                if (t!=null && t.Subproject.Length <= 0 && t.ExternalTask == false && (!taskKeys.ContainsKey(t.Project + "\\" + t.ID)))
                {
                    taskKeys.Add(t.Project + "\\" + t.ID , t.UniqueID.ToString() );
                }
            }

            // External tasks are still processed here. They get their own successor lists even
            // though no entry can resolve to them.
            foreach (IBelrovelTask t in tasks)
            {
                if (t!=null && t.Subproject.Length <= 0 )
                {
                    List<string> ids = new List<string>();
                    if (t.Successors.Length > 0)
                    {
                        char[] sep = new char[1]{','};
                        string[] sucs = t.Successors.Split(sep);

                        foreach (string suc in sucs)
                        {
                            string s = suc;
                            // Cuts off a lag such as "+2d". The '-' check runs second and works on
                            // the whole entry, so when both signs appear the cut happens at the
                            // first '-'.
                            if (suc.Contains("+"))
                            {
                                int index = suc.IndexOf("+");
                                 s = suc.Substring(0, index);
                            }
                            if (suc.Contains("-"))
                            {
                                int index = suc.IndexOf("-");
                                s = suc.Substring(0, index);
                            }
                            string key = s;
                            // An entry without a backslash is assumed to be in the same project,
                            // so "7" in project P becomes "P\7". A path is reduced by
                            // ConvertSuccessor.
                            if (!suc.Contains("\\"))
                            {
                                key = t.Project + "\\" + key;
                            }
                            else if (suc.Contains("\\"))
                            {
                                key = ConvertSuccessor(s);
                            }

                            TaskRelationship linkType = TaskRelationship.FinishToStart;
                            // get the task relationship
                            if (key.Length > 2)
                            {
                                // Case-insensitive. For example, "P\5SS" becomes key "P\5" with
                                // StartToStart, while "FS" is stripped but keeps the FinishToStart
                                // default. Keys of two characters or fewer are not checked.
                                string endkey = key.Substring(key.Length - 2, 2);
                            
                                switch(endkey.ToUpper())
                                {
                                    case "SS":
                                        key = key.Substring(0, key.Length - 2);
                                        linkType = TaskRelationship.StartToStart;
                                        break;
                                    case "FF":
                                        key = key.Substring(0, key.Length - 2);
                                        linkType = TaskRelationship.FinishToFinish;
                                        break;
                                    case "SF":
                                        key = key.Substring(0, key.Length - 2);
                                        linkType = TaskRelationship.StartToFinish;
                                        break;
                                    case "FS":
                                        key = key.Substring(0, key.Length - 2);
                                        break;
                                }
                            }

                            // Entries that match no known task are dropped silently, and a
                            // UniqueID already in this task's list is not added again.
                            if (taskKeys.ContainsKey(key) && (!ids.Contains(taskKeys[key])))
                            {
                                // add only if we have the key
                                if (linkType != TaskRelationship.FinishToStart && (!this.TaskLinkTypes.ContainsKey(t.UniqueID + "\\" + taskKeys[key])))
                                {
                                    this.TaskLinkTypes.Add(t.UniqueID + "\\" + taskKeys[key], linkType);
                                }

                                ids.Add(taskKeys[key]);
                            }
                        }
                    }

                    // Dictionary.Add throws if two processed tasks share a UniqueID, so UniqueIDs
                    // must be distinct across them.
                    successors.Add(t.UniqueID.ToString() , ids);
                }
            }
        }


        /// <summary>
        /// Keeps only the last two backslash-separated parts and removes four characters from the
        /// file part. For example, "C:\Plans\Build.mpp\12" gives "Build\12". It needs at least two
        /// parts and a file part of at least four characters, or the indexing throws.
        /// </summary>
        private static string ConvertSuccessor(string tag)
        {
            char[] sep = new char[1];
            sep[0] = '\\';

            string[] parts = tag.Split(sep);

            int index = parts.Length;

            string projectFile = parts[index - 2];

            string projectName = projectFile.Substring(0, projectFile.Length - 4);

            return projectName + "\\" + parts[index - 1];
        }

        /// <summary>
        /// Inverts the successor lists. If successors map A to [B, C], predecessors gets B to [A]
        /// and C to [A], and each list follows the order in which successor keys are enumerated.
        /// </summary>
        private void BuildPredecessors()
        {
            predecessors = new Dictionary<string, List<string>>();

            if (successors == null)
            {
                this.BuildSuccessors();
            }

            foreach (string key in successors.Keys)
            {
                List<string> successorIds = successors[key];

                foreach (string k in successorIds)
                {
                    if (predecessors.ContainsKey(k))
                    {
                        List<string> l = predecessors[k];
                        l.Add(key);
                    }
                    else
                    {
                        List<string> l = new List<string>();
                        l.Add(key);

                        predecessors.Add(k, l);
                    }
                }
            }
        }



    }
}
