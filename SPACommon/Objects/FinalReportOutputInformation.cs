using System.Windows.Controls;

namespace SPACommon.Objects
{
    /// <summary>
    /// This object holds the information that is used to build final report output.
    /// </summary>
    public class FinalReportOutputInformation
    {
        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; set; }
        /// <summary>
        /// Gets or sets the output control.
        /// </summary>
        /// <value>The output control.</value>
        public UserControl OutputControl { get; set; }
        /// <summary>
        /// Gets or sets the report data.
        /// </summary>
        /// <value>The report data.</value>
        public object ReportData { get; set; }
    }
}
