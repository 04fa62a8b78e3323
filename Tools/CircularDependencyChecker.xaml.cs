using System;
using System.IO;
using System.Net;

using System.Windows;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Text;

using MSProject = Microsoft.Office.Interop.MSProject;
using SPAInternal;



namespace SPA.Tools
{
	/// <summary>
	/// Interaction logic for CircularDependencyChecker.xaml
	/// </summary>
	public partial class CircularDependencyChecker : Window
	{
		string appDataFolder;
		string appName;

		MSProject._MSProject app;
		MSProject.Project project;

		ToolUtils toolUtils;

		SPLog log;

		/// <summary>
		/// Each found cycle starts and ends on the same uid, for example "/5/9/12/5/".
		/// </summary>
		List<string> thePaths = new List<string>();	// store each chain as string with format uid/uid/uid

		DispatcherTimer displayTimer;

		// Building the whole shebang
		Dictionary<string, List<string>> successors;
		/// <summary>
		/// Both tables are keyed by task UID text. Trimming removes nodes from them, and the search
		/// adds a synthetic node "0".
		/// </summary>
		Dictionary<string, List<string>> predecessors;

		/// <summary>
		/// UIDs already visited by surf. Set to null at the start of each check.
		/// </summary>
		List<string> processed;

		/// <summary>
		/// Nodes still in the graph. Each trimmed node decrements it, and the timer shows it.
		/// </summary>
		int totalNodes;

		string firstSuccessor;	// first unprocessed task


		long totalPaths;
		long numPathsChecked;
		object missing = Type.Missing;



