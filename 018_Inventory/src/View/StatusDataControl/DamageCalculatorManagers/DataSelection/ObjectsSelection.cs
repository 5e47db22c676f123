/*
 * Shows a dialog that offers three scopes of objects: the selected objects, the current ZUS, or
 * all ZUS. The Kante and Knoten check boxes are combined into flags and reported through
 * UserSelectedObjects on every change. Each Select button raises UserSelected with its scope and
 * closes the dialog with OK. Cancel closes it without raising UserSelected.
 */
using Inventory.Model;

namespace Inventory.View.StatusDataControl.DamageCalculatorManagers.DataSelection
{
    public class ObjectsSelection : Form, IObjectSelection
    {
        public ObjectsSelection()
        {
            InitializeComponent();

            // Subscribed after InitializeComponent, so setting the designer's initial Checked
            // state raises nothing.
            checkBoxKnoten.CheckedChanged += (_, __) => OnUserSelectedObjects();
            checkBoxKante.CheckedChanged += (_, __) => OnUserSelectedObjects();

            OnUserSelectedObjects();
        }

        /// <summary>
        /// The list is cleared and then filled with the given items.
        /// </summary>
        public string[] AllZus
        {
            set
            {
                listBoxZus.Items.Clear();
                listBoxZus.Items.AddRange(value);
            }
        }

        public string CurrentZus
        {
            // The text box is read-only, so the user only sees the current ZUS.
            set => textBoxZus.Text = value;
        }

        public string[] Objects
        {
            set
            {
                listBoxObjects.Items.Clear();
                listBoxObjects.Items.AddRange(value);
            }
        }


        public event Action<ObjectsSelectionController.Selection> UserSelected;
        public event Action<ObjectsSelectionController.SelectionObjects> UserSelectedObjects;

        private void OnUserSelected(ObjectsSelectionController.Selection obj)
        {
            UserSelected?.Invoke(obj);
        }

        private void OnUserSelectedObjects()
        {
            // Both boxes checked gives Kante | Knoten, which is 3, and neither checked gives None.
            var selObjects = ObjectsSelectionController.SelectionObjects.None;
            if (checkBoxKante.Checked)
                selObjects |= ObjectsSelectionController.SelectionObjects.Kante;
            if (checkBoxKnoten.Checked)
                selObjects |= ObjectsSelectionController.SelectionObjects.Knoten;

            UserSelectedObjects?.Invoke(selObjects);
        }

