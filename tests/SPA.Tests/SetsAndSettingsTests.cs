using System.Collections.Generic;
using System.Drawing;
using System.IO;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;
using SPAInternal.Objects;
using Xunit;

namespace SPA.Tests
{
    /// <summary>
    /// Round-trip and colour tests for criteria, set trees and output settings. The file tests
    /// write to temp files and to the app data folder.
    /// </summary>
    public class SetsAndSettingsTests
    {
        /// <summary>
        /// With LeftValue 10 and MiddleValue 20, lower-is-better grades under 10 Green, 10 to 20
        /// Yellow and over 20 Red. With two colours, 15 becomes Green when lower is better and Red
        /// when higher is better, so there is no Yellow band.
        /// </summary>
        [Theory]
        [InlineData(GradingType.LowerIsBetter, ScoreType.Percentage, 5, 3, "Green")]
        [InlineData(GradingType.LowerIsBetter, ScoreType.Percentage, 15, 3, "Yellow")]
        [InlineData(GradingType.LowerIsBetter, ScoreType.Percentage, 25, 3, "Red")]
        [InlineData(GradingType.LowerIsBetter, ScoreType.Percentage, 15, 2, "Green")]
        [InlineData(GradingType.HigherIsBetter, ScoreType.Percentage, 5, 3, "Red")]
        [InlineData(GradingType.HigherIsBetter, ScoreType.Percentage, 25, 3, "Green")]
        [InlineData(GradingType.HigherIsBetter, ScoreType.Percentage, 15, 2, "Red")]
        [InlineData(GradingType.Ideal, ScoreType.Percentage, 12, 3, "Green")]
        [InlineData(GradingType.Ideal, ScoreType.Percentage, 17, 3, "Yellow")]
        [InlineData(GradingType.Ideal, ScoreType.Percentage, 3, 3, "Yellow")]
        [InlineData(GradingType.Ideal, ScoreType.Percentage, 30, 3, "Red")]
        [InlineData(GradingType.BooleanGrade, ScoreType.Percentage, 0, 3, "Green")]
        [InlineData(GradingType.BooleanGrade, ScoreType.Percentage, 1, 3, "Red")]
        [InlineData(GradingType.LowerIsBetter, ScoreType.TaskCount, 25, 3, "Green")]
        [InlineData(GradingType.LowerIsBetter, ScoreType.RawValue, 25, 3, "Yellow")]
        public void ScoreColorFollowsGradingAndScoreType(GradingType grading, ScoreType scoreType, float value, int colours, string expected)
        {
            // Ideal: centre 10, radius 5, clearance 5. Others: left 10, middle 20. Matched and Raw stay apart from Percent.
            Criteria criteria = new Criteria { Grading = grading, ScoreType = scoreType, LeftValue = 10, MiddleValue = grading == GradingType.Ideal ? 5 : 20, EndValue = 5, ScoreColorCount = colours };
            // TaskCount grades Matched and RawValue grades Raw, not Percent. Matched 1 is under
            // 10, so it is Green even at Percent 25. Raw 12 lies between 10 and 20, so it is
            // Yellow.
            Score score = new Score { Percent = value, Matched = 1, Raw = 12 };

            Assert.Equal(Color.FromName(expected), ScoringHelper.GetScoreColor(criteria, score));
        }

        [Fact]
        public void UnmetPrerequisitesGiveGray()
        {
            // A default Criteria with no thresholds is enough here, because the Gray comes from
            // the unmet prerequisites alone.
            Assert.Equal(Color.Gray, ScoringHelper.GetScoreColor(new Criteria(), new Score { PrerequisitesSatisfied = false }));
        }

