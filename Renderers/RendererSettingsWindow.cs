using System.Windows;

namespace Renderers
{
    /// <summary>
    /// A renderer's settings window: its controls are bound to the window's own properties, and OK closes it with true.
    /// </summary>
    public class RendererSettingsWindow : Window
    {
        public RendererSettingsWindow()
        {
            // DataContext is set on Loaded, after the caller has filled the properties, so the
            // bindings read the caller's values even though the properties raise no change
            // notification.
            Loaded += (sender, e) => DataContext = this;
        }

        protected void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
