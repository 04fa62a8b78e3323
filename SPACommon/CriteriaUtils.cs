/*
 * Checks project tasks against schedule-quality criteria and reads single task fields for
 * comparison. Each predicate looks at a few properties of one IBelrovelTask and treats
 * DateTime.MinValue as "date not set", so "ActualFinish not set" means the task has no recorded
 * finish. Duration tests go through DurationValueIn, which turns the stored minute count into
 * hours, days, months or years using an eight-hour workday. GetTaskRelationship and
 * IsFinishToStart parse the comma-separated Predecessors text to find one link's type. The two
 * GetFieldValue overloads map a CriteriaFieldType to the matching task property. Every method
 * reads only its arguments, so the calls need no particular order.
 */
namespace SPACommon
{
	using System;
	using System.Windows;
	using FieldCommon;

	/// <summary>
	/// A caller creates one instance and asks its predicates about one task at a time; each
	/// predicate starts from false and returns true only when every listed condition holds.
	/// </summary>
	public class CriteriaUtils
	{
		private FieldCommon.IFieldProvider provider;

		/// <summary>
		/// Builds the folder of the running assembly from its CodeBase, ending with a backslash so
		/// a file name can be appended directly.
		/// </summary>
		private string GetSPALocation()
		{
			string cb = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
			cb = cb.Substring(8);
			// The search is for the last '/' because the separators are still URI slashes at this
			// point; cutting there removes the file name and gives "C:/Apps/SPA".
			cb = cb.Substring(0, cb.LastIndexOf('/'));
			// Swaps URI separators for Windows ones, giving "C:\Apps\SPA", before the return adds
			// the closing backslash.
			cb = cb.Replace('/', '\\');
			return cb + "\\";
		}

		/// <summary>
		/// Not summary and duration > 0
		/// </summary>
		public bool IsEffortTask(IBelrovelTask task)
		{
			// The false default is what summary tasks get, since only non-summary tasks reach the
			// duration test.
			bool result = false;

			// The summary flag is tested first, so summary tasks never have their duration
			// converted.
			if(!task.Summary)
			{
				// Duration is stored in minutes, so days = minutes / 480; a 240-minute task gives
				// 0.5 and passes, while a zero-length task gives 0 and fails.
				double daysDuration = this.DurationValueIn(DurationUnits.Days, task);

				if(daysDuration > 0) result = true;
			}
			return result;
		}

		/// <summary>
		/// Not summary and duration less than one day.
		/// </summary>
		public bool IsMilestoneTask(IBelrovelTask task)
		{
			bool result = false;
			
			if(!task.Summary)
			{
				// Uses the computed length, not task.Milestone: a 240-minute task is 0.5 days,
				// below 1, so it counts here and also as an effort task in IsEffortTask, while 480
				// minutes or more does not count.
				double daysDuration = this.DurationValueIn(DurationUnits.Days, task);

				if(daysDuration < 1 )result = true;
			}
			return result;
		}

		/// <summary>
		/// Not a milestone and ActualFinish is set.
		/// </summary>
		public bool IsCompleteTask(IBelrovelTask task)
		{
			bool result = false;
			// Summary tasks are excluded before the milestone and finish checks are made.
			if(!task.Summary)
			{
				bool milestone = task.Milestone;
				DateTime actualFinish = task.ActualFinish;
				// Any real ActualFinish, even a very early date, differs from DateTime.MinValue
				// and so makes the task complete.
				if(!milestone && (actualFinish != DateTime.MinValue)) result = true; 
			}
			return result;
		}

		/// <summary>
		/// Not a milestone and Actual Finish is not set.
		/// </summary>
		public bool IsIncompleteTask(IBelrovelTask task)
		{
			 bool result = false;

			if(!task.Summary)
			{
				bool milestone = task.Milestone;
				DateTime actualFinish = task.ActualFinish;
				// The exact complement of IsCompleteTask for non-summary, non-milestone tasks:
				// each such task satisfies exactly one of the two, and summaries and milestones
				// satisfy neither.
				if(!milestone && (actualFinish == DateTime.MinValue)) result = true; 
			}
			return result;
		}

		/// <summary>
		/// Not a milestone and ActualFinish not set and Critical = true
		/// </summary>
		public bool IsIncompleteCriticalTask(IBelrovelTask task)
		{
			bool result = false;

			// All properties are read up front, unlike IsIncompleteTask, which reads them only for
			// non-summary tasks; a summary task still gets false.
			bool milestone = task.Milestone;
			bool critical = task.Critical;
			bool summary = task.Summary;
			DateTime actualFinish = task.ActualFinish;

			// All four conditions must hold; because every property was already read above, the
			// order inside the && chain does not change the result.
			if(critical && (actualFinish == DateTime.MinValue) && !summary && !milestone) result = true; 

			return result;
		}

		/// <summary>
		/// Successors "" and ActualFinish not set.
		/// </summary>
		public bool IsMissingSuccessors(IBelrovelTask task)
		{
			bool result = false;

			bool summary = task.Summary;
			string successors = task.Successors;
			DateTime actualFinish = task.ActualFinish;

			// The comparison with "" is by value, so a Successors string holding only spaces is
			// not treated as missing; summary tasks are excluded even when unfinished.
			if(successors == "" && actualFinish == DateTime.MinValue && !summary) result = true; 

			return result;
		}

		/// <summary>
		/// Predecessors "" and ActualFinish not set.
		/// </summary>
		public bool IsMissingPredecessors(IBelrovelTask task)
		{
			bool result = false;

			bool summary = task.Summary;
			string predecessors = task.Predecessors;
			DateTime actualFinish = task.ActualFinish;

			// Same rule as IsMissingSuccessors applied to Predecessors; a finished task with no
			// predecessors is not reported.
			if(predecessors == "" && actualFinish == DateTime.MinValue && !summary) result = true; 

			return result;
		}

