/*
 * Dialog for editing road axis options. A list box on the right shows every axis the ComManager
 * returns, ordered by sort index, and three tabs show general, cross-slope and width data for the
 * active axis. When the user switches axis or tab, the dialog first stores the tab last shown,
 * then activates the chosen axis and redisplays that tab. m_bIsUpdating mutes the list and tab
 * change handlers while the code itself changes the selection. The window position is kept in the
 * ComManager defaults from one opening to the next.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using COMCad = Interop.C123YardXRXLib;
using System.Runtime.InteropServices;

namespace WELBEBEX
{
  [ComVisible(false)]
  public class CDlg123AXOPT : System.Windows.Forms.Form
  {
    private const String AX_OPT_FORM_POS_X = "AxisOptPosX";
    private const String AX_OPT_FORM_POS_Y = "AxisOptPosY";
    /// <summary>
    /// Help topic number that btnHelp_Click passes to the application's help call.
    /// </summary>
    private const Int16 C123HELP_AXIS_OPT = 63;
    internal System.Windows.Forms.Label lblListCaption;
    internal System.Windows.Forms.Button btnUpdate;
    internal System.Windows.Forms.Button btnPrevSection;
    internal System.Windows.Forms.Button btnNextSection;
    internal System.Windows.Forms.Button btnZoom;
    internal System.Windows.Forms.Button btnHelp;
    internal System.Windows.Forms.Button btnCancel;
    internal System.Windows.Forms.Button btnOk;
    internal System.Windows.Forms.ListBox lstAxes;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TabControl tabMain;
    private System.Windows.Forms.TabPage tabGeneral;
    private ComManager m_pComMgr;
    /// <summary>
    /// Axis last returned by SetActiveAxis; saving, updating, zooming and the title all act on it,
    /// so it must follow the list selection.
    /// </summary>
    private CRoadAxis m_pAxis;

    private System.Windows.Forms.TabPage tabXSlope;
        private System.Windows.Forms.TabPage tabWidth;
        /// <summary>
        /// True while code changes list or tab selection; the change handlers return at once so
        /// they neither store a tab for the wrong axis nor re-enter the refill.
        /// </summary>
        private bool m_bIsUpdating;
        private CUsrTabGeneral usrGeneral;
        private CUsrTabWidths usrWidths;
        private CUsrTabCrossSlope usrCrossSlopes;
        private ToolTip ToolTip;
        private Button button1;
        internal Button btnDelete;
        /// <summary>
        /// Tab whose controls hold the values on screen; it may change only after
        /// SaveLastSelectedTab has stored it.
        /// </summary>
        private System.Windows.Forms.TabPage m_pLastOpenTab;

        public CDlg123AXOPT(ComManager pComMgr)
    {
      // Set before the designer setup and the list fill so that selection change events raised
      // during construction are ignored.
      m_bIsUpdating = true;

      InitializeComponent();
      m_pComMgr = pComMgr;


      // get current roadaxis
      Int16 iIndex = m_pComMgr.IDwg.GetCurrentRoadAxisIndex();


      // fill the listbox

      FillAxesListbox(iIndex);



      // The tab controls get the ComManager here, before UpdateSelectedTab below makes the first
      // DisplayData call.
      usrGeneral.Initialize(m_pComMgr);
      usrCrossSlopes.Initialize(m_pComMgr);

      usrWidths.Initialize(pComMgr);

      // open the general tab
      m_pLastOpenTab = tabGeneral;


      // update selected tab

      UpdateSelectedTab();
      UpdateDialogText();

      m_bIsUpdating = false;

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {

        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CDlg123AXOPT));
            this.lblListCaption = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnPrevSection = new System.Windows.Forms.Button();
            this.btnNextSection = new System.Windows.Forms.Button();
            this.btnZoom = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lstAxes = new System.Windows.Forms.ListBox();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.tabXSlope = new System.Windows.Forms.TabPage();
            this.tabWidth = new System.Windows.Forms.TabPage();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnDelete = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.usrGeneral = new WELBEBEX.CUsrTabGeneral();
            this.usrCrossSlopes = new WELBEBEX.CUsrTabCrossSlope();
            this.usrWidths = new WELBEBEX.CUsrTabWidths();
            this.tabMain.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabXSlope.SuspendLayout();
            this.tabWidth.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblListCaption
            // 
            this.lblListCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblListCaption.Location = new System.Drawing.Point(494, 18);
            this.lblListCaption.Name = "lblListCaption";
            this.lblListCaption.Size = new System.Drawing.Size(100, 23);
            this.lblListCaption.TabIndex = 27;
            this.lblListCaption.Text = "Achsen";
            this.lblListCaption.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdate.Image = ((System.Drawing.Image)(resources.GetObject("btnUpdate.Image")));
            this.btnUpdate.Location = new System.Drawing.Point(503, 181);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(26, 25);
            this.btnUpdate.TabIndex = 20;
            this.ToolTip.SetToolTip(this.btnUpdate, "Aktualisiert die gewählte Achse");
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnPrevSection
            // 
            this.btnPrevSection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrevSection.Image = ((System.Drawing.Image)(resources.GetObject("btnPrevSection.Image")));
            this.btnPrevSection.Location = new System.Drawing.Point(565, 181);
            this.btnPrevSection.Name = "btnPrevSection";
            this.btnPrevSection.Size = new System.Drawing.Size(26, 25);
            this.btnPrevSection.TabIndex = 22;
            this.ToolTip.SetToolTip(this.btnPrevSection, "Setzt die vorhergehende Achse aktuell");
            this.btnPrevSection.Click += new System.EventHandler(this.btnPrevSection_Click);
            // 
            // btnNextSection
            // 
            this.btnNextSection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNextSection.Image = ((System.Drawing.Image)(resources.GetObject("btnNextSection.Image")));
            this.btnNextSection.Location = new System.Drawing.Point(596, 181);
            this.btnNextSection.Name = "btnNextSection";
            this.btnNextSection.Size = new System.Drawing.Size(26, 25);
            this.btnNextSection.TabIndex = 23;
            this.ToolTip.SetToolTip(this.btnNextSection, "Setzt die nachfolgende Achse aktuell");
            this.btnNextSection.Click += new System.EventHandler(this.btnNextSection_Click);
            // 
            // btnZoom
            // 
            this.btnZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnZoom.Image = ((System.Drawing.Image)(resources.GetObject("btnZoom.Image")));
            this.btnZoom.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnZoom.Location = new System.Drawing.Point(534, 181);
            this.btnZoom.Name = "btnZoom";
            this.btnZoom.Size = new System.Drawing.Size(26, 25);
            this.btnZoom.TabIndex = 21;
            this.ToolTip.SetToolTip(this.btnZoom, "Zoomt zur aktuellen Achse");
            this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHelp.Location = new System.Drawing.Point(547, 465);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 26;
            this.btnHelp.Text = "Hilfe";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(547, 433);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 25;
            this.btnCancel.Text = "Abbrechen";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(547, 401);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 24;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lstAxes
            // 
            this.lstAxes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lstAxes.Location = new System.Drawing.Point(494, 41);
            this.lstAxes.Name = "lstAxes";
            this.lstAxes.Size = new System.Drawing.Size(128, 134);
            this.lstAxes.TabIndex = 19;
            this.lstAxes.SelectedIndexChanged += new System.EventHandler(this.lstAxes_SelectedIndexChanged);
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.tabGeneral);
            this.tabMain.Controls.Add(this.tabXSlope);
            this.tabMain.Controls.Add(this.tabWidth);
            this.tabMain.Location = new System.Drawing.Point(3, 3);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(481, 490);
            this.tabMain.TabIndex = 28;
            this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.usrGeneral);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Size = new System.Drawing.Size(473, 464);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.Text = "Allgemein";
            // 
            // tabXSlope
            // 
            this.tabXSlope.Controls.Add(this.usrCrossSlopes);
            this.tabXSlope.Location = new System.Drawing.Point(4, 22);
            this.tabXSlope.Name = "tabXSlope";
            this.tabXSlope.Size = new System.Drawing.Size(473, 464);
            this.tabXSlope.TabIndex = 2;
            this.tabXSlope.Text = "Querneigung";
            // 
            // tabWidth
            // 
            this.tabWidth.Controls.Add(this.usrWidths);
            this.tabWidth.Location = new System.Drawing.Point(4, 22);
            this.tabWidth.Name = "tabWidth";
            this.tabWidth.Size = new System.Drawing.Size(473, 464);
            this.tabWidth.TabIndex = 3;
            this.tabWidth.Text = "Fahrbahnbreiten";
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.Location = new System.Drawing.Point(596, 212);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(26, 25);
            this.btnDelete.TabIndex = 30;
            this.ToolTip.SetToolTip(this.btnDelete, "Löscht die Achse und alle zugeordneten Längenschnitte und Querprofile");
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(524, 296);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 29;
            this.button1.Text = "button1";
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // usrGeneral
            // 
            this.usrGeneral.Location = new System.Drawing.Point(6, 11);
            this.usrGeneral.Name = "usrGeneral";
            this.usrGeneral.Size = new System.Drawing.Size(387, 340);
            this.usrGeneral.TabIndex = 1;
            // 
            // usrCrossSlopes
            // 
            this.usrCrossSlopes.Location = new System.Drawing.Point(6, 6);
            this.usrCrossSlopes.Name = "usrCrossSlopes";
            this.usrCrossSlopes.Size = new System.Drawing.Size(459, 449);
            this.usrCrossSlopes.TabIndex = 0;
            this.usrCrossSlopes.Load += new System.EventHandler(this.usrCrossSlopes_Load);
            // 
            // usrWidths
            // 
            this.usrWidths.Location = new System.Drawing.Point(6, 6);
            this.usrWidths.Name = "usrWidths";
            this.usrWidths.Size = new System.Drawing.Size(459, 449);
            this.usrWidths.TabIndex = 0;
            // 
            // CDlg123AXOPT
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(628, 494);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.lblListCaption);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnPrevSection);
            this.Controls.Add(this.btnNextSection);
            this.Controls.Add(this.btnZoom);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lstAxes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CDlg123AXOPT";
            this.ShowInTaskbar = false;
            this.Text = "Achse Optionen";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CDlg123AXOPT_Closing);
            this.Load += new System.EventHandler(this.CDlg123AXOPT_Load);
            this.tabMain.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabXSlope.ResumeLayout(false);
            this.tabWidth.ResumeLayout(false);
            this.ResumeLayout(false);

    }
    #endregion


    #region Private Methods
    /// <summary>
    /// Rebuilds the list from AxisIndices, activating each axis in turn to read its sort index and
    /// description, and inserts each item before the first entry with a larger sort index, so equal
    /// sort indices keep their fetch order. Example: sort indices 5, 2, 5 give the order 2, 5, 5,
    /// with the two 5s in their original order.
    /// </summary>
    private void FillAxesListbox(Int32 iSelIndex)
    {
      this.lstAxes.Items.Clear();

      ArrayList pAxesLst = this.m_pComMgr.AxisIndices;

      short k;
      for (Int32 i = 0; i < pAxesLst.Count; i++)
      {
        Int32 iIndex = (Int32)pAxesLst[i];
        m_pAxis = this.m_pComMgr.SetActiveAxis((Int16)iIndex);

        // Indices for which SetActiveAxis returns null are left out of the list.
        if (m_pAxis != null)
        {
          Int32 iSortIndex = m_pAxis.SortIndex;
          CAxesListItem pAxItem = new CAxesListItem((short)iIndex, iSortIndex, m_pAxis.Description);
          CAxesListItem pPrevItem = null;
          Int32 iInsertIndex = 0;
          foreach (CAxesListItem pItem in this.lstAxes.Items)
          {
            // In debug builds, checks that the list stays ordered by sort index while the insert
            // position is found.
            Debug.Assert(pPrevItem == null || pPrevItem.SortIndex <= pItem.SortIndex);
            pPrevItem = pItem;
            if (pItem.SortIndex > iSortIndex)
              break;
            ++iInsertIndex;
          }
          this.lstAxes.Items.Insert(iInsertIndex, pAxItem);
        }

      }

      // Finds the position of the item whose data index equals iSelIndex; if none matches, nothing
      // is selected and the check below asserts in debug builds.
      k = 0;

      foreach (CAxesListItem pAListItem in this.lstAxes.Items)
      {
        if (pAListItem.AxisDataIndex == iSelIndex)
        {
          // This raises lstAxes_SelectedIndexChanged; every caller of this method sets
          // m_bIsUpdating first, so that handler returns at once.
          this.lstAxes.SelectedIndex = k;
          break;
        }
        k++;
      }

      if (this.lstAxes.SelectedItems.Count == 1)
      {
      }
      else
      {
        Debug.Assert(false);
      }

      // Activates the selected axis again, because the insert loop left the last listed axis
      // active.
      this.m_pAxis = this.m_pComMgr.SetActiveAxis((short)iSelIndex);
      Debug.Assert(this.m_pAxis != null);

    }

    /// <summary>
    /// Expects a selected item and activates the axis whose data index it carries.
    /// </summary>
    private void MakeSelectedAxisActive()
    {
      CAxesListItem pAsItem = (CAxesListItem)this.lstAxes.SelectedItem;

      this.m_pAxis = this.m_pComMgr.SetActiveAxis(pAsItem.AxisDataIndex);
      Debug.Assert(this.m_pAxis != null);
    }

    /// <summary>
    /// Stores all relevent data at the current selected tab.
    /// </summary>
    private void SaveLastSelectedTab()
    {

      if (m_pLastOpenTab == tabGeneral)
      {
        usrGeneral.StoreData();


        // Only the general tab reports a changed description, so only it leads to a rebuild of the
        // list, which shows the new text and may reorder the entries.
        if (usrGeneral.DescriptionChanged)
        {
          m_bIsUpdating = true;
          foreach (CAxesListItem pAxLstItem in lstAxes.Items)
          {
            if (pAxLstItem.AxisDataIndex == this.m_pAxis.Index)
            {
              CAxesListItem pAxesLstItem = (CAxesListItem)lstAxes.SelectedItem;

              // The list is refilled with the current selection kept, or with -1 when nothing is
              // selected.
              int iPrevSelDataIndex = (pAxesLstItem != null) ? pAxesLstItem.AxisDataIndex : -1;
              FillAxesListbox(iPrevSelDataIndex);
              break;
            }
          }
          // The title is refreshed so that it shows the new description.
          this.UpdateDialogText();
          this.m_bIsUpdating = false;

        }

      }

      else if (m_pLastOpenTab == tabXSlope)
      {
        usrCrossSlopes.StoreData();
      }

      else if (m_pLastOpenTab == tabWidth)
      {
        usrWidths.StoreData();
      }
    }

    /// <summary>
    /// Updates the opened tab with actual values
    /// </summary>
    private void UpdateSelectedTab()
    {
      if (m_pLastOpenTab == tabGeneral)
      {
        usrGeneral.DisplayData();
      }
      else if (m_pLastOpenTab == tabXSlope)
      {
        usrCrossSlopes.DisplayData();
      }
      else if (m_pLastOpenTab == tabWidth)
      {
        usrWidths.DisplayData();
      }
    }

    /// <summary>
    /// Update the dialog title text based upon the current selected axis.
    /// </summary>
    private void UpdateDialogText()
    {
      // Falls back to the bare title when no axis is active.
      if (m_pAxis != null)
      {
        this.Text = "Achse Optionen - " + m_pAxis.Description;
      }
      else
        this.Text = "Achse Optionen";
    }

    /// <summary>
    /// Steps through the avaiable axes
    /// </summary>
    /// <param name="bNext">determines if the Prev or Next Button was pressed</param>
    private void BrowseAxes(Boolean bNext)
    {
      // Wraps around at both ends. With four items, Next from index 3 goes to 0, and Prev from 0
      // goes to 3. The flag stops the list handler from saving again, because the button handlers
      // save before this call and redisplay after it.
      m_bIsUpdating = true;

      int iIndex = this.lstAxes.SelectedIndex;

      if (bNext)
      {
        if (iIndex == this.lstAxes.Items.Count - 1)
          iIndex = 0;
        else
          iIndex++;
      }
      else
      {
        if (iIndex == 0)
          iIndex = this.lstAxes.Items.Count - 1;
        else
          iIndex--;
      }

      this.lstAxes.SelectedIndex = iIndex;

      this.MakeSelectedAxisActive();
      m_bIsUpdating = false;
    }

    #region register position

    private void StoreLocation()
    {
      // Called from Closing; the saved X and Y are read back by RestoreLocation when the form
      // loads.
      m_pComMgr.Defaults.SetInteger(AX_OPT_FORM_POS_X, this.DesktopLocation.X);
      m_pComMgr.Defaults.SetInteger(AX_OPT_FORM_POS_Y, this.DesktopLocation.Y);
    }

    private void RestoreLocation()
    {
      Int32 iLocX = m_pComMgr.Defaults.Int(CDlg123AXOPT.AX_OPT_FORM_POS_X);
      Int32 iLocY = m_pComMgr.Defaults.Int(CDlg123AXOPT.AX_OPT_FORM_POS_Y);
      this.SetDesktopLocation(iLocX, iLocY);
    }
    #endregion

    #endregion

    #region EventHandler
    private void lstAxes_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      //Wenn das Update Flag gesetzt ist wird die Funktion nicht abgearbeitet.
      if (m_bIsUpdating) return;

      // Stores the visible tab into the axis still held in m_pAxis before switching, so that edits
      // reach the axis they were made on.
      SaveLastSelectedTab();
      MakeSelectedAxisActive();
      UpdateSelectedTab();
      UpdateDialogText();
    }


    /// <summary>
    /// Update the selected axis whith the values of the tabPages
    /// </summary>
    private void btnUpdate_Click(object sender, System.EventArgs e)
    {
      // Stores the tab on screen into the active axis before asking that axis to update itself.
      this.SaveLastSelectedTab();
      this.m_pAxis.Update();
    }

    private void btnZoom_Click(object sender, System.EventArgs e)
    {
      this.m_pAxis.ZoomExtents();
    }

    /// <summary>
    /// Selects the previous axis
    /// </summary>
    private void btnPrevSection_Click(object sender, System.EventArgs e)
    {

      this.SaveLastSelectedTab();
      this.BrowseAxes(false);
      this.UpdateSelectedTab();
    }

    /// <summary>
    /// Selects the next axis
    /// </summary>
    private void btnNextSection_Click(object sender, System.EventArgs e)
    {
      this.SaveLastSelectedTab();
      this.BrowseAxes(true);
      this.UpdateSelectedTab();
    }

    /// <summary>
    /// eventhandler called, when another tab was selected
    /// </summary>
    private void tabMain_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (m_bIsUpdating)
        return;

      // The save must come before m_pLastOpenTab changes; otherwise the new tab's StoreData would
      // run instead of the old one's.
      SaveLastSelectedTab();

      // store new opened tabpage
      this.m_pLastOpenTab = this.tabMain.SelectedTab;

      // update opened tab
      UpdateSelectedTab();
    }

    private void btnOk_Click(object sender, System.EventArgs e)
    {
      // OK stores the tab on screen, and the button's DialogResult then closes the form; Cancel
      // has no handler, so nothing is stored on Cancel.
      SaveLastSelectedTab();
    }

    private void CDlg123AXOPT_Load(object sender, System.EventArgs e)
    {
      RestoreLocation();
    }

    private void CDlg123AXOPT_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      StoreLocation();
    }

    
    private void btnHelp_Click(object sender, System.EventArgs e)
    {
      this.m_pComMgr.IApp.CallHelp(C123HELP_AXIS_OPT);
    }

    private void button1_Click(object sender, System.EventArgs e)
    {
      Double Sta, Offs, Height;
      Int16 iCSIndex;

      m_pComMgr.IRoadAxis.PickCrossSlopeStation(this.Handle, out Sta, out Offs,
                                                out Height, out iCSIndex, 0, 0.0, 0.0);
    }

    /// <summary>
    /// Erases through ComManager.IRoadAxis. If the list held just one axis, the dialog closes;
    /// otherwise it rebuilds the axis array, refills the list around the drawing's current axis and
    /// redisplays the tab and the title.
    /// </summary>
    private void btnDelete_Click(object sender, System.EventArgs e)
    {
      m_bIsUpdating = true;

      this.m_pComMgr.IRoadAxis.Erase();

      //Wenn nachdem löschen nur noch 1 Achse inder Liste ist dann wird der dialog geschlossen
      //Es ist nicht mehr möglich eine Achse anzulegen, die es austricksen würde
      if (lstAxes.Items.Count == 1)
      {
        MessageBox.Show("Alle Achsen wurden gelöscht! Der Dialog wird geschlossen.");
        Close();
        DialogResult = System.Windows.Forms.DialogResult.OK;
      }

      //Es sind noch mehr als nur 1 Achse in der Liste:
      //Liste wird aktualisiert
      else
      {
        m_pComMgr.BuildRoadAxesArray();
        Int16 iIndex = m_pComMgr.IDwg.GetCurrentRoadAxisIndex();

        // fill the listbox
        FillAxesListbox(iIndex);
        UpdateSelectedTab();
        UpdateDialogText();
        m_bIsUpdating = false;

      }
    }

    private void usrCrossSlopes_Load(object sender, EventArgs e)
    {

    }

    #endregion
    }
}
