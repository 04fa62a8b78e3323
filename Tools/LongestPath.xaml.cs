/*
 * Runs a longest-path trace over the active Microsoft Project plan and shows the result as an HTML
 * report inside the window. Window_Loaded restores the saved choices into the controls. calculate
 * writes the controls back into the settings, runs CriticalPath between the chosen start and end
 * (or up to the selected task) while a timer polls its progress, and then hands the paths to
 * buildReport. buildReport writes the report file and the browser control loads it. Clicking a
 * path link in the report is caught by WebBrowserResults_Navigating, which marks that path's tasks
 * in Project and applies a filter on the Marked field.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Windows.Threading;
using SPA.Tools.criticalpath;
using SPAInternal;
using SPAInternal.Objects;
using pculib;
using MSP = Microsoft.Office.Interop.MSProject;

namespace SPA.Tools
{
	public partial class LongestPath : Window
	{
		 #region Member Data
		/// <summary>
		/// Project application; if it is null when the window loads, a new instance is launched.
		/// </summary>
		private MSP._MSProject app;
		private LongestPathSettings settings;
		private DispatcherTimer displayTimer = null;
		private MSP.Project project = null;
		private SPLog log;
		/// <summary>
		/// The single task selected in Project when the window loaded; it is only meaningful while
		/// haveActiveTask is true.
		/// </summary>
		private MSP.Task activeTask;
		private bool haveActiveTask = false;
		/// <summary>
		/// Result of the last calculation; buildReport and filter both read its paths through
		/// taskListFromPath.
		/// </summary>
		private CriticalPath cp = null;
		/// <summary>
		/// Paths from the last calculation; a report link's 1-based path number indexes this list.
		/// </summary>
		private List<List<string>> paths = null;
        /// <summary>
        /// Placeholder for the optional COM arguments of OptionsCalculation.
        /// </summary>
        private object missing = Type.Missing;
		#endregion

		#region Constructor
		public LongestPath(MSP._MSProject app, LongestPathSettings settings)
		{
			this.app = app;
			this.settings = settings;
			this.Owner = System.Windows.Application.Current.MainWindow;
			InitializeComponent();
		}

		/// <summary>
		/// Leaves app null so that Window_Loaded launches Project itself.
		/// </summary>
		public LongestPath(LongestPathSettings settings)
		{
			app = null;
			this.settings = settings;
			this.Owner = System.Windows.Application.Current.MainWindow;
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Exposes the settings that calculate writes back from the controls, so the caller can
		/// read the user's last choices.
		/// </summary>
		public LongestPathSettings Settings
		{
			get { return this.settings; }
		}


		#region Event Handling
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// The log is created here, so ButtonHelp_Click relies on the window having loaded
			// first.
			log = new SPLog(System.IO.Path.Combine(settings.ApplicationFolder, "cp.log"), LogType.Info);

			if (app == null)
			{
				PCUtil pcu = new PCUtil();
				app = pcu.LaunchProject();
			}

			// Printing stays disabled until a report has been built.
			buttonPrint.IsEnabled = false;

			checkBoxStep3_1.IsChecked = settings.LongestPathUseBaseline;
			checkBoxStep3_2.IsChecked = settings.LongestPathShowOnePath;

			try
			{
				if (settings.LongestPathUseProjectStart)
				{
					radioButtonListStep1.SelectedIndex = 0;
				}
				else
				{
					radioButtonListStep1.SelectedIndex = 1;
					// A bad stored start date falls back to now; any other failure falls back to
					// the project start (index 0).
					try
					{
						dateTimePickerStep1.Value = settings.LongestPathStartDate;
					}
					catch(Exception)
					{
						dateTimePickerStep1.Value = DateTime.Now;
					}
				}
			}
			catch (Exception)
			{
				radioButtonListStep1.SelectedIndex = 0;
			}

			try
			{
				if (settings.LongestPathUseProjectEnd)
				{
					radioButtonListStep2.SelectedIndex = 0;
				}
				else
				{
					radioButtonListStep2.SelectedIndex = 1;
					try
					{
						dateTimePickerStep2.Value = settings.LongestPathEndDate;
					}
					catch(Exception)
					{
						dateTimePickerStep2.Value = DateTime.Now;
					}
				}
			}
			catch (Exception)
			{
				radioButtonListStep2.SelectedIndex = 0;
			}

			// Item 2 of the step 2 list is the "end at selected task" option, and it is enabled
			// only when exactly one task is selected.
			project = app.ActiveProject;
			haveActiveTask = false;
		
			if                      (   app.ActiveSelection != null 
				                         && app.ActiveSelection.Tasks != null 
				                         && app.ActiveSelection.Tasks.Count == 1 )
			{
				haveActiveTask = true;
				// Takes the first and only task from the one-item selection; the collection is
				// enumerated because it is a COM collection.
				foreach (MSP.Task t in app.ActiveSelection.Tasks)
				{
					activeTask = t;
					break;
				}
				WrapPanel wp = (WrapPanel)radioButtonListStep2.Items[2];
				wp.IsEnabled = true;
				labelStep2_Task.Content = activeTask.Name;
			}
			else
			{
				WrapPanel wp = radioButtonListStep2.Items[2] as WrapPanel;
				wp.IsEnabled = false; 
				labelStep2_Task.Content = "(no task selected)";
			}


			// Runs after the end-date choice above and can override it: a saved "selected task"
			// choice becomes index 2 when a task is selected, and otherwise falls back to project
			// end.
			try
			{
				if (haveActiveTask && settings.LongestPathUseSelectedTask)
				{
					radioButtonListStep2.SelectedIndex = 2;
				}
				else if (settings.LongestPathUseSelectedTask)
				{
					radioButtonListStep2.SelectedIndex = 0;
				}
			}
			catch (Exception)
			{
				radioButtonListStep2.SelectedIndex = 0;
			}

			this.Activate();
		}
				
		private void buttonCalculate_Click(object sender, RoutedEventArgs e)
		{
			// Clears the error state left by an earlier failed run before starting again.
			animatedProgressBar1.Value = 0.0;
			animatedProgressBar1.State = ActiproSoftware.Windows.Controls.OperationState.Normal;
			calculate(false);
		}
		#endregion

		#region Private Methods
		public void calculate(bool fromProjectToolbar)
		{
			this.Cursor = System.Windows.Input.Cursors.Wait;
			// When started from the Project toolbar, the end choice is forced to the selected
			// task, but only if exactly one task was selected at load.
			if (fromProjectToolbar && haveActiveTask)
			{
				radioButtonListStep2.SelectedIndex = 2;
			}

			// Controls are copied into settings first, and the rest of the method reads settings,
			// not the controls. In step 2, index 0 is project end, index 1 is a fixed date, and
			// index 2 is the selected task.
			settings.LongestPathUseBaseline = checkBoxStep3_1.IsChecked ?? false;
			settings.LongestPathShowOnePath = checkBoxStep3_2.IsChecked ?? false;
			settings.LongestPathStartDate = dateTimePickerStep1.Value != null ? (DateTime)dateTimePickerStep1.Value : DateTime.Now;
			settings.LongestPathEndDate = dateTimePickerStep2.Value != null ? (DateTime)dateTimePickerStep2.Value : DateTime.Now;
			settings.LongestPathUseProjectStart = radioButtonListStep1.SelectedIndex == 0;
			settings.LongestPathUseProjectEnd = radioButtonListStep2.SelectedIndex == 0;
			settings.LongestPathUseSelectedTask = radioButtonListStep2.SelectedIndex == 2;

			animatedProgressBar1.Value = 5;
			textBoxProgress.AppendText(System.DateTime.Now + "\r\n");
			textBoxProgress.AppendText("Calculating . . .\r\n");
			textBoxProgress.ScrollToEnd();



			// A new CriticalPath is built on every run, so the paths from the last run are
			// discarded.
			cp = new CriticalPath(project, settings.ApplicationFolder);
			cp.UseBaseline = settings.LongestPathUseBaseline;
			cp.ShowOnePath = settings.LongestPathShowOnePath;

			animatedProgressBar1.Value = 10;

			DateTime startDate;
			if (settings.LongestPathUseProjectStart)
			{
				startDate = (DateTime)project.Start;
			}
			else
			{
				startDate = settings.LongestPathStartDate;
			}

			DateTime endDate;
			if (settings.LongestPathUseProjectEnd)
			{
				endDate = (DateTime)project.Finish;
			}
			else
			{
				// This branch is reached only when step 2 is not project end, so index 1 means a
				// fixed date and anything else means the selected task's finish.
				if (radioButtonListStep2.SelectedIndex == 1)
				{
					endDate = settings.LongestPathEndDate;
				}
				else
				{
					endDate = (DateTime)activeTask.Finish;
				}
			}

			animatedProgressBar1.Value = 15;

			int retval = 0;
			// The timer is started before the call and stopped after it; its ticks read cp's
			// progress counters to drive the bar between 15 and 95.
			if (settings.LongestPathUseSelectedTask)
			{
				ConfigureDisplayTimer();
				displayTimer.Start();
				retval = cp.calculatePath(startDate, this.activeTask);
				displayTimer.Stop();
			}
			else
			{
				ConfigureDisplayTimer();
				displayTimer.Start();
				retval = cp.calculatePath(startDate, endDate);
				displayTimer.Stop();
			}

			this.Cursor = System.Windows.Input.Cursors.Arrow;
			// A nonzero return value means failure; the error text goes to both the progress box
			// and a message box, and no report is built.
			if (retval != 0)
			{
				animatedProgressBar1.State = ActiproSoftware.Windows.Controls.OperationState.Error;
				textBoxProgress.AppendText("ERROR: " + cp.CalcError + "\r\n");
				textBoxProgress.ScrollToEnd();
				MessageBox.Show(cp.CalcError, settings.ApplicationTitle);
				return;
			}

			animatedProgressBar1.Value = 100;

			long totalPaths = cp.TotalPaths;
			string suffix = "";
			if (totalPaths != 1) suffix = "s";
			
			// The format groups thousands, so 12345 shows as "12,345".
			textBoxProgress.AppendText("Found " + String.Format("{0:#,#}", totalPaths) + " path" + suffix + ".\r\n");
			textBoxProgress.ScrollToEnd();
			// Reports are built only for fewer than 1000 tied paths; otherwise the user is asked
			// to rerun with one path only.
			if (totalPaths < 1000)
			{
				paths = cp.CriticalPaths;
				string url = buildReport(settings.LongestPathShowOnePath);
				
				// writeFile returns an empty string when it fails and has already shown a message,
				// so navigation is skipped.
				if (url.Length > 0)
				{
					WebBrowserResults.Source =  new Uri(url);
				}

				buttonPrint.IsEnabled = true;
				textBoxProgress.AppendText(System.DateTime.Now + "\r\n");
				textBoxProgress.ScrollToEnd();
			}
			else
			{
				textBoxProgress.AppendText(System.DateTime.Now + "\r\n");
				textBoxProgress.ScrollToEnd();
				string verb = totalPaths == 1 ? "was" : "were";
				string msg = "There " + verb + " " + String.Format("{0:#,#}", totalPaths) + " path" + suffix + " that were tied for the longest path.\r\n";
				msg += "Please recalculate with the \"Show One Path Only\" option checked.";
				MessageBox.Show(msg);
			}
		}

		private void displayTimer_Tick(object sender, EventArgs e)
		{
			// Progress runs from 15 to 95. For example, with TotalProcessCount 200 each step is
			// worth 0.4, so ProcessCount 100 gives 15 + 40 = 55.
			double maxProgressBarValue = 80;	// (15 + 80) =  95.

			double totalProcessCount = cp.TotalProcessCount;
			double totalProgressValue = Math.Round(maxProgressBarValue / totalProcessCount, 2);
			double workDone = cp.ProcessCount;

			double done = workDone * totalProgressValue;
			animatedProgressBar1.Value = 15 + done;

			textBoxProgress.AppendText(cp.Status + "\r\n");
			textBoxProgress.ScrollToEnd();
		}

		/// <summary>
		/// Entry point used from the Project toolbar; it makes the selected task the end point.
		/// </summary>
		public void calculateToTask()
		{
			calculate(true);
		}

		/// <summary>
		/// Builds an XHTML page listing each path's tasks in a table, writes it to the application
		/// folder, and returns the file path, or an empty string if writing failed. With
		/// showOnePath set, only the first path's table is written, although the count shows every
		/// path.
		/// </summary>
		private string buildReport(bool showOnePath)
		{
			StringBuilder sb = new StringBuilder();

			string dateTime = System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString();

			// printPage in the head is the script that buttonPrint_Click calls through the browser
			// control.
			sb.AppendLine(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">");
			sb.AppendLine(@"<html xmlns=""http://www.w3.org/1999/xhtml"">");
			sb.AppendLine(@"<head>");
			sb.AppendLine(@"<meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"" />");
			sb.AppendLine(@"<title>Belrovel Project Analyzer - Trace Tool</title>");
			sb.AppendLine(@"<script type=""text/javascript""> ");
			sb.AppendLine(@"function printPage() { window.print(); } ");
			sb.AppendLine(@"</script> ");
			sb.AppendLine(@"<style type=""text/css""> ");
			sb.AppendLine(@"<!-- ");
			sb.AppendLine(@"body  {font: 80% Verdana, Arial, Helvetica, sans-serif; background: white; margin: 0; padding: 0; text-align: center; color: #000000;}");
			sb.AppendLine(@".twoColElsLtHdr #container { width: 51em; background: #FFFFFF; margin: 0 auto; border: 1px solid #000000; text-align: left;} ");
			sb.AppendLine(@".twoColElsLtHdr #header { background: #DDDDDD; padding: 0 10px; } ");
			sb.AppendLine(@".twoColElsLtHdr #header h1 { margin: 0; padding: 10px 0; }");
			sb.AppendLine(@".twoColElsLtHdr #mainContent {margin: 0 1em 0 1em; } ");
			sb.AppendLine(@"--> ");
			sb.AppendLine(@"</style>");
			// This comment marks the page as internet-zone content for the embedded browser.
			sb.AppendLine(@"<!-- saved from url=(0014)about:internet -->");
			sb.AppendLine(@"</head>");

			sb.AppendLine(@"<body class=""twoColElsLtHdr"">");

			sb.AppendLine(@"<div id=""container"">");
			sb.AppendLine(@" <div id=""header""><h1>Trace Tool</h1></div>");
			sb.AppendLine(@"<div id=""mainContent"">");
			sb.AppendLine(@"<h2>Results</h2>");
			// Project and task names go through htmlText so that characters such as < or & cannot
			// break the markup.
			sb.AppendLine(@"<p>Date: <strong>" + dateTime + @"</strong><br />Project File: <strong>" + htmlText(project.Name) + @"</strong></p>");
			sb.AppendLine(@"<p>Paths Found: <strong>" + paths.Count + @"</strong>");

			if (showOnePath)
			{
				sb.AppendLine(@"<br />(Only showing first path)");
			}

			sb.AppendLine(@"</p>");

			int pathNum = 1;
			foreach (List<string> path in paths)
			{
				List<MSP.Task> taskList = cp.taskListFromPath(path);
				
				string suffix = "";
				if (taskList.Count != 1) suffix = "s";

				if (taskList.Count > 0)
				{
					// The link's href is a data URI ending in the path number, which
					// WebBrowserResults_Navigating parses to pick the path to mark. Paths with no
					// tasks get plain text with no link.
					sb.AppendLine(@"<p><strong>Path #" + pathNum + @":</strong>  <a href=""data:text/html;charset=utf-8," + pathNum + @""">" + taskList.Count + @" task" + suffix + @"</a></p>");
				}
				else
				{
					sb.AppendLine(@"<p><strong>Path #" + pathNum + @":</strong>  " + taskList.Count + @" task" + suffix + @"</p>");									
				}
				sb.AppendLine(@"<table width=""95%"" border=""1"" cellspacing=""0"" cellpadding=""4"">");
				sb.AppendLine(@"<tr>");
				sb.AppendLine(@"<td><strong>Project</strong></td>");
				sb.AppendLine(@"<td><strong>ID</strong></td>");
				sb.AppendLine(@"<td><strong>UID</strong></td>");
				sb.AppendLine(@"<td><strong>Name</strong></td>");
				sb.AppendLine(@"</tr>");
				foreach (MSP.Task t in taskList)
				{
					sb.AppendLine(@"<tr>");
					sb.AppendLine(@"<td>" + htmlText(t.Project) + @"</td>");
					sb.AppendLine(@"<td>" + t.ID + @"</td>");
					sb.AppendLine(@"<td>" + t.UniqueID + @"</td>");
					sb.AppendLine(@"<td>" + htmlText(t.Name) + @"</td>");
					sb.AppendLine(@"</tr>");
				}
				sb.AppendLine(@"</table>");
				if (showOnePath)
				{
					break; 
				}
				pathNum++;
			}

			sb.AppendLine(@"<br/>");
			sb.AppendLine(@"</div>");
			sb.AppendLine(@"</div>");
			sb.AppendLine(@"</BODY>");
			sb.AppendLine(@"</HTML>");

			return writeFile(sb.ToString(), settings.ApplicationFolder, settings.ApplicationTitle);
		}

		/// <summary>
		/// Escapes the five HTML-special characters and returns an empty string for null. For
		/// example, Tom's &lt;A&amp;B&gt; becomes Tom&amp;#39;s &amp;lt;A&amp;amp;B&amp;gt;.
		/// </summary>
		private static string htmlText(string value)
		{
			if (value == null) return "";
			StringBuilder sb = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				switch (c)
				{
					case '&': sb.Append("&amp;"); break;
					case '<': sb.Append("&lt;"); break;
					case '>': sb.Append("&gt;"); break;
					case '"': sb.Append("&quot;"); break;
					case '\'': sb.Append("&#39;"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}
		/// <summary>
		/// Always writes longestpath.html in dataFolder, overwriting the previous report. On any
		/// failure it shows a message and returns an empty string.
		/// </summary>
		private static string writeFile(string html, string dataFolder, string appTitle)
		{
			string filePath = dataFolder + @"\longestpath.html";
			StreamWriter file;
			try
			{
				file = new StreamWriter(filePath);
			}
			catch (Exception)
			{
				MessageBox.Show("Could not create or open the trace results file.", appTitle);
				return "";
			}

			try
			{
				file.WriteLine(html);
			}
			catch (Exception)
			{
				MessageBox.Show("Could not write to the trace results file.", appTitle);
				return "";
			}
			finally
			{
				// The writer is closed whether or not the write succeeded.
				file.Close();
			}

			return filePath;
		}
		#endregion

		private void ButtonHelp_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				string htmlHelpPath = Win32Helper.GetLocalPath(System.IO.Path.Combine("help", "tools", "longestpath", "default.htm"));
				System.Windows.Forms.Help.ShowHelp(null, htmlHelpPath);
			}
			catch (Exception ex)
			{
				log.WriteLogLine(LogType.Error, "Exception in ButtonHelp_Click");
				log.WriteLogLine(LogType.Error, ex.Message);
				log.WriteLogLine(LogType.Error, ex.StackTrace);
			}

		}

		private void WebBrowserResults_Navigating(object sender, NavigatingCancelEventArgs e)
		{
			Uri uri = e.Uri;
			// Any navigation that is neither a path link nor an .html file is cancelled, which
			// still lets the generated report load.
			if (!uri.OriginalString.StartsWith("data") && !uri.OriginalString.EndsWith(".html"))
			{
				e.Cancel = true;
			}

			if (!uri.OriginalString.StartsWith("data")) return;

			// Skips the 29-character "data:text/html;charset=utf-8," prefix that buildReport
			// writes before the path number.
			int pathNum =  Int32.Parse(uri.OriginalString.Substring(29));

			filter(pathNum);
			// Path links are always cancelled, so the report stays displayed after a click.
			e.Cancel = true;
		}

		/// <summary>
		/// Marks exactly the tasks of the 1-based path pathNum in Project and then filters the view
		/// to them. Automatic calculation is turned off during the edits and turned back on only if
		/// it had been automatic.
		/// </summary>
		private void filter(int pathNum)
		{
			this.Cursor = Cursors.Wait;
			List<ErrorTasks> errorTasks = new List<ErrorTasks>();
			MSP.PjCalculation prevCalcState = project.Application.Calculation;
			try
			{
				project.Application.OptionsCalculation(false, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
				
				// First clears Marked on every task in the project, skipping subproject tasks, so
				// only the chosen path remains marked.
				foreach (MSP.Task t in project.Tasks)
				{
					if (t != null && t.Subproject.Length <= 0)
					{
						try
						{
							t.Marked = false;
						}
						catch (Exception)
						{
						}
					}
				}

				List<string> path = paths[pathNum - 1];
				List<MSP.Task> taskList = cp.taskListFromPath(path);

				foreach (MSP.Task t in taskList)
				{
					if (t != null && t.Subproject.Length <= 0)
					{
						try
						{
							t.Marked = true;
						}
						catch (System.Runtime.InteropServices.COMException)
						{
							// Tasks whose Marked flag could not be set are collected and shown
							// together afterwards instead of stopping the loop.
							errorTasks.Add(new ErrorTasks(t.UniqueID, t.Project, t.Name));
						}
					}
				}
				OfficeUtils.ForceProjectToForeground(project.Application);
			}
			finally
			{
				if (prevCalcState == MSP.PjCalculation.pjAutomatic)
				{
					project.Application.OptionsCalculation(true, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
				}
			}
			
			if (errorTasks.Count > 0)
			{
				ErrorMarkingForm emf = new ErrorMarkingForm(errorTasks);
				emf.ShowDialog();
			}
			RunMarkedTaskFilter();
			this.Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Applies the marked-task filter. If applying it fails, the method carries on, creates the
		/// filter (Marked equals 1) if it does not exist, and then applies it again.
		/// </summary>
		private void RunMarkedTaskFilter()
		{
			string filterName = "SPA: Marked Tasks";

			try
			{
				project.Application.FilterApply(filterName, false, "", "");
			}
			catch (Exception)
			{
				// continue processing and add the filter
			}

			if (!ProjectUtils.FilterExists(project.Application, filterName))
			{
				project.Application.FilterEdit(filterName, true, true, true, false, "", "Marked", "", "equals", 1, "And", false, false);
			}
			project.Application.FilterApply(filterName, false, "", "");
		}

		 #region ConfigureDisplayTimer()

		/// <summary>
		/// A new timer is created on each call, with its Tick handler attached, at an interval of
		/// 500 ms.
		/// </summary>
		private void ConfigureDisplayTimer()
		{
			displayTimer = new DispatcherTimer();
			displayTimer.Interval = new TimeSpan(0, 0, 0, 0, 500); 	// twice each second
			displayTimer.Tick += new EventHandler(displayTimer_Tick); 
		}

		#endregion

		private void buttonPrint_Click(object sender, RoutedEventArgs e)
		{
			// Calls the printPage script defined in the loaded report; the button is only enabled
			// after a report has been built.
			WebBrowserResults.InvokeScript("printPage");
		}
	}
}
