/*
 * Runs a DCMA 14-point check on the active Microsoft Project plan and shows the outcome as an HTML
 * report in an embedded browser. Window_Loaded opens the log, attaches to a Project instance
 * (launching one when the constructor got none) and fills the option lists. buttonAnalyze_Click
 * then builds a DCMATool and runs its calculate step while a timer mirrors its progress, and
 * passes the result to DisplayResults. DisplayResults reads the tool's scores and task sets, marks
 * each metric Compliant or Non-Compliant against fixed thresholds, writes the page to the app data
 * folder and points the browser at it. Printing calls a script inside that page, so the print
 * button stays disabled until the file is written.
 */
using Microsoft.Office.Interop.MSProject;
using pculib;
using SPA.Tools.dcma;
using SPAInternal;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SPA.Tools
{
    /// <summary>
    /// Interaction logic for DCMA14ptAssessment.xaml
    /// </summary>
    public partial class DCMA14ptAssessment : System.Windows.Window
    {
        /// <summary>
        /// The plan read from app.ActiveProject in Window_Loaded. Its Name heads the report, and it
        /// is passed to every new DCMATool.
        /// </summary>
        private Microsoft.Office.Interop.MSProject.Project project;
        /// <summary>
        /// This instance is needed only for GetFilterList; the flag and string field lists come
        /// from static ProjectUtils members.
        /// </summary>
        private ProjectUtils projectUtils = new ProjectUtils();
        /// <summary>
        /// Assigned in Window_Loaded, not in the constructors. It is shared with each DCMATool and
        /// used by ButtonHelp_Click to record errors.
        /// </summary>
        private SPAInternal.SPLog log;
        /// <summary>
        /// Replaced on each Analyze click. DisplayResults and the timer tick read the latest
        /// instance, so DisplayResults must run only after calculate has filled its results.
        /// </summary>
        private DCMATool dcmaTool;
        /// <summary>
        /// A new timer is created per Analyze click and stopped right after calculate returns.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer displayTimer;
        /// <summary>
        /// Folder that holds both the log file and the generated report; it is used as a plain
        /// string prefix for the report path.
        /// </summary>
        string appDataFolder;
        string appName;
        /// <summary>
        /// Either handed in by the caller or, when null, launched in Window_Loaded. Only its
        /// ActiveProject is used here.
        /// </summary>
        private Microsoft.Office.Interop.MSProject._MSProject app;

        /// <summary>
        /// Constructor for a caller that already holds a Project application. Owner is taken from
        /// the WPF main window before the XAML is initialized.
        /// </summary>
        public DCMA14ptAssessment(Microsoft.Office.Interop.MSProject._MSProject app, string appDataFolder, string appName)
        {
            this.app = app;
            this.appDataFolder = appDataFolder;
            this.appName = appName;
            this.Owner = System.Windows.Application.Current.MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for a caller without a Project application. Leaving app null makes
        /// Window_Loaded start one through PCUtil.
        /// </summary>
        public DCMA14ptAssessment(string appDataFolder, string appName)
        {
            this.app = null;
            this.appDataFolder = appDataFolder;
            this.appName = appName;
            this.Owner = System.Windows.Application.Current.MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Runs once the window has loaded. Setup happens here rather than in the constructors, so
        /// the log, project and option lists exist only after load; Analyze and Help both rely on
        /// that.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            log = new SPAInternal.SPLog(appDataFolder, "dcma14pt.log", LogType.Verbose);
            if (this.app == null)
            {
                // PCUtil.LaunchProject supplies the application when none was passed in.
                PCUtil pcu = new PCUtil();
                app = pcu.LaunchProject();
            }
            // The plan that is active at load time is the one analyzed. Switching plans in Project
            // afterwards does not change this field.
            project = app.ActiveProject;
            // Print needs the report page and its printPage script, so it stays off until
            // DisplayResults has written and loaded the file.
            this.buttonPrint.IsEnabled = false;
            // There is one option list for each LOE choice other than the first.
            // radioButtonListLOE decides which of them is editable.
            comboBoxLOE2.ItemsSource = SPAInternal.ProjectUtils.GetUserDefinableFlagFields();
            comboBoxLOE3.ItemsSource = SPAInternal.ProjectUtils.GetUserDefinableStringFields();
            comboBoxLOE4.ItemsSource = projectUtils.GetFilterList();

            this.Activate();
        }

        /// <summary>
        /// Keeps exactly one LOE option list enabled for choices 1 to 3, and none for choice 0. Any
        /// other index, such as -1 when nothing is selected, leaves the enabled states as they
        /// were.
        /// </summary>
        private void radioButtonListLOE_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (radioButtonListLOE.SelectedIndex == 0)
            {
                comboBoxLOE2.IsEnabled = false;
                comboBoxLOE3.IsEnabled = false;
                comboBoxLOE4.IsEnabled = false;
            } 
            else if (radioButtonListLOE.SelectedIndex == 1)
            {
                comboBoxLOE2.IsEnabled = true;
                comboBoxLOE3.IsEnabled = false;
                comboBoxLOE4.IsEnabled = false;
            } 
            else if (radioButtonListLOE.SelectedIndex == 2)
            {
                comboBoxLOE2.IsEnabled = false;
                comboBoxLOE3.IsEnabled = true;
                comboBoxLOE4.IsEnabled = false;
            }
            else if (radioButtonListLOE.SelectedIndex == 3)
            {
                comboBoxLOE2.IsEnabled = false;
                comboBoxLOE3.IsEnabled = false;
                comboBoxLOE4.IsEnabled = true; 
            }
        }

        /// <summary>
        /// Runs the whole analysis synchronously on the UI thread. The wait cursor covers
        /// calculate; afterwards the bar is forced to 100 and the report is drawn from the tool's
        /// results.
        /// </summary>
        private void buttonAnalyze_Click(object sender, RoutedEventArgs e)
        {
            animatedProgressBar1.Value = 0;
            // The interval is 500 ms, and each tick copies the tool's AmountCompleted into the
            // bar.
            displayTimer = new System.Windows.Threading.DispatcherTimer();
            displayTimer.Interval = new System.TimeSpan(0, 0, 0, 0, 500);
            displayTimer.Tick += new EventHandler(displayTimer_Tick);
            displayTimer.Start();

            this.Cursor = System.Windows.Input.Cursors.Wait;
            // A fresh tool is built per click, so results from an earlier run never mix into the
            // next report.
            dcmaTool = new DCMATool(project, appDataFolder, log);
            // The returned flag decides whether DisplayResults emits the metric sections or only
            // the report details and messages.
            bool haveData = dcmaTool.calculate();
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            animatedProgressBar1.Value = 100;

            // Stopped before drawing, so no later tick replaces the 100 set after calculate.
            displayTimer.Stop();
            DisplayResults(haveData);
        }

        /// <summary>
        /// The tool's progress is assigned straight to the bar, so it is read on the same scale as
        /// the final value of 100 set in buttonAnalyze_Click.
        /// </summary>
        private void displayTimer_Tick(object sender, EventArgs e)
        {
            animatedProgressBar1.Value = dcmaTool.AmountCompleted;
        }

        /// <summary>
        /// Builds the complete report page in one StringBuilder and then writes it to disk. The
        /// sidebar links and the section anchors share names (ml, haveleads … bei). The count in
        /// each section links to a per-metric task table at the end, and that table exists only
        /// when the metric has tasks. With haveData false, the page holds only the report details
        /// and any tool messages.
        /// </summary>
        private void DisplayResults(bool haveData)
        {
            StringBuilder sb = new StringBuilder();
            // XHTML Transitional doctype and namespace for the page that the browser control
            // renders.
            sb.AppendLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            sb.AppendLine("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
            sb.AppendLine("<head>");
            sb.AppendLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />");
            sb.AppendLine("<title>Belrovel Project Analyzer - DCMA 14 Point Assessment</title>");
            // printPage is the function that buttonPrint_Click invokes by name. Renaming it here
            // would break printing.
            sb.AppendLine("<script type=\"text/javascript\"> ");
            sb.AppendLine("function printPage() { window.print(); } ");
            sb.AppendLine("</script> ");
            sb.AppendLine("<style type=\"text/css\"> ");
            sb.AppendLine("<!-- ");
            sb.AppendLine("body  {font: 80% Verdana, Arial, Helvetica, sans-serif; background: white; margin: 0; padding: 0; text-align: center; color: #000000;}");
            sb.AppendLine(".twoColElsLtHdr #container { width: 60em; background: #FFFFFF; margin: 0 auto; border: 1px solid #000000; text-align: left;} ");
            sb.AppendLine(".twoColElsLtHdr #header { background: #DDDDDD; padding: 0 10px; } ");
            sb.AppendLine(".twoColElsLtHdr #header h1 { margin: 0; padding: 10px 0; }");
            sb.AppendLine(".twoColElsLtHdr #sidebar1 {\tfloat: left; width: 18em; background: #EBEBEB; padding: 15px 0; }");
            sb.AppendLine(".twoColElsLtHdr #sidebar1 h3, .twoColElsLtHdr #sidebar1 p {\tmargin-left: 10px; margin-right: 10px;}");
            sb.AppendLine(".twoColElsLtHdr #mainContent {margin: 0 1.5em 0 19em; } ");
            sb.AppendLine(".twoColElsLtHdr #footer { padding: 0 10px; background:#DDDDDD;} ");
            sb.AppendLine(".twoColElsLtHdr #footer p {\tmargin: 0; padding: 10px 0; }");
            sb.AppendLine(".fltrt { float: right;\tmargin-left: 8px;}");
            sb.AppendLine(".fltlft { float: left;\tmargin-right: 8px;}");
            sb.AppendLine(".clearfloat { clear:both; height:0; font-size: 1px; line-height: 0px;}");
            sb.AppendLine(".style1 {color: #FF0000;font-weight: bold;}");
            sb.AppendLine(".style2 {color: #990000}");
            sb.AppendLine(".noncompliant {color: red; font-weight: bold; }");
            sb.AppendLine(".compliant {color: DarkGreen; font-weight: bold; }");
            sb.AppendLine("--> ");
            sb.AppendLine("</style>");
            // Mark-of-the-Web comment that makes the browser control treat the local file as an
            // internet page. Without it, the local-file script prompt could stop printPage from
            // running.
            sb.AppendLine("<!-- saved from url=(0014)about:internet -->");
            sb.AppendLine("</head>");
            sb.AppendLine("<body class=\"twoColElsLtHdr\">");
            sb.AppendLine("<div id=\"container\">");
            sb.AppendLine(" <div id=\"header\"><h1>DCMA 14 Point Assessment</h1></div>");
            sb.AppendLine("<div id=\"sidebar1\"><h3>Contents</h3>");
            sb.AppendLine("<p>Report Details</p>");
            // Contents links appear only when there is data, matching the sections emitted below.
            if (haveData)
            {
                sb.AppendLine("<p>1: <a href=\"#ml\">Missing Logic</a> </p>");
                sb.AppendLine("<p>2: <a href=\"#haveleads\">Have Leads (Negative Lags)</a></p>");
                sb.AppendLine("<p>3: <a href=\"#havelags\">Have Lags</a></p>");
                sb.AppendLine("<p>4: <a href=\"#reltypes\">Relationship Types</a></p>");
                sb.AppendLine("<p>5: <a href=\"#hc\">Hard Constraints</a></p>");
                sb.AppendLine("<p>6: <a href=\"#hf\">High Float</a></p>");
                sb.AppendLine("<p>7: <a href=\"#nf\">Negative Float</a></p>");
                sb.AppendLine("<p>8: <a href=\"#hd\">High Duration</a></p>");
                sb.AppendLine("<p>9: <a href=\"#id\">Invalid Dates</a></p>");
                sb.AppendLine("<p>10: <a href=\"#nar\">No Assigned Resources</a></p>");
                sb.AppendLine("<p>11: <a href=\"#mt\">Missed Tasks</a></p>");
                sb.AppendLine("<p>12: <a href=\"#cpt\">Critical Path Test</a></p>");
                sb.AppendLine("<p>13: <a href=\"#cpli\">Critical Path Length Index</a></p>");
                sb.AppendLine("<p>14: <a href=\"#bei\">Baseline Execution Index</a></p>");
            }
            sb.AppendLine("</div>");
            sb.AppendLine("<div id=\"mainContent\">");
            sb.AppendLine("<h2>Report Details</h2>");
            // The date uses the current culture's short format. The project name comes from the
            // plan and is HTML-encoded.
            sb.AppendLine("<p>Date of Report: <strong>" + DateTime.Now.ToShortDateString() + "</strong>" +
                      "<br />Project File: <strong>" + System.Net.WebUtility.HtmlEncode(project.Name) + "</strong></p>");

            // Messages from the tool go into a one-column table before any metric. They appear
            // whether or not haveData is true.
            if (dcmaTool.messageCount() > 0)
            {
                List<string> messages = dcmaTool.Messages;
                sb.AppendLine("<table width=\"90%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                foreach (string message in messages)
                {
                    sb.AppendLine("<tr><td>" + message + "</td></tr>");
                }
                sb.AppendLine("</table><br />&nbsp;<br />");
            }

            // do analysis
            if (haveData)
            {

                // report total tasks, complete, incomplete, baselined as complete
                sb.AppendLine("<table width=\"90%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                // Summary counts table. The third column states what each count includes.
                sb.AppendLine("<tr>");
                sb.AppendLine("<td valign=\"top\">Total Tasks</td>");
                sb.AppendLine("<td valign=\"top\"><strong>" + dcmaTool.numTotalTasks() + "</strong></td>");
                sb.AppendLine("<td valign=\"top\">Non-summary, non-subproject, non-LOE, non-milestone.</td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td valign=\"top\">Complete Tasks</td>");
                sb.AppendLine("<td valign=\"top\"><strong>" + dcmaTool.numCompleteTasks() + "</strong></td>");
                sb.AppendLine("<td valign=\"top\">Of Total Tasks, tasks that are 100% complete.</td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td valign=\"top\">Incomplete Tasks</td>");
                sb.AppendLine("<td valign=\"top\"><strong>" + dcmaTool.numIncompleteTasks() + "</strong></td>");
                sb.AppendLine("<td valign=\"top\">Of Total Tasks, tasks that are not 100% complete.</td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td valign=\"top\">Baselined as Complete Tasks</td>");
                sb.AppendLine("<td valign=\"top\"><strong>" + dcmaTool.numBaselineTasks() + "</strong></td>");
                sb.AppendLine("<td valign=\"top\">Of Total Tasks, tasks that are baselined to finish on or before the status date.</td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("</table>");

                // missing logic
                sb.AppendLine("<a name=\"ml\">");
                // Section anchor ml matches the sidebar link. The count at the end of the section
                // links to the mltasks table near the bottom of the page.
                sb.AppendLine("<h2>Missing Logic</h2>");
                sb.AppendLine("This metric helps you see how well the tasks in the schedule are linked together.  A schedule with a large number of tasks missing predecessors or successors may indicate problems with its logic.<p>");
                sb.AppendLine("The links should be examined to make sure that they make sense.<p>");
                sb.AppendLine("Score: ");
                // Each percentage metric follows the same pattern. It reads the score, compares it
                // to a threshold and picks the CSS class (red bold for noncompliant, dark green
                // bold for compliant). It then prints the value to one decimal with a % sign.
                float miScore = dcmaTool.MissingLogicScore;
                // A score above 5 fails, so 5.0 passes. 5.04 prints as 5.0 yet is still
                // Non-Compliant, because the comparison uses the unrounded value.
                bool miNoncomp = miScore > 5;
                string miCompStr = miNoncomp ? "noncompliant" : "compliant";
                
                sb.Append("<span class=\"" + miCompStr + "\">");
                sb.Append(miScore.ToString("f1"));
                sb.AppendLine("%</span>");
                sb.AppendLine(" (" + (miNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");
                
                sb.Append("Missing Logic: <a href=\"#mltasks\">" + dcmaTool.MissingLogicTasks.Count);
                // The singular is used only for a count of exactly 1; both 0 and 2 get "Tasks".
                sb.AppendLine(" Task" + (dcmaTool.MissingLogicTasks.Count == 1 ? "" : "s") + "</a>");

                // have negative lags
                sb.AppendLine("<a name=\"haveleads\" />");
                sb.AppendLine("<h2>Have Leads (Negative Lag)</h2>");
                sb.AppendLine("Having leads (negative lag) in a schedule makes it harder to analyze the critical path, distorts the total float in a schedule, and may cause resource conflicts. For these reasons, using leads in a schedule is not encouraged.<p>");
                sb.AppendLine("Score: ");
                // A count metric rather than a percentage. Any task with a lead makes the result
                // Non-Compliant, and the raw count is printed without a % sign.
                int leadScore = dcmaTool.HaveLeadTasks.Count;
                bool leadNoncomp = leadScore > 0;
                string leadCompStr = leadNoncomp ? "noncompliant" : "compliant";

                sb.Append("<span class=\"" + leadCompStr + "\">");
                sb.Append(leadScore);
                sb.AppendLine("</span>" + " (" + (leadNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");

                // With no lead tasks, the table and its haveleadtasks anchor are not emitted, so
                // the zero case prints plain text instead of a link.
                if (leadScore == 0)
                {
                    sb.AppendLine("Have Leads: 0 Tasks");
                }
                else
                {
                    sb.Append("Have Leads: <a href=\"#haveleadtasks\">" + leadScore);
                    sb.AppendLine(" Task" + (leadScore == 1 ? "" : "s") + "</a>");
                }

                // have lags
                sb.AppendLine("<a name=\"havelags\" />");
                sb.AppendLine("<h2>Have Lags</h2>");
                sb.AppendLine("Having lags in a schedule makes it harder to analyze the critical path and can be used to manipulate float or constrain the schedule.<p>");
                sb.AppendLine("Score: ");
                // Same rule as Missing Logic: above 5% is Non-Compliant.
                float lagScore = dcmaTool.HaveLagScore;
                bool lagNoncomp = lagScore > 5;
                string lagCompStr = lagNoncomp ? "noncompliant" : "compliant";

                sb.Append("<span class=\"" + lagCompStr + "\">");
                sb.Append(lagScore.ToString("f1"));
                sb.AppendLine("%</span>");
                sb.AppendLine(" (" + (lagNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");

                sb.Append("Have Lags: <a href=\"#havelagtasks\">" + dcmaTool.HaveLagTasks.Count);
                sb.AppendLine(" Task" + (dcmaTool.HaveLagTasks.Count == 1 ? "" : "s") + "</a>");

                // relationship types
                sb.AppendLine("<a name=\"reltypes\" />");
                sb.AppendLine("<h2>Relationship Types</h2>");
                sb.AppendLine("The Finish-to-Start relationship should account for at least 90% of the links between tasks.  Relationship types like Start-to-Finish should only be used with good justification.<p>");
                sb.AppendLine("Score: ");
                // The comparison is reversed here because this score must reach 90. So 90.0 passes
                // and 89.9 fails.
                float relScore = dcmaTool.RelTypeScore;
                bool relNoncomp = relScore < 90;
                string relCompStr = relNoncomp ? "noncompliant" : "compliant";

                sb.Append("<span class=\"" + relCompStr + "\">");
                sb.Append(relScore.ToString("f1"));
                sb.AppendLine("%</span>");
                sb.AppendLine(" (" + (relNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");

                sb.Append("Relationship Type: <a href=\"#reltypetasks\">" + dcmaTool.RelTypeTasks.Count);
                sb.AppendLine(" Task" + (dcmaTool.RelTypeTasks.Count == 1 ? "" : "s") + "</a>");

                // Link totals for each relationship type, looked up by two-letter code.
                sb.AppendLine("<p>" + "FS tasks: " + dcmaTool.getLinksByType("FS") + "<br />");
                sb.AppendLine("FF tasks: " + dcmaTool.getLinksByType("FF") + "<br />");
                sb.AppendLine("SS tasks: " + dcmaTool.getLinksByType("SS") + "<br />");
                sb.AppendLine("SF tasks: " + dcmaTool.getLinksByType("SF") + "<br />");

                // hard constraints
                sb.AppendLine("<a name=\"hc\" />");
                sb.AppendLine("<h2>Hard Constraints</h2>");
                sb.AppendLine("The use of Hard Constraints prevent the schedule from being driven by links and should only be used with good justification.  The number of tasks with hard constraints should not exceed 5%.<p>");
                sb.AppendLine("Score: ");
                // Above 5% of tasks with hard constraints is Non-Compliant.
                float hcScore = dcmaTool.HardConstraintScore;
                bool hcNoncomp = hcScore > 5;
                string hcCompStr = hcNoncomp ? "noncompliant" : "compliant";

                sb.Append("<span class=\"" + hcCompStr + "\">");
                sb.Append(hcScore.ToString("f1"));
                sb.AppendLine("%</span>");
                sb.AppendLine(" (" + (hcNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");

                sb.Append("Hard Constraints: <a href=\"#hctasks\">" + dcmaTool.HardConstraintTasks.Count);
                sb.AppendLine(" Task" + (dcmaTool.HardConstraintTasks.Count == 1 ? "" : "s") + "</a>");
                // Counts for each of the four listed constraint kinds, looked up by code from the
                // tool.
                sb.AppendLine("<p>Must Start On: " + dcmaTool.getCountByConstraint("MSO") + " tasks.<br />");
                sb.AppendLine("Must Finish On: " + dcmaTool.getCountByConstraint("MFO") + " tasks<br />");
                sb.AppendLine("Start No Later Than: " + dcmaTool.getCountByConstraint("SNLT") + " tasks<br />");
                sb.AppendLine("Finish No Later Than: " + dcmaTool.getCountByConstraint("FNLT") + " tasks<br />");

                // high float
                sb.AppendLine("<a name=\"hf\" />");
                sb.AppendLine("<h2>High Float</h2>");
                sb.AppendLine("If more than 5% of tasks have float higher than 44 working days, the network might not have the proper logic.<p>");
                sb.AppendLine("Score: ");
                // Above 5% is Non-Compliant; the 44-working-day figure appears only in the text,
                // while the classification comes from the tool's score.
                float hfScore = dcmaTool.HighFloatScore;
                bool hfNoncomp = hfScore > 5;
                string hfCompStr = hfNoncomp ? "noncompliant" : "compliant";

                sb.Append("<span class=\"" + hfCompStr + "\">");
                sb.Append(hfScore.ToString("f1"));
                sb.AppendLine("%</span>");
                sb.AppendLine(" (" + (hfNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");

                sb.Append("High Float: <a href=\"#hftasks\">" + dcmaTool.HighFloatTasks.Count);
                sb.AppendLine(" Task" + (dcmaTool.HighFloatTasks.Count == 1 ? "" : "s") + "</a>");

                // negative float
                sb.AppendLine("<a name=\"nf\" />");
                sb.AppendLine("<h2>Negative Float</h2>");
                sb.AppendLine("If more than 5% of tasks have negative float (less than 0 working days), there should be a corrective action plan to mitigate the negative float.<p>");
                sb.AppendLine("Score: ");
                // Above 5% is Non-Compliant, so a score of 5.0 still passes.
                float nfScore = dcmaTool.NegativeFloatScore;
                bool nfNoncomp = nfScore > 5;
                string nfCompStr = nfNoncomp ? "noncompliant" : "compliant";

                sb.Append("<span class=\"" + nfCompStr + "\">");
                sb.Append(nfScore.ToString("f1"));
                sb.AppendLine("%</span>");
                sb.AppendLine(" (" + (nfNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");

                sb.Append("Negative Float: <a href=\"#nftasks\">" + dcmaTool.NegativeFloatTasks.Count);
                sb.AppendLine(" Task" + (dcmaTool.NegativeFloatTasks.Count == 1 ? "" : "s") + "</a>");

                // high duration
                sb.AppendLine("<a name=\"hd\" />");
                sb.AppendLine("<h2>High Duration</h2>");
                sb.AppendLine("If more than 5% of tasks have a duration of greater than 44 days, the project may be difficult to manage.  The tasks should be broken up into two or more discrete tasks.<p>");
                sb.AppendLine("Score: ");
                // Above 5% is Non-Compliant; the task set behind the link is HighDurationTasks.
                float hdScore = dcmaTool.HighDurationScore;
                bool hdNoncomp = hdScore > 5;
                string hdCompStr = hdNoncomp ? "noncompliant" : "compliant";

                sb.Append("<span class=\"" + hdCompStr + "\">");
                sb.Append(hdScore.ToString("f1"));
                sb.AppendLine("%</span>");
                sb.AppendLine(" (" + (hdNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");

                sb.Append("High Duration: <a href=\"#hdtasks\">" + dcmaTool.HighDurationTasks.Count);
                sb.AppendLine(" Task" + (dcmaTool.HighDurationTasks.Count == 1 ? "" : "s") + "</a>");

                // invalid dates
                sb.AppendLine("<a name=\"id\" />");
                sb.AppendLine("<h2>Invalid Dates</h2>");
                sb.AppendLine("Tasks that haven't yet started should not have projected start or finish dates before the status date.  If they do, we know already that they're wrong.  For the same reason, there should not be any actual start dates after the status date.<p>");
                sb.AppendLine("Score: ");
                // A count metric like leads: a single task with invalid dates is enough to fail.
                int idScore = dcmaTool.InvalidDatesTasks.Count;
                bool idNoncomp = idScore > 0;
                string idCompStr = idNoncomp ? "noncompliant" : "compliant";

                sb.Append("<span class=\"" + idCompStr + "\">");
                sb.Append(idScore);
                sb.AppendLine("</span>" + " (" + (idNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");

                // With zero tasks there is no idtasks table to link to, so plain text is printed.
                if (idScore == 0)
                {
                    sb.AppendLine("Invalid Dates: 0 Tasks");
                }
                else
                {
                    sb.Append("Invalid Dates: <a href=\"#idtasks\">" + idScore);
                    sb.AppendLine(" Task" + (idScore == 1 ? "" : "s") + "</a>");
                }

                // no assigned resources
                sb.AppendLine("<a name=\"nar\" />");
                sb.AppendLine("<h2>No Assigned Resources</h2>");
                sb.AppendLine("Tasks that have at least one day of duration should have baseline work and/or cost assigned.  Otherwise, cost projections for the project will not be valid.<p>");
                sb.AppendLine("Score: ");
                // A count metric; any task without assigned resources makes this Non-Compliant.
                int narScore = dcmaTool.NoAssignedResourcesTasks.Count;
                bool narNoncomp = narScore > 0;
                string narCompStr = narNoncomp ? "noncompliant" : "compliant";

                sb.Append("<span class=\"" + narCompStr + "\">");
                sb.Append(narScore);
                sb.AppendLine("</span>" + " (" + (narNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");

                // With zero tasks there is no nartasks table, so plain text replaces the link.
                if (narScore == 0)
                {
                    sb.AppendLine("No Assigned Resources: 0 Tasks");
                }
                else
                {
                    sb.Append("No Assigned Resources: <a href=\"#nartasks\">" + narScore);
                    sb.AppendLine(" Task" + (narScore == 1 ? "" : "s") + "</a>");
                }

                // missed tasks
                sb.AppendLine("<a name=\"mt\" />");
                sb.AppendLine("<h2>Missed Tasks</h2>");
                sb.AppendLine("If more than 5% of tasks were missed, the schedule is not adequately meeting the baseline plan. Missed tasks are indicated with a Finish Variance greater than 0.<p>");
                sb.AppendLine("Score: ");
                // Above 5% is Non-Compliant, based on the tool's MissedTasksScore.
                float mtScore = dcmaTool.MissedTasksScore;
                bool mtNoncomp = mtScore > 5;
                string mtCompStr = mtNoncomp ? "noncompliant" : "compliant";

                sb.Append("<span class=\"" + mtCompStr + "\">");
                sb.Append(mtScore.ToString("f1"));
                sb.AppendLine("%</span>");
                sb.AppendLine(" (" + (mtNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");

                sb.Append("Missed Tasks: <a href=\"#mtasks\">" + dcmaTool.MissedTasks.Count);
                sb.AppendLine(" Task" + (dcmaTool.MissedTasks.Count == 1 ? "" : "s") + "</a>");

                // critical path test (manual)
                sb.AppendLine("<a name=\"cpt\" />");
                // This section has no computed score; it is fixed instruction text for a check
                // done by hand.
                sb.AppendLine("<h2>Critical Path Test</h2>");
                sb.AppendLine("This test must be run manually, using instructions shown below.<p>");
                sb.AppendLine("The purpose of the test is to check the integrity of the critical path by ");
                sb.AppendLine("making sure a delay introduced into the path has the appropriate impact on ");
                sb.AppendLine("the end date.<p>");
                sb.AppendLine("<strong>Instructions:<br></strong>");
                sb.AppendLine("<ol>"); 
                sb.AppendLine("<li>Use the Longest Path tool to calculate the longest chain of tasks from the ");
                sb.AppendLine("status date to the project completion date (or a major project milestone.</li>");
                sb.AppendLine("<li>Make a note of the Early Finish date of the task at the end of the longest path.</li>");
                sb.AppendLine("<li><i>On a copy of the project schedule</i>, select a task at the beginning ");
                sb.AppendLine("of the longest path and add 600 days to the Remaining Duration.</li>");
                sb.AppendLine("<li>Compare the new value of the Early Finish date on the last task in the longest path and ");
                sb.AppendLine("verify that it slipped by 600 days.</li>");
                sb.AppendLine("</ol>");
                sb.AppendLine("If the task slipped by 600 days, the critical path is sound.  If it did not slip by 600 days,");
                sb.AppendLine("it is likely that there are one or more problems affecting the integrity of the critical path.");

                // critical path length index
                sb.AppendLine("<a name=\"cpli\" />");
                sb.AppendLine("<h2>Critical Path Length Index (CPLI)</h2>");
                sb.AppendLine("The CPLI gives you an indicator on the likelihood of completing the schedule on time.<p>");
                sb.AppendLine("The Longest Path tool was used to calculate the longest path from today until the end of the project, as indicated by the task with the latest finish date.<p>");
                sb.AppendLine("Note: You should use the Longest Path tool and check the other scores in this tool to make sure that the critical path makes sense.<p>");
                // The custom format fixes month-day-year order for the latest finish.
                sb.AppendLine("Latest Finish Date: " + dcmaTool.LatestFinish.ToString("MM/dd/yyyy") + "<br>"); 
                // The task name comes from the plan, so it is HTML-encoded.
                sb.AppendLine("Task With Latest Finish Date: " + System.Net.WebUtility.HtmlEncode(dcmaTool.LatestFinishTask.Name) + "<br>"); 

                // The length and float lines appear only when the latest finish is still after the
                // current time. Otherwise a notice replaces them.
                if (dcmaTool.LatestFinish > DateTime.Now)
                {
                    // Dividing by 480 gives the days figure. For example, a CpliLength of 9600
                    // prints as 20.0 days.
                    float cpliLength = dcmaTool.CpliLength / 480.0f; 
                    sb.AppendLine("Length of Longest Path: " + cpliLength.ToString("f1") + " days<br>"); 
                    // Converted with the same divisor as the length, so a CpliFloat of 960 becomes
                    // 2 days.
                    float cpliFloat = dcmaTool.CpliFloat / 480.0f; 
                    sb.AppendLine("Total Float: " + cpliFloat + " days<p>"); 
                } 
                else
                {
                    sb.AppendLine("<p>The Critical Path could not be calculated from today because this project is scheduled to finish in the past.<p>");
                }

                sb.AppendLine("CPLI: ");
                // The score is shown only when CpliLength is positive, which is checked separately
                // from the date test above. A zero or negative length prints "could not be
                // calculated."
                if (dcmaTool.CpliLength > 0)
                {
                    float cpliScore = dcmaTool.CpliScore;
                    // Ratio threshold: below 0.95 fails. The score is printed to one decimal, so
                    // 0.96 shows as 1.0 and 0.94 shows as 0.9.
                    bool cpliNoncomp = cpliScore < 0.95f;
                    string cpliCompStr = cpliNoncomp ? "noncompliant" : "compliant";

                    sb.Append("<span class=\"" + cpliCompStr + "\">");
                    sb.Append(cpliScore.ToString("f1"));
                    sb.AppendLine("</span>");
                    sb.AppendLine(" (" + (cpliNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");
                }
                else
                {
                    sb.AppendLine("could not be calculated.");
                }

                // baseline execution index
                sb.AppendLine("<a name=\"bei\" />");
                sb.AppendLine("<h2>Baseline Execution Index (BEI)</h2>");
                
                sb.AppendLine("The Baseline Execution Index measures the tasks that were completed as a percentage of the tasks that <i>should have</i> been completed per the original (baseline) plan.<p>");
                sb.AppendLine("Score: ");
                float beiScore = dcmaTool.BEIScore;
                // Same below-0.95 rule as CPLI, but printed to two decimals. So 0.949 prints as
                // 0.95 yet is Non-Compliant.
                bool beiNoncomp = beiScore < 0.95f;
                string beiCompStr = beiNoncomp ? "noncompliant" : "compliant";

                sb.Append("<span class=\"" + beiCompStr + "\">");
                sb.Append(beiScore.ToString("f2"));
                sb.AppendLine("</span>");
                sb.AppendLine(" (" + (beiNoncomp ? "Non-Compliant" : "Compliant") + ")<p>");

                // Raw counts behind the BEI text, printed exactly as the tool returns them.
                sb.AppendLine("Tasks That Did Finish: " + dcmaTool.BEINumerator + "<br />");
                sb.AppendLine("Tasks That Should Have Finished: " + dcmaTool.BEIDenominator + "<p>");
                sb.Append("Baseline Execution Index (BEI): <a href=\"#beitasks\">" + dcmaTool.BEITasks.Count);
                sb.AppendLine(" Task" + (dcmaTool.BEITasks.Count == 1 ? "" : "s") + "</a>");

                // The detail tables follow in the same order as the sections. Each is emitted only
                // when its task set is non-empty, which is why the leads, invalid dates and
                // no-resource sections print plain text for zero.
                sb.AppendLine("<h2 class=\"style2\">Non-Compliant Tasks</h2>");
                if (dcmaTool.MissingLogicTasks.Count > 0)
                {
                    sb.AppendLine("<p><a name=\"mltasks\"><strong>Missing Logic:</strong></p>");
                    drawTable(sb, dcmaTool.MissingLogicTasks);
                }

                if (dcmaTool.HaveLeadTasks.Count > 0)
                {
                    sb.AppendLine("<p><a name=\"haveleadtasks\"><strong>Have Leads (Negative Lag):</strong></p>");
                    drawTable(sb, dcmaTool.HaveLeadTasks);
                }

                if (dcmaTool.HaveLagTasks.Count > 0)
                {
                    sb.AppendLine("<p><a name=\"havelagtasks\"><strong>Have Lags:</strong></p>");
                    drawTable(sb, dcmaTool.HaveLagTasks);
                }

                if (dcmaTool.RelTypeTasks.Count > 0)
                {
                    sb.AppendLine("<p><a name=\"reltypetasks\"><strong>Relationship Type:</strong></p>");
                    drawTable(sb, dcmaTool.RelTypeTasks);
                }

                if (dcmaTool.HardConstraintTasks.Count > 0)
                {
                    sb.AppendLine("<p><a name=\"hctasks\"><strong>Hard Constraint:</strong></p>");
                    drawTable(sb, dcmaTool.HardConstraintTasks);
                }

                if (dcmaTool.HighFloatTasks.Count > 0)
                {
                    sb.AppendLine("<p><a name=\"hftasks\"><strong>High Float:</strong></p>");
                    drawTable(sb, dcmaTool.HighFloatTasks);
                }

                if (dcmaTool.NegativeFloatTasks.Count > 0)
                {
                    sb.AppendLine("<p><a name=\"nftasks\"><strong>Negative Float:</strong></p>");
                    drawTable(sb, dcmaTool.NegativeFloatTasks);
                }

                if (dcmaTool.HighDurationTasks.Count > 0)
                {
                    sb.AppendLine("<p><a name=\"hdtasks\"><strong>High Duration:</strong></p>");
                    drawTable(sb, dcmaTool.HighDurationTasks);
                }

                if (dcmaTool.InvalidDatesTasks.Count > 0)
                {
                    sb.AppendLine("<p><a name=\"idtasks\"><strong>Invalid Dates:</strong></p>");
                    drawTable(sb, dcmaTool.InvalidDatesTasks);
                }

                if (dcmaTool.NoAssignedResourcesTasks.Count > 0)
                {
                    sb.AppendLine("<p><a name=\"nartasks\"><strong>No Assigned Resources:</strong></p>");
                    drawTable(sb, dcmaTool.NoAssignedResourcesTasks);
                }

                if (dcmaTool.MissedTasks.Count > 0)
                {
                    sb.AppendLine("<p><a name=\"mtasks\"><strong>Missed Tasks:</strong></p>");
                    drawTable(sb, dcmaTool.MissedTasks);
                }

                // Last detail table, whose beitasks anchor is the target of the BEI count link.
                if (dcmaTool.BEITasks.Count > 0)
                {
                    sb.AppendLine("<p><a name=\"beitasks\"><strong>Baseline Execution Index (BEI) Tasks:</strong></p>");
                    drawTable(sb, dcmaTool.BEITasks);
                }

            }

            // The closing markup runs whatever haveData was, closing mainContent and container.
            sb.AppendLine("<p><br class=\"clearfloat\" />");
            sb.AppendLine("</div>");
            sb.AppendLine("</div>");
            sb.AppendLine("</BODY>");
            sb.AppendLine("</HTML>");

            // The file name is the same on every run, so a new analysis overwrites the previous
            // report.
            string path = appDataFolder + "\\DCMA14ptAssessment.html";
            // The using block disposes the writer, which flushes the text to disk before the
            // browser is pointed at the file.
            using (System.IO.StreamWriter outFile = new System.IO.StreamWriter(path))
            {
                try
                {
                    // WriteLine with a StringBuilder writes its ToString() text followed by a
                    // newline.
                    outFile.WriteLine(sb);
                }
                catch (Exception)
                {
                    // On a write failure the method returns early. The browser keeps its previous
                    // page and Print keeps its earlier state.
                    MessageBox.Show("Could not write to the DCMA 14 Point Assessment results file.");
                    return;
                }
            }
            // Setting Source navigates the embedded browser to the file. new Uri needs an absolute
            // path here, so appDataFolder must be absolute.
            this.WebBrowserResults.Source = new Uri(path);
            // Print is enabled only once navigation has started to a page that defines printPage.
            this.buttonPrint.IsEnabled = true;
        }

        /// <summary>
        /// Appends one table with task name, ID, UID and finish date. There is one row per
        /// dictionary value, in the dictionary's enumeration order, and the int keys are not
        /// printed.
        /// </summary>
        private void drawTable(StringBuilder sb, Dictionary<int, Task> tasks)
        {
            sb.AppendLine("<table width=\"90%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
            sb.AppendLine("<tr><td><strong>Task</strong></td><td align=\"center\"><strong>ID</strong></td><td align=\"center\"><strong>UID</strong></td><td><strong>Finish</strong></td></tr>");
            foreach (Task t in tasks.Values)
            {
                sb.AppendLine("<tr>");
                // Task names come from the plan and are HTML-encoded before they are inserted.
                sb.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(t.Name) + "</td>");
                sb.AppendLine("<td align=\"center\">" + t.ID + "</td>");
                sb.AppendLine("<td align=\"center\">" + t.UniqueID + "</td>");
                // Finish comes through the interop as object and is unboxed to DateTime, then
                // written in month-day-year order.
                DateTime finish = (DateTime)t.Finish; 
                sb.AppendLine("<td>" + finish.ToString("MM/dd/yyyy") + "</td>");
                sb.AppendLine("</tr>");
            }
            sb.AppendLine("</table>");
        }

        private void buttonPrint_Click(object sender, RoutedEventArgs e)
        {
            // Runs the page's printPage script, which calls window.print. This depends on the
            // report being loaded, which the button's disabled state enforces.
            this.WebBrowserResults.InvokeScript("printPage");
        }

        /// <summary>
        /// Opens the bundled help page. Any failure is logged as three error lines (context,
        /// message, stack trace) rather than shown to the user.
        /// </summary>
        private void ButtonHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Resolves help\tools\dcma14ptassessment\default.htm through
                // Win32Helper.GetLocalPath, built with Path.Combine.
                string htmHelpPath = Win32Helper.GetLocalPath(System.IO.Path.Combine("help", "tools", "dcma14ptassessment", "default.htm"));
                System.Windows.Forms.Help.ShowHelp(null, htmHelpPath);
            }
            catch (Exception ex)
            {
                // log is created in Window_Loaded, so this handler depends on the window having
                // loaded first.
                log.WriteLogLine(LogType.Error, "Exception in ButtonHelp_Click");
                log.WriteLogLine(LogType.Error, ex.Message);
                log.WriteLogLine(LogType.Error, ex.StackTrace);
            }
        }
    }
}
