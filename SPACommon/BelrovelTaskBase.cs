/*
 * Declares the shape of a task record behind the IBelrovelTask interface: a long run of read-only
 * schedule, cost, work, outline and numbered custom-field values, plus hooks to fill them from an
 * arbitrary object, duplicate the task and report status. Every member but StatusDate is abstract,
 * so each value and rule comes from a subclass, and StatusDate is the only state held here.
 * Because nearly every property is get-only, XmlSerializer writes only UniqueID, UniqueQualifier
 * and StatusDate from the members declared here. It skips the getter-only values, and the two
 * lists are marked to be skipped.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SPACommon
{
    /// <summary>
    /// XmlInclude lets an XmlSerializer built for this base type recognise a BelrovelTask instance
    /// and record its concrete type. The Serializable attribute plays no part in XmlSerializer
    /// output.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(BelrovelTask))]
    public abstract class BelrovelTaskBase : IBelrovelTask
    {

        /// <summary>
        /// Takes any object, so the accepted source types are decided only by the override. Nothing
        /// here ties CanConvert to Convert, so a caller that wants a pre-check must call CanConvert
        /// itself.
        /// </summary>
        public abstract bool CanConvert(object o);

        /// <summary>
        /// The result is a bool, not an exception, so a caller has to check it. The uniqueQualifier
        /// passed here and the settable UniqueQualifier property are separate members, and this
        /// base does not link them.
        /// </summary>
        public abstract bool Convert(object o, string uniqueQualifier);
            
        /// <summary>
        /// Returns the interface type, so a copy need not be the same concrete class. Whether
        /// StatusDate, OutlineChildren or Resources are carried over is up to the override.
        /// </summary>
        public abstract IBelrovelTask Copy();

        /// <summary>
        /// Has no parameters and no result. Any state it prepares or resets is defined entirely by
        /// the subclass.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// HadError, HadWarning and LastMessage are get-only, with no reset method declared here.
        /// When they change and what clears them depend on the implementation.
        /// </summary>
        public abstract bool HadError { get; }

        public abstract bool HadWarning { get; }

        public abstract string LastMessage { get; }

        public abstract double ACWP { get; }

        public abstract double ActualDuration { get; }

        public abstract DateTime ActualFinish { get; }

        public abstract double ActualOvertimeCost { get; }

        public abstract double ActualOvertimeWork { get; }

        public abstract DateTime ActualStart { get; }

        public abstract double ActualWork { get; }

        public abstract double BaselineCost { get; }

        public abstract double BaselineDuration { get; }

        public abstract bool BaselineDurationEstimated { get; }

        public abstract DateTime BaselineFinish { get; }

        public abstract DateTime BaselineStart { get; }

        public abstract double BaselineWork { get; }

        public abstract double BCWP { get; }

        public abstract double BCWS { get; }

        public abstract bool Confirmed { get; }

        public abstract DateTime ConstraintDate { get; }

        public abstract ConstraintType ConstraintType { get; }

        public abstract string Contact { get; }

        public abstract double Cost { get; }

        /// <summary>
        /// Cost1 to Cost10 are fixed numbered slots with no behaviour here. Adding an eleventh
        /// means changing this class and every subclass, since each abstract member must be
        /// overridden.
        /// </summary>
        public abstract double Cost1 { get; }

        public abstract double Cost2 { get; }

        public abstract double Cost3 { get; }

        public abstract double Cost4 { get; }

        public abstract double Cost5 { get; }

        public abstract double Cost6 { get; }

        public abstract double Cost7 { get; }

        public abstract double Cost8 { get; }

        public abstract double Cost9 { get; }

        public abstract double Cost10 { get; }

        public abstract double CostVariance { get; }

        public abstract DateTime Created { get; }

        public abstract bool Critical { get; }

        public abstract string CV { get; }

        /// <summary>
        /// Date values use the non-nullable DateTime struct, so an unset date cannot be null. An
        /// implementation has to pick a sentinel, and a DateTime field left unassigned is
        /// DateTime.MinValue.
        /// </summary>
        public abstract DateTime Date1 { get; }

        public abstract DateTime Date2 { get; }

        public abstract DateTime Date3 { get; }

        public abstract DateTime Date4 { get; }

        public abstract DateTime Date5 { get; }

        public abstract DateTime Date6 { get; }

        public abstract DateTime Date7 { get; }

        public abstract DateTime Date8 { get; }

        public abstract DateTime Date9 { get; }

        public abstract DateTime Date10 { get; }

        /// <summary>
        /// Deadline is typed as string, while Finish and the other schedule dates are DateTime.
        /// Code comparing it with those dates has to parse it first.
        /// </summary>
        public abstract string Deadline { get; }

        public abstract double Duration { get; }

        /// <summary>
        /// Duration1 to Duration10 are doubles with no unit declared here. The unit is whatever the
        /// implementation reports, so mixed sources should not be summed blindly.
        /// </summary>
        public abstract double Duration1 { get; }

        public abstract double Duration2 { get; }

        public abstract double Duration3 { get; }

        public abstract double Duration4 { get; }

        public abstract double Duration5 { get; }

        public abstract double Duration6 { get; }
        public abstract double Duration7 { get; }
        public abstract double Duration8 { get; } 
        public abstract double Duration9 { get; }
        public abstract double Duration10 { get; }

        /// <summary>
        /// DurationEstimated1 to DurationEstimated10 pair by number with Duration1 to Duration10 by
        /// name only. No code here keeps the two sets in step.
        /// </summary>
        public abstract bool DurationEstimated1 { get; }
        public abstract bool DurationEstimated2 { get; }
        public abstract bool DurationEstimated3 { get; }
        public abstract bool DurationEstimated4 { get; }
        public abstract bool DurationEstimated5 { get; }
        public abstract bool DurationEstimated6 { get; }
        public abstract bool DurationEstimated7 { get; }
        public abstract bool DurationEstimated8 { get; }
        public abstract bool DurationEstimated9 { get; }
        public abstract bool DurationEstimated10 { get; }

        public abstract double DurationVariance { get; }

        public abstract DateTime EarlyFinish { get; }

        public abstract DateTime EarlyStart { get; }

        public abstract bool EffortDriven { get; }

        public abstract bool Estimated { get; }

        public abstract bool ExternalTask { get; }

        public abstract DateTime Finish { get; }

        /// <summary>
        /// Finish1 to Finish10 and Start1 to Start10 are independent getters. This base does not
        /// require StartN to be earlier than FinishN.
        /// </summary>
        public abstract DateTime Finish1 { get; }

        public abstract DateTime Finish2 { get; }

        public abstract DateTime Finish3 { get; }

        public abstract DateTime Finish4 { get; }

        public abstract DateTime Finish5 { get; }

        public abstract DateTime Finish6 { get; }

        public abstract DateTime Finish7 { get; }

        public abstract DateTime Finish8 { get; }

        public abstract DateTime Finish9 { get; }

        public abstract DateTime Finish10 { get; }

        public abstract double FinishSlack { get; }

        public abstract double FinishVariance { get; }

        public abstract double FixedCost { get; }

        public abstract int FixedCostAccrual { get; }

        /// <summary>
        /// Twenty numbered bool slots, all get-only. Being abstract, every subclass must supply all
        /// twenty even if it reads none of them from its source.
        /// </summary>
        public abstract bool Flag1 { get; }
        public abstract bool Flag2 { get; }
        public abstract bool Flag3 { get; }
        public abstract bool Flag4 { get; }
        public abstract bool Flag5 { get; }
        public abstract bool Flag6 { get; }
        public abstract bool Flag7 { get; }
        public abstract bool Flag8 { get; }
        public abstract bool Flag9 { get; }
        public abstract bool Flag10 { get; }
        public abstract bool Flag11 { get; }
        public abstract bool Flag12 { get; }
        public abstract bool Flag13 { get; }
        public abstract bool Flag14 { get; }
        public abstract bool Flag15 { get; }
        public abstract bool Flag16 { get; }
        public abstract bool Flag17 { get; }
        public abstract bool Flag18 { get; }
        public abstract bool Flag19 { get; }
        public abstract bool Flag20 { get; }

        public abstract double FreeSlack { get; }

        public abstract bool GroupBySummary { get; }

        public abstract string Hyperlink { get; }

        public abstract string HyperlinkAddress { get; }

        public abstract string HyperlinkHREF { get; }

        public abstract string HyperlinkSubAddress { get; }

        public abstract string ID { get; }

        public abstract bool IgnoreResourceCalendar { get; }

        public abstract DateTime LateFinish { get; }

        public abstract DateTime LateStart { get; }

        public abstract bool LevelIndividualAssignments { get; }

        public abstract bool LevelingCanSplit { get; }

        public abstract double LevelingDelay { get; }

        public abstract bool LinkedFields { get; }

        public abstract bool Marked { get; }

        public abstract bool Milestone { get; }

        public abstract string Name { get; }

        public abstract string Notes { get; }

        /// <summary>
        /// Number1 to Number20 are plain doubles, so a value missing from the source cannot be told
        /// apart from one of zero unless the implementation defines its own marker.
        /// </summary>
        public abstract double Number1 { get; }

        public abstract double Number2 { get; }

        public abstract double Number3 { get; }

        public abstract double Number4 { get; }

        public abstract double Number5 { get; }

        public abstract double Number6 { get; }

        public abstract double Number7 { get; }

        public abstract double Number8 { get; }

        public abstract double Number9 { get; }

        public abstract double Number10 { get; }

        public abstract double Number11 { get; }

        public abstract double Number12 { get; }

        public abstract double Number13 { get; }

        public abstract double Number14 { get; }

        public abstract double Number15 { get; }

        public abstract double Number16 { get; }

        public abstract double Number17 { get; }

        public abstract double Number18 { get; }

        public abstract double Number19 { get; }

        public abstract double Number20 { get; }

        /// <summary>
        /// Settable from outside, so the task tree can be built after conversion. XmlIgnore keeps
        /// it out of XML, so a deserialised task comes back with whatever list the subclass
        /// constructor gives it, possibly null.
        /// </summary>
        [XmlIgnore]
        public abstract List<IBelrovelTask> OutlineChildren { get; set; }
        
        /// <summary>
        /// OutlineLevel is read-only and separate from OutlineChildren. Assigning children does not
        /// change any task's level, so the two can disagree unless the caller keeps them
        /// consistent.
        /// </summary>
        public abstract int OutlineLevel { get; }

        public abstract string OutlineCode1 { get; }

        public abstract string OutlineCode2 { get; }

        public abstract string OutlineCode3 { get; }

        public abstract string OutlineCode4 { get; }

        public abstract string OutlineCode5 { get; }

        public abstract string OutlineCode6 { get; }

        public abstract string OutlineCode7 { get; }

        public abstract string OutlineCode8 { get; }

        public abstract string OutlineCode9 { get; }

        public abstract string OutlineCode10 { get; }

        public abstract string OutlineNumber { get; }

        public abstract bool Overallocated { get; }

        public abstract double OvertimeCost { get; }

        public abstract double OvertimeWork { get; }

        public abstract double PercentComplete { get; }

        public abstract double PercentWorkComplete { get; }

        /// <summary>
        /// Links are exposed as strings, not as references to other IBelrovelTask objects.
        /// Resolving them to tasks needs parsing that this class does not do.
        /// </summary>
        public abstract string Predecessors { get; }

        public abstract DateTime PreleveledFinish { get; }

        public abstract DateTime PreleveledStart { get; }

        public abstract int Priority { get; }

        public abstract string Project { get; }

        public abstract bool Recurring { get; }

        public abstract double RegularWork { get; }

        public abstract double RemainingCost { get; }

        public abstract double RemainingDuration { get; }

        public abstract double RemainingOvertimeCost { get; }

        public abstract double RemainingOvertimeWork { get; }

        public abstract double RemainingWork { get; }

        public abstract string ResourceGroup { get; }

        public abstract string ResourceInitials { get; }

        /// <summary>
        /// ResourceNames, ResourceInitials and ResourceGroup are text, while Resources below is a
        /// typed list. Nothing here keeps the text and the list in agreement.
        /// </summary>
        public abstract string ResourceNames { get; }

        /// <summary>
        /// XmlSerializer would write a public get-only List property as a collection even without a
        /// setter. XmlIgnore stops that, so resources never travel with the XML form.
        /// </summary>
        [XmlIgnore]
        public abstract List<IResource> Resources { get; }

        public abstract bool ResponsePending { get; }

        public abstract DateTime Resume { get; }

        public abstract bool Rollup { get; }

        public abstract DateTime Start { get; }

        public abstract DateTime Start1 { get; }

        public abstract DateTime Start2 { get; }

        public abstract DateTime Start3 { get; }

        public abstract DateTime Start4 { get; }

        public abstract DateTime Start5 { get; }

        public abstract DateTime Start6 { get; }

        public abstract DateTime Start7 { get; }

        public abstract DateTime Start8 { get; }

        public abstract DateTime Start9 { get; }

        public abstract DateTime Start10 { get; }

        public abstract double StartSlack { get; }

        public abstract double StartVariance { get; }

        public abstract DateTime Stop { get; }

        public abstract string Subproject { get; }

        public abstract bool SubprojectReadOnly { get; }

        public abstract string Successors { get; }

        public abstract bool Summary { get; }

        public abstract double SV { get; }

        public abstract bool TeamStatusPending { get; }

        /// <summary>
        /// Text1 to Text30 are the largest numbered group. Like the other custom slots they are
        /// read-only, so values cannot be edited through this type once converted.
        /// </summary>
        public abstract string Text1 { get; }

        public abstract string Text2 { get; }

        public abstract string Text3 { get; }

        public abstract string Text4 { get; }

        public abstract string Text5 { get; }

        public abstract string Text6 { get; }

        public abstract string Text7 { get; }

        public abstract string Text8 { get; }

        public abstract string Text9 { get; }

        public abstract string Text10 { get; }

        public abstract string Text11 { get; }

        public abstract string Text12 { get; }

        public abstract string Text13 { get; }

        public abstract string Text14 { get; }

        public abstract string Text15 { get; }

        public abstract string Text16 { get; }

        public abstract string Text17 { get; }

        public abstract string Text18 { get; }

        public abstract string Text19 { get; }

        public abstract string Text20 { get; }

        public abstract string Text21 { get; }

        public abstract string Text22 { get; }

        public abstract string Text23 { get; }

        public abstract string Text24 { get; }

        public abstract string Text25 { get; }

        public abstract string Text26 { get; }

        public abstract string Text27 { get; }

        public abstract string Text28 { get; }

        public abstract string Text29 { get; }

        public abstract string Text30 { get; }

        public abstract double TotalSlack { get; }

        /// <summary>
        /// One of the few settable members, which lets a caller assign identity after conversion.
        /// Being public read/write, it is written by XmlSerializer.
        /// </summary>
        public abstract string UniqueID { get; set; }

        /// <summary>
        /// Also settable and serialised to XML. Convert receives a qualifier too, but whether the
        /// override stores it here is its own choice.
        /// </summary>
        public abstract string UniqueQualifier { get; set; }

        /// <summary>
        /// The predecessor and successor lists exist in three string forms: plain, UniqueID-based
        /// and WBS-based. Each is a separate abstract getter, so an implementation can fill one
        /// form and leave the others empty.
        /// </summary>
        public abstract string UniqueIDPredecessors { get; }

        public abstract string UniqueIDSuccessors { get; }

        public abstract bool UpdateNeeded { get; }

        public abstract string VAC { get; }

        public abstract string WBS { get; }

        public abstract string WBSPredecessors { get; }

        public abstract string WBSSuccessors { get; }

        public abstract double Work { get; }

        public abstract double WorkVariance { get; }

        /// <summary>
        /// A plain string with no enum or check here. Its value is whatever the subclass returns,
        /// and callers branching on it must match that text exactly.
        /// </summary>
        public abstract string TaskProvider { get; }

        /// <summary>
        /// The only concrete member, an auto-property holding DateTime.MinValue until assigned. It
        /// has a public setter, so it is serialised to XML and can be set independently of any
        /// conversion.
        /// </summary>
        public DateTime StatusDate { get; set; }
    }

}
