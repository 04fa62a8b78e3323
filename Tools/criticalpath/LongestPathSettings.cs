using System;

namespace SPA.Tools.criticalpath
{
	/// <summary>
	/// Settings for calculating the longest path.
	/// </summary>
	public class LongestPathSettings
	{
		/// <summary>
		/// The indicator for whether or not to use the Baseline dates for the longest path.
		/// </summary>
		public bool LongestPathUseBaseline { get; set; }

		/// <summary>
		/// The indicator for whether or not to show only one longest path.
		/// </summary>
		public bool LongestPathShowOnePath { get; set; }

		/// <summary>
		/// The starting date for the longest path.
		/// </summary>
		public DateTime LongestPathStartDate { get; set; }

		/// <summary>
		/// The ending date for the longest path.
		/// </summary>
		public DateTime LongestPathEndDate { get; set; }

		/// <summary>
		/// The indicator for whether or not to use the Project Start Date for the longest path.
		/// </summary>
		public bool LongestPathUseProjectStart { get; set; }

		/// <summary>
		/// The indicator for whether or not to use the Project End Date for the longest path.
		/// </summary>
		public bool LongestPathUseProjectEnd { get; set; }

		/// <summary>
		/// The indicator for whether or not to use the Selected Task for the longest path.
		/// </summary>
		public bool LongestPathUseSelectedTask { get; set; }

		/// <summary>
		/// the files for the application.
		/// </summary>
		public string ApplicationDirectory { get; set; }
		/// <summary>
		/// The title for the application. Nothing in this class gives it a default or checks it, so
		/// it stays null until a caller sets it.
		/// </summary>
		public string ApplicationTitle { get; set; }
		/// <summary>
		/// This is kept apart from ApplicationDirectory. This class never derives one from the
		/// other or checks that they agree.
		/// </summary>
		public string ApplicationFolder { get; set; }
	}
}
