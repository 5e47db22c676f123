/*
 * Modal dialog that edits a borderline area type: its name and four borderline numbers (upper,
 * lower, left, right), chosen from the axis data's list. Execute keeps the axis-data interface,
 * the current type name and the options, fills the controls through DisplayData, then shows the
 * form. On Ok, btnOk_Click creates the type when the name passed in was empty, or renames it when
 * the name changed. It then writes the four numbers, with "--" stored as an empty string, checks
 * the cross sections for that type and makes AreaType return the new name. Cancel closes the form
 * through CancelButton without writing anything.
 */
#region Imports Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Interop.C123YardXRXLib;
using Microsoft.VisualBasic.CompilerServices;

using Microsoft.VisualBasic;
#endregion

namespace OBDEREL
{
	public partial class dlgREB21013AreaType : Form
	{
    public dlgREB21013AreaType()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Entry offered in each combo for no borderline; DisplayData shows it for an empty number, and
    /// Border turns it back into an empty string.
    /// </summary>
    private const string C123_NO_BORDER = "--";

    private System.ComponentModel.IContainer components;

    private I123AxisData _itfAxData;
    /// <summary>
    /// An empty string means a new type is being created.
    /// </summary>
    private string _strAreaType;

    /// <summary>
    /// Supplies the application object used for help.
    /// </summary>
    private C123SECTOPT _Opt;

#region Dispose
    // Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
        if ((components != null))
          components.Dispose();
      }

      base.Dispose(disposing);
    }
#endregion

#region Form Controls

