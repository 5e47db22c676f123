/*
 * WinForms dialog that collects hatch settings (line thickness, spacing, rotation angle, minimum
 * line length, boundary space) and a reference vector for the caller. OK validates and parses all
 * five text boxes, stores the values in public fields and sets isConfirmed before closing; Cancel
 * just closes. The reference vector comes from the combo box: the X axis, the Y axis, or a custom
 * vector picked as two points in the drawing through the Editor. During picking, this form and an
 * optional RoadWidthDialog are hidden.
 */
using Bricscad.EditorInput;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Alvolor.Islands;
using Alvolor.Properties;
using Teigha.Geometry;
namespace Alvolor.Hatches;

public class HatchesDialog : Form
{
    /// <summary>
    /// Results for the caller; they stay 0 until OK parses them, and if a later box fails to parse,
    /// earlier fields may already have been overwritten.
    /// </summary>
    public double LineThickness;
    public double DistanceBetweenLines;
    public double MinimumLineLenght;
    public double BoundarySpace;
    public double Angle;
    /// <summary>
    /// Vector currently selected via the combo box; customReferenceVector holds the last picked
    /// custom vector and is the X axis until a pick succeeds.
    /// </summary>
    public Vector2d ReferenceVector = Vector2d.XAxis;
    public Vector2d customReferenceVector = Vector2d.XAxis;

    private Editor editor;
    /// <summary>
    /// Null when the single-argument constructor is used; otherwise it is hidden and shown together
    /// with this form during point picking.
    /// </summary>
    private RoadWidthDialog roadWidthDialog;
    /// <summary>
    /// Set once a custom pick has been started, so re-selecting Custom reuses the stored vector
    /// instead of prompting again.
    /// </summary>
    private bool isRefVectorInitialize = false;
    /// <summary>
    /// True only after a successful OK; the caller should read the result fields only then.
    /// </summary>
    public bool isConfirmed = false;
    private Label label1;
    private TextBox lineThicknessTB;
    private TextBox distanceBetweenLinesTB;
    private Label label2;
    private TextBox minimumLineLenghtTB;
    private Label label3;
    private TextBox boundarySpaceTB;
    private Label label4;
    private Label label5;
    private ComboBox referenceVectorCB;
    private Button customBtn;
    private Button cancelBtn;
    private Button okBtn;
    private TextBox angleTB;
    private Label label6;
    private GroupBox groupBox1;
    private GroupBox groupBox2;
    private PictureBox pictureBox1;
    private IContainer components = null;

    public HatchesDialog(Editor editor)
    {
        InitializeComponent();

        // InitializeComponent has already wired SelectedIndexChanged, so the handler fires here
        // and sets ReferenceVector to the X axis; editor is assigned afterwards, which index 0
        // does not need.
        referenceVectorCB.SelectedIndex = 0;

        this.editor = editor;
    }

    public HatchesDialog(Editor editor, RoadWidthDialog roadDialog)
    : this(editor)
    {
        roadWidthDialog = roadDialog;
    }

    private void okBtn_Click(object sender, EventArgs e)
    {
        // Any empty box shows the same message and leaves the dialog open with nothing stored.
        if (lineThicknessTB.Text == "")
        {
            MessageBox.Show("Bitte die Textfelder ausfüllen!");
        }
        else if (distanceBetweenLinesTB.Text == "")
        {
            MessageBox.Show("Bitte die Textfelder ausfüllen!");
        }
        else if (minimumLineLenghtTB.Text == "")
        {
            MessageBox.Show("Bitte die Textfelder ausfüllen!");
        }
        else if (boundarySpaceTB.Text == "")
        {
            MessageBox.Show("Bitte die Textfelder ausfüllen!");
        }
        else if (angleTB.Text == "")
        {
            MessageBox.Show("Bitte die Textfelder ausfüllen!");
        }
        else
        {
            double currentValue;

            // Commas become dots and parsing uses the invariant culture, so "1,5" and "1.5" both
            // give 1.5; NumberStyles.Any also allows thousands separators, so "1,000" becomes
            // "1.000" and parses as 1.
            if (!double.TryParse(lineThicknessTB.Text.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out currentValue))
            {
                MessageBox.Show("Bitte eine “Zahl” eingeben!");
                return;
            }
            LineThickness = currentValue;

            if (!double.TryParse(distanceBetweenLinesTB.Text.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out currentValue))
            {
                MessageBox.Show("Bitte eine “Zahl” eingeben!");
                return;
            }
            DistanceBetweenLines = currentValue;

            if (!double.TryParse(minimumLineLenghtTB.Text.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out currentValue))
            {
                MessageBox.Show("Bitte eine “Zahl” eingeben!");
                return;
            }
            MinimumLineLenght = currentValue;

            if (!double.TryParse(boundarySpaceTB.Text.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out currentValue))
            {
                MessageBox.Show("Bitte eine “Zahl” eingeben!");
                return;
            }
            BoundarySpace = currentValue;

            if (!double.TryParse(angleTB.Text.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out currentValue))
            {
                MessageBox.Show("Bitte eine “Zahl” eingeben!");
                return;
            }
            Angle = currentValue;

            // Reached only after all five values have parsed; a failed parse returns early with
            // isConfirmed still false.
            isConfirmed = true;

            Close();
        }
    }

