/*
 * Wraps another IBelrovelTask and forwards to it. The only state is the reference stored by
 * Convert, which accepts any object implementing IBelrovelTask. Every property, Copy and
 * Initialize read from or call into that reference, so Convert must succeed before any other
 * member is used. A null reference fails with NullReferenceException on first access. Most
 * properties are read-only. OutlineChildren, UniqueID and UniqueQualifier also have setters, and
 * these write straight into the wrapped task, so the change is seen by every other holder of that
 * same task object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FieldCommon;

namespace SPACommon
{
    /// <summary>
    /// Holds one wrapped task and adds no fields of its own beyond that reference. Its values
    /// therefore always match the wrapped task's at the moment of each read; nothing is cached in
    /// the wrapper.
    /// </summary>
    [Serializable()]
    public class BelrovelTask : BelrovelTaskBase
    {
        #region Private Members
        /// <summary>
        /// Starts null and is set only by a successful Convert. Every overridden member
        /// dereferences it without a null check.
        /// </summary>
        private IBelrovelTask taskObject = null;
        #endregion

        #region Constructor

        /// <summary>
        /// Leaves the wrapped task null, so a new instance is only usable after Convert(o, ...) has
        /// returned true.
        /// </summary>
        public BelrovelTask() { }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Returns false for every input.
        /// </summary>
        public override bool CanConvert(object o)
        {
            return false;
        }

        /// <summary>
        /// Succeeds only for objects that implement IBelrovelTask, and null fails the type test. On
        /// failure it returns false and keeps whatever task an earlier successful call stored. A
        /// second successful call replaces the stored task, so the wrapper then reports the new
        /// task's values.
        /// </summary>
        public override bool Convert(object o, string uniqueQualifier)
        {
            if (o is IBelrovelTask)
            {
                // The reference itself is kept, not a copy, so later changes made to that object
                // are visible through this wrapper. After the passed type test, `as` cannot
                // produce null here.
                taskObject = o as IBelrovelTask;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns whatever the wrapped task's own Copy produces. The result is not a new
        /// BelrovelTask around it.
        /// </summary>
        public override IBelrovelTask Copy()
        {
            return taskObject.Copy();
        }

        /// <summary>
        /// Forwards to the wrapped task, so whatever that implementation initializes belongs to it;
        /// the wrapper keeps nothing to reset.
        /// </summary>
        public override void Initialize()
        {
            taskObject.Initialize();
        }


        #endregion


        #region Overridden Properties

        /// <summary>
        /// HadError, HadWarning and LastMessage report the wrapped task's status. They change
        /// whenever that task's state changes, including through calls made on it directly rather
        /// than through this wrapper.
        /// </summary>
        public override bool HadError
        {
            get { return taskObject.HadError; }
        }

        public override bool HadWarning
        {
            get { return taskObject.HadWarning; }
        }

        public override string LastMessage
        {
            get { return taskObject.LastMessage; }
        }

        /// <summary>
        /// Each double property below is returned exactly as the wrapped task gives it; the wrapper
        /// performs no rounding, unit change or recalculation.
        /// </summary>
        public override double ACWP
        {
            get { return taskObject.ACWP;}
        }

        public override double ActualDuration
        {
            get { return taskObject.ActualDuration; }
        }

        /// <summary>
        /// DateTime values pass through unchanged. Whatever the wrapped task returns for a date it
        /// lacks reaches the caller as-is.
        /// </summary>
        public override DateTime ActualFinish
        {
            get { return taskObject.ActualFinish;}
        }

        public override double ActualOvertimeCost
        {
            get { return taskObject.ActualOvertimeCost; }
        }

        public override double ActualOvertimeWork
        {
            get { return taskObject.ActualOvertimeWork; }
        }

        public override DateTime ActualStart
        {
            get { return taskObject.ActualStart; }
        }

        public override double ActualWork
        {
            get { return taskObject.ActualWork; }
        }

        /// <summary>
        /// The baseline values are read-only here. Setting them has to happen on the wrapped task
        /// itself.
        /// </summary>
        public override double BaselineCost
        {
            get { return taskObject.BaselineCost; }
        }

        public override double BaselineDuration
        {
            get { return taskObject.BaselineDuration; }
        }

        /// <summary>
        /// A bool read straight from the wrapped task, like the other flag-style properties in this
        /// class.
        /// </summary>
        public override bool BaselineDurationEstimated
        {
            get { return taskObject.BaselineDurationEstimated; }
        }

        public override DateTime BaselineFinish
        {
            get { return taskObject.BaselineFinish; }
        }

        public override DateTime BaselineStart
        {
            get { return taskObject.BaselineStart; }
        }

        public override double BaselineWork
        {
            get { return taskObject.BaselineWork; }
        }

        /// <summary>
        /// BCWP and BCWS, like ACWP above, are plain forwards; none is computed from the others in
        /// this class.
        /// </summary>
        public override double BCWP
        {
            get { return taskObject.BCWP; }
        }

        public override double BCWS
        {
            get { return taskObject.BCWS; }
        }

        public override bool Confirmed
        {
            get { return taskObject.Confirmed; }
        }

        public override DateTime ConstraintDate
        {
            get { return taskObject.ConstraintDate; }
        }

        /// <summary>
        /// The enum value is handed back unchanged; the wrapper adds no mapping of its own.
        /// </summary>
        public override ConstraintType ConstraintType
        {
            get { return taskObject.ConstraintType; }
        }

        public override string Contact
        {
            get { return taskObject.Contact; }
        }

        public override double Cost
        {
            get { return taskObject.Cost; }
        }

        /// <summary>
        /// Cost1 through Cost10 each return the wrapped task's property of the same name and
        /// number, with no setter.
        /// </summary>
        public override double Cost1
        {
            get { return taskObject.Cost1; }
        }

        public override double Cost2
        {
            get { return taskObject.Cost2; }
        }

        public override double Cost3
        {
            get { return taskObject.Cost3; }
        }

        public override double Cost4
        {
            get { return taskObject.Cost4; }
        }

        public override double Cost5
        {
            get { return taskObject.Cost5; }
        }

        public override double Cost6
        {
            get { return taskObject.Cost6; }
        }

        public override double Cost7
        {
            get { return taskObject.Cost7; }
        }

        public override double Cost8
        {
            get { return taskObject.Cost8; }
        }

        public override double Cost9
        {
            get { return taskObject.Cost9; }
        }

        public override double Cost10
        {
            get { return taskObject.Cost10; }
        }

        /// <summary>
        /// Read-only forward of the wrapped task's value.
        /// </summary>
        public override double CostVariance
        {
            get { return taskObject.CostVariance; }
        }

        public override DateTime Created
        {
            get { return taskObject.Created; }
        }

        public override bool Critical
        {
            get { return taskObject.Critical; }
        }

        /// <summary>
        /// CV is typed string here, while SV further down is double. Each is returned as the
        /// wrapped task provides it, without parsing.
        /// </summary>
        public override string CV
        {
            get { return taskObject.CV; }
        }

        /// <summary>
        /// Date1 through Date10 each forward to the same-numbered DateTime on the wrapped task.
        /// </summary>
        public override DateTime Date1
        {
            get { return taskObject.Date1; }
        }

        public override DateTime Date2
        {
            
            get { return taskObject.Date2; }
        }

        public override DateTime Date3
        {
            get { return taskObject.Date3; }
        }

        public override DateTime Date4
        {
            get { return taskObject.Date4; }
        }

        public override DateTime Date5
        {
            get { return taskObject.Date5; }
        }

        public override DateTime Date6
        {
            get { return taskObject.Date6; }
        }

        public override DateTime Date7
        {
            get { return taskObject.Date7; }
        }

        public override DateTime Date8
        {
            get { return taskObject.Date8; }
        }

        public override DateTime Date9
        {
            get { return taskObject.Date9; }
        }

        public override DateTime Date10
        {
            get { return taskObject.Date10; }
        }

        /// <summary>
        /// Deadline is a string rather than a DateTime, so callers needing a date must parse it
        /// themselves.
        /// </summary>
        public override string Deadline
        {
            get  {return taskObject.Deadline; }
        }

        public override double Duration
        {
            
            get { return taskObject.Duration; }
        }

        /// <summary>
        /// Duration1 through Duration10 each forward to the same-numbered double on the wrapped
        /// task.
        /// </summary>
        public override double Duration1
        {
            get { return taskObject.Duration1; }
        }

        public override double Duration2
        {
            get { return taskObject.Duration2; }
        }

        public override double Duration3
        {
            get { return taskObject.Duration3; }
        }

        public override double Duration4
        {
            get { return taskObject.Duration4; }
        }

        public override double Duration5
        {
            get { return taskObject.Duration5; }
        }

        public override double Duration6
        {
            get { return taskObject.Duration6; }
        }

        public override double Duration7
        {
            get { return taskObject.Duration7; }
        }

        public override double Duration8
        {
            get { return taskObject.Duration8; }
        }

        public override double Duration9
        {
            get { return taskObject.Duration9; }
        }

        public override double Duration10
        {
            get { return taskObject.Duration10; }
        }


        /// <summary>
        /// DurationEstimated1 through DurationEstimated10 each forward to the same-numbered bool on
        /// the wrapped task.
        /// </summary>
        public override bool DurationEstimated1
        {
            get { return taskObject.DurationEstimated1; }
        }

        public override bool DurationEstimated2
        {
            get { return taskObject.DurationEstimated2; }
        }

        public override bool DurationEstimated3
        {
            get { return taskObject.DurationEstimated3; }
        }

        public override bool DurationEstimated4
        {
            get { return taskObject.DurationEstimated4; }
        }

        public override bool DurationEstimated5
        {
            get { return taskObject.DurationEstimated5; }
        }

        public override bool DurationEstimated6
        {
            get { return taskObject.DurationEstimated6; }
        }

        public override bool DurationEstimated7
        {
            get { return taskObject.DurationEstimated7; }
        }

        public override bool DurationEstimated8
        {
            get { return taskObject.DurationEstimated8; }
        }

        public override bool DurationEstimated9
        {
            get  {return taskObject.DurationEstimated9; }
        }

        public override bool DurationEstimated10
        {
            get { return taskObject.DurationEstimated10; }
        }

        public override double DurationVariance
        {
            get  {return taskObject.DurationVariance; }
        }

        /// <summary>
        /// EarlyFinish and EarlyStart, like LateFinish and LateStart below, are read as stored on
        /// the wrapped task; the wrapper does no scheduling of its own.
        /// </summary>
        public override DateTime EarlyFinish
        {
            get  {return taskObject.EarlyFinish; }
        }

        public override DateTime EarlyStart
        {
            get  {return taskObject.EarlyStart; }
        }

        public override bool EffortDriven
        {
            get { return taskObject.EffortDriven; }
        }

        public override bool Estimated
        {
            get { return taskObject.Estimated; }
        }

        /// <summary>
        /// TaskDependencyHelper leaves tasks with this flag set out of the keys that successor
        /// entries can resolve to. Its result therefore depends on the value forwarded here.
        /// </summary>
        public override bool ExternalTask
        {
            get { return taskObject.ExternalTask; }
        }

        public override DateTime Finish
        {
            get { return taskObject.Finish; }
        }

        /// <summary>
        /// Finish1 through Finish10 each forward to the same-numbered DateTime on the wrapped task.
        /// </summary>
        public override DateTime Finish1
        {
            get  {return taskObject.Finish1; }
        }

        public override DateTime Finish2
        {
            get  {return taskObject.Finish2; }
        }

        public override DateTime Finish3
        {
            get { return taskObject.Finish3; }
        }

        public override DateTime Finish4
        {
            get { return taskObject.Finish4; }
        }

        public override DateTime Finish5
        {
            get { return taskObject.Finish5; }
        }

        public override DateTime Finish6
        {
            get { return taskObject.Finish6; }
        }

        public override DateTime Finish7
        {
            get { return taskObject.Finish7; }
        }

        public override DateTime Finish8
        {
            get { return taskObject.Finish8; }
        }

        public override DateTime Finish9
        {
            get { return taskObject.Finish9; }
        }

        public override DateTime Finish10
        {
            get { return taskObject.Finish10; }
        }

        public override double FinishSlack
        {
            get  {return taskObject.FinishSlack; }
        }

        public override double FinishVariance
        {
            get { return taskObject.FinishVariance; }
        }

        public override double FixedCost
        {
            get { return taskObject.FixedCost; }
        }

        /// <summary>
        /// An int returned as-is; the wrapper does not translate it into any named value.
        /// </summary>
        public override int FixedCostAccrual
        {
            get { return taskObject.FixedCostAccrual; }
        }

        /// <summary>
        /// Flag1 through Flag20 each forward to the same-numbered bool on the wrapped task.
        /// </summary>
        public override bool Flag1
        {
            get { return taskObject.Flag1; }
        }

        public override bool Flag2
        {
            get { return taskObject.Flag2; }
        }

        public override bool Flag3
        {
            get { return taskObject.Flag3; }
        }

        public override bool Flag4
        {
            get { return taskObject.Flag4; }
        }

        public override bool Flag5
        {
            get { return taskObject.Flag5; }
        }

        public override bool Flag6
        {
            get { return taskObject.Flag6; }
        }

        public override bool Flag7
        {
            get { return taskObject.Flag7; }
        }

        public override bool Flag8
        {
            get { return taskObject.Flag8; }
        }

        public override bool Flag9
        {
            get { return taskObject.Flag9; }
        }

        public override bool Flag10
        {
            get { return taskObject.Flag10; }
        }

        public override bool Flag11
        {
            get { return taskObject.Flag11; }
        }

        public override bool Flag12
        {
            get  {return taskObject.Flag12; }
        }

        public override bool Flag13
        {
            get { return taskObject.Flag13; }
        }

        public override bool Flag14
        {
            get { return taskObject.Flag14; }
        }

        public override bool Flag15
        {
            get  {return taskObject.Flag15; }
        }

        public override bool Flag16
        {
            get { return taskObject.Flag16; }
        }

        public override bool Flag17
        {
            get  {return taskObject.Flag17; }
        }

        public override bool Flag18
        {
            get  {return taskObject.Flag18; }
        }

        public override bool Flag19
        {
            get { return taskObject.Flag19; }
        }

        public override bool Flag20
        {
            get  {return taskObject.Flag20; }
        }

        public override double FreeSlack
        {
            get  {return taskObject.FreeSlack; }
        }

        public override bool GroupBySummary
        {
            get  {return taskObject.GroupBySummary; }
        }

        /// <summary>
        /// Hyperlink, HyperlinkAddress, HyperlinkHREF and HyperlinkSubAddress are four separate
        /// string forwards, and none is derived from another here.
        /// </summary>
        public override string Hyperlink
        {
            get { return taskObject.Hyperlink; }
        }

        public override string HyperlinkAddress
        {
            get { return taskObject.HyperlinkAddress; }
        }

        public override string HyperlinkHREF
        {
            get { return taskObject.HyperlinkHREF; }
        }

        public override string HyperlinkSubAddress
        {
            get { return taskObject.HyperlinkSubAddress; }
        }

        /// <summary>
        /// TaskDependencyHelper joins Project and ID as "Project\ID" to resolve successor entries.
        /// A wrapper therefore yields the same key as the task it wraps.
        /// </summary>
        public override string ID
        {
            get { return taskObject.ID;}
        }

        public override bool IgnoreResourceCalendar
        {
            get { return taskObject.IgnoreResourceCalendar; }
        }

        public override DateTime LateFinish
        {
            get { return taskObject.LateFinish; }
        }

        public override DateTime LateStart
        {
            get { return taskObject.LateStart; }
        }

        public override bool LevelIndividualAssignments
        {
            get { return taskObject.LevelIndividualAssignments; }
        }

        public override bool LevelingCanSplit
        {
            get { return taskObject.LevelingCanSplit; }
        }

        public override double LevelingDelay
        {
            get { return taskObject.LevelingDelay; }
        }

        public override bool LinkedFields
        {
            get { return taskObject.LinkedFields; }
        }

        public override bool Marked
        {
            get { return taskObject.Marked; }
        }

        public override bool Milestone
        {
            get { return taskObject.Milestone; }
        }

        public override string Name
        {
            get { return taskObject.Name; }
        }

        public override string Notes
        {
            get  {return taskObject.Notes; }
        }

        /// <summary>
        /// Number1 through Number20 each forward to the same-numbered double on the wrapped task.
        /// </summary>
        public override double Number1
        {
            get { return taskObject.Number1; }
        }

        public override double Number2
        {
            get { return taskObject.Number2; }
        }

        public override double Number3
        {
            get { return taskObject.Number3; }
        }

        public override double Number4
        {
            get { return taskObject.Number4; }
        }

        public override double Number5
        {
            get { return taskObject.Number5; }
        }

        public override double Number6
        {
            get  {return taskObject.Number6; }
        }

        public override double Number7
        {
            get { return taskObject.Number7; }
        }

        public override double Number8
        {
            get { return taskObject.Number8; }
        }

        public override double Number9
        {
            get { return taskObject.Number9; }
        }

        public override double Number10
        {
            get { return taskObject.Number10; }
        }

        public override double Number11
        {
            get { return taskObject.Number11; }
        }

        public override double Number12
        {
            get { return taskObject.Number12; }
        }

        public override double Number13
        {
            get { return taskObject.Number13; }
        }

        public override double Number14
        {
            get  {return taskObject.Number14; }
        }

        public override double Number15
        {
            get { return taskObject.Number15; }
        }

        public override double Number16
        {
            get { return taskObject.Number16; }
        }

        public override double Number17
        {
            get { return taskObject.Number17; }
        }

        public override double Number18
        {
            get  {return taskObject.Number18; }
        }

        public override double Number19
        {
            get { return taskObject.Number19; }
        }

        public override double Number20
        {
            get { return taskObject.Number20; }
        }

        /// <summary>
        /// XmlIgnore keeps this list out of XmlSerializer output. The setter replaces the wrapped
        /// task's list rather than storing one in the wrapper, so the new list is visible to
        /// everyone holding that task.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override List<IBelrovelTask> OutlineChildren
        {
            get { return taskObject.OutlineChildren; }
            set { taskObject.OutlineChildren = value; }
        }

        /// <summary>
        /// An int read from the wrapped task; the wrapper does not derive it from OutlineChildren
        /// or OutlineNumber.
        /// </summary>
        public override int OutlineLevel
        {
            get { return taskObject.OutlineLevel; }
        }

        /// <summary>
        /// OutlineCode1 through OutlineCode10 each forward to the same-numbered string on the
        /// wrapped task.
        /// </summary>
        public override string OutlineCode1
        {
            get { return taskObject.OutlineCode1; }
        }

        public override string OutlineCode2
        {
            get { return taskObject.OutlineCode2; }
        }

        public override string OutlineCode3
        {
            get { return taskObject.OutlineCode3; }
        }

        public override string OutlineCode4
        {
            get { return taskObject.OutlineCode4; }
        }

        public override string OutlineCode5
        {
            get { return taskObject.OutlineCode5; }
        }

        public override string OutlineCode6
        {
            get { return taskObject.OutlineCode6; }
        }

        public override string OutlineCode7
        {
            get { return taskObject.OutlineCode7; }
        }

        public override string OutlineCode8
        {
            get { return taskObject.OutlineCode8; }
        }

        public override string OutlineCode9
        {
            get { return taskObject.OutlineCode9; }
        }

        public override string OutlineCode10
        {
            get  {return taskObject.OutlineCode10; }
        }

        public override string OutlineNumber
        {
            get { return taskObject.OutlineNumber; }
        }

        public override bool Overallocated
        {
            get { return taskObject.Overallocated; }
        }

        public override double OvertimeCost
        {
            get { return taskObject.OvertimeCost; }
        }

        public override double OvertimeWork
        {
            get { return taskObject.OvertimeWork; }
        }

        public override double PercentComplete
        {
            get { return taskObject.PercentComplete; }
        }

        public override double PercentWorkComplete
        {
            get { return taskObject.PercentWorkComplete; }
        }

        /// <summary>
        /// TaskDependencyHelper never parses this string. It builds predecessor lists by inverting
        /// the parsed Successors instead.
        /// </summary>
        public override string Predecessors
        {
            get { return taskObject.Predecessors; }
        }

        public override DateTime PreleveledFinish
        {
            get { return taskObject.PreleveledFinish; }
        }

        public override DateTime PreleveledStart
        {
            get { return taskObject.PreleveledStart; }
        }

        public override int Priority
        {
            get { return taskObject.Priority; }
        }

        /// <summary>
        /// Forms the first half of the "Project\ID" key in TaskDependencyHelper, and it also
        /// prefixes successor entries that name no project.
        /// </summary>
        public override string Project
        {
            get { return taskObject.Project; }
        }

        public override bool Recurring
        {
            get { return taskObject.Recurring; }
        }

        public override double RegularWork
        {
            get { return taskObject.RegularWork; }
        }

        public override double RemainingCost
        {
            get { return taskObject.RemainingCost; }
        }

        public override double RemainingDuration
        {
            get  {return taskObject.RemainingDuration; }
        }

        public override double RemainingOvertimeCost
        {
            get { return taskObject.RemainingOvertimeCost; }
        }

        public override double RemainingOvertimeWork
        {
            get { return taskObject.RemainingOvertimeWork; }
        }

        public override double RemainingWork
        {
            get  {return taskObject.RemainingWork; }
        }

        public override string ResourceGroup
        {
            get  {return taskObject.ResourceGroup; }
        }

        public override string ResourceInitials
        {
            get { return taskObject.ResourceInitials; }
        }

        public override string ResourceNames
        {
            get  {return taskObject.ResourceNames; }
        }

        /// <summary>
        /// XmlIgnore keeps the resource list out of XmlSerializer output. There is no setter, so
        /// the list can only be replaced on the wrapped task.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override List<IResource> Resources
        {
            get { return taskObject.Resources; }
        }

        public override bool ResponsePending
        {
            get { return taskObject.ResponsePending; }
        }

        public override DateTime Resume
        {
            get  {return taskObject.Resume; }
        }

        public override bool Rollup
        {
            get { return taskObject.Rollup; }
        }

        /// <summary>
        /// Start, Stop and Resume are separate forwards; none is computed from another here.
        /// </summary>
        public override DateTime Start
        {
            get  {return taskObject.Start; }
        }

        /// <summary>
        /// Start1 through Start10 each forward to the same-numbered DateTime on the wrapped task.
        /// </summary>
        public override DateTime Start1
        {
            get  {return taskObject.Start1; }
        }

        public override DateTime Start2
        {
            get  {return taskObject.Start2; }
        }

        public override DateTime Start3
        {
            get { return taskObject.Start3; }
        }

        public override DateTime Start4
        {
            get { return taskObject.Start4; }
        }

        public override DateTime Start5
        {
            get  {return taskObject.Start5; }
        }

        public override DateTime Start6
        {
            get  {return taskObject.Start6; }
        }

        public override DateTime Start7
        {
            get  {return taskObject.Start7; }
        }

        public override DateTime Start8
        {
            get  {return taskObject.Start8; }
        }

        public override DateTime Start9
        {
            get  {return taskObject.Start9; }
        }

        public override DateTime Start10
        {
            get  {return taskObject.Start10; }
        }

        public override double StartSlack
        {
            get  {return taskObject.StartSlack; }
        }

        public override double StartVariance
        {
            get  {return taskObject.StartVariance; }
        }

        public override DateTime Stop
        {
            get { return taskObject.Stop; }
        }

        /// <summary>
        /// TaskDependencyHelper reads Subproject.Length and skips any task whose value is
        /// non-empty. A null value from the wrapped task would make that check throw.
        /// </summary>
        public override string Subproject
        {
            get { return taskObject.Subproject; }
        }

        public override bool SubprojectReadOnly
        {
            get { return taskObject.SubprojectReadOnly; }
        }

        /// <summary>
        /// TaskDependencyHelper parses this string: entries are separated by commas, each may carry
        /// a lag after '+' or '-', an optional path, and a two-letter link type such as SS.
        /// </summary>
        public override string Successors
        {
            get { return taskObject.Successors; }
        }

        public override bool Summary
        {
            get  {return taskObject.Summary; }
        }

        public override double SV
        {
            get  {return taskObject.SV; }
        }

        public override bool TeamStatusPending
        {
            get  {return taskObject.TeamStatusPending; }
        }

        /// <summary>
        /// Text1 through Text30 each forward to the same-numbered string on the wrapped task.
        /// </summary>
        public override string Text1
        {
            get { return taskObject.Text1; }
        }

        public override string Text2
        {
            get { return taskObject.Text2; }
        }

        public override string Text3
        {
            get { return taskObject.Text3; }
        }

        public override string Text4
        {
            get { return taskObject.Text4; }
        }

        public override string Text5
        {
            get { return taskObject.Text5; }
        }

        public override string Text6
        {
            get { return taskObject.Text6; }
        }

        public override string Text7
        {
            get { return taskObject.Text7; }
        }

        public override string Text8
        {
            get { return taskObject.Text8; }
        }

        public override string Text9
        {
            get { return taskObject.Text9; }
        }

        public override string Text10
        {
            get { return taskObject.Text10; }
        }

        public override string Text11
        {
            get { return taskObject.Text11; }
        }

        public override string Text12
        {
            get { return taskObject.Text12; }
        }

        public override string Text13
        {
            get { return taskObject.Text13; }
        }

        public override string Text14
        {
            get { return taskObject.Text14; }
        }

        public override string Text15
        {
            get { return taskObject.Text15; }
        }

        public override string Text16
        {
            get { return taskObject.Text16; }
        }

        public override string Text17
        {
            get { return taskObject.Text17; }
        }

        public override string Text18
        {
            get { return taskObject.Text18; }
        }

        public override string Text19
        {
            get  {return taskObject.Text19; }
        }

        public override string Text20
        {
            get { return taskObject.Text20; }
        }

        public override string Text21
        {
            get { return taskObject.Text21; }
        }

        public override string Text22
        {
            get  {return taskObject.Text22; }
        }

        public override string Text23
        {
            get  {return taskObject.Text23; }
        }

        public override string Text24
        {
            get { return taskObject.Text24; }
        }

        public override string Text25
        {
            get { return taskObject.Text25; }
        }

        public override string Text26
        {
            get  {return taskObject.Text26; }
        }

        public override string Text27
        {
            get { return taskObject.Text27; }
        }

        public override string Text28
        {
            get { return taskObject.Text28; }
        }

        public override string Text29
        {
            get  {return taskObject.Text29; }
        }

        public override string Text30
        {
            get { return taskObject.Text30; }
        }

        public override double TotalSlack
        {
            get { return taskObject.TotalSlack; }
        }

        /// <summary>
        /// Reading and writing both go to the wrapped task. TaskDependencyHelper uses this value as
        /// the dictionary key for each task, so changing it after those dictionaries are built
        /// leaves them keyed by the old value.
        /// </summary>
        public override string UniqueID
        {
            get  { return taskObject.UniqueID; }
            set { taskObject.UniqueID = value; }
        }

        /// <summary>
        /// Both accessors go straight to the wrapped task; the wrapper stores no qualifier of its
        /// own.
        /// </summary>
        public override string UniqueQualifier 
        { 
            get 
            {
                return taskObject.UniqueQualifier; 
            }
            set
            {
                taskObject.UniqueQualifier = value;
            }
        }

        /// <summary>
        /// UniqueIDPredecessors and UniqueIDSuccessors are read-only string forwards with no
        /// parsing here.
        /// </summary>
        public override string UniqueIDPredecessors
        {
            get  {return taskObject.UniqueIDPredecessors; }
        }

        public override string UniqueIDSuccessors
        {
            get { return taskObject.UniqueIDSuccessors; }
        }

        public override bool UpdateNeeded
        {
            get { return taskObject.UpdateNeeded; }
        }

        public override string VAC
        {
            get { return taskObject.VAC; }
        }

        /// <summary>
        /// WBS, WBSPredecessors and WBSSuccessors are returned exactly as the wrapped task holds
        /// them.
        /// </summary>
        public override string WBS
        {
            get { return taskObject.WBS; }
        }

        public override string WBSPredecessors
        {
            get { return taskObject.WBSPredecessors; }
        }

        public override string WBSSuccessors
        {
            get { return taskObject.WBSSuccessors; }
        }

        public override double Work
        {
            get { return taskObject.Work; }
        }

        public override double WorkVariance
        {
            get { return taskObject.WorkVariance; }
        }

        /// <summary>
        /// Reports the wrapped task's provider string, so the wrapper always reports the provider
        /// of whatever task it currently holds.
        /// </summary>
        public override string TaskProvider
        {
            get { return taskObject.TaskProvider ; }
        }


        #endregion
    }
}