        /// <summary>
        /// Constructor taking app, appDataFolder, and appName.  Used when launched from SPA.
        /// </summary>
        /// <param name="app"></param>
        /// <param name="appDataFolder"></param>
        /// <param name="appName"></param>
        public CircularDependencyChecker(MSProject._MSProject app, string appDataFolder, string appName)
        {
            this.app = app;
            this.appDataFolder = appDataFolder;
            this.appName = appName;

            // Application.Current must already exist, or this line throws.
            Owner = Application.Current.MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Constructor used when launched from within MS Project.  MS Project will be launched on load to get the
        /// MSProject app object.
        /// </summary>
        /// <param name="appDataFolder"></param>
        /// <param name="appName"></param>
        public CircularDependencyChecker(string appDataFolder, string appName)
        {
            app = null;
            this.appDataFolder = appDataFolder;
            this.appName = appName;

            Owner = Application.Current.MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Window loaded.  Initialize instance variables.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
		{
            // When running from within MS Project, we don't have the app object saved (don't have it when invoked from command line).
            // Launch the hidden MS Project app and use the activeProject object.
            if (app == null)
            {
                pculib.PCUtil pcu = new pculib.PCUtil();
                // Shares the process-wide Project application from PCUtil, so ActiveProject is
                // whatever is open there.
                app = pcu.LaunchProject();
            }

			buttonPrint.IsEnabled = false;
			
            project = app.ActiveProject;
			toolUtils = new ToolUtils(project,false,appDataFolder);

			log = new SPLog(appDataFolder,"dc.log",LogType.Verbose);

			this.Activate();
		}

        /// <summary>
        /// Starts timer.  Calls doit() method that finds chains.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonBeginCheck_Click(object sender, RoutedEventArgs e)
		{
			textBoxProgress.Text = "";
			totalNodes = 0;
			processed = null;
			thePaths.Clear();
			totalPaths = 0;
			numPathsChecked = 0;
			animatedProgressBar1.Value = 0.0;

			// Ticks every 500 ms. The work runs on the UI thread, so ticks can only run while it
			// pumps messages through DoEvents.
			displayTimer = new DispatcherTimer();
			displayTimer.Tick += new EventHandler(displayTimer_Tick);
			
            displayTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
			displayTimer.Start();

			doit();
		}

        /// <summary>
        /// Does the work.  Builds successors table, predecessors table, trims entry and exit nodes, then finds chains.
        /// </summary>
        private void doit()
		{
			this.Cursor = System.Windows.Input.Cursors.Wait;
	
			textBoxProgress.AppendText(DateTime.Now + "\r\n");
			textBoxProgress.ScrollToEnd();

			animatedProgressBar1.Value = 10.0;
			textBoxProgress.AppendText("Building successor table . . .\r\n");
			textBoxProgress.ScrollToEnd();
			successors = toolUtils.buildSuccessors();
			totalNodes = toolUtils.TotalNodes;
			
			animatedProgressBar1.Value = 20.0;
			textBoxProgress.AppendText("Building Predecessor Table . . .\r\n");
			textBoxProgress.ScrollToEnd();
			predecessors = toolUtils.buildPredecessors();

			animatedProgressBar1.Value = 30.0;
			trimEntryNodes();

			animatedProgressBar1.Value = 40.0;
			trimExitNodes();

			animatedProgressBar1.Value = 50.0;

			// Every node was trimmed away, so the graph has no cycle.
			if (totalNodes == 0)
			{
				// Nothing left to do
				textBoxProgress.AppendText("There are no circular dependency chains in the project.\r\n");
				textBoxProgress.ScrollToEnd();
			}
			else
			{

				findChains();
			}

			animatedProgressBar1.Value = 80.0;

			animatedProgressBar1.Value = 100.0;

			textBoxProgress.AppendText(DateTime.Now + "\r\n");
			textBoxProgress.AppendText("Job Complete.\r\n");
			textBoxProgress.ScrollToEnd();

            this.Cursor = System.Windows.Input.Cursors.Arrow;

			string html = buildReport();

			// An empty string means writeFile failed and has already shown a message.
			if (html.Length > 0)
			{
				WebBrowserResults.Source = new Uri(html);
			}

			buttonPrint.IsEnabled = true;

			displayTimer.Stop();

			LabelNodesText.Content = totalNodes.ToString();
			
		}


        /// <summary>
        /// Trims off entry nodes.  These are nodes with no predecessor.  Repeats until all found.
        /// </summary>
        private void trimEntryNodes()
		{
			textBoxProgress.AppendText("First Processing Phase . . .\r\n");
			textBoxProgress.ScrollToEnd();

			bool anotherPass = true;
			List<string> entriesToRemove = new List<string>();

			while (anotherPass)
			{
				anotherPass = false;

				foreach (string succ in successors.Keys)
				{
					if (!predecessors.ContainsKey(succ))
					{
						anotherPass = true;
						entriesToRemove.Add(succ);
					}

					// Keeps the window responsive and lets the timer update. Other UI events,
					// including button clicks, can also run during the scan.
					System.Windows.Forms.Application.DoEvents();
				}
				
				foreach (string uid in entriesToRemove)
				{
					successors.Remove(uid);
					erasePred(uid);
					totalNodes--;
					System.Windows.Forms.Application.DoEvents();
				}

				entriesToRemove.Clear();
				System.Windows.Forms.Application.DoEvents();
			}
		}

        /// <summary>
        /// Removes any occurance of preduid in the predecessor table.
        /// </summary>
        /// <param name="preduid"></param>
        private void erasePred(string preduid)
		{
			foreach (string uid in predecessors.Keys)
			{
				List<string> tmp = predecessors[uid];
			
				if (tmp.Contains(preduid))
				{
					tmp.Remove(preduid);
				}
			}
		}

        /// <summary>
        /// Trims off exit nodes.  These are nodes with no successors.  Repeats until all found.
        /// </summary>
        private void trimExitNodes()
		{
			textBoxProgress.AppendText("Second Processing Phase . . .\r\n");
			textBoxProgress.ScrollToEnd();

			bool anotherPass = true;
			List<string> entriesToRemove = new List<string>();

			while (anotherPass)
			{
				anotherPass = false;

				foreach (string pred in successors.Keys)
				{
					if (successors[pred].Count == 0)
					{
						anotherPass = true;

						entriesToRemove.Add(pred);
					}
					System.Windows.Forms.Application.DoEvents();
				}

				foreach (string uid in entriesToRemove)
				{
					successors.Remove(uid);
					eraseSucc(uid);
					totalNodes--;
					System.Windows.Forms.Application.DoEvents();
				}

				entriesToRemove.Clear();
				System.Windows.Forms.Application.DoEvents();
			}

			// Exit nodes removed
		}

        /// <summary>
        /// Removes any occurance of succuid in the successor table
        /// </summary>
        /// <param name="succuid"></param>
        private void eraseSucc(string succuid)
		{
			foreach (string uid in successors.Keys)
			{
				List<string> tmp = successors[uid];
				
				if (tmp.Contains(succuid))
				{
					tmp.Remove(succuid);
				}
			}
		}

        /// <summary>
        /// Continually looks for chains from the first unprocessed task.
        /// </summary>
        private void findChains()
		{
			while (attachToFirstUnprocessed())
			{
				textBoxProgress.AppendText("Found an unprocessed chain, creating a job . . .\r\n");
				textBoxProgress.ScrollToEnd();

				// Queue the first one up
				toolUtils.bufferedWriteLine("0");
				// Paths start with "/", so every UID in them sits between slashes. The "/uid/"
				// searches rely on that.
				toolUtils.bufferedWriteLine("/");
				totalPaths++;

				textBoxProgress.AppendText("Traversing paths . . .\r\n");
				textBoxProgress.ScrollToEnd();

				string temp = toolUtils.bufferedReadLine();

				while (temp != null)
				{
					numPathsChecked++;

					string path = toolUtils.bufferedReadLine();
					surf(temp, path);

					temp = toolUtils.bufferedReadLine();
					System.Windows.Forms.Application.DoEvents();
				}

			}

		}

		/// <summary>
		/// Finds the first successor NOT in the processed list, adds it to the successors list
		/// with the key 0, erases all predecessors and puts 0 in with every instance.
		/// 
		/// Once this method returns false, findChains returns, but the progress
		/// bar may not be done yet.  Just showing that we don't know yet how many circular dependencies
		/// there are.
		/// </summary>
		/// <returns></returns>
		private bool attachToFirstUnprocessed()
		{
			if (processed == null)
			{
				processed = new List<string>();
			}

			bool found = false;

			foreach (string uid in successors.Keys)
			{
				// first thing not in processed
				if (!processed.Contains(uid))
				{
					firstSuccessor = uid;
					found = true;
					break;
				}
			}

			if (!found)
			{
				// nothing left to process
				return false;
			}

			// Add 0 into the successors list, erase all predecessors, and attach 0 where the old node was
			{
				List<string> attach = new List<string>();
				attach.Add(firstSuccessor);

				// Replaces the previous round's "0" entry. After its first surf, "0" is in
				// processed and is never picked as a start.
				successors["0"] = attach;

				// Removes the "0" left by the previous round, so only the newly chosen node hangs
				// off it.
				erasePred("0");

				// After trimEntryNodes every remaining successors key has a predecessors key, so
				// this lookup finds one.
				predecessors[firstSuccessor].Add("0");
				return true;
			}

		}

	
        /// <summary>
        /// Called once per UID to continue extending chain.  If UID already part of chain, store chain for opertional 
        /// purposes.  If UID has one successor, and the successor has one entry (the current UID) then there is
        /// no way to create a new chain.  Make one or more passes continually adding the sucessor UID into the chain
        /// and into the processed list.  This way all nodes on the way will be skipped since there never will be a way
        /// to have a chain start on them.
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="cp_in"></param>
        public void surf(string uid, string cp_in)
		{
			// Added before the cycle check, so a node reached only at the end of a cycle still
			// counts as processed.
			processed.Add(uid);

			if (cp_in.Contains("/" + uid + "/"))
			{
				// note: chains always start and stop on a uid that begins and ends with a slash
				cp_in = cp_in + uid + '/';
				string trimmed = trim(cp_in, uid);

				thePaths.Add(trimmed);
				textBoxProgress.AppendText("Found: " + trimmed + "\r\n");
				textBoxProgress.ScrollToEnd();
				
				return;
			}

			cp_in = cp_in + uid + '/';

			List<string> succ = successors[uid];

			// Keep looping to pull in all nodes in one pass
			while (succ != null && succ.Count == 1)
			{
				uid = succ[0];

				// A node with several entries is not added here. The loop below queues it with the
				// path so far, so its cycle check happens in surf.
				if (predecessors[uid].Count != 1)
				{
					// Can't add this in, node has more than one entry, stop here.
					break;
				}

				cp_in = cp_in + uid + '/';
				succ = successors[uid];
				processed.Add(uid);
			}

			if (succ == null)
			{
				// Done no more successors, this entire chain has been added with a one to one relationship
				return;
			}

			// Each branch is queued in the same two-line form as the seed. All branches share the
			// path so far.
			foreach (string next in succ)
			{
				// compound chains - if more than on successor, create jobs, surf later
				toolUtils.bufferedWriteLine(next);
				toolUtils.bufferedWriteLine(cp_in);
				totalPaths++;
			}

			return;

		}

        /// <summary>
        /// Trim each chain right at first instance of UID to leaveout the start case 0/uid/.  Create a new chain going from first instance of
        /// uid to end.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public string trim(string list, string uid)
		{
			string search = '/' + uid + '/';
			int loc = list.IndexOf(search);

			// surf calls this only after finding the same "/uid/" text, so from there the early
			// return is not reached.
			if (loc < 0)
			{
				// uh-oh
				return list;
			}

			return list.Substring(loc);
		}


        /// <summary>
        /// Generates the HTML file.
        /// </summary>
        /// <returns></returns>
        private string buildReport()
		{
			StringBuilder sb = new StringBuilder();

			// utility vars
			Dictionary<string, MSProject.Task> d;
			int num;

			string dateTime = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();

			sb.AppendLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
			sb.AppendLine("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
			sb.AppendLine("<head>");
			sb.AppendLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />");
			sb.AppendLine("<title>Belrovel Project Analyzer - Circular Dependency Checker</title>");
			sb.AppendLine("<script type=\"text/javascript\"> ");
			sb.AppendLine("function printPage() { window.print(); } ");
			sb.AppendLine("</script> ");
			sb.AppendLine("<style type=\"text/css\"> ");
			sb.AppendLine("<!-- ");
			sb.AppendLine("body  {font: 80% Verdana, Arial, Helvetica, sans-serif; background: white; margin: 0; padding: 0; text-align: center; color: #000000;}");
			sb.AppendLine(".twoColElsLtHdr #container { width: 43em; background: #FFFFFF; margin: 0 auto; border: 1px solid #000000; text-align: left;} ");
			sb.AppendLine(".twoColElsLtHdr #header { background: #DDDDDD; padding: 0 10px; } ");
			sb.AppendLine(".twoColElsLtHdr #header h1 { margin: 0; padding: 10px 0; }");
			sb.AppendLine(".twoColElsLtHdr #mainContent {margin: 0 1em 0 1em; } ");
			sb.AppendLine("--> ");
			sb.AppendLine("</style>");
			// This mark puts the page in the Internet zone. The embedded browser then runs
			// printPage without the local-file block.
			sb.AppendLine("<!-- saved from url=(0014)about:internet -->");
			sb.AppendLine("</head>");
			sb.AppendLine("<body class=\"twoColElsLtHdr\">");
			sb.AppendLine("<div id=\"container\">");
			sb.AppendLine(" <div id=\"header\"><h1>Circular Dependency Checker</h1></div>");
			sb.AppendLine("<div id=\"mainContent\">");
			sb.AppendLine("<h2>Results</h2>");
			// Names are user text and are HTML-encoded. Dates and counts are not.
			sb.AppendLine("<p>Date: <strong>" + dateTime + "</strong><br />Project File: <strong>" + WebUtility.HtmlEncode(project.Name) + "</strong></p>");
			sb.AppendLine("<p>Chains Found: <strong>" + thePaths.Count + "</strong></p>");

			num = 1;

			foreach (string str in thePaths)
			{
				d = getTaskDictFromPath(str);
				char[] charSeparators = new char[] { '/' };

				// The start UID appears twice, so "/5/9/12/5/" splits into 4 entries, and Length -
				// 1 gives 3 tasks.
				string[] list = str.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);

				if (list.Length > 0)
				{
					// The prefix "data:text/html;charset=utf-8," is 29 characters.
					// WebBrowserResults_Navigating strips exactly that many, so the two must
					// change together.
					sb.AppendLine("<p><strong>Chain #" + num++ + ":</strong>  <a href=\"" + "data:text/html;charset=utf-8," + str + "\">" +(list.Length - 1) +  " tasks</a></p>");
				}
				else
				{
					sb.AppendLine("<p><strong>Chain #" + num++ + ":</strong>" + (list.Length - 1) + " tasks</p>");
				}

				sb.AppendLine("<table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
				sb.AppendLine("<tr>");
				sb.AppendLine("<td><strong>Project</strong></td>");
				sb.AppendLine("<td><strong>ID</strong></td>");
				sb.AppendLine("<td><strong>UID</strong></td>");
				sb.AppendLine("<td><strong>Name</strong></td>");
				sb.AppendLine("</tr>");

				foreach (string uid in list)
				{
					MSProject.Task task = d[uid];

					sb.AppendLine("<tr>");
					sb.AppendLine("<td>" + WebUtility.HtmlEncode(task.Project) + "</td>");
					sb.AppendLine("<td>" + task.ID + "</td>");
					sb.AppendLine("<td>" + task.UniqueID + "</td>");
					sb.AppendLine("<td>" + WebUtility.HtmlEncode(task.Name) + "</td>");
					sb.AppendLine("</tr>");
				}

				sb.AppendLine("</table>");

			}

			sb.AppendLine("<br/>");
			sb.AppendLine("</div>");
			sb.AppendLine("</div>");
			sb.AppendLine("</BODY>");
			sb.AppendLine("</HTML>");

			return writeFile(sb.ToString(),appDataFolder,appName);

		}

        /// <summary>
        /// Given a circular dependency chain of the form /uid/uid/uid/.../, build a dictionary mapping uid values to tasks.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private Dictionary<string, MSProject.Task> getTaskDictFromPath(string path)
		{
			Dictionary<string, MSProject.Task> retval = new Dictionary<string, MSProject.Task>();

			foreach (MSProject.Task task in project.Tasks)
			{
				if (task == null)
				{
					continue;
				}

				// Don't mark subs
				if(task.Subproject.Length > 0)
				{
					continue;
				}

				string search = '/' + task.UniqueID.ToString() + '/';
				int num = path.IndexOf(search);

				if (num >= 0)
				{
					retval.Add(task.UniqueID.ToString(), task);
				}
			}

			return retval;
		}

		/// <summary>
		/// Writes arg passed in to output file.  Returns pathname of file created.
		/// </summary>
		/// <param name="html"></param>
		/// <param name="appDataFolder"></param>
		/// <param name="appTitle"></param>
		/// <returns></returns>
		private static string writeFile(string html, string appDataFolder, string appTitle)
		{
			string fileName = appDataFolder + "\\dependencies.html";

			StreamWriter outputfile;

			try
			{
				outputfile = new StreamWriter(fileName);
			}
			catch (Exception)
			{
				MessageBox.Show("Could not create or open the circular dependency results file.", appTitle);
				return "";

			}

			try
			{
				outputfile.WriteLine(html);
			}
			catch (Exception)
			{
				MessageBox.Show("Could not write to the circular dependency results file.", appTitle);
				return "";
			}
			finally
			{
				// Closes the file even when the write failed.
				outputfile.Close();
			}


			return fileName;

		}


        /// <summary>
        /// Timer to display total nodes left to process on the UI.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void displayTimer_Tick(object sender, EventArgs e)
		{
			LabelNodesText.Content = totalNodes.ToString();
		}

		/// <summary>
		/// Apply filter shows circular dependencies only.
		/// </summary>
		/// <param name="path"></param>
		private void filter(string path)
		{
            this.Cursor = System.Windows.Input.Cursors.Wait;

            List<SPAInternal.Objects.ErrorTasks> errTasks = new List<SPAInternal.Objects.ErrorTasks>();

			MSProject.PjCalculation preCalc = project.Application.Calculation;

			try
			{
				project.Application.OptionsCalculation(false, missing, missing, missing, missing, missing, missing, missing, missing, missing,
					missing, missing, missing, missing, missing, missing);

				foreach (MSProject.Task task in project.Tasks)
				{
					if (task == null)
					{
						continue;
					}

					// Don't mark subs
					if(task.Subproject.Length > 0)
					{
						continue;
					}

					try
					{
						string search = '/' + task.UniqueID.ToString() + '/';
						int num = path.IndexOf(search);

						if (num >= 0)
						{
							// Tasks on the path are marked. Other tasks are unmarked unless their
							// project name starts with "<>\", which are left as they are.
							task.Marked = true;
						}
						else
						{
							// Don't touch tasks for projects not in same dir
							if (task.Project.Substring(0, 3) != "<>\\")
							{
								task.Marked = false;
							}
						}
					}
					catch (System.Runtime.InteropServices.COMException)
					{
						// Tasks whose Marked cannot be set are collected and shown after
						// calculation is restored.
						errTasks.Add(new SPAInternal.Objects.ErrorTasks(task.UniqueID, task.Project, task.Name));
					}
				}
			}
			finally
			{
				if(preCalc == MSProject.PjCalculation.pjAutomatic)
				{
					project.Application.OptionsCalculation(true, missing, missing, missing, missing, missing, missing, missing, missing, missing,
									missing, missing, missing, missing, missing, missing);
				}
			}

			if (errTasks.Count > 0)
			{
				ErrorMarkingForm errorForm = new ErrorMarkingForm(errTasks);
				errorForm.ShowDialog();
			}

			// Apply filter, create if it doesn't exist, based on Marked tasks
			RunMarkedTaskFilter();

            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Sets view and filter (marked tasks)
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
				try
				{
                    project.Application.ViewApply("&Gantt Chart", missing, missing);
				}
				catch (Exception e)
				{
					log.WriteLogLine(LogType.Error, "Exception in ViewApply");
					log.WriteLogLine(LogType.Error, e.Message);
					log.WriteLogLine(LogType.Error, e.StackTrace);
				}
			}

			// Does a filter with our name exist in the project?
			if (!ProjectUtils.FilterExists(project.Application, filterName))
			{
                // No, create it
                project.Application.FilterEdit(filterName, true, true, true, false, "", "Marked", "", "equals", 1, "And",false,false);
			}

			// Now set the filter on
            project.Application.FilterApply(filterName,false,"","");

		}


        /// <summary>
        /// Opens the help engine for this tool.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonHelp_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				string helpPath = SPAInternal.Win32Helper.GetLocalPath(System.IO.Path.Combine("help", "tools", "dependency", "default.htm"));
				System.Windows.Forms.Help.ShowHelp(null, helpPath);
			}
			catch (Exception ex)
			{
				log.WriteLogLine(LogType.Error, "Exception in ButtonHelp_Click");
				log.WriteLogLine(LogType.Error, ex.Message);
				log.WriteLogLine(LogType.Error, ex.StackTrace);
			}
		}

		/// <summary>
		/// Links that are not data links and do not end in ".html" are cancelled, and ".html" pages
		/// load normally. A data link applies the filter for its chain and does not navigate.
		/// </summary>
		private void WebBrowserResults_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
		{
			string sLink = e.Uri.OriginalString;


			if (!sLink.StartsWith("data"))
			{
				if (!sLink.EndsWith(".html"))
				{
					e.Cancel = true;
				}
			}

			if (!sLink.StartsWith("data"))
			{
				return;
			}

			// Strips the 29-character prefix that buildReport writes before the path.
			string path = sLink.Substring(29);

			filter(path);

			e.Cancel = true;
		}

        /// <summary>
        /// Prints the HTML page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonPrint_Click(object sender, RoutedEventArgs e)
		{
			// printPage is the script function written in the head of the report.
			WebBrowserResults.InvokeScript("printPage");
		}
    }
}
