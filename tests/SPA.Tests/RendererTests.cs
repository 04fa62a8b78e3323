using System.Collections.Generic;
using System.IO;
using Renderers;
using SPACommon;
using SPACommon.Objects;
using Xunit;

namespace SPA.Tests
{
    public class RendererTests
    {
        [Theory]
        [InlineData("Name", "Missing Logic")]
        [InlineData("description", "Tasks without links")]
        [InlineData("COUNT", "3")]
        [InlineData("threshold1", "2")]
        [InlineData("threshold2", "6")]
        [InlineData("gradetype", "LowerIsBetter")]
        [InlineData("score", "42.5")]
        [InlineData("other", "")]
        public void FieldTextOfAnOutputItem(string field, string expected)
        {
            ReportOutputItem item = new ReportOutputItem
            {
                Criteria = new Criteria { Name = "Missing Logic", Description = "Tasks without links", Grading = GradingType.LowerIsBetter, LeftValue = 2, MiddleValue = 6 },
                Score = new SerializableDictionary<string, Score> { { "Plan.xml", new Score { Matched = 3, Percent = 42.5f } } }
            };

            Assert.Equal(expected, RendererCommon.GetFieldText(field, InternalReportType.SimpleList, item, "Plan.xml"));
        }

        [Fact]
        public void UniqueFileNamesDoNotOverwriteEarlierOutput()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string first = RendererCommon.GenerateUniqueFileName("/templates/Scorecard.dot", folder, ".doc");
            File.WriteAllText(first, "");

            Assert.Equal(Path.Combine(folder, "Scorecard.doc"), first);
            Assert.Equal(Path.Combine(folder, "Scorecard (1).doc"), RendererCommon.GenerateUniqueFileName("/templates/Scorecard.dot", folder, ".doc"));
            Assert.Equal(Path.Combine(folder, "Scorecard.dot"), RendererCommon.GenerateUniqueFileName("/templates/Scorecard.dot", folder, null));
        }
    }
}
