namespace Renderers
{
    /// <summary>
    /// The settings of the PowerPoint renderer: output folder and template presentation.
    /// </summary>
    public partial class PowerPointDriverSettings : RendererSettingsWindow
    {
        public PowerPointDriverSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Plain properties the XAML binds to; they show the values set before the window loads.
        /// </summary>
        public string OutputDirectory { get; set; }

        public string TemplateDocument { get; set; }
    }
}
