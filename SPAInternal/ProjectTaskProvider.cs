/*
 * Drives Microsoft Project through COM to open a project read only and show its tasks through
 * named, one-criterion or task-list filters. Each call that touches Project goes through Run. Run
 * clears LastError, catches any exception and turns the outcome into a bool, so a caller reads
 * LastError after a false result. The application comes from PCUtil, which keeps one instance for
 * the whole process, so every provider works on the same Project session and its active project.
 */
using System;
using System.Collections.Generic;
using SPACommon;
using pculib;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace SPAInternal
{
    /// <summary>
    /// The task provider for Microsoft Project: filters the active project's tasks through MS Project.
    /// </summary>
    public class ProjectTaskProvider : ITaskProvider
    {
        public const string Name = "Project";
        /// <summary>
        /// RunCustomFilter and PerformFilterOnTasks define these filters with FilterEdit under
        /// these names, then apply them by the same name.
        /// </summary>
        private const string CustomFilterName = "SPA: Custom Filter";
        private const string MarkedTasksFilterName = "SPA: Marked Tasks";

        /// <summary>
        /// The field initializer runs on construction, so making a provider starts Project or
        /// reuses the instance that PCUtil already holds.
        /// </summary>
        private MSProject._MSProject app = new PCUtil().LaunchProject();
        private string lastError = "";

        public string Id
        {
            get { return "E42E8CE9-86BB-4e9a-9241-A5DA8D04CCD7"; }
        }

        public string ProviderName
        {
            get { return Name; }
        }

        public string LastError
        {
            get { return lastError; }
        }

        public List<string> GetFilterList(string location)
        {
            return new ProjectUtils().GetFilterList(location);
        }

        public bool SetActiveProject(string activeProject)
        {
            // Type.Missing leaves the unused optional arguments at Project's defaults, and a
            // resource pool the file uses is opened read only.
            return Run(() => app.FileOpen(activeProject, true, false, true, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, MSProject.PjPoolOpen.pjPoolReadOnly));
        }

        public bool RunFilter(string filterName)
        {
            return Run(() => app.FilterApply(filterName));
        }

        /// <summary>
        /// Applies a one-criterion filter; the arguments are the field name, the test (such as "equals") and the value.
        /// </summary>
        public bool RunCustomFilter(List<string> arguments)
        {
            return Run(() =>
            {
                // The arguments list needs at least three entries; with fewer, the indexer throws
                // inside Run, so the method returns false and LastError holds the message.
                app.FilterEdit(CustomFilterName, true, true, true, false, "", arguments[0], "", arguments[1], arguments[2], "And");
                app.FilterApply(CustomFilterName);
            });
        }

        public int CountByFilter(string filterName)
        {
            // The value stays -1 when Run catches an exception before the assignment, so callers
            // can tell a failure from a filter that matches nothing.
            int count = -1;
            Run(() =>
            {
                app.FilterApply(filterName);
                app.SelectAll();
                count = app.ActiveSelection.Tasks.Count;
            });
            return count;
        }

        /// <summary>
        /// Shows only the tasks with the given unique IDs, by marking them; all tasks when the list is empty.
        /// </summary>
        public bool PerformFilterOnTasks(List<string> tasks)
        {
            if (tasks == null || tasks.Count == 0)
            {
                // A null or empty list applies Project's "All Tasks" filter by name instead of
                // marking anything.
                return RunFilter("All Tasks");
            }
            return Run(() =>
            {
                foreach (MSProject.Task task in app.ActiveProject.Tasks)
                {
                    // Every task's Marked flag is overwritten, so marks left by an earlier call
                    // are cleared for tasks not in the list. Matching compares the UniqueID as a
                    // decimal string, so UniqueID 42 matches the entry "42".
                    task.Marked = tasks.Contains(task.UniqueID.ToString());
                }
                // The filter keeps the tasks whose Marked field equals 1, which are the ones the
                // loop set to true.
                app.FilterEdit(MarkedTasksFilterName, true, true, true, false, "", "Marked", "", "equals", 1, "And", false, false);
                app.FilterApply(MarkedTasksFilterName);
            });
        }

        private bool Run(Action action)
        {
            // LastError is cleared first so that it only ever describes the latest call.
            lastError = "";
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return false;
            }
        }
    }
}