        [Fact]
        public void ItemSetsAreSavedAndLoaded()
        {
            ReportSetItem reportSet = new ReportSetItem { Name = "Reports" };
            ReportItem report = new ReportItem { ReportName = "Simple List", ReportId = "R" };
            report.ReportItems.Add(new ReportItemInformation("C1"));
            // Renderer settings are held in a SerializableDictionary so the key and value come
            // back after saving.
            report.TargetOutputs.Add(new TargetOutputItem { RendererId = "W", RendererSettings = new SerializableDictionary<string, string> { { "OutputDirectory", "/tmp" } } });
            reportSet.ReportItems.Add(report);
            ProjectSetItem projectSet = new ProjectSetItem { Name = "Projects" };
            projectSet.ProjectFiles.Add(new ProjectFileSet { FileName = "Plan.xml" });
            // The root has no parent. The child gets root as its parent and sits in root.Children,
            // and the load has to rebuild both links.
            TreeSetItem root = new TreeSetItem(projectSet, null);
            root.Children.Add(new TreeSetItem(reportSet, root));
            // GetTempFileName creates an empty file, which SaveTreeItems then writes over.
            string file = Path.GetTempFileName();

            TreeSetItemManager manager = new TreeSetItemManager();
            manager.SaveTreeItems(new List<TreeSetItem> { root }, file);
            TreeSetItem loaded = manager.LoadTreeItems(file)[0];

            Assert.Equal("Plan.xml", ((ProjectSetItem)loaded.SetItem).ProjectFiles[0].FileName);
            ReportItem loadedReport = ((ReportSetItem)loaded.Children[0].SetItem).ReportItems[0];
            Assert.Equal("C1", loadedReport.ReportItems[0].CriteriaId);
            Assert.Equal("/tmp", loadedReport.TargetOutputs[0].RendererSettings["OutputDirectory"]);
        }

        [Fact]
        public void AMissingItemSetIsCopiedFromTheShippedDefault()
        {
            string file = Path.Combine(Globals.AppDataFolder, "ItemSet.xml");
            // The directory is created first because File.Delete throws when the directory is
            // missing, but not when only the file is. With the file gone, the load has to fall
            // back to the shipped default.
            Directory.CreateDirectory(Globals.AppDataFolder);
            File.Delete(file);

            ReportItem report = ((ReportSetItem)new TreeSetItemManager().LoadTreeItems(file)[0].SetItem).ReportItems[0];

            Assert.Equal(ReportTypeIds.SimpleListId, report.ReportId);
            // The renderer id is compared as exact text, so braces and letter case must match the
            // shipped file.
            Assert.Equal("{6C818566-AED2-43eb-B7ED-43518425623C}", report.TargetOutputs[0].RendererId);
            // The default is copied into place, not only read.
            Assert.True(File.Exists(file));
        }

        [Fact]
        public void CriteriaListsAreSavedAndOpened()
        {
            string file = Path.GetTempFileName();
            CriteriaFileManager manager = new CriteriaFileManager();
            manager.Save(new List<Criteria> { new Criteria { Name = "Missing Logic", Grading = GradingType.BooleanGrade, LeftValue = 2 } }, file);

            List<Criteria> criteria = new List<Criteria>();
            Assert.True(manager.Open(ref criteria, file));
            Assert.Equal(GradingType.BooleanGrade, criteria[0].Grading);
            Assert.Equal(2, criteria[0].LeftValue);
            // A missing file makes Open return false rather than throw.
            Assert.False(new CriteriaFileManager().Open(ref criteria, file + ".missing"));
        }

        [Fact]
        public void CriteriaListsInTheOldAttributeFormatAreRead()
        {
            string file = Path.GetTempFileName();
            // The old format keeps everything in attributes. CountOnly="true" must become
            // ScoreType.TaskCount, Filter's name becomes FilterName, and Grading's end becomes
            // EndValue.
            File.WriteAllText(file, "<CriteriaList><Criteria name=\"Missing Logic\" description=\"d\" criteriaId=\"{C1}\" CountOnly=\"true\">" +
                "<Filter name=\"Effort\" /><Grading type=\"LowerIsBetter\" left=\"5\" middle=\"10\" end=\"15\" /></Criteria></CriteriaList>");

            List<Criteria> criteria = new List<Criteria>();
            new CriteriaFileManager().Open(ref criteria, file);

            // The list starts empty, so exactly one criteria must come back.
            Criteria read = Assert.Single(criteria);
            Assert.Equal("{C1}", read.CriteriaId);
            Assert.Equal(ScoreType.TaskCount, read.ScoreType);
            Assert.Equal("Effort", read.FilterName);
            Assert.Equal(GradingType.LowerIsBetter, read.Grading);
            Assert.Equal(15, read.EndValue);
        }

        [Fact]
        public void OutputSettingsAreSavedAndLoaded()
        {
            string file = Path.GetTempFileName();
            OutputSettings settings = new OutputSettings { DriverId = "W" };
            settings.CustomSettings.Add("TemplateFile", "a.dot");
            OutputSettingsManager.Instance.SaveOutputSettings(new List<OutputSettings> { settings }, file);

            Assert.Equal("a.dot", OutputSettingsManager.Instance.LoadOutputSettings(file)[0].CustomSettings["TemplateFile"]);
            // A missing file yields an empty list rather than an exception.
            Assert.Empty(OutputSettingsManager.Instance.LoadOutputSettings(file + ".missing"));
        }
    }
}
