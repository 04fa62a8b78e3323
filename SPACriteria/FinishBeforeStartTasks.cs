/*
 * Counts tasks whose actual finish is before their actual start, as judged by CriteriaUtils, and
 * reports that count as a raw score. PerformCalculation resets the fields, then in one pass
 * records each match's UniqueID and counts effort tasks separately. A percentage is also stored in
 * score, while GetScore reports the match count itself, in line with the RawValue score type.
 */
using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria
{
	/// <summary>
	/// FinishBeforeStartTasks 
	///     Score Type - Raw number
	///     Score - Number of tasks with actual finish before actual start
	/// </summary>
	public class FinishBeforeStartTasks : ISPACriteria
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
			return "Actual Finish Before Actual Start";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "An actual finish date should never be before an actual start date.\r\n\r\nCalculation is tasks with actual finish dates before the actual start dates as a percentage of effort tasks.";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id()
		{
			return "{412F29BA-5A84-48e0-8717-0EBD2BECE04F}";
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

			// Get a count of effort tasks and tasks finishing before they start
			foreach(IBelrovelTask task in tasks)
			{
				if(task != null)
				{
					// The match test and the effort-task test are independent, so every non-null
					// task goes through both checks.
					if(utils.IsActualFinishBeforeStart(task))
					{
						matchCount++;
						markedTasks.Add(task.UniqueID);
					}

					if(utils.IsEffortTask(task))
						totalCount++;
				}
			}

			// For example, 2 matches among 40 effort tasks stores 5 in score, while GetScore still
			// returns 2.
			if(totalCount > 0)
				score = ((float)matchCount / totalCount) * 100;

			return calcPassed;
		}

		/// <summary>
		/// Returns the raw match count rather than score, consistent with CriteriaScoreType
		/// returning RawValue.
		/// </summary>
		public float GetScore()
		{
			return matchCount;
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

		/// <summary>
		/// Grades on a BooleanGrade basis with Middle set to 1 and the other bounds set to 0.
		/// </summary>
		public ScoringStructure GetDefaultScoring()
		{
			ScoringStructure scoring = new ScoringStructure();
			scoring.GradeType = GradingType.BooleanGrade;
			scoring.Left = 0;
			scoring.Middle = 1;
			scoring.Right = 0;
			return scoring;
		}

		public string AdditionalInformation()
		{
			return "";
		}

		public ScoreType CriteriaScoreType()
		{
			return ScoreType.RawValue;
		}

		#endregion
	}
}
