using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.MSProject;
using pculib;
using SPA.Tools;
using SPA.Tools.criticalpath;
using SPA.Tools.dcma;
using SPA.Tools.filecompare;
using SPACommon;
using Xunit;

namespace SPA.Tests
{
    /// <summary>
    /// These tests open files in MS Project through interop. Each tool run gets a fresh temp folder
    /// from Folder().
    /// </summary>
    public class ToolTests
    {
        private static readonly DateTime Monday = new DateTime(2024, 1, 8, 8, 0, 0);

        [Fact]
        public void TheTraceToolFindsTheLongestPaths()
        {
            // Current durations are A 960, B 1440, C 480 and D 960 minutes, so 1-2-4 is 3360 and
            // 1-3-4 only 2400. The baseline gives C 3 days, which ties both paths at 3360.
            Project project = Open(ProjectFiles.WriteProject("<StartDate>2024-01-08T08:00:00</StartDate><FinishDate>2024-01-16T17:00:00</FinishDate>",
                ProjectBaseline(9),
                Task(1, "A", Monday, 2, Baseline(Monday, 2)),
                Task(2, "B", Monday.AddDays(2), 3, Baseline(Monday.AddDays(2), 3) + ProjectFiles.Link(1)),
                Task(3, "C", Monday.AddDays(2), 1, Baseline(Monday.AddDays(2), 3) + ProjectFiles.Link(1)),
                Task(4, "D", Monday.AddDays(7), 2, Baseline(Monday.AddDays(7), 2) + ProjectFiles.Link(2) + ProjectFiles.Link(3))));
            string folder = Folder();

            CriticalPath current = new CriticalPath(project, folder);
            Assert.Equal(0, current.calculatePath());
            Assert.Equal(3360, current.LongestPathLength);
            Assert.Equal("1,2,4", Paths(current));

            CriticalPath toTask = new CriticalPath(project, folder);
            // Tracing to C stops there: A's 960 plus C's 480 gives 1440.
            Assert.Equal(0, toTask.calculatePath(Monday, project.Tasks.Cast<Task>().Single(t => t.Name == "C")));
            Assert.Equal(1440, toTask.LongestPathLength);
            Assert.Equal("1,3", Paths(toTask));

            CriticalPath baseline = new CriticalPath(project, folder) { UseBaseline = true };
            Assert.Equal(0, baseline.calculatePath());
            Assert.Equal(2, baseline.TotalPaths);
            Assert.Equal("1,2,4 1,3,4", Paths(baseline));

            // ShowOnePath keeps only the first of the two tied baseline paths.
            CriticalPath onePath = new CriticalPath(project, folder) { UseBaseline = true, ShowOnePath = true };
            Assert.Equal(0, onePath.calculatePath());
            Assert.Equal(1, onePath.TotalPaths);
            Assert.Equal("1,2,4", Paths(onePath));

            // C is longer than A, its finish-to-finish predecessor, and as long as the path from the milestone B: two paths, read twice
            Project finishToFinish = Open(ProjectFiles.Write(Task(1, "A", Monday, 1, ""), ProjectFiles.Task(2, "B", "<Milestone>1</Milestone><Duration>PT0H0M0S</Duration>"),
                Task(3, "C", Monday, 3, ProjectFiles.Link(1, 0, 0) + ProjectFiles.Link(2))));
            CriticalPath tied = new CriticalPath(finishToFinish, folder);
            Assert.Equal(0, tied.calculatePath(Monday, Monday.AddDays(5)));
            Assert.Equal("3 2,3", Paths(tied));
            // Reading CriticalPaths a second time must give the same paths.
            Assert.Equal("3 2,3", Paths(tied));
        }

