// Stand-in for the Microsoft Project interop (Microsoft.Office.Interop.MSProject): Task, Resource and their values.
// A task or resource keeps the raw text of its MSPDI element's children; each property is a one-line getter through a
// typed helper. File format and units: see the top of MSProject.cs.
//   Text    string, "" when absent              Date     boxed DateTime, or "NA" when absent
//   Minutes boxed Int32 minutes, 0 when absent  Number   boxed double, 0 when absent (Real: the same, unboxed)
//   Flag    boxed bool (1/true), false          Integer  boxed int, 0 when absent
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.MSProject
{
    public interface Task
    {
        int UniqueID { get; }
        int ID { get; }
        string Project { get; }
        string Subproject { get; }
        string Predecessors { get; }
        string Successors { get; }
        string UniqueIDPredecessors { get; }
        string UniqueIDSuccessors { get; }
        string WBSPredecessors { get; }
        string WBSSuccessors { get; }
        TaskDependencies TaskDependencies { get; }
        Tasks OutlineChildren { get; }
        object Marked { get; set; }
        object BaselineDurationEstimated { get; }
        string ResourceGroup { get; }
        string ResourceInitials { get; }
        string ResourceNames { get; }
        Resources Resources { get; }
        object ACWP { get; }
        object ActualDuration { get; }
        object ActualFinish { get; }
        object ActualOvertimeCost { get; }
        object ActualOvertimeWork { get; }
        object ActualStart { get; }
        object ActualWork { get; }
        object BaselineCost { get; }
        object BaselineDuration { get; }
        object BaselineFinish { get; }
        object BaselineStart { get; }
        object BaselineWork { get; }
        object BCWP { get; }
        object BCWS { get; }
        object Confirmed { get; }
        object ConstraintDate { get; }
        object ConstraintType { get; }
        string Contact { get; }
        object Cost { get; }
        object CostVariance { get; }
        object Created { get; }
        object Critical { get; }
        string CV { get; }
        string Deadline { get; }
        object Duration { get; }
        object DurationVariance { get; }
        object EarlyFinish { get; }
        object EarlyStart { get; }
        object EffortDriven { get; }
        object Estimated { get; }
        object ExternalTask { get; }
        object Finish { get; }
        object FinishSlack { get; }
        object FinishVariance { get; }
        object FixedCost { get; }
        object FixedCostAccrual { get; }
        object FreeSlack { get; }
        object GroupBySummary { get; }
        string Hyperlink { get; }
        string HyperlinkAddress { get; }
        string HyperlinkHREF { get; }
        string HyperlinkSubAddress { get; }
        object IgnoreResourceCalendar { get; }
        object LateFinish { get; }
        object LateStart { get; }
        object LevelIndividualAssignments { get; }
        object LevelingCanSplit { get; }
        object LevelingDelay { get; }
        object LinkedFields { get; }
        object Milestone { get; }
        string Name { get; }
        string Notes { get; }
        object OutlineLevel { get; }
        string OutlineNumber { get; }
        object Overallocated { get; }
        object OvertimeCost { get; }
        object OvertimeWork { get; }
        object PercentComplete { get; }
        object PercentWorkComplete { get; }
        object PreleveledFinish { get; }
        object PreleveledStart { get; }
        object Priority { get; }
        object Recurring { get; }
        object RegularWork { get; }
        object RemainingCost { get; }
        object RemainingDuration { get; }
        object RemainingOvertimeCost { get; }
        object RemainingOvertimeWork { get; }
        object RemainingWork { get; }
        object ResponsePending { get; }
        object Resume { get; }
        object Rollup { get; }
        object Start { get; }
        object StartSlack { get; }
        object StartVariance { get; }
        object Stop { get; }
        object SubprojectReadOnly { get; }
        object Summary { get; }
        object SV { get; }
        object TeamStatusPending { get; }
        object TotalSlack { get; }
        object UpdateNeeded { get; }
        string VAC { get; }
        string WBS { get; }
        object Work { get; }
        object WorkVariance { get; }
        object Cost1 { get; } object Cost2 { get; } object Cost3 { get; } object Cost4 { get; } object Cost5 { get; }
        object Cost6 { get; } object Cost7 { get; } object Cost8 { get; } object Cost9 { get; } object Cost10 { get; }
        object Date1 { get; } object Date2 { get; } object Date3 { get; } object Date4 { get; } object Date5 { get; }
        object Date6 { get; } object Date7 { get; } object Date8 { get; } object Date9 { get; } object Date10 { get; }
        object Duration1 { get; } object Duration2 { get; } object Duration3 { get; } object Duration4 { get; } object Duration5 { get; }
        object Duration6 { get; } object Duration7 { get; } object Duration8 { get; } object Duration9 { get; } object Duration10 { get; }
        object DurationEstimated1 { get; } object DurationEstimated2 { get; } object DurationEstimated3 { get; } object DurationEstimated4 { get; } object DurationEstimated5 { get; }
        object DurationEstimated6 { get; } object DurationEstimated7 { get; } object DurationEstimated8 { get; } object DurationEstimated9 { get; } object DurationEstimated10 { get; }
        object Finish1 { get; } object Finish2 { get; } object Finish3 { get; } object Finish4 { get; } object Finish5 { get; }
        object Finish6 { get; } object Finish7 { get; } object Finish8 { get; } object Finish9 { get; } object Finish10 { get; }
        object Start1 { get; } object Start2 { get; } object Start3 { get; } object Start4 { get; } object Start5 { get; }
        object Start6 { get; } object Start7 { get; } object Start8 { get; } object Start9 { get; } object Start10 { get; }
        object Flag1 { get; } object Flag2 { get; } object Flag3 { get; } object Flag4 { get; } object Flag5 { get; }
        object Flag6 { get; } object Flag7 { get; } object Flag8 { get; } object Flag9 { get; } object Flag10 { get; }
        object Flag11 { get; } object Flag12 { get; } object Flag13 { get; } object Flag14 { get; } object Flag15 { get; }
        object Flag16 { get; } object Flag17 { get; } object Flag18 { get; } object Flag19 { get; } object Flag20 { get; }
        double Number1 { get; } double Number2 { get; } double Number3 { get; } double Number4 { get; } double Number5 { get; }
        double Number6 { get; } double Number7 { get; } double Number8 { get; } double Number9 { get; } double Number10 { get; }
        double Number11 { get; } double Number12 { get; } double Number13 { get; } double Number14 { get; } double Number15 { get; }
        double Number16 { get; } double Number17 { get; } double Number18 { get; } double Number19 { get; } double Number20 { get; }
        string OutlineCode1 { get; } string OutlineCode2 { get; } string OutlineCode3 { get; } string OutlineCode4 { get; } string OutlineCode5 { get; }
        string OutlineCode6 { get; } string OutlineCode7 { get; } string OutlineCode8 { get; } string OutlineCode9 { get; } string OutlineCode10 { get; }
        string Text1 { get; } string Text2 { get; } string Text3 { get; } string Text4 { get; } string Text5 { get; }
        string Text6 { get; } string Text7 { get; } string Text8 { get; } string Text9 { get; } string Text10 { get; }
        string Text11 { get; } string Text12 { get; } string Text13 { get; } string Text14 { get; } string Text15 { get; }
        string Text16 { get; } string Text17 { get; } string Text18 { get; } string Text19 { get; } string Text20 { get; }
        string Text21 { get; } string Text22 { get; } string Text23 { get; } string Text24 { get; } string Text25 { get; }
        string Text26 { get; } string Text27 { get; } string Text28 { get; } string Text29 { get; } string Text30 { get; }
    }

    /// <summary>
    /// Only Count and enumeration are declared on this collection; the interop Resources collection
    /// also has an indexed Item and an Add method.
    /// </summary>
    public interface Resources : IEnumerable
    {
        int Count { get; }
    }

    public interface PayRate
    {
        object StandardRate { get; }
        object OvertimeRate { get; }
        object CostPerUse { get; }
        object EffectiveDate { get; }
    }

    public interface Resource
    {
        /// <summary>The rows of cost rate table A (&lt;Rates&gt;&lt;Rate&gt; with RateTable 0), as PayRate items.</summary>
        IEnumerable PayRates { get; }
        string UniqueID { get; }
        object AccrueAt { get; }
        object ActualCost { get; }
        object ActualOvertimeCost { get; }
        object ActualOvertimeWork { get; }
        object ActualWork { get; }
        object ACWP { get; }
        object AvailableFrom { get; }
        object AvailableTo { get; }
        object BaselineCost { get; }
        object BaselineWork { get; }
        object BCWP { get; }
        object BCWS { get; }
        object CanLevel { get; }
        string Code { get; }
        object Confirmed { get; }
        object Cost { get; }
        object CostPerUse { get; }
        object CostVariance { get; }
        object CV { get; }
        string EMailAddress { get; }
        string Group { get; }
        object GroupBySummary { get; }
        string Hyperlink { get; }
        string HyperlinkAddress { get; }
        string HyperlinkHREF { get; }
        string HyperlinkSubAddress { get; }
        string Initials { get; }
        string MaterialLabel { get; }
        object MaxUnits { get; }
        string Name { get; }
        string Notes { get; }
        object Overallocated { get; }
        object OvertimeCost { get; }
        object OvertimeRate { get; }
        object OvertimeWork { get; }
        object PeakUnits { get; }
        object PercentWorkComplete { get; }
        object RegularWork { get; }
        object RemainingCost { get; }
        object RemainingOvertimeCost { get; }
        object RemainingOvertimeWork { get; }
        object RemainingWork { get; }
        object ResponsePending { get; }
        object StandardRate { get; }
        string SV { get; }
        object TeamStatusPending { get; }
        object UpdateNeeded { get; }
        string VAC { get; }
        object Work { get; }
        object WorkVariance { get; }
        object Cost1 { get; } object Cost2 { get; } object Cost3 { get; } object Cost4 { get; } object Cost5 { get; }
        object Cost6 { get; } object Cost7 { get; } object Cost8 { get; } object Cost9 { get; } object Cost10 { get; }
        object Date1 { get; } object Date2 { get; } object Date3 { get; } object Date4 { get; } object Date5 { get; }
        object Date6 { get; } object Date7 { get; } object Date8 { get; } object Date9 { get; } object Date10 { get; }
        object Duration1 { get; } object Duration2 { get; } object Duration3 { get; } object Duration4 { get; } object Duration5 { get; }
        object Duration6 { get; } object Duration7 { get; } object Duration8 { get; } object Duration9 { get; } object Duration10 { get; }
        object Finish1 { get; } object Finish2 { get; } object Finish3 { get; } object Finish4 { get; } object Finish5 { get; }
        object Finish6 { get; } object Finish7 { get; } object Finish8 { get; } object Finish9 { get; } object Finish10 { get; }
        object Start1 { get; } object Start2 { get; } object Start3 { get; } object Start4 { get; } object Start5 { get; }
        object Start6 { get; } object Start7 { get; } object Start8 { get; } object Start9 { get; } object Start10 { get; }
        object Flag1 { get; } object Flag2 { get; } object Flag3 { get; } object Flag4 { get; } object Flag5 { get; }
        object Flag6 { get; } object Flag7 { get; } object Flag8 { get; } object Flag9 { get; } object Flag10 { get; }
        object Flag11 { get; } object Flag12 { get; } object Flag13 { get; } object Flag14 { get; } object Flag15 { get; }
        object Flag16 { get; } object Flag17 { get; } object Flag18 { get; } object Flag19 { get; } object Flag20 { get; }
        object Number1 { get; } object Number2 { get; } object Number3 { get; } object Number4 { get; } object Number5 { get; }
        object Number6 { get; } object Number7 { get; } object Number8 { get; } object Number9 { get; } object Number10 { get; }
        object Number11 { get; } object Number12 { get; } object Number13 { get; } object Number14 { get; } object Number15 { get; }
        object Number16 { get; } object Number17 { get; } object Number18 { get; } object Number19 { get; } object Number20 { get; }
        string OutlineCode1 { get; } string OutlineCode2 { get; } string OutlineCode3 { get; } string OutlineCode4 { get; } string OutlineCode5 { get; }
        string OutlineCode6 { get; } string OutlineCode7 { get; } string OutlineCode8 { get; } string OutlineCode9 { get; } string OutlineCode10 { get; }
        string Text1 { get; } string Text2 { get; } string Text3 { get; } string Text4 { get; } string Text5 { get; }
        string Text6 { get; } string Text7 { get; } string Text8 { get; } string Text9 { get; } string Text10 { get; }
        string Text11 { get; } string Text12 { get; } string Text13 { get; } string Text14 { get; } string Text15 { get; }
        string Text16 { get; } string Text17 { get; } string Text18 { get; } string Text19 { get; } string Text20 { get; }
        string Text21 { get; } string Text22 { get; } string Text23 { get; } string Text24 { get; } string Text25 { get; }
        string Text26 { get; } string Text27 { get; } string Text28 { get; } string Text29 { get; } string Text30 { get; }
    }

    /// <summary>VARIANT arguments and values: omitted arguments, flags, text, durations.</summary>
    internal static class Variant
    {
        internal static bool IsMissing(object value)
        {
            return value == null || value is System.Reflection.Missing;
        }

        internal static string ToText(object value)
        {
            return IsMissing(value) ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>1, -1, "1", "-1", "Yes", "True" and true are true; 0, "0", "No", "False", "", false and an omitted argument are false.</summary>
        internal static bool ToFlag(object value)
        {
            if (IsMissing(value))
            {
                return false;
            }
            if (value is bool)
            {
                return (bool)value;
            }
            string text = value as string;
            if (text == null)
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
            }
            switch (text.Trim().ToLowerInvariant())
            {
                case "1":
                case "-1":
                case "yes":
                case "true":
                    return true;
                case "0":
                case "no":
                case "false":
                case "":
                    return false;
                default:
                    throw new FormatException("\"" + text + "\" is not a flag value.");
            }
        }

        /// <summary>Minutes from an ISO duration ("PT8H0M0S", "-PT1H30M0S", a day is 480 minutes) or from tenths of minutes ("4800").</summary>
        internal static int ParseMinutes(string text)
        {
            string s = text.Trim();
            bool negative = s.StartsWith("-");
            s = s.TrimStart('-');
            double minutes = 0;
            if (!s.StartsWith("P"))
            {
                minutes = double.Parse(s, CultureInfo.InvariantCulture) / 10;
            }
            else
            {
                string number = "";
                foreach (char c in s.Substring(1))
                {
                    if (char.IsDigit(c) || c == '.')
                    {
                        number += c;
                    }
                    else if (c != 'T')
                    {
                        double value = double.Parse(number, CultureInfo.InvariantCulture);
                        number = "";
                        // A day is fixed at 480 minutes here, whatever hours-per-day the project
                        // sets; Microsoft Project converts days to minutes with the project's own
                        // minutes-per-day setting, which is 480 only by default.
                        minutes += c == 'D' ? value * 480 : c == 'H' ? value * 60 : c == 'M' ? value : c == 'S' ? value / 60 : 0;
                    }
                }
            }
            return (int)Math.Round(negative ? -minutes : minutes);
        }
    }

    /// <summary>The raw text values of one MSPDI element and the typed helpers that read them.</summary>
    internal class FieldValues
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        /// <summary>Keeps every childless child element; custom fields by their FieldName; baseline 0 as "Baseline" + element name.</summary>
        internal void Read(XElement element, Dictionary<string, string> fieldNames)
        {
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                string fieldName;
                if (name == "ExtendedAttribute")
                {
                    if (fieldNames.TryGetValue(MspProject.Value(child, "FieldID"), out fieldName))
                    {
                        this.Values[fieldName] = MspProject.Value(child, "Value");
                    }
                }
                else if (name == "Baseline")
                {
                    if (MspProject.Value(child, "Number") == "0")
                    {
                        this.Read(child, "Baseline");
                    }
                }
                else if (!child.HasElements)
                {
                    this.Values[name] = child.Value;
                }
            }
        }

        internal void Read(XElement element, string prefix)
        {
            foreach (XElement child in element.Elements())
            {
                this.Values[prefix + child.Name.LocalName] = child.Value;
            }
        }

        internal string Text([CallerMemberName] string name = null)
        {
            string value;
            return this.Values.TryGetValue(name, out value) ? value : "";
        }

        internal object Date([CallerMemberName] string name = null)
        {
            string value = this.Text(name).Trim();
            return value == "" ? (object)"NA" : DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        internal object Minutes([CallerMemberName] string name = null)
        {
            string value = this.Text(name).Trim();
            return value == "" ? 0 : Variant.ParseMinutes(value);
        }

        internal double Real([CallerMemberName] string name = null)
        {
            string value = this.Text(name).Trim();
            return value == "" ? 0 : double.Parse(value, CultureInfo.InvariantCulture);
        }

        internal object Number([CallerMemberName] string name = null)
        {
            return this.Real(name);
        }

        internal object Flag([CallerMemberName] string name = null)
        {
            string value = this.Text(name).Trim();
            return value == "1" || value == "-1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        internal object Integer([CallerMemberName] string name = null)
        {
            string value = this.Text(name).Trim();
            return value == "" ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    internal class MspTask : FieldValues, Task
    {
        private readonly MspProject project;
        internal readonly List<MspLink> Links = new List<MspLink>();
        internal readonly List<MspResource> AssignedResources = new List<MspResource>();
        internal MspTask Parent;

        internal MspTask(MspProject project, XElement element, Dictionary<string, string> fieldNames)
        {
            this.project = project;
            this.Read(element, fieldNames);
        }

        public int UniqueID => (int)Integer("UID");
        public int ID => (int)Integer();
        public string Project => this.project.ShortName;
        /// <summary>
        /// Subproject is always "" in this stub, even for a task that stands for an inserted
        /// project; in Microsoft Project it gives the source file name of an inserted project, and
        /// "" only for other tasks.
        /// </summary>
        public string Subproject => "";
        public string Predecessors => this.LinkText(true, t => t.ID.ToString(CultureInfo.InvariantCulture));
        public string Successors => this.LinkText(false, t => t.ID.ToString(CultureInfo.InvariantCulture));
        public string UniqueIDPredecessors => this.LinkText(true, t => t.UniqueID.ToString(CultureInfo.InvariantCulture));
        public string UniqueIDSuccessors => this.LinkText(false, t => t.UniqueID.ToString(CultureInfo.InvariantCulture));
        public string WBSPredecessors => this.LinkText(true, t => t.WBS);
        public string WBSSuccessors => this.LinkText(false, t => t.WBS);
        public TaskDependencies TaskDependencies => new ItemList(this.Links.Where(l => l.Successor == this).Concat(this.Links.Where(l => l.Predecessor == this)).ToList());
        public object BaselineDurationEstimated => Flag("BaselineEstimatedDuration");
        public string ResourceGroup => string.Join(",", this.AssignedResources.Select(r => r.Group));
        public string ResourceInitials => string.Join(",", this.AssignedResources.Select(r => r.Initials));
        public string ResourceNames => string.Join(",", this.AssignedResources.Select(r => r.Name));
        public Resources Resources => new ItemList(this.AssignedResources);
        public Tasks OutlineChildren => new ItemList(this.project.Tasks.Cast<MspTask>().Where(t => t.Parent == this).ToList());

        public object Marked
        {
            get { return this.Flag(); }
            set { this.Values["Marked"] = Variant.ToFlag(value) ? "1" : "0"; }
        }

        public object ACWP => Number();
        public object ActualDuration => Minutes();
        public object ActualFinish => Date();
        public object ActualOvertimeCost => Number();
        public object ActualOvertimeWork => Minutes();
        public object ActualStart => Date();
        public object ActualWork => Minutes();
        public object BaselineCost => Number();
        public object BaselineDuration => Minutes();
        public object BaselineFinish => Date();
        public object BaselineStart => Date();
        public object BaselineWork => Minutes();
        public object BCWP => Number();
        public object BCWS => Number();
        public object Confirmed => Flag();
        public object ConstraintDate => Date();
        public object ConstraintType => Integer();
        public string Contact => Text();
        public object Cost => Number();
        public object CostVariance => Number();
        public object Created => Date();
        public object Critical => Flag();
        public string CV => Text();
        /// <summary>
        /// Deadline is the raw element text here, so a task with no deadline gives "" and a set one
        /// gives the date as a string; in Microsoft Project an unset deadline reads "NA" and a set
        /// one comes back as a date.
        /// </summary>
        public string Deadline => Text();
        public object Duration => Minutes();
        public object DurationVariance => Minutes();
        public object EarlyFinish => Date();
        public object EarlyStart => Date();
        public object EffortDriven => Flag();
        public object Estimated => Flag();
        public object ExternalTask => Flag();
        public object Finish => Date();
        public object FinishSlack => Minutes();
        public object FinishVariance => Minutes();
        public object FixedCost => Number();
        public object FixedCostAccrual => Integer();
        public object FreeSlack => Minutes();
        public object GroupBySummary => Flag();
        public string Hyperlink => Text();
        public string HyperlinkAddress => Text();
        public string HyperlinkHREF => Text();
        public string HyperlinkSubAddress => Text();
        public object IgnoreResourceCalendar => Flag();
        public object LateFinish => Date();
        public object LateStart => Date();
        public object LevelIndividualAssignments => Flag();
        public object LevelingCanSplit => Flag();
        public object LevelingDelay => Minutes();
        public object LinkedFields => Flag();
        public object Milestone => Flag();
        public string Name => Text();
        public string Notes => Text();
        public object OutlineLevel => Integer();
        public string OutlineNumber => Text();
        public object Overallocated => Flag();
        public object OvertimeCost => Number();
        public object OvertimeWork => Minutes();
        public object PercentComplete => Number();
        public object PercentWorkComplete => Number();
        public object PreleveledFinish => Date();
        public object PreleveledStart => Date();
        public object Priority => Integer();
        public object Recurring => Flag();
        public object RegularWork => Minutes();
        public object RemainingCost => Number();
        public object RemainingDuration => Minutes();
        public object RemainingOvertimeCost => Number();
        public object RemainingOvertimeWork => Minutes();
        public object RemainingWork => Minutes();
        public object ResponsePending => Flag();
        public object Resume => Date();
        public object Rollup => Flag();
        public object Start => Date();
        public object StartSlack => Minutes();
        public object StartVariance => Minutes();
        public object Stop => Date();
        public object SubprojectReadOnly => Flag();
        public object Summary => Flag();
        public object SV => Number();
        public object TeamStatusPending => Flag();
        public object TotalSlack => Minutes();
        public object UpdateNeeded => Flag();
        public string VAC => Text();
        public string WBS => Text();
        public object Work => Minutes();
        public object WorkVariance => Minutes();
        public object Cost1 => Number(); public object Cost2 => Number(); public object Cost3 => Number(); public object Cost4 => Number(); public object Cost5 => Number();
        public object Cost6 => Number(); public object Cost7 => Number(); public object Cost8 => Number(); public object Cost9 => Number(); public object Cost10 => Number();
        public object Date1 => Date(); public object Date2 => Date(); public object Date3 => Date(); public object Date4 => Date(); public object Date5 => Date();
        public object Date6 => Date(); public object Date7 => Date(); public object Date8 => Date(); public object Date9 => Date(); public object Date10 => Date();
        public object Duration1 => Minutes(); public object Duration2 => Minutes(); public object Duration3 => Minutes(); public object Duration4 => Minutes(); public object Duration5 => Minutes();
        public object Duration6 => Minutes(); public object Duration7 => Minutes(); public object Duration8 => Minutes(); public object Duration9 => Minutes(); public object Duration10 => Minutes();
        public object DurationEstimated1 => Flag(); public object DurationEstimated2 => Flag(); public object DurationEstimated3 => Flag(); public object DurationEstimated4 => Flag(); public object DurationEstimated5 => Flag();
        public object DurationEstimated6 => Flag(); public object DurationEstimated7 => Flag(); public object DurationEstimated8 => Flag(); public object DurationEstimated9 => Flag(); public object DurationEstimated10 => Flag();
        public object Finish1 => Date(); public object Finish2 => Date(); public object Finish3 => Date(); public object Finish4 => Date(); public object Finish5 => Date();
        public object Finish6 => Date(); public object Finish7 => Date(); public object Finish8 => Date(); public object Finish9 => Date(); public object Finish10 => Date();
        public object Start1 => Date(); public object Start2 => Date(); public object Start3 => Date(); public object Start4 => Date(); public object Start5 => Date();
        public object Start6 => Date(); public object Start7 => Date(); public object Start8 => Date(); public object Start9 => Date(); public object Start10 => Date();
        public object Flag1 => Flag(); public object Flag2 => Flag(); public object Flag3 => Flag(); public object Flag4 => Flag(); public object Flag5 => Flag();
        public object Flag6 => Flag(); public object Flag7 => Flag(); public object Flag8 => Flag(); public object Flag9 => Flag(); public object Flag10 => Flag();
        public object Flag11 => Flag(); public object Flag12 => Flag(); public object Flag13 => Flag(); public object Flag14 => Flag(); public object Flag15 => Flag();
        public object Flag16 => Flag(); public object Flag17 => Flag(); public object Flag18 => Flag(); public object Flag19 => Flag(); public object Flag20 => Flag();
        public double Number1 => Real(); public double Number2 => Real(); public double Number3 => Real(); public double Number4 => Real(); public double Number5 => Real();
        public double Number6 => Real(); public double Number7 => Real(); public double Number8 => Real(); public double Number9 => Real(); public double Number10 => Real();
        public double Number11 => Real(); public double Number12 => Real(); public double Number13 => Real(); public double Number14 => Real(); public double Number15 => Real();
        public double Number16 => Real(); public double Number17 => Real(); public double Number18 => Real(); public double Number19 => Real(); public double Number20 => Real();
        public string OutlineCode1 => Text(); public string OutlineCode2 => Text(); public string OutlineCode3 => Text(); public string OutlineCode4 => Text(); public string OutlineCode5 => Text();
        public string OutlineCode6 => Text(); public string OutlineCode7 => Text(); public string OutlineCode8 => Text(); public string OutlineCode9 => Text(); public string OutlineCode10 => Text();
        public string Text1 => Text(); public string Text2 => Text(); public string Text3 => Text(); public string Text4 => Text(); public string Text5 => Text();
        public string Text6 => Text(); public string Text7 => Text(); public string Text8 => Text(); public string Text9 => Text(); public string Text10 => Text();
        public string Text11 => Text(); public string Text12 => Text(); public string Text13 => Text(); public string Text14 => Text(); public string Text15 => Text();
        public string Text16 => Text(); public string Text17 => Text(); public string Text18 => Text(); public string Text19 => Text(); public string Text20 => Text();
        public string Text21 => Text(); public string Text22 => Text(); public string Text23 => Text(); public string Text24 => Text(); public string Text25 => Text();
        public string Text26 => Text(); public string Text27 => Text(); public string Text28 => Text(); public string Text29 => Text(); public string Text30 => Text();

        /// <summary>The link string of the links where this task is the successor (predecessors) or the predecessor (successors).</summary>
        private string LinkText(bool predecessors, Func<MspTask, string> key)
        {
            return string.Join(",", this.Links
                .Where(l => (predecessors ? l.Successor : l.Predecessor) == this)
                .Select(l => l.Format(key(predecessors ? l.Predecessor : l.Successor))));
        }
    }

    internal class MspResource : FieldValues, Resource
    {
        private readonly List<PayRate> payRates = new List<PayRate>();

        internal MspResource(XElement element, Dictionary<string, string> fieldNames)
        {
            this.Read(element, fieldNames);
            XElement period = MspProject.Children(MspProject.Child(element, "AvailabilityPeriods"), "AvailabilityPeriod").FirstOrDefault();
            if (period != null)
            {
                this.Read(period, "");
            }
            foreach (XElement rate in MspProject.Children(MspProject.Child(element, "Rates"), "Rate"))
            {
                MspPayRate row = new MspPayRate();
                row.Read(rate, "");
                if (row.Text("RateTable").Trim() == "" || row.Text("RateTable").Trim() == "0")
                {
                    this.payRates.Add(row);
                }
            }
        }

        public IEnumerable PayRates => this.payRates;
        public string UniqueID => Text("UID");
        public object AccrueAt => Integer();
        public object ActualCost => Number();
        public object ActualOvertimeCost => Number();
        public object ActualOvertimeWork => Minutes();
        public object ActualWork => Minutes();
        public object ACWP => Number();
        public object AvailableFrom => Date();
        public object AvailableTo => Date();
        public object BaselineCost => Number();
        public object BaselineWork => Minutes();
        public object BCWP => Number();
        public object BCWS => Number();
        public object CanLevel => Flag();
        public string Code => Text();
        public object Confirmed => Flag();
        public object Cost => Number();
        public object CostPerUse => Number();
        public object CostVariance => Number();
        public object CV => Number();
        public string EMailAddress => Text();
        public string Group => Text();
        public object GroupBySummary => Flag();
        public string Hyperlink => Text();
        public string HyperlinkAddress => Text();
        public string HyperlinkHREF => Text();
        public string HyperlinkSubAddress => Text();
        public string Initials => Text();
        public string MaterialLabel => Text();
        public object MaxUnits => Number();
        public string Name => Text();
        public string Notes => Text();
        public object Overallocated => Flag();
        public object OvertimeCost => Number();
        public object OvertimeRate => Number();
        public object OvertimeWork => Minutes();
        public object PeakUnits => Number();
        public object PercentWorkComplete => Number();
        public object RegularWork => Minutes();
        public object RemainingCost => Number();
        public object RemainingOvertimeCost => Number();
        public object RemainingOvertimeWork => Minutes();
        public object RemainingWork => Minutes();
        public object ResponsePending => Flag();
        public object StandardRate => Number();
        public string SV => Text();
        public object TeamStatusPending => Flag();
        public object UpdateNeeded => Flag();
        public string VAC => Text();
        public object Work => Minutes();
        public object WorkVariance => Minutes();
        public object Cost1 => Number(); public object Cost2 => Number(); public object Cost3 => Number(); public object Cost4 => Number(); public object Cost5 => Number();
        public object Cost6 => Number(); public object Cost7 => Number(); public object Cost8 => Number(); public object Cost9 => Number(); public object Cost10 => Number();
        public object Date1 => Date(); public object Date2 => Date(); public object Date3 => Date(); public object Date4 => Date(); public object Date5 => Date();
        public object Date6 => Date(); public object Date7 => Date(); public object Date8 => Date(); public object Date9 => Date(); public object Date10 => Date();
        public object Duration1 => Minutes(); public object Duration2 => Minutes(); public object Duration3 => Minutes(); public object Duration4 => Minutes(); public object Duration5 => Minutes();
        public object Duration6 => Minutes(); public object Duration7 => Minutes(); public object Duration8 => Minutes(); public object Duration9 => Minutes(); public object Duration10 => Minutes();
        public object Finish1 => Date(); public object Finish2 => Date(); public object Finish3 => Date(); public object Finish4 => Date(); public object Finish5 => Date();
        public object Finish6 => Date(); public object Finish7 => Date(); public object Finish8 => Date(); public object Finish9 => Date(); public object Finish10 => Date();
        public object Start1 => Date(); public object Start2 => Date(); public object Start3 => Date(); public object Start4 => Date(); public object Start5 => Date();
        public object Start6 => Date(); public object Start7 => Date(); public object Start8 => Date(); public object Start9 => Date(); public object Start10 => Date();
        public object Flag1 => Flag(); public object Flag2 => Flag(); public object Flag3 => Flag(); public object Flag4 => Flag(); public object Flag5 => Flag();
        public object Flag6 => Flag(); public object Flag7 => Flag(); public object Flag8 => Flag(); public object Flag9 => Flag(); public object Flag10 => Flag();
        public object Flag11 => Flag(); public object Flag12 => Flag(); public object Flag13 => Flag(); public object Flag14 => Flag(); public object Flag15 => Flag();
        public object Flag16 => Flag(); public object Flag17 => Flag(); public object Flag18 => Flag(); public object Flag19 => Flag(); public object Flag20 => Flag();
        public object Number1 => Number(); public object Number2 => Number(); public object Number3 => Number(); public object Number4 => Number(); public object Number5 => Number();
        public object Number6 => Number(); public object Number7 => Number(); public object Number8 => Number(); public object Number9 => Number(); public object Number10 => Number();
        public object Number11 => Number(); public object Number12 => Number(); public object Number13 => Number(); public object Number14 => Number(); public object Number15 => Number();
        public object Number16 => Number(); public object Number17 => Number(); public object Number18 => Number(); public object Number19 => Number(); public object Number20 => Number();
        public string OutlineCode1 => Text(); public string OutlineCode2 => Text(); public string OutlineCode3 => Text(); public string OutlineCode4 => Text(); public string OutlineCode5 => Text();
        public string OutlineCode6 => Text(); public string OutlineCode7 => Text(); public string OutlineCode8 => Text(); public string OutlineCode9 => Text(); public string OutlineCode10 => Text();
        public string Text1 => Text(); public string Text2 => Text(); public string Text3 => Text(); public string Text4 => Text(); public string Text5 => Text();
        public string Text6 => Text(); public string Text7 => Text(); public string Text8 => Text(); public string Text9 => Text(); public string Text10 => Text();
        public string Text11 => Text(); public string Text12 => Text(); public string Text13 => Text(); public string Text14 => Text(); public string Text15 => Text();
        public string Text16 => Text(); public string Text17 => Text(); public string Text18 => Text(); public string Text19 => Text(); public string Text20 => Text();
        public string Text21 => Text(); public string Text22 => Text(); public string Text23 => Text(); public string Text24 => Text(); public string Text25 => Text();
        public string Text26 => Text(); public string Text27 => Text(); public string Text28 => Text(); public string Text29 => Text(); public string Text30 => Text();
    }

    internal class MspPayRate : FieldValues, PayRate
    {
        public object StandardRate => Number();
        public object OvertimeRate => Number();
        public object CostPerUse => Number();
        public object EffectiveDate => Date("RatesFrom");
    }
}
