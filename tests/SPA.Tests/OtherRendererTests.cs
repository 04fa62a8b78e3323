/*
 * Runs the Excel, PowerPoint and Statistics renderers through ScoreTests.Run and checks what they
 * produce. Excel results are read from sheets of the running Excel workbook. PowerPoint results
 * are read from the XML of the one file saved in a fresh temporary folder. Report builds a
 * ReportItem with one target output carrying renderer settings. A null settings argument leaves
 * the renderer on its defaults, or makes Statistics report unset mappings. Several tests run two
 * reports in a row and reread the active workbook after each.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SPACommon;
using SPAInternal;
using SPAInternal.Objects;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace SPA.Tests
{
    public class OtherRendererTests
    {
        private const string MissingWBS = ScoreTests.MissingWBS;
        private const string MissingPredecessors = ScoreTests.MissingPredecessors;
        /// <summary>
        /// Renderer ids placed in TargetOutputItem.RendererId to choose the output.
        /// </summary>
        private const string ExcelId = "{50B01824-30A3-453c-8E3B-B6A9690840F9}";
        private const string PowerPointId = "{92E010F0-5618-4c00-B5B4-39D58A4E1894}";
        private const string StatisticsId = "{36D00BEC-217A-4df4-BA58-4A16285F7333}";

        [Fact]
        public void ExcelSimpleListFillsARowPerCriterionWithItsTaskSheet()
        {
            ScoreTests.Run(Report(ReportTypeIds.SimpleListId, ExcelId, null, MissingWBS, MissingPredecessors), ScoreTests.Plan());

            Excel.Worksheet sheet = Sheet("Sheet1");
            // The first criterion's name, task count and score are in columns 1, 3 and 7 of row 4.
            Assert.Equal(new[] { "Tasks With Missing WBS", "2", "66.7" }, Row(sheet, 4, 1, 3, 7));
            Assert.Equal(new[] { "Missing Predecessors", "2" }, Row(sheet, 5, 1, 3));
            // Only two criteria were requested, so the row after them stays empty.
            Assert.Null(Cell(sheet, 6, 1).Value2);
            // The renderer adds one sheet per criterion, named after it, with the task names in
            // column 2.
            Excel.Worksheet tasks = Sheet("Tasks With Missing WBS");
            Assert.Equal("Build", Cell(tasks, 2, 2).Value2);
            Assert.Equal("Ship", Cell(tasks, 3, 2).Value2);
        }

        [Fact]
        public void ExcelMatrixCountsTasksMatchedByBothCriteria()
        {
            ReportItem report = Report(ReportTypeIds.MatrixId, ExcelId, null);
            // RowNumber and ColumnNumber place each criterion on an axis of the matrix.
            report.ReportItems.Add(new ReportItemInformation(MissingWBS) { RowNumber = 1 });
            report.ReportItems.Add(new ReportItemInformation(MissingPredecessors) { ColumnNumber = 1 });
            ScoreTests.Run(report, ScoreTests.Plan());

            Excel.Worksheet sheet = Sheet("Sheet1");
            Assert.Equal(new[] { "Missing Predecessors" }, Row(sheet, 2, 2));
            // One task is matched by both criteria, so the crossing cell reads 1.
            Assert.Equal(new[] { "Tasks With Missing WBS", "1" }, Row(sheet, 3, 1, 2));
        }

        [Fact]
        public void ExcelComparisonShowsEachFilesScore()
        {
            string half = ProjectFiles.Write(ProjectFiles.Task(1, "Design", "<WBS>1</WBS>"), ProjectFiles.Task(2, "Build"));
            string none = ProjectFiles.Write(ProjectFiles.Task(1, "Design", "<WBS>1</WBS>"));
            // Comparison runs the same criterion over each file and shows one column per file,
            // headed by the file name.
            ScoreTests.Run(Report(ReportTypeIds.ComparisonId, ExcelId, null, MissingWBS), half, none);

            Excel.Worksheet sheet = Sheet("Sheet1");
            Assert.Equal(new[] { Path.GetFileName(half), Path.GetFileName(none) }, Row(sheet, 2, 2, 3));
            // Half has one of two tasks without a WBS (50); none has none (0).
            Assert.Equal(new[] { "Tasks With Missing WBS", "50", "0" }, Row(sheet, 3, 1, 2, 3));
        }

        [Fact]
        public void PowerPointSimpleListSavesARowPerCriterion()
        {
            string folder = NewFolder();
            ScoreTests.Run(Report(ReportTypeIds.SimpleListId, PowerPointId, PowerPointSettings("ScorecardTemplate.ppt", folder), MissingWBS, MissingPredecessors), ScoreTests.Plan());

            List<string[]> rows = SavedTable(folder);
            // One header row plus one row per criterion.
            Assert.Equal(3, rows.Count);
            Assert.Equal(new[] { "Tasks With Missing WBS", "2", "66.7" }, new[] { rows[1][0], rows[1][2], rows[1][6] });
            Assert.Equal("Missing Predecessors", rows[2][0]);
        }

        [Fact]
        public void PowerPointMatrixAppendsTheCriteriaToTheTable()
        {
            string folder = NewFolder();
            ReportItem report = Report(ReportTypeIds.MatrixId, PowerPointId, PowerPointSettings("ScorecardTemplate_Matrix.ppt", folder));
            report.ReportItems.Add(new ReportItemInformation(MissingWBS) { RowNumber = 1 });
            report.ReportItems.Add(new ReportItemInformation(MissingPredecessors) { ColumnNumber = 1 });
            ScoreTests.Run(report, ScoreTests.Plan());

            List<string[]> rows = SavedTable(folder);
            // The matrix's corner cell is empty.
            Assert.Equal(new[] { "", "Missing Predecessors" }, rows[0]);
            Assert.Equal(new[] { "Tasks With Missing WBS", "1" }, rows[1]);
        }

        [Fact]
        public void StatisticsReportCountsTasksByFlagAndTextMappings()
        {
            // Design and Ship have no predecessor; Design is LOE by Flag1, Build and Ship are discrete by Text1, none is a planning package.
            string flag = "<ExtendedAttribute><FieldID>188743752</FieldID><Value>1</Value></ExtendedAttribute>";
            string plan = ProjectFiles.Write(ProjectFiles.Task(1, "Design", "<WBS>1</WBS>" + flag), ProjectFiles.Task(2, "Build", ProjectFiles.Link(1) + ProjectFiles.Text1("D")),
                ProjectFiles.Task(3, "Ship", ProjectFiles.Text1("D")));
            // Each task kind is mapped to a field and, for text fields, to a value to match.
            SerializableDictionary<string, string> settings = new SerializableDictionary<string, string>
            {
                { "LOEMappingRelationship", "FlagField" }, { "LOEFieldName", "Flag1" },
                { "PPkgMappingRelationship", "TextField" }, { "PPkgFieldName", "Text1" }, { "PPkgFieldValue", "PP" },
                { "DiscreteMappingRelationship", "TextField" }, { "DiscreteFieldName", "Text1" }, { "DiscreteFieldValue", "D" }
            };
            // Without settings, the run reports the undefined mappings as an error.
            Assert.Equal(new List<string> { "Statistics Report: One or more of task mappings are not defined.  Please click the links above to resolve" },
                ScoreTests.RunErrors(Report(ReportTypeIds.SimpleListId, StatisticsId, null, MissingPredecessors), plan));
            ScoreTests.Run(Report(ReportTypeIds.SimpleListId, StatisticsId, settings, MissingPredecessors), plan);

            Excel.Worksheet sheet = (Excel.Worksheet)Excel.Application.Running.ActiveWorkbook.ActiveSheet;
            Assert.Equal("3 total tasks = 0 summary task(s) + 3 detail task(s)", Cell(sheet, 7, 1).Value2);
            // Both tasks without a predecessor give 100%, and the two kind columns that read 1
            // (50%) are Design and Ship. The percentages use the "p" format, so the expectations
            // follow the current culture.
            Assert.Equal(new[] { "Missing Predecessors", "2 (" + 1.0.ToString("p") + ")", "1 (" + 0.5.ToString("p") + ")", "1 (" + 0.5.ToString("p") + ")", "0 (" + 0.0.ToString("p") + ")" },
                Row(sheet, 10, 1, 2, 3, 4, 5));

            // LOE tasks are those the Milestones filter shows: Ship, one of the two tasks without a predecessor
            settings["LOEMappingRelationship"] = "Filter";
            settings["LOEFieldName"] = "Milestones";
            // The filter mapping is checked on the shared plan, and the sheet is reread from the
            // new active workbook.
            ScoreTests.Run(Report(ReportTypeIds.SimpleListId, StatisticsId, settings, MissingPredecessors), ScoreTests.Plan());
            sheet = (Excel.Worksheet)Excel.Application.Running.ActiveWorkbook.ActiveSheet;
            Assert.Equal(new[] { "Missing Predecessors", "1 (" + 0.5.ToString("p") + ")" }, Row(sheet, 10, 1, 4));
        }

        [Fact]
        public void ExcelFillsTheSheetItsSettingsName()
        {
            string folder = NewFolder(), template = Path.Combine(folder, "Scores.xls");
            // The template has a single sheet named Scores, with placeholders for the criterion's
            // name and score in row 1.
            File.WriteAllText(template, "<workbook><sheet name=\"Scores\"><cell row=\"1\" col=\"1\" value=\"{Name}\"/><cell row=\"1\" col=\"2\" value=\"{Score}\"/></sheet></workbook>");
            SerializableDictionary<string, string> settings = new SerializableDictionary<string, string> { { "TemplateFile", template }, { "OutputDirectory", folder }, { "SheetName", "Scores" } };
            ScoreTests.Run(Report(ReportTypeIds.SimpleListId, ExcelId, settings, MissingWBS), ScoreTests.Plan());

            Assert.Equal(new[] { "Tasks With Missing WBS", "66.7" }, Row(Sheet("Scores"), 1, 1, 2));
        }

        [Theory]
        [InlineData(ExcelId, "Excel")]
        [InlineData(PowerPointId, "PowerPoint")]
        public void AMissingTemplateIsReported(string rendererId, string rendererName)
        {
            // The renderers resolve a relative template name against the program's folder, as the
            // expected message shows.
            SerializableDictionary<string, string> settings = new SerializableDictionary<string, string> { { "TemplateFile", "Missing.xml" }, { "OutputDirectory", NewFolder() } };

            Assert.Equal(new List<string> { rendererName + ": Unable to locate template file " + Path.Combine(Win32Helper.GetSPALocation(), "Missing.xml") },
                ScoreTests.RunErrors(Report(ReportTypeIds.SimpleListId, rendererId, settings, MissingWBS), ScoreTests.Plan()));
        }

        private static ReportItem Report(string reportId, string rendererId, SerializableDictionary<string, string> settings, params string[] criteria)
        {
            ReportItem report = new ReportItem { ReportId = reportId };
            report.ReportItems.AddRange(criteria.Select(c => new ReportItemInformation(c)));
            report.TargetOutputs.Add(new TargetOutputItem { RendererId = rendererId, RendererSettings = settings });
            return report;
        }

        private static string NewFolder()
        {
            // A random subfolder of the temp folder keeps each run's saved files apart.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        private static SerializableDictionary<string, string> PowerPointSettings(string template, string folder)
        {
            return new SerializableDictionary<string, string>
            {
                { "TemplateFile", Path.Combine(Win32Helper.GetSPALocation(), "Templates", "Style 1", template) }, { "OutputDirectory", folder }
            };
        }

        /// <summary>
        /// The cells of the one table in the presentation the PowerPoint renderer saved in the folder.
        /// </summary>
        private static List<string[]> SavedTable(string folder)
        {
            // Single() requires that the renderer saved exactly one file in the folder.
            return XDocument.Load(Directory.GetFiles(folder).Single()).Descendants("row").Select(r => r.Elements("cell").Select(c => c.Value).ToArray()).ToList();
        }

        private static Excel.Worksheet Sheet(string name)
        {
            return (Excel.Worksheet)Excel.Application.Running.ActiveWorkbook.Sheets[name];
        }

        private static Excel.Range Cell(Excel.Worksheet sheet, int row, int column)
        {
            return (Excel.Range)sheet.Cells[row, column];
        }

        private static string[] Row(Excel.Worksheet sheet, int row, params int[] columns)
        {
            // Convert.ToString turns a null Value2 into an empty string, so a blank cell reads as
            // "".
            return columns.Select(c => System.Convert.ToString(Cell(sheet, row, c).Value2)).ToArray();
        }
    }
}