        [Fact]
        public void TheTraceToolCountsTheCutPartOfATaskAndBaselineDurationsAcrossAStartToStartLink()
        {
            // B has a 2-day baseline and C a 3-day one, and C follows B start-to-start, so the
            // current and baseline runs differ in which task sets the end.
            Project project = Open(ProjectFiles.WriteProject("",
                ProjectBaseline(5),
                Task(1, "A", Monday, 2, Baseline(Monday, 2)),
                Task(2, "B", Monday.AddDays(2), 3, Baseline(Monday.AddDays(2), 2) + ProjectFiles.Link(1)),
                Task(3, "C", Monday.AddDays(2), 1, Baseline(Monday.AddDays(2), 3) + ProjectFiles.Link(2, 0, 3))));

            // From Tuesday 08:00, A counts its last 9 hours: 0.375 days at 480 minutes.
            CriticalPath fromTuesday = new CriticalPath(project, Folder());
            Assert.Equal(0, fromTuesday.calculatePath(Monday.AddDays(1), Monday.AddDays(10)));
            // C starts with B and is shorter, so B's 1440 follows A's 180.
            Assert.Equal(180 + 1440, fromTuesday.LongestPathLength);

            CriticalPath baseline = new CriticalPath(project, Folder()) { UseBaseline = true };
            Assert.Equal(0, baseline.calculatePath());
            // A's 960 plus B's 960. C starts with B, so B's 960 is taken back and C's 1440 added,
            // giving 2400.
            Assert.Equal(960 + 960 - 960 + 1440, baseline.LongestPathLength);
            Assert.Equal("1,2,3", Paths(baseline));

            // a task over the whole custom window counts the window, Tuesday 08:00 to Wednesday 17:00: 1.375 days at 480 minutes
            CriticalPath window = new CriticalPath(Open(ProjectFiles.Write(Task(1, "Long", Monday, 5, ""))), Folder());
            Assert.Equal(0, window.calculatePath(Monday.AddDays(1), Monday.AddDays(2).AddHours(9)));
            Assert.Equal(660, window.LongestPathLength);
        }

        [Fact]
        public void TheTraceToolSaysWhyItCannotCalculate()
        {
            Project withoutBaseline = Open(WriteLinkedPhase());
            CriticalPath toSummary = new CriticalPath(withoutBaseline, Folder());
            // The first task is the Phase summary, which cannot be a trace target.
            Assert.Equal(-1, toSummary.calculatePath(Monday, withoutBaseline.Tasks.Cast<Task>().First()));
            Assert.Equal("A longest path could not be calculated for the selected task.", toSummary.CalcError);
            // This file has no project summary baseline, so baseline mode fails before tracing.
            CriticalPath noProjectBaseline = new CriticalPath(withoutBaseline, Folder()) { UseBaseline = true };
            Assert.Equal(-1, noProjectBaseline.calculatePath());
            Assert.Equal("The project baseline start or finish date was not set.", noProjectBaseline.CalcError);

            Project taskWithoutBaseline = Open(ProjectFiles.WriteProject("",
                ProjectBaseline(5),
                Task(1, "A", Monday, 2, Baseline(Monday, 2)), Task(2, "B", Monday.AddDays(2), 3, ProjectFiles.Link(1))));
            CriticalPath noTaskBaseline = new CriticalPath(taskWithoutBaseline, Folder()) { UseBaseline = true };
            Assert.Equal(-1, noTaskBaseline.calculatePath(Monday, Monday.AddDays(5)));
            // The message names the first task lacking a baseline by UID and name, after a CRLF.
            Assert.EndsWith("At least one task is missing a baseline value.\r\nTask: (uid = 2) B", noTaskBaseline.CalcError);
        }

