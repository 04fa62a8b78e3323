/*
 * Scores the share of unfinished work with no successor: tasks that CriteriaUtils reports as
 * missing successors, as a percentage of non-summary tasks without an actual finish.
 * PerformCalculation resets the fields, then in one pass over the non-null tasks records matches
 * and counts the total independently, and divides at the end.
 */
using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria
{
	/// <summary>
	/// Missing Successors 
	///     Score Type - Percentage
	///     Score - Number of unfinished tasks with no successors
	/// </summary>
	public class MissingSuccessors : ISPACriteria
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
			return "Missing Successors";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			string criteriaDescription = "Almost every task should have a successor, with a few exceptions like the end of project milestone.\r\n\r\n";
			criteriaDescription += "The question to ask is: 'If the output of the task's effort does not go to anyone else, why are we doing the work?'\r\n\r\n";
			criteriaDescription += "The calculation is tasks that are missing successors as a percentage of incomplete tasks &amp; milestones.";
			return criteriaDescription;
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id()
		{
			return "{8D2852AE-4DC5-45e5-BE00-305AA31D00D9}";
		}

		/// <summary>
		/// Always returns true; null entries are skipped and add to neither count.
		/// </summary>
		public bool PerformCalculation(List<IBelrovelTask> tasks)
		{
			bool calcPassed = true;

			// Initialize
			Reset();

			CriteriaUtils utils = new CriteriaUtils();

			// Get a count of incomplete tasks and milestones with missing successors
			foreach(IBelrovelTask task in tasks)
			{
				if(task != null)
				{
					// Which tasks count as missing successors is decided entirely by
					// CriteriaUtils; this test runs whether or not the task also enters the total.
					if(utils.IsMissingSuccessors(task))
					{
						matchCount++;
						markedTasks.Add(task.UniqueID);
					}

					// DateTime.MinValue means no actual finish, so only unfinished non-summary
					// tasks, milestones included, enter the total.
					if(task.ActualFinish == DateTime.MinValue && !task.Summary)
						totalCount++;
				}
			}

			// For example, 3 matches among 60 unfinished tasks gives 3 / 60 * 100 = 5; with no
			// unfinished tasks the score stays 0.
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
		/// Returns the internal list itself; Reset clears it in place.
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
		/// LowerIsBetter grading with Left 2 and Middle 6.
		/// </summary>
		public ScoringStructure GetDefaultScoring()
		{
			ScoringStructure scoring = new ScoringStructure();
			scoring.GradeType = GradingType.LowerIsBetter;
			scoring.Left = 2;
			scoring.Middle = 6;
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
