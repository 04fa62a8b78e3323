namespace Renderers
{
    /// <summary>
    /// The settings of the Excel renderer: output folder, template workbook, sheet name and whether task sheets are made.
    /// </summary>
    public partial class ExcelGraphicsDriverSettings : RendererSettingsWindow
    {
        public ExcelGraphicsDriverSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Plain auto-properties: nothing here checks the folder, template path or sheet name, so
        /// validation must happen where they are used.
        /// </summary>
        public string OutputDirectory { get; set; }

        public string TemplateDocument { get; set; }

        public string SheetName { get; set; }

        public bool CreateTaskSheets { get; set; }
    }
}
