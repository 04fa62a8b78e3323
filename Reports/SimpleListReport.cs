/*
 * Describes the Simple List report. It takes its Id from ReportTypeIds and does no rendering
 * itself: RunReport and DisplayReport ignore their input and return true, so no error is ever
 * recorded. It requires report settings and lists six external renderer ids. These include the id
 * that Scorecard supports and the one HardContraintsReport supports.
 */
using System.Collections.Generic;
using SPACommon;
using SPACommon.Objects;
using System.Windows;
using SPAInternal;


namespace Reports
{
	public class SimpleListReport : ISPAReport
	{
		private bool hadError = false;
		private string lastError = "";

		#region ISPAReport Members

		public string Id
		{
			get { return ReportTypeIds.SimpleListId; }
		}

		public string ReportName
		{
			get { return "Simple List"; }
		}

		public string ReportDescription
		{
			get { return "A row based report where each criteria and corresponding score is listed left to right, one line per criteria."; }
		}

		/// <summary>
		/// Nothing is computed; the data parameters are not read.
		/// </summary>
		public bool RunReport(Dictionary<string, List<IBelrovelTask>> tasks, Dictionary<string, List<Score>> scores, List<string> inputNames, object data)
		{
			return true;
		}

		public bool DisplayReport()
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

		/// <summary>
		/// A fresh list is returned on every read, so callers may change it freely.
		/// </summary>
		public List<string> SupportedRenderers
		{
			get { return new List<string>() { "{50B01824-30A3-453c-8E3B-B6A9690840F9}", 
				"{858012B2-1206-4516-A4C7-2BFEDC45A220}", "{6F7CCEF9-C347-4e4a-9009-1C9F2D3470CF}", 
				"{92E010F0-5618-4c00-B5B4-39D58A4E1894}", "{7E77349D-E33D-4458-9736-63CA183E5F8F}", "{6C818566-AED2-43eb-B7ED-43518425623C}"}; }
		}

		#endregion
	}
}
