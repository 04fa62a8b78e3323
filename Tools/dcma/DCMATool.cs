/*
 * Scores the quality of a Microsoft Project schedule against a fixed set of checks and records
 * which tasks fail each one. The caller constructs the tool with a project, then calls calculate,
 * then reads the results through the getters and count methods. calculate resets all counters and
 * clears or creates every task dictionary, makes one pass over the project's tasks to fill them,
 * and then turns their sizes into percentage and ratio scores. At the end it runs the longest-path
 * calculation from the task with the latest finish to derive the critical path length index.
 * Problems that make a result unreliable are collected as text in Messages rather than thrown.
 */
using SPAInternal;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;
using SPA.Tools.criticalpath;

namespace SPA.Tools.dcma
{
	/// <summary>
	/// Holds the result state of the last calculate call; none of the getters compute anything, so
	/// they return zeros, nulls or stale values until calculate has run.
	/// </summary>
	internal class DCMATool
	{
		#region Private Fields	 

		// required fields
		private readonly Project project;	// a project reference.
		// utility classes
		private SPLog log;
		// other fields
		private List<string> messages;
		/// <summary>
		/// Every task dictionary is keyed by task UniqueID; Dictionary.Add throws if the same
		/// UniqueID reaches one dictionary twice in a run.
		/// </summary>
		private Dictionary<int, Task> totalTasks = null;
		private Dictionary<int, Task> completeTasks = null;
		private Dictionary<int, Task> incompleteTasks = null;
		private Dictionary<int, Task> baselinedAsCompleteTasks = null;
		private Dictionary<int, Task> missingLogicTasks = null;
		private Dictionary<int, Task> haveLeadTasks = null;
		private Dictionary<int, Task> haveLagTasks = null;
		private Dictionary<int, Task> relTypeTasks = null;
		private Dictionary<int, Task> hardConstraintTasks = null;
		private Dictionary<int, Task> highFloatTasks = null;
		private Dictionary<int, Task> negativeFloatTasks = null;
		private Dictionary<int, Task> highDurationTasks = null;
		private Dictionary<int, Task> invalidDatesTasks = null;
		private Dictionary<int, Task> noAssignedResourcesTasks = null;
		private Dictionary<int, Task> missedTasks = null;
		private Dictionary<int, Task> beiTasks = null;

		/// <summary>
		/// Counts of predecessor links by dependency type, gathered only from valid incomplete
		/// tasks; their sum is the denominator of relTypeScore.
		/// </summary>
		private int fslinks = 0;
		private int fflinks = 0;
		private int sflinks = 0;
		private int sslinks = 0;

		/// <summary>
		/// Counts of tasks by hard constraint type, incremented as a side effect of
		/// haveHardConstraint.
		/// </summary>
		private int mfotasks = 0;
		private int msotasks = 0;
		private int snlttasks = 0;
		private int fnlttasks = 0;

		/// <summary>
		/// The numerator counts valid tasks actually finished by the status date, and the
		/// denominator counts valid tasks whose baseline finish (or planned finish when the
		/// baseline is missing) falls on or before it.
		/// </summary>
		private int beiNumerator = 0;
		private int beiDenominator = 0;

		private float missingLogicScore = 0;
		private float haveLagScore = 0;
		private float relTypeScore = 0;
		private float hardConstraintScore = 0;
		private float highFloatScore = 0;
		private float negativeFloatScore = 0;
		private float highDurationScore = 0;
		private float missedTasksScore = 0;
		private float beiScore = 0;
		private float cpliScore = 0;

		private int cpliFloat = 0;
		private int cpliLength = 0;

		/// <summary>
		/// Progress value that is polled through AmountCompleted; calculate moves it through 10,
		/// 20, 80 and 90 as stages finish.
		/// </summary>
		private int amountCompleted = 10;

		/// <summary>
		/// Latest planned finish seen over all non-subproject tasks, including summaries and
		/// milestones; its task is the end point for the longest-path and CPLI calculation.
		/// </summary>
		private DateTime latestFinish = DateTime.MinValue;
		private Task latestFinishTask = null;

		private string appDataFolder;

		#endregion Private Fields	 

		#region Constructor(s)

