/*
 * Wraps a Microsoft Project interop task so the rest of the program can use it as an
 * IBelrovelTask. Convert must run first. It stores the interop task and copies its unique ID. It
 * then eagerly builds the task's whole outline subtree as wrapped children, plus a list of wrapped
 * resources. Nearly every other property reads the stored interop task at the moment it is called,
 * so values track the live task rather than a snapshot. Date, duration, cost, flag and integer
 * fields go through a ProjectUtils helper chosen by the return type, while text fields and Number1
 * to Number20 are returned as they are. Initialize drops the stored references, and the live
 * properties then cannot be read until Convert runs again.
 */
using System;
using System.Collections.Generic;
using SPACommon;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace SPAInternal
{
    /// <summary>
    /// The task driver for Microsoft Project: an IBelrovelTask that reads each member from the same-named field of an MS Project task.
    /// </summary>
    public class ProjectTask : BelrovelTaskBase
    {
        /// <summary>
        /// Lookup table that turns Project's integer constraint code into ConstraintType by
        /// position. Index 0 gives ASAP, 1 gives ALAP, and so on up to 7 for FNLT, so reordering
        /// entries silently changes the mapping. An integer outside 0..7 makes the ConstraintType
        /// getter throw IndexOutOfRangeException.
        /// </summary>
        private static readonly ConstraintType[] ConstraintTypes = { ConstraintType.ASAP, ConstraintType.ALAP, ConstraintType.MSO,
            ConstraintType.MFO, ConstraintType.SNET, ConstraintType.SNLT, ConstraintType.FNET, ConstraintType.FNLT };

        /// <summary>
        /// The interop task every live property reads from. It is set by Convert and cleared by
        /// Initialize, and reading any live property while it is null throws
        /// NullReferenceException.
        /// </summary>
        private MSProject.Task task;
        /// <summary>
        /// Wrapped outline children, built recursively by Convert. It is also replaceable through
        /// the OutlineChildren setter, and Initialize resets it to null.
        /// </summary>
        private List<IBelrovelTask> outlineChildren;
        /// <summary>
        /// Wrapped resources assigned to the task, filled once per Convert call. Later changes in
        /// Project are not reflected until Convert runs again.
        /// </summary>
        private List<IResource> resources;

        /// <summary>
        /// Type test used before Convert. Convert's cast throws InvalidCastException for anything
        /// that is not an MSProject.Task, so callers should check here first.
        /// </summary>
        public override bool CanConvert(object o)
        {
            return o is MSProject.Task;
        }

        /// <summary>
        /// Binds this wrapper to an interop task and builds its subtree. The uniqueQualifier is
        /// passed unchanged to every descendant, so all tasks from one conversion share it while
        /// UniqueID tells them apart. Calling Convert again on the same instance replaces both
        /// lists with fresh ones. The method has no failure path and always returns true; an
        /// interop exception propagates to the caller instead.
        /// </summary>
        public override bool Convert(object o, string uniqueQualifier)
        {
            // The task must be stored before UniqueID is read on the next lines, since that read
            // goes through this field.
            task = (MSProject.Task)o;
            UniqueQualifier = uniqueQualifier;
            // UniqueID is captured once as a string here. Unlike the live properties, it does not
            // change if the task later changes.
            UniqueID = task.UniqueID.ToString();
            // A new list is allocated on each call, so a copy made earlier by Copy keeps its own
            // old list and is not cleared.
            outlineChildren = new List<IBelrovelTask>();
            // Recursion happens through Convert on each child. A task nested N levels deep is
            // reached after N nested calls, and the full tree is materialised before this call
            // returns.
            foreach (MSProject.Task child in task.OutlineChildren)
            {
                ProjectTask childTask = new ProjectTask();
                // The child's Convert return value is ignored, which is harmless because Convert
                // returns true on every path.
                childTask.Convert(child, uniqueQualifier);
                outlineChildren.Add(childTask);
            }
            // Each interop resource is wrapped through ProjectResource.Convert, and its return
            // value is stored directly as the list item.
            resources = new List<IResource>();
            foreach (MSProject.Resource resource in task.Resources)
            {
                resources.Add(new ProjectResource().Convert(resource));
            }
            return true;
        }

        /// <summary>
        /// MemberwiseClone is a shallow copy. The clone shares this instance's interop task and the
        /// same outlineChildren and resources list objects, so adding to or removing from one list
        /// is seen by both. Assigning OutlineChildren on the clone only changes the clone's
        /// reference.
        /// </summary>
        public override IBelrovelTask Copy()
        {
            return (IBelrovelTask)MemberwiseClone();
        }

        /// <summary>
        /// Clears the interop references so the wrapper no longer holds the task or its subtree.
        /// UniqueID and UniqueQualifier are left with their previous values, and the live
        /// properties throw until Convert runs again.
        /// </summary>
        public override void Initialize()
        {
            task = null;
            outlineChildren = null;
            resources = null;
        }

        /// <summary>
        /// HadError, HadWarning and LastMessage are constants here: no error, no warning and an
        /// empty message. They are not tied to anything Convert or the live properties do.
        /// </summary>
        public override bool HadError
        {
            get { return false; }
        }

        public override bool HadWarning
        {
            get { return false; }
        }

        public override string LastMessage
        {
            get { return ""; }
        }

        /// <summary>
        /// Unlike the other properties, this one is writable. A caller can replace the child list
        /// that Convert built, and the new list is returned from then on.
        /// </summary>
        public override List<IBelrovelTask> OutlineChildren
        {
            get { return outlineChildren; }
            set { outlineChildren = value; }
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, so a caller that changes it changes
        /// this wrapper's state.
        /// </summary>
        public override List<IResource> Resources
        {
            get { return resources; }
        }

        /// <summary>
        /// Auto-property set by Convert from the interop task's UniqueID. It is not reset by
        /// Initialize.
        /// </summary>
        public override string UniqueID { get; set; }

        /// <summary>
        /// Auto-property set by Convert from its uniqueQualifier argument, which every descendant
        /// in the converted subtree shares.
        /// </summary>
        public override string UniqueQualifier { get; set; }

        /// <summary>
        /// Reports the provider's Name constant, which identifies which provider produced this
        /// task.
        /// </summary>
        public override string TaskProvider
        {
            get { return ProjectTaskProvider.Name; }
        }

        /// <summary>
        /// Start of the live field reads. Each one calls into the interop task on every access and
        /// passes the raw value through the ProjectUtils helper matching the return type:
        /// ParseProjectDouble for numbers, ParseProjectDate for dates, ParseProjectBool for flags
        /// and ParseProjectInt for integers.
        /// </summary>
        public override double ACWP
        {
            get { return ProjectUtils.ParseProjectDouble(task.ACWP); }
        }

        /// <summary>
        /// Duration-type fields such as this one are returned as whatever double ParseProjectDouble
        /// yields. No unit conversion happens in this class.
        /// </summary>
        public override double ActualDuration
        {
            get { return ProjectUtils.ParseProjectDouble(task.ActualDuration); }
        }

        /// <summary>
        /// Date fields return whatever ParseProjectDate produces from Project's raw value, with no
        /// extra handling here.
        /// </summary>
        public override DateTime ActualFinish
        {
            get { return ProjectUtils.ParseProjectDate(task.ActualFinish); }
        }

        public override double ActualOvertimeCost
        {
            get { return ProjectUtils.ParseProjectDouble(task.ActualOvertimeCost); }
        }

        public override double ActualOvertimeWork
        {
            get { return ProjectUtils.ParseProjectDouble(task.ActualOvertimeWork); }
        }

        public override DateTime ActualStart
        {
            get { return ProjectUtils.ParseProjectDate(task.ActualStart); }
        }

        public override double ActualWork
        {
            get { return ProjectUtils.ParseProjectDouble(task.ActualWork); }
        }

        public override double BaselineCost
        {
            get { return ProjectUtils.ParseProjectDouble(task.BaselineCost); }
        }

        public override double BaselineDuration
        {
            get { return ProjectUtils.ParseProjectDouble(task.BaselineDuration); }
        }

        /// <summary>
        /// Boolean fields are not cast directly. The raw interop value goes through
        /// ParseProjectBool.
        /// </summary>
        public override bool BaselineDurationEstimated
        {
            get { return ProjectUtils.ParseProjectBool(task.BaselineDurationEstimated); }
        }

        public override DateTime BaselineFinish
        {
            get { return ProjectUtils.ParseProjectDate(task.BaselineFinish); }
        }

        public override DateTime BaselineStart
        {
            get { return ProjectUtils.ParseProjectDate(task.BaselineStart); }
        }

        public override double BaselineWork
        {
            get { return ProjectUtils.ParseProjectDouble(task.BaselineWork); }
        }

        public override double BCWP
        {
            get { return ProjectUtils.ParseProjectDouble(task.BCWP); }
        }

        public override double BCWS
        {
            get { return ProjectUtils.ParseProjectDouble(task.BCWS); }
        }

        public override bool Confirmed
        {
            get { return ProjectUtils.ParseProjectBool(task.Confirmed); }
        }

        public override DateTime ConstraintDate
        {
            get { return ProjectUtils.ParseProjectDate(task.ConstraintDate); }
        }

        /// <summary>
        /// Reads Project's integer constraint code through ParseProjectInt and uses it as an index
        /// into ConstraintTypes. For example, a code of 2 selects ConstraintTypes[2], which is MSO.
        /// </summary>
        public override ConstraintType ConstraintType
        {
            get { return ConstraintTypes[ProjectUtils.ParseProjectInt(task.ConstraintType)]; }
        }

        public override string Contact
        {
            // Text fields such as Contact are returned exactly as the interop task gives them,
            // with no helper call.
            get { return task.Contact; }
        }

        public override double Cost
        {
            get { return ProjectUtils.ParseProjectDouble(task.Cost); }
        }

        /// <summary>
        /// Cost1 through Cost10 read the matching numbered custom cost field of the interop task.
        /// Each one goes through ParseProjectDouble in the same way as Cost.
        /// </summary>
        public override double Cost1
        {
            get { return ProjectUtils.ParseProjectDouble(task.Cost1); }
        }

        public override double Cost2
        {
            get { return ProjectUtils.ParseProjectDouble(task.Cost2); }
        }

        public override double Cost3
        {
            get { return ProjectUtils.ParseProjectDouble(task.Cost3); }
        }

        public override double Cost4
        {
            get { return ProjectUtils.ParseProjectDouble(task.Cost4); }
        }

        public override double Cost5
        {
            get { return ProjectUtils.ParseProjectDouble(task.Cost5); }
        }

        public override double Cost6
        {
            get { return ProjectUtils.ParseProjectDouble(task.Cost6); }
        }

        public override double Cost7
        {
            get { return ProjectUtils.ParseProjectDouble(task.Cost7); }
        }

        public override double Cost8
        {
            get { return ProjectUtils.ParseProjectDouble(task.Cost8); }
        }

        public override double Cost9
        {
            get { return ProjectUtils.ParseProjectDouble(task.Cost9); }
        }

        public override double Cost10
        {
            get { return ProjectUtils.ParseProjectDouble(task.Cost10); }
        }

        /// <summary>
        /// CostVariance is read as a double through ParseProjectDouble, unlike CV further down,
        /// which is returned as raw text.
        /// </summary>
        public override double CostVariance
        {
            get { return ProjectUtils.ParseProjectDouble(task.CostVariance); }
        }

        public override DateTime Created
        {
            get { return ProjectUtils.ParseProjectDate(task.Created); }
        }

        public override bool Critical
        {
            get { return ProjectUtils.ParseProjectBool(task.Critical); }
        }

        /// <summary>
        /// CV is returned as the interop task's value with no parsing, so its form is whatever
        /// Project supplies for that field.
        /// </summary>
        public override string CV
        {
            get { return task.CV; }
        }

        /// <summary>
        /// Date1 through Date10 map one to one onto the numbered custom date fields and each goes
        /// through ParseProjectDate.
        /// </summary>
        public override DateTime Date1
        {
            get { return ProjectUtils.ParseProjectDate(task.Date1); }
        }

        public override DateTime Date2
        {
            get { return ProjectUtils.ParseProjectDate(task.Date2); }
        }

        public override DateTime Date3
        {
            get { return ProjectUtils.ParseProjectDate(task.Date3); }
        }

        public override DateTime Date4
        {
            get { return ProjectUtils.ParseProjectDate(task.Date4); }
        }

        public override DateTime Date5
        {
            get { return ProjectUtils.ParseProjectDate(task.Date5); }
        }

        public override DateTime Date6
        {
            get { return ProjectUtils.ParseProjectDate(task.Date6); }
        }

        public override DateTime Date7
        {
            get { return ProjectUtils.ParseProjectDate(task.Date7); }
        }

        public override DateTime Date8
        {
            get { return ProjectUtils.ParseProjectDate(task.Date8); }
        }

        public override DateTime Date9
        {
            get { return ProjectUtils.ParseProjectDate(task.Date9); }
        }

        public override DateTime Date10
        {
            get { return ProjectUtils.ParseProjectDate(task.Date10); }
        }

        /// <summary>
        /// Deadline is returned as the interop value directly, not through ParseProjectDate. Its
        /// type is string, unlike the other date-like properties, which are DateTime.
        /// </summary>
        public override string Deadline
        {
            get { return task.Deadline; }
        }

        public override double Duration
        {
            get { return ProjectUtils.ParseProjectDouble(task.Duration); }
        }

        /// <summary>
        /// Duration1 through Duration10 read the numbered custom duration fields through
        /// ParseProjectDouble, matching how Duration is read.
        /// </summary>
        public override double Duration1
        {
            get { return ProjectUtils.ParseProjectDouble(task.Duration1); }
        }

        public override double Duration2
        {
            get { return ProjectUtils.ParseProjectDouble(task.Duration2); }
        }

        public override double Duration3
        {
            get { return ProjectUtils.ParseProjectDouble(task.Duration3); }
        }

        public override double Duration4
        {
            get { return ProjectUtils.ParseProjectDouble(task.Duration4); }
        }

        public override double Duration5
        {
            get { return ProjectUtils.ParseProjectDouble(task.Duration5); }
        }

        public override double Duration6
        {
            get { return ProjectUtils.ParseProjectDouble(task.Duration6); }
        }

        public override double Duration7
        {
            get { return ProjectUtils.ParseProjectDouble(task.Duration7); }
        }

        public override double Duration8
        {
            get { return ProjectUtils.ParseProjectDouble(task.Duration8); }
        }

        public override double Duration9
        {
            get { return ProjectUtils.ParseProjectDouble(task.Duration9); }
        }

        public override double Duration10
        {
            get { return ProjectUtils.ParseProjectDouble(task.Duration10); }
        }

        /// <summary>
        /// DurationEstimated1 through DurationEstimated10 pair with Duration1 through Duration10 by
        /// number and are parsed as booleans.
        /// </summary>
        public override bool DurationEstimated1
        {
            get { return ProjectUtils.ParseProjectBool(task.DurationEstimated1); }
        }

        public override bool DurationEstimated2
        {
            get { return ProjectUtils.ParseProjectBool(task.DurationEstimated2); }
        }

        public override bool DurationEstimated3
        {
            get { return ProjectUtils.ParseProjectBool(task.DurationEstimated3); }
        }

        public override bool DurationEstimated4
        {
            get { return ProjectUtils.ParseProjectBool(task.DurationEstimated4); }
        }

        public override bool DurationEstimated5
        {
            get { return ProjectUtils.ParseProjectBool(task.DurationEstimated5); }
        }

        public override bool DurationEstimated6
        {
            get { return ProjectUtils.ParseProjectBool(task.DurationEstimated6); }
        }

        public override bool DurationEstimated7
        {
            get { return ProjectUtils.ParseProjectBool(task.DurationEstimated7); }
        }

        public override bool DurationEstimated8
        {
            get { return ProjectUtils.ParseProjectBool(task.DurationEstimated8); }
        }

        public override bool DurationEstimated9
        {
            get { return ProjectUtils.ParseProjectBool(task.DurationEstimated9); }
        }

        public override bool DurationEstimated10
        {
            get { return ProjectUtils.ParseProjectBool(task.DurationEstimated10); }
        }

        public override double DurationVariance
        {
            get { return ProjectUtils.ParseProjectDouble(task.DurationVariance); }
        }

        /// <summary>
        /// Early and late start and finish dates are all read the same way through
        /// ParseProjectDate.
        /// </summary>
        public override DateTime EarlyFinish
        {
            get { return ProjectUtils.ParseProjectDate(task.EarlyFinish); }
        }

        public override DateTime EarlyStart
        {
            get { return ProjectUtils.ParseProjectDate(task.EarlyStart); }
        }

        public override bool EffortDriven
        {
            get { return ProjectUtils.ParseProjectBool(task.EffortDriven); }
        }

        public override bool Estimated
        {
            get { return ProjectUtils.ParseProjectBool(task.Estimated); }
        }

        public override bool ExternalTask
        {
            get { return ProjectUtils.ParseProjectBool(task.ExternalTask); }
        }

        public override DateTime Finish
        {
            get { return ProjectUtils.ParseProjectDate(task.Finish); }
        }

        /// <summary>
        /// Finish1 through Finish10 read the numbered custom finish dates; the plain Finish field
        /// sits just above.
        /// </summary>
        public override DateTime Finish1
        {
            get { return ProjectUtils.ParseProjectDate(task.Finish1); }
        }

        public override DateTime Finish2
        {
            get { return ProjectUtils.ParseProjectDate(task.Finish2); }
        }

        public override DateTime Finish3
        {
            get { return ProjectUtils.ParseProjectDate(task.Finish3); }
        }

        public override DateTime Finish4
        {
            get { return ProjectUtils.ParseProjectDate(task.Finish4); }
        }

        public override DateTime Finish5
        {
            get { return ProjectUtils.ParseProjectDate(task.Finish5); }
        }

        public override DateTime Finish6
        {
            get { return ProjectUtils.ParseProjectDate(task.Finish6); }
        }

        public override DateTime Finish7
        {
            get { return ProjectUtils.ParseProjectDate(task.Finish7); }
        }

        public override DateTime Finish8
        {
            get { return ProjectUtils.ParseProjectDate(task.Finish8); }
        }

        public override DateTime Finish9
        {
            get { return ProjectUtils.ParseProjectDate(task.Finish9); }
        }

        public override DateTime Finish10
        {
            get { return ProjectUtils.ParseProjectDate(task.Finish10); }
        }

        public override double FinishSlack
        {
            get { return ProjectUtils.ParseProjectDouble(task.FinishSlack); }
        }

        public override double FinishVariance
        {
            get { return ProjectUtils.ParseProjectDouble(task.FinishVariance); }
        }

        public override double FixedCost
        {
            get { return ProjectUtils.ParseProjectDouble(task.FixedCost); }
        }

        /// <summary>
        /// FixedCostAccrual is returned as the raw integer from ParseProjectInt rather than mapped
        /// to an enum, unlike ConstraintType.
        /// </summary>
        public override int FixedCostAccrual
        {
            get { return ProjectUtils.ParseProjectInt(task.FixedCostAccrual); }
        }

        /// <summary>
        /// Flag1 through Flag20 read the twenty numbered custom flag fields, each through
        /// ParseProjectBool.
        /// </summary>
        public override bool Flag1
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag1); }
        }

        public override bool Flag2
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag2); }
        }

        public override bool Flag3
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag3); }
        }

        public override bool Flag4
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag4); }
        }

        public override bool Flag5
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag5); }
        }

        public override bool Flag6
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag6); }
        }

        public override bool Flag7
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag7); }
        }

        public override bool Flag8
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag8); }
        }

        public override bool Flag9
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag9); }
        }

        public override bool Flag10
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag10); }
        }

        public override bool Flag11
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag11); }
        }

        public override bool Flag12
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag12); }
        }

        public override bool Flag13
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag13); }
        }

        public override bool Flag14
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag14); }
        }

        public override bool Flag15
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag15); }
        }

        public override bool Flag16
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag16); }
        }

        public override bool Flag17
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag17); }
        }

        public override bool Flag18
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag18); }
        }

        public override bool Flag19
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag19); }
        }

        public override bool Flag20
        {
            get { return ProjectUtils.ParseProjectBool(task.Flag20); }
        }

        public override double FreeSlack
        {
            get { return ProjectUtils.ParseProjectDouble(task.FreeSlack); }
        }

        public override bool GroupBySummary
        {
            get { return ProjectUtils.ParseProjectBool(task.GroupBySummary); }
        }

        /// <summary>
        /// Hyperlink and the three related properties below are returned as the interop task's text
        /// with no parsing.
        /// </summary>
        public override string Hyperlink
        {
            get { return task.Hyperlink; }
        }

        public override string HyperlinkAddress
        {
            get { return task.HyperlinkAddress; }
        }

        public override string HyperlinkHREF
        {
            get { return task.HyperlinkHREF; }
        }

        public override string HyperlinkSubAddress
        {
            get { return task.HyperlinkSubAddress; }
        }

        /// <summary>
        /// ID is the interop task's ID converted with ToString on every read. It is separate from
        /// UniqueID, which Convert captured once.
        /// </summary>
        public override string ID
        {
            get { return task.ID.ToString(); }
        }

        public override bool IgnoreResourceCalendar
        {
            get { return ProjectUtils.ParseProjectBool(task.IgnoreResourceCalendar); }
        }

        public override DateTime LateFinish
        {
            get { return ProjectUtils.ParseProjectDate(task.LateFinish); }
        }

        public override DateTime LateStart
        {
            get { return ProjectUtils.ParseProjectDate(task.LateStart); }
        }

        public override bool LevelIndividualAssignments
        {
            get { return ProjectUtils.ParseProjectBool(task.LevelIndividualAssignments); }
        }

        public override bool LevelingCanSplit
        {
            get { return ProjectUtils.ParseProjectBool(task.LevelingCanSplit); }
        }

        public override double LevelingDelay
        {
            get { return ProjectUtils.ParseProjectDouble(task.LevelingDelay); }
        }

        public override bool LinkedFields
        {
            get { return ProjectUtils.ParseProjectBool(task.LinkedFields); }
        }

        public override bool Marked
        {
            get { return ProjectUtils.ParseProjectBool(task.Marked); }
        }

        public override bool Milestone
        {
            get { return ProjectUtils.ParseProjectBool(task.Milestone); }
        }

        public override string Name
        {
            get { return task.Name; }
        }

        public override string Notes
        {
            get { return task.Notes; }
        }

        /// <summary>
        /// Number1 through Number20 bypass ProjectUtils and return the interop value directly,
        /// relying only on C#'s implicit numeric conversion to double.
        /// </summary>
        public override double Number1
        {
            get { return task.Number1; }
        }

        public override double Number2
        {
            get { return task.Number2; }
        }

        public override double Number3
        {
            get { return task.Number3; }
        }

        public override double Number4
        {
            get { return task.Number4; }
        }

        public override double Number5
        {
            get { return task.Number5; }
        }

        public override double Number6
        {
            get { return task.Number6; }
        }

        public override double Number7
        {
            get { return task.Number7; }
        }

        public override double Number8
        {
            get { return task.Number8; }
        }

        public override double Number9
        {
            get { return task.Number9; }
        }

        public override double Number10
        {
            get { return task.Number10; }
        }

        public override double Number11
        {
            get { return task.Number11; }
        }

        public override double Number12
        {
            get { return task.Number12; }
        }

        public override double Number13
        {
            get { return task.Number13; }
        }

        public override double Number14
        {
            get { return task.Number14; }
        }

        public override double Number15
        {
            get { return task.Number15; }
        }

        public override double Number16
        {
            get { return task.Number16; }
        }

        public override double Number17
        {
            get { return task.Number17; }
        }

        public override double Number18
        {
            get { return task.Number18; }
        }

        public override double Number19
        {
            get { return task.Number19; }
        }

        public override double Number20
        {
            get { return task.Number20; }
        }

        /// <summary>
        /// OutlineLevel is read live through ParseProjectInt. It is not derived from the
        /// OutlineChildren tree that Convert built.
        /// </summary>
        public override int OutlineLevel
        {
            get { return ProjectUtils.ParseProjectInt(task.OutlineLevel); }
        }

        /// <summary>
        /// OutlineCode1 through OutlineCode10 are returned as raw interop text.
        /// </summary>
        public override string OutlineCode1
        {
            get { return task.OutlineCode1; }
        }

        public override string OutlineCode2
        {
            get { return task.OutlineCode2; }
        }

        public override string OutlineCode3
        {
            get { return task.OutlineCode3; }
        }

        public override string OutlineCode4
        {
            get { return task.OutlineCode4; }
        }

        public override string OutlineCode5
        {
            get { return task.OutlineCode5; }
        }

        public override string OutlineCode6
        {
            get { return task.OutlineCode6; }
        }

        public override string OutlineCode7
        {
            get { return task.OutlineCode7; }
        }

        public override string OutlineCode8
        {
            get { return task.OutlineCode8; }
        }

        public override string OutlineCode9
        {
            get { return task.OutlineCode9; }
        }

        public override string OutlineCode10
        {
            get { return task.OutlineCode10; }
        }

        /// <summary>
        /// OutlineNumber is returned as text rather than parsed, so any dotted outline form stays a
        /// string.
        /// </summary>
        public override string OutlineNumber
        {
            get { return task.OutlineNumber; }
        }

        public override bool Overallocated
        {
            get { return ProjectUtils.ParseProjectBool(task.Overallocated); }
        }

        public override double OvertimeCost
        {
            get { return ProjectUtils.ParseProjectDouble(task.OvertimeCost); }
        }

        public override double OvertimeWork
        {
            get { return ProjectUtils.ParseProjectDouble(task.OvertimeWork); }
        }

        /// <summary>
        /// PercentComplete and PercentWorkComplete go through ParseProjectDouble, so callers
        /// receive a double even though the field is a percentage.
        /// </summary>
        public override double PercentComplete
        {
            get { return ProjectUtils.ParseProjectDouble(task.PercentComplete); }
        }

        public override double PercentWorkComplete
        {
            get { return ProjectUtils.ParseProjectDouble(task.PercentWorkComplete); }
        }

        /// <summary>
        /// Predecessors and Successors are returned as Project's text lists. This class does not
        /// resolve them into wrapped tasks.
        /// </summary>
        public override string Predecessors
        {
            get { return task.Predecessors; }
        }

        public override DateTime PreleveledFinish
        {
            get { return ProjectUtils.ParseProjectDate(task.PreleveledFinish); }
        }

        public override DateTime PreleveledStart
        {
            get { return ProjectUtils.ParseProjectDate(task.PreleveledStart); }
        }

        /// <summary>
        /// Priority is the integer produced by ParseProjectInt, with no range check in this class.
        /// </summary>
        public override int Priority
        {
            get { return ProjectUtils.ParseProjectInt(task.Priority); }
        }

        public override string Project
        {
            get { return task.Project; }
        }

        public override bool Recurring
        {
            get { return ProjectUtils.ParseProjectBool(task.Recurring); }
        }

        /// <summary>
        /// RegularWork and the Remaining cost and work fields below are read through
        /// ParseProjectDouble, the same way as the other cost and work fields.
        /// </summary>
        public override double RegularWork
        {
            get { return ProjectUtils.ParseProjectDouble(task.RegularWork); }
        }

        public override double RemainingCost
        {
            get { return ProjectUtils.ParseProjectDouble(task.RemainingCost); }
        }

        public override double RemainingDuration
        {
            get { return ProjectUtils.ParseProjectDouble(task.RemainingDuration); }
        }

        public override double RemainingOvertimeCost
        {
            get { return ProjectUtils.ParseProjectDouble(task.RemainingOvertimeCost); }
        }

        public override double RemainingOvertimeWork
        {
            get { return ProjectUtils.ParseProjectDouble(task.RemainingOvertimeWork); }
        }

        public override double RemainingWork
        {
            get { return ProjectUtils.ParseProjectDouble(task.RemainingWork); }
        }

        /// <summary>
        /// ResourceGroup, ResourceInitials and ResourceNames are read as text from the live task,
        /// independently of the resources list that Convert built.
        /// </summary>
        public override string ResourceGroup
        {
            get { return task.ResourceGroup; }
        }

        public override string ResourceInitials
        {
            get { return task.ResourceInitials; }
        }

        public override string ResourceNames
        {
            get { return task.ResourceNames; }
        }

        public override bool ResponsePending
        {
            get { return ProjectUtils.ParseProjectBool(task.ResponsePending); }
        }

        /// <summary>
        /// Resume and Stop are read as dates through ParseProjectDate, like Start and Finish.
        /// </summary>
        public override DateTime Resume
        {
            get { return ProjectUtils.ParseProjectDate(task.Resume); }
        }

        public override bool Rollup
        {
            get { return ProjectUtils.ParseProjectBool(task.Rollup); }
        }

        public override DateTime Start
        {
            get { return ProjectUtils.ParseProjectDate(task.Start); }
        }

        /// <summary>
        /// Start1 through Start10 read the numbered custom start dates through ParseProjectDate.
        /// </summary>
        public override DateTime Start1
        {
            get { return ProjectUtils.ParseProjectDate(task.Start1); }
        }

        public override DateTime Start2
        {
            get { return ProjectUtils.ParseProjectDate(task.Start2); }
        }

        public override DateTime Start3
        {
            get { return ProjectUtils.ParseProjectDate(task.Start3); }
        }

        public override DateTime Start4
        {
            get { return ProjectUtils.ParseProjectDate(task.Start4); }
        }

        public override DateTime Start5
        {
            get { return ProjectUtils.ParseProjectDate(task.Start5); }
        }

        public override DateTime Start6
        {
            get { return ProjectUtils.ParseProjectDate(task.Start6); }
        }

        public override DateTime Start7
        {
            get { return ProjectUtils.ParseProjectDate(task.Start7); }
        }

        public override DateTime Start8
        {
            get { return ProjectUtils.ParseProjectDate(task.Start8); }
        }

        public override DateTime Start9
        {
            get { return ProjectUtils.ParseProjectDate(task.Start9); }
        }

        public override DateTime Start10
        {
            get { return ProjectUtils.ParseProjectDate(task.Start10); }
        }

        public override double StartSlack
        {
            get { return ProjectUtils.ParseProjectDouble(task.StartSlack); }
        }

        public override double StartVariance
        {
            get { return ProjectUtils.ParseProjectDouble(task.StartVariance); }
        }

        public override DateTime Stop
        {
            get { return ProjectUtils.ParseProjectDate(task.Stop); }
        }

        /// <summary>
        /// Subproject is returned as interop text, while SubprojectReadOnly below is parsed as a
        /// boolean.
        /// </summary>
        public override string Subproject
        {
            get { return task.Subproject; }
        }

        public override bool SubprojectReadOnly
        {
            get { return ProjectUtils.ParseProjectBool(task.SubprojectReadOnly); }
        }

        public override string Successors
        {
            get { return task.Successors; }
        }

        public override bool Summary
        {
            get { return ProjectUtils.ParseProjectBool(task.Summary); }
        }

        /// <summary>
        /// SV is parsed to a double through ParseProjectDouble, whereas CV above stays as raw text.
        /// </summary>
        public override double SV
        {
            get { return ProjectUtils.ParseProjectDouble(task.SV); }
        }

        public override bool TeamStatusPending
        {
            get { return ProjectUtils.ParseProjectBool(task.TeamStatusPending); }
        }

        /// <summary>
        /// Text1 through Text30 return the thirty numbered custom text fields exactly as the
        /// interop task supplies them.
        /// </summary>
        public override string Text1
        {
            get { return task.Text1; }
        }

        public override string Text2
        {
            get { return task.Text2; }
        }

        public override string Text3
        {
            get { return task.Text3; }
        }

        public override string Text4
        {
            get { return task.Text4; }
        }

        public override string Text5
        {
            get { return task.Text5; }
        }

        public override string Text6
        {
            get { return task.Text6; }
        }

        public override string Text7
        {
            get { return task.Text7; }
        }

        public override string Text8
        {
            get { return task.Text8; }
        }

        public override string Text9
        {
            get { return task.Text9; }
        }

        public override string Text10
        {
            get { return task.Text10; }
        }

        public override string Text11
        {
            get { return task.Text11; }
        }

        public override string Text12
        {
            get { return task.Text12; }
        }

        public override string Text13
        {
            get { return task.Text13; }
        }

        public override string Text14
        {
            get { return task.Text14; }
        }

        public override string Text15
        {
            get { return task.Text15; }
        }

        public override string Text16
        {
            get { return task.Text16; }
        }

        public override string Text17
        {
            get { return task.Text17; }
        }

        public override string Text18
        {
            get { return task.Text18; }
        }

        public override string Text19
        {
            get { return task.Text19; }
        }

        public override string Text20
        {
            get { return task.Text20; }
        }

        public override string Text21
        {
            get { return task.Text21; }
        }

        public override string Text22
        {
            get { return task.Text22; }
        }

        public override string Text23
        {
            get { return task.Text23; }
        }

        public override string Text24
        {
            get { return task.Text24; }
        }

        public override string Text25
        {
            get { return task.Text25; }
        }

        public override string Text26
        {
            get { return task.Text26; }
        }

        public override string Text27
        {
            get { return task.Text27; }
        }

        public override string Text28
        {
            get { return task.Text28; }
        }

        public override string Text29
        {
            get { return task.Text29; }
        }

        public override string Text30
        {
            get { return task.Text30; }
        }

        public override double TotalSlack
        {
            get { return ProjectUtils.ParseProjectDouble(task.TotalSlack); }
        }

        /// <summary>
        /// UniqueIDPredecessors and UniqueIDSuccessors give the link lists as raw text, unparsed.
        /// </summary>
        public override string UniqueIDPredecessors
        {
            get { return task.UniqueIDPredecessors; }
        }

        public override string UniqueIDSuccessors
        {
            get { return task.UniqueIDSuccessors; }
        }

        public override bool UpdateNeeded
        {
            get { return ProjectUtils.ParseProjectBool(task.UpdateNeeded); }
        }

        /// <summary>
        /// VAC is returned as raw text rather than parsed as a double, unlike the other
        /// cost-variance fields.
        /// </summary>
        public override string VAC
        {
            get { return task.VAC; }
        }

        /// <summary>
        /// WBS and the two WBS link lists below are returned as the interop task's text.
        /// </summary>
        public override string WBS
        {
            get { return task.WBS; }
        }

        public override string WBSPredecessors
        {
            get { return task.WBSPredecessors; }
        }

        public override string WBSSuccessors
        {
            get { return task.WBSSuccessors; }
        }

        /// <summary>
        /// Work is read through ParseProjectDouble on each access, like the other work fields.
        /// </summary>
        public override double Work
        {
            get { return ProjectUtils.ParseProjectDouble(task.Work); }
        }

        /// <summary>
        /// WorkVariance is the last live field. Like the others, it reads the stored task on every
        /// call and throws while the task is null.
        /// </summary>
        public override double WorkVariance
        {
            get { return ProjectUtils.ParseProjectDouble(task.WorkVariance); }
        }
    }
}