#region Controls, Controll Arrays
    private TextBox _txtDescription;
    internal virtual TextBox txtDescription
    {
      get { return _txtDescription; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _txtDescription = value; }
    }

    private Label _lblDescription;
    internal virtual Label lblDescription
    {
      get { return _lblDescription; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _lblDescription = value; }
    }

    private Label _lblUpperBorder;
    internal virtual Label lblUpperBorder
    {
      get { return _lblUpperBorder; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _lblUpperBorder = value; }
    }

    private C123ComboBox _cmbUpperBorder;
    internal virtual C123ComboBox cmbUpperBorder
    {
      get { return _cmbUpperBorder; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _cmbUpperBorder = value; }
    }

    private Label _lblLowerBorder;
    internal virtual Label lblLowerBorder
    {
      get { return _lblLowerBorder; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _lblLowerBorder = value; }
    }

    private C123ComboBox _cmbLowerBorder;
    internal virtual C123ComboBox cmbLowerBorder
    {
      get { return _cmbLowerBorder; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _cmbLowerBorder = value; }
    }

    private Label _lblLeftBorder;
    internal virtual Label lblLeftBorder
    {
      get { return _lblLeftBorder; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _lblLeftBorder = value; }
    }

    private C123ComboBox _cmbLeftBorder;
    internal virtual C123ComboBox cmbLeftBorder
    {
      get { return _cmbLeftBorder; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _cmbLeftBorder = value; }
    }

    private Label _lblRightBorder;
    internal virtual Label lblRightBorder
    {
      get { return _lblRightBorder; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _lblRightBorder = value; }
    }

    private C123ComboBox _cmbRightBorder;
    internal virtual C123ComboBox cmbRightBorder
    {
      get { return _cmbRightBorder; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _cmbRightBorder = value; }
    }

    private Label _Label1;
    internal virtual Label Label1
    {
      get { return _Label1; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _Label1 = value; }
    }

    private Button _btnOk;

    /// <summary>
    /// The setter moves the Click handler from the old button to the new one. Removal works with a
    /// fresh delegate because delegates with the same target and method compare equal.
    /// </summary>
    internal virtual Button btnOk
    {
      get { return _btnOk; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        EventHandler handler = new EventHandler(btnOk_Click);
        if (_btnOk != null)
        {
        _btnOk.Click -= handler;
        }
        _btnOk = value;
        if (_btnOk != null)
        {
        _btnOk.Click += handler;
        }
      }
    }
    private Button _btnHelp;

    /// <summary>
    /// Same handler swap as btnOk, for the help button.
    /// </summary>
    internal virtual Button btnHelp
    {
      get { return _btnHelp; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        EventHandler handler = new EventHandler(btnHelp_Click);
        if (_btnHelp != null)
        {
        _btnHelp.Click -= handler;
        }
        _btnHelp = value;
        if (_btnHelp != null)
        {
        _btnHelp.Click += handler;
        }
      }
    }
    private Button _btnCancel;
    /// <summary>
    /// Needs no handler: its DialogResult of Cancel closes the form.
    /// </summary>
    internal virtual Button btnCancel
    {
      get { return _btnCancel; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _btnCancel = value; }
    }
    private ToolTip _ttip;
    internal virtual ToolTip ttip
    {
      get { return _ttip; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set { _ttip = value; }
    }
#endregion

#region Label
		/// <summary>
		/// The "2D"/"3D" combo items set here are replaced by DisplayData before the form is shown.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgREB21013AreaType));
			this.lblUpperBorder = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.cmbUpperBorder = new OBDEREL.C123ComboBox();
			this.lblLowerBorder = new System.Windows.Forms.Label();
			this.cmbLowerBorder = new OBDEREL.C123ComboBox();
			this.lblLeftBorder = new System.Windows.Forms.Label();
			this.cmbLeftBorder = new OBDEREL.C123ComboBox();
			this.lblRightBorder = new System.Windows.Forms.Label();
			this.cmbRightBorder = new OBDEREL.C123ComboBox();
			this.Label1 = new System.Windows.Forms.Label();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.ttip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			//
			//lblUpperBorder
			//
			this.lblUpperBorder.BackColor = System.Drawing.SystemColors.Window;
			this.lblUpperBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblUpperBorder.Location = new System.Drawing.Point(7, 51);
			this.lblUpperBorder.Name = "lblUpperBorder";
			this.lblUpperBorder.Size = new System.Drawing.Size(100, 21);
			this.lblUpperBorder.TabIndex = 7;
			this.lblUpperBorder.Text = "Oben";
			this.lblUpperBorder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//txtDescription
			//
			this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDescription.Location = new System.Drawing.Point(106, 10);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(101, 20);
			this.txtDescription.TabIndex = 6;
			this.txtDescription.Text = "txtDescription";
			//
			//lblDescription
			//
			this.lblDescription.BackColor = System.Drawing.SystemColors.Window;
			this.lblDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblDescription.Location = new System.Drawing.Point(7, 10);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(100, 20);
			this.lblDescription.TabIndex = 5;
			this.lblDescription.Text = "Bezeichnung";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//cmbUpperBorder
			//
			this.cmbUpperBorder.DropDownWidth = 101;
			this.cmbUpperBorder.Items.AddRange(new object[] { "2D", "3D" });
			this.cmbUpperBorder.Location = new System.Drawing.Point(106, 51);
			this.cmbUpperBorder.MaxDropDownItems = 12;
			this.cmbUpperBorder.Name = "cmbUpperBorder";
			this.cmbUpperBorder.Size = new System.Drawing.Size(101, 21);
			this.cmbUpperBorder.TabIndex = 8;
			//
			//lblLowerBorder
			//
			this.lblLowerBorder.BackColor = System.Drawing.SystemColors.Window;
			this.lblLowerBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblLowerBorder.Location = new System.Drawing.Point(7, 71);
			this.lblLowerBorder.Name = "lblLowerBorder";
			this.lblLowerBorder.Size = new System.Drawing.Size(100, 21);
			this.lblLowerBorder.TabIndex = 9;
			this.lblLowerBorder.Text = "Unten";
			this.lblLowerBorder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//cmbLowerBorder
			//
			this.cmbLowerBorder.DropDownWidth = 101;
			this.cmbLowerBorder.Items.AddRange(new object[] { "2D", "3D" });
			this.cmbLowerBorder.Location = new System.Drawing.Point(106, 71);
			this.cmbLowerBorder.MaxDropDownItems = 12;
			this.cmbLowerBorder.Name = "cmbLowerBorder";
			this.cmbLowerBorder.Size = new System.Drawing.Size(101, 21);
			this.cmbLowerBorder.TabIndex = 10;
			//
			//lblLeftBorder
			//
			this.lblLeftBorder.BackColor = System.Drawing.SystemColors.Window;
			this.lblLeftBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblLeftBorder.Location = new System.Drawing.Point(7, 91);
			this.lblLeftBorder.Name = "lblLeftBorder";
			this.lblLeftBorder.Size = new System.Drawing.Size(100, 21);
			this.lblLeftBorder.TabIndex = 11;
			this.lblLeftBorder.Text = "Links";
			this.lblLeftBorder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//cmbLeftBorder
			//
			this.cmbLeftBorder.DropDownWidth = 101;
			this.cmbLeftBorder.Items.AddRange(new object[] { "2D", "3D" });
			this.cmbLeftBorder.Location = new System.Drawing.Point(106, 91);
			this.cmbLeftBorder.MaxDropDownItems = 12;
			this.cmbLeftBorder.Name = "cmbLeftBorder";
			this.cmbLeftBorder.Size = new System.Drawing.Size(101, 21);
			this.cmbLeftBorder.TabIndex = 12;
			//
			//lblRightBorder
			//
			this.lblRightBorder.BackColor = System.Drawing.SystemColors.Window;
			this.lblRightBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblRightBorder.Location = new System.Drawing.Point(7, 111);
			this.lblRightBorder.Name = "lblRightBorder";
			this.lblRightBorder.Size = new System.Drawing.Size(100, 21);
			this.lblRightBorder.TabIndex = 13;
			this.lblRightBorder.Text = "Rechts";
			this.lblRightBorder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//cmbRightBorder
			//
			this.cmbRightBorder.DropDownWidth = 101;
			this.cmbRightBorder.Items.AddRange(new object[] { "2D", "3D" });
			this.cmbRightBorder.Location = new System.Drawing.Point(106, 111);
			this.cmbRightBorder.MaxDropDownItems = 12;
			this.cmbRightBorder.Name = "cmbRightBorder";
			this.cmbRightBorder.Size = new System.Drawing.Size(101, 21);
			this.cmbRightBorder.TabIndex = 14;
			//
			//Label1
			//
			this.Label1.Location = new System.Drawing.Point(6, 34);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(100, 17);
			this.Label1.TabIndex = 15;
			this.Label1.Text = "Begrenzungslinien";
			this.Label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			//
			//btnHelp
			//
			this.btnHelp.Location = new System.Drawing.Point(226, 74);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.TabIndex = 22;
			this.btnHelp.Text = "Hilfe";
			//
			//btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(226, 42);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 21;
			this.btnCancel.Text = "Abbrechen";
			//
			//btnOk
			//
			this.btnOk.Location = new System.Drawing.Point(226, 10);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 20;
			this.btnOk.Text = "Ok";
			//
			//dlgREB21013AreaType
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(307, 141);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.lblRightBorder);
			this.Controls.Add(this.cmbRightBorder);
			this.Controls.Add(this.lblLeftBorder);
			this.Controls.Add(this.cmbLeftBorder);
			this.Controls.Add(this.lblLowerBorder);
			this.Controls.Add(this.cmbLowerBorder);
			this.Controls.Add(this.lblUpperBorder);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.cmbUpperBorder);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgREB21013AreaType";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "dlgREB21013AreaType";
			this.ResumeLayout(false);
		}
