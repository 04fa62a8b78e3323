using System;
using System.Collections.Generic;
using System.Linq;

namespace Renderers
{
    /// <summary>
    /// The settings of the HTML renderer: output folder, template page and the files (images) copied beside the page.
    /// </summary>
    public partial class HTMLDriverSettings : RendererSettingsWindow
    {
        public HTMLDriverSettings()
        {
            InitializeComponent();
        }

        public string OutputDirectory { get; set; }

        public string TemplateDocument { get; set; }

        /// <summary>
        /// Backed by AdditionalFilesText with one path per line. Blank lines are dropped on read,
        /// so an empty text gives an empty list rather than null.
        /// </summary>
        public List<string> AdditionalFiles
        {
            get { return AdditionalFilesText.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList(); }
            set { AdditionalFilesText = string.Join(Environment.NewLine, value); }
        }

        public string AdditionalFilesText { get; set; } = "";
    }
}
