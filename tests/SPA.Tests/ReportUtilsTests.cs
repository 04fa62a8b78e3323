using System;
using System.Collections.Generic;
using System.Linq;
using SPACommon;
using SPAInternal;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace SPA.Tests
{
    public class ReportUtilsTests
    {
        private static readonly List<TaskInformation> Tasks = new List<TaskInformation>
        {
            new TaskInformation { UniqueIdentifier = "/tmp/Plan.xml|7", TaskId = "3", TaskName = "Design", Duration = 960, StartDate = new DateTime(2024, 1, 8), Predecessors = "2", ResourceNames = "Ann" }
        };

        [Fact]
        public void TaskWorksheetHasACleanNameAHeaderAndARowPerTask()
        {
            Excel._Application app = OfficeUtils.GetExcelInstance();
            app.Workbooks.Add();

            Excel.Worksheet sheet = new ReportUtils().CreateExcelTaskWorksheet(app, Tasks, "Logic: [missing] a/b\\c?d*e and more text");

            Assert.Equal("Logic missing abcde and more te", sheet.Name);
            Assert.Equal("Task ID", Cell(sheet, 1, 1));
            Assert.Equal("Design", Cell(sheet, 2, 2));
            Assert.Equal(new DateTime(2024, 1, 8).ToShortDateString(), Cell(sheet, 2, 4));
            Assert.Equal("N/A", Cell(sheet, 2, 5));
            Assert.Equal("Ann", Cell(sheet, 2, 7));
        }

        [Fact]
        public void WordTaskTableHasTitleUniqueIdsAndALinkBackToTheScorecard()
        {
            object missing = Type.Missing;
            Word.Document doc = OfficeUtils.GetWordInstance().Documents.Add(ref missing, ref missing, ref missing, ref missing);

            Word.Table table = new ReportUtils().CreateWordTaskTable(doc, Tasks, "table1", "Missing Logic");

            Assert.Equal("Missing Logic", table.Rows[1].Cells[1].Range.Text);
            Assert.Equal("Unique ID", table.Rows[2].Cells[1].Range.Text);
            Assert.Equal("7", table.Rows[3].Cells[1].Range.Text);
            Assert.Equal("N/A", table.Rows[3].Cells[5].Range.Text);
            Word.Hyperlink link = doc.Hyperlinks.Cast<Word.Hyperlink>().Single();
            Assert.Equal("_top", link.SubAddress);
            Assert.Equal("Back to scorecard", link.TextToDisplay);
        }

        internal static string Cell(Excel.Worksheet sheet, int row, int column)
        {
            return Convert.ToString(((Excel.Range)sheet.Cells[row, column]).Value2);
        }
    }
}
