using System.IO;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;

namespace Renderers
{
    /// <summary>
    /// What the renderers share: output file names and the text of a scorecard field.
    /// </summary>
    public static class RendererCommon
    {
        /// <summary>
        /// A file name in the output directory, made from the template's name, that no existing file has. The extension is the
        /// given one or, when none is given, the template's.
        /// </summary>
        public static string GenerateUniqueFileName(string templateFile, string outputDirectory, string extension)
        {
            if (string.IsNullOrEmpty(extension))
            {
                extension = Path.GetExtension(templateFile);
            }
            string baseName = Path.Combine(outputDirectory, Path.GetFileNameWithoutExtension(templateFile));
            string fileName = baseName + extension;
            // Example: template "Plan.pptx", output "out", no extension: "out\Plan.pptx", then
            // "out\Plan (1).pptx", "out\Plan (2).pptx" while each exists.
            for (int i = 1; File.Exists(fileName); i++)
            {
                fileName = baseName + " (" + i + ")" + extension;
            }
            return fileName;
        }

        /// <summary>
        /// The text of a template field (name, description, count, threshold1, threshold2, gradetype or score, in any case) for an
        /// output item and project; "" for any other field.
        /// </summary>
        public static string GetFieldText(string fieldName, InternalReportType reportType, ReportOutputItem item, string projectKey)
        {
            Score score = item.Score[projectKey];
            // Lower-cased, so "Name", "NAME" and "name" all match; a null field name throws here.
            switch (fieldName.ToLower())
            {
                case "name":
                    return item.Criteria.Name;
                case "description":
                    return item.Criteria.Description;
                case "count":
                    return score.Matched.ToString();
                case "threshold1":
                    return item.Criteria.LeftValue.ToString();
                case "threshold2":
                    return item.Criteria.MiddleValue.ToString();
                case "gradetype":
                    return item.Criteria.Grading.ToString();
                case "score":
                    // One decimal place, so a score of 2.25 comes out as "2.3" in an
                    // invariant-like culture, and the separator follows the current culture.
                    return ScoringHelper.GetScoringValue(item.Criteria, score).ToString("f1");
            }
            return "";
        }
    }
}
