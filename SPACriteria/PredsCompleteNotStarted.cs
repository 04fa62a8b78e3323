/*
 * Finds non-summary tasks that have not started although every predecessor is complete, as a
 * percentage of all non-null non-summary tasks. PerformCalculation resets the fields, builds
 * predecessor lists with TaskDependencyHelper and a UniqueID-keyed map of the tasks, then checks
 * each candidate's predecessors through that map. CriteriaUtils decides whether a task has
 * predecessors and the percent-complete tests.
 */
using System;
using System.Collections.Generic;

using SPACommon;

namespace SPACriteria
{
	/// <summary>
	/// Predecessors Complete but Successors Not Started
	/// Score Type - Percentage
	/// Score - Number of unstarted tasks whose predecessors are all complete
	/// </summary>
	public class PredsCompleteNotStarted : ISPACriteria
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
			return "Predecessors Complete Task Not Started";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "Schedule progress should drive the end dates of the program. Not scheduling forward or leaving incomplete work in the past does not allow for a true picture of the project status and projected end date.";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id()
		{
			return "{8368B679-A677-4251-BE49-49FFA82D3342}";
		}

		public bool PerformCalculation(List<IBelrovelTask> tasks)
		{
			bool calcPassed = true;

			// Initialize
			Reset();

			CriteriaUtils utils = new CriteriaUtils();

			// We need a list of predecessors so we know what tasks we're missing
			TaskDependencyHelper taskDependency = new TaskDependencyHelper(tasks);

			// Add tasks to a map so we have quick access via the UID
			System.Collections.Generic.Dictionary<string, IBelrovelTask> taskMap = new Dictionary<string, IBelrovelTask>();
			// Dictionary.Add throws on a repeated key, so two tasks sharing a UniqueID make the
			// calculation end with an exception.
			foreach (IBelrovelTask task in tasks)
			{
				if (task != null)
					taskMap.Add(task.UniqueID.ToString(), task);
			}

			// Make sure that predecessors are all 100% completed
			foreach(IBelrovelTask task in tasks)
			{
				if(task != null)
				{
					if (!task.Summary)
					{
						// Every non-summary task is counted, whether or not it has predecessors or
						// has started.
						totalCount++;

						if (!utils.IsMissingPredecessors(task))
						{
							bool valid = true;
							// Only tasks at zero percent complete that have an entry in the
							// predecessor lists are examined further.
							if (utils.PctEqZero(task) && taskDependency.Predecessors.ContainsKey(task.UniqueID.ToString()))
							{
								List<string> ids = taskDependency.Predecessors[task.UniqueID.ToString()];
								foreach(string Id in ids)
								{
									// The indexer throws KeyNotFoundException if a listed
									// predecessor ID has no entry in taskMap.
									IBelrovelTask predTask = taskMap[Id];
									if(utils.PctLT100(predTask))
									{
										// failed
										valid = false;
										// One predecessor under 100 percent is enough to reject
										// the task, so the remaining predecessors are not checked.
										break;
									}
								}

								// For example, with predecessors at 100 and 100 percent the task
								// matches; at 100 and 60 percent it does not.
								if (valid)
								{
									matchCount++;
									markedTasks.Add(task.UniqueID);
								}
							}
						}
					}
				}
			}

			// Lastly, set the score
			if (totalCount > 0)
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
