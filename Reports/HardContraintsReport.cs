/*
 * Builds a Word report, from a template, of the tasks that carry one of four hard constraint
 * types, and exposes it through the ISPAReport members. RunReport picks a file label and calls
 * Generate once per input name. Generate opens the template, sorts tasks into one dictionary per
 * constraint type and writes a header and a summary table. AddTableItem then appends a page with a
 * detail table for each non-empty type, and links the summary count to that table's bookmark. The
 * Word instance and the error state live in fields shared by these calls.
 */
using System;
using System.Collections.Generic;
using SPACommon;
using SPACommon.Objects;
using System.IO;
using System.Windows;
using SPAInternal;
using Microsoft.Office.Interop.Word;
using System.Reflection;


namespace Reports
{
	public class HardContraintsReport : ISPAReport
	{
		/// <summary>
		/// Passed by ref wherever an optional COM argument of the Word interop calls is left at its
		/// default.
		/// </summary>
		private object missing = System.Type.Missing;
		private object otrue = true;
		private object ofalse = false;
		private bool hadError = false;
		/// <summary>
		/// Created on the first Generate and reused by later calls, so several documents share one
		/// Word instance and DisplayReport can bring it forward.
		/// </summary>
		private _Application app = null;
		ReportUtils reportUtils = new ReportUtils();
		/// <summary>
		/// Numbers the bookmarks of detail tables within one document; reset per Generate, so a
		/// second document starts again at table1.
		/// </summary>
		private int tableId = 1;
		private string lastError = "";

		#region ISPAReport Members

		public string Id
		{
			get { return "{08BFEAF5-42F8-417f-89F9-E2ADED28D437}"; }
		}

		public string ReportName
		{
			get { return "Hard Constraints Report"; }
		}

		public string ReportDescription
		{
			get { return "A custom report that outlines hard constraints such as MFO, MSO, SNLT, FNLT."; }
		}

		/// <summary>
		/// Returns true without doing anything when Word was never started; if Word has been
		/// closed, reading ActiveWindow throws and the message is kept in lastError.
		/// </summary>
		public bool DisplayReport()
		{
			bool ok = true;
			try
			{
				if (app != null)
				{
					if (app.ActiveWindow != null)
					{
						OfficeUtils.ForceWordToForeground(app);
					}
				}
			}
			catch (Exception ex)
			{
				ok = false;
				lastError = ex.Message + ".  You may have already closed Microsoft Word.  To view the report, please select Analyze and save the report.";
			}
			return ok;
		}

		public bool RunReport(Dictionary<string, List<IBelrovelTask>> tasks, Dictionary<string, List<Score>> scores, List<string> inputNames, object data)
		{
			ResetError();
			string inName = "";
			if (tasks.Count > 0)
			{
				// The same label goes into every generated document, so two input files both print
				// "Multiple files".
				if (inputNames.Count == 1)
				{
					inName = inputNames[0];
				}
				else if (inputNames.Count > 1)
				{
					inName = "Multiple files";
				}
				else
				{
					inName = "No files";
				}
				foreach (string file in inputNames)
				{
					// Every name in inputNames must be a key of tasks; a missing key throws here,
					// outside Generate's try block.
					List<IBelrovelTask> fileTasks = tasks[file];
					// A file with no tasks prints DateTime.MinValue as its status date.
					if (!Generate(fileTasks, fileTasks.Count > 0 ? fileTasks[0].StatusDate : DateTime.MinValue, inName))
					{
						return false;
					}
				}
			}
			else
			{
				lastError = "No tasks to analyze";
				return false;
			}

			return !hadError;
		}


		#endregion

