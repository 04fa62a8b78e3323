// Stand-in for the Microsoft Project primary interop assembly (Microsoft.Office.Interop.MSProject).
// Microsoft Project cannot run on this machine, so this assembly is a small in-memory Microsoft Project with the
// types and members the SPA code calls (see shared/inventory/msproject.md). It is not the real interop assembly.
//
// Application: `new Application()` starts one "MS Project" (pculib.PCUtil.LaunchProject() keeps one per process).
// FileOpen(Name, ...) reads a Microsoft Project XML file (MSPDI) and makes it the ActiveProject; re-opening an open path
// re-activates the same Project object, as Project.Activate() does; a missing or unreadable file throws COMException. After
// FileOpen the applied filter is "All Tasks" and the selection is empty (ActiveSelection.Tasks.Count == 0 until SelectAll).
//
// The file format read (the MSPDI subset; every other element is ignored):
//   <Project xmlns="http://schemas.microsoft.com/project">
//     <StatusDate>2024-01-17T17:00:00</StatusDate>   <StartDate>..</StartDate>   <FinishDate>..</FinishDate>
//     <ExtendedAttributes>                            custom field definitions: FieldID -> FieldName (Text1, Flag1, ...)
//       <ExtendedAttribute><FieldID>188743731</FieldID><FieldName>Text1</FieldName></ExtendedAttribute>
//     </ExtendedAttributes>
//     <Tasks>
//       <Task>                                        every childless element is kept as raw text under its own name
//         <UID>1</UID><ID>1</ID><Name>Design</Name><OutlineLevel>1</OutlineLevel><Summary>0</Summary>
//         <Duration>PT16H0M0S</Duration><Start>..</Start><Finish>..</Finish><TotalSlack>0</TotalSlack> ...
//         <PredecessorLink><PredecessorUID>2</PredecessorUID><Type>3</Type><LinkLag>4800</LinkLag></PredecessorLink>
//         <Baseline><Number>0</Number><Start>..</Start><Finish>..</Finish><Duration>..</Duration><Work>..</Work><Cost>..</Cost></Baseline>
//         <ExtendedAttribute><FieldID>188743731</FieldID><Value>abc</Value></ExtendedAttribute>
//       </Task>
//     </Tasks>
//     <Resources><Resource><UID>1</UID><Name>Ann</Name><Initials>A</Initials> ... </Resource></Resources>
//     <Assignments><Assignment><TaskUID>1</TaskUID><ResourceUID>1</ResourceUID></Assignment></Assignments>
//   </Project>
// The task with UID 0 is the project summary task: it gives Project.Duration and the project baseline and is not in Tasks.
// Link Type: 0 = FF, 1 = FS (the default), 2 = SF, 3 = SS. Only baseline <Number>0</Number> is read.
//
// Values and units (VARIANT members are `object`):
//   flags        boxed bool (file: 0/1), false when absent
//   dates        boxed DateTime (file: 2024-01-08T08:00:00), or the string "NA" when the element is absent
//   durations, work, slack, variances, lag, LevelingDelay: boxed Int32 MINUTES (480 per 8-hour day). File: ISO "PT8H0M0S"
//                (Duration, Work and the like; D counts 480 minutes), or plain numbers in TENTHS of minutes (TotalSlack,
//                FreeSlack, StartSlack, FinishSlack, StartVariance, FinishVariance, DurationVariance, WorkVariance, LinkLag)
//   costs, percentages, units, rates and other numbers: boxed double, as written in the file (costs are not rescaled), 0 when absent
//   ConstraintType, OutlineLevel, Priority, FixedCostAccrual, AccrueAt: boxed int, 0 when absent
//   strings never null ("" when absent). Custom fields Text1-30, Number1-20, Flag1-20, Date1-10, Start1-10, Finish1-10,
//   Duration1-10, Cost1-10 and OutlineCode1-10 come from <ExtendedAttribute> and follow the same rules.
//
// Link strings (Predecessors/Successors with task IDs, UniqueIDPredecessors/UniqueIDSuccessors with UIDs, WBSPredecessors/
// WBSSuccessors with WBS codes): comma-separated, no spaces, "" when none: "3" (FS, no lag), "3SS", "3FS+2 days", "4SS-1 day",
// "5FF+4 hrs", "6FS+30 mins" (whole days of 480 minutes as day/days, else whole hours as hr/hrs, else min/mins).
// Task.TaskDependencies holds the links where the task is the successor, then those where it is the predecessor.
//
// Filters: TaskFilterList holds "All Tasks", "Critical", "Milestones", "Summary Tasks", "Completed Tasks", "Incomplete Tasks"
// (these show their summary rows) and every filter made with FilterEdit on that project. A FilterEdit criterion names any task
// property (case-insensitive; "" matches all) with the tests "equals" (or "="), "does not equal", "is greater than",
// "is greater than or equal to", "is less than", "is less than or equal to"; flags take 1/-1/"Yes"/"True"/true as true.
// FilterApply computes the visible rows; SelectAll selects them in ID order. Project.Tasks is never filtered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.MSProject
{
    public enum PjPoolOpen
    {
        pjPromptPool = 0,
        pjPoolReadOnly = 1,
        pjPoolReadWrite = 2,
        pjPoolAndSharers = 3,
        pjDoNotOpenPool = 4
    }

    public enum PjCalculation
    {
        pjAutomatic = -1,
        pjManual = 0
    }

    public enum PjTaskLinkType
    {
        pjFinishToFinish = 0,
        pjFinishToStart = 1,
        pjStartToFinish = 2,
        pjStartToStart = 3
    }

    public interface _MSProject
    {
        Application Application { get; }
        Project ActiveProject { get; }
        Selection ActiveSelection { get; }
        PjCalculation Calculation { get; set; }
        bool Visible { get; set; }

        bool FileOpen(object Name = null, object ReadOnly = null, object Merge = null, object TaskInformation = null, object Table = null,
            object Sheet = null, object NoAuto = null, object UserID = null, object DatabasePassWord = null, object FormatID = null,
            object Map = null, PjPoolOpen openPool = PjPoolOpen.pjPromptPool, object Password = null, object WriteResPassword = null,
            object IgnoreReadOnlyRecommended = null, object XMLName = null, object DoNotLoadFromEnterprise = null);

        bool FilterEdit(string Name, bool TaskFilter, object Create = null, object OverwriteExisting = null, object Parenthesis = null,
            object NewName = null, object FieldName = null, object NewFieldName = null, object Test = null, object Value = null,
            object Operation = null, object ShowInMenu = null, object ShowSummaryTasks = null);

        bool FilterApply(string Name, object Highlight = null, object Value1 = null, object Value2 = null);

        bool OptionsCalculation(object Automatic = null, object AutoTrack = null, object SpreadPercentToStatusDate = null,
            object SpreadCostsToStatusDate = null, object AutoCalcCosts = null, object FixedCostAccrual = null,
            object CalcMultipleCriticalPaths = null, object CriticalSlack = null, object SetDefaults = null,
            object CalcInsProjLikeSummTask = null, object MoveCompleted = null, object AndMoveRemaining = null,
            object MoveRemaining = null, object AndMoveCompleted = null, object EVMethod = null, object EVBaseline = null);

        bool ViewApply(object Name = null, object SinglePane = null, object Toggle = null);
        bool SelectAll();
        bool About();
    }

    public interface List : IEnumerable
    {
        int Count { get; }
    }

    public interface Project
    {
        string Name { get; }
        Tasks Tasks { get; }
        Application Application { get; }
        List TaskFilterList { get; }
        object StatusDate { get; }
        object Start { get; }
        object Finish { get; }
        object BaselineStart { get; }
        object BaselineFinish { get; }
        object Duration { get; }
        object BaselineDuration { get; }
        void Activate();
    }

    public interface Selection
    {
        Tasks Tasks { get; }
    }

    public interface Tasks : IEnumerable
    {
        int Count { get; }
    }

    public interface TaskDependencies : IEnumerable
    {
    }

    public interface TaskDependency
    {
        Task From { get; }
        PjTaskLinkType Type { get; }
        object Lag { get; }
    }

    /// <summary>The running MS Project. Optional arguments: null, Type.Missing and Missing.Value all mean "omitted".</summary>
    public class Application : _MSProject
    {
        private readonly Dictionary<string, MspProject> openProjects = new Dictionary<string, MspProject>(StringComparer.Ordinal);
        internal MspProject activeProject;

        public Application()
        {
            this.Calculation = PjCalculation.pjAutomatic;
        }

        Application _MSProject.Application
        {
            get { return this; }
        }

        public Project ActiveProject
        {
            get { return this.activeProject; }
        }

        public Selection ActiveSelection
        {
            get { return this.activeProject == null ? null : new MspSelection(this.activeProject.Selection); }
        }

        public PjCalculation Calculation { get; set; }

        public bool Visible { get; set; }

        public bool FileOpen(object Name = null, object ReadOnly = null, object Merge = null, object TaskInformation = null, object Table = null,
            object Sheet = null, object NoAuto = null, object UserID = null, object DatabasePassWord = null, object FormatID = null,
            object Map = null, PjPoolOpen openPool = PjPoolOpen.pjPromptPool, object Password = null, object WriteResPassword = null,
            object IgnoreReadOnlyRecommended = null, object XMLName = null, object DoNotLoadFromEnterprise = null)
        {
            MspProject project;
            try
            {
                string path = Path.GetFullPath(Convert.ToString(Name));
                if (!this.openProjects.TryGetValue(path, out project))
                {
                    project = new MspProject(this, path);
                    this.openProjects.Add(path, project);
                }
            }
            catch (Exception ex)
            {
                throw new COMException("The file \"" + Name + "\" could not be opened: " + ex.Message);
            }
            project.Reset();
            this.activeProject = project;
            return true;
        }

        public bool FilterEdit(string Name, bool TaskFilter, object Create = null, object OverwriteExisting = null, object Parenthesis = null,
            object NewName = null, object FieldName = null, object NewFieldName = null, object Test = null, object Value = null,
            object Operation = null, object ShowInMenu = null, object ShowSummaryTasks = null)
        {
            if (!TaskFilter)
            {
                throw new COMException("Only task filters are supported.");
            }
            this.RequireProject().EditFilter(Name, Variant.ToFlag(Create), Variant.ToFlag(OverwriteExisting), Variant.ToText(FieldName),
                Variant.ToText(Test), Variant.IsMissing(Value) ? "" : Value, Variant.ToText(Operation), Variant.ToFlag(ShowInMenu),
                Variant.ToFlag(ShowSummaryTasks));
            return true;
        }

        public bool FilterApply(string Name, object Highlight = null, object Value1 = null, object Value2 = null)
        {
            this.RequireProject().ApplyFilter(Name, Variant.ToFlag(Highlight));
            return true;
        }

        public bool OptionsCalculation(object Automatic = null, object AutoTrack = null, object SpreadPercentToStatusDate = null,
            object SpreadCostsToStatusDate = null, object AutoCalcCosts = null, object FixedCostAccrual = null,
            object CalcMultipleCriticalPaths = null, object CriticalSlack = null, object SetDefaults = null,
            object CalcInsProjLikeSummTask = null, object MoveCompleted = null, object AndMoveRemaining = null,
            object MoveRemaining = null, object AndMoveCompleted = null, object EVMethod = null, object EVBaseline = null)
        {
            if (!Variant.IsMissing(Automatic))
            {
                this.Calculation = Variant.ToFlag(Automatic) ? PjCalculation.pjAutomatic : PjCalculation.pjManual;
            }
            return true;
        }

        public bool ViewApply(object Name = null, object SinglePane = null, object Toggle = null)
        {
            return true;
        }

        public bool SelectAll()
        {
            MspProject project = this.RequireProject();
            project.Selection = new List<Task>(project.Visible);
            return true;
        }

        public bool About()
        {
            return true;
        }

        private MspProject RequireProject()
        {
            if (this.activeProject == null)
            {
                throw new COMException("No project is open.");
            }
            return this.activeProject;
        }
    }

    /// <summary>An open project: its tasks, links, resources, filters, applied filter and selection.</summary>
    internal class MspProject : Project
    {
        private readonly Application application;
        private readonly string path;
        private readonly MspTask summaryTask;
        private readonly FieldValues header = new FieldValues();
        private readonly List<MspTask> tasks = new List<MspTask>();
        private readonly List<string> filterNames = new List<string>();
        private readonly Dictionary<string, TaskFilterDefinition> filters = new Dictionary<string, TaskFilterDefinition>();

        internal List<Task> Visible = new List<Task>();
        internal List<Task> Selection = new List<Task>();

        internal MspProject(Application application, string path)
        {
            this.application = application;
            this.path = path;
            XElement root = XDocument.Load(path).Root;
            Dictionary<string, string> fieldNames = new Dictionary<string, string>();
            foreach (XElement definition in Children(Child(root, "ExtendedAttributes"), "ExtendedAttribute"))
            {
                fieldNames[Value(definition, "FieldID")] = Value(definition, "FieldName");
            }
            this.header.Read(root, fieldNames);

            Dictionary<string, MspResource> resources = new Dictionary<string, MspResource>();
            foreach (XElement element in Children(Child(root, "Resources"), "Resource"))
            {
                MspResource resource = new MspResource(element, fieldNames);
                resources[resource.UniqueID] = resource;
            }

            Dictionary<int, MspTask> byUid = new Dictionary<int, MspTask>();
            Dictionary<int, MspTask> lastAtLevel = new Dictionary<int, MspTask>();
            List<XElement> taskElements = Children(Child(root, "Tasks"), "Task").ToList();
            foreach (XElement element in taskElements)
            {
                MspTask task = new MspTask(this, element, fieldNames);
                byUid[task.UniqueID] = task;
                if (task.UniqueID == 0)
                {
                    this.summaryTask = task;
                    continue;
                }
                int level = (int)task.OutlineLevel;
                lastAtLevel.TryGetValue(level - 1, out task.Parent);
                lastAtLevel[level] = task;
                this.tasks.Add(task);
            }
            this.summaryTask = this.summaryTask ?? new MspTask(this, new XElement("Task"), fieldNames);

            foreach (XElement element in taskElements)
            {
                MspTask successor = byUid[int.Parse(Value(element, "UID"), CultureInfo.InvariantCulture)];
                foreach (XElement linkElement in Children(element, "PredecessorLink"))
                {
                    MspTask predecessor;
                    if (Value(linkElement, "CrossProject") != "1"
                        && byUid.TryGetValue(int.Parse(Value(linkElement, "PredecessorUID"), CultureInfo.InvariantCulture), out predecessor))
                    {
                        string type = Value(linkElement, "Type");
                        string lag = Value(linkElement, "LinkLag");
                        MspLink link = new MspLink(predecessor, successor,
                            (PjTaskLinkType)(type == "" ? 1 : int.Parse(type, CultureInfo.InvariantCulture)),
                            lag == "" ? 0 : Variant.ParseMinutes(lag));
                        successor.Links.Add(link);
                        predecessor.Links.Add(link);
                    }
                }
            }

            foreach (XElement element in Children(Child(root, "Assignments"), "Assignment"))
            {
                MspTask task;
                MspResource resource;
                if (byUid.TryGetValue(int.Parse(Value(element, "TaskUID"), CultureInfo.InvariantCulture), out task)
                    && resources.TryGetValue(Value(element, "ResourceUID"), out resource))
                {
                    task.AssignedResources.Add(resource);
                }
            }

            this.AddBuiltInFilter("All Tasks", t => true, false);
            this.AddBuiltInFilter("Critical", t => (bool)t.Critical, true);
            this.AddBuiltInFilter("Milestones", t => (bool)t.Milestone, true);
            this.AddBuiltInFilter("Summary Tasks", t => (bool)t.Summary, true);
            this.AddBuiltInFilter("Completed Tasks", t => (double)t.PercentComplete >= 100, true);
            this.AddBuiltInFilter("Incomplete Tasks", t => (double)t.PercentComplete < 100, true);
        }

        public string Name
        {
            get { return Path.GetFileName(this.path); }
        }

        /// <summary>The Project column of every task: the file name without its extension.</summary>
        internal string ShortName
        {
            get { return Path.GetFileNameWithoutExtension(this.path); }
        }

        public Tasks Tasks
        {
            get { return new ItemList(this.tasks); }
        }

        public Application Application
        {
            get { return this.application; }
        }

        public void Activate()
        {
            this.application.activeProject = this;
        }

        public List TaskFilterList
        {
            get { return new ItemList(this.filterNames.ToList()); }
        }

        public object StatusDate
        {
            get { return this.header.Date("StatusDate"); }
        }

        public object Start
        {
            get { return this.header.Date("StartDate"); }
        }

        public object Finish
        {
            get { return this.header.Date("FinishDate"); }
        }

        public object BaselineStart
        {
            get { return this.summaryTask.BaselineStart; }
        }

        public object BaselineFinish
        {
            get { return this.summaryTask.BaselineFinish; }
        }

        public object Duration
        {
            get { return this.summaryTask.Duration; }
        }

        public object BaselineDuration
        {
            get { return this.summaryTask.BaselineDuration; }
        }

        /// <summary>What FileOpen leaves: the "All Tasks" filter applied and nothing selected.</summary>
        internal void Reset()
        {
            this.ApplyFilter("All Tasks", false);
            this.Selection = new List<Task>();
        }

        internal void EditFilter(string name, bool create, bool overwrite, string fieldName, string test, object value,
            string operation, bool showInMenu, bool showSummaryTasks)
        {
            Func<MspTask, bool> criterion = MakeCriterion(fieldName, test, value);
            TaskFilterDefinition filter;
            bool exists = this.filters.TryGetValue(name, out filter);
            if (create)
            {
                if (exists && !overwrite)
                {
                    throw new COMException("The filter \"" + name + "\" already exists.");
                }
                if (!exists)
                {
                    this.filterNames.Add(name);
                }
                this.filters[name] = new TaskFilterDefinition { Match = criterion, ShowInMenu = showInMenu, ShowSummaryTasks = showSummaryTasks };
            }
            else
            {
                if (!exists)
                {
                    throw new COMException("The filter \"" + name + "\" does not exist.");
                }
                Func<MspTask, bool> previous = filter.Match;
                filter.Match = string.Equals(operation, "Or", StringComparison.OrdinalIgnoreCase)
                    ? (Func<MspTask, bool>)(t => previous(t) || criterion(t))
                    : (t => previous(t) && criterion(t));
            }
        }

        internal void ApplyFilter(string name, bool highlight)
        {
            TaskFilterDefinition filter;
            if (name == null || !this.filters.TryGetValue(name, out filter))
            {
                throw new COMException("The filter \"" + name + "\" does not exist.");
            }
            HashSet<MspTask> shown = new HashSet<MspTask>();
            try
            {
                foreach (MspTask task in this.tasks)
                {
                    if (highlight || filter.Match(task))
                    {
                        shown.Add(task);
                        for (MspTask parent = task.Parent; filter.ShowSummaryTasks && parent != null; parent = parent.Parent)
                        {
                            shown.Add(parent);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new COMException("The filter \"" + name + "\" could not be applied: " + ex.Message);
            }
            this.Visible = this.tasks.Where(shown.Contains).OrderBy(t => t.ID).Cast<Task>().ToList();
        }

        private void AddBuiltInFilter(string name, Func<MspTask, bool> match, bool showSummaryTasks)
        {
            this.filterNames.Add(name);
            this.filters[name] = new TaskFilterDefinition { Match = match, ShowInMenu = true, ShowSummaryTasks = showSummaryTasks };
        }

        private static Func<MspTask, bool> MakeCriterion(string fieldName, string test, object value)
        {
            if (fieldName == "")
            {
                return t => true;
            }
            PropertyInfo field = typeof(MspTask).GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (field == null)
            {
                throw new COMException("\"" + fieldName + "\" is not a task field.");
            }
            switch (test.Trim().ToLowerInvariant())
            {
                case "equals":
                case "=":
                    return t => Compare(field.GetValue(t), value) == 0;
                case "does not equal":
                    return t => Compare(field.GetValue(t), value) != 0;
                case "is greater than":
                    return t => Compare(field.GetValue(t), value) > 0;
                case "is greater than or equal to":
                    return t => Compare(field.GetValue(t), value) >= 0;
                case "is less than":
                    return t => Compare(field.GetValue(t), value) < 0;
                case "is less than or equal to":
                    return t => Compare(field.GetValue(t), value) <= 0;
                default:
                    throw new COMException("\"" + test + "\" is not a filter test.");
            }
        }

        /// <summary>Compares a task field with a filter value converted to the field's type (text: case-insensitive).</summary>
        private static int Compare(object fieldValue, object filterValue)
        {
            if (fieldValue is bool)
            {
                return ((bool)fieldValue).CompareTo(Variant.ToFlag(filterValue));
            }
            if (fieldValue is int || fieldValue is double)
            {
                return Convert.ToDouble(fieldValue).CompareTo(Convert.ToDouble(filterValue, CultureInfo.InvariantCulture));
            }
            if (fieldValue is DateTime)
            {
                return ((DateTime)fieldValue).CompareTo(Convert.ToDateTime(filterValue, CultureInfo.InvariantCulture));
            }
            return string.Compare(Convert.ToString(fieldValue, CultureInfo.InvariantCulture),
                Convert.ToString(filterValue, CultureInfo.InvariantCulture), StringComparison.InvariantCultureIgnoreCase);
        }

        internal static XElement Child(XElement parent, string name)
        {
            return parent == null ? null : parent.Elements().FirstOrDefault(e => e.Name.LocalName == name);
        }

        internal static IEnumerable<XElement> Children(XElement parent, string name)
        {
            return parent == null ? Enumerable.Empty<XElement>() : parent.Elements().Where(e => e.Name.LocalName == name);
        }

        internal static string Value(XElement parent, string name)
        {
            XElement child = Child(parent, name);
            return child == null ? "" : child.Value.Trim();
        }

        private class TaskFilterDefinition
        {
            public Func<MspTask, bool> Match;
            public bool ShowInMenu;
            public bool ShowSummaryTasks;
        }
    }

    internal class MspSelection : Selection
    {
        private readonly List<Task> tasks;

        internal MspSelection(List<Task> tasks)
        {
            this.tasks = tasks;
        }

        public Tasks Tasks
        {
            get { return new ItemList(this.tasks); }
        }
    }

    /// <summary>The one collection class behind Tasks, Resources, TaskDependencies and List (TaskFilterList).</summary>
    internal class ItemList : Tasks, Resources, TaskDependencies, List
    {
        private readonly IList items;

        internal ItemList(IList items)
        {
            this.items = items;
        }

        public int Count
        {
            get { return this.items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    internal class MspLink : TaskDependency
    {
        internal readonly MspTask Predecessor;
        internal readonly MspTask Successor;
        internal readonly int LagMinutes;

        internal MspLink(MspTask predecessor, MspTask successor, PjTaskLinkType type, int lagMinutes)
        {
            this.Predecessor = predecessor;
            this.Successor = successor;
            this.Type = type;
            this.LagMinutes = lagMinutes;
        }

        public Task From
        {
            get { return this.Predecessor; }
        }

        public PjTaskLinkType Type { get; private set; }

        public object Lag
        {
            get { return this.LagMinutes; }
        }

        /// <summary>One entry of a link string: "3", "3SS", "3FS+2 days", "4SS-1 day", "5FF+4 hrs".</summary>
        internal string Format(string key)
        {
            if (this.Type == PjTaskLinkType.pjFinishToStart && this.LagMinutes == 0)
            {
                return key;
            }
            string entry = key + new[] { "FF", "FS", "SF", "SS" }[(int)this.Type];
            if (this.LagMinutes != 0)
            {
                int minutes = Math.Abs(this.LagMinutes);
                entry += this.LagMinutes < 0 ? "-" : "+";
                if (minutes % 480 == 0)
                {
                    entry += Plural(minutes / 480, "day", "days");
                }
                else if (minutes % 60 == 0)
                {
                    entry += Plural(minutes / 60, "hr", "hrs");
                }
                else
                {
                    entry += Plural(minutes, "min", "mins");
                }
            }
            return entry;
        }

        private static string Plural(int count, string one, string many)
        {
            return count + " " + (count == 1 ? one : many);
        }
    }
}