    private void cancelBtn_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void customBtn_Click(object sender, EventArgs e)
    {
        // Prompts first; if the user cancels a pick, customReferenceVector keeps its previous
        // value.
        selectCustomVector();

        // The flag is set before the index changes so the SelectedIndexChanged handler takes the
        // no-prompt branch instead of asking for a second pick. If Custom was already selected the
        // event does not fire, hence the explicit assignment below.
        isRefVectorInitialize = true;
        referenceVectorCB.SelectedIndex = 2;
        ReferenceVector = customReferenceVector;
    }

    private void referenceVectorCB_SelectedIndexChanged(object sender, EventArgs e)
    {
        int selectedIndex = ((ComboBox)sender).SelectedIndex;

        switch (selectedIndex)
        {
            case 0:
                ReferenceVector = Vector2d.XAxis;
                break;
            case 1:
                ReferenceVector = Vector2d.YAxis;
                break;
            case 2:
                // The first selection of Custom triggers picking; later ones reuse the stored
                // vector, even if the earlier pick was cancelled.
                if (isRefVectorInitialize == true)
                {
                    ReferenceVector = customReferenceVector;
                }
                else
                {
                    isRefVectorInitialize = true;

                    selectCustomVector();

                    ReferenceVector = customReferenceVector;
                }
                break;
        }
    }

