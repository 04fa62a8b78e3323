/*
 * Lists, one row each, the project, TaskID and name of each task that could not be marked, with an
 * OK button that closes the form.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SPAInternal;
using SPAInternal.Objects;

namespace SPA.Tools
{
    /// <summary>
    /// Lists the tasks that could not be marked in MS Project.
    /// </summary>
    public class ErrorMarkingForm : Form
    {
        private Label labelMessage;
        private ListView listViewTasks;
        private Button buttonOK;

        public ErrorMarkingForm(List<ErrorTasks> tasks)
        {
            InitializeComponent();
            foreach (ErrorTasks task in tasks)
            {
                listViewTasks.Items.Add(new ListViewItem(new string[] { task.Project, task.TaskID.ToString(), task.TaskName }));
            }
        }

        /// <summary>
        /// The fill-docked list is added before the label and the button, so it docks last and
        /// takes only the space they leave.
        /// </summary>
        private void InitializeComponent()
        {
            labelMessage = new Label { Dock = DockStyle.Top, Height = 24, Text = "The following tasks could not be marked:" };
            listViewTasks = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            listViewTasks.Columns.Add("Project", 120);
            listViewTasks.Columns.Add("UID", 60);
            listViewTasks.Columns.Add("Name", 260);
            buttonOK = new Button { Dock = DockStyle.Bottom, Text = "OK", DialogResult = DialogResult.OK };

            Text = Globals.ApplicationTitle;
            ClientSize = new Size(484, 281);
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOK;
            Controls.AddRange(new Control[] { listViewTasks, labelMessage, buttonOK });
        }
    }
}