		/// <summary>
		/// Summary task with Successors.
		/// </summary>
		public bool IsSummaryWithSuccessors(IBelrovelTask task)
		{
			bool result = false;

			bool summary = task.Summary;
			string successors = task.Successors;

			// ActualFinish is not consulted here, unlike the missing-link checks, so finished
			// summary tasks with successors are still reported.
			if(successors != "")	
			{
				if(summary) result = true; 
			}

			return result;
		}

		/// <summary>
		/// Summary task with Predecessors.
		/// </summary>
		public bool IsSummaryWithPredecessors(IBelrovelTask task)
		{
			bool result = false;

			bool summary = task.Summary;
			string predecessors = task.Predecessors;

			// Mirrors IsSummaryWithSuccessors for the predecessor list, again without looking at
			// ActualFinish.
			if(predecessors != "")	
			{
				if(summary) result = true; 
			}

			return result;
		}

		/// <summary>
		/// Not summary and not ASAP (As Soon As Possible) and ActualFinish not set.
		/// </summary>
		public bool IsConstrainedTask(IBelrovelTask task)
		{
			bool result = false;

			bool summary = task.Summary;
			DateTime actualFinish = task.ActualFinish;
			ConstraintType type = task.ConstraintType;

			// Every ConstraintType value other than ASAP counts, but only while the task is not a
			// summary and has no recorded finish.
			if(!summary && type != ConstraintType.ASAP && actualFinish == DateTime.MinValue) result = true; 

			return result;
		}

		/// <summary>
		/// Not summary and BaselineStart or BaselineFinish not set and ActualFinish not set.
		/// </summary>
		public bool IsMissingBaselineTask(IBelrovelTask task)
		{
			bool result = false;
			
			bool summary = task.Summary;
			DateTime baselineStart = task.BaselineStart;
			DateTime baselineFinish = task.BaselineFinish;
			DateTime actualFinish = task.ActualFinish;

			if(!summary && actualFinish == DateTime.MinValue)
			{
				// One missing baseline date is enough to report the task; both BaselineStart and
				// BaselineFinish must be set for it to pass.
				if(baselineStart == DateTime.MinValue || baselineFinish == DateTime.MinValue) result = true; 
			}

			return result;
		}

		/// <summary>
		/// Not milestone and not summary and ResourceNames = "" and ActualFinish not set.
		/// </summary>
		public bool IsNoAssignedResourceTask(IBelrovelTask task)
		{
			bool result = false;

			bool milestone = task.Milestone;
			bool summary = task.Summary;
			DateTime actualFinish = task.ActualFinish;
			string resourceNames = task.ResourceNames;

			// Uses the ResourceNames text, not the Resources collection that
			// IsSummariesWithResources counts, so only an empty name list marks the task.
			if(!summary && !milestone && resourceNames == "" && actualFinish == DateTime.MinValue) result = true; 

			return result;
		}

		/// <summary>
		/// Tasks with Predecessor Types other than Finish-to-Start.
		/// </summary>
		public bool WithNonFinishToStartPredecessors(IBelrovelTask task)
		{
			bool result = false;
			string predecessors = task.Predecessors;

			// A plain substring search over the whole Predecessors text rather than the per-link
			// parsing of GetTaskRelationship; "3FS,4SS" matches on "SS", while "3,4FS" does not
			// match.
			if(predecessors.IndexOf("FF") != -1 || predecessors.IndexOf("SS") != -1 || predecessors.IndexOf("SF") != -1) result = true;

			return result;
		}

		/// <summary>
		/// ActualFinish not set and Summary tasks with resources assigned to them.
		/// </summary>
		public bool IsSummariesWithResources(IBelrovelTask task)
		{
			bool result = false;

			bool summary = task.Summary;
			DateTime actualFinish = task.ActualFinish;

			// A null Resources collection leaves the result false without Count being read.
			if(task.Resources != null)	
			{
				if(summary && (task.Resources.Count > 0) && actualFinish == DateTime.MinValue) result = true;
			}

			return result;
		}

		/// <summary>
		/// Not milestone and not summary and ActualFinish before ActualStart.
		/// </summary>
		public bool IsActualFinishBeforeStart(IBelrovelTask task)
		{
			bool result = false;

			bool summary = task.Summary;
			DateTime actualFinish = task.ActualFinish;
			bool milestone = task.Milestone;
			DateTime actualStart = task.ActualStart;

			// The unset test comes first because a MinValue ActualFinish would be earlier than any
			// start; when ActualStart is unset it is MinValue, nothing is earlier, and the result
			// is false.
			if(!summary && !milestone && actualFinish != DateTime.MinValue && actualFinish < actualStart) result = true;

			return result;
		}
		/// <summary>
		/// Not summary and WBS is not set.
		/// </summary>
		public bool IsMissingWBS(IBelrovelTask task)
		{
			bool result = false;

			bool summary = task.Summary;
			string wbs = task.WBS;
			
			// Only an exactly empty WBS string counts as missing, and summary tasks are never
			// reported.
			if(wbs == "" && !summary) result = true;

			return result;
		}