		/// <summary>
		/// Only stores the references; no project data is read until calculate runs.
		/// </summary>
		public DCMATool(Project project, string appDataFolder, SPLog log)
		{
			this.log = log;
			this.project = project;
			this.appDataFolder = appDataFolder;
		}
		#endregion

		/// <summary>
		/// Returns false only when the project has no status date; otherwise it returns true, even
		/// if the longest-path step failed, in which case the reason is added to Messages.
		/// </summary>
		public bool calculate()
		{
			// the number of tasks with a missing baseline finish date (for logging)
			int numMissingBaseline = 0;

			// Counters are reset on every run, so each call starts from zero instead of adding to
			// the previous totals.
			fslinks = 0;
			fflinks = 0;
			sslinks = 0;
			sflinks = 0;

			mfotasks = 0;
			msotasks = 0;
			snlttasks = 0;
			fnlttasks = 0;

			beiNumerator = 0;
			beiDenominator = 0;

			latestFinish = DateTime.MinValue;
			latestFinishTask = null;

			#region initialize global variables
			// Existing collections are cleared rather than replaced, so a dictionary reference a
			// caller got from a getter is emptied and then refilled by the next run.
			if (messages != null)
				messages.Clear();
			else
				messages = new List<string>();

			if (totalTasks != null)
				totalTasks.Clear();
			else
				totalTasks = new Dictionary<int, Task>();

			if (completeTasks != null)
				completeTasks.Clear();
			else
				completeTasks = new Dictionary<int, Task>();

			if (incompleteTasks != null)
				incompleteTasks.Clear();
			else
				incompleteTasks = new Dictionary<int, Task>();

			if (baselinedAsCompleteTasks != null)
				baselinedAsCompleteTasks.Clear();
			else
				baselinedAsCompleteTasks = new Dictionary<int, Task>();

			if (missingLogicTasks != null)
				missingLogicTasks.Clear();
			else
				missingLogicTasks = new Dictionary<int, Task>();

			if (haveLeadTasks != null)
				haveLeadTasks.Clear();
			else
				haveLeadTasks = new Dictionary<int, Task>();

			if (haveLagTasks != null)
				haveLagTasks.Clear();
			else
				haveLagTasks = new Dictionary<int, Task>();

			if (relTypeTasks != null)
				relTypeTasks.Clear();
			else
				relTypeTasks = new Dictionary<int, Task>();

			if (hardConstraintTasks != null)
				hardConstraintTasks.Clear();
			else
				hardConstraintTasks = new Dictionary<int, Task>();

			if (highFloatTasks != null)
				highFloatTasks.Clear();
			else
				highFloatTasks = new Dictionary<int, Task>();

			if (negativeFloatTasks != null)
				negativeFloatTasks.Clear();
			else
				negativeFloatTasks = new Dictionary<int, Task>();

			if (highDurationTasks != null)
				highDurationTasks.Clear();
			else
				highDurationTasks = new Dictionary<int, Task>();

			if (invalidDatesTasks != null)
				invalidDatesTasks.Clear();
			else
				invalidDatesTasks = new Dictionary<int, Task>();

			if (noAssignedResourcesTasks != null)
				noAssignedResourcesTasks.Clear();
			else
				noAssignedResourcesTasks = new Dictionary<int, Task>();

			if (missedTasks != null)
				missedTasks.Clear();
			else
				missedTasks = new Dictionary<int, Task>();

			if (beiTasks != null)
				beiTasks.Clear();
			else
				beiTasks = new Dictionary<int, Task>();
			#endregion

			amountCompleted = 10;
			DateTime statusDate = ProjectUtils.ParseProjectDate(project.StatusDate);
			// The score fields are only assigned further down, so after this early return they
			// still hold whatever an earlier call left.
			if (statusDate == DateTime.MinValue)
			{
				messages.Add("The project does not have a status date, so the 14 Point Assessment would not be valid.<p>Recommendation: set the status date (in Project Properties) and run the tool again.");
				return false;
			}
			amountCompleted = 20;
			// iterate through the tasks to do the metrics calculations.
			foreach (Task task in project.Tasks)
			{
				bool hasBaseline = false;
				bool valid = false;
				string linkType = "";
				bool otherLinkType = false;
				// Tasks that belong to a subproject are skipped entirely, as are null entries in
				// the task collection.
				if (task != null && task.Subproject.Length <= 0)
				{
					// get the attributes to use in the if/then statements below
					bool isSummary = (bool)task.Summary;
					bool isMilestone = (bool)task.Milestone;
					int duration = (int)task.Duration;
					DateTime actualStart = ProjectUtils.ParseProjectDate(task.ActualStart);
					DateTime earlyStart = ProjectUtils.ParseProjectDate(task.EarlyStart);
					DateTime actualFinish = ProjectUtils.ParseProjectDate(task.ActualFinish);
					bool noActualStart = actualStart == DateTime.MinValue;
					DateTime baselineFinish = ProjectUtils.ParseProjectDate(task.BaselineFinish);
					DateTime planEnd = ProjectUtils.ParseProjectDate(task.Finish);

					// Using >= means that when several tasks share the latest finish, the last one
					// in iteration order becomes latestFinishTask.
					if (planEnd >= latestFinish)
					{
						latestFinish = planEnd;
						latestFinishTask = task;
					}

					bool isExtTask = false;

					// Only non-summary, non-milestone tasks with a positive duration count as
					// valid; every later check requires valid, and most also require the task to
					// be incomplete.
					if (!isSummary && duration > 0 && !isMilestone && !isExtTask)
					{
						totalTasks.Add(task.UniqueID, task);
						valid = true;
					}
					else
					{
						valid = false;
					}

					if (valid)
					{
						// A task counts as complete when it has any actual finish, regardless of
						// the status date.
						if (actualFinish != DateTime.MinValue)
						{
							completeTasks.Add(task.UniqueID, task);
						}
						else
						{
							incompleteTasks.Add(task.UniqueID, task);
						}
					}

					if (valid)
					{
						// added for the missing baseline test.
						if (baselineFinish == DateTime.MinValue)
						{
							baselineFinish = ProjectUtils.ParseProjectDate(task.Finish);
							numMissingBaseline++;
						}
						if (baselineFinish <= statusDate)
						{
							// only use the baseline to determine if the task is in the list of baseline tasks
							baselinedAsCompleteTasks.Add(task.UniqueID, task);
							hasBaseline = true;
						}
						else
						{
							hasBaseline = false;
						}
					}

					// A task is missing logic if it has no predecessors or no successors.
					bool missingLogic = task.UniqueIDPredecessors.Length == 0 || task.UniqueIDSuccessors.Length == 0;
					if (valid && incompleteTasks.ContainsKey(task.UniqueID) && missingLogic)
					{
						missingLogicTasks.Add(task.UniqueID, task);
					}

					// Leads and lags are detected only by the sign character appearing anywhere in
					// the predecessor text; for example "12FS-2d" is a lead and "12FS+2d" is a
					// lag.
					bool haveLead = task.UniqueIDPredecessors.IndexOf('-') >= 0 ? true : false;
					if (valid && incompleteTasks.ContainsKey(task.UniqueID) && haveLead)
					{
						haveLeadTasks.Add(task.UniqueID, task);
					}

					bool haveLag = task.UniqueIDPredecessors.IndexOf('+') >= 0 ? true : false;
					if (valid && incompleteTasks.ContainsKey(task.UniqueID) && haveLag)
					{
						haveLagTasks.Add(task.UniqueID, task);
					}

					if (valid && incompleteTasks.ContainsKey(task.UniqueID))
					{
						// determine what kind of links the task has.
						string predecessors = task.UniqueIDPredecessors;
						char[] splitChars = { ',' };
						// Each comma-separated entry describes one predecessor link; empty entries
						// are dropped.
						string[] preds = predecessors.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
						foreach (string pred in preds)
						{
							// isolate the type of the dependency (FS, SS, FF, SF).
							bool foundType = false;
							string predUpper = pred.ToUpper();
							int numChars = 0;
							// The scan stops one character before the end, so numChars + 1 is
							// always a valid index when a letter is found. For example, "12SS+1d"
							// finds 'S' at index 2 and yields "SS", while a bare "12" finds
							// nothing and defaults to "FS".
							for (numChars = 0; numChars < predUpper.Length - 1; numChars++)
							{
								if (predUpper[numChars] == 'F' || predUpper[numChars] == 'S')
								{
									foundType = true;
									break;
								}
							}
							linkType = "FS";
							if (foundType)
								linkType = predUpper[numChars] + predUpper[numChars + 1].ToString();
							// This flag is declared per task, so it marks a task once any one of
							// its links is not FS.
							otherLinkType |= linkType != "FS";


							switch (linkType)
							{
								case "FS":
									fslinks++;
									break;
								case "FF":
									fflinks++;
									break;
								case "SS":
									sslinks++;
									break;
								case "SF":
									sflinks++;
									break;
							}
						} // foreach (string pred in preds)


						// Is its link type other than FS?
						if (valid && incompleteTasks.ContainsKey(task.UniqueID))
						{
							if (otherLinkType)
							{
								relTypeTasks.Add(task.UniqueID, task);
							}
						}
					} // if valid...

					// Does it have a hard constraint?
					if (valid && incompleteTasks.ContainsKey(task.UniqueID) && haveHardConstraint(task))
					{
						hardConstraintTasks.Add(task.UniqueID, task);
					}

					// is high float?
					double tasksTotalSlack = ProjectUtils.ParseProjectDouble(task.TotalSlack);
					bool isNegativeFloat = tasksTotalSlack < 0.0 ? true : false;
					// TotalSlack is compared directly against the threshold in the units the
					// project returns; values above it count as high float, and values below zero
					// count as negative float.
					bool isHighFloat = tasksTotalSlack > 21120.0 ? true : false;
					if (valid && incompleteTasks.ContainsKey(task.UniqueID) && isHighFloat)
					{
						highFloatTasks.Add(task.UniqueID, task);
					}
					if (valid && incompleteTasks.ContainsKey(task.UniqueID) && isNegativeFloat)
					{
						negativeFloatTasks.Add(task.UniqueID, task);
					}

					// is of high duration?
					bool isHighDuration = duration > 21120;
					if (valid && incompleteTasks.ContainsKey(task.UniqueID) && isHighDuration)
					{
						highDurationTasks.Add(task.UniqueID, task);
					}

					// is invalid dates?
					bool isInvalidDates = (noActualStart && earlyStart < statusDate) || (actualStart > statusDate);
					if (valid && incompleteTasks.ContainsKey(task.UniqueID) && isInvalidDates)
					{
						invalidDatesTasks.Add(task.UniqueID, task);
					}

					// is no Assigned Resources?
					bool isDurationEligible = duration >= 480;
					double baselineWork = ProjectUtils.ParseProjectDouble(task.BaselineWork);
					double baselineCost = ProjectUtils.ParseProjectDouble(task.BaselineCost);
					// Only tasks with a duration of at least 480 are checked, and a task is
					// flagged only when both baseline work and baseline cost are zero or less.
					bool noAssignedResources = isDurationEligible && (baselineWork <= 0 && baselineCost <= 0);
					if (valid && incompleteTasks.ContainsKey(task.UniqueID) && noAssignedResources)
					{
						noAssignedResourcesTasks.Add(task.UniqueID, task);
					}
					// is missed (NEW METHOD)
					double finishVariance = ProjectUtils.ParseProjectDouble(task.FinishVariance);
					// Unfinished tasks have an actual finish of DateTime.MinValue, so for them
					// only a positive finish variance can mark the task as missed; this check does
					// not require the task to be incomplete.
					bool missedTask = hasBaseline && (actualFinish > baselineFinish || finishVariance > 0);
					if (valid && missedTask)
					{
						missedTasks.Add(task.UniqueID, task);
					}

					// BEI numerator/denominator
					bool isBEINumerator = valid && actualFinish != DateTime.MinValue && actualFinish <= statusDate;
					if (isBEINumerator)
						beiNumerator++;
					bool isBEIDenominator = valid && baselineFinish <= statusDate;
					if (isBEIDenominator)
						beiDenominator++;
					// beiTasks holds the tasks that were due by the status date but had not
					// finished by then, which is the gap between the denominator and the
					// numerator.
					if (isBEIDenominator && !isBEINumerator)
						beiTasks.Add(task.UniqueID, task);
				}
			} // foreach...
			amountCompleted = 80;
			// if there were missing baseline finish dates...
			float score = ((float)numMissingBaseline / totalTasks.Count) * 100.00f;
			if (score > 0)
			{
				messages.Add(numMissingBaseline + " tasks (" + score.ToString("f1") + "% of Total Tasks) were missing a baseline finish value required for correct calculation of some of the metrics.  The Planned dates were used instead. Where baseline values are missing, the results are not valid.<p>Recommendation: Save a baseline and and run the tool again.");
			}
			amountCompleted = 90;
			// calculate the scores.
			missingLogicScore = (float)missingLogicTasks.Count / incompleteTasks.Count * 100.00f;
			haveLagScore = (float)haveLagTasks.Count / incompleteTasks.Count * 100.00f;
			int totallinks = fslinks + fflinks + sslinks + sflinks;
			// This score is the percentage of links that are FS, not the percentage of other
			// types; for example, 30 FS links out of 40 total give 75.
			relTypeScore = (float)fslinks / totallinks * 100;
			hardConstraintScore = (float)hardConstraintTasks.Count / incompleteTasks.Count * 100.00f;
			highFloatScore = (float)highFloatTasks.Count / incompleteTasks.Count * 100.00f;
			negativeFloatScore = (float)negativeFloatTasks.Count / incompleteTasks.Count * 100.00f;
			highDurationScore = (float)highDurationTasks.Count / incompleteTasks.Count * 100.00f;
			// Missed tasks are measured against the tasks baselined to finish by the status date,
			// not against the incomplete tasks.
			missedTasksScore = (float)missedTasks.Count / baselinedAsCompleteTasks.Count * 100.00f;
			// A plain ratio rather than a percentage; for example, 8 finished out of 10 due gives
			// 0.8.
			beiScore = (float)beiNumerator / beiDenominator;
			DateTime dtNow = DateTime.Now;
			CriticalPath cp = new CriticalPath(project, appDataFolder);
			// The longest path is calculated up to the latest-finishing task found during the
			// scan; a non-zero result means failure, and the error text is read from CalcError.
			int calcresult = cp.calculatePath(dtNow, latestFinishTask);

			// computeCPLI on the tail end task.
			if (calcresult != 0)
			{
				messages.Add("The critical path length index could not be calculated due to the following error while calculating the longest path:<p>" + cp.CalcError);
			}
			else
			{
				cpliFloat = cp.slackOfTask(latestFinishTask);
				cpliLength = cp.LongestPathLength;
				// CPLI is (length + float) / length; for example, a length of 100 with a float of
				// -10 gives 0.9, and zero float gives 1.
				cpliScore = (float)(cpliLength + cpliFloat) / cpliLength;
			}
			return true;
		}


