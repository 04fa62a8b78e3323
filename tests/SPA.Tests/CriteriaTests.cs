/*
 * Checks the scheduling criteria both inside a Simple List report and run directly. Small helpers
 * compose MSPDI task XML: Level2 nests tasks under a summary, Milestone gives zero duration, and
 * Dated, Baseline and Done add start/finish, baseline and actual dates. Scores runs a report over
 * a written file and reads each criterion's matched UIDs and score from the Word scorecard. Result
 * and Rerun instead call ISPACriteria directly on tasks extracted by TaskTests.Extract, so input
 * changes and reruns can be seen. Expected strings line up by position with the criterion ids
 * passed alongside them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPACommon;
using SPACriteria;
using SPAInternal;
using SPAInternal.Objects;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace SPA.Tests
{
    /// <summary>
    /// Each criterion as the program runs it: MSPDI file, MS Project, ProjectTask, ReportCaller and the Word scorecard.
    /// A result reads "matched task UIDs: score".
    /// </summary>
    public class CriteriaTests
    {
        [Fact]
        public void LinksAndLogic()
        {
            // Scores differ in unit by criterion: some are percentages of the counted tasks,
            // others are plain counts such as 1.0.
            Assert.Equal(new[] { "5: 25.0", "4,6: 50.0", "4: 33.3", "1: 1.0", "1: 1.0", "4: 1.0", "3: 20.0" }, Scores(LinksPlan(),
                "{B024FB4D-97D7-4ad7-8DEC-870A5289E562}", "{8D2852AE-4DC5-45e5-BE00-305AA31D00D9}", "{1098F5C3-BAD7-4c34-8C40-35520AEA8086}",
                "{B16177D2-4704-4030-B48E-B5ACC76BFD6D}", "{E61353EA-02D5-4513-A63E-8357D5BE8514}", "{92F70415-1188-4453-B6F3-EF7A0A4778A6}",
                "{8368B679-A677-4251-BE49-49FFA82D3342}"));
        }

        /// <summary>
        /// A project without a status date; the rules that compare with today get dates relative to today.
        /// </summary>
        [Fact]
        public void DatesAndProgress()
        {
            // The empty first argument adds no project fields, so there is no status date. Every
            // date is an offset in days from today, which keeps the results stable whenever the
            // test runs.
            string file = ProjectFiles.WriteProject("", Dated(1, "Done", -10, -9, Done(Day(-10), Day(-9))), Dated(2, "Late", -10, -5),
                Dated(3, "Later", 10, 11), Dated(4, "Backwards", -3, -5, Done(Day(-3), Day(-5))),
                Dated(5, "Ahead", 2, 3, Done(Day(2), Day(3))), Dated(6, "Overdue", -10, -2, "<ActualStart>" + Day(-10) + "T08:00:00</ActualStart>"));

            // A criterion that matches nothing yields an empty UID list, and its score can still
            // be -1.0 or 0.0.
            Assert.Equal(new[] { "1,2,4,6: 66.7", "2,6: 2.0", "5: 1.0", "4: 1.0", "2,3,6: 50.0", ": -1.0", ": 0.0" }, Scores(file,
                "{648D90A5-B09D-4931-9C9F-CAF10F850995}", "{1321B819-9529-4073-9F92-B28D1B1CF0E2}", "{A10B0F77-090A-40f5-9793-3436AC061766}",
                "{412F29BA-5A84-48e0-8717-0EBD2BECE04F}", "{65AF2B58-F45A-4ac7-A5B8-6C9A77918D28}", "{CDB6E2A9-606A-45bc-BA45-6E090F8CE033}",
                "{03A1384F-98B4-4cfc-BC28-839A4C97FC29}"));
        }

        [Fact]
        public void Durations()
        {
            // The denominators differ by criterion: 4 of 6 tasks gives 66.7 when the summary and
            // milestone count, while 1 of 4 gives 25.0 when they do not.
            Assert.Equal(new[] { "2,3,4,5: 66.7", "5: 25.0", "5: 25.0", "2: 25.0", "6: 16.7" }, Scores(DurationPlan(),
                "{149F7574-DCC0-4ad6-9F18-60E423FCD047}", "{18824EA7-67BE-4894-8419-DE20FE4C5454}", "{5C42D6CE-7539-42c1-BE17-E34C45497130}",
                "{42F6FE7C-37DA-484f-BAC5-705192CB8B21}", "{8B0874BA-4695-4815-867D-43648423BEE7}"));
        }

        [Fact]
        public void ConstraintsAndFloat()
        {
            Assert.Equal(new[] { "2: 25.0", "2,3,6: 75.0", "3: 1.0", "2,6: 50.0" }, Scores(FloatPlan(),
                "{128DA9D1-528B-49e5-87C8-F2891C7D391A}", "{B4D315F2-E6DC-4427-89CA-2CE8AD47C4C2}", "{3F6EB95E-4A6D-4c51-B0CC-3C793B7E4D49}",
                "{524E04BA-9243-44de-9C6E-692998D91DA5}"));
        }

        [Fact]
        public void ResourcesAndSummaries()
        {
            // Ann is assigned only to tasks 1 and 2. Level2 tasks sit under the preceding
            // outline-level-1 summary.
            string file = ProjectFiles.WriteProject("<Resources><Resource><UID>1</UID><Name>Ann</Name></Resource></Resources><Assignments>" +
                "<Assignment><TaskUID>1</TaskUID><ResourceUID>1</ResourceUID></Assignment><Assignment><TaskUID>2</TaskUID><ResourceUID>1</ResourceUID></Assignment></Assignments>",
                ProjectFiles.Task(1, "Build", "<Summary>1</Summary><WBS>1</WBS>" + Baseline("2024-01-08", "2024-01-12")),
                Level2(2, "Design", "<WBS>1.1</WBS>" + Baseline("2024-01-08", "2024-01-09")), Level2(3, "Code", Baseline("2024-01-10", "2024-01-12")),
                ProjectFiles.Task(4, "Test", "<Summary>1</Summary><WBS>2</WBS>" + Baseline("2024-01-15", "2024-01-19")),
                Level2(5, "Run", "<WBS>2.1</WBS>" + Baseline("2024-01-15", "2024-01-22") + Done("2024-01-15", "2024-01-22")),
                Milestone(6, "Ship", "<WBS>3</WBS>"));

            Assert.Equal(new[] { "3: 50.0", "1: 1.0", "1,4: 33.3", "4,5: 2.0", "3: 16.7" }, Scores(file,
                "{E782515F-4A61-4652-B734-FBBA9629DBCA}", "{0EB8EC48-5FDF-4373-B22E-D6B14800C4AB}", "{6748BDF1-B90C-43ad-9423-A4C81B3E957F}",
                "{7FBB3468-EDF5-49b3-914C-2028FCBC0776}", "{BD5BCDE9-8BC5-4f97-A708-9A31E4E5DBF1}"));
        }

        /// <summary>
        /// SPI = 600 / 1000, CPI = 600 / 750 and BEI = 1 finished / 2 due by the status date (2024-01-12), over the tasks that are
        /// neither summaries nor milestones.
        /// </summary>
        [Fact]
        public void EarnedValueAndIndexes()
        {
            Assert.Equal(new[] { "3: 0.6", "2: 0.8", "3: 0.6", "3: 0.5", "5: 25.0" }, Scores(ValuePlan(),
                "{EF5E8FF5-0B33-430f-A5BD-AA07E3C2D237}", "{CB4E8DE8-6FAE-4018-BB55-423E767F25D8}", "{6ff4c1c3-39df-4cc8-b239-73a18a5dc54c}",
                "{a773c2bf-a100-4363-ad83-2438027a02f3}", "{DAFC5796-91F5-4409-9BB8-D9B29874AEFE}"));
        }

        /// <summary>
        /// Each plug-in with inputs, run on the program's tasks with its defaults, then again after SetInputs changed them; a rerun
        /// starts afresh.
        /// </summary>
        [Fact]
        public void ChangedInputsChangeTheResult()
        {
            // Both plans are extracted once and reused, so every rerun sees the same task list.
            List<IBelrovelTask> durations = Tasks(DurationPlan()), floats = Tasks(FloatPlan());

            // Setting input 0 to 5 and the operator to >= widens the match from Long alone to
            // Week, Month and Long.
            Assert.Equal(new[] { "5: 25.0", "3,4,5: 75.0" }, Rerun(new DurationTasks(), durations, i =>
            {
                i[0].InputValue = 5;
                i[1].InputValue = CriteriaOperatorType.GreaterThanOrEqualTo;
            }));
            Assert.Equal(new[] { "2,3,6: 75.0", "4: 25.0" }, Rerun(new SlackTasks(), floats, i => i[0].InputValue = CriteriaOperatorType.GreaterThan));
            // Changing the threshold to -5 keeps the score at 0.0 but changes the matched set.
            Assert.Equal(new[] { "3: 0.0", "2,3,6: 0.0" }, Rerun(new OpenFloat(), floats, i => i[0].InputValue = -5));
            Assert.Equal(new[] { ": 0.0", "5: 1.0" }, Rerun(new TaskStartFinishedState(), floats, i => i[0].InputValue = true));
            Assert.Equal(new[] { "3: 0.6", "2: 0.8" }, Rerun(new PerformanceIndex(), Tasks(ValuePlan()), i => i[1].InputValue = CriteriaFieldType.ACWP));

            OutOfSequenceTasks sequence = new OutOfSequenceTasks();
            List<IBelrovelTask> links = Tasks(LinksPlan());
            // A second run on the same instance gives the same result, so nothing carries over
            // between runs.
            Assert.Equal(Result(sequence, links), Result(sequence, links));
            // After two runs the extra information still has one non-empty line, so runs do not
            // append to it.
            Assert.Single(sequence.AdditionalInformation().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// C started while A, its finish-to-start predecessor, is unfinished; its start-to-start link from B is kept.
        /// </summary>
        [Fact]
        public void OutOfSequenceTakesEachLinksOwnType()
        {
            string started = "<ActualStart>2024-01-08T08:00:00</ActualStart>";
            // C carries two predecessor links, one to A and one to B. Only the link to the
            // unfinished A is broken by C's start.
            string file = ProjectFiles.Write(ProjectFiles.Task(1, "A", started), ProjectFiles.Task(2, "B", started),
                ProjectFiles.Task(3, "C", started + ProjectFiles.Link(1) + ProjectFiles.Link(2, 0, 3)));

            Assert.Equal("3: 1.0", Result(new OutOfSequenceTasks(), Tasks(file)));
        }

        /// <summary>
        /// Delinquent tasks are due by the project's status date (2024-01-12), not by today; a blank first row is no status date.
        /// </summary>
        [Fact]
        public void RulesTakeTheStatusDateOfTheTasks()
        {
            string file = ProjectFiles.Write(ProjectFiles.Task(1, "Due"), ProjectFiles.Task(2, "Next", "<Start>2024-01-15T08:00:00</Start><Finish>2024-01-16T17:00:00</Finish>"));
            Assert.Equal("1: 1.0", Result(new Delinquent(), Tasks(file)));

            List<IBelrovelTask> values = Tasks(ValuePlan());
            // A null first entry stands for a blank first row; the index must skip it and still
            // find the status date in the remaining tasks.
            values.Insert(0, null);
            Assert.Equal("3: 0.5", Result(new BaselineExecutionIndex(), values));
        }

        private static string LinksPlan()
        {
            return ProjectFiles.Write(ProjectFiles.Task(1, "Phase", "<Summary>1</Summary>" + ProjectFiles.Link(5)),
                Level2(2, "Design", Done("2024-01-08", "2024-01-09") + "<PercentComplete>100</PercentComplete>"),
                Level2(3, "Build", ProjectFiles.Link(2)),
                Level2(4, "Test", "<ActualStart>2024-01-10T08:00:00</ActualStart><PercentComplete>50</PercentComplete>" +
                    "<PredecessorLink><PredecessorUID>3</PredecessorUID><Type>3</Type></PredecessorLink>"),
                Milestone(5, "Kickoff"), Milestone(6, "Ship", ProjectFiles.Link(1)));
        }

        private static string DurationPlan()
        {
            return ProjectFiles.Write(ProjectFiles.Task(1, "Phase", "<Summary>1</Summary><Duration>PT200H0M0S</Duration>"),
                Level2(2, "Short"), Level2(3, "Week", "<Duration>PT40H0M0S</Duration>"), Level2(4, "Month", "<Duration>PT160H0M0S</Duration>"),
                Level2(5, "Long", "<Duration>PT200H0M0S</Duration>"), Milestone(6, "Gate"));
        }

        /// <summary>
        /// Total slack in tenths of minutes: Pinned 0, Loose 10 days, Idle 30 days, Behind -1 day.
        /// </summary>
        private static string FloatPlan()
        {
            return ProjectFiles.Write(ProjectFiles.Task(1, "Phase", "<Summary>1</Summary><ConstraintType>4</ConstraintType>"),
                Level2(2, "Pinned", "<ConstraintType>2</ConstraintType><TotalSlack>0</TotalSlack><Critical>1</Critical>"),
                Level2(3, "Loose", "<TotalSlack>48000</TotalSlack>"), Level2(4, "Idle", "<TotalSlack>144000</TotalSlack>"),
                Level2(5, "Done", "<ConstraintType>4</ConstraintType><Critical>1</Critical>" + Done("2024-01-08", "2024-01-09")),
                Level2(6, "Behind", "<TotalSlack>-4800</TotalSlack><Critical>1</Critical>"));
        }

        private static string ValuePlan()
        {
            return ProjectFiles.Write(ProjectFiles.Task(1, "Phase", "<Summary>1</Summary><BCWS>1000</BCWS><BCWP>100</BCWP>" + Baseline("2024-01-08", "2024-01-11")),
                Level2(2, "Design", "<BCWS>400</BCWS><BCWP>400</BCWP><ACWP>550</ACWP>" + Baseline("2024-01-08", "2024-01-09") + Done("2024-01-08", "2024-01-09")),
                Level2(3, "Build", "<BCWS>600</BCWS><BCWP>200</BCWP><ACWP>200</ACWP>" + Baseline("2024-01-10", "2024-01-11")),
                ProjectFiles.Task(4, "Test", Baseline("2024-01-15", "2024-01-19")), ProjectFiles.Task(5, "Extra"),
                Milestone(6, "Gate", "<BCWS>100</BCWS>" + Baseline("2024-01-12", "2024-01-12")));
        }

        /// <summary>
        /// Outline level 2 places the task under the last level-1 task written before it.
        /// </summary>
        private static string Level2(int uid, string name, string fields = "")
        {
            return ProjectFiles.Task(uid, name, "<OutlineLevel>2</OutlineLevel>" + fields);
        }

        private static string Milestone(int uid, string name, string fields = "")
        {
            return ProjectFiles.Task(uid, name, "<Milestone>1</Milestone><Duration>PT0H0M0S</Duration>" + fields);
        }

        private static string Dated(int uid, string name, int startDay, int finishDay, string fields = "")
        {
            return ProjectFiles.Task(uid, name, "<Start>" + Day(startDay) + "T08:00:00</Start><Finish>" + Day(finishDay) + "T17:00:00</Finish>" + fields);
        }

        private static string Day(int fromToday)
        {
            // The yyyy-MM-dd form matches the date part of MSPDI date-times; the callers append
            // the time.
            return DateTime.Today.AddDays(fromToday).ToString("yyyy-MM-dd");
        }

        private static string Baseline(string start, string finish)
        {
            // Baseline number 0 is the primary baseline in MSPDI.
            return "<Baseline><Number>0</Number><Start>" + start + "T08:00:00</Start><Finish>" + finish + "T17:00:00</Finish></Baseline>";
        }

        private static string Done(string start, string finish)
        {
            return "<ActualStart>" + start + "T08:00:00</ActualStart><ActualFinish>" + finish + "T17:00:00</ActualFinish>";
        }

        private static List<IBelrovelTask> Tasks(string file)
        {
            return TaskTests.Extract(new ProjectFileSet { FileName = file });
        }

        /// <summary>
        /// The criterion's result before and after its inputs are changed through SetInputs.
        /// </summary>
        private static string[] Rerun(ISPACriteria criteria, List<IBelrovelTask> tasks, Action<List<CriteriaInput>> change)
        {
            string before = Result(criteria, tasks);
            // Cloning the inputs makes SetInputs the only path by which the changed values reach
            // the criterion.
            List<CriteriaInput> inputs = criteria.GetInputs().Select(i => i.Clone()).ToList();
            change(inputs);
            criteria.SetInputs(inputs);
            return new[] { before, Result(criteria, tasks) };
        }

        /// <summary>
        /// The matched task UIDs and the raw score of a run of the plug-in.
        /// </summary>
        private static string Result(ISPACriteria criteria, List<IBelrovelTask> tasks)
        {
            criteria.PerformCalculation(tasks);
            // A marked id keeps only the text after its last '|'. With no '|', LastIndexOf gives
            // -1 and the whole id is kept. The score is shown with one decimal, for example 66.666
            // becomes "66.7".
            return string.Join(",", criteria.GetMarkedTasks().Select(id => id.Substring(id.LastIndexOf('|') + 1))) + ": " + criteria.GetScore().ToString("f1");
        }

        /// <summary>
        /// Runs a Simple List report of the criteria over the file and reads, for each criterion in turn, the UIDs of its task table
        /// and its score from the Word scorecard.
        /// </summary>
        private static string[] Scores(string file, params string[] criteriaIds)
        {
            // Table 0 is the scorecard. Each of its rows after the header is one criterion, with
            // the criterion name in column 1 and the score in column 7.
            ScoreTests.Run(ScoreTests.Report(ReportTypeIds.SimpleListId, criteriaIds.Select(id => new ReportItemInformation(id)).ToArray()), file);
            List<Word.Table> tables = Word.Application.Running.ActiveDocument.Tables.Cast<Word.Table>().ToList();
            // A criterion's task tables are found by matching their first cell to the scorecard
            // name. Their first two rows are headers, and column 1 of the remaining rows holds the
            // UIDs. For example, UIDs 2 and 3 with score 50.0 give "2,3: 50.0".
            return tables[0].Rows.Cast<Word.Row>().Skip(1).Take(criteriaIds.Length).Select(row => string.Join(",", tables.Skip(1)
                .Where(t => t.Rows[1].Cells[1].Range.Text == row.Cells[1].Range.Text).SelectMany(t => t.Rows.Cast<Word.Row>().Skip(2))
                .Select(r => r.Cells[1].Range.Text)) + ": " + row.Cells[7].Range.Text).ToArray();
        }
    }
}
