/*
 * Works as the main menu for axis commands: each button records a numeric Operation code, plus any
 * parameter it needs, and closes the form so that the code that showed it can act. Plain commands
 * close at once. Import, export and print first ask for a file and close only if the file dialog
 * returns OK. Rename and set-start check their text box and leave the form open on bad input, and
 * Operation stays 0 if the form is closed any other way.
 */
using System.Windows.Forms;

namespace Klotoida.Axis
{
    public class AxisDialog : Form
    {
        private Button newAxisBtn;
        private Button selectAxisBtn;
        private Button deleteAxisBtn;
        private Button addEntityBtn;
        private Button deleteEntityBtn;
        private Button createClothoideBtn;
        private Button createEggClothoideBtn;
        private Button createArcBtn;
        private Button vendeClothBtn;
        private Button importBtn;
        private Button exportBtn;
        private Button exportArcBtn;
        private Button exportIdmvuBtn;
        private Button printBtn;
        private Button verbundClothBtn;
        private Button renameAxisBtn;
        private Button setStartPointBtn;
        private TextBox renameAxisTB;
        private TextBox setStartingPointTB;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Codes: 1 new axis, 2 select, 3 delete axis, 4 add entity, 5 delete entity, 6 clothoid, 7
        /// egg clothoid, 8 arc, 9 vende, 10 import .040, 11 export .040, 12 Export XML, 13 Export
        /// IDMVU, 14 print to PDF, 15 verbund, 16 rename, 17 starting position.
        /// </summary>
        public int Operation = 0;
        /// <summary>
        /// Set only by the file-picking handlers (codes 10 to 14); otherwise it stays "".
        /// </summary>
        public string filePath = "";
        /// <summary>
        /// Carries the new name for code 16; DoubleParameter carries the parsed start value for
        /// code 17.
        /// </summary>
        public string StringParameter;
        public double DoubleParameter;

        #region Construction

        public AxisDialog()
        {
            InitializeComponent();
        }
        #endregion

        private void newAxisBtn_Click(object sender, System.EventArgs e)
        {
            Operation = 1;
            this.Close();
        }

        private void selectAxisBtn_Click(object sender, System.EventArgs e)
        {
            Operation = 2;
            this.Close();
        }

        private void deleteAxisBtn_Click(object sender, System.EventArgs e)
        {
            Operation = 3;
            this.Close();
        }

        private void addEntityBtn_Click(object sender, System.EventArgs e)
        {
            Operation = 4;
            this.Close();
        }

        private void deleteEntityBtn_Click(object sender, System.EventArgs e)
        {
            Operation = 5;
            this.Close();
        }

        private void createClothoideBtn_Click(object sender, System.EventArgs e)
        {
            Operation = 6;
            this.Close();
        }

        private void createEggClothoideBtn_Click(object sender, System.EventArgs e)
        {
            Operation = 7;
            this.Close();
        }

        private void createArcBtn_Click(object sender, System.EventArgs e)
        {
            Operation = 8;
            this.Close();
        }

        private void vendeClothBtn_Click(object sender, System.EventArgs e)
        {
            Operation = 9;
            this.Close();
        }

        private void importBtn_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Filter = "040 format files (*.040)|*.040";
            openDialog.RestoreDirectory = true;

