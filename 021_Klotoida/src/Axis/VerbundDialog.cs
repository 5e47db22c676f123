/*
 * A Windows Forms dialog edits a compound clothoid between two lines, showing A1, L1, A2, L2 and R
 * from a VerbundClothoidCalculation. Typing into a box only sets that box's change flag. When
 * focus enters a box, or OK is pressed, the flagged value is parsed, the dependent value is
 * derived from A² = L·R with the other values held, and the result is pushed into Verbund and
 * written back to the boxes. The flags are then cleared. SelectedOption reads 1 after OK and 0
 * after Abruch.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Klotoida.Axis;

public class VerbundDialog : Form
{
	public VerbundClothoidCalculation Verbund;

	public int SelectedOption = 0;

	/// <summary>
	/// Set by the TextChanged handlers and cleared by ChangeReset; they record which single value
	/// the next recalculation should take from its box.
	/// </summary>
	private bool a1IsChanged;

	private bool l1IsChanged;

	private bool a2IsChanged;

	private bool l2IsChanged;

	private bool rIsChanged;

	private System.ComponentModel.IContainer components = null;

	private Label label1;

	private TextBox a1TB;

	private TextBox l1TB;

	private Label label2;

	private TextBox rTB;

	private Label label3;

	private Button okBtn;

	private Button cancelBtn;

	private TextBox l2TB;

	private Label label4;

	private TextBox a2TB;

	private Label label5;

	private PictureBox pictureBox5;

	public VerbundDialog(Utility.LineInfo line1, Utility.LineInfo line2)
	{
		InitializeComponent();
		Verbund = new VerbundClothoidCalculation(line1, line2);
		Verbund.StartingValues();
		a1TB.Text = Verbund.A1.ToString("0.0000");
		l1TB.Text = Verbund.L1.ToString("0.0000");
		a2TB.Text = Verbund.A2.ToString("0.0000");
		l2TB.Text = Verbund.L2.ToString("0.0000");
		rTB.Text = Verbund.R.ToString("0.0000");
		// Filling the boxes above fires TextChanged and sets every flag, so clearing them here
		// keeps the starting values from counting as edits.
		a1IsChanged = false;
		l1IsChanged = false;
		a2IsChanged = false;
		l2IsChanged = false;
		rIsChanged = false;
	}

	private void cancelBtn_Click(object sender, EventArgs e)
	{
		Close();
		SelectedOption = 0;
	}

	private void okBtn_Click(object sender, EventArgs e)
	{
		// Commits a pending edit as if focus entered the L1 box, so a value typed last still
		// reaches Verbund before the dialog closes.
		l1TB_Enter(sender, e);
		Close();
		SelectedOption = 1;
	}

	private void a1TB_TextChanged(object sender, EventArgs e)
	{
		a1IsChanged = true;
	}

	private void l1TB_TextChanged(object sender, EventArgs e)
	{
		l1IsChanged = true;
	}

	private void a2TB_TextChanged(object sender, EventArgs e)
	{
		a2IsChanged = true;
	}

	private void l2TB_TextChanged(object sender, EventArgs e)
	{
		l2IsChanged = true;
	}

	private void rTB_TextChanged(object sender, EventArgs e)
	{
		rIsChanged = true;
	}

	private void ChangeReset()
	{
		a1IsChanged = false;
		l1IsChanged = false;
		rIsChanged = false;
		a2IsChanged = false;
		l2IsChanged = false;
	}

	/// <summary>
	/// Only the first flagged value is read, in the order A1, L1, R, A2, L2. A2 and L2 land in the
	/// a1 and l1 slots. Text that fails to parse leaves the passed-in value untouched.
	/// </summary>
	private void SetChangedParam(ref double a1, ref double l1, ref double r)
	{
		if (a1IsChanged)
		{
			if (double.TryParse(a1TB.Text, out double value)) a1 = value;
		}
		else if (l1IsChanged)
		{
			if (double.TryParse(l1TB.Text, out double value)) l1 = value;
		}
		else if (rIsChanged)
		{
			if (double.TryParse(rTB.Text, out double value)) r = value;
		}
		else if (a2IsChanged)
		{
			if (double.TryParse(a2TB.Text, out double value)) a1 = value;
		}
		else if (l2IsChanged)
		{
			if (double.TryParse(l2TB.Text, out double value)) l1 = value;
		}
	}

	/// <summary>
	/// Applies one A and one L to both sides, making the curve symmetric, before recalculating.
	/// </summary>
	private void Calculate(double a1, double l1, double r)
	{
		Verbund.A1 = a1;
		Verbund.A2 = a1;
		Verbund.L1 = l1;
		Verbund.L2 = l1;
		Verbund.R = r;
		Verbund.RecalculateByParameters();
	}

	/// <summary>
	/// After an R edit, A is kept and L is derived as A²/R, for example A = 100 and R = 200 give L
	/// = 50. Both L boxes are updated.
	/// </summary>
	private void l1TB_Enter(object sender, EventArgs e)
	{
		if (rIsChanged)
		{
			double A = Verbund.A1;
			double L = 0.0;
			double R = Verbund.R;
			SetChangedParam(ref A, ref L, ref R);
			L = A * A / R;
			Calculate(A, L, R);
			l1TB.Text = L.ToString("0.0000");
			l2TB.Text = L.ToString("0.0000");
			ChangeReset();
		}
		else
		{
			lAndACalc();
		}
	}

	/// <summary>
	/// After an R edit, L1 is kept and A is derived as √(L·R), for example L = 50 and R = 200 give
	/// A = 100. Both A boxes are updated.
	/// </summary>
	private void a1TB_Enter(object sender, EventArgs e)
	{
		if (rIsChanged)
		{
			double A = 0.0;
			double L = Verbund.L1;
			double R = Verbund.R;
			SetChangedParam(ref A, ref L, ref R);
			A = Math.Sqrt(L * R);
			Calculate(A, L, R);
			a1TB.Text = A.ToString("0.0000");
			a2TB.Text = A.ToString("0.0000");
			ChangeReset();
		}
		else
		{
			lAndACalc();
		}
	}

	private void rTB_Enter(object sender, EventArgs e)
	{
		// Entering the R box never derives R; it only commits a pending A or L edit.
		lAndACalc();
	}

	/// <summary>
	/// Same as the A1 case, but starting from L2.
	/// </summary>
	private void a2TB_Enter(object sender, EventArgs e)
	{
		if (rIsChanged)
		{
			double A = 0.0;
			double L = Verbund.L2;
			double R = Verbund.R;
			SetChangedParam(ref A, ref L, ref R);
			A = Math.Sqrt(L * R);
			Calculate(A, L, R);
			a1TB.Text = A.ToString("0.0000");
			a2TB.Text = A.ToString("0.0000");
			ChangeReset();
		}
		else
		{
			lAndACalc();
		}
	}

	private void l2TB_Enter(object sender, EventArgs e)
	{
		if (rIsChanged)
		{
			double A = Verbund.A2;
			double L = 0.0;
			double R = Verbund.R;
			SetChangedParam(ref A, ref L, ref R);
			L = A * A / R;
			Calculate(A, L, R);
			l1TB.Text = L.ToString("0.0000");
			l2TB.Text = L.ToString("0.0000");
			ChangeReset();
		}
		else
		{
			lAndACalc();
		}
	}

	/// <summary>
	/// Handles an edit on one side with R held fixed. A changed A gives L = A²/R, and a changed L
	/// gives A = √(L·R). Only that side's other box is refreshed, so the two sides may now differ.
	/// With no A or L flag set, nothing happens.
	/// </summary>
	private void lAndACalc()
	{
		if (a1IsChanged)
		{
			double A2 = Verbund.A1;
			double L2 = 0.0;
			double R2 = Verbund.R;
			SetChangedParam(ref A2, ref L2, ref R2);
			L2 = A2 * A2 / R2;
			Verbund.A1 = A2;
			Verbund.L1 = L2;
			Verbund.RecalculateByParameters();
			l1TB.Text = L2.ToString("0.0000");
			ChangeReset();
		}
		else if (l1IsChanged)
		{
			double A3 = 0.0;
			double L3 = Verbund.L1;
			double R3 = Verbund.R;
			SetChangedParam(ref A3, ref L3, ref R3);
			A3 = Math.Sqrt(L3 * R3);
			Verbund.A1 = A3;
			Verbund.L1 = L3;
			Verbund.RecalculateByParameters();
			a1TB.Text = A3.ToString("0.0000");
			ChangeReset();
		}
		else if (a2IsChanged)
		{
			double A4 = Verbund.A2;
			double L4 = 0.0;
			double R4 = Verbund.R;
			SetChangedParam(ref A4, ref L4, ref R4);
			L4 = A4 * A4 / R4;
			Verbund.A2 = A4;
			Verbund.L2 = L4;
			Verbund.RecalculateByParameters();
			l2TB.Text = L4.ToString("0.0000");
			ChangeReset();
		}
		else if (l2IsChanged)
		{
			double A5 = 0.0;
			double L5 = Verbund.L2;
			double R5 = Verbund.R;
			SetChangedParam(ref A5, ref L5, ref R5);
			A5 = Math.Sqrt(L5 * R5);
			Verbund.A2 = A5;
			Verbund.L2 = L5;
			Verbund.RecalculateByParameters();
			a2TB.Text = A5.ToString("0.0000");
			ChangeReset();
		}
	}

	/// <summary>
	/// FormClosing runs on every way of closing, so the object at Verbund.polylineId is erased
	/// after OK and after Abruch alike.
	/// </summary>
	private void VerbundDialog_FormClosing(object sender, FormClosingEventArgs e)
	{
		Utility.Helper.EraseObject(Verbund.polylineId);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Klotoida.Axis.VerbundDialog));
		label1 = new System.Windows.Forms.Label();
		a1TB = new System.Windows.Forms.TextBox();
		l1TB = new System.Windows.Forms.TextBox();
		label2 = new System.Windows.Forms.Label();
		rTB = new System.Windows.Forms.TextBox();
		label3 = new System.Windows.Forms.Label();
		okBtn = new System.Windows.Forms.Button();
		cancelBtn = new System.Windows.Forms.Button();
		l2TB = new System.Windows.Forms.TextBox();
		label4 = new System.Windows.Forms.Label();
		a2TB = new System.Windows.Forms.TextBox();
		label5 = new System.Windows.Forms.Label();
		pictureBox5 = new System.Windows.Forms.PictureBox();
		((System.ComponentModel.ISupportInitialize)pictureBox5).BeginInit();
		SuspendLayout();
		label1.AutoSize = true;
		label1.Location = new System.Drawing.Point(13, 31);
		label1.Name = "label1";
		label1.Size = new System.Drawing.Size(29, 13);
		label1.TabIndex = 1;
		label1.Text = "A1 =";
		a1TB.Location = new System.Drawing.Point(50, 28);
		a1TB.Name = "a1TB";
		a1TB.Size = new System.Drawing.Size(85, 20);
		a1TB.TabIndex = 2;
		a1TB.TextChanged += new System.EventHandler(a1TB_TextChanged);
		a1TB.Enter += new System.EventHandler(a1TB_Enter);
		l1TB.Location = new System.Drawing.Point(202, 28);
		l1TB.Name = "l1TB";
		l1TB.Size = new System.Drawing.Size(80, 20);
		l1TB.TabIndex = 4;
		l1TB.TextChanged += new System.EventHandler(l1TB_TextChanged);
		l1TB.Enter += new System.EventHandler(l1TB_Enter);
		label2.AutoSize = true;
		label2.Location = new System.Drawing.Point(167, 31);
		label2.Name = "label2";
		label2.Size = new System.Drawing.Size(28, 13);
		label2.TabIndex = 3;
		label2.Text = "L1 =";
		rTB.Location = new System.Drawing.Point(50, 63);
		rTB.Name = "rTB";
		rTB.Size = new System.Drawing.Size(85, 20);
		rTB.TabIndex = 6;
		rTB.TextChanged += new System.EventHandler(rTB_TextChanged);
		rTB.Enter += new System.EventHandler(rTB_Enter);
		label3.AutoSize = true;
		label3.Location = new System.Drawing.Point(13, 66);
		label3.Name = "label3";
		label3.Size = new System.Drawing.Size(24, 13);
		label3.TabIndex = 5;
		label3.Text = "R =";
		okBtn.Location = new System.Drawing.Point(343, 184);
		okBtn.Name = "okBtn";
		okBtn.Size = new System.Drawing.Size(75, 23);
		okBtn.TabIndex = 11;
		okBtn.Text = "OK";
		okBtn.UseVisualStyleBackColor = true;
		okBtn.Click += new System.EventHandler(okBtn_Click);
		cancelBtn.Location = new System.Drawing.Point(442, 184);
		cancelBtn.Name = "cancelBtn";
		cancelBtn.Size = new System.Drawing.Size(75, 23);
		cancelBtn.TabIndex = 12;
		cancelBtn.Text = "Abruch";
		cancelBtn.UseVisualStyleBackColor = true;
		cancelBtn.Click += new System.EventHandler(cancelBtn_Click);
		l2TB.Location = new System.Drawing.Point(202, 99);
		l2TB.Name = "l2TB";
		l2TB.Size = new System.Drawing.Size(80, 20);
		l2TB.TabIndex = 16;
		l2TB.TextChanged += new System.EventHandler(l2TB_TextChanged);
		l2TB.Enter += new System.EventHandler(l2TB_Enter);
		label4.AutoSize = true;
		label4.Location = new System.Drawing.Point(167, 102);
		label4.Name = "label4";
		label4.Size = new System.Drawing.Size(28, 13);
		label4.TabIndex = 15;
		label4.Text = "L2 =";
		a2TB.Location = new System.Drawing.Point(50, 99);
		a2TB.Name = "a2TB";
		a2TB.Size = new System.Drawing.Size(85, 20);
		a2TB.TabIndex = 14;
		a2TB.TextChanged += new System.EventHandler(a2TB_TextChanged);
		a2TB.Enter += new System.EventHandler(a2TB_Enter);
		label5.AutoSize = true;
		label5.Location = new System.Drawing.Point(13, 102);
		label5.Name = "label5";
		label5.Size = new System.Drawing.Size(29, 13);
		label5.TabIndex = 13;
		label5.Text = "A2 =";
		pictureBox5.BackColor = System.Drawing.SystemColors.Control;
		pictureBox5.BackgroundImage = (System.Drawing.Image)resources.GetObject("pictureBox5.BackgroundImage");
		pictureBox5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
		pictureBox5.Location = new System.Drawing.Point(342, 23);
		pictureBox5.Name = "pictureBox5";
		pictureBox5.Size = new System.Drawing.Size(175, 109);
		pictureBox5.TabIndex = 20;
		pictureBox5.TabStop = false;
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(547, 224);
		base.Controls.Add(pictureBox5);
		base.Controls.Add(l2TB);
		base.Controls.Add(label4);
		base.Controls.Add(a2TB);
		base.Controls.Add(label5);
		base.Controls.Add(cancelBtn);
		base.Controls.Add(okBtn);
		base.Controls.Add(rTB);
		base.Controls.Add(label3);
		base.Controls.Add(l1TB);
		base.Controls.Add(label2);
		base.Controls.Add(a1TB);
		base.Controls.Add(label1);
		base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
		base.Name = "VerbundDialog";
		Text = "Verbundkurve";
		base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(VerbundDialog_FormClosing);
		((System.ComponentModel.ISupportInitialize)pictureBox5).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