		public bool Generate(List<IBelrovelTask> tasks, DateTime statusDate, string fileName)
		{
			tableId = 1;
			bool ret = true;
			try
			{
				if (app == null)
				{
					app = reportUtils.StartWord();
				}
				if (app == null)
				{
					lastError = "Error launching Microsoft Word";
					return false;
				}
				app.Visible = true;
				object wordTemplate = Path.Combine(Win32Helper.GetSPATemplateLocation(), "Hard Constraints Report.dot");

				// Opens the template read-only without adding it to the recent-files list, so the
				// template itself is not overwritten.
				Microsoft.Office.Interop.Word.Document localDoc = app.Documents.Open(ref wordTemplate,
					ref missing, ref otrue, ref ofalse, ref missing, ref missing,
					ref missing, ref missing, ref missing, ref missing, ref missing,
					ref missing, ref missing, ref missing, ref missing, ref missing);

				Dictionary<string, IBelrovelTask> mfo = new Dictionary<string, IBelrovelTask>();
				Dictionary<string, IBelrovelTask> mso = new Dictionary<string, IBelrovelTask>();
				Dictionary<string, IBelrovelTask> snlt = new Dictionary<string, IBelrovelTask>();
				Dictionary<string, IBelrovelTask> fnlt = new Dictionary<string, IBelrovelTask>();
				// Two tasks with the same UniqueID in one constraint type make Add throw; the
				// catch below records it and the report stops.
				foreach (IBelrovelTask task in tasks)
				{
					switch (task.ConstraintType)
					{
						case ConstraintType.MFO:
							mfo.Add(task.UniqueID, task);
							break;
						case ConstraintType.MSO:
							mso.Add(task.UniqueID, task);
							break;
						case ConstraintType.SNLT:
							snlt.Add(task.UniqueID, task);
							break;
						case ConstraintType.FNLT:
							fnlt.Add(task.UniqueID, task);
							break;
					}
				}
				object oDirection = WdGoToDirection.wdGoToLast;
				object oLocation = WdGoToItem.wdGoToPage;
				localDoc.GoTo(ref oLocation,
					ref oDirection, ref missing, ref missing);
				// scroll to end
				object storyUnit = WdUnits.wdStory;
				// Text and tables are appended after the template's existing content.
				localDoc.ActiveWindow.Selection.EndKey(ref storyUnit, ref missing);
				//write report info.
				localDoc.ActiveWindow.Selection.TypeText("Project Filename: " + fileName);
				localDoc.ActiveWindow.Selection.TypeParagraph();
				localDoc.ActiveWindow.Selection.TypeText("Project Status Date:" + statusDate.ToShortDateString());
				localDoc.ActiveWindow.Selection.TypeParagraph();
				localDoc.ActiveWindow.Selection.TypeParagraph();

				Table table = reportUtils.CreateWordTable(localDoc, 2, 5, WdTableFormat.wdTableFormatElegant);
				table.Rows[1].Cells[1].Range.Text = "Hard Constraint";
				table.Rows[1].Cells[2].Range.Text = "Tasks";
				// The last argument picks the date column: the two finish constraints show Finish,
				// the two start constraints show Start.
				AddTableItem(2, table, "Must Finish On (Date)", mfo, localDoc, true);
				AddTableItem(3, table, "Must Start On (Date)", mso, localDoc, false);
				AddTableItem(4, table, "Start No Later Than (Date)", snlt, localDoc, false);
				AddTableItem(5, table, "Finish No Later Than (Date)", fnlt, localDoc, true);
				
				app.Visible = true;
				OfficeUtils.ForceWordToForeground(app);

			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				hadError = true;
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Fills one summary row; for a non-empty set it also adds a page with a table of Count+1
		/// rows (header plus one per task) and 4 columns, judging by the cells it writes.
		/// </summary>
		private void AddTableItem(int row, Table table, string itemName,Dictionary<string, IBelrovelTask> items, Microsoft.Office.Interop.Word.Document doc, bool useFinish)
		{
			table.Rows[row].Cells[1].Range.Text = itemName;
			if (items.Count > 0)
			{
				object storyUnit = WdUnits.wdStory;
				doc.ActiveWindow.Selection.EndKey(ref storyUnit, ref missing);
				object oPageBreak = WdBreakType.wdPageBreak;
				doc.ActiveWindow.Selection.Range.InsertBreak(ref oPageBreak);
				doc.ActiveWindow.Selection.EndKey(ref storyUnit, ref missing);
				doc.ActiveWindow.Selection.TypeText(itemName);
				Table subTable = reportUtils.CreateWordTable(doc, 4, items.Count + 1, WdTableFormat.wdTableFormatWeb1);
				object rName = "table" +tableId.ToString();
				object rangeobj = subTable.Range;
				// The bookmark name is the hyperlink target below; with only MSO and FNLT tasks
				// present, they become table1 and table2.
				doc.Bookmarks.Add(rName.ToString(), ref rangeobj);
				subTable.Rows[1].Cells[1].Range.Text = "Task";
				subTable.Rows[1].Cells[2].Range.Text = "ID";
				subTable.Rows[1].Cells[3].Range.Text = "Unique ID";
				subTable.Rows[1].Cells[4].Range.Text = itemName;
				int row2 = 2;
				foreach (string key in items.Keys)
				{
					IBelrovelTask task = items[key];
					string[] parts = task.UniqueID.Split(new char[] { '|' });
					// UniqueID must contain a '|' or this index throws; for "a|7" the Unique ID
					// column shows 7.
					string tuid = parts[1];
					subTable.Rows[row2].Cells[1].Range.Text = task.Name;
					subTable.Rows[row2].Cells[2].Range.Text = task.ID;
					subTable.Rows[row2].Cells[3].Range.Text = tuid;
					subTable.Rows[row2].Cells[4].Range.Text = useFinish ? task.Finish.ToShortDateString() : task.Start.ToShortDateString();
					row2++;
				}
				object displayText = items.Count.ToString();
				// Replaces the summary cell with the task count as a link that jumps to the detail
				// table's bookmark.
				doc.Hyperlinks.Add(
				table.Rows[row].Cells[2].Range, ref missing,
				ref rName, ref missing,
				ref displayText, ref missing);
				tableId++;
			}
			else
			{
				// Empty sets show "0" as plain text, with no page, bookmark or link.
				table.Rows[row].Cells[2].Range.Text = items.Count.ToString();
			}
		}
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
			get { return false; }
		}

		public bool BuiltInRenderer
		{
			get { return true; }
		}

		public List<string> SupportedRenderers
		{
			get { return new List<string>() { "{6C818566-AED2-43eb-B7ED-43518425623C}" }; }
		}

		#endregion

		/// <summary>
		/// Called at the start of RunReport so a failure from an earlier run is not reported again.
		/// </summary>
		private void ResetError()
		{
			lastError = "";
			hadError = false;
		}
	}
}
