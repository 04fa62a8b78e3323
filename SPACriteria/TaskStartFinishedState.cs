/*
 * Counts tasks that have an actual start or an actual finish, depending on two Boolean inputs, and
 * reports the count as a raw score. The constructor builds eight inputs and PerformCalculation
 * reads them by position, not by name, so their order is a fixed contract with any list passed to
 * SetInputs. Reset runs after the inputs are read, and every non-null task adds to the total.
 */
using System;
using System.Collections.Generic;
using SPACommon;

namespace SPACriteria
{
	/// <summary>
	/// TaskStartFinishedState 
	///     Score Type - Raw number
	///     Score - Number of tasks of criteria type
	/// </summary>
	public class TaskStartFinishedState : ISPACriteria
	{
		#region Private

		private float score;
		private int matchCount;
		private int totalCount;

		// This is the provided parameter listed, along with some inputs
		List<CriteriaInput> inputs;

		private string lastError = "";
		private List<string> markedTasks = new List<string>();
		private string additionalInformation = "";

		#endregion

		#region Constructor
		/// <summary>
		/// The TaskStartFinishedState criteria represents calculations involving tasks with a task start,
		/// finish, or a start or finish (within a range).
		/// </summary>
		public TaskStartFinishedState()
		{
			// Positions matter: indexes 0 and 1 select the actual-start and actual-finish tests,
			// while 2 to 4 and 5 to 7 each hold a flag, an operator and a day count; the names
			// 'Within' and 'Days' each occur twice, so only position tells them apart.
			inputs = new List<CriteriaInput>();
			// Added Start and Finish
			inputs.Add(new CriteriaInput("Started", CriteriaInputType.Boolean, false));
			inputs.Add(new CriteriaInput("Finished", CriteriaInputType.Boolean, false));
			inputs.Add(new CriteriaInput("Starts", CriteriaInputType.Boolean, true));		// Default value is true
			inputs.Add(new CriteriaInput("Within", CriteriaInputType.Operator, CriteriaOperatorType.GreaterThan));
			inputs.Add(new CriteriaInput("Days", CriteriaInputType.Integer, 0));
			inputs.Add(new CriteriaInput("Finishes", CriteriaInputType.Boolean, false)); // Default value = false
			inputs.Add(new CriteriaInput("Within", CriteriaInputType.Operator, CriteriaOperatorType.GreaterThan));
			inputs.Add(new CriteriaInput("Days", CriteriaInputType.Integer, 0));
		}
		#endregion

		#region ISPACriteria Members

		public string CriteriaName()
		{
			return "Task Start Finished State";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "Represents tasks that have started or finished (based on inputs) or are starting or finishing within the number of days specified.";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id()
		{
			return "{03A1384F-98B4-4cfc-BC28-839A4C97FC29}";
		}

		public string LastError()
		{
			return lastError;
		}

		/// <summary>
		/// Always returns true; a conversion throws if an input value does not convert, and a list
		/// with fewer than eight inputs raises an index error.
		/// </summary>
		public bool PerformCalculation(List<IBelrovelTask> tasks)
		{
			// Each value goes through ToString before conversion, so a bool or a string such as
			// True is accepted.
			bool starts = System.Convert.ToBoolean(inputs[0].InputValue.ToString());
			bool finishes = System.Convert.ToBoolean(inputs[1].InputValue.ToString());
			bool StartsFinishes = System.Convert.ToBoolean(inputs[2].InputValue.ToString());
			// Parsed in base 10, so the Days input must render as a plain decimal integer string.
			int inputDays = System.Convert.ToInt32(inputs[4].InputValue.ToString(), 10);
			CriteriaOperatorType operatorType = (CriteriaOperatorType)inputs[3].InputValue;
			bool WithinFinish = System.Convert.ToBoolean(inputs[5].InputValue.ToString());
			int inputFinDays = System.Convert.ToInt32(inputs[7].InputValue.ToString(), 10);
			CriteriaOperatorType operatorTypeFin = (CriteriaOperatorType)inputs[6].InputValue;
			Reset();

			foreach (IBelrovelTask task in tasks)
			{
				bool matched = false;

				if(task != null)
				{
					// The two tests are ORed: with both inputs true a task matches if it has
					// either an actual start or an actual finish, and with both false nothing
					// matches.
					if(starts)
					{
						if (task.ActualStart != DateTime.MinValue)
							matched = true;
					}
					if(finishes)
					{
						if (task.ActualFinish != DateTime.MinValue)
							matched = true;
					}

					if (matched)
					{
						matchCount++;
						markedTasks.Add(task.UniqueID);
					}
					// Total is simply the number of tasks processed
					totalCount++;
				}
			}

			// The score is the plain match count, for example 7 matched out of 30 tasks gives 7.
			score = matchCount;
			return true;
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
			return markedTasks;
		}

		public void Reset()
		{
			ResetLastError();
			this.markedTasks.Clear();

			this.score = 0;
			this.matchCount = 0;
			this.totalCount = 0;
		}

		public bool HasInputs()
		{
			return true;
		}

		public List<CriteriaInput> GetInputs()
		{
			return inputs;
		}

		/// <summary>
		/// A null list is ignored; a replacement must keep the constructor's order and hold at
		/// least eight entries.
		/// </summary>
		public void SetInputs(List<CriteriaInput> inputs)
		{
			if (inputs != null)
				this.inputs = inputs;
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
			return ScoreType.RawValue;
		}

		#endregion

		#region Private Methods

		private void ResetLastError()
		{
			this.lastError = "";
		}

		#endregion
	}
}
