using System;
using System.IO;
using Xunit;

// The tests share the program's running MS Project, Word and Excel, as the program does, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SPA.Tests
{
    /// <summary>
    /// Writes small Microsoft Project XML (MSPDI) files for the tests.
    /// </summary>
    internal static class ProjectFiles
    {
        public static string Write(params string[] tasks)
        {
            return WriteProject("<StatusDate>2024-01-12T17:00:00</StatusDate>", tasks);
        }

        public static string WriteProject(string projectFields, params string[] tasks)
        {
            string file = Path.Combine(Path.GetTempPath(), "Plan" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<Project xmlns=\"http://schemas.microsoft.com/project\">" + projectFields +
                "<ExtendedAttributes><ExtendedAttribute><FieldID>188743731</FieldID><FieldName>Text1</FieldName></ExtendedAttribute>" +
                "<ExtendedAttribute><FieldID>188743752</FieldID><FieldName>Flag1</FieldName></ExtendedAttribute></ExtendedAttributes>" +
                "<Tasks>" + string.Concat(tasks) + "</Tasks></Project>");
            return file;
        }

        /// <summary>
        /// A two-day task starting on 2024-01-08 with the given extra MSPDI elements.
        /// </summary>
        public static string Task(int uid, string name, string fields = "")
        {
            return "<Task><UID>" + uid + "</UID><ID>" + uid + "</ID><Name>" + name + "</Name><OutlineLevel>1</OutlineLevel>" +
                "<Start>2024-01-08T08:00:00</Start><Finish>2024-01-09T17:00:00</Finish><Duration>PT16H0M0S</Duration>" + fields + "</Task>";
        }

        public static string Link(int predecessorUid, int lagTenthsOfMinutes = 0, int type = 1)
        {
            return "<PredecessorLink><PredecessorUID>" + predecessorUid + "</PredecessorUID><Type>" + type + "</Type><LinkLag>" + lagTenthsOfMinutes + "</LinkLag></PredecessorLink>";
        }

        public static string Text1(string value)
        {
            return "<ExtendedAttribute><FieldID>188743731</FieldID><Value>" + value + "</Value></ExtendedAttribute>";
        }
    }
}
