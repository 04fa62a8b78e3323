/*
 * Checks a Microsoft Project project for a circular dependency path and scores it by the number of
 * tasks on that path. Unlike the other criteria it works on interop Task objects, does not declare
 * ISPACriteria, and hands the Project itself to CircularPath.calculatePath. When a path is found,
 * every task in CP.ThePath is counted, its integer UniqueID marked, and a 'UniqueID (Name)' line
 * appended to additionalInformation for AdditionalInformation to return.
 */
using System;
using System.Collections.Generic;
using SPACommon;
using Microsoft.Office.Interop.MSProject;

namespace SPACriteria
{
	/// <summary>
    /// HaveCircularPath 
	///     Score Type - Raw number
	/// </summary>
	public class HaveCircularPath
	{
		#region Private
		private string lastError = "";
		private List<int> markedTasks = new List<int>();
		private int matchCount;
		private int totalCount;
		private float score;
		/// <summary>
		/// Report text built by PerformCalculation; Reset does not clear it, and the no-path branch
		/// does not touch it, so it keeps the last path found until a new path replaces it.
		/// </summary>
		private string additionalInformation="";

		#endregion

		#region ISPACriteria Members

		public string CriteriaName()
		{
			return "No Circular Paths";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "When there are circular paths in a project, the start dates on the path cannot be calculated correctly, and the schedule is considered corrupt.";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id()
		{
			return "{{BD96B8FD-CFE1-410e-8374-58D5F7C3BECD}}";
		}

		public bool PerformCalculation(Project project, List<Task> tasks)
		{
			bool calcPassed = true;

			//initialize
			Reset();

			//Calculate if we have a circular path
			CircularPath CP=new CircularPath();
			// True when CircularPath found a cycle; ThePath is read only in that case.
			bool HasPath = CP.calculatePath(project);

			if (HasPath)
			{
				this.additionalInformation = "Circular Path:\n\nUnique ID (Name)\n";
				foreach (Task crTask in CP.ThePath)
				{
					matchCount++;
					this.additionalInformation += crTask.UniqueID + " (" + crTask.Name + ")\n";
					markedTasks.Add(crTask.UniqueID);
				}
				// The score equals the path length, for example a cycle through 3 tasks gives 3.
				score = matchCount;
			}
			else
			{
				matchCount = 0;
				score = 0;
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
			// Always 0 here, since nothing after Reset sets totalCount.
			return totalCount;
		}

		public List<int> GetMarkedTasks()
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
			// Initialize the ScoringStructure
			ScoringStructure scoring = new ScoringStructure();

			// Call all.  The Boolean operator will set the S and use the A values.
			scoring.makeBoolean();
			return scoring;
		}

		public string AdditionalInformation()
		{
			return this.additionalInformation;
		}

		public ScoreType CriteriaScoreType()
		{
			return ScoreType.RawValue;
		}
		#endregion
	}
}
