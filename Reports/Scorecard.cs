/*
 * Describes a report that needs settings and an external renderer. RunReport and DisplayReport do
 * no work and return true, so HadError stays false and LastError stays empty. SupportedRenderers
 * names one renderer id, which also appears in SimpleListReport's list.
 */
using System.Collections.Generic;
using SPACommon;
using SPACommon.Objects;


namespace Reports
{
	public class Scorecard : ISPAReport
	{
		private bool hadError = false;
		string lastError = "";

		#region ISPAReport Members

		public string Id
		{
			get { return "{CEC25E60-6D04-49c1-B167-18C2A7500731}"; }
		}

		public string ReportName
		{
			get { return "Scorecard"; }
		}

		public string ReportDescription
		{
			get { return "A simple list of items displayed in the standard Belrovel scorecard format."; }
		}

		public bool DisplayReport()
		{
			return true;
		}

		/// <summary>
		/// All parameters are ignored.
		/// </summary>
		public bool RunReport(Dictionary<string, List<IBelrovelTask>> tasks, Dictionary<string, List<Score>> scores, List<string> inputNames, object data)
		{
			return true;
		}


		#endregion

		#region ISPAReport Members

		public bool HadError
		{
			get { return hadError; }
		}

		public string LastError
		{
			get { return lastError; }
		}

		public bool NeedsReportSettings
		{
			get { return true; }
		}

		public bool BuiltInRenderer
		{
			get { return false; }
		}

		public List<string> SupportedRenderers
		{
			// Builds a new list on each read, so a caller changing it affects no other caller.
			get { return new List<string>() {"{7E77349D-E33D-4458-9736-63CA183E5F8F}"}; }
		}

		#endregion
    }
}
