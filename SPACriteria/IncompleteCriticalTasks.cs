/*
 * Measures how much of the unfinished work is critical: incomplete critical tasks as a percentage
 * of incomplete tasks, with both tests delegated to CriteriaUtils. PerformCalculation resets the
 * fields, makes one pass over the non-null tasks, adds matched UniqueIDs to markedTasks and
 * divides at the end; the getters return those stored results.
 */
using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria
{
	/// <summary>
	/// Incomplete critical tasks 
	///     Score Type - Percentage
	///     Score - Number of incomplete critical tasks
	/// </summary>
	public class IncompleteCriticalTasks : ISPACriteria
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
			return "Incomplete Critical Tasks";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "The Critical Path is one of the most important areas of the program schedule. It is usually the most difficult, time-consuming, and technically challenging portion of the schedule. It should represent a small portion of the overall program schedule.\r\n\r\nThis score measures the percent of all incomplete tasks that are critical.";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id()
		{
			return "{524E04BA-9243-44de-9C6E-692998D91DA5}";
		}

		/// <summary>
		/// Always returns true; null entries add to neither count.
		/// </summary>
		public bool PerformCalculation(List<IBelrovelTask> tasks)
		{
			bool calcPassed = true;

			// Initialize
			Reset();

			CriteriaUtils utils = new CriteriaUtils();

			// Get a count of incomplete tasks and of incomplete critical tasks
			foreach(IBelrovelTask task in tasks)
			{
				if(task != null)
				{
					// Tested apart from the total below, so each non-null task is checked against
					// both conditions.
					if(utils.IsIncompleteCriticalTask(task))
					{
						matchCount++;
						markedTasks.Add(task.UniqueID);
					}

					// Only incomplete tasks form the denominator, so finished tasks cannot dilute
					// the percentage.
					if(utils.IsIncompleteTask(task))
						totalCount++;
				}
			}

			// Without incomplete tasks the score stays 0; otherwise, for example, 4 critical out
			// of 20 incomplete tasks gives 4 / 20 * 100 = 20.
			if(totalCount > 0)
			{
				score = ((float)matchCount / totalCount) * 100;
			}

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
		/// Returns the live list, which the next Reset or PerformCalculation clears.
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
		/// LowerIsBetter grading with Left 15 and Middle 25 on the percentage score.
		/// </summary>
		public ScoringStructure GetDefaultScoring()
		{
			ScoringStructure scoring = new ScoringStructure();
			scoring.GradeType = GradingType.LowerIsBetter;
			scoring.Left = 15;
			scoring.Middle = 25;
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