        [Fact]
        public void ToolUtilsMapsTheLinksAndKeepsATemporaryDataFile()
        {
            Project project = Open(WriteLinkedPhase());
            string folder = Folder();

            // With true, the summary Phase (UID 11) and its link to Test are left out. Test stays
            // as a key with no successors, and TotalNodes counts only Design, Build and Test.
            ToolUtils withoutSummaries = new ToolUtils(project, true, folder);
            withoutSummaries.buildData();
            Assert.Equal("12:13 13:14 14:", Describe(withoutSummaries.buildSuccessors()));
            Assert.Equal("13:12 14:13", Describe(withoutSummaries.buildPredecessors()));
            Assert.Equal(3, withoutSummaries.TotalNodes);
            ToolUtils withSummaries = new ToolUtils(project, false, folder);
            // The maps build without buildData, and now include 11 and its link to 14.
            Assert.Equal("11:14 12:13 13:14 14:", Describe(withSummaries.buildSuccessors()));
            Assert.Equal("14:11,13 13:12", Describe(withSummaries.buildPredecessors()));

            // Lines come back first in, first out, even when writes fall between reads.
            withoutSummaries.bufferedWriteLine("0");
            withoutSummaries.bufferedWriteLine("/");
            Assert.Equal("0", withoutSummaries.bufferedReadLine());
            withoutSummaries.bufferedWriteLine("/0/2/");
            Assert.Equal("/", withoutSummaries.bufferedReadLine());
            Assert.Equal("/0/2/", withoutSummaries.bufferedReadLine());
            // The data file outlives the last line read. The next read returns null and deletes
            // it.
            Assert.True(File.Exists(folder + "\\job-" + withoutSummaries.JobNumber + "-0.dat"));
            Assert.Null(withoutSummaries.bufferedReadLine());
            Assert.False(File.Exists(folder + "\\job-" + withoutSummaries.JobNumber + "-0.dat"));
        }

        [Fact]
        public void TheDCMAAssessmentFindsTheTasksThatFailEachCheck()
        {
            // Dates hang off today at 08:00, with the status date at today's midnight. Tasks
            // before today are therefore due, and later ones are future work.
            DateTime today = DateTime.Today.AddHours(8);
            string work = "<Work>PT16H0M0S</Work>";
            // Future tasks get an early start and a baseline with Work. Task 12 alone lacks Work
            // in its baseline, and it is the only one flagged for no resources.
            Func<int, string, int, int, string, string> future = (uid, name, day, days, fields) => Task(uid, name, today.AddDays(day), days,
                "<EarlyStart>" + Xml(today.AddDays(day)) + "</EarlyStart>" + Baseline(today.AddDays(day), days, work) + fields);
            // Tasks 4 to 11 each trip one check. Lags of -4800 and 4800 are a day of lead and of
            // lag, in tenths of a minute. TotalSlack 220000 is 22000 minutes, about 45.8
            // eight-hour days. Long runs 50 days, and Invalid has an actual start in the future.
            Project project = Open(ProjectFiles.WriteProject("<StatusDate>" + Xml(DateTime.Today) + "</StatusDate>",
                Task(1, "Kickoff", today.AddDays(-10), 2, Done(today.AddDays(-10), today.AddDays(-9)) + Baseline(today.AddDays(-10), 2, work)),
                Task(2, "Late", today.AddDays(-8), 2, Done(today.AddDays(-8), today.AddDays(-7)) + Baseline(today.AddDays(-9), 2, work) + ProjectFiles.Link(1)),
                Task(3, "Behind", today.AddDays(-3), 2, "<ActualStart>" + Xml(today.AddDays(-3)) + "</ActualStart>" + Baseline(today.AddDays(-4), 2, work) + ProjectFiles.Link(2)),
                future(4, "Lead", 1, 2, ProjectFiles.Link(3, -4800)),
                future(5, "Lag", 3, 2, ProjectFiles.Link(4, 4800)),
                future(6, "StartToStart", 3, 2, ProjectFiles.Link(5, 0, 3)),
                future(7, "Constrained", 5, 2, ProjectFiles.Link(6) + "<ConstraintType>3</ConstraintType>"),
                future(8, "HighFloat", 7, 2, ProjectFiles.Link(7) + "<TotalSlack>220000</TotalSlack>"),
                future(9, "NegativeFloat", 9, 2, ProjectFiles.Link(8) + "<TotalSlack>-4800</TotalSlack>"),
                future(10, "Long", 11, 50, ProjectFiles.Link(9)),
                future(11, "Invalid", 61, 2, ProjectFiles.Link(10) + "<ActualStart>" + Xml(today.AddDays(61)) + "</ActualStart>"),
                Task(12, "NoResources", today.AddDays(63), 2, "<EarlyStart>" + Xml(today.AddDays(63)) + "</EarlyStart>" + Baseline(today.AddDays(63), 2) + ProjectFiles.Link(11)),
                future(13, "Finish", 65, 2, ProjectFiles.Link(12) + "<TotalSlack>4800</TotalSlack>")));
            DCMATool tool = new DCMATool(project, Folder(), null);

            Assert.True(tool.calculate());
            Assert.Empty(tool.Messages);
            // Tasks 1 and 2 are done. Tasks 1, 2 and 3 have baseline finishes before the status
            // date, so the baseline count is 3.
            Assert.Equal(new[] { 13, 2, 11, 3 }, new[] { tool.numTotalTasks(), tool.numCompleteTasks(), tool.numIncompleteTasks(), tool.numBaselineTasks() });
            Assert.Equal(new[] { 13 }, tool.MissingLogicTasks.Keys);
            Assert.Equal(new[] { 4 }, tool.HaveLeadTasks.Keys);
            Assert.Equal(new[] { 5 }, tool.HaveLagTasks.Keys);
            Assert.Equal(new[] { 6 }, tool.RelTypeTasks.Keys);
            Assert.Equal(new[] { 10, 1 }, new[] { tool.getLinksByType("FS"), tool.getLinksByType("SS") });
            Assert.Equal(new[] { 7 }, tool.HardConstraintTasks.Keys);
            Assert.Equal(1, tool.getCountByConstraint("MFO"));
            Assert.Equal(new[] { 8 }, tool.HighFloatTasks.Keys);
            Assert.Equal(new[] { 9 }, tool.NegativeFloatTasks.Keys);
            Assert.Equal(new[] { 10 }, tool.HighDurationTasks.Keys);
            Assert.Equal(new[] { 11 }, tool.InvalidDatesTasks.Keys);
            Assert.Equal(new[] { 12 }, tool.NoAssignedResourcesTasks.Keys);
            // Late finished a day after its baseline finish.
            Assert.Equal(new[] { 2 }, tool.MissedTasks.Keys);
            Assert.Equal("Finish", tool.LatestFinishTask.Name);
            // The length is 66 days at 480 minutes. Finish's TotalSlack of 4800 is 480 minutes, so
            // the score is (31680 + 480) / 31680.
            Assert.Equal(new[] { 31680, 480 }, new[] { tool.CpliLength, tool.CpliFloat });
            Assert.Equal(32160f / 31680f, tool.CpliScore);
            // Two of the three baseline-due tasks are complete. Behind is the one that is not.
            Assert.Equal(new[] { 3 }, tool.BEITasks.Keys);
            Assert.Equal(2f / 3f, tool.BEIScore);
        }

