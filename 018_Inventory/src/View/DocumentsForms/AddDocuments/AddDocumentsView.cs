/*
 * Gathers files through a modal dialog and turns each into a FileData record with one shared set
 * of Shared flag, optional date and project name. GetData opens the file picker as soon as the
 * form appears and blocks until the form closes. It returns the array that Ok built, or null after
 * Cancel or closing the window. The project choice is kept in static fields, so it carries over to
 * later dialogs in the same run, and a typed-in project name is saved in application settings.
 */
using Inventory.Model.Documents;
using Inventory.Properties;

namespace Inventory.View.DocumentsForms.AddDocuments
{
    public partial class AddDocumentsView : Form
    {
        /// <summary>
        /// Fixed project names listed first in the combo box; UpdateProjectSelection treats any
        /// name outside this list as user-typed.
        /// </summary>
        static List<string> projects = new List<string>()
        {
            "Inspektion",
            "Dichtheitsprüfung",
            "Instandhaltung",
            "Reperatur",
            "Sanierung",
            "Erneuerung",
            "Stilllegung"
        };
        /// <summary>
        /// Static, so the project confirmed last is preselected in the next dialog; it stays null
        /// until Ok has been pressed once.
        /// </summary>
        static string lastSelectedProject = null;


        FileData[] data;
        List<string> files;
        public AddDocumentsView()
        {
            InitializeComponent();
            InitializeProjectSelection();
            files = new List<string>();
            listBox.DataSource = files;
            data = null;
            checkBoxDate.CheckedChanged += CheckBox_CheckedChanged;
            checkBoxShared.CheckedChanged += CheckBox_CheckedChanged;
            buttonAddFiles.Click += ButtonAddFiles_Click;
            ToggleState();

        }

        private void InitializeProjectSelection()
        {
            foreach (var p in projects)
                comboBoxProjectName.Items.Add(p);

            if(!String.IsNullOrEmpty(Settings.Default.LastUserTypedDocumentsProject))
                comboBoxProjectName.Items.Add(Settings.Default.LastUserTypedDocumentsProject);


            // Falls back to the first fixed project when nothing was confirmed yet or the
            // remembered name is no longer among the items.
            if (lastSelectedProject != null && comboBoxProjectName.Items.Contains(lastSelectedProject))
                comboBoxProjectName .SelectedItem = lastSelectedProject;
            else
                comboBoxProjectName.SelectedIndex = 0;

        }

        private void UpdateProjectSelection(string selected)
        {
            lastSelectedProject = selected;

            // Only names outside the fixed list are stored, so picking "Sanierung" leaves the
            // saved typed name untouched.
            if(!projects.Contains(selected))
            {
                Settings.Default.LastUserTypedDocumentsProject = selected;
                Settings.Default.Save();
            }
        }

        private void ButtonAddFiles_Click(object? sender, EventArgs e)
        {
            AddFiles();
        }

        private void AddFiles()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = true;
            openFileDialog.Filter = "All files (*.*)|*.*";

            DialogResult result = openFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                foreach (string fileName in openFileDialog.FileNames)
                {
                    if (files.Contains(fileName))
                    {
                        continue;
                    }

                    files.Add(fileName);
                }

                // Rebinding forces the list box to show the new entries, because a plain List
                // raises no change notifications.
                listBox.DataSource = null;
                listBox.DataSource = files;
            }
        }

        internal FileData[] GetData()
        {
            // ShowDialog blocks until Ok, Cancel or the close button; closing by the window button
            // leaves data at the null set in the constructor.
            Shown += (_, __) => AddFiles();
            ShowDialog();
            return data;
        }

        private void CheckBox_CheckedChanged(object? sender, EventArgs e)
        {
            ToggleState();
        }

        private void ToggleState()
        {
            if(checkBoxShared.Checked)
            {
                checkBoxDate.Enabled = false;
                comboBoxProjectName.Enabled = false;
            }
            else
            {
                checkBoxDate.Enabled = true;
                comboBoxProjectName.Enabled= true;
            }

            // Enabled only when Date is ticked and itself enabled, so ticking Shared also greys
            // out the picker.
            dateTimePicker.Enabled = checkBoxDate.Checked && checkBoxDate.Enabled;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Read once before the Select, so every FileData gets the same flag, date and project;
            // with Date unticked the Date property is not assigned.
            bool isShared = checkBoxShared.Checked;
            bool useDate = checkBoxDate.Checked;
            DateTime date = dateTimePicker.Value;
            string selectedProject = comboBoxProjectName.Text;
            data = files.Select(x =>
            {
                FileData result = new FileData();
                result.SetSourceFile(x, null);
                result.SharedFile = isShared;

                if (useDate)
                    result.Date = date;

                result.ProjectName = selectedProject;

                return result;

            }).ToArray();

            UpdateProjectSelection(selectedProject);
            
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            data = null;
            Close();
        }
    }
}
