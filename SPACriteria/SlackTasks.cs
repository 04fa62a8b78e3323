using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria
{
	/// <summary>
	/// Slack Tasks
	///     Score Type - Percentage
	///     Score - Number of incomplete tasks whose total slack meets the comparison
	/// </summary>
	public class SlackTasks : ISPACriteria
	{
		#region Private

		private string lastError = "";
		private List<string> markedTasks = new List<string>();
		private int matchCount;
		private int totalCount;
		private float score;
		private List<CriteriaInput> inputs;

		#endregion

		/// <summary>
		/// The "Slack Tasks" criteria allows flexible calculations about tasks having to do with their TotalSlack values.
		/// The criteria compares the total slack of each task, in days, against the configured number of days.
		/// </summary>
		public SlackTasks()
		{
			inputs = new List<CriteriaInput>();
			inputs.Add(new CriteriaInput("Comparison", CriteriaInputType.Operator, CriteriaOperatorType.LessThan));
			inputs.Add(new CriteriaInput("Days", CriteriaInputType.Integer, 20));
			inputs.Add(new CriteriaInput("Actual Finish = NA", CriteriaInputType.Boolean, false));
		}

		#region ISPACriteria Members

		public string CriteriaName()
		{
			return "Slack Tasks";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "All schedules should have a reasonably small amount of slack or float. Large positive or negative slack values may indicate a poorly constructed schedule. Large negative slack indicates a logic error or a program that is no longer on track to meet its commitment dates. Large positive slack may indicate poor or missing logic.";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id()
		{
			return "{B4D315F2-E6DC-4427-89CA-2CE8AD47C4C2}";
		}

		public bool PerformCalculation(List<IBelrovelTask> tasks)
		{
			// Get the inputs as set into this criteria by the user
			int compareDays = 0;
			CriteriaOperatorType opType = CriteriaOperatorType.EqualTo;

			foreach (CriteriaInput input in inputs)
			{
				if (input.InputName == "Comparison")
					opType = (CriteriaOperatorType)input.InputValue;

				if (input.InputName == "Days")
					compareDays = (int)input.InputValue;
			}

			bool calcPassed = true;

			// Initialize
			Reset();

			CriteriaUtils utils = new CriteriaUtils();

			// Get a count of tasks with slack
			foreach(IBelrovelTask task in tasks)
			{
				if(task != null)
				{
					bool milestone = utils.IsMilestoneTask(task);
					bool summary = task.Summary;
					DateTime finish = task.ActualFinish;

					// Slack tasks do not consider milestones or complete tasks or summary tasks
					if(!summary && !milestone && finish == DateTime.MinValue && this.SlackConditionMet(utils, task, compareDays, opType))
					{
						// Slack calculations
						matchCount++;
						markedTasks.Add(task.UniqueID);
					}

					if(utils.IsIncompleteTask(task))
						totalCount++;
				}
			}

			if(totalCount > 0)
				score = ((float)matchCount / totalCount) * 100;

			return calcPassed;
		}

		private bool SlackConditionMet(CriteriaUtils utils, IBelrovelTask task, int days, CriteriaOperatorType opType)
		{
			bool matched = false;
			// Calculate Slack
			double slack = task.TotalSlack;

			// Returns a double indicating slack in minutes
			if (double.IsNaN(slack))
				return matched;

			// Get the int value
			Int32 slackDays = System.Convert.ToInt32(slack);
			// Convert to days
			slackDays = slackDays / 480;

			switch (opType)
			{
				case CriteriaOperatorType.EqualTo:
					if (slackDays == days)
						matched = true;
					break;
				case CriteriaOperatorType.GreaterThan:
					if (slackDays > days)
						matched = true;
					break;
				case CriteriaOperatorType.GreaterThanOrEqualTo:
					if (slackDays >= days)
						matched = true;
					break;
				case CriteriaOperatorType.LessThan:
					if (slackDays < days)
						matched = true;
					break;
				case CriteriaOperatorType.LessThanOrEqualTo:
					if (slackDays <= days)
						matched = true;
					break;
				case CriteriaOperatorType.NotEqual:
					if (days != slackDays)
						matched = true;
					break;
			}

			return matched;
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
			return true;
		}

		public List<CriteriaInput> GetInputs()
		{
			return this.inputs;
		}

		public void SetInputs(List<CriteriaInput> inputs)
		{
			if (inputs != null)
				this.inputs = inputs;
		}

		public ScoringStructure GetDefaultScoring()
		{
			ScoringStructure scoring = new ScoringStructure();
			scoring.GradeType = GradingType.LowerIsBetter;
			scoring.Left = 10;
			scoring.Middle = 15;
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