        private void buttonSelected_Click(object sender, EventArgs e)
        {
            // One handler serves all three Select buttons and tells them apart by the sender.
            var button = (Button)sender;
            if (button == buttonSelectedObjects)
                OnUserSelected(ObjectsSelectionController.Selection.SelectedObjects);
            else if (button == buttonSelectedZus)
                OnUserSelected(ObjectsSelectionController.Selection.CurrentZus);
            else if (button == buttonAllZus)
                OnUserSelected(ObjectsSelectionController.Selection.AllZus);

            // The event is raised before the dialog closes, so a listener already has the scope
            // when ShowDialog returns.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // buttonCancel carries DialogResult.Cancel and is also the form's CancelButton, so
            // Escape and this click both return Cancel.
            Close();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both checkboxes start checked, which matches the controller's Kante | Knoten default.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBoxObjects = new ListBox();
            this.listBoxZus = new ListBox();
            this.textBoxZus = new TextBox();
            this.buttonCancel = new Button();
            this.buttonSelectedObjects = new Button();
            this.buttonSelectedZus = new Button();
            this.buttonAllZus = new Button();
            this.groupBox1 = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.groupBox3 = new GroupBox();
            this.checkBoxKante = new CheckBox();
            this.checkBoxKnoten = new CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxObjects
            // 
            this.listBoxObjects.FormattingEnabled = true;
            this.listBoxObjects.Location = new Point(6, 19);
            this.listBoxObjects.Name = "listBoxObjects";
            this.listBoxObjects.ScrollAlwaysVisible = true;
            this.listBoxObjects.Size = new Size(119, 108);
            this.listBoxObjects.TabIndex = 0;
            // 
            // listBoxZus
            // 
            this.listBoxZus.FormattingEnabled = true;
            this.listBoxZus.Location = new Point(18, 19);
            this.listBoxZus.Name = "listBoxZus";
            this.listBoxZus.Size = new Size(78, 108);
            this.listBoxZus.TabIndex = 4;
            // 
            // textBoxZus
            // 
            this.textBoxZus.Location = new Point(12, 19);
            this.textBoxZus.Name = "textBoxZus";
            this.textBoxZus.ReadOnly = true;
            this.textBoxZus.Size = new Size(71, 20);
            this.textBoxZus.TabIndex = 5;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(334, 255);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonSelectedObjects
            // 
            this.buttonSelectedObjects.Location = new Point(30, 154);
            this.buttonSelectedObjects.Name = "buttonSelectedObjects";
            this.buttonSelectedObjects.Size = new Size(75, 40);
            this.buttonSelectedObjects.TabIndex = 7;
            this.buttonSelectedObjects.Text = "Select";
            this.buttonSelectedObjects.UseVisualStyleBackColor = true;
            this.buttonSelectedObjects.Click += new EventHandler(this.buttonSelected_Click);
            // 
            // buttonSelectedZus
            // 
            this.buttonSelectedZus.Location = new Point(12, 154);
            this.buttonSelectedZus.Name = "buttonSelectedZus";
            this.buttonSelectedZus.Size = new Size(75, 40);
            this.buttonSelectedZus.TabIndex = 8;
            this.buttonSelectedZus.Text = "Select";
            this.buttonSelectedZus.UseVisualStyleBackColor = true;
            this.buttonSelectedZus.Click += new EventHandler(this.buttonSelected_Click);
            // 
            // buttonAllZus
            // 
            this.buttonAllZus.Location = new Point(20, 154);
            this.buttonAllZus.Name = "buttonAllZus";
            this.buttonAllZus.Size = new Size(75, 40);
            this.buttonAllZus.TabIndex = 9;
            this.buttonAllZus.Text = "Select";
            this.buttonAllZus.UseVisualStyleBackColor = true;
            this.buttonAllZus.Click += new EventHandler(this.buttonSelected_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listBoxObjects);
            this.groupBox1.Controls.Add(this.buttonSelectedObjects);
            this.groupBox1.Location = new Point(25, 21);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(131, 200);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Selected objects";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBoxKnoten);
            this.groupBox2.Controls.Add(this.checkBoxKante);
            this.groupBox2.Controls.Add(this.buttonSelectedZus);
            this.groupBox2.Controls.Add(this.textBoxZus);
            this.groupBox2.Location = new Point(179, 21);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(97, 200);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Selected ZUS";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.buttonAllZus);
            this.groupBox3.Controls.Add(this.listBoxZus);
            this.groupBox3.Location = new Point(296, 21);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(113, 200);
            this.groupBox3.TabIndex = 12;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "All ZUS";
            // 
            // checkBoxKante
            // 
            this.checkBoxKante.AutoSize = true;
            this.checkBoxKante.Checked = true;
            this.checkBoxKante.CheckState = CheckState.Checked;
            this.checkBoxKante.Location = new Point(12, 62);
            this.checkBoxKante.Name = "checkBoxKante";
            this.checkBoxKante.Size = new Size(54, 17);
            this.checkBoxKante.TabIndex = 9;
            this.checkBoxKante.Text = "Kante";
            this.checkBoxKante.UseVisualStyleBackColor = true;
            // 
            // checkBoxKnoten
            // 
            this.checkBoxKnoten.AutoSize = true;
            this.checkBoxKnoten.Checked = true;
            this.checkBoxKnoten.CheckState = CheckState.Checked;
            this.checkBoxKnoten.Location = new Point(12, 85);
            this.checkBoxKnoten.Name = "checkBoxKnoten";
            this.checkBoxKnoten.Size = new Size(60, 17);
            this.checkBoxKnoten.TabIndex = 10;
            this.checkBoxKnoten.Text = "Knoten";
            this.checkBoxKnoten.UseVisualStyleBackColor = true;
            // 
            // ObjectsSelection
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(430, 288);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ObjectsSelection";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ObjectsSelection";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ListBox listBoxObjects;
        private ListBox listBoxZus;
        private TextBox textBoxZus;
        private Button buttonCancel;
        private Button buttonSelectedObjects;
        private Button buttonSelectedZus;
        private Button buttonAllZus;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private CheckBox checkBoxKnoten;
        private CheckBox checkBoxKante;
    }
}