        [Fact]
        public void TheDCMAAssessmentCountsOnlyDetailTasksAndRealLinks()
        {
            DateTime today = DateTime.Today.AddHours(8);
            // Phase is a finished summary and Gate a milestone without a baseline. Neither may
            // enter the BEI count, which stays at 1 of 1.
            Project project = Open(ProjectFiles.WriteProject("<StatusDate>" + Xml(DateTime.Today) + "</StatusDate>",
                Task(1, "Done", today.AddDays(-10), 2, Done(today.AddDays(-10), today.AddDays(-9)) + Baseline(today.AddDays(-10), 2)),
                Task(2, "Unlinked", today.AddDays(1), 44, Baseline(today.AddDays(1), 44)),
                Task(3, "Both", today.AddDays(1), 2, Baseline(today.AddDays(1), 2) + ProjectFiles.Link(1, 0, 3) + ProjectFiles.Link(2)),
                Task(4, "Phase", today.AddDays(-10), 2, "<Summary>1</Summary>" + Done(today.AddDays(-10), today.AddDays(-9))),
                Task(5, "Gate", today.AddDays(60), 1, "<Milestone>1</Milestone>")));
            DCMATool tool = new DCMATool(project, Folder(), null);

            Assert.True(tool.calculate());
            // A second calculate must not double any count.
            Assert.True(tool.calculate());
            Assert.Equal(new[] { 1, 1 }, new[] { tool.BEINumerator, tool.BEIDenominator });
            Assert.Empty(tool.BEITasks);
            Assert.Equal(new[] { 1, 1 }, new[] { tool.getLinksByType("FS"), tool.getLinksByType("SS") });
            Assert.Equal(new[] { 3 }, tool.RelTypeTasks.Keys);
            // A 44-day task is not high duration, while the 50-day task in the test above is.
            Assert.Empty(tool.HighDurationTasks);
        }

