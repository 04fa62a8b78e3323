using System.Drawing;
using System.Windows.Forms;

namespace Renderers
{
    /// <summary>
    /// The settings of the Word renderer: output folder, template document and whether task tables are made.
    /// </summary>
    public class WordDriverSettings : Form
    {
        private TextBox textBoxOutputDirectory;
        private TextBox textBoxTemplateDocument;
        private CheckBox checkBoxCreateTaskSheets;

        /// <summary>
        /// The controls are built in code and share the left column at x=120. OK and Cancel carry a
        /// DialogResult, so ShowDialog closes with that result without any click handlers.
        /// </summary>
        public WordDriverSettings()
        {
            textBoxOutputDirectory = new TextBox { Location = new Point(120, 12), Size = new Size(300, 20) };
            textBoxTemplateDocument = new TextBox { Location = new Point(120, 42), Size = new Size(300, 20) };
            checkBoxCreateTaskSheets = new CheckBox { Location = new Point(120, 72), AutoSize = true, Text = "Create task tables" };
            Button buttonOK = new Button { Location = new Point(264, 102), Text = "OK", DialogResult = DialogResult.OK };
            Button buttonCancel = new Button { Location = new Point(345, 102), Text = "Cancel", DialogResult = DialogResult.Cancel };

            Text = "Microsoft Word Settings";
            ClientSize = new Size(432, 137);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // Enter and Esc act as OK and Cancel.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[]
            {
                new Label { Location = new Point(12, 15), AutoSize = true, Text = "Output folder:" }, textBoxOutputDirectory,
                new Label { Location = new Point(12, 45), AutoSize = true, Text = "Template:" }, textBoxTemplateDocument,
                checkBoxCreateTaskSheets, buttonOK, buttonCancel
            });
        }

        /// <summary>
        /// These properties read and write the controls directly and do not check that the folder
        /// or template exists.
        /// </summary>
        public string OutputDirectory
        {
            get { return textBoxOutputDirectory.Text; }
            set { textBoxOutputDirectory.Text = value; }
        }

        public string TemplateDocument
        {
            get { return textBoxTemplateDocument.Text; }
            set { textBoxTemplateDocument.Text = value; }
        }

        public bool CreateTaskSheets
        {
            get { return checkBoxCreateTaskSheets.Checked; }
            set { checkBoxCreateTaskSheets.Checked = value; }
        }
    }
}