#endregion
#endregion

    /// <summary>
    /// Holds the name passed to Execute until Ok succeeds, and the new name after that.
    /// </summary>
    public string AreaType
    {
      get { return _strAreaType; }
    }

    /// <summary>
    /// The ref arguments are only read. strAreaType must not be null, because DisplayData reads its
    /// Length; the caller reads the result from AreaType.
    /// </summary>
    public DialogResult Execute(ref I123AxisData itfAxData, ref string strAreaType, ref C123SECTOPT opt)
    {
      _itfAxData = itfAxData;

      _strAreaType = strAreaType;

      _Opt = opt;
      // here the data are set to the controls
      DisplayData();

      // Returns OK only when btnOk_Click has stored the data.
      return base.ShowDialog();
    }

  #region buttonhandling and other events

    private void btnHelp_Click(object sender, EventArgs e)
    {
      // Help is opened through the application object taken from the options passed to Execute.
      _Opt.IApp.CallHelp(110);
    }
  #endregion
  
    /// <summary>
    /// Shows the area type (new: empty) and its four borderline numbers, chosen from the
    /// borderline numbers of the terrain lines ("--": none).
    /// </summary>
    private void DisplayData()
    {
      // The result must be a string array or the cast throws.
      string[] aNumbers = (string[])_itfAxData.GetBorderlineNumbers();
      string strUpper = "", strLower = "", strLeft = "", strRight = "";
      // Only an existing type has stored numbers; a new type keeps all four empty.
      if (_strAreaType.Length > 0)
        _itfAxData.GetBorderlineAreaTypeNumbers(_strAreaType, out strUpper, out strLower, out strLeft, out strRight);
      txtDescription.Text = _strAreaType;
      C123ComboBox[] aCombos = { cmbUpperBorder, cmbLowerBorder, cmbLeftBorder, cmbRightBorder };
      string[] aValues = { strUpper, strLower, strLeft, strRight };
      for (int i = 0; i < aCombos.Length; i++)
      {
        aCombos[i].Items.Clear();
        aCombos[i].Items.Add(C123_NO_BORDER);
        aCombos[i].Items.AddRange(aNumbers);
        // An empty number, for example strLeft = "", shows as "--". Text can also hold a value
        // that is not in the list.
        aCombos[i].Text = aValues[i].Length > 0 ? aValues[i] : C123_NO_BORDER;
      }
    }

    private static string Border(ComboBox cmb)
    {
      return cmb.Text == C123_NO_BORDER ? "" : cmb.Text;
    }

    /// <summary>
    /// Creates or renames the area type and stores its borderline numbers.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
      // A name that is empty after trimming keeps the dialog open and writes nothing.
      string strNew = txtDescription.Text.Trim();
      if (strNew.Length == 0)
      {
        DialogResult = DialogResult.None;
        return;
      }
      // An empty original name means add; an unchanged name needs neither add nor rename.
      if (_strAreaType.Length == 0)
        _itfAxData.AddBorderlineAreaType(strNew);
      else if (strNew != _strAreaType)
        _itfAxData.RenameBorderlineAreaType(_strAreaType, strNew);
      // Updated before the numbers are written, so AreaType reports the name they are stored
      // under.
      _strAreaType = strNew;
      _itfAxData.SetBorderlineAreaTypeNumbers(strNew, Border(cmbUpperBorder), Border(cmbLowerBorder), Border(cmbLeftBorder), Border(cmbRightBorder));
      // Runs after the numbers are stored, so the check sees the new values.
      _itfAxData.CheckAllQSectsWithBorderline(strNew);
      // Closes the dialog with OK, because the Ok button has no DialogResult of its own.
      DialogResult = DialogResult.OK;
    }
}
}
