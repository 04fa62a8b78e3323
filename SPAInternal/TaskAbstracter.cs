/*
 * Extracts tasks from Microsoft Project files into IBelrovelTask objects. ExtractTasks walks the
 * project sets; for each Microsoft Project set, ConvertProjectFiles launches Project if needed,
 * opens each file, and applies the All Tasks filter and any global prefilter. It then selects all
 * rows and hands each Project task to the task driver plugins. Results go into the caller's flat
 * task list and a per-file dictionary, while problems collect in ErrorList and WarningList, which
 * ExtractTasks clears at its start. TaskExtractionEvent reports progress per file and per task,
 * and the Project object is kept for later calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SPACommon;
using pculib;
using SPACommon.Objects;
using PluginManager;
using System.Xml.Serialization;
using System.Security.Policy;
using System.Reflection;
using System.Drawing.Printing;
using SPAInternal.Objects;
using Microsoft.Office.Interop.MSProject;

namespace SPAInternal
{
    public class TaskAbstracter
    {
        /// <summary>
        /// Launched lazily by CreateInstance and reused by every later extraction.
        /// </summary>
        private Microsoft.Office.Interop.MSProject._MSProject app;
        PCUtil pcUtil;
        private List<string> errorList;
        private List<string> warningList;
        /// <summary>
        /// Created on first use, so it is never null; ExtractTasks clears this list and WarningList
        /// at its start, so both describe only the latest run.
        /// </summary>
        public List<string> ErrorList
        {
            get
            {
                if (errorList == null)
                {
                    errorList = new List<string>();
                }
                return errorList;
            }
        }
        public List<string> WarningList
        {
            get
            {
                if (warningList == null)
                {
                    warningList = new List<string>();
                }
                return warningList;
            }
        }

        object missing = System.Type.Missing;
        /// <summary>
        /// Paths already handled in the current ExtractTasks run, keyed and valued by path, so a
        /// file listed in several sets, or twice in one set, is extracted once.
        /// </summary>
        Dictionary<string, string> projectFilesExtracted = new Dictionary<string, string>();

        public TaskAbstracter()
        {
            pcUtil = new PCUtil();
        }
        /// <summary>
        /// Only Microsoft Project sets run a prefilter; Primavera adds an error and, like any other
        /// set type, returns false.
        /// </summary>
        public bool RunPrefilter(bool quickFilter, List<string> arguments, ProjectSetType setType)
        {
            switch (setType)
            {
                case ProjectSetType.MicrosoftProject:
                    return RunProjectPrefilter(quickFilter, arguments);
                case ProjectSetType.Primavera:
                    this.ErrorList.Add("Primavera not supported");
                    break;
            }
            return false;
        }
        private bool RunProjectPrefilter(bool quickFilter, List<string> arguments)
        {
            // Only the provider whose Id equals this fixed string is used and every other provider
            // is skipped; if none matches, no filter runs and false is returned.
            List<ITaskProvider> taskProviderList = TaskProviderPluginManager.Instance.GetTaskProviderList();
            bool filterRan = false;
            foreach (ITaskProvider taskProvider in taskProviderList)
            {
                if (taskProvider.Id != "E42E8CE9-86BB-4e9a-9241-A5DA8D04CCD7")
                {
                    continue;
                }
                // Quick mode passes every argument to RunCustomFilter; otherwise only arguments[0]
                // is used as the filter name, so arguments must hold at least one item. LastError
                // is appended to ErrorList after either call, whatever its value.
                if (quickFilter)
                {
                    filterRan = taskProvider.RunCustomFilter(arguments);
                    this.ErrorList.Add(taskProvider.LastError);
                    break;
                }
                else
                {
                    filterRan = taskProvider.RunFilter(arguments[0]);
                    this.ErrorList.Add(taskProvider.LastError);
                    break;
                }
            }
            return filterRan;
        }
        /// <summary>
        /// Does nothing when Project is already held; a launch failure is written to ErrorList and
        /// app stays null.
        /// </summary>
        public void CreateInstance()
        {
            if (app == null)
            {
                try
                {
                    app = pcUtil.LaunchProject();
                }
                catch (Exception ex)
                {
                    this.ErrorList.Add(ex.Message + Environment.NewLine + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// tasks and tasksByFile are filled in place. Processing stops at the first Microsoft
        /// Project set that leaves anything in ErrorList, task conversion errors included, and at
        /// any Primavera set; sets handled before that keep their tasks in both collections.
        /// </summary>
        public bool ExtractTasks(ref List<IBelrovelTask> tasks, ref Dictionary<string, List<IBelrovelTask>> tasksByFile, List<ProjectSetItem> projectSets)
        {
            projectFilesExtracted.Clear();
            bool extractionOk = true;
            this.ErrorList.Clear();
            this.WarningList.Clear();
            foreach (ProjectSetItem projectSet in projectSets)
            {
                switch (projectSet.ProjectSetType)
                {
                    case ProjectSetType.MicrosoftProject:
                        this.ConvertProjectFiles(ref tasks, ref tasksByFile, projectSet);
                        if (this.ErrorList.Count != 0)
                        {
                            return false;
                        }
                        break;
                    case ProjectSetType.Primavera:
                        this.ErrorList.Add("Primavera not supported in this release.");
                        return false;
                }
            }
            return extractionOk;
        }

        private void RunProjectGlobalPrefilter(ProjectFileSet projectSet)
        {
            // Does nothing unless the file set asks for a prefilter. Quick mode rebuilds a filter
            // named "SPA: Global Filter" from QuickFilterName, the operator translated into
            // Project's wording, and QuickFilterValue, then applies it; otherwise the named custom
            // filter is applied as it is.
            if (projectSet.UsingPrefilter)
            {
                if (projectSet.UseQuickFilter)
                {
                    // An operator not listed below leaves the raw "=" symbol in place rather than
                    // "equals".
                    string compare = "=";
                    switch (projectSet.OperatorType)
                    {
                        case "=":
                            compare = "equals";
                            break;
                        case "<>":
                            compare = "does not equal";
                            break;
                        case "<":
                            compare = "is less than";
                            break;
                        case "<=":
                            compare = "is less than or equal to";
                            break;
                        case ">":
                            compare = "is greater than";
                            break;
                        case ">=":
                            compare = "is greater than or equal to";
                            break;
                    }
                    app.FilterEdit("SPA: Global Filter", true, true, true, false, "", projectSet.QuickFilterName, "",
                        compare, projectSet.QuickFilterValue, "And");
                    app.FilterApply("SPA: Global Filter");
                }
                else
                {
                    app.FilterApply(projectSet.CustomFilterName);
                }
            }
        }
        private bool ConvertProjectFiles(ref List<IBelrovelTask> tasks, ref Dictionary<string, List<IBelrovelTask>> tasksByFile, ProjectSetItem projectSet)
        {
            // If the launch fails, app stays null and the method returns true having extracted
            // nothing, with the launch error left in ErrorList for ExtractTasks to see.
            CreateInstance();
            bool hasError = false;
            if (!hasError && app != null)
            {
                foreach (ProjectFileSet projectFile in projectSet.ProjectFiles)
                {
                    string fileName = projectFile.FileName;
                    if (TaskExtractionEvent != null)
                    {
                        TaskExtractionEvent(this, new TaskExtractionArgs() { ProjectFile = projectFile.FileName, ProjectSet = projectSet, StatusText = "Beginning extraction" });
                    }
                    List<IBelrovelTask> convertedTasksForFile = new List<IBelrovelTask>();

                    // Skips files already extracted in this run, although the start event above
                    // still fires for them.
                    if (!projectFilesExtracted.ContainsKey(fileName))
                    {
                        projectFilesExtracted.Add(fileName, fileName);

                        try
                        {
                            app.FileOpen(fileName, true, false, true,
                                false, missing, missing,
                                missing, missing, missing,
                                missing, Microsoft.Office.Interop.MSProject.PjPoolOpen.pjPoolReadOnly, missing,
                                missing, missing, missing
                                );
                            // Resets any filter saved with the file, so every task is visible when
                            // no prefilter is set; a prefilter applied next replaces it.
                            ProjectUtils.ApplyAllTasksFilter(app);
                            RunProjectGlobalPrefilter(projectFile);
                            Dictionary<string, IBelrovelTask> currentProjectTasks = new Dictionary<string, IBelrovelTask>();
                            DateTime statusDate = DateTime.MinValue;

                            // A null or "NA" status date leaves DateTime.MinValue, which is then
                            // stamped on every task from this file.
                            if (app.ActiveProject.StatusDate != null && app.ActiveProject.StatusDate.ToString() != "NA")
                            {
                                statusDate = Convert.ToDateTime(app.ActiveProject.StatusDate);
                            }
                            // SelectAll followed by ActiveSelection.Tasks yields the tasks the
                            // current filter shows. A missing selection ends the whole method with
                            // false, and tasks from earlier files stay in the caller's
                            // collections.
                            app.SelectAll();
                            if (app.ActiveSelection == null || app.ActiveSelection.Tasks == null)
                            {
                                this.ErrorList.Add("Error obtaining the active selection");
                                return false;
                            }
                            foreach (Task task in app.ActiveSelection.Tasks)
                            {
                                // Null entries are skipped, since Project returns them for blank
                                // rows.
                                if (task != null)
                                {
                                    IBelrovelTask convertedTask = null;
                                    if (TaskExtractionEvent != null)
                                    {
                                        TaskExtractionEvent(this, new TaskExtractionArgs() { ProjectFile = fileName, ProjectSet = projectSet, StatusText = "Extracting task " + task.Name });
                                    }
                                    // A task already in currentProjectTasks, for instance one
                                    // added earlier through AddToTaskDictionary as an outline
                                    // child, is reused instead of being converted again.
                                    if (currentProjectTasks.ContainsKey(task.UniqueID.ToString()))
                                    {
                                        convertedTask = currentProjectTasks[task.UniqueID.ToString()];
                                    }
                                    else
                                    {
                                        // A null result means no driver converted the task, so it
                                        // is skipped. Warnings or errors flagged on the converted
                                        // task are copied into the matching list, and an error
                                        // here makes ExtractTasks stop after this set.
                                        convertedTask = this.ConvertTask(task, fileName);
                                        if (convertedTask == null)
                                        {
                                            continue;
                                        }
                                        if (convertedTask.HadWarning)
                                        {
                                            this.WarningList.Add(convertedTask.LastMessage);
                                        }
                                        if (convertedTask.HadError)
                                        {
                                            this.ErrorList.Add(convertedTask.LastMessage);
                                        }
                                        this.AddToTaskDictionary(task.UniqueID.ToString(), currentProjectTasks, convertedTask);
                                    }
                                    // The stored id becomes the path, a bar and Project's unique
                                    // id, such as a.mpp|42, so ids from different files stay
                                    // distinct; a reused task is given the same value again.
                                    convertedTask.UniqueID = fileName + "|" + task.UniqueID;
                                    if (convertedTask != null)
                                    {
                                        convertedTask.StatusDate = statusDate;
                                        tasks.Add(convertedTask);
                                        convertedTasksForFile.Add(convertedTask);
                                    }
                                }
                            }
                            // Add throws when tasksByFile already holds this path, for example
                            // from an earlier ExtractTasks call with the same dictionary, and the
                            // catch below records that as an error.
                            tasksByFile.Add(fileName, convertedTasksForFile);
                        }
                        catch (Exception ex)
                        {
                            // Any exception records its message and stack trace and ends the file
                            // loop; tasks already added from this file remain in tasks, but the
                            // file gets no tasksByFile entry.
                            hasError = true;
                            this.ErrorList.Add(ex.Message + Environment.NewLine + ex.StackTrace);
                        }
                        if (hasError)
                        {
                            break;
                        }
                    }
                }
            }
            return hasError == false;
        }
        /// <summary>
        /// Registers a converted task and, recursively, all of its outline children under their
        /// UniqueID values, keeping the first entry when a key repeats.
        /// </summary>
        private void AddToTaskDictionary(string projectUniqueId, Dictionary<string, IBelrovelTask> taskDictionary, IBelrovelTask convertedTask)
        {
            if (!taskDictionary.ContainsKey(projectUniqueId))
            {
                taskDictionary.Add(projectUniqueId, convertedTask);
            }
            if (convertedTask.OutlineChildren != null && convertedTask.OutlineChildren.Count > 0)
            {
                foreach (IBelrovelTask childTask in convertedTask.OutlineChildren)
                {
                    AddToTaskDictionary(childTask.UniqueID, taskDictionary, childTask);
                }
            }
        }
        /// <summary>
        /// Tries every driver in plugin order. Each driver that accepts the task is initialized,
        /// converts it and, on success, yields a Copy, so when several drivers succeed the last one
        /// wins. A failed conversion reports HadError in preference to HadWarning.
        /// </summary>
        private IBelrovelTask ConvertTask(object task, string fileName)
        {
            IBelrovelTask convertedTask = null;
            List<IBelrovelTask> taskDriverList = TaskDriverPluginManager.Instance.GetTaskDriverList();

            foreach (IBelrovelTask taskDriver in taskDriverList)
            {
                if (taskDriver.CanConvert(task))
                {
                    taskDriver.Initialize();
                    if (taskDriver.Convert(task, fileName))
                    {

                        convertedTask = taskDriver.Copy();
                    }
                    else
                    {
                        if (taskDriver.HadError)
                        {
                            this.ErrorList.Add(taskDriver.LastMessage);
                        }
                        else if (taskDriver.HadWarning)
                        {
                            this.WarningList.Add(taskDriver.LastMessage);
                        }
                    }
                    //continue down the list...  
                }
            }

            return convertedTask;
        }
        /// <summary>
        /// A public delegate field rather than an event, so any holder can invoke or replace it;
        /// handlers run on the extracting thread before extraction continues.
        /// </summary>
        public System.EventHandler<TaskExtractionArgs> TaskExtractionEvent;
    }

    /// <summary>
    /// Progress data: the set and file being worked on, and a status line such as "Extracting task
    /// " followed by the task name.
    /// </summary>
    public class TaskExtractionArgs : EventArgs
    {
        public ProjectSetItem ProjectSet { get; set; }
        public string ProjectFile { get; set; }
        public string StatusText { get; set; }
    }
}