    /// <summary>
    /// Hides this form and the road width dialog so the user can pick two points in the drawing;
    /// any non-OK prompt result restores both and returns without changing customReferenceVector.
    /// </summary>
    private void selectCustomVector()
    {
        // Verstecke das Abrissbreite-Fenster, wenn es vorher eingeblendet war
        Visible = false;
        if (roadWidthDialog != null)
        {
            roadWidthDialog.Hide();
        }

        Point2d referencePoint1;

        PromptPointOptions pPtOpts = new PromptPointOptions("\nStartpunkt des Referenz Vektors wählen: ");
        PromptPointResult pPtRes;

        pPtRes = editor.GetPoint(pPtOpts);
        if (pPtRes.Status != PromptStatus.OK)
        {
            if (roadWidthDialog != null)
                roadWidthDialog.Visible = true;
            Visible = true;
            return;
        }
        referencePoint1 = pPtRes.Value.ToPoint2d_Em();
        pPtOpts = new PromptPointOptions("\nEndpunkt des Referenz Vektors wählen: ");

        pPtRes = editor.GetPoint(pPtOpts);
        if (pPtRes.Status != PromptStatus.OK)
        {
            if (roadWidthDialog != null)
                roadWidthDialog.Visible = true;
            Visible = true;
            return;
        }
        Point2d referencePoint2 = pPtRes.Value.ToPoint2d_Em();

        // The second picked point is passed as LineInfo's first point and the first picked point
        // as its second.
        customReferenceVector = new LineInfo(referencePoint2.ToPoint3d_Em(), referencePoint1.ToPoint3d_Em()).GetVector2d();

        // Zeige das Abrissbreite-Fenster wieder an, wenn es vorher geöffnet war
        if (roadWidthDialog != null)
        {
            roadWidthDialog.Visible = true;
        }

        Visible = true;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HatchesDialog));
            label1 = new Label();
            lineThicknessTB = new TextBox();
            distanceBetweenLinesTB = new TextBox();
            label2 = new Label();
            minimumLineLenghtTB = new TextBox();
            label3 = new Label();
            boundarySpaceTB = new TextBox();
            label4 = new Label();
            label5 = new Label();
            referenceVectorCB = new ComboBox();
            customBtn = new Button();
            cancelBtn = new Button();
            okBtn = new Button();
            angleTB = new TextBox();
            label6 = new Label();
            groupBox1 = new GroupBox();
            groupBox2 = new GroupBox();
            pictureBox1 = new PictureBox();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(16, 32);
            label1.Name = "label1";
            label1.Size = new Size(111, 13);
            label1.TabIndex = 0;
            label1.Text = "Breite der Markierung:";
            // 
            // lineThicknessTB
            // 
            lineThicknessTB.Location = new Point(128, 29);
            lineThicknessTB.Name = "lineThicknessTB";
            lineThicknessTB.Size = new Size(53, 20);
            lineThicknessTB.TabIndex = 1;
            lineThicknessTB.Text = "0.25";
            // 
            // distanceBetweenLinesTB
            // 
            distanceBetweenLinesTB.Location = new Point(128, 55);
            distanceBetweenLinesTB.Name = "distanceBetweenLinesTB";
            distanceBetweenLinesTB.Size = new Size(53, 20);
            distanceBetweenLinesTB.TabIndex = 3;
            distanceBetweenLinesTB.Text = "1.5";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(16, 58);
            label2.Name = "label2";
            label2.Size = new Size(49, 13);
            label2.TabIndex = 2;
            label2.Text = "Abstand:";
            // 
            // minimumLineLenghtTB
            // 
            minimumLineLenghtTB.Location = new Point(128, 26);
            minimumLineLenghtTB.Name = "minimumLineLenghtTB";
            minimumLineLenghtTB.Size = new Size(53, 20);
            minimumLineLenghtTB.TabIndex = 5;
            minimumLineLenghtTB.Text = "1";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(16, 29);
            label3.Name = "label3";
            label3.Size = new Size(84, 13);
            label3.TabIndex = 4;
            label3.Text = "Minimale Länge:";
            // 
            // boundarySpaceTB
            // 
            boundarySpaceTB.Location = new Point(128, 52);
            boundarySpaceTB.Name = "boundarySpaceTB";
            boundarySpaceTB.Size = new Size(53, 20);
            boundarySpaceTB.TabIndex = 7;
            boundarySpaceTB.Text = "0.05";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(16, 55);
            label4.Name = "label4";
            label4.Size = new Size(76, 13);
            label4.TabIndex = 6;
            label4.Text = "Grenzabstand:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(28, 200);
            label5.Name = "label5";
            label5.Size = new Size(87, 13);
            label5.TabIndex = 8;
            label5.Text = "Referenz Vektor:";
            // 
            // referenceVectorCB
            // 
            referenceVectorCB.DropDownStyle = ComboBoxStyle.DropDownList;
            referenceVectorCB.FormattingEnabled = true;
            referenceVectorCB.Items.AddRange(new object[] { "X-Axis", "Y-Axis", "Custom" });
            referenceVectorCB.Location = new Point(31, 226);
            referenceVectorCB.Name = "referenceVectorCB";
            referenceVectorCB.Size = new Size(100, 21);
            referenceVectorCB.TabIndex = 9;
            referenceVectorCB.SelectedIndexChanged += referenceVectorCB_SelectedIndexChanged;
            // 
            // customBtn
            // 
            customBtn.Location = new Point(277, 258);
            customBtn.Name = "customBtn";
            customBtn.Size = new Size(52, 23);
            customBtn.TabIndex = 10;
            customBtn.Text = "Custom";
            customBtn.UseVisualStyleBackColor = true;
            customBtn.Click += customBtn_Click;
            // 
            // cancelBtn
            // 
            cancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelBtn.Location = new Point(698, 449);
            cancelBtn.Name = "cancelBtn";
            cancelBtn.Size = new Size(75, 23);
            cancelBtn.TabIndex = 11;
            cancelBtn.Text = "Abbruch";
            cancelBtn.UseVisualStyleBackColor = true;
            cancelBtn.Click += cancelBtn_Click;
            // 
            // okBtn
            // 
            okBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okBtn.Location = new Point(617, 449);
            okBtn.Name = "okBtn";
            okBtn.Size = new Size(75, 23);
            okBtn.TabIndex = 12;
            okBtn.Text = "OK";
            okBtn.UseVisualStyleBackColor = true;
            okBtn.Click += okBtn_Click;
            // 
            // angleTB
            // 
            angleTB.Location = new Point(128, 81);
            angleTB.Name = "angleTB";
            angleTB.Size = new Size(53, 20);
            angleTB.TabIndex = 14;
            angleTB.Text = "150";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(16, 84);
            label6.Name = "label6";
            label6.Size = new Size(63, 13);
            label6.TabIndex = 13;
            label6.Text = "Drehwinkel:";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(lineThicknessTB);
            groupBox1.Controls.Add(angleTB);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(distanceBetweenLinesTB);
            groupBox1.Location = new Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(198, 150);
            groupBox1.TabIndex = 15;
            groupBox1.TabStop = false;
            groupBox1.Text = "Solids";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(minimumLineLenghtTB);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(boundarySpaceTB);
            groupBox2.Location = new Point(12, 306);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(198, 101);
            groupBox2.TabIndex = 16;
            groupBox2.TabStop = false;
            groupBox2.Text = "Parameter";
            // 
            // pictureBox1
            // 
            pictureBox1.BackColor = Color.Transparent;
            pictureBox1.BackgroundImage = Resources.form_hatches;
            pictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
            pictureBox1.InitialImage = null;
            pictureBox1.Location = new Point(233, 12);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(549, 395);
            pictureBox1.TabIndex = 17;
            pictureBox1.TabStop = false;
            // 
            // HatchesDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(794, 493);
            Controls.Add(customBtn);
            Controls.Add(pictureBox1);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(okBtn);
            Controls.Add(cancelBtn);
            Controls.Add(referenceVectorCB);
            Controls.Add(label5);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "HatchesDialog";
            Text = "Sperrflächen";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();

    }

}
