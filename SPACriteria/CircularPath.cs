/*
 * Searches a Microsoft Project plan's task links for a cycle and keeps the first one found.
 * calculatePath runs a depth-first walk, surf, from every task with no predecessors, then from
 * every task the first pass never reached, and stops as soon as found_loop is set. Successor lists
 * come from GetSuccessors, which builds a UniqueID-to-successors map once from each task's
 * Successors text and reuses it. When a task reappears on the current path, trim cuts the path
 * down to the repeated portion, which ThePath exposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.MSProject;

namespace SPACriteria
{
    class CircularPath
    {
        private Dictionary<int, List<Task>> successors;
        private Dictionary<string, Task> taskDict;
        private Tasks tasks;
        /// <summary>
        /// Set by surf on the first cycle and never cleared, so later calls on the same instance
        /// return true straight away.
        /// </summary>
        private bool found_loop;

        public List<Task> ThePath
        {
            get { return thePath; }
        }

        public bool calculatePath(Project project)
        {
            doCalculation(project);
            return found_loop;
        }

        private void doCalculation(Project project)
        {
            tasks = project.Tasks;
            List<Task> valid_starts = new List<Task>();
            foreach (Task task in tasks)
            {
                    // Only tasks with a non-null, empty Subproject and empty Predecessors text
                    // become starting points.
                    if (task != null)
                        if (task.Subproject != null && task.Subproject.Length <= 0)
                            if (task.Predecessors == null || task.Predecessors == "")
                                valid_starts.Add(task);
            }

            foreach (Task task in valid_starts)
            {
                if (found_loop)
                {
                    break;
                }
                surf(project, task, new List<Task>());
            }

            // a loop that no task without predecessors leads to
            foreach (Task task in tasks)
            {
                // Tasks already added to reached by an earlier walk are not used as new starting
                // points here.
                if (!found_loop && task != null && task.Subproject.Length <= 0 && !reached.Contains(task.UniqueID))
                    surf(project, task, new List<Task>());
            }
        }

        public void surf(Project project, Task t, List<Task> cp_in)
        {
            if (found_loop)
            {
                return;
            }

            // Each call copies the incoming path, so sibling branches below a task do not see each
            // other's tasks, and only true ancestors trigger a loop.
            List<Task> cp = new List<Task>(cp_in);

            foreach (Task task in cp_in)
            {
                if (task.UniqueID == t.UniqueID)
                {
                    found_loop = true;
                    // Closes the path on the repeated task: for path A, B, C reaching B again this
                    // gives A, B, C, B, which trim turns into B, C, B.
                    cp_in.Add(t);

                    // Strip off the non-looped path before the point where the loop occurs
                    thePath = trim(cp_in, t);

                    return;
                }
            }

            cp.Add(t);
            reached.Add(t.UniqueID);
            List<Task> successors = GetSuccessors(project, t);


            if (successors != null)
            {
                foreach (Task successor in successors)
                {
                    surf(project, successor, cp);
                }
            }
        }

        public void debugTaskList(string name, List<Task> taskList)
        {
            foreach (Task task in taskList)
            {
            }
        }

        /// <summary>
        /// Returns the list from the first element whose UniqueID matches task through to the end;
        /// if none matches, it returns an empty list.
        /// </summary>
        public List<Task> trim(List<Task> list, Task task)
        {
            bool found = false;
            List<Task> newList = new List<Task>();
            foreach (Task t in list)
            {
                if (found)
                {
                    newList.Add(t);
                }
                else if (task.UniqueID == t.UniqueID)
                {
                    found = true;
                    newList.Add(t);
                }
            }
            return newList;
        }

        public List<Task> GetSuccessors(Project project, Task task)
        {
            if (null == successors)
            {
                buildSuccessors(project);
            }

            // Tasks without a map entry, such as those with empty Successors text, yield null,
            // which surf treats as a dead end.
            if (!successors.ContainsKey(task.UniqueID)) return null;

            return successors[task.UniqueID];
        }

        private void buildSuccessors(Project project)
        {
            taskDict = new Dictionary<string, Task>();
            successors = new Dictionary<int, List<Task>>();

            Tasks tasks = project.Tasks;

            foreach (Task item in tasks)
            {
                if (null != item)
                    if (item.Subproject.Length <= 0)
                        if (!(bool)item.ExternalTask)
                            taskDict.Add(item.Project + "\\" + item.ID, item);
            }

            foreach (Task item in tasks)
            {
                if (null != item)
                    if (item.Subproject.Length <= 0)
                        if (item.Successors.Length != 0)
                        {
                            List<Task> taskList = new List<Task>();
                            String[] successorArray = item.Successors.Split(',');
                            foreach (String successor in successorArray)
                            {
                                // without the link type and lag, e.g. "3SS+2 days" -> "3"
                                String sName = Regex.Replace(successor, @"(FS|SS|FF|SF)?([+-][^\\]*)?$", "");
                                if (!successor.Contains("\\"))
                                {
                                    sName = item.Project + "\\" + sName;
                                }
                                else if (successor.Contains("\\"))
                                {
                                    sName = convertSuccessor(sName);
                                }

                                if (taskDict.ContainsKey(sName))
                                {
                                    taskList.Add(taskDict[sName]);
                                }
                            }

                            successors.Add(item.UniqueID, taskList);
                        }
                
            }
        }

        /// <summary>
        /// Converts the successor field of a task to the task UID
        /// </summary>
        /// <param name="tag">tag that we were thinking was the uid.</param>
        /// <returns>Unique ID</returns>
        private static string convertSuccessor(string tag)
        {
            char[] charSeparators = new char[] { '\\' };

            String[] split = tag.Split(charSeparators);
            int length = split.Length;
            // Takes the second-to-last backslash segment, drops its last four characters and joins
            // it to the final segment; for a\bcdefg\7 this returns bc\7. Fewer than two segments,
            // or a segment shorter than four characters, makes this throw.
            String s = split[length - 2];
            String s2 = s.Substring(0, s.Length - 4);

            return s2 + "\\" + split[length - 1];
        }

        private List<Task> thePath = new List<Task>();
        private HashSet<int> reached = new HashSet<int>();
    }
}
