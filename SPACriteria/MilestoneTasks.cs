/*
 * Reports milestones as a percentage of all non-null tasks, using each task's own Milestone flag
 * with no CriteriaUtils check. PerformCalculation resets the counters, counts every non-null task
 * into the total and each milestone into the matches, records matched UniqueIDs and computes the
 * score once the pass ends.
 */
using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria
{
	/// <summary>
	/// Milestone Tasks 
	///     Score Type - Percentage
	///     Score - Number of milestone tasks
	/// </summary>
	public class MilestoneTasks : ISPACriteria
	{
		#region Private
		private string lastError = "";
		private List<string> markedTasks = new List<string>();
		private int matchCount;
		private int totalCount;
		private float score;
		#endregion

		#region ISPACriteria Members

		public string CriteriaName()
		{
			return "Milestone Tasks";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "The schedule should be primarily made up of discrete tasks that have work associated with them. Summaries and Milestones are needed for reporting and program tracking but should not be the majority of the line items.";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id()
		{
			return "{8B0874BA-4695-4815-867D-43648423BEE7}";
		}

		/// <summary>
		/// Always returns true; summary tasks count toward the total like any other task.
		/// </summary>
		public bool PerformCalculation(List<IBelrovelTask> tasks)
		{
			bool calcPassed = true;

			// Initialize
			Reset();

			// Get a count of milestone tasks
			foreach(IBelrovelTask task in tasks)
			{
				if(task != null)
				{
					if(task.Milestone)
					{
						matchCount++;
						markedTasks.Add(task.UniqueID);
					}

					// Counted for every non-null task, milestone or not, so the total is simply
					// the non-null task count.
					totalCount++;
				}
			}

			// With 5 milestones among 50 tasks the score is 5 / 50 * 100 = 10; an empty or
			// all-null list leaves it at 0.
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

		/// <summary>
		/// Returns the internal list itself, which Reset clears on the next run.
		/// </summary>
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

		/// <summary>
		/// LowerIsBetter grading with Left 20 and Middle 30.
		/// </summary>
		public ScoringStructure GetDefaultScoring()
		{
			ScoringStructure scoring = new ScoringStructure();
			scoring.GradeType = GradingType.LowerIsBetter;
			scoring.Left = 20;
			scoring.Middle = 30;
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
