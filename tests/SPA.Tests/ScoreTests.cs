using System.Collections.Generic;
using System.IO;
using System.Linq;
using PluginManager;
using SPACommon;
using SPAInternal;
using SPAInternal.Objects;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace SPA.Tests
{
    public class ScoreTests
    {
        internal const string MissingWBS = "{BD5BCDE9-8BC5-4f97-A708-9A31E4E5DBF1}";
        internal const string MissingPredecessors = "{B024FB4D-97D7-4ad7-8DEC-870A5289E562}";

        // Design has a WBS and no predecessor, Build follows Design, Ship has no predecessor.
        internal static string Plan()
        {
            return ProjectFiles.Write(ProjectFiles.Task(1, "Design", "<WBS>1</WBS>"), ProjectFiles.Task(2, "Build", ProjectFiles.Link(1)),
                ProjectFiles.Task(3, "Ship", "<Milestone>1</Milestone><Duration>PT0H0M0S</Duration>"));
        }

        [Fact]
        public void ScoreWritesTheWordScorecardWithARowPerCriterion()
        {
            SPAAutomation automation = new SPAAutomation();
            Assert.True(automation.DoScore(Plan()), string.Join("\n", automation.ErrorList));

            Dictionary<string, Word.Row> rows = RowsByName(ScorecardTable());
            int criteriaCount = new PluginLoader().GetPluginList<ISPACriteria>(typeof(ISPACriteria)).Count;
            Assert.Equal(criteriaCount + 1, rows.Count);
            Assert.Equal("2", rows["Tasks With Missing WBS"].Cells[3].Range.Text);
            Assert.Equal("66.7", rows["Tasks With Missing WBS"].Cells[7].Range.Text);
        }

        [Fact]
        public void AFileThatCannotBeImportedIsReported()
        {
            SPAAutomation automation = new SPAAutomation();

            Assert.False(automation.DoScore("Missing.xml"));
            Assert.Contains("Missing.xml", automation.ErrorList[0]);
        }

        [Fact]
        public void AMissingPluginFolderLeavesNoPlugins()
        {
            string plugins = Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(PluginLoader).Assembly.CodeBase).LocalPath), "Plugins");
            Directory.Move(plugins, plugins + ".away");
            try
            {
                PluginLoader loader = new PluginLoader();
                Assert.Empty(loader.GetPluginList<ISPACriteria>(typeof(ISPACriteria)));
                Assert.Contains("Plugins", loader.LastError);
            }
            finally
            {
                Directory.Move(plugins + ".away", plugins);
            }
        }

        [Fact]
        public void MatrixReportCountsTasksMatchedByBothCriteria()
        {
            ReportItem report = Report(ReportTypeIds.MatrixId, new ReportItemInformation(MissingWBS) { RowNumber = 1 },
                new ReportItemInformation(MissingPredecessors) { ColumnNumber = 1 });
            Run(report, Plan());

            Word.Table matrix = ScorecardTable();
            Assert.Equal("Missing Predecessors", matrix.Rows[1].Cells[2].Range.Text);
            Assert.Equal("Tasks With Missing WBS", matrix.Rows[2].Cells[1].Range.Text);
            Assert.Equal("1", matrix.Rows[2].Cells[2].Range.Text);
        }

        [Fact]
        public void ComparisonReportShowsEachFilesScore()
        {
            string half = ProjectFiles.Write(ProjectFiles.Task(1, "Design", "<WBS>1</WBS>"), ProjectFiles.Task(2, "Build"));
            string none = ProjectFiles.Write(ProjectFiles.Task(1, "Design", "<WBS>1</WBS>"));
            Run(Report(ReportTypeIds.ComparisonId, new ReportItemInformation(MissingWBS)), half, none);

            Word.Table comparison = ScorecardTable();
            Assert.Equal(Path.GetFileName(half), comparison.Rows[1].Cells[2].Range.Text);
            Assert.Equal("Tasks With Missing WBS", comparison.Rows[2].Cells[1].Range.Text);
            Assert.Equal("50.0", comparison.Rows[2].Cells[2].Range.Text);
            Assert.Equal("0.0", comparison.Rows[2].Cells[3].Range.Text);
        }

        [Fact]
        public void WordFillsMergeFieldsWithoutASwitch()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string template = Path.Combine(folder, "Plain.dot");
            File.WriteAllText(template, "<document><table><row><cell><field code=\" MERGEFIELD name \">«name»</field></cell>" +
                "<cell><field code=\" MERGEFIELD score \">«score»</field></cell></row></table><p/></document>");
            ReportItem report = Report(ReportTypeIds.SimpleListId, new ReportItemInformation(MissingWBS));
            report.TargetOutputs[0].RendererSettings = new SerializableDictionary<string, string> { { "TemplateFile", template }, { "OutputDirectory", folder } };
            Run(report, Plan());

            Assert.Equal("Tasks With Missing WBS | 66.7", ScorecardTable().Range.Text);
        }

        internal static ReportItem Report(string reportId, params ReportItemInformation[] criteria)
        {
            ReportItem report = new ReportItem { ReportId = reportId };
            report.ReportItems.AddRange(criteria);
            report.TargetOutputs.Add(new TargetOutputItem { RendererId = "{6C818566-AED2-43eb-B7ED-43518425623C}" });
            return report;
        }

        internal static void Run(ReportItem report, params string[] files)
        {
            Assert.Empty(RunErrors(report, files));
        }

        /// <summary>
        /// Runs the report on the files through ReportCaller and returns its errors.
        /// </summary>
        internal static List<string> RunErrors(ReportItem report, params string[] files)
        {
            ProjectSetItem projectSet = new ProjectSetItem { Name = "Projects" };
            projectSet.ProjectFiles.AddRange(files.Select(f => new ProjectFileSet { FileName = f }));
            ReportSetItem reportSet = new ReportSetItem();
            reportSet.ReportItems.Add(report);
            ReportCaller caller = new ReportCaller();

            caller.Run(new AnalysisSetItem { ProjectSets = new List<ProjectSetItem> { projectSet }, ReportItems = new List<ReportSetItem> { reportSet } });
            return caller.ErrorList;
        }

        /// <summary>
        /// The first table of the scorecard the Word renderer left open.
        /// </summary>
        private static Word.Table ScorecardTable()
        {
            return Word.Application.Running.ActiveDocument.Tables.Cast<Word.Table>().First();
        }

        private static Dictionary<string, Word.Row> RowsByName(Word.Table table)
        {
            return table.Rows.Cast<Word.Row>().ToDictionary(row => row.Cells[1].Range.Text);
        }
    }
}