            // Cancelling the file dialog returns without closing, so the menu stays open and
            // Operation is left unchanged.
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = openDialog.FileName;
                Operation = 10;
                this.Close();
            }
        }

        private void exportBtn_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog savedialog = new SaveFileDialog();
            savedialog.Filter = "040 format files (*.040)|*.040";
            savedialog.RestoreDirectory = true;
            if (savedialog.ShowDialog() == DialogResult.OK)
            {
                filePath = savedialog.FileName;
                Operation = 11;
                this.Close();
            }
        }

        private void exportArcBtn_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "XML format files (*.xml)|*.xml";
            saveDialog.RestoreDirectory = true;
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = saveDialog.FileName;
                Operation = 12;
                this.Close();
            }
        }

        /// <summary>
        /// Wired to the Export IDMVU button; it asks for an .xml file like exportArcBtn_Click but
        /// reports code 13 instead of 12.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "XML format files (*.xml)|*.xml";
            saveDialog.RestoreDirectory = true;
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = saveDialog.FileName;
                Operation = 13;
                this.Close();
            }
        }

        private void printBtn_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            // Asks only for a .pdf target path; the form itself writes nothing.
            dialog.Filter = "Pdf format files (*.pdf)|*.pdf";
            dialog.RestoreDirectory = true;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                filePath = dialog.FileName;
                Operation = 14;
                this.Close();
            }
        }

        private void verbundClothBtn_Click(object sender, System.EventArgs e)
        {
            Operation = 15;
            this.Close();
        }

        private void renameAxisBtn_Click(object sender, System.EventArgs e)
        {
            // Only an empty box is rejected; a name made only of spaces is passed on as typed.
            if (renameAxisTB.Text == "")
                MessageBox.Show("Bitte die Textfelder ausfüllen!");
            else
            {
                Operation = 16;
                StringParameter = renameAxisTB.Text;
                this.Close();
            }
        }

        private void setStartPointBtn_Click(object sender, System.EventArgs e)
        {
            // Commas turn into dots and the invariant culture is used, so "0,5" yields 0.5; an
            // empty box fails TryParse and shows the message.
            if (!double.TryParse(setStartingPointTB.Text.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double d))
                MessageBox.Show("Bitte eine “Zahl” eingeben!");
            else
            {
                Operation = 17;
                DoubleParameter = d;
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.newAxisBtn = new Button();
            this.selectAxisBtn = new Button();
            this.deleteAxisBtn = new Button();
            this.addEntityBtn = new Button();
            this.deleteEntityBtn = new Button();
            this.createClothoideBtn = new Button();
            this.createEggClothoideBtn = new Button();
            this.createArcBtn = new Button();
            this.vendeClothBtn = new Button();
            this.importBtn = new Button();
            this.exportBtn = new Button();
            this.exportArcBtn = new Button();
            this.exportIdmvuBtn = new Button();
            this.printBtn = new Button();
            this.verbundClothBtn = new Button();
            this.renameAxisBtn = new Button();
            this.setStartPointBtn = new Button();
            this.renameAxisTB = new TextBox();
            this.setStartingPointTB = new TextBox();
            this.SuspendLayout();
            // 
            // newAxisBtn
            // 
            this.newAxisBtn.Location = new System.Drawing.Point(85, 53);
            this.newAxisBtn.Name = "newAxisBtn";
            this.newAxisBtn.Size = new System.Drawing.Size(208, 29);
            this.newAxisBtn.TabIndex = 0;
            this.newAxisBtn.Text = "New Axis";
            this.newAxisBtn.UseVisualStyleBackColor = true;
            this.newAxisBtn.Click += new System.EventHandler(this.newAxisBtn_Click);
            // 
            // selectAxisBtn
            // 
            this.selectAxisBtn.Location = new System.Drawing.Point(85, 112);
            this.selectAxisBtn.Name = "selectAxisBtn";
            this.selectAxisBtn.Size = new System.Drawing.Size(208, 29);
            this.selectAxisBtn.TabIndex = 1;
            this.selectAxisBtn.Text = "Select Axis";
            this.selectAxisBtn.UseVisualStyleBackColor = true;
            this.selectAxisBtn.Click += new System.EventHandler(this.selectAxisBtn_Click);
            // 
            // deleteAxisBtn
            // 
            this.deleteAxisBtn.Location = new System.Drawing.Point(85, 176);
            this.deleteAxisBtn.Name = "deleteAxisBtn";
            this.deleteAxisBtn.Size = new System.Drawing.Size(208, 30);
            this.deleteAxisBtn.TabIndex = 2;
            this.deleteAxisBtn.Text = "DeleteAxis";
            this.deleteAxisBtn.UseVisualStyleBackColor = true;
            this.deleteAxisBtn.Click += new System.EventHandler(this.deleteAxisBtn_Click);
            // 
            // addEntityBtn
            // 
            this.addEntityBtn.Location = new System.Drawing.Point(85, 242);
            this.addEntityBtn.Name = "addEntityBtn";
            this.addEntityBtn.Size = new System.Drawing.Size(208, 30);
            this.addEntityBtn.TabIndex = 3;
            this.addEntityBtn.Text = "Add Entity";
            this.addEntityBtn.UseVisualStyleBackColor = true;
            this.addEntityBtn.Click += new System.EventHandler(this.addEntityBtn_Click);
            // 
            // deleteEntityBtn
            // 
            this.deleteEntityBtn.Location = new System.Drawing.Point(85, 306);
            this.deleteEntityBtn.Name = "deleteEntityBtn";
            this.deleteEntityBtn.Size = new System.Drawing.Size(208, 30);
            this.deleteEntityBtn.TabIndex = 4;
            this.deleteEntityBtn.Text = "Delete Entity";
            this.deleteEntityBtn.UseVisualStyleBackColor = true;
            this.deleteEntityBtn.Click += new System.EventHandler(this.deleteEntityBtn_Click);
            // 
            // createClothoideBtn
            // 
            this.createClothoideBtn.Location = new System.Drawing.Point(85, 423);
            this.createClothoideBtn.Name = "createClothoideBtn";
            this.createClothoideBtn.Size = new System.Drawing.Size(208, 30);
            this.createClothoideBtn.TabIndex = 5;
            this.createClothoideBtn.Text = "Create Clothoide";
            this.createClothoideBtn.UseVisualStyleBackColor = true;
            this.createClothoideBtn.Click += new System.EventHandler(this.createClothoideBtn_Click);
            // 
            // createEggClothoideBtn
            // 
            this.createEggClothoideBtn.Location = new System.Drawing.Point(85, 473);
            this.createEggClothoideBtn.Name = "createEggClothoideBtn";
            this.createEggClothoideBtn.Size = new System.Drawing.Size(208, 30);
            this.createEggClothoideBtn.TabIndex = 6;
            this.createEggClothoideBtn.Text = "Create Egg Clothoide";
            this.createEggClothoideBtn.UseVisualStyleBackColor = true;
            this.createEggClothoideBtn.Click += new System.EventHandler(this.createEggClothoideBtn_Click);
            // 
            // createArcBtn
            // 
            this.createArcBtn.Location = new System.Drawing.Point(85, 573);
            this.createArcBtn.Name = "createArcBtn";
            this.createArcBtn.Size = new System.Drawing.Size(208, 30);
            this.createArcBtn.TabIndex = 7;
            this.createArcBtn.Text = "Create Arc";
            this.createArcBtn.UseVisualStyleBackColor = true;
            this.createArcBtn.Click += new System.EventHandler(this.createArcBtn_Click);
            // 
            // vendeClothBtn
            // 
            this.vendeClothBtn.Location = new System.Drawing.Point(85, 521);
            this.vendeClothBtn.Name = "vendeClothBtn";
            this.vendeClothBtn.Size = new System.Drawing.Size(208, 30);
            this.vendeClothBtn.TabIndex = 8;
            this.vendeClothBtn.Text = "Create Vende Clothoide";
            this.vendeClothBtn.UseVisualStyleBackColor = true;
            this.vendeClothBtn.Click += new System.EventHandler(this.vendeClothBtn_Click);
            // 
            // importBtn
            // 
            this.importBtn.Location = new System.Drawing.Point(85, 642);
            this.importBtn.Name = "importBtn";
            this.importBtn.Size = new System.Drawing.Size(208, 30);
            this.importBtn.TabIndex = 9;
            this.importBtn.Text = "Import";
            this.importBtn.UseVisualStyleBackColor = true;
            this.importBtn.Click += new System.EventHandler(this.importBtn_Click);
            // 
            // exportBtn
            // 
            this.exportBtn.Location = new System.Drawing.Point(85, 691);
            this.exportBtn.Name = "exportBtn";
            this.exportBtn.Size = new System.Drawing.Size(208, 30);
            this.exportBtn.TabIndex = 10;
            this.exportBtn.Text = "Export";
            this.exportBtn.UseVisualStyleBackColor = true;
            this.exportBtn.Click += new System.EventHandler(this.exportBtn_Click);
            // 
            // exportArcBtn
            // 
            this.exportArcBtn.Location = new System.Drawing.Point(319, 691);
            this.exportArcBtn.Name = "exportArcBtn";
            this.exportArcBtn.Size = new System.Drawing.Size(208, 30);
            this.exportArcBtn.TabIndex = 11;
            this.exportArcBtn.Text = "Export XML";
            this.exportArcBtn.UseVisualStyleBackColor = true;
            this.exportArcBtn.Click += new System.EventHandler(this.exportArcBtn_Click);
            // 
            // exportIdmvuBtn
            // 
            this.exportIdmvuBtn.Location = new System.Drawing.Point(319, 642);
            this.exportIdmvuBtn.Name = "exportIdmvuBtn";
            this.exportIdmvuBtn.Size = new System.Drawing.Size(208, 30);
            this.exportIdmvuBtn.TabIndex = 12;
            this.exportIdmvuBtn.Text = "Export IDMVU";
            this.exportIdmvuBtn.UseVisualStyleBackColor = true;
            this.exportIdmvuBtn.Click += new System.EventHandler(this.button1_Click);
            // 
            // printBtn
            // 
            this.printBtn.Location = new System.Drawing.Point(319, 573);
            this.printBtn.Name = "printBtn";
            this.printBtn.Size = new System.Drawing.Size(208, 30);
            this.printBtn.TabIndex = 13;
            this.printBtn.Text = "Print";
            this.printBtn.UseVisualStyleBackColor = true;
            this.printBtn.Click += new System.EventHandler(this.printBtn_Click);
            // 
            // verbundClothBtn
            // 
            this.verbundClothBtn.Location = new System.Drawing.Point(319, 521);
            this.verbundClothBtn.Name = "verbundClothBtn";
            this.verbundClothBtn.Size = new System.Drawing.Size(208, 30);
            this.verbundClothBtn.TabIndex = 14;
            this.verbundClothBtn.Text = "Create Verbund Clothoide";
            this.verbundClothBtn.UseVisualStyleBackColor = true;
            this.verbundClothBtn.Click += new System.EventHandler(this.verbundClothBtn_Click);
            // 
            // renameAxisBtn
            // 
            this.renameAxisBtn.Location = new System.Drawing.Point(319, 112);
            this.renameAxisBtn.Name = "renameAxisBtn";
            this.renameAxisBtn.Size = new System.Drawing.Size(208, 30);
            this.renameAxisBtn.TabIndex = 15;
            this.renameAxisBtn.Text = "Rename axis";
            this.renameAxisBtn.UseVisualStyleBackColor = true;
            this.renameAxisBtn.Click += new System.EventHandler(this.renameAxisBtn_Click);
            // 
            // setStartPointBtn
            // 
            this.setStartPointBtn.Location = new System.Drawing.Point(319, 242);
            this.setStartPointBtn.Name = "setStartPointBtn";
            this.setStartPointBtn.Size = new System.Drawing.Size(208, 30);
            this.setStartPointBtn.TabIndex = 16;
            this.setStartPointBtn.Text = "Set starting position";
            this.setStartPointBtn.UseVisualStyleBackColor = true;
            this.setStartPointBtn.Click += new System.EventHandler(this.setStartPointBtn_Click);
            // 
            // renameAxisTB
            // 
            this.renameAxisTB.Location = new System.Drawing.Point(319, 77);
            this.renameAxisTB.Name = "renameAxisTB";
            this.renameAxisTB.Size = new System.Drawing.Size(208, 20);
            this.renameAxisTB.TabIndex = 17;
            // 
            // setStartingPointTB
            // 
            this.setStartingPointTB.Location = new System.Drawing.Point(319, 206);
            this.setStartingPointTB.Name = "setStartingPointTB";
            this.setStartingPointTB.Size = new System.Drawing.Size(208, 20);
            this.setStartingPointTB.TabIndex = 18;
            // 
            // AxisDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(634, 746);
            this.Controls.Add(this.setStartingPointTB);
            this.Controls.Add(this.renameAxisTB);
            this.Controls.Add(this.setStartPointBtn);
            this.Controls.Add(this.renameAxisBtn);
            this.Controls.Add(this.verbundClothBtn);
            this.Controls.Add(this.printBtn);
            this.Controls.Add(this.exportIdmvuBtn);
            this.Controls.Add(this.exportArcBtn);
            this.Controls.Add(this.exportBtn);
            this.Controls.Add(this.importBtn);
            this.Controls.Add(this.vendeClothBtn);
            this.Controls.Add(this.createArcBtn);
            this.Controls.Add(this.createEggClothoideBtn);
            this.Controls.Add(this.createClothoideBtn);
            this.Controls.Add(this.deleteEntityBtn);
            this.Controls.Add(this.addEntityBtn);
            this.Controls.Add(this.deleteAxisBtn);
            this.Controls.Add(this.selectAxisBtn);
            this.Controls.Add(this.newAxisBtn);
            this.Name = "AxisDialog";
            this.Text = "AxisDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