        [Fact]
        public void TheDCMAAssessmentNeedsAStatusDate()
        {
            DCMATool tool = new DCMATool(Open(ProjectFiles.WriteProject("", ProjectFiles.Task(1, "Design"))), Folder(), null);

            Assert.False(tool.calculate());
            Assert.StartsWith("The project does not have a status date", tool.Messages.Single());
        }

        [Fact]
        public void ScheduleCompareFindsTheChangesBetweenTwoVersions()
        {
            Project first = Open(ProjectFiles.WriteProject("",
                ProjectFiles.Task(1, "Design", ProjectFiles.Text1("D")),
                Task(2, "Build", Monday.AddDays(2), 3, ProjectFiles.Text1("B")),
                Task(3, "Test", Monday.AddDays(7), 2, ProjectFiles.Text1("T")),
                Task(4, "Docs", Monday.AddDays(2), 1, ProjectFiles.Text1("X"))));
            Project second = Open(ProjectFiles.Write(
                ProjectFiles.Task(1, "Design", ProjectFiles.Text1("D") + Done(Monday, Monday.AddDays(1))),
                Task(6, "Build", Monday.AddDays(2), 6, ProjectFiles.Text1("B")),
                Task(3, "Test", Monday.AddDays(8), 2, ProjectFiles.Text1("T")),
                Task(5, "Review", Monday.AddDays(9), 1, ProjectFiles.Text1("R"))));

            // Matched by UID, the renumbered Build (2, then 6) counts as both removed and added,
            // which leaves only Test to show a start change.
            ScheduleCompareTool byUid = new ScheduleCompareTool(first, second, DateTime.Today, CriteriaFieldType.UniqueID, CriteriaFieldType.UniqueID, null);
            byUid.Calculate();
            Assert.Equal(new object[] { "6", "5" }, byUid.AddedTasks.Keys);
            Assert.Equal(new object[] { "2", "4" }, byUid.RemovedTasks.Keys);
            Assert.Equal(new object[] { "3" }, byUid.StartChangedKeys);
            Assert.Empty(byUid.DidNotStartKeys);

            // Matched by Text1, Build pairs across UIDs 2 and 6. Its 3 days became 6, so its
            // finish and duration changed. Test moved one day, which changes both its start and
            // finish.
            ScheduleCompareTool byText = new ScheduleCompareTool(first, second, DateTime.Today, CriteriaFieldType.Text1, CriteriaFieldType.Text1, null);
            byText.Calculate();
            Assert.Equal(new object[] { "R" }, byText.AddedTasks.Keys);
            Assert.Equal(new object[] { "X" }, byText.RemovedTasks.Keys);
            Assert.Equal(new object[] { "T" }, byText.StartChangedKeys);
            Assert.Equal(new object[] { "B", "T" }, byText.FinishChangedKeys);
            Assert.Equal(new object[] { "B" }, byText.DurationChangedKeys);
            Assert.Equal(new object[] { "B" }, byText.DidNotStartKeys);
            Assert.Equal(new object[] { "B" }, byText.DidNotFinishKeys);

            // UIDs matched with the numbers in Text1 of the other schedule, where two tasks share a blank Text1
            Project numbered = Open(ProjectFiles.Write(ProjectFiles.Task(1, "Design", ProjectFiles.Text1("1")), ProjectFiles.Task(2, "Build"), ProjectFiles.Task(3, "Ship")));
            ScheduleCompareTool uidToText = new ScheduleCompareTool(first, numbered, DateTime.Today, CriteriaFieldType.UniqueID, CriteriaFieldType.Text1, null);
            uidToText.Calculate();
            // UID 1 matches Text1 "1". The two blank Text1 values fold into one added key, and
            // UIDs 2 to 4 count as removed.
            Assert.Equal(new object[] { "" }, uidToText.AddedTasks.Keys);
            Assert.Equal(new object[] { "2", "3", "4" }, uidToText.RemovedTasks.Keys);
            ScheduleCompareTool textToUid = new ScheduleCompareTool(numbered, first, DateTime.Today, CriteriaFieldType.Text1, CriteriaFieldType.UniqueID, null);
            textToUid.Calculate();
            Assert.Equal(new object[] { "2", "3", "4" }, textToUid.AddedTasks.Keys);
            Assert.Equal(new object[] { "" }, textToUid.RemovedTasks.Keys);
        }

