/*
 * Scores a task list by how many non-milestone, non-summary tasks last under five days, as a
 * percentage of the effort tasks that CriteriaUtils recognizes. PerformCalculation first calls
 * Reset, then makes one pass that counts matches and the effort-task total independently, records
 * each match's UniqueID, and divides at the end. The getters only read what the last
 * PerformCalculation left in the fields, so they are meaningful only after it has run.
 */
using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria
{
	/// <summary>
	/// Duration 5 days 
	///     Score Type - Percentage
	///     Score - Number of tasks with a duration of less than 5 days
	/// </summary>
	public class Duration5Days : ISPACriteria
	{
		#region Private

		private string lastError = "";
		/// <summary>
		/// Holds the UniqueID of each matched task in input order; GetMarkedTasks hands out this
		/// same list, which Reset clears in place.
		/// </summary>
		private List<string> markedTasks = new List<string>();
		private int matchCount;
		private int totalCount;
		/// <summary>
		/// Stays at the 0 set by Reset when no effort tasks are found.
		/// </summary>
		private float score;

		#endregion

		#region ISPACriteria Members

		public string CriteriaName()
		{
			return "Duration < 5 Days";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			string criteriaDescription = "Task durations should generally be between 5 and 20 working days.\r\n\r\n";
			criteriaDescription += "Too much detail can make the schedule unreadable, unmaintainable, and ultimately unusable as a management tool. Too little detail can make the schedule little more than window dressing. Sufficient detail must exist to clearly identify all the key deliverables and must contain enough information to know what state the project is in at any given point in time.\r\n\r\n";
			criteriaDescription += "Industry consensus is that near term tasks should be a week to a month in length. When less than a week, you will spend more time maintaining and updating the schedule than is practical. When more than a month, you will not be able to get an accurate estimate of progress and forecasted completion dates.\r\n\r\n";
			criteriaDescription += "Calculation is tasks with a duration of less than 5 days as a percentage of effort tasks.";
			return criteriaDescription;
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id()
		{
			return "{42F6FE7C-37DA-484f-BAC5-705192CB8B21}";
		}

		/// <summary>
		/// Always returns true; null entries in tasks are skipped and add to neither count.
		/// </summary>
		public bool PerformCalculation(List<IBelrovelTask> tasks)
		{
			bool calcPassed = true;

			// Initialize
			Reset();

			CriteriaUtils utils = new CriteriaUtils();

			// Get a count of tasks with duration < 5 days (not milestone)
			foreach(IBelrovelTask task in tasks)
			{
				if(task != null)
				{
					// A short milestone or summary task is not matched even though it passes the
					// duration test.
					if(utils.DurationEvaluation(task, DurationUnits.Days, DurationEvalutator.LessThan, 5) &&
					   !task.Milestone && !task.Summary)
					{
						matchCount++;
						markedTasks.Add(task.UniqueID);
					}
							

					// Checked on its own for every non-null task, not only for matched ones, so
					// the denominator covers every effort task.
					if(utils.IsEffortTask(task))
						totalCount++;
				}
			}

			// The guard keeps a float division by zero from producing NaN or infinity; for example
			// 3 matches out of 12 effort tasks gives 3 / 12 * 100 = 25.
			if(totalCount > 0)
				score = ((float)matchCount / totalCount) * 100;

			return calcPassed;
		}

		public float GetScore()
		{
			return score;
		}

		public int GetMatched()
		{
			return matchCount;
		}

		public int GetTotal()
		{
			return totalCount;
		}

		public List<string> GetMarkedTasks()
		{
			return this.markedTasks;
		}

		public void Reset()
		{
			ResetLastError();
			this.markedTasks.Clear();

			this.score = 0;
			this.matchCount = 0;
			this.totalCount = 0;
		}

		public string LastError()
		{
			return this.lastError;
		}

		#endregion

		#region Private Methods

		private void ResetLastError()
		{
			this.lastError = "";
		}

		public bool HasInputs()
		{
			return false;
		}

		public List<CriteriaInput> GetInputs()
		{
			return null;
		}

		public void SetInputs(List<CriteriaInput> inputs)
		{
		}

		public ScoringStructure GetDefaultScoring()
		{
			ScoringStructure scoring = new ScoringStructure();
			scoring.GradeType = GradingType.LowerIsBetter;
			scoring.Left = 25;
			scoring.Middle = 35;
			scoring.Right = 0;
			return scoring;
		}

		public string AdditionalInformation()
		{
			return "";
		}

		public ScoreType CriteriaScoreType()
		{
			return ScoreType.Percentage;
		}

		#endregion
	}
}
