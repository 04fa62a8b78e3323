/*
 * Reads a command and an optional file name from the arguments, checks the licence, and then does
 * one of three things: scores the file, opens it in MS Project and runs the tool that ProjectTools
 * maps to the command, or runs the schedule comparison, which needs no file. After the run, the
 * messages gathered in the automation's ErrorList are written to standard error. The exit code is
 * 0 on success, 1 on bad usage or any error, and 2 when the licence check fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SPA
{
    public static class Program
    {
        private const string Usage =
            "Usage: SPA.exe <command> [file]\n" +
            "  score <project.xml>        score a project file with the report sets of ItemSet.xml\n" +
            "  longestpath <project.xml>  trace the longest path of a project\n" +
            "  compare                    compare two schedules\n" +
            "  circular <project.xml>     check a project for circular dependencies\n" +
            "  dcma <project.xml>         run the DCMA 14 point assessment on a project";

        /// <summary>
        /// The tools that work on the given project file, opened in MS Project first.
        /// </summary>
        private static readonly Dictionary<string, Action<SPAAutomation>> ProjectTools = new Dictionary<string, Action<SPAAutomation>>
        {
            { "longestpath", automation => automation.RunLongestPath() },
            { "circular", automation => automation.RunCircularDependencyCheck() },
            { "dcma", automation => automation.RunDCMAAssessment() }
        };

        [STAThread]
        public static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0] : "";
            string fileName = args.Length > 1 ? args[1] : null;
            bool needsFile = command == "score" || command == "longestpath" || command == "circular" || command == "dcma";
            // Rejects unknown commands and file commands given no file; compare ignores any file
            // name given after it.
            if (!(needsFile || command == "compare") || (needsFile && fileName == null))
            {
                Console.Error.WriteLine(Usage);
                return 1;
            }

            Application.EnableVisualStyles();
            SPAAutomation automation = new SPAAutomation();
            if (!automation.Initialize())
            {
                Console.Error.WriteLine("SPA is not licensed to run.");
                return 2;
            }
            bool done;
            if (command == "score")
            {
                done = automation.DoScore(fileName);
            }
            else
            {
                if (command == "compare")
                {
                    automation.RunScheduleCompare();
                }
                else if (automation.OpenProject(fileName))
                {
                    // Every command that reaches here is a ProjectTools key, so the lookup cannot
                    // miss; if the file fails to open, OpenProject has already added the COM error
                    // and no tool runs.
                    ProjectTools[command](automation);
                }
                // The tools report failure only through ErrorList, so success here means no
                // message was added.
                done = automation.ErrorList.Count == 0;
            }
            // Return pumps pending Windows Forms messages before the errors are printed.
            automation.Return();
            foreach (string error in automation.ErrorList)
            {
                Console.Error.WriteLine(error);
            }
            return done ? 0 : 1;
        }
    }
}