        /// <summary>
        /// Opens a project file the way the tool commands do and returns MS Project's active project.
        /// </summary>
        private static Project Open(string file)
        {
            Assert.True(new SPAAutomation().OpenProject(file));
            return new PCUtil().LaunchProject().ActiveProject;
        }

        /// <summary>
        /// A summary task over Design and Build (Build starts a day after Design starts), then Test two days after Build and after the
        /// summary; the link strings name the IDs 1-4, the UIDs are 11-14.
        /// </summary>
        private static string WriteLinkedPhase()
        {
            return ProjectFiles.Write(ProjectFiles.Task(11, "Phase", "<ID>1</ID><Summary>1</Summary>"),
                ProjectFiles.Task(12, "Design", "<ID>2</ID><OutlineLevel>2</OutlineLevel>"),
                ProjectFiles.Task(13, "Build", "<ID>3</ID><OutlineLevel>2</OutlineLevel>" + ProjectFiles.Link(12, 4800, 3)),
                ProjectFiles.Task(14, "Test", "<ID>4</ID>" + ProjectFiles.Link(13, 9600) + ProjectFiles.Link(11)));
        }

        private static string Folder()
        {
            // A new GUID-named folder per call keeps each tool's data files apart.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Tools" + Guid.NewGuid().ToString("N"))).FullName;
        }

        private static string Task(int uid, string name, DateTime start, int days, string fields)
        {
            // The task starts at the given time, and its finish is 17:00 on the last of the given
            // days. Duration is 8 hours per day, and ID equals UID. For example, 2 days from
            // Monday 08:00 ends Tuesday 17:00 with PT16H.
            return "<Task><UID>" + uid + "</UID><ID>" + uid + "</ID><Name>" + name + "</Name><OutlineLevel>1</OutlineLevel><Start>" + Xml(start) +
                "</Start><Finish>" + Xml(start.AddDays(days - 1).AddHours(9)) + "</Finish><Duration>PT" + (days * 8) + "H0M0S</Duration>" + fields + "</Task>";
        }

        /// <summary>
        /// The project summary task (UID 0), with the project's baseline from Monday over the given days.
        /// </summary>
        private static string ProjectBaseline(int days)
        {
            return "<Task><UID>0</UID><ID>0</ID><Name>Plan</Name><Summary>1</Summary>" + Baseline(Monday, days) + "</Task>";
        }

        private static string Baseline(DateTime start, int days, string work = "")
        {
            // Baseline 0 follows the same start, finish and duration rules as Task.
            return "<Baseline><Number>0</Number><Start>" + Xml(start) + "</Start><Finish>" + Xml(start.AddDays(days - 1).AddHours(9)) +
                "</Finish><Duration>PT" + (days * 8) + "H0M0S</Duration>" + work + "</Baseline>";
        }

        private static string Done(DateTime start, DateTime finishDay)
        {
            // The actual finish is 17:00 on finishDay.
            return "<ActualStart>" + Xml(start) + "</ActualStart><ActualFinish>" + Xml(finishDay.AddHours(9)) + "</ActualFinish>";
        }

        private static string Xml(DateTime date)
        {
            // The "s" format writes yyyy-MM-ddTHH:mm:ss with no time zone.
            return date.ToString("s");
        }

        private static string Paths(CriticalPath cp)
        {
            return string.Join(" ", cp.CriticalPaths.Select(path => string.Join(",", path)));
        }

        private static string Describe(Dictionary<string, List<string>> map)
        {
            return string.Join(" ", map.Select(entry => entry.Key + ":" + string.Join(",", entry.Value)));
        }
    }
}
