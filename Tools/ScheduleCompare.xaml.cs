/*
 * Compares two schedule files in Microsoft Project and shows their differences as an HTML report.
 * The user picks two files and, for each one, a field used to match tasks between them. DoCompare
 * opens both files through the automation object, hands the two projects to ScheduleCompareTool,
 * and DisplayResults turns the tool's key lists and task dictionaries into a page that is saved
 * under the app data folder and loaded into the embedded browser. Clicking a count link in that
 * page is caught by WebBrowserResults_Navigating, which calls filter to mark the matching tasks in
 * one of the open projects and then apply a marked-task filter there. The fields project1,
 * project2 and tool, and the two combo box selections, are shared by all these steps, so a
 * comparison must have run before the report or its links are used.
 */
using ActiproSoftware.Windows.Controls;
using Microsoft.Office.Interop.MSProject;
using pculib;
using SPA.Tools.filecompare;
using SPACommon;
using SPAInternal;
using SPAInternal.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace SPA.Tools {
    /// <summary>
    /// Interaction logic for ScheduleCompare.xaml
    /// </summary>
    public partial class ScheduleCompare : System.Windows.Window {
        #region Private Members
        /// <summary>
        /// Set to whatever project is active right after each file is opened in DoCompare.
        /// DisplayResults reads them later for names, and filter reads them to decide where tasks
        /// are marked.
        /// </summary>
        private Project project1;
        private Project project2;
        /// <summary>
        /// Created in Window_Loaded, so it is null until the window has loaded. Every logging path,
        /// including the help button's catch, relies on that.
        /// </summary>
        private SPAInternal.SPLog log;
        private string file1Path;
        private string file2Path;
        /// <summary>
        /// Last write dates with the time part dropped. Both are set in DoCompare and shown in the
        /// report, and only file2Modified is passed to the tool.
        /// </summary>
        private DateTime file1Modified;
        private DateTime file2Modified;
        /// <summary>
        /// A new timer is created on every Compare click. Each tick copies the tool's progress into
        /// the progress bar.
        /// </summary>
        private DispatcherTimer displayTimer;
        /// <summary>
        /// Holds the latest comparison. DisplayResults, filter and the timer tick all read their
        /// data from this one instance.
        /// </summary>
        private ScheduleCompareTool tool;
        private ProjectUtils projectUtils = new SPAInternal.ProjectUtils();
        /// <summary>
        /// Passed for every optional COM argument that should keep Project's default.
        /// </summary>
        private object missing = System.Reflection.Missing.Value;
        private string appDataFolder;
        private string appName;
        /// <summary>
        /// Automation object for Microsoft Project. It is either passed in by the caller or
        /// launched in Window_Loaded when the caller passed none.
        /// </summary>
        private _MSProject app;
        #endregion

        #region Constructors
        /// <summary>
        /// Reuses a Project instance the caller already holds. The window is owned by the
        /// application's main window, so it stays above it and closes with it.
        /// </summary>
        public ScheduleCompare(_MSProject app, string appDataFolder, string appName) {
            this.app = app;
            this.appDataFolder = appDataFolder;
            this.appName = appName;
            this.Owner = System.Windows.Application.Current.MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Leaves app null so that Window_Loaded starts a Project instance through PCUtil.
        /// </summary>
        public ScheduleCompare(string appDataFolder, string appName) {
            this.app = null;
            this.appDataFolder = appDataFolder;
            this.appName = appName;
            this.Owner = System.Windows.Application.Current.MainWindow;
            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// Sets up the log, makes sure a Project instance exists, and fills both match-field combo
        /// boxes before the user can act.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            this.log = new SPLog(this.appDataFolder, "schedulecompare.log", LogType.Verbose);

            if (this.app == null) {
                PCUtil util = new PCUtil();
                this.app = util.LaunchProject();
            }

            // Compare stays off until both paths are chosen (see UpdateCompareButton). Print stays
            // off until DisplayResults has loaded a report, because printing calls a script inside
            // that page.
            buttonCompare.IsEnabled = false;
            this.buttonPrint.IsEnabled = false;

            // Both combo boxes share this one list: UniqueID first, then the user-definable Text
            // fields, then the Number fields. UniqueID is preselected on each side, so a
            // comparison can run without the user choosing a field.
            List<CriteriaFieldType> comboBoxValues = new List<CriteriaFieldType>();
            comboBoxValues.Add(CriteriaFieldType.UniqueID);
            comboBoxValues.AddRange(ProjectUtils.GetUserDefinableFieldsOfFieldType("Text"));
            comboBoxValues.AddRange(ProjectUtils.GetUserDefinableFieldsOfFieldType("Number"));
            this.comboBoxFile1.ItemsSource = comboBoxValues;
            this.comboBoxFile2.ItemsSource = comboBoxValues;
            this.comboBoxFile1.SelectedValue = CriteriaFieldType.UniqueID;
            this.comboBoxFile2.SelectedValue = CriteriaFieldType.UniqueID;
            this.Activate();
        }

        /// <summary>
        /// Opens the local help page. Any failure is written to the log, and the user is not told
        /// about it.
        /// </summary>
        private void ButtonHelp_Click(object sender, RoutedEventArgs e) {
            try {
                string helpFile = Win32Helper.GetLocalPath(System.IO.Path.Combine("help", "tools", "scheduleCompare", "default.htm"));
                System.Windows.Forms.Help.ShowHelp(null, helpFile);
            }
            catch (Exception ex) {
                log.WriteLogLine(LogType.Error, "Exception in ButtonHelp_Click");
                log.WriteLogLine(LogType.Error, ex.Message);
                log.WriteLogLine(LogType.Error, ex.StackTrace);
            }
        }

        /// <summary>
        /// A cancelled dialog keeps the earlier path. UpdateCompareButton still runs, so the button
        /// reflects every path chosen so far.
        /// </summary>
        private void buttonBrowse1_Click(object sender, RoutedEventArgs e) {
            System.Windows.Forms.OpenFileDialog fileDialog = BuildOpenFileDialog();

            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                this.file1Path = fileDialog.FileName;
                this.textBoxFile1.Text = file1Path;
            }

            UpdateCompareButton();
        }

        /// <summary>
        /// Mirrors buttonBrowse1_Click for the second file. The two handlers differ only in the
        /// field and text box they fill.
        /// </summary>
        private void buttonBrowse2_Click(object sender, RoutedEventArgs e) {
            System.Windows.Forms.OpenFileDialog fileDialog = BuildOpenFileDialog();

            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                this.file2Path = fileDialog.FileName;
                this.textBoxFile2.Text = file2Path;
            }

            UpdateCompareButton();
        }

        /// <summary>
        /// Resets the progress bar and starts a 500 ms timer that copies tool.AmountCompleted into
        /// the bar. It then runs the whole comparison on the calling thread behind a wait cursor.
        /// </summary>
        private void buttonCompare_Click(object sender, RoutedEventArgs e) {
            this.animatedProgressBar1.Value = 0;
            this.displayTimer = new DispatcherTimer();
            this.displayTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            this.displayTimer.Tick += new EventHandler(displayTimer_Tick);
            this.displayTimer.Start();
            this.Cursor = System.Windows.Input.Cursors.Wait;

            DoCompare();

            // DoCompare stops the timer itself, on its failure path and on its success path alike,
            // so only the cursor is restored here.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Calls the printPage function that DisplayResults writes into the page head, so it works
        /// only once a report page has been loaded.
        /// </summary>
        private void buttonPrint_Click(object sender, RoutedEventArgs e) {
            this.WebBrowserResults.InvokeScript("printPage");
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Both paths stay null until a file dialog returns OK. Compare is therefore enabled only
        /// after each side has a file.
        /// </summary>
        private void UpdateCompareButton() {
            if (file1Path != null && file2Path != null) {
                buttonCompare.IsEnabled = true;
            }
            else {
                buttonCompare.IsEnabled = false;
            }
        }

        /// <summary>
        /// Builds a single-selection dialog that offers .mpp files first, with an all-files choice
        /// as the second filter.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog BuildOpenFileDialog() {
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.AddExtension = true;
            fileDialog.DefaultExt = "mpp";
            fileDialog.Filter = "Microsoft Project Files (*.mpp)|*.mpp|All Files (*.*)|*.*";
            fileDialog.FilterIndex = 0;
            fileDialog.Multiselect = false;
            return fileDialog;
        }

        /// <summary>
        /// Opens both files, runs ScheduleCompareTool and shows the report. The order matters:
        /// ActiveProject is read right after each open, before the next open changes which project
        /// is active.
        /// </summary>
        private void DoCompare() {
            // project1 is taken from ActiveProject at once. After the second FileOpen,
            // ActiveProject refers to the second file instead.
            bool opened = app.FileOpen(file1Path, true, false, true, false, missing, missing, missing, missing, missing, missing, PjPoolOpen.pjPromptPool, missing, missing, missing, missing);
            project1 = app.ActiveProject;
            // Because && short-circuits, the second file is not opened when the first open
            // returned false. project2 is still read from ActiveProject in that case.
            opened = opened && app.FileOpen(file2Path, true, false, true, false, missing, missing, missing, missing, missing, missing, PjPoolOpen.pjPromptPool, missing, missing, missing, missing);
            project2 = app.ActiveProject;
            // Opening files can bring Project to the front, so this window is activated again to
            // keep the progress and result visible.
            this.Activate();
            // On failure the timer is stopped and no new tool is built, so the tool field keeps
            // any earlier comparison.
            if (!opened) {
                this.displayTimer.Stop();
                System.Windows.MessageBox.Show("The schedules could not both be opened.", appName);
                return;
            }

            // Only the date part of each file's last write time is kept. For example, a file saved
            // on 5 May at 16:42 is stored as 5 May at midnight.
            FileInfo file1 = new FileInfo(this.file1Path);
            FileInfo file2 = new FileInfo(this.file2Path);
            this.file1Modified = file1.LastWriteTime.Date;
            this.file2Modified = file2.LastWriteTime.Date;

            // The tool receives both projects, the second file's date, the match field chosen for
            // each side, and the log. Calculate must run before any of the tool's result lists or
            // dictionaries are read.
            tool = new ScheduleCompareTool(
                    project1
                    , project2
                    , file2Modified
                    , (CriteriaFieldType)comboBoxFile1.SelectedValue
                    , (CriteriaFieldType)comboBoxFile2.SelectedValue
                    , log);
            // Runs the whole comparison before control returns here. The timer can only reflect
            // progress if its ticks get processed while this call is running.
            tool.Calculate();

            // The bar is set to 100 directly, because the timer is stopped on the next line and
            // will not tick again.
            this.animatedProgressBar1.Value = 100;
            this.displayTimer.Stop();
            DisplayResults();
        }

        /// <summary>
        /// Builds the whole report as one XHTML string: a sidebar of links, the report details, a
        /// summary table of counts, then one detail table for each result list that is not empty.
        /// The string is written to schedulecompare.html in the app data folder, and the browser is
        /// pointed at that file.
        /// </summary>
        private void DisplayResults() {
            // Identifiers use the match field of the project the task came from. file1's field is
            // used only for removed tasks, and file2's field everywhere else.
            CriteriaFieldType file1UniqueField = (CriteriaFieldType)comboBoxFile1.SelectedValue;
            CriteriaFieldType file2UniqueField = (CriteriaFieldType)comboBoxFile2.SelectedValue;
            StringBuilder resultsFile = new StringBuilder();
            string message;

            resultsFile.AppendLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            resultsFile.AppendLine("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
            resultsFile.AppendLine("<head>");
            resultsFile.AppendLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />");
            resultsFile.AppendLine("<title>Belrovel Project Analyzer - Schedule Comparison Tool</title>");
            // printPage is the function that buttonPrint_Click calls through InvokeScript.
            // Renaming it here would break printing.
            resultsFile.AppendLine("<script type=\"text/javascript\"> ");
            resultsFile.AppendLine("function printPage() { window.print(); } ");
            resultsFile.AppendLine("</script> ");
            resultsFile.AppendLine("<style type=\"text/css\"> ");
            resultsFile.AppendLine("<!-- ");
            resultsFile.AppendLine("body  {font: 80% Verdana, Arial, Helvetica, sans-serif; background: white; margin: 0; padding: 0; text-align: center; color: #000000;}");
            resultsFile.AppendLine(".twoColElsLtHdr #container { width: 60em; background: #FFFFFF; margin: 0 auto; border: 1px solid #000000; text-align: left;} ");
            resultsFile.AppendLine(".twoColElsLtHdr #header { background: #DDDDDD; padding: 0 10px; } ");
            resultsFile.AppendLine(".twoColElsLtHdr #header h1 { margin: 0; padding: 10px 0; }");
            resultsFile.AppendLine(".twoColElsLtHdr #sidebar1 {	float: left; width: 18em; background: #EBEBEB; padding: 15px 0; }");
            resultsFile.AppendLine(".twoColElsLtHdr #sidebar1 h3, .twoColElsLtHdr #sidebar1 p {	margin-left: 10px; margin-right: 10px;}");
            resultsFile.AppendLine(".twoColElsLtHdr #mainContent {margin: 0 1.5em 0 19em; } ");
            resultsFile.AppendLine(".twoColElsLtHdr #footer { padding: 0 10px; background:#DDDDDD;} ");
            resultsFile.AppendLine(".twoColElsLtHdr #footer p {	margin: 0; padding: 10px 0; }");
            resultsFile.AppendLine(".fltrt { float: right;	margin-left: 8px;}");
            resultsFile.AppendLine(".fltlft { float: left;	margin-right: 8px;}");
            resultsFile.AppendLine(".clearfloat { clear:both; height:0; font-size: 1px; line-height: 0px;}");
            resultsFile.AppendLine(".style1 {color: #FF0000;font-weight: bold;}");
            resultsFile.AppendLine(".style2 {color: #990000}");
            resultsFile.AppendLine(".noncompliant {color: red; font-weight: bold; }");
            resultsFile.AppendLine(".compliant {color: DarkGreen; font-weight: bold; }");
            resultsFile.AppendLine("--> ");
            resultsFile.AppendLine("</style>");
            // This mark-of-the-web comment makes the browser control treat the local file as an
            // internet-zone page. Otherwise its script would run under local machine zone rules.
            resultsFile.AppendLine("<!-- saved from url=(0014)about:internet -->");

            resultsFile.AppendLine("</head>");

            resultsFile.AppendLine("<body class=\"twoColElsLtHdr\">");
            resultsFile.AppendLine("<div id=\"container\">");
            resultsFile.AppendLine(" <div id=\"header\"><h1>Schedule Comparison Tool</h1></div>");
            resultsFile.AppendLine("<div id=\"sidebar1\"><h3>Contents</h3>");
            resultsFile.AppendLine("<p><a href=\"#details\">Report Details</a></p>");
            resultsFile.AppendLine("<p><a href=\"#summary\">Summary</a></p>");
            // Each sidebar link is written only under the same Count > 0 test as the section it
            // points to, so every link has a matching anchor further down.
            if (tool.AddedTasks.Count > 0) { resultsFile.AppendLine("<p><a href=\"#added\">Added</a></p>"); }
            if (tool.RemovedTasks.Count > 0) { resultsFile.AppendLine("<p><a href=\"#removed\">Removed</a></p>"); }
            if (tool.DidNotStartKeys.Count > 0) { resultsFile.AppendLine("<p><a href=\"#didnotstart\">Should Have Started, Did Not</a></p>"); }
            if (tool.DidNotFinishKeys.Count > 0) { resultsFile.AppendLine("<p><a href=\"#didnotfinish\">Should Have Finished, Did Not</a></p>"); }
            if (tool.ShouldNotHaveStartedKeys.Count > 0) { resultsFile.AppendLine("<p><a href=\"#started\">Started, Should Not Have</a></p>"); }
            if (tool.ShouldNotHaveFinishedKeys.Count > 0) { resultsFile.AppendLine("<p><a href=\"#finished\">Finished, Should Not Have</a></p>"); }
            if (tool.StartChangedKeys.Count > 0) { resultsFile.AppendLine("<p><a href=\"#startchanged\">Start Date Changed</a></p>"); }
            if (tool.FinishChangedKeys.Count > 0) { resultsFile.AppendLine("<p><a href=\"#finishchanged\">Finish Date Changed</a></p>"); }
            if (tool.DurationChangedKeys.Count > 0) { resultsFile.AppendLine("<p><a href=\"#durationchanged\">Duration Changed</a></p>"); }
            resultsFile.AppendLine("</div>");
            resultsFile.AppendLine("<div id=\"mainContent\">");

            // Report Details
            resultsFile.AppendLine("<a name=\"details\"></a>");
            resultsFile.AppendLine("<h2>Report Details</h2>");
            resultsFile.AppendLine("<p>Date of Report: <strong>" + DateTime.Now.ToShortDateString() + "</strong></p>");
            // Project names are HTML-encoded before they are inserted. A status date equal to
            // DateTime.MinValue is treated as missing and printed as N/A.
            resultsFile.AppendLine("<p>Schedule 1: <strong>" + System.Net.WebUtility.HtmlEncode(project1.Name) + "</strong><br/>Status Date: <strong>" + (tool.P1StatusDate == DateTime.MinValue ? "N/A" : tool.P1StatusDate.ToShortDateString()) + "</strong><br/>Last Modified: <strong>" + this.file1Modified.ToShortDateString() + "</strong></p>");
            resultsFile.AppendLine("<p>Schedule 2: <strong>" + System.Net.WebUtility.HtmlEncode(project2.Name) + "</strong><br/>Status Date: <strong>" + (tool.P2StatusDate == DateTime.MinValue ? "N/A" : tool.P2StatusDate.ToShortDateString()) + "</strong><br/>Last Modified: <strong>" + this.file2Modified.ToShortDateString() + "</strong></p>");

            // Builds the subject of the note. If only the first status date is missing it reads
            // "Schedule 1", if only the second is missing "Schedule 2", and if both are missing
            // "Schedule 1 and Schedule 2".
            if (tool.P1StatusDate == DateTime.MinValue || tool.P2StatusDate == DateTime.MinValue) {
                message = "";
                if (tool.P1StatusDate == DateTime.MinValue)
                    message = "Schedule 1";
                if (tool.P2StatusDate == DateTime.MinValue) {
                    if (message.Length == 0)
                        message = "Schedule 2";
                    else
                        message += " and Schedule 2";
                }

                // Written only when at least one status date is DateTime.MinValue, so message is
                // never empty here.
                resultsFile.AppendLine("<p><i>Note: " + message + " did not have a status date. The date the file was last modified was used instead.</i></p>");
            }

            // Summary
            resultsFile.AppendLine("<a name=\"summary\"></a>");
            resultsFile.AppendLine("<h2>Summary</h2>");
            // The date in this note falls back to the second file's last write date when the
            // second status date is DateTime.MinValue.
            resultsFile.AppendLine("<p><i>Note: The Status Date of the second schedule is used in comparisons. For example, \"Scheduled to Start\" includes tasks scheduled to start by " + (tool.P2StatusDate == DateTime.MinValue ? file2Modified.ToShortDateString() : tool.P2StatusDate.ToShortDateString()) + ".</i></p>");
            resultsFile.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");

            // Put the header row in.
            resultsFile.AppendLine("<tr>");
            resultsFile.AppendLine("<td><strong>Comparison</strong></td>");
            resultsFile.AppendLine("<td><strong>Matched</strong></td>");
            resultsFile.AppendLine("<td><strong>First Schedule</strong></td>");
            resultsFile.AppendLine("<td><strong>Second Schedule</strong></td>");
            resultsFile.AppendLine("</tr>");

            // Put the results of the check in.
            // Added Tasks
            resultsFile.AppendLine("<tr>");
            resultsFile.AppendLine("<td valign=\"top\">Added</td>");
            // A non-zero count becomes a link to data:text/html;charset=utf-8,<type>.
            // WebBrowserResults_Navigating cancels that navigation and passes <type> to filter, so
            // the text after the comma must match a name that filter checks. A zero count is plain
            // text and cannot be clicked.
            if (tool.AddedTasks.Count > 0) {
                resultsFile.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,AddedTasks\">" + tool.AddedTasks.Count + " tasks</a></td>");
            }
            else {
                resultsFile.AppendLine("<td valign=\"top\">0 tasks</td>");
            }
            // The third and fourth columns state what defines the row: an added task is missing
            // from the first schedule and present in the second.
            resultsFile.AppendLine("<td valign=\"top\">Missing</td>");
            resultsFile.AppendLine("<td valign=\"top\">Present</td>");
            resultsFile.AppendLine("</tr>");

            // Removed Tasks
            resultsFile.AppendLine("<tr>");
            resultsFile.AppendLine("<td valign=\"top\">Removed</td>");
            // Removed is the reverse of Added. Its link is the only one that makes filter switch
            // to the first project.
            if (tool.RemovedTasks.Count > 0) {
                resultsFile.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,RemovedTasks\">" + tool.RemovedTasks.Count + " tasks</a></td>");
            }
            else {
                resultsFile.AppendLine("<td valign=\"top\">0 tasks</td>");
            }
            resultsFile.AppendLine("<td valign=\"top\">Present</td>");
            resultsFile.AppendLine("<td valign=\"top\">Missing</td>");
            resultsFile.AppendLine("</tr>");

            // Did Not Start
            resultsFile.AppendLine("<tr>");
            resultsFile.AppendLine("<td valign=\"top\">Should Have Started, Did Not Start</td>");
            // The status and change rows count key lists rather than dictionaries. filter matches
            // tasks against these same key values.
            if (tool.DidNotStartKeys.Count > 0) {
                resultsFile.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,DidNotStart\">" + tool.DidNotStartKeys.Count + " tasks</a></td>");
            }
            else {
                resultsFile.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            }
            // These columns describe the test: scheduled to start in the first schedule by the
            // second schedule's status date, but not started in the second schedule.
            resultsFile.AppendLine("<td valign=\"top\">Scheduled to start</td>");
            resultsFile.AppendLine("<td valign=\"top\">Had not started</td>");
            resultsFile.AppendLine("</tr>");

            // Did Not Finish
            resultsFile.AppendLine("<tr>");
            resultsFile.AppendLine("<td valign=\"top\">Should Have Finished, Did Not Finish</td>");
            if (tool.DidNotFinishKeys.Count > 0) {
                resultsFile.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,DidNotFinish\">" + tool.DidNotFinishKeys.Count + " tasks</a></td>");
            }
            else {
                resultsFile.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            }
            resultsFile.AppendLine("<td valign=\"top\">Scheduled to finish</td>");
            resultsFile.AppendLine("<td valign=\"top\">Had not finished</td>");
            resultsFile.AppendLine("</tr>");

            // Should Not Have Started
            resultsFile.AppendLine("<tr>");
            resultsFile.AppendLine("<td valign=\"top\">Started, Should Not Have Started</td>");
            if (tool.ShouldNotHaveStartedKeys.Count > 0) {
                resultsFile.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,ShouldNotHaveStarted\">" + tool.ShouldNotHaveStartedKeys.Count + " tasks</a></td>");
            }
            else {
                resultsFile.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            }
            // The reverse of the Did Not Start row: not scheduled to start in the first schedule,
            // yet started in the second.
            resultsFile.AppendLine("<td valign=\"top\">Not scheduled to start</td>");
            resultsFile.AppendLine("<td valign=\"top\">Started</td>");
            resultsFile.AppendLine("</tr>");

            // Should Not Have Finished
            resultsFile.AppendLine("<tr>");
            resultsFile.AppendLine("<td valign=\"top\">Finished, Should Not Have Finished</td>");
            if (tool.ShouldNotHaveFinishedKeys.Count > 0) {
                resultsFile.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,ShouldNotHaveFinished\">" + tool.ShouldNotHaveFinishedKeys.Count + " tasks</a></td>");
            }
            else {
                resultsFile.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            }
            resultsFile.AppendLine("<td valign=\"top\">Not scheduled to finish</td>");
            resultsFile.AppendLine("<td valign=\"top\">Finished</td>");
            resultsFile.AppendLine("</tr>");

            // Start Date Changed
            resultsFile.AppendLine("<tr>");
            resultsFile.AppendLine("<td valign=\"top\">Start Date Changed</td>");
            if (tool.StartChangedKeys.Count > 0) {
                resultsFile.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,StartChanged\">" + tool.StartChangedKeys.Count + " tasks</a></td>");
            }
            else {
                resultsFile.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            }
            // Change rows span both schedule columns, because the change is measured between the
            // two schedules rather than within one.
            resultsFile.AppendLine("<td valign=\"top\" colspan=\"2\">Start date changed from the first to second schedule.</td>");
            resultsFile.AppendLine("</tr>");

            // Finish Date Changed
            resultsFile.AppendLine("<tr>");
            resultsFile.AppendLine("<td valign=\"top\">Finish Date Changed</td>");
            if (tool.FinishChangedKeys.Count > 0) {
                resultsFile.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,FinishChanged\">" + tool.FinishChangedKeys.Count + " tasks</a></td>");
            }
            else {
                resultsFile.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            }
            resultsFile.AppendLine("<td valign=\"top\" colspan=\"2\">Finish date changed from the first to second schedule.</td>");
            resultsFile.AppendLine("</tr>");

            // Duration Changed
            resultsFile.AppendLine("<tr>");
            resultsFile.AppendLine("<td valign=\"top\">Duration Changed</td>");
            if (tool.DurationChangedKeys.Count > 0) {
                resultsFile.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,DurationChanged\">" + tool.DurationChangedKeys.Count + " tasks</a></td>");
            }
            else {
                resultsFile.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            }
            resultsFile.AppendLine("<td valign=\"top\" colspan=\"2\">The duration changed from the first to second schedule.</td>");
            resultsFile.AppendLine("</tr>");
            resultsFile.AppendLine("</table></p>");

            // Added Tasks
            if (tool.AddedTasks.Count > 0) {
                // Added tasks exist only in the second schedule. Each row is therefore read from
                // the AddedTasks dictionary rather than from P1Tasks and P2Tasks.
                resultsFile.AppendLine("<a name=\"added\"></a>");
                resultsFile.AppendLine("<h2>Added Tasks</h2>");
                resultsFile.AppendLine("<p>The following tasks were present in the second schedule but were not present in the first schedule.</p>");
                resultsFile.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");

                // Put the header row in.
                resultsFile.AppendLine("<tr>");
                resultsFile.AppendLine("<td><strong>Task</strong></td>");
                resultsFile.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                resultsFile.AppendLine("<td><strong>Finish</strong></td>");
                resultsFile.AppendLine("</tr>");

                // Put the results of the check in.
                foreach (object uniqueObj in tool.AddedTasks.Keys) {
                    Task t = tool.AddedTasks[uniqueObj];
                    // A DateTime.MinValue result is printed as a non-breaking space, so the cell
                    // still renders with its border.
                    DateTime finish = ProjectUtils.ParseProjectDate(t.Finish);
                    resultsFile.AppendLine("<tr>");
                    resultsFile.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(t.Name) + "</td>");
                    // The identifier is the task's value in file2's match field, read through the
                    // tool and converted with ToString before encoding.
                    resultsFile.AppendLine("<td align=\"center\">" + System.Net.WebUtility.HtmlEncode(tool.GetUniqueFieldTypeValue(file2UniqueField, t).ToString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (finish == DateTime.MinValue ? "&nbsp;" : finish.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("</tr>");
                }
                resultsFile.AppendLine("</table></p>");
            }

            // Removed Tasks
            if (tool.RemovedTasks.Count > 0) {
                resultsFile.AppendLine("<a name=\"removed\"></a>");
                resultsFile.AppendLine("<h2>Removed Tasks</h2>");
                resultsFile.AppendLine("<p>The following tasks were present in the first schedule but were not present in the second schedule.</p>");
                resultsFile.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");

                // Put the header row in.
                resultsFile.AppendLine("<tr>");
                resultsFile.AppendLine("<td><strong>Task</strong></td>");
                resultsFile.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                resultsFile.AppendLine("<td><strong>Finish</strong></td>");
                resultsFile.AppendLine("</tr>");

                // Put the results of the check in.
                foreach (object uniqueObj in tool.RemovedTasks.Keys) {
                    // Removed tasks come from the first schedule, so the rows below read file1's
                    // match field.
                    Task t = tool.RemovedTasks[uniqueObj];
                    DateTime finish = ProjectUtils.ParseProjectDate(t.Finish);
                    resultsFile.AppendLine("<tr>");
                    resultsFile.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(t.Name) + "</td>");
                    // file1UniqueField is used here because the task belongs to project1. Using
                    // file2's field would read the wrong column.
                    resultsFile.AppendLine("<td align=\"center\">" + System.Net.WebUtility.HtmlEncode(tool.GetUniqueFieldTypeValue(file1UniqueField, t).ToString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (finish == DateTime.MinValue ? "&nbsp;" : finish.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("</tr>");
                }
                resultsFile.AppendLine("</table></p>");
            }

            // Did Not Start
            if (tool.DidNotStartKeys.Count > 0) {
                // The anchor name must match the href in the sidebar link written earlier for the
                // same list.
                resultsFile.AppendLine("<a name=\"didnotstart\"></a>");
                resultsFile.AppendLine("<h2>Should Have Started, Did Not</h2>");
                resultsFile.AppendLine("<p>The following tasks were said to start in the first schedule by the status date of the second schedule but did not start by this date in the second schedule.</p>");
                resultsFile.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");

                // Put the header row in.
                resultsFile.AppendLine("<tr>");
                resultsFile.AppendLine("<td><strong>Task</strong></td>");
                resultsFile.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 1 Start</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 2 Start</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 2 Actual Start</strong></td>");
                resultsFile.AppendLine("</tr>");

                // Put the results of the check in.
                foreach (object uniqueObj in tool.DidNotStartKeys) {
                    // Each key is looked up in both P1Tasks and P2Tasks, because these rows
                    // compare the same task across the two schedules. The name and identifier come
                    // from the second schedule's task.
                    Task t1 = tool.P1Tasks[uniqueObj];
                    Task t2 = tool.P2Tasks[uniqueObj];
                    DateTime t1Start = ProjectUtils.ParseProjectDate(t1.Start);
                    DateTime t2Start = ProjectUtils.ParseProjectDate(t2.Start);
                    // Actual start is read only from the second schedule, since that is the
                    // schedule checked against the status date.
                    DateTime t2ActualStart = ProjectUtils.ParseProjectDate(t2.ActualStart);

                    resultsFile.AppendLine("<tr>");
                    resultsFile.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(t2.Name) + "</td>");
                    resultsFile.AppendLine("<td align=\"center\">" + System.Net.WebUtility.HtmlEncode(tool.GetUniqueFieldTypeValue(file2UniqueField, t2).ToString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t1Start == DateTime.MinValue ? "&nbsp;" : t1Start.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t2Start == DateTime.MinValue ? "&nbsp;" : t2Start.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t2ActualStart == DateTime.MinValue ? "&nbsp;" : t2ActualStart.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("</tr>");
                }
                resultsFile.AppendLine("</table></p>");
            }

            // Did Not Finish
            if (tool.DidNotFinishKeys.Count > 0) {
                // Same layout as the Did Not Start section, but with finish dates and the
                // DidNotFinishKeys list.
                resultsFile.AppendLine("<a name=\"didnotfinish\"></a>");
                resultsFile.AppendLine("<h2>Should Have Finished, Did Not</h2>");
                resultsFile.AppendLine("<p>The following tasks were said to finish in the first schedule by the status date of the second schedule but did not finish by this date in the second schedule.</p>");
                resultsFile.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");

                // Put the header row in.
                resultsFile.AppendLine("<tr>");
                resultsFile.AppendLine("<td><strong>Task</strong></td>");
                resultsFile.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 1 Finish</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 2 Finish</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 2 Actual Finish</strong></td>");
                resultsFile.AppendLine("</tr>");

                // Put the results of the check in.
                foreach (object uniqueObj in tool.DidNotFinishKeys) {
                    // Name and identifier again come from the second schedule's task, while the
                    // first schedule supplies only its finish date.
                    Task t1 = tool.P1Tasks[uniqueObj];
                    Task t2 = tool.P2Tasks[uniqueObj];
                    DateTime t1Finish = ProjectUtils.ParseProjectDate(t1.Finish);
                    DateTime t2Finish = ProjectUtils.ParseProjectDate(t2.Finish);
                    // Actual finish is shown only for the second schedule. A blank actual finish
                    // prints as a non-breaking space.
                    DateTime t2ActualFinish = ProjectUtils.ParseProjectDate(t2.ActualFinish);

                    resultsFile.AppendLine("<tr>");
                    resultsFile.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(t2.Name) + "</td>");
                    resultsFile.AppendLine("<td align=\"center\">" + System.Net.WebUtility.HtmlEncode(tool.GetUniqueFieldTypeValue(file2UniqueField, t2).ToString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t1Finish == DateTime.MinValue ? "&nbsp;" : t1Finish.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t2Finish == DateTime.MinValue ? "&nbsp;" : t2Finish.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t2ActualFinish == DateTime.MinValue ? "&nbsp;" : t2ActualFinish.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("</tr>");
                }
                resultsFile.AppendLine("</table></p>");
            }

            // Should Not Have Started
            if (tool.ShouldNotHaveStartedKeys.Count > 0) {
                // The anchor "started" matches the sidebar link for ShouldNotHaveStartedKeys, even
                // though the name differs from the list.
                resultsFile.AppendLine("<a name=\"started\"></a>");
                resultsFile.AppendLine("<h2>Started, Should Not Have</h2>");
                resultsFile.AppendLine("<p>The following tasks were not scheduled to start in the first schedule by the status date of the second schedule but did start by this date in the second schedule.</p>");
                resultsFile.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");

                // Put the header row in.
                resultsFile.AppendLine("<tr>");
                resultsFile.AppendLine("<td><strong>Task</strong></td>");
                resultsFile.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 1 Start</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 2 Start</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 2 Actual Start</strong></td>");
                resultsFile.AppendLine("</tr>");

                // Put the results of the check in.
                foreach (object uniqueObj in tool.ShouldNotHaveStartedKeys) {
                    // Same row layout as Did Not Start, drawn from ShouldNotHaveStartedKeys.
                    Task t1 = tool.P1Tasks[uniqueObj];
                    Task t2 = tool.P2Tasks[uniqueObj];
                    DateTime t1Start = ProjectUtils.ParseProjectDate(t1.Start);
                    DateTime t2Start = ProjectUtils.ParseProjectDate(t2.Start);
                    DateTime t2ActualStart = ProjectUtils.ParseProjectDate(t2.ActualStart);

                    resultsFile.AppendLine("<tr>");
                    resultsFile.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(t2.Name) + "</td>");
                    resultsFile.AppendLine("<td align=\"center\">" + System.Net.WebUtility.HtmlEncode(tool.GetUniqueFieldTypeValue(file2UniqueField, t2).ToString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t1Start == DateTime.MinValue ? "&nbsp;" : t1Start.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t2Start == DateTime.MinValue ? "&nbsp;" : t2Start.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t2ActualStart == DateTime.MinValue ? "&nbsp;" : t2ActualStart.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("</tr>");
                }
                resultsFile.AppendLine("</table></p>");
            }

            // Should Not Have Finished
            if (tool.ShouldNotHaveFinishedKeys.Count > 0) {
                // The anchor "finished" matches the sidebar link for ShouldNotHaveFinishedKeys.
                resultsFile.AppendLine("<a name=\"finished\"></a>");
                resultsFile.AppendLine("<h2>Finished, Should Not Have</h2>");
                resultsFile.AppendLine("<p>The following tasks were not scheduled to finish in the first schedule by the status date of the second schedule but did finish by this date in the second schedule.</p>");
                resultsFile.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");

                // Put the header row in.
                resultsFile.AppendLine("<tr>");
                resultsFile.AppendLine("<td><strong>Task</strong></td>");
                resultsFile.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 1 Finish</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 2 Finish</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 2 Actual Finish</strong></td>");
                resultsFile.AppendLine("</tr>");

                // Put the results of the check in.
                foreach (object uniqueObj in tool.ShouldNotHaveFinishedKeys) {
                    // Same row layout as Did Not Finish, drawn from ShouldNotHaveFinishedKeys.
                    Task t1 = tool.P1Tasks[uniqueObj];
                    Task t2 = tool.P2Tasks[uniqueObj];
                    DateTime t1Finish = ProjectUtils.ParseProjectDate(t1.Finish);
                    DateTime t2Finish = ProjectUtils.ParseProjectDate(t2.Finish);
                    DateTime t2ActualFinish = ProjectUtils.ParseProjectDate(t2.ActualFinish);

                    resultsFile.AppendLine("<tr>");
                    resultsFile.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(t2.Name) + "</td>");
                    resultsFile.AppendLine("<td align=\"center\">" + System.Net.WebUtility.HtmlEncode(tool.GetUniqueFieldTypeValue(file2UniqueField, t2).ToString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t1Finish == DateTime.MinValue ? "&nbsp;" : t1Finish.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t2Finish == DateTime.MinValue ? "&nbsp;" : t2Finish.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t2ActualFinish == DateTime.MinValue ? "&nbsp;" : t2ActualFinish.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("</tr>");
                }
                resultsFile.AppendLine("</table></p>");
            }

            // Start Changed
            if (tool.StartChangedKeys.Count > 0) {
                // Lists tasks whose start differs between the schedules, with the signed gap in
                // days.
                resultsFile.AppendLine("<a name=\"startchanged\"></a>");
                resultsFile.AppendLine("<h2>Start Date Changed</h2>");
                resultsFile.AppendLine("<p>The following tasks have different start dates in the first and second schedules.</p>");
                resultsFile.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");

                // Put the header row in.
                resultsFile.AppendLine("<tr>");
                resultsFile.AppendLine("<td><strong>Task</strong></td>");
                resultsFile.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 1 Start</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 2 Start</strong></td>");
                resultsFile.AppendLine("<td><strong>Difference</strong></td>");
                resultsFile.AppendLine("</tr>");

                // Put the results of the check in.
                foreach (object uniqueObj in tool.StartChangedKeys) {
                    // Start dates come from both schedules, unlike the status sections, which read
                    // actual dates only from the second.
                    Task t1 = tool.P1Tasks[uniqueObj];
                    Task t2 = tool.P2Tasks[uniqueObj];
                    DateTime t1Start = ProjectUtils.ParseProjectDate(t1.Start);
                    DateTime t2Start = ProjectUtils.ParseProjectDate(t2.Start);
                    // The difference stays a zero TimeSpan when either date is DateTime.MinValue,
                    // so a task with a blank start shows 0 days. Example: 3 March in the first
                    // schedule and 10 March in the second gives 7; the reverse gives -7.
                    TimeSpan dateDiff = new TimeSpan();

                    if (t1Start != DateTime.MinValue && t2Start != DateTime.MinValue) {
                        dateDiff = t2Start.Subtract(t1Start);
                    }

                    resultsFile.AppendLine("<tr>");
                    resultsFile.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(t2.Name) + "</td>");
                    resultsFile.AppendLine("<td align=\"center\">" + System.Net.WebUtility.HtmlEncode(tool.GetUniqueFieldTypeValue(file2UniqueField, t2).ToString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t1Start == DateTime.MinValue ? "&nbsp;" : t1Start.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t2Start == DateTime.MinValue ? "&nbsp;" : t2Start.ToShortDateString()) + "</td>");
                    // TimeSpan.Days truncates toward zero. A gap of 2 days 20 hours prints as 2
                    // days, and minus 1 day 4 hours prints as -1 days.
                    resultsFile.AppendLine("<td>" + dateDiff.Days + " days</td>");
                    resultsFile.AppendLine("</tr>");
                }
                resultsFile.AppendLine("</table></p>");
            }

            // Finish Changed
            if (tool.FinishChangedKeys.Count > 0) {
                // Same structure as Start Date Changed, using finish dates and FinishChangedKeys.
                resultsFile.AppendLine("<a name=\"finishchanged\"></a>");
                resultsFile.AppendLine("<h2>Finish Date Changed</h2>");
                resultsFile.AppendLine("<p>The following tasks have different finish dates in the first and second schedules.</p>");
                resultsFile.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");

                // Put the header row in.
                resultsFile.AppendLine("<tr>");
                resultsFile.AppendLine("<td><strong>Task</strong></td>");
                resultsFile.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 1 Finish</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 2 Finish</strong></td>");
                resultsFile.AppendLine("<td><strong>Difference</strong></td>");
                resultsFile.AppendLine("</tr>");

                // Put the results of the check in.
                foreach (object uniqueObj in tool.FinishChangedKeys) {
                    Task t1 = tool.P1Tasks[uniqueObj];
                    Task t2 = tool.P2Tasks[uniqueObj];
                    DateTime t1Finish = ProjectUtils.ParseProjectDate(t1.Finish);
                    DateTime t2Finish = ProjectUtils.ParseProjectDate(t2.Finish);
                    // Stays zero when either finish date is DateTime.MinValue, the same as the
                    // start case.
                    TimeSpan dateDiff = new TimeSpan();

                    if (t1Finish != DateTime.MinValue && t2Finish != DateTime.MinValue) {
                        dateDiff = t2Finish.Subtract(t1Finish);
                    }

                    resultsFile.AppendLine("<tr>");
                    resultsFile.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(t2.Name) + "</td>");
                    resultsFile.AppendLine("<td align=\"center\">" + System.Net.WebUtility.HtmlEncode(tool.GetUniqueFieldTypeValue(file2UniqueField, t2).ToString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t1Finish == DateTime.MinValue ? "&nbsp;" : t1Finish.ToShortDateString()) + "</td>");
                    resultsFile.AppendLine("<td>" + (t2Finish == DateTime.MinValue ? "&nbsp;" : t2Finish.ToShortDateString()) + "</td>");
                    // Truncated like the start difference. Example: a finish moved from 1 June
                    // 08:00 to 4 June 17:00 shows 3 days.
                    resultsFile.AppendLine("<td>" + dateDiff.Days + " days</td>");
                    resultsFile.AppendLine("</tr>");
                }
                resultsFile.AppendLine("</table></p>");
            }

            // Check Duration Changed
            if (tool.DurationChangedKeys.Count > 0) {
                // Lists tasks whose duration differs between the schedules, with both values and
                // the signed difference.
                resultsFile.AppendLine("<a name=\"durationchanged\"></a>");
                resultsFile.AppendLine("<h2>Duration Changed</h2>");
                resultsFile.AppendLine("<p>The following tasks have different durations between the first and second schedules.</p>");
                resultsFile.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");

                // Put the header row in.
                resultsFile.AppendLine("<tr>");
                resultsFile.AppendLine("<td><strong>Task</strong></td>");
                resultsFile.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 1 Duration</strong></td>");
                resultsFile.AppendLine("<td><strong>Schedule 2 Duration</strong></td>");
                resultsFile.AppendLine("<td><strong>Difference</strong></td>");
                resultsFile.AppendLine("</tr>");

                // Put the results of the check in.
                foreach (object uniqueObj in tool.DurationChangedKeys) {
                    Task t1 = tool.P1Tasks[uniqueObj];
                    Task t2 = tool.P2Tasks[uniqueObj];
                    // Each raw duration is divided by 480 and printed with a days suffix. For
                    // example, raw values 960 and 2400 give 2 and 5 with a difference of 3; a raw
                    // 720 gives 1.5, printed with its fraction.
                    double t1Duration = ProjectUtils.ParseProjectDouble(t1.Duration) / 480d;
                    double t2Duration = ProjectUtils.ParseProjectDouble(t2.Duration) / 480d;
                    double duration = t2Duration - t1Duration;

                    resultsFile.AppendLine("<tr>");
                    resultsFile.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(t2.Name) + "</td>");
                    resultsFile.AppendLine("<td align=\"center\">" + System.Net.WebUtility.HtmlEncode(tool.GetUniqueFieldTypeValue(file2UniqueField, t2).ToString()) + "</td>");
                    // The doubles are printed with default ToString, so they follow the current
                    // culture's decimal separator.
                    resultsFile.AppendLine("<td>" + t1Duration.ToString() + " days</td>");
                    resultsFile.AppendLine("<td>" + t2Duration.ToString() + " days</td>");
                    resultsFile.AppendLine("<td>" + duration.ToString() + " days</td>");
                    resultsFile.AppendLine("</tr>");
                }
                resultsFile.AppendLine("</table></p>");
            }

            resultsFile.AppendLine("<br/>");
            resultsFile.AppendLine("</div>");
            resultsFile.AppendLine("</div>");
            resultsFile.AppendLine("</BODY>");
            resultsFile.AppendLine("</HTML>");

            // The report always goes to the same path, so each comparison overwrites the previous
            // report.
            string resultsPath = appDataFolder + @"\schedulecompare.html";

            // The try covers only the write, not opening the file. After a failed write the method
            // returns before updating the browser or the Print button, so the previous report
            // stays on screen.
            using (StreamWriter file = new StreamWriter(resultsPath)) {
                try {
                    file.WriteLine(resultsFile);
                }
                catch (Exception) {
                    System.Windows.MessageBox.Show("Could not write to the Schedule Compare results file.");
                    return;
                }
            }

            // Loading this file raises Navigating first; it passes through because its path does
            // not start with "data". Later clicks on count links raise Navigating again.
            this.WebBrowserResults.Source = new Uri(resultsPath);
            this.buttonPrint.IsEnabled = true;
        }

        /// <summary>
        /// Copies the tool's progress value straight into the bar. DoCompare then sets the bar to
        /// 100 itself once Calculate returns.
        /// </summary>
        private void displayTimer_Tick(object sender, EventArgs e) {
            this.animatedProgressBar1.Value = tool.AmountCompleted;
        }

        /// <summary>
        /// Only links that begin with "data" are intercepted. All other navigations, including
        /// loading the report file, go through unchanged.
        /// </summary>
        private void WebBrowserResults_Navigating(object sender, NavigatingCancelEventArgs e) {
            string link = e.Uri.OriginalString;
            if (link.StartsWith("data")) {
                e.Cancel = true;
                // The prefix data:text/html;charset=utf-8, is 29 characters long, so the rest is
                // the section type. For example, a link ending in ,StartChanged yields
                // StartChanged.
                string type = link.Substring(29);
                filter(type);
            }
        }

        /// <summary>
        /// Marks, in one open project, every task whose match value is in the chosen result list,
        /// then applies a filter on the Marked flag so Project shows just those tasks. The second
        /// project and its match field are the default. Only RemovedTasks switches to the first
        /// project and file1's field, since those tasks do not exist in the second. An unknown type
        /// leaves filterFor empty, which clears the mark on every task.
        /// </summary>
        private void filter(string type) {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            List<ErrorTasks> notFound = new List<ErrorTasks>();
            Project switchProject = project2;
            List<object> filterFor = new List<object>();
            CriteriaFieldType filterField = (CriteriaFieldType)comboBoxFile2.SelectedValue;

            // Added and removed results are dictionaries, so their keys are copied into new lists.
            // The other results are lists and are used as they are.
            if (type == "AddedTasks") {
                filterFor = tool.AddedTasks.Keys.ToList();
            }
            if (type == "RemovedTasks") {
                switchProject = project1;
                filterField = (CriteriaFieldType)comboBoxFile1.SelectedValue;
                filterFor = tool.RemovedTasks.Keys.ToList();
            }
            // The order of these tests does not matter, because at most one string can equal type.
            if (type == "DidNotFinish") { filterFor = tool.DidNotFinishKeys; }
            if (type == "DidNotStart") { filterFor = tool.DidNotStartKeys; }
            if (type == "DurationChanged") { filterFor = tool.DurationChangedKeys; }
            if (type == "FinishChanged") { filterFor = tool.FinishChangedKeys; }
            if (type == "ShouldNotHaveFinished") { filterFor = tool.ShouldNotHaveFinishedKeys; }
            if (type == "ShouldNotHaveStarted") { filterFor = tool.ShouldNotHaveStartedKeys; }
            if (type == "StartChanged") { filterFor = tool.StartChangedKeys; }

            // Bring the project to the foreground to try to avoid some COM issues.
            OfficeUtils.ForceProjectToForeground(app.Application);
            // Activating the chosen project makes it the active one before the calculation option
            // is changed and the marked-task filter is applied to it.
            switchProject.Activate();

            // Turn off calculation.
            PjCalculation calcSetting = switchProject.Application.Calculation;

            // The calculation mode is saved first, so that the finally block turns automatic
            // calculation back on afterwards. A mode other than automatic is left switched off.
            try {
                // Calculation is switched off while Marked is written on every task, so Project
                // does not recalculate after each change.
                switchProject.Application.OptionsCalculation(false, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                // Null entries in the Tasks collection are skipped, and they are not added to the
                // not-found list.
                foreach (Task t in switchProject.Tasks) {
                    if (t != null) {
                        try {
                            object uniqueValue = tool.GetUniqueFieldTypeValue(filterField, t);
                            // Contains uses Equals on boxed values, so a task's value must match
                            // the stored key in both type and value. For example, a boxed int 42
                            // matches a stored 42 but not the string "42".
                            if (filterFor.Contains(uniqueValue)) {
                                // Every task is written, not only the matches, so marks left over
                                // from an earlier click are cleared.
                                t.Marked = true;
                            }
                            else {
                                t.Marked = false;
                            }
                        }
                        catch (COMException) {
                            // We skip over things like summary tasks.
                            notFound.Add(new ErrorTasks(t.UniqueID, t.Project, t.Name));
                        }
                    }
                }
            }
            finally {
                // Return the calcuation setting to what it was when we begin.
                if (calcSetting == PjCalculation.pjAutomatic) {
                    switchProject.Application.OptionsCalculation(true, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                }
            }

            // Tasks whose match value could not be read are listed in a modal dialog before the
            // filter is applied. Marked is not set for them, so they keep their earlier value.
            if (notFound.Count > 0) {
                ErrorMarkingForm errorMarkingForm = new ErrorMarkingForm(notFound);
                errorMarkingForm.ShowDialog();
            }
            // The filter runs even when some tasks failed, so the user still sees the tasks that
            // were marked.
            RunMarkedTaskFilter(switchProject);
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Makes sure the marked-task filter exists and applies it. The first apply both tries the
        /// filter and finds out whether it is already there.
        /// </summary>
        private void RunMarkedTaskFilter(Project project) {
            string filterName = "SPA: Marked Tasks";

            try {
                // If applying fails, the code switches to the Gantt Chart view instead. It logs
                // only if that switch fails as well.
                project.Application.FilterApply(filterName, false, "", "");
            }
            catch (Exception) {
                // This filter doesn't exist, so we need create it before calling it here.
                try {
                    // A failure here is logged and then ignored, so the code still goes on to
                    // create the filter and apply it.
                    project.Application.ViewApply("&Gantt Chart", missing, missing);
                }
                catch (Exception ex) {
                    log.WriteLogLine(LogType.Error, "Exception in ViewApply");
                    log.WriteLogLine(LogType.Error, ex.Message);
                    log.WriteLogLine(LogType.Error, ex.StackTrace);
                }
            }

            // Create the filter if it doesn't exist.
            if (!ProjectUtils.FilterExists(project.Application, filterName)) {
                // The new filter tests Marked with "equals" against 1, which selects the tasks
                // filter marked. The apply call that follows runs even when the first apply
                // worked, so in that case the filter is applied twice.
                project.Application.FilterEdit(filterName, true, true, true, false, "", "Marked", "", "equals", 1, "And", false, false);
            }

            // Apply the filter.
            project.Application.FilterApply(filterName, false, "", "");
        }
        #endregion
    }
}