		/// <summary>
		/// PercentComplete is zero (0).
		/// </summary>
		public bool PctEqZero(IBelrovelTask task)
		{
			// If PercentComplete holds a fraction, the cast drops it, so 0.5 percent becomes 0 and
			// counts as zero here while PctGTZero reports false for it.
			int percentComplete = (int)task.PercentComplete;

			if(percentComplete == 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// PercentComplete is greater than zero (0).
		/// </summary>
		public bool PctGTZero(IBelrovelTask task)
		{
			// After the same truncation only values of 1 or more pass.
			int percentComplete = (int)task.PercentComplete;

			if(percentComplete > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// PercentComplete is less than 100 (one-hundred).
		/// </summary>
		public bool PctLT100(IBelrovelTask task)
		{
			// With truncation a fractional value such as 99.9 becomes 99 and still counts as below
			// 100.
			int percentComplete = (int)task.PercentComplete;

			if(percentComplete < 100)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Finds the link in task's Predecessors whose id equals predTask.ID and returns its type,
		/// defaulting to FinishToStart when no link matches or the matching link names no type.
		/// </summary>
		public TaskRelationship GetTaskRelationship(IBelrovelTask task, IBelrovelTask predTask)
		{
			const char	predDelimiter = ',';
			char[] separator = {predDelimiter};
			char[] pTypeIndices = {'F', 'S'};
			TaskRelationship relationType = TaskRelationship.FinishToStart;
			// The id is converted to int so it can be compared with the numbers parsed out of the
			// link text.
			int predTaskID = Convert.ToInt32(predTask.ID);
			// Each comma-separated entry is one link, e.g. "5SS" or "7FS+2d"; an entry's id is the
			// digits before its first 'F' or 'S', after any last backslash.
			string[] preds = task.Predecessors.Split(separator);
			string found = string.Empty;
			foreach(string v in preds)
			{
				// Text up to the last backslash is skipped so that only what follows it is read as
				// the id.
				int pos = v.LastIndexOf('\\');
				// The first 'F' or 'S' marks where the link type starts; in "7FS+2d" it is at
				// index 1, so the id text is "7".
				int typeIndex = v.IndexOfAny(pTypeIndices);
				int id;

				// Four cases by which markers exist: both gives the text between backslash and
				// type, type alone gives the text before it, backslash alone gives the text after
				// it, neither gives the whole entry, e.g. "5". int.Parse throws FormatException if
				// that text is not an integer, so an empty Predecessors string, which splits into
				// one empty entry, throws.
				if( (pos >= 0) && (typeIndex >= 0) )
					id = int.Parse(v.Substring(pos + 1, typeIndex - pos - 1));
				else if(typeIndex >= 0)
					id = int.Parse(v.Substring(0, typeIndex));
				else if(pos >= 0)
					id = int.Parse(v.Substring(pos+1));
				else
					id = int.Parse(v);

				// The first matching entry wins; later links to the same id are not examined.
				if(id == predTaskID)
				{
					found = v;
					break;
				}
			}
			// These tests run in sequence and a later hit overwrites an earlier one, so "5SS"
			// yields StartToStart and "5SF" yields StartToFinish; with no match found stays empty
			// and the default remains.
			if(found.IndexOf("FF") >= 0) relationType = TaskRelationship.FinishToFinish;
			if(found.IndexOf("SS") >= 0) relationType = TaskRelationship.StartToStart;
			if(found.IndexOf("FS") >= 0) relationType = TaskRelationship.FinishToStart;
			if(found.IndexOf("SF") >= 0) relationType = TaskRelationship.StartToFinish;

			return relationType;
		}

		/// <summary>
		/// Parses Predecessors exactly as GetTaskRelationship does, but answers only whether the
		/// link to predTask is finish-to-start.
		/// </summary>
		public bool IsFinishToStart(IBelrovelTask task, IBelrovelTask predTask)
		{
			const char	predDelimiter = ',';
			char[] separator = {predDelimiter};
			char[] pTypeIndices = {'F', 'S'};

			int predTaskID = Convert.ToInt32(predTask.ID);
			string[] preds = task.Predecessors.Split(separator);
			string found = string.Empty;
			foreach(string v in preds)
			{
				int pos = v.LastIndexOf('\\');
				int typeIndex = v.IndexOfAny(pTypeIndices);
				int id;

				if( (pos >= 0) && (typeIndex >= 0) )
					id = int.Parse(v.Substring(pos + 1, typeIndex - pos - 1));
				else if(typeIndex >= 0)
					id = int.Parse(v.Substring(0, typeIndex));
				else if(pos >= 0)
					id = int.Parse(v.Substring(pos+1));
				else
					id = int.Parse(v);

				if(id == predTaskID)
				{
					found = v;
					break;
				}
			}
			// have to compare against the right id.
			if(found.IndexOf("SS") >= 0 || found.IndexOf("FF") >= 0 || found.IndexOf("SF") >= 0) return false;

			// Reached when the matched link contains none of SS, FF or SF, which includes a link
			// with no type text such as "5" and the case where no link to predTask exists.
			return true;
		}

		/// <summary>
		/// Compares a task's duration, converted to units and truncated to whole units, with value
		/// using the given operator.
		/// </summary>
		public bool DurationEvaluation(IBelrovelTask task, DurationUnits units, CriteriaOperatorType evaluator, int value)
		{
			// The int cast drops fractions: 900 minutes in Days is 1.875, kept as 1, so EqualTo 1
			// is true and GreaterThan 1 is false.
			int duration = (int)this.DurationValueIn(units, task);
			bool result = false;

			// An operator without a case here leaves the result false.
			switch(evaluator)
			{
				case CriteriaOperatorType.EqualTo:

					if(duration == value) result = true; break;

				case CriteriaOperatorType.GreaterThan:

					if(duration > value) result = true; break;

				case CriteriaOperatorType.GreaterThanOrEqualTo:

					if(duration >= value) result = true; break;

				case CriteriaOperatorType.LessThan:

					if(duration < value) result = true; break;

				case CriteriaOperatorType.LessThanOrEqualTo:

					if(duration <= value) result = true; break;

				case CriteriaOperatorType.NotEqual:

					if(value != duration) result = true; break;

			}
			return result;
		}

		/// <summary>
		/// Narrower overload for DurationEvalutator: only EqualTo, GreaterThan and LessThan are
		/// handled and any other value returns false; the duration is truncated the same way.
		/// </summary>
		public bool DurationEvaluation(IBelrovelTask task, DurationUnits units, DurationEvalutator evaluator, int value)
		{
			int duration = (int)this.DurationValueIn(units, task);
			bool result = false;

			switch(evaluator)
			{
				case DurationEvalutator.EqualTo:

					if(duration == value) result = true; break;

				case DurationEvalutator.GreaterThan:

					if(duration > value) result = true; break;

				case DurationEvalutator.LessThan:

					if(duration < value) result = true; break;

			}
			return result;
		}


		/// <summary>
		/// Duration is stored as an integer minute value.
		/// </summary>
		public double DurationValueIn(DurationUnits units, IBelrovelTask task)
		{
			// The raw stored minutes; a units value with no case below is returned unchanged,
			// still in minutes.
			double duration = task.Duration;

			// A fixed eight-hour workday makes one day 480 minutes; no calendar is consulted.
			int hoursInWorkday = 8;

			switch(units)
			{
				case DurationUnits.Hours: 

					// 150 minutes gives 2.5 hours.
					duration = duration / 60; break;
				
				case DurationUnits.Days: 

					// 2400 minutes gives 5 days.
					duration = duration / (hoursInWorkday * 60); break;

				case DurationUnits.Months: 

					// A month is 30.441 workdays of 8 hours, 14,611.68 minutes, so 29,223.36
					// minutes give 2 months.
					duration = duration / (hoursInWorkday * 60 * 30.441); break;

				// NOTE: Use 365.25 days for a year.
				case DurationUnits.Years: 
					// A year is 175,320 minutes (480 × 365.25), so 350,640 minutes give 2 years.
					duration = duration / (hoursInWorkday * 60 * 365.25); break;
			}

			return duration;
		}

		/// <summary>
		/// Reads the task property named by fieldType into the one out parameter that fits its type
		/// and returns false when fieldType has no case; callers pick which out value to read from
		/// the field type, since the others keep their defaults.
		/// </summary>
		public bool GetFieldValue(CriteriaFieldType fieldType, IBelrovelTask task,  out double doubleVal, out System.String stringVal, out System.Boolean boolVal, out System.Int32 intVal, out System.DateTime dateTimeVal)
		{
			bool retVal = true;

			// The defaults mark "not filled": -1 for numbers, "" for text, false, and
			// DateTime.MinValue; a real value of -1 or false looks the same as an untouched
			// default.
			doubleVal = -1;
			stringVal = "";
			boolVal = false;
			intVal = -1;

			dateTimeVal = DateTime.MinValue;

			// Costs, work, durations, slack, variances and numbers go to doubleVal; dates to
			// dateTimeVal; flags and estimate markers to boolVal; text, codes and ids to
			// stringVal; ConstraintType, FixedCostAccrual and Priority to intVal.
			switch(fieldType)
			{

				case CriteriaFieldType.ACWP:
					
					doubleVal = task.ACWP; break;
				
				case CriteriaFieldType.BCWP:
					
					doubleVal = task.BCWP; break;
				
				case CriteriaFieldType.BCWS:
					
					doubleVal = task.BCWS; break;
				
				case CriteriaFieldType.Cost1:
					
					doubleVal = task.Cost1; break;
				
				case CriteriaFieldType.Cost2:
					
					doubleVal = task.Cost2; break;
				
				case CriteriaFieldType.Cost3:
					
					doubleVal = task.Cost3; break;
				
				case CriteriaFieldType.Cost4:
					
					doubleVal = task.Cost4; break;
				
				case CriteriaFieldType.Cost5:
					
					doubleVal = task.Cost5; break;
				
				case CriteriaFieldType.Cost6:
					
					doubleVal = task.Cost6; break;
				
				case CriteriaFieldType.Cost7:
					
					doubleVal = task.Cost7; break;
				
				case CriteriaFieldType.Cost8:
					
					doubleVal = task.Cost8; break;
				
				case CriteriaFieldType.Cost9:
					
					doubleVal = task.Cost9; break;
				
				case CriteriaFieldType.Cost10:
					
					doubleVal = task.Cost10; break;
				
				case CriteriaFieldType.ActualDuration:
					
					doubleVal = task.ActualDuration; break;
				
				case CriteriaFieldType.ActualFinish:
					
					// An unset date comes back as DateTime.MinValue, the same as the default, so
					// the caller sees no difference between the two.
					dateTimeVal = task.ActualFinish; break;
				
				case CriteriaFieldType.ActualOvertimeCost:
					
					doubleVal = task.ActualOvertimeCost; break;
				
				case CriteriaFieldType.ActualOvertimeWork:
					
					doubleVal = task.ActualOvertimeWork; break;
				
				case CriteriaFieldType.ActualStart:
					
					dateTimeVal = task.ActualStart; break;
				
				case CriteriaFieldType.ActualWork:
					
					doubleVal = task.ActualWork; break;
				
				case CriteriaFieldType.BaselineCost:
					
					doubleVal = task.BaselineCost; break;
				
				case CriteriaFieldType.BaselineDuration:
					
					doubleVal = task.BaselineDuration; break;
				
				case CriteriaFieldType.BaselineDurationEstimated:
					
					boolVal = task.BaselineDurationEstimated; break;
				
				case CriteriaFieldType.BaselineFinish:
					
					dateTimeVal = task.BaselineFinish; break;
				case CriteriaFieldType.BaselineStart:
					
					dateTimeVal = task.BaselineStart; break;
				
				case CriteriaFieldType.BaselineWork:
					
					doubleVal = task.BaselineWork; break;
				
				case CriteriaFieldType.ConstraintDate:
					
					dateTimeVal = task.ConstraintDate; break;
				
				case CriteriaFieldType.ConstraintType:
					
					// Convert.ToInt32 turns the ConstraintType enum into its underlying integer so
					// it fits intVal.
					intVal = System.Convert.ToInt32(task.ConstraintType); break;
				
				case CriteriaFieldType.Contact:
							
					// Null is checked before ToString so a missing value leaves stringVal as "";
					// CV, Deadline, the hyperlink fields and VAC follow the same pattern.
					if(task.Contact != null) stringVal = task.Contact.ToString(); break;
				
				case CriteriaFieldType.CostVariance:
					
					doubleVal = task.CostVariance; break;
				
				case CriteriaFieldType.Created:
					
					dateTimeVal = task.Created; break;
				
				case CriteriaFieldType.Critical:
					
					boolVal = task.Critical; break;
				
				case CriteriaFieldType.CV:
							
					// CV arrives as text through ToString, unlike SV, which is placed in
					// doubleVal.
					if(task.CV != null) stringVal = task.CV.ToString(); break;
				
				case CriteriaFieldType.Date1:
					
					dateTimeVal = task.Date1; break;
				
				case CriteriaFieldType.Date2:
					
					dateTimeVal = task.Date2; break;
				
				case CriteriaFieldType.Date3:
					
					dateTimeVal = task.Date3; break;
				
				case CriteriaFieldType.Date4:
					
					dateTimeVal = task.Date4; break;
				
				case CriteriaFieldType.Date5:
					
					dateTimeVal = task.Date5; break;
				
				case CriteriaFieldType.Date6:
					
					dateTimeVal = task.Date6; break;
				
				case CriteriaFieldType.Date7:
					
					dateTimeVal = task.Date7; break;
				
				case CriteriaFieldType.Date8:
					
					dateTimeVal = task.Date8; break;
				
				case CriteriaFieldType.Date9:

					dateTimeVal = task.Date9; break;
				
				case CriteriaFieldType.Date10:
					
					dateTimeVal = task.Date10; break;
				
				case CriteriaFieldType.Deadline:
							
					// Deadline is returned as text from ToString, not through dateTimeVal.
					if(task.Deadline != null) stringVal = task.Deadline.ToString(); break;
				
				case CriteriaFieldType.Duration1:
					
					doubleVal = task.Duration1; break;
				
				case CriteriaFieldType.Duration2:
					
					doubleVal = task.Duration2; break;
				
				case CriteriaFieldType.Duration3:
					
					doubleVal = task.Duration3; break;
				
				case CriteriaFieldType.Duration4:
					
					doubleVal = task.Duration4; break;
				
				case CriteriaFieldType.Duration5:
					
					doubleVal = task.Duration5; break;
				
				case CriteriaFieldType.Duration6:
					
					doubleVal = task.Duration6; break;
				
				case CriteriaFieldType.Duration7:
					
					doubleVal = task.Duration7; break;
				
				case CriteriaFieldType.Duration8:
					
					doubleVal = task.Duration8; break;
				
				case CriteriaFieldType.Duration9:
					
					doubleVal = task.Duration9; break;
				
				case CriteriaFieldType.Duration10:
					
					doubleVal = task.Duration10; break;
				
				case CriteriaFieldType.DurationEstimated1:
					
					boolVal = task.DurationEstimated1; break;
				
				case CriteriaFieldType.DurationEstimated2:
					
					boolVal = task.DurationEstimated2; break;
				
				case CriteriaFieldType.DurationEstimated3:
					
					boolVal = task.DurationEstimated3; break;
				
				case CriteriaFieldType.DurationEstimated4:
					
					boolVal = task.DurationEstimated4; break;
				
				case CriteriaFieldType.DurationEstimated5:
					
					boolVal = task.DurationEstimated5; break;
				
				case CriteriaFieldType.DurationEstimated6:
					
					boolVal = task.DurationEstimated6; break;
				
				case CriteriaFieldType.DurationEstimated7:
					
					boolVal = task.DurationEstimated7; break;
				
				case CriteriaFieldType.DurationEstimated8:
					
					boolVal = task.DurationEstimated8; break;
				
				case CriteriaFieldType.DurationEstimated9:
					
					boolVal = task.DurationEstimated9; break;
				
				case CriteriaFieldType.DurationEstimated10:
					
					boolVal = task.DurationEstimated10; break;
				
				case CriteriaFieldType.DurationVariance:
					
					doubleVal = task.DurationVariance; break;
				
				case CriteriaFieldType.EarlyFinish:
					
					dateTimeVal = task.EarlyFinish; break;
				
				case CriteriaFieldType.EarlyStart:
					
					dateTimeVal = task.EarlyStart; break;
				
				case CriteriaFieldType.EffortDriven:
					
					boolVal = task.EffortDriven; break;
				
				case CriteriaFieldType.Estimated:
					boolVal = task.Estimated; break;
				
				case CriteriaFieldType.Finish:
					
					dateTimeVal = task.Finish; break;
				
				case CriteriaFieldType.Finish1:
					
					dateTimeVal = task.Finish1; break;
				
				case CriteriaFieldType.Finish2:
					
					dateTimeVal = task.Finish2; break;
				
				case CriteriaFieldType.Finish3:
					
					dateTimeVal = task.Finish3; break;
				
				case CriteriaFieldType.Finish4:
					
					dateTimeVal = task.Finish4; break;
				
				case CriteriaFieldType.Finish5:
					
					dateTimeVal = task.Finish5; break;
				
				case CriteriaFieldType.Finish6:
					
					dateTimeVal = task.Finish6; break;
				
				case CriteriaFieldType.Finish7:
					
					dateTimeVal = task.Finish7; break;
				
				case CriteriaFieldType.Finish8:
					
					dateTimeVal = task.Finish8; break;
				
				case CriteriaFieldType.Finish9:
					
					dateTimeVal = task.Finish9; break;
				
				case CriteriaFieldType.Finish10:
					
					dateTimeVal = task.Finish10; break;
				
				case CriteriaFieldType.FinishSlack:
					
					doubleVal = task.FinishSlack; break;
				
				case CriteriaFieldType.FinishVariance:
					
					doubleVal = task.FinishVariance; break;
				
				case CriteriaFieldType.FixedCost:
					
					doubleVal = task.FixedCost; break;
				
				case CriteriaFieldType.FixedCostAccrual:
					
					// FixedCostAccrual fills intVal, unlike the cost amounts, which fill
					// doubleVal.
					intVal = task.FixedCostAccrual; break;
				
				case CriteriaFieldType.Flag1:
					
					boolVal = task.Flag1; break;
				
				case CriteriaFieldType.Flag2:
					
					boolVal = task.Flag2; break;
				
				case CriteriaFieldType.Flag3:
					
					boolVal = task.Flag3; break;
				
				case CriteriaFieldType.Flag4:
					
					boolVal = task.Flag4; break;
				
				case CriteriaFieldType.Flag5:
					
					boolVal = task.Flag5; break;
				
				case CriteriaFieldType.Flag6:
					
					boolVal = task.Flag6; break;
				
				case CriteriaFieldType.Flag7:
					
					boolVal = task.Flag7; break;
				
				case CriteriaFieldType.Flag8:
					
					boolVal = task.Flag8; break;
				case CriteriaFieldType.Flag9:
					
					boolVal = task.Flag9; break;
				case CriteriaFieldType.Flag10:
					
					boolVal = task.Flag10; break;
				case CriteriaFieldType.Flag11:
					
					boolVal = task.Flag11; break;
				case CriteriaFieldType.Flag12:
					
					boolVal = task.Flag12; break;
				case CriteriaFieldType.Flag13:
					
					boolVal = task.Flag13; break;
				case CriteriaFieldType.Flag14:
					
					boolVal = task.Flag14; break;
				case CriteriaFieldType.Flag15:
					
					boolVal = task.Flag15; break;
				case CriteriaFieldType.Flag16:
					
					boolVal = task.Flag16; break;
				case CriteriaFieldType.Flag17:
					
					boolVal = task.Flag17; break;
				case CriteriaFieldType.Flag18:
					
					boolVal = task.Flag18; break;
				case CriteriaFieldType.Flag19:
					
					boolVal = task.Flag19; break;
				case CriteriaFieldType.Flag20:
					
					boolVal = task.Flag20; break;
				case CriteriaFieldType.FreeSlack:
					
					doubleVal = task.FreeSlack; break;
				
				case CriteriaFieldType.GroupBySummary:
					
					boolVal = task.GroupBySummary; break;
				
				case CriteriaFieldType.Hyperlink:
							
					if(task.Hyperlink != null) stringVal = task.Hyperlink.ToString(); break;
				
				case CriteriaFieldType.HyperlinkAddress:
							
					if(task.HyperlinkAddress != null) stringVal = task.HyperlinkAddress.ToString(); break;
				
				case CriteriaFieldType.HyperlinkHREF:
							
					if(task.HyperlinkHREF != null) stringVal = task.HyperlinkHREF.ToString(); break;
				
				case CriteriaFieldType.HyperlinkSubAddress:
							
					if(task.HyperlinkSubAddress != null) stringVal = task.HyperlinkSubAddress.ToString(); break;
				
				case CriteriaFieldType.ID:
					
					// ID is turned into text here, while UniqueID is already a string and is
					// assigned directly.
					stringVal = task.ID.ToString(); break;
				
				case CriteriaFieldType.IgnoreResourceCalendar:
					
					boolVal = task.IgnoreResourceCalendar; break;
				
				case CriteriaFieldType.LateFinish:
					
					dateTimeVal = task.LateFinish; break;
				
				case CriteriaFieldType.LateStart:
					
					dateTimeVal = task.LateStart; break;
				
				case CriteriaFieldType.LevelIndividualAssignments:
					
					boolVal = task.LevelIndividualAssignments; break;
				
				case CriteriaFieldType.LevelingCanSplit:
					
					boolVal = task.LevelingCanSplit; break;
				
				case CriteriaFieldType.LevelingDelay:
					
					doubleVal = task.LevelingDelay; break;
				
				case CriteriaFieldType.LinkedFields:
					
					boolVal = task.LinkedFields; break;
				
				case CriteriaFieldType.Marked:
					
					boolVal = task.Marked; break;
				
				case CriteriaFieldType.Milestone:
					
					boolVal = task.Milestone; break;
				
				case CriteriaFieldType.Name: 
					
					// Text properties such as Name are assigned directly without a null check, so
					// stringVal takes whatever the task returns.
					stringVal = task.Name; break;
				
				case CriteriaFieldType.Notes:
					
					stringVal = task.Notes; break;
				
				case CriteriaFieldType.Number1:
					
					doubleVal = task.Number1; break;
				
				case CriteriaFieldType.Number2:
					
					doubleVal = task.Number2; break;
				
				case CriteriaFieldType.Number3:
					
					doubleVal = task.Number3; break;
				
				case CriteriaFieldType.Number4:
					
					doubleVal = task.Number4; break;
				
				case CriteriaFieldType.Number5:
					
					doubleVal = task.Number5; break;
				
				case CriteriaFieldType.Number6:
					
					doubleVal = task.Number6; break;
				
				case CriteriaFieldType.Number7:
					
					doubleVal = task.Number7; break;
				
				case CriteriaFieldType.Number8:
					
					doubleVal = task.Number8; break;
				
				case CriteriaFieldType.Number9:
					
					doubleVal = task.Number9; break;
				
				case CriteriaFieldType.Number10:
					
					doubleVal = task.Number10; break;
				
				case CriteriaFieldType.Number11:
					
					doubleVal = task.Number11; break;
				
				case CriteriaFieldType.Number12:
					
					doubleVal = task.Number12; break;
				
				case CriteriaFieldType.Number13:
					
					doubleVal = task.Number13; break;
				
				case CriteriaFieldType.Number14:
					
					doubleVal = task.Number14; break;
				
				case CriteriaFieldType.Number15:
					
					doubleVal = task.Number15; break;
				
				case CriteriaFieldType.Number16:
					
					doubleVal = task.Number16; break;
				
				case CriteriaFieldType.Number17:
					
					doubleVal = task.Number17; break;
				
				case CriteriaFieldType.Number18:
					
					doubleVal = task.Number18; break;
				
				case CriteriaFieldType.Number19:
					
					doubleVal = task.Number19; break;
				
				case CriteriaFieldType.Number20:
					
					doubleVal = task.Number20; break;
				
				case CriteriaFieldType.OutlineCode1:
					
					stringVal = task.OutlineCode1; break;
				
				case CriteriaFieldType.OutlineCode2:
					
					stringVal = task.OutlineCode2; break;
				
				case CriteriaFieldType.OutlineCode3:
					
					stringVal = task.OutlineCode3; break;
				
				case CriteriaFieldType.OutlineCode4:
					
					stringVal = task.OutlineCode4; break;
				
				case CriteriaFieldType.OutlineCode5:
					
					stringVal = task.OutlineCode5; break;
				
				case CriteriaFieldType.OutlineCode6:
					
					stringVal = task.OutlineCode6; break;
				
				case CriteriaFieldType.OutlineCode7:
					
					stringVal = task.OutlineCode7; break;
				
				case CriteriaFieldType.OutlineCode8:
					
					stringVal = task.OutlineCode8; break;
				
				case CriteriaFieldType.OutlineCode9:
					
					stringVal = task.OutlineCode9; break;
				
				case CriteriaFieldType.OutlineCode10:
					
					stringVal = task.OutlineCode10; break;
				
				case CriteriaFieldType.OutlineNumber:
					
					stringVal = task.OutlineNumber; break;
				
				case CriteriaFieldType.Overallocated:
					
					boolVal = task.Overallocated; break;
				
				case CriteriaFieldType.OvertimeCost:
					
					doubleVal = task.OvertimeCost; break;
				
				case CriteriaFieldType.OvertimeWork:
					
					doubleVal = task.OvertimeWork; break;
				
				// Predecessors is returned as stored, in the comma-separated form that
				// GetTaskRelationship parses.
				case CriteriaFieldType.Predecessors:
					
					stringVal = task.Predecessors; break;
				
				case CriteriaFieldType.PreleveledFinish:
					
					dateTimeVal = task.PreleveledFinish; break;
				
				case CriteriaFieldType.PreleveledStart:
					
					dateTimeVal = task.PreleveledStart; break;
				
				case CriteriaFieldType.Priority:

					// Priority is one of the three fields, with ConstraintType and
					// FixedCostAccrual, that use intVal.
					intVal = task.Priority; break;
				
				case CriteriaFieldType.Project:
					
					stringVal = task.Project; break;
				
				case CriteriaFieldType.Recurring:
					
					boolVal = task.Recurring; break;
				
				case CriteriaFieldType.RegularWork:
					
					doubleVal = task.RegularWork; break;
				
				case CriteriaFieldType.RemainingCost:
					
					doubleVal = task.RemainingCost; break;
				
				case CriteriaFieldType.RemainingDuration:
					
					doubleVal = task.RemainingDuration; break;
				
				case CriteriaFieldType.RemainingOvertimeCost:
					
					doubleVal = task.RemainingOvertimeCost; break;
				
				case CriteriaFieldType.RemainingOvertimeWork:
					
					doubleVal = task.RemainingOvertimeWork; break;
				
				case CriteriaFieldType.RemainingWork:
					
					doubleVal = task.RemainingWork; break;
				
				case CriteriaFieldType.ResourceGroup:
					
					stringVal = task.ResourceGroup; break;
				
				case CriteriaFieldType.ResourceInitials:
					
					stringVal = task.ResourceInitials; break;
				
				case CriteriaFieldType.ResourceNames:
					
					stringVal = task.ResourceNames; break;
				
				case CriteriaFieldType.ResponsePending:
					
					boolVal = task.ResponsePending; break;
				
				case CriteriaFieldType.Resume:
					
					dateTimeVal = task.Resume; break;
				
				case CriteriaFieldType.Rollup:

					boolVal = task.Rollup; break;
				
				case CriteriaFieldType.Start:
					
					dateTimeVal = task.Start; break;
				
				case CriteriaFieldType.Start1:
					
					dateTimeVal = task.Start1; break;
				
				case CriteriaFieldType.Start2:
					
					dateTimeVal = task.Start2; break;
				
				case CriteriaFieldType.Start3:
					
					dateTimeVal = task.Start3; break;
				
				case CriteriaFieldType.Start4:
					
					dateTimeVal = task.Start4; break;
				
				case CriteriaFieldType.Start5:
					
					dateTimeVal = task.Start5; break;
				
				case CriteriaFieldType.Start6:
					
					dateTimeVal = task.Start6; break;
				
				case CriteriaFieldType.Start7:
					
					dateTimeVal = task.Start7; break;
				
				case CriteriaFieldType.Start8:
					
					dateTimeVal = task.Start8; break;
			
				case CriteriaFieldType.Start9:
					
					dateTimeVal = task.Start9; break;
				
				case CriteriaFieldType.Start10:
					
					dateTimeVal = task.Start10; break;
				
				case CriteriaFieldType.StartSlack:
					
					doubleVal = task.StartSlack; break;
				
				case CriteriaFieldType.StartVariance:
					
					doubleVal = task.StartVariance; break;
				
				case CriteriaFieldType.Stop:
					
					dateTimeVal = task.Stop; break;
				
				case CriteriaFieldType.Subproject:
					
					stringVal = task.Subproject; break;
				
				case CriteriaFieldType.Successors:
					
					// Successors is likewise returned as raw text.
					stringVal = task.Successors; break;
				
				case CriteriaFieldType.Summary:
					
					// The same Summary flag the predicates above use to exclude summary tasks.
					boolVal = task.Summary; break;
				
				case CriteriaFieldType.SV:
					
					doubleVal = task.SV; break;
				
				case CriteriaFieldType.TeamStatusPending:
					
					boolVal = task.TeamStatusPending; break;
				
				case CriteriaFieldType.Text1:
					
					stringVal = task.Text1; break;
				
				case CriteriaFieldType.Text2:
					
					stringVal = task.Text2; break;
				
				case CriteriaFieldType.Text3:
					
					stringVal = task.Text3; break;
				
				case CriteriaFieldType.Text4:
					
					stringVal = task.Text4; break;
				
				case CriteriaFieldType.Text5:
					
					stringVal = task.Text5; break;
				
				case CriteriaFieldType.Text6:
					
					stringVal = task.Text6; break;
				
				case CriteriaFieldType.Text7:
					
					stringVal = task.Text7; break;
				
				case CriteriaFieldType.Text8:
					
					stringVal = task.Text8; break;
				
				case CriteriaFieldType.Text9:
					
					stringVal = task.Text9; break;
				
				case CriteriaFieldType.Text10:
					
					stringVal = task.Text10; break;
				
				case CriteriaFieldType.Text11:
					
					stringVal = task.Text11; break;
				
				case CriteriaFieldType.Text12:
					
					stringVal = task.Text12; break;
				
				case CriteriaFieldType.Text13:
					
					stringVal = task.Text13; break;
				
				case CriteriaFieldType.Text14:
					
					stringVal = task.Text14; break;
				
				case CriteriaFieldType.Text15:
					
					stringVal = task.Text15; break;
				
				case CriteriaFieldType.Text16:
					
					stringVal = task.Text16; break;
				
				case CriteriaFieldType.Text17:
					
					stringVal = task.Text17; break;
				
				case CriteriaFieldType.Text18:
					
					stringVal = task.Text18; break;
				
				case CriteriaFieldType.Text19:
					
					stringVal = task.Text19; break;
				
				case CriteriaFieldType.Text20:
					
					stringVal = task.Text20; break;
				
				case CriteriaFieldType.Text21:
					
					stringVal = task.Text21; break;
				
				case CriteriaFieldType.Text22:
					
					stringVal = task.Text22; break;
				
				case CriteriaFieldType.Text23:
					
					stringVal = task.Text23; break;
				
				case CriteriaFieldType.Text24:
					
					stringVal = task.Text24; break;
				
				case CriteriaFieldType.Text25:
					
					stringVal = task.Text25; break;
				
				case CriteriaFieldType.Text26:
					
					stringVal = task.Text26; break;
				
				case CriteriaFieldType.Text27:
					
					stringVal = task.Text27; break;
				
				case CriteriaFieldType.Text28:
					
					stringVal = task.Text28; break;
				
				case CriteriaFieldType.Text29:
					
					stringVal = task.Text29; break;
				
				case CriteriaFieldType.Text30:
					
					stringVal = task.Text30; break;
				
				case CriteriaFieldType.TotalSlack:
					
					doubleVal = task.TotalSlack; break;
				
				case CriteriaFieldType.UniqueID:
					
					// UniqueID and the UniqueID and WBS link lists are strings on the task and
					// pass straight through.
					stringVal = task.UniqueID; break;
				
				case CriteriaFieldType.UniqueIDPredecessors:
					
					stringVal = task.UniqueIDPredecessors; break;
				
				case CriteriaFieldType.UniqueIDSuccessors:
					
					stringVal = task.UniqueIDSuccessors; break;
				
				case CriteriaFieldType.UpdateNeeded:
					
					boolVal = task.UpdateNeeded; break;
				
				case CriteriaFieldType.VAC:
							
					if(task.VAC != null) stringVal = task.VAC.ToString(); break;
				
				case CriteriaFieldType.WBS:
					
					stringVal = task.WBS; break;
				
				case CriteriaFieldType.WBSPredecessors:
					
					stringVal = task.WBSPredecessors; break;
				
				case CriteriaFieldType.WBSSuccessors:
					
					stringVal = task.WBSSuccessors; break;
				
				case CriteriaFieldType.Work:
					
					doubleVal = task.Work; break;
				
				case CriteriaFieldType.WorkVariance:
					
					doubleVal = task.WorkVariance; break;
				
				// An unmapped field type returns false with every out value still at its default.
				default: retVal = false; break;
				
			}
			
			return retVal;
		}

		/// <summary>
		/// Returns the value of an earned value or cost field.
		/// </summary>
		public double GetFieldValue(IBelrovelTask task, CriteriaFieldType fieldType)
		{
			 // Zero is both the start value and the result for any field type outside the cases
			 // below, so a real zero cost and an unsupported field look alike.
			 double retVal = 0.0d;

			switch(fieldType)
			{
				// Only ACWP, BCWP, BCWS and Cost1 through Cost10 are handled, the same properties
				// the typed overload places in doubleVal.
				case CriteriaFieldType.ACWP:
					
					retVal = task.ACWP; break;
				
				case CriteriaFieldType.BCWP:
					
					retVal = task.BCWP; break;
				
				case CriteriaFieldType.BCWS:
					
					retVal = task.BCWS; break;
				
				case CriteriaFieldType.Cost1:
					
					retVal = task.Cost1; break;
				
				case CriteriaFieldType.Cost2:
					
					retVal = task.Cost2; break;
				
				case CriteriaFieldType.Cost3:
					
					retVal = task.Cost3; break;
				
				case CriteriaFieldType.Cost4:
					
					retVal = task.Cost4; break;
				
				case CriteriaFieldType.Cost5:
					
					retVal = task.Cost5; break;
				
				case CriteriaFieldType.Cost6:
					
					retVal = task.Cost6; break;
				
				case CriteriaFieldType.Cost7:
					
					retVal = task.Cost7; break;
				
				case CriteriaFieldType.Cost8:
					
					retVal = task.Cost8; break;
				
				case CriteriaFieldType.Cost9:
					
					retVal = task.Cost9; break;
				
				case CriteriaFieldType.Cost10:
					
					retVal = task.Cost10; break;
			}
			
			return retVal;
		}

		/// <summary>
		/// Created along with each CriteriaUtils instance through FieldMapManager's parameterless
		/// constructor.
		/// </summary>
		private FieldCommon.FieldMapManager mapManager = new FieldCommon.FieldMapManager();
		
		private string mapFileName = "";
	}
}
