/*
 * A WinForms control that shows and edits the general settings of the active road axis: its
 * description, its start station and its 2D and 3D edge drawing flags, plus a read-only view of
 * the visible station range. Initialize must run first, because it fetches the axis from the
 * ComManager, and DisplayData and StoreData both read that axis. DisplayData copies axis values
 * into the fields and clears the description-change flag. StoreData writes them back and sets the
 * flag. Both pass on to the gradient child control, while the cross-slope child is only
 * initialized.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELBEBEX
{
	/// <summary>
	/// Summary description for TabGeneral.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CUsrTabGeneral : UserControl 
    {
		#region Elements GUI

        internal System.Windows.Forms.TextBox txtRefStation;
        internal System.Windows.Forms.Label lblRefStation;
        internal System.Windows.Forms.TextBox txtVisiStartStation;
        internal System.Windows.Forms.Label lblVisiStartStation;
        internal System.Windows.Forms.TextBox txtVisiEndStation;
        internal System.Windows.Forms.Label lblVisiEndStation;
        internal System.Windows.Forms.TextBox txtDescription;
        internal System.Windows.Forms.Label lbDescription;
        internal System.Windows.Forms.Label lblVisibleArea;
		private System.Windows.Forms.Label lblStationing;
		private System.ComponentModel.IContainer components;

		#endregion Elements GUI


		#region Attribute

		/// <summary>
		/// Manager der Kommunikation mit dem Kern
		/// </summary>
		private ComManager m_pComMgr = null;

		/// <summary>
		/// Objekt der aktiven Achse
		/// </summary>
		private CRoadAxis m_pAxis = null;

        /// <summary>
        /// ToolTip Controll
        /// </summary>
        private System.Windows.Forms.ToolTip ToolTip;

        /// <summary>
        /// Attribut, ob Fahrbahnränder gezeichnet werden sollen
        /// </summary>
        private System.Windows.Forms.CheckBox chkDraw2dEdge;

        /// <summary>
        /// Attribut, ob 3D-Fahrbahnränder gezeichnet werden sollen
        /// </summary>
        private System.Windows.Forms.CheckBox chkDraw3dEdge;

        /// <summary>
        /// Controll für die Überhöhung
        /// </summary>
        private CUsrAxisCrossSlopeWedge usrAxisCrossSlopeWedge;

        /// <summary>
        /// Controll für die Längsneigung
        /// </summary>
        private CUsrAxisGradientSpider usrAxisGradientSpider;

        /// <summary>
        /// Attribut, ob Beschreibung verändert wurde
        /// </summary>
        private bool m_bDescrChanged = false;
		#endregion Attribute

		public CUsrTabGeneral()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
			// The visible-range boxes are disabled in InitializeComponent, and an explicit Window
			// back colour stops them from taking the greyed disabled look.
			this.txtVisiStartStation.BackColor = System.Drawing.SystemColors.Window;
			this.txtVisiEndStation.BackColor = System.Drawing.SystemColors.Window;
            m_bDescrChanged = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // disposing is true only on an explicit Dispose call, and components owns the ToolTip,
            // which is released here.
            if (disposing) 
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
		}

        #region Initialisierung des Controlls

        /// <summary>
        /// Designer generierter Code.
        /// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ToolTip = new System.Windows.Forms.ToolTip(components);
			this.txtRefStation = new System.Windows.Forms.TextBox();
			this.lblRefStation = new System.Windows.Forms.Label();
			this.txtVisiStartStation = new System.Windows.Forms.TextBox();
			this.lblVisiStartStation = new System.Windows.Forms.Label();
			this.txtVisiEndStation = new System.Windows.Forms.TextBox();
			this.lblVisiEndStation = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lbDescription = new System.Windows.Forms.Label();
			this.lblVisibleArea = new System.Windows.Forms.Label();
            this.lblStationing = new System.Windows.Forms.Label();
            this.chkDraw2dEdge = new System.Windows.Forms.CheckBox();
            this.chkDraw3dEdge = new System.Windows.Forms.CheckBox();
            this.usrAxisCrossSlopeWedge = new CUsrAxisCrossSlopeWedge();
            this.usrAxisGradientSpider = new CUsrAxisGradientSpider();
            this.SuspendLayout();

            // 
            // txtRefStation
            // 
            this.txtRefStation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRefStation.Location = new System.Drawing.Point(101, 68);
            this.txtRefStation.Name = "txtRefStation";
            this.txtRefStation.TabIndex = 97;
            this.txtRefStation.Text = "txtRefStation";
            this.ToolTip.SetToolTip(this.txtRefStation, "Legt die Anfangsstationierung der Achse fest");
            // 
            // lblRefStation
            // 
            this.lblRefStation.BackColor = System.Drawing.SystemColors.Window;
            this.lblRefStation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRefStation.Location = new System.Drawing.Point(2, 68);
            this.lblRefStation.Name = "lblRefStation";
            this.lblRefStation.Size = new System.Drawing.Size(100, 20);
            this.lblRefStation.TabIndex = 96;
            this.lblRefStation.Text = "Anfangsstation";
            this.lblRefStation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ToolTip.SetToolTip(lblRefStation, "Legt die Anfangsstationierung der Achse fest");
            // 
            // txtVisiStartStation
            // 
            this.txtVisiStartStation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtVisiStartStation.Enabled = false;
            this.txtVisiStartStation.Location = new System.Drawing.Point(101, 131);
            this.txtVisiStartStation.Name = "txtVisiStartStation";
            this.txtVisiStartStation.TabIndex = 93;
            this.txtVisiStartStation.Text = "txtVisiStartStation";
            this.ToolTip.SetToolTip(this.txtVisiStartStation, "Gibt die Anfangsstationierung des dargestellten Bereichs der Achse an");
            // 
            // lblVisiStartStation
            // 
            this.lblVisiStartStation.BackColor = System.Drawing.SystemColors.Window;
            this.lblVisiStartStation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblVisiStartStation.Location = new System.Drawing.Point(2, 131);
            this.lblVisiStartStation.Name = "lblVisiStartStation";
            this.lblVisiStartStation.Size = new System.Drawing.Size(100, 20);
            this.lblVisiStartStation.TabIndex = 92;
            this.lblVisiStartStation.Text = "Anfangsstation";
            this.lblVisiStartStation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ToolTip.SetToolTip(this.lblVisiStartStation, "Gibt die Anfangsstationierung des dargestellten Bereichs der Achse an");
            // 
            // txtVisiEndStation
            // 
            this.txtVisiEndStation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtVisiEndStation.Enabled = false;
            this.txtVisiEndStation.Location = new System.Drawing.Point(101, 150);
            this.txtVisiEndStation.Name = "txtVisiEndStation";
            this.txtVisiEndStation.TabIndex = 95;
            this.txtVisiEndStation.Text = "txtVisiEndStation";
            this.ToolTip.SetToolTip(this.txtVisiEndStation, "Gibt die Endstationierung des dargestellten Bereichs der Achse an");
            // 
            // lblVisiEndStation
            // 
            this.lblVisiEndStation.BackColor = System.Drawing.SystemColors.Window;
            this.lblVisiEndStation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblVisiEndStation.Location = new System.Drawing.Point(2, 150);
            this.lblVisiEndStation.Name = "lblVisiEndStation";
            this.lblVisiEndStation.Size = new System.Drawing.Size(100, 20);
            this.lblVisiEndStation.TabIndex = 94;
            this.lblVisiEndStation.Text = "Endstation";
            this.lblVisiEndStation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ToolTip.SetToolTip(this.lblVisiEndStation, "Gibt die Endstationierung des dargestellten Bereichs der Achse an");
            // 
            // txtDescription
            // 
            this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDescription.Location = new System.Drawing.Point(101, 2);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.TabIndex = 91;
            this.txtDescription.Text = "txtDescription";
            this.ToolTip.SetToolTip(this.txtDescription, "Gibt die Bezeichnung der Achse an");
            // 
            // lbDescription
            // 
            this.lbDescription.BackColor = System.Drawing.SystemColors.Window;
            this.lbDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbDescription.Location = new System.Drawing.Point(2, 2);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size(100, 20);
            this.lbDescription.TabIndex = 90;
            this.lbDescription.Text = "Bezeichnung";
            this.lbDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ToolTip.SetToolTip(this.lbDescription, "Gibt die Bezeichnung der Achse an");
            // 
            // lblVisibleArea
            // 
            this.lblVisibleArea.Location = new System.Drawing.Point(2, 111);
            this.lblVisibleArea.Name = "lblVisibleArea";
            this.lblVisibleArea.Size = new System.Drawing.Size(100, 20);
            this.lblVisibleArea.TabIndex = 99;
            this.lblVisibleArea.Text = "Sichtbarer Bereich";
            this.lblVisibleArea.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStationing
            // 
            this.lblStationing.Location = new System.Drawing.Point(2, 48);
            this.lblStationing.Name = "lblStationing";
            this.lblStationing.Size = new System.Drawing.Size(100, 20);
            this.lblStationing.TabIndex = 98;
            this.lblStationing.Text = "Stationierung";
            this.lblStationing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkDraw2dEdge
            // 
            this.chkDraw2dEdge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkDraw2dEdge.Location = new System.Drawing.Point(2, 190);
            this.chkDraw2dEdge.Name = "chkDraw2dEdge";
            this.chkDraw2dEdge.Size = new System.Drawing.Size(141, 24);
            this.chkDraw2dEdge.TabIndex = 100;
            this.chkDraw2dEdge.Text = "Fahrbahnränder in 2D";
            this.ToolTip.SetToolTip(this.chkDraw2dEdge, "Gibt an, ob die Fahrbahnränder als 2D-Polylinie gezeichnet werden sollen");
            // 
            // chkDraw3dEdge
            // 
            this.chkDraw3dEdge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkDraw3dEdge.Location = new System.Drawing.Point(1, 209);
            this.chkDraw3dEdge.Name = "chkDraw3dEdge";
            this.chkDraw3dEdge.Size = new System.Drawing.Size(251, 24);
            this.chkDraw3dEdge.TabIndex = 101;
            this.chkDraw3dEdge.Text = "Gradiente und Fahrbahnränder in 3D";
            this.ToolTip.SetToolTip(this.chkDraw3dEdge, "Gibt an, ob die Fahrbahnränder als 3D-Polylinie gezeichnet werden sollen");
            // 
            // usrAxisCrossSlopeWedge
            // 
            this.usrAxisCrossSlopeWedge.Location = new System.Drawing.Point(4, 245);
            this.usrAxisCrossSlopeWedge.Name = "usrAxisCrossSlopeWedge";
            this.usrAxisCrossSlopeWedge.Size = new System.Drawing.Size(135, 58);
            this.usrAxisCrossSlopeWedge.TabIndex = 102;
            // 
            // usrAxisGradientSpider
            // 
            this.usrAxisGradientSpider.Location = new System.Drawing.Point(232, 248);
            this.usrAxisGradientSpider.Name = "usrAxisGradientSpider";
            this.usrAxisGradientSpider.Size = new System.Drawing.Size(135, 73);
            this.usrAxisGradientSpider.TabIndex = 103;
            // 
            // CUsrTabGeneral
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.usrAxisGradientSpider,
                this.usrAxisCrossSlopeWedge,
                this.chkDraw3dEdge,
                this.chkDraw2dEdge,
                this.lblVisibleArea,
                this.lblStationing,
                this.txtRefStation,
                this.lblRefStation,
                this.txtVisiStartStation,
                this.lblVisiStartStation,
                this.txtVisiEndStation,
                this.lblVisiEndStation,
                this.txtDescription,
                this.lbDescription
                });
            this.Name = "CUsrTabGeneral";
            this.Size = new System.Drawing.Size(387, 340);
            this.ResumeLayout(false);
        }

        #endregion Initialisierung des Controlls

        #region Control-Access-Methoden

        /// <summary>
        /// Übernimmt die angegebenen Daten ins Objekt der aktiven Achse.
        /// </summary>
        public void StoreData()
        {
            // Comparing first means that storing an unchanged description never raises the change
            // flag.
            if (m_pAxis.Description != txtDescription.Text)
            {
                m_pAxis.Description = txtDescription.Text;

                // The axis is read back after the assignment, so the flag is set only if the axis
                // really holds the new text; a setter that rejects or alters it leaves the flag
                // false.
                if (m_pAxis.Description == txtDescription.Text)
                    m_bDescrChanged = true;
            }
            try
            {
                m_pAxis.StartStation = System.Convert.ToDouble(txtRefStation.Text);
            }
            catch
            {
                // do nothing
            }

            // Both flags are written on every call, whether or not the user touched them.
            m_pAxis.Draw2dEdges = chkDraw2dEdge.Checked;
            m_pAxis.Draw3dEdges = chkDraw3dEdge.Checked;

            // Weiterreichung an UsrControlls
            usrAxisGradientSpider.StoreData();
        }

        /// <summary>
        /// Stellt die aktuellen Daten im Control dar.
        /// </summary>
        public void DisplayData()
        {
            // The description flag is reset at the end of this method, so loading this text is not
            // reported as a change.
            this.txtDescription.Text = m_pAxis.Description;
            double dStation = m_pAxis.StartStation;
            string sStation = dStation.ToString(ComManager.StationMask);
            this.txtRefStation.Text = sStation;

            double dVisiBeg, dVisiEnd;

            // The visible range is only shown; StoreData never writes these two boxes back to the
            // axis.
            m_pAxis.GetVisibilityMargins(out dVisiBeg, out dVisiEnd);

            this.txtVisiStartStation.Text = dVisiBeg.ToString(ComManager.StationMask);
            this.txtVisiEndStation.Text = dVisiEnd.ToString(ComManager.StationMask);

            chkDraw2dEdge.Checked = m_pAxis.Draw2dEdges;
            chkDraw3dEdge.Checked = m_pAxis.Draw3dEdges;

            // After this reset, DescriptionChanged reports only edits stored since the last
            // display.
            m_bDescrChanged = false;

            // Weiterreichung an UsrControlls
            usrAxisGradientSpider.DisplayData();
        }

		#endregion Control-Access-Methoden

        #region Initialisierung und Abschluss des Controlls

        /// <summary>
        /// Initialisiert das Controll.
        /// Diese Methode muss zuerst vor der Nutzung des Controlls aufgerufen werden.
        /// </summary>
        public void Initialize(ComManager pComMgr)
        {
            // The axis is fetched once here, so if the active axis changes later, Initialize must
            // run again; until it runs, m_pAxis is null and StoreData or DisplayData would throw.
            m_pComMgr = pComMgr;
            m_pAxis = m_pComMgr.GetActiveAxis();

            // Weiterreichung an UsrControlls
            usrAxisCrossSlopeWedge.Initialize(m_pComMgr);
            // Only the gradient control later takes part in StoreData and DisplayData; the
            // cross-slope control gets no further calls from this class.
            usrAxisGradientSpider.Initialize(m_pComMgr);
        }

        #endregion Initialisierung und Abschluss des Controlls

        #region Fragen an Controll
        
        /// <summary>
        /// Gibt true zurück, wenn die die Bezeichnung der Achse verändert wurde.
        /// </summary>
        public bool DescriptionChanged
        {
            // The value is read-only from outside and is changed only by StoreData and
            // DisplayData.
            get
            {
                return m_bDescrChanged;
            }
        }

        #endregion Fragen an Controll
    }
}
