/*
 * Runs the Hard Constraints and Float Distribution built-in reports through ScoreTests.Run on
 * MSPDI plans written by ProjectFiles, then checks what they leave behind. Hard Constraints output
 * is read from the tables of the running Word application's active document. Float Distribution
 * output is read from the active sheet of the running Excel workbook. Each test builds its plan,
 * runs one report and reads the output at once, since the next run replaces what is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPAInternal.Objects;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace SPA.Tests
{
    public class BuiltInReportTests
    {
        /// <summary>
        /// Report ids passed as ReportItem.ReportId to select the built-in report that runs.
        /// </summary>
        private const string HardConstraints = "{08BFEAF5-42F8-417f-89F9-E2ADED28D437}";
        private const string FloatDistribution = "{3E12ECB2-79A5-4b81-9E04-7207ED0D2008}";

        [Fact]
        public void HardConstraintsReportCountsAndListsTheTasksOfEachKind()
        {
            // MS Project's constraint numbers: 2 MSO, 3 MFO, 4 SNET, 5 SNLT, 7 FNLT.
            ScoreTests.Run(new ReportItem { ReportId = HardConstraints }, ProjectFiles.Write(Constrained(1, "Deliver", 3), Constrained(2, "Accept", 3),
                Constrained(3, "Kickoff", 2), Constrained(4, "Order", 5), Constrained(5, "Report", 7), Constrained(6, "Build", 4)));

            // Rows 2 to 5 of the counts table hold one count per kind in column 2: the two
            // must-finish-on tasks give the 2, and each of the other listed kinds has one task.
            List<Word.Table> tables = HardConstraintsTables();
            Assert.Equal(new[] { "2", "1", "1", "1" }, Enumerable.Range(2, 4).Select(row => tables[0].Rows[row].Cells[2].Range.Text));
            // The counts table plus four per-kind tables. Build, the start-no-earlier-than task,
            // appears in none of them.
            Assert.Equal(5, tables.Count);
            Assert.Equal(new[] { "Deliver", "Accept" }, tables[1].Rows.Cast<Word.Row>().Skip(1).Select(row => row.Cells[1].Range.Text));
            // Column 4 of Accept's row shows the constraint date 2024-01-09 as a culture-dependent
            // short date, so the expectation is formatted the same way.
            Assert.Equal(new DateTime(2024, 1, 9).ToShortDateString(), tables[1].Rows[2].Cells[4].Range.Text);
            Assert.Equal("Kickoff", tables[2].Rows[2].Cells[1].Range.Text);
            // Kickoff's column 4 reads 2024-01-08, not its constraint date 2024-01-09, so that
            // column is not the constraint date for every kind.
            Assert.Equal(new DateTime(2024, 1, 8).ToShortDateString(), tables[2].Rows[2].Cells[4].Range.Text);
            Assert.Equal("4", tables[3].Rows[2].Cells[3].Range.Text);
            Assert.Equal("Report", tables[4].Rows[2].Cells[1].Range.Text);
        }

        [Fact]
        public void HardConstraintsReportOfAProjectWithoutConstraintsHasOnlyZeroCounts()
        {
            ScoreTests.Run(new ReportItem { ReportId = HardConstraints }, ProjectFiles.Write(ProjectFiles.Task(1, "Design")));

            List<Word.Table> tables = HardConstraintsTables();
            // With no constrained task, no per-kind table follows the counts table.
            Assert.Single(tables);
            Assert.Equal(new[] { "0", "0", "0", "0" }, Enumerable.Range(2, 4).Select(row => tables[0].Rows[row].Cells[2].Range.Text));
        }

        [Fact]
        public void FloatDistributionCountsTheDetailTasksOfEachSlackRange()
        {
            // Slack in tenths of minutes (4800 = 1 day); status date 2024-01-12, so tasks starting after 2024-04-11 start later.
            ScoreTests.Run(new ReportItem { ReportId = FloatDistribution }, ProjectFiles.Write(
                ProjectFiles.Task(1, "Phase", "<Summary>1</Summary><TotalSlack>0</TotalSlack>"),
                ProjectFiles.Task(2, "Late", "<TotalSlack>-4800</TotalSlack><ActualStart>2024-01-08T08:00:00</ActualStart>"),
                ProjectFiles.Task(3, "Critical", "<TotalSlack>0</TotalSlack>"),
                ProjectFiles.Task(4, "Done", "<TotalSlack>0</TotalSlack><ActualStart>2024-01-08T08:00:00</ActualStart><ActualFinish>2024-01-09T17:00:00</ActualFinish>"),
                ProjectFiles.Task(5, "Later", "<TotalSlack>288000</TotalSlack><Start>2024-06-03T08:00:00</Start>")));

            // The report writes to whichever workbook is active after the run.
            Excel.Worksheet sheet = (Excel.Worksheet)Excel.Application.Running.ActiveWorkbook.ActiveSheet;
            // Five tasks are written, but the Phase summary is left out of the total.
            Assert.Equal("Total Tasks: 4", ReportUtilsTests.Cell(sheet, 3, 1));
            // Each of the four count and percentage pairs divides by the 4 detail tasks, so one
            // task gives 25.0. Late, with -4800 (minus one day), is the only negative-slack task.
            Assert.Equal(new[] { "Negative", "1", "25.0", "1", "25.0", "0", "0.0", "0", "0.0" }, Row(sheet, 6));
            Assert.Equal(new[] { "0 days", "1", "25.0", "1", "25.0", "1", "25.0", "0", "0.0" }, Row(sheet, 7));
            // Later has 288000 / 4800 = 60 days of slack, so it falls in the last bucket.
            Assert.Equal(new[] { "Over 44 days", "0", "0.0", "1", "25.0", "0", "0.0", "1", "25.0" }, Row(sheet, 11));
        }

        private static string Constrained(int uid, string name, int constraintType)
        {
            // Every constrained task gets the same constraint date, so only the type differs
            // between the tasks.
            return ProjectFiles.Task(uid, name, "<ConstraintType>" + constraintType + "</ConstraintType><ConstraintDate>2024-01-09T17:00:00</ConstraintDate>");
        }

        /// <summary>
        /// The tables the last Hard Constraints run appended to its document: the counts, then a table per kind with tasks.
        /// </summary>
        private static List<Word.Table> HardConstraintsTables()
        {
            List<Word.Table> tables = Word.Application.Running.ActiveDocument.Tables.Cast<Word.Table>().ToList();
            // FindLastIndex returns -1 when no table has the header, and Skip(-1) then returns
            // every table.
            return tables.Skip(tables.FindLastIndex(table => table.Rows[1].Cells[1].Range.Text == "Hard Constraint")).ToList();
        }

        private static IEnumerable<string> Row(Excel.Worksheet sheet, int row)
        {
            // Column 1 is the range label, followed by four count and percentage pairs.
            return Enumerable.Range(1, 9).Select(column => ReportUtilsTests.Cell(sheet, row, column));
        }
    }
}