		/// <summary>
		/// Determine if the task has a hard constraint (MFO, MSO, SNLT, FNLT)
		/// </summary>
		/// <param name="task"></param>
		/// <returns></returns>
		private bool haveHardConstraint(Task task)
		{
			// The numeric codes follow the constraint types named in the case comments; any other
			// constraint type is not hard and leaves the counters unchanged.
			int constraintType = ProjectUtils.ParseProjectInt(task.ConstraintType);

			switch (constraintType)
			{
				// MFO
				case 3:
					mfotasks++;
					return true;
				// MSO
				case 2:
					msotasks++;
					return true;
				// SNLT
				case 5:
					snlttasks++;
					return true;
				// FNLT
				case 7:
					fnlttasks++;
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// This method and the other count methods return 0 before the first calculate call, when
		/// the dictionaries are still null.
		/// </summary>
		public int numTotalTasks()
		{
			if (totalTasks != null)
				return totalTasks.Count;
			else
				return 0;
		}

		public int numCompleteTasks()
		{
			if (completeTasks != null)
				return completeTasks.Count;
			else
				return 0;
		}

		public int numIncompleteTasks()
		{
			if (incompleteTasks != null)
				return incompleteTasks.Count;
			else
				return 0;
		}

		public int numBaselineTasks()
		{
			if (baselinedAsCompleteTasks != null)
				return baselinedAsCompleteTasks.Count;
			else
				return 0;
		}

		public int messageCount()
		{
			if (messages != null)
				return messages.Count;
			else
				return 0;
		}

		/// <summary>
		/// This is null until calculate has run, and it is the same list instance that the next run
		/// clears.
		/// </summary>
		public List<string> Messages
		{
			get
			{
				return messages;
			}
		}

		public float MissingLogicScore
		{
			get
			{
				return this.missingLogicScore;
			}
		}

		public Dictionary<int, Task> MissingLogicTasks
		{
			get
			{
				return this.missingLogicTasks;
			}
		}

		public Dictionary<int, Task> HaveLeadTasks
		{
			get
			{
				return this.haveLeadTasks;
			}
		}

		public Dictionary<int, Task> HaveLagTasks
		{
			get
			{
				return this.haveLagTasks;
			}
		}

		public float HaveLagScore
		{
			get
			{
				return this.haveLagScore;
			}
		}

		public float RelTypeScore
		{
			get
			{
				return this.relTypeScore;
			}
		}


		public Dictionary<int, Task> RelTypeTasks
		{
			get
			{
				return this.relTypeTasks;
			}
		}

		/// <summary>
		/// The match is exact and case-sensitive; any other string, such as "fs", returns 0.
		/// </summary>
		public int getLinksByType(string linkType)
		{
			switch (linkType)
			{
				case "FS":
					return fslinks;
				case "FF":
					return fflinks;
				case "SS":
					return sslinks;
				case "SF":
					return sflinks;
			}
			return 0;
		}

		/// <summary>
		/// The match is exact and case-sensitive; an unrecognised constraint name returns 0.
		/// </summary>
		public int getCountByConstraint(string type)
		{
			switch (type)
			{
				case "MFO":
					return mfotasks;
				case "MSO":
					return msotasks;
				case "SNLT":
					return snlttasks;
				case "FNLT":
					return fnlttasks;
			}
			return 0;
		}

		public Dictionary<int, Task> HardConstraintTasks
		{
			get
			{
				return this.hardConstraintTasks;
			}
		}

		public float HardConstraintScore
		{
			get
			{
				return this.hardConstraintScore;
			}
		}

		public Dictionary<int, Task> HighFloatTasks
		{
			get
			{
				return this.highFloatTasks;
			}
		}

		public Dictionary<int, Task> NegativeFloatTasks
		{
			get
			{
				return this.negativeFloatTasks;
			}
		}

		public float HighFloatScore
		{
			get
			{
				return this.highFloatScore;
			}
		}

		public float NegativeFloatScore
		{
			get
			{
				return this.negativeFloatScore;
			}
		}

		public Dictionary<int, Task> HighDurationTasks
		{
			get
			{
				return this.highDurationTasks;
			}
		}

		public float HighDurationScore
		{
			get
			{
				return this.highDurationScore;
			}
		}

		public Dictionary<int, Task> InvalidDatesTasks
		{
			get
			{
				return this.invalidDatesTasks;
			}
		}

		public Dictionary<int, Task> NoAssignedResourcesTasks
		{
			get
			{
				return this.noAssignedResourcesTasks;
			}
		}

		public Dictionary<int, Task> MissedTasks
		{
			get
			{
				return this.missedTasks;
			}
		}

		public float MissedTasksScore
		{
			get
			{
				return this.missedTasksScore;
			}
		}

		public Dictionary<int, Task> BEITasks
		{
			get
			{
				return this.beiTasks;
			}
		}

		public float BEIScore
		{
			get
			{
				return this.beiScore;
			}
		}

		public int BEINumerator
		{
			get
			{
				return this.beiNumerator;
			}
		}

		public int BEIDenominator
		{
			get
			{
				return this.beiDenominator;
			}
		}

		/// <summary>
		/// Because this value only changes inside calculate, it is useful for polling only while
		/// calculate runs on another thread.
		/// </summary>
		public int AmountCompleted
		{
			get
			{
				return this.amountCompleted;
			}
		}

		public float CpliScore
		{
			get
			{
				return this.cpliScore;
			}
		}

		public int CpliFloat
		{
			get
			{
				return this.cpliFloat;
			}
		}

		public int CpliLength
		{
			get
			{
				return this.cpliLength;
			}
		}

		public DateTime LatestFinish
		{
			get
			{
				return this.latestFinish;
			}
		}

		/// <summary>
		/// This is null if no non-subproject task was found or if calculate has not run yet.
		/// </summary>
		public Task LatestFinishTask
		{
			get
			{
				return this.latestFinishTask;
			}
		}
	}
}
