/*
 * A Windows Forms panel shows one vertex of a terrain held by the options object, and lets the
 * user edit its height or coordinates. Initialize hands over the options first. DisplayVertex then
 * loads a vertex, switches between the 2D layout (height row) and the 3D layout (X/Y/Z rows) and
 * sets which fields are editable. It also derives the slope to the following vertex. StoreVertex
 * parses the edited text and writes changes back through the terrain, and the pick button only
 * raises PickVertex for the host to handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace OBDEREL;

public class UsrCtrlTerrVert : UserControl
{
    private IContainer components;

    /// <summary>
    /// Row spacing in pixels.
    /// </summary>
    private const int ROW_HEIGHT = 19;

    /// <summary>
    /// These Y positions match the 3D layout built in InitializeComponent; SetVertexDimension
    /// restores them when it leaves the 2D layout.
    /// </summary>
    private const int PICK_COORDS_BUTTON_LOCATION_Y = 153;

    private const int MESSAGE_LABEL_LOCATION_Y = 153;

    private const int SLOPE_FIELDS_LOCATION_Y = 129;

    /// <summary>
    /// The vertex last passed to DisplayVertex, or re-read by StoreVertex after an update; its
    /// bReal flag decides editability even when nothing is selected.
    /// </summary>
    private Interop.C123YardXRXLib.C123COMTerrainVertex _TerrVertex;

    /// <summary>
    /// Index of the shown vertex in the terrain; -1 after construction and whenever DisplayVertex
    /// receives a negative index.
    /// </summary>
    private short _iVertexIndex;

    /// <summary>
    /// DisplayVertex resets both station flags to false before EnableStation and EnableOwnStation
    /// read them.
    /// </summary>
    private bool _bAllowStationChange;

    private bool _bAllowOwnStationChange;

    /// <summary>
    /// True when DisplayVertex got an index of 0 or more; gates editing and clearing of every
    /// field.
    /// </summary>
    private bool _bHasSelection;

    /// <summary>
    /// Values taken from the vertex by DisplayVertex and used only to format the text boxes;
    /// _dHeight repeats dZ for the 2D height field.
    /// </summary>
    private double _dStation;

    private double _dOwnStation;

    private double _dX;

    private double _dY;

    private double _dZ;

    private double _dHeight;

    /// <summary>
    /// Percent slope to the next vertex by station, as shown in txtSlope.
    /// </summary>
    private double _dSlope;

    /// <summary>
    /// Options object whose ITerr gives the terrain, its dimension flag and its vertex access.
    /// </summary>
    private C123SECTOPT _Opt;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("btnPickCoords")]
    private Button _btnPickCoords;

    /// <summary>
    /// Backing delegate for PickVertex, changed only through the add and remove accessors below.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PickVertexEventHandler PickVertexEvent;

    public delegate void PickVertexEventHandler(object sender, EventArgs e);

    [field: AccessedThroughProperty("txtDescription")]
    internal virtual TextBox txtDescription { get; set; }

    [field: AccessedThroughProperty("txtStation")]
    internal virtual TextBox txtStation { get; set; }

    [field: AccessedThroughProperty("txtOwnStation")]
    internal virtual TextBox txtOwnStation { get; set; }

    [field: AccessedThroughProperty("txtHeight")]
    internal virtual TextBox txtHeight { get; set; }

    [field: AccessedThroughProperty("lblHeight")]
    internal virtual Label lblHeight { get; set; }

    [field: AccessedThroughProperty("txtXCoor")]
    internal virtual TextBox txtXCoor { get; set; }

    [field: AccessedThroughProperty("lblXCoor")]
    internal virtual Label lblXCoor { get; set; }

    [field: AccessedThroughProperty("txtYCoor")]
    internal virtual TextBox txtYCoor { get; set; }

    [field: AccessedThroughProperty("lblYCoor")]
    internal virtual Label lblYCoor { get; set; }

    [field: AccessedThroughProperty("txtZCoor")]
    internal virtual TextBox txtZCoor { get; set; }

    [field: AccessedThroughProperty("lblZCoor")]
    internal virtual Label lblZCoor { get; set; }

    /// <summary>
    /// Setting the button moves the Click subscription from the old instance to the new one, so the
    /// assignment in InitializeComponent is what wires btnPickCoords_Click.
    /// </summary>
    internal virtual Button btnPickCoords
    {
        get
        {
            return _btnPickCoords;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value2 = btnPickCoords_Click;
            Button val = _btnPickCoords;
            if (val != null)
            {
                val.Click -= value2;
            }
            _btnPickCoords = value;
            val = _btnPickCoords;
            if (val != null)
            {
                val.Click += value2;
            }
        }
    }

    [field: AccessedThroughProperty("lblDescription")]
    internal virtual Label lblDescription { get; set; }

    [field: AccessedThroughProperty("lblStation")]
    internal virtual Label lblStation { get; set; }

    [field: AccessedThroughProperty("lblOwnStation")]
    internal virtual Label lblOwnStation { get; set; }

    [field: AccessedThroughProperty("lblMessage")]
    internal virtual Label lblMessage { get; set; }

    [field: AccessedThroughProperty("ttip")]
    internal virtual ToolTip ttip { get; set; }

    [field: AccessedThroughProperty("txtSlope")]
    internal virtual TextBox txtSlope { get; set; }

    [field: AccessedThroughProperty("lblSlope")]
    internal virtual Label lblSlope { get; set; }

    /// <summary>
    /// Both accessors combine or remove the handler on a local copy and publish it with
    /// CompareExchange, retrying when another thread changed the field in between, so no concurrent
    /// subscription is lost.
    /// </summary>
    public event PickVertexEventHandler PickVertex
    {
        add
        {
            PickVertexEventHandler pickVertexEventHandler = PickVertexEvent;
            PickVertexEventHandler pickVertexEventHandler2;
            do
            {
                pickVertexEventHandler2 = pickVertexEventHandler;
                PickVertexEventHandler value2 = (PickVertexEventHandler)Delegate.Combine(pickVertexEventHandler2, value);
                pickVertexEventHandler = Interlocked.CompareExchange(ref PickVertexEvent, value2, pickVertexEventHandler2);
            }
            while ((object)pickVertexEventHandler != pickVertexEventHandler2);
        }
        remove
        {
            PickVertexEventHandler pickVertexEventHandler = PickVertexEvent;
            PickVertexEventHandler pickVertexEventHandler2;
            do
            {
                pickVertexEventHandler2 = pickVertexEventHandler;
                PickVertexEventHandler value2 = (PickVertexEventHandler)Delegate.Remove(pickVertexEventHandler2, value);
                pickVertexEventHandler = Interlocked.CompareExchange(ref PickVertexEvent, value2, pickVertexEventHandler2);
            }
            while ((object)pickVertexEventHandler != pickVertexEventHandler2);
        }
    }

    public short VertIndex
    {
        get
        {
            return _iVertexIndex;
        }
        set
        {
            _iVertexIndex = value;
        }
    }

    public UsrCtrlTerrVert()
    {
        // -1 marks "no vertex" before any DisplayVertex call.
        _iVertexIndex = -1;
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(UsrCtrlTerrVert));
        lblDescription = new Label();
        txtDescription = new TextBox();
        lblStation = new Label();
        txtStation = new TextBox();
        txtOwnStation = new TextBox();
        lblOwnStation = new Label();
        txtHeight = new TextBox();
        lblHeight = new Label();
        txtXCoor = new TextBox();
        lblXCoor = new Label();
        txtYCoor = new TextBox();
        lblYCoor = new Label();
        txtZCoor = new TextBox();
        lblZCoor = new Label();
        btnPickCoords = new Button();
        lblMessage = new Label();
        ttip = new ToolTip(components);
        txtSlope = new TextBox();
        lblSlope = new Label();
        SuspendLayout();
        lblDescription.BackColor = System.Drawing.SystemColors.Window;
        lblDescription.BorderStyle = BorderStyle.FixedSingle;
        lblDescription.Location = new System.Drawing.Point(0, 0);
        lblDescription.Name = "lblDescription";
        lblDescription.Size = new System.Drawing.Size(100, 20);
        lblDescription.TabIndex = 0;
        lblDescription.Text = "Bezeichnung";
        lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        ttip.SetToolTip(lblDescription, "Legt die Bezeichnung des gewählten Punktes fest");
        txtDescription.BorderStyle = BorderStyle.FixedSingle;
        txtDescription.Location = new System.Drawing.Point(99, 0);
        txtDescription.Name = "txtDescription";
        txtDescription.Size = new System.Drawing.Size(101, 20);
        txtDescription.TabIndex = 0;
        txtDescription.Text = "txtDescription";
        ttip.SetToolTip(txtDescription, "Legt die Bezeichnung des gewählten Punktes fest");
        lblStation.BackColor = System.Drawing.SystemColors.Window;
        lblStation.BorderStyle = BorderStyle.FixedSingle;
        lblStation.Location = new System.Drawing.Point(0, 24);
        lblStation.Name = "lblStation";
        lblStation.Size = new System.Drawing.Size(100, 20);
        lblStation.TabIndex = 2;
        lblStation.Text = "Station";
        lblStation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        ttip.SetToolTip(lblStation, "Gibt die Stationierung des gewählten Punktes in Bezug zur Achse an");
        txtStation.BorderStyle = BorderStyle.FixedSingle;
        txtStation.Location = new System.Drawing.Point(99, 24);
        txtStation.Name = "txtStation";
        txtStation.Size = new System.Drawing.Size(101, 20);
        txtStation.TabIndex = 1;
        txtStation.Text = "txtStation";
        ttip.SetToolTip(txtStation, "Gibt die Stationierung des gewählten Punktes in Bezug zur Achse an");
        txtOwnStation.BorderStyle = BorderStyle.FixedSingle;
        txtOwnStation.Location = new System.Drawing.Point(99, 43);
        txtOwnStation.Name = "txtOwnStation";
        txtOwnStation.Size = new System.Drawing.Size(101, 20);
        txtOwnStation.TabIndex = 2;
        txtOwnStation.Text = "txtOwnStation";
        ttip.SetToolTip(txtOwnStation, "Gibt die eigene Stationierung des Geländepunktes an; bei 2D-Geländen frei wählbar");
        lblOwnStation.BackColor = System.Drawing.SystemColors.Window;
        lblOwnStation.BorderStyle = BorderStyle.FixedSingle;
        lblOwnStation.Location = new System.Drawing.Point(0, 43);
        lblOwnStation.Name = "lblOwnStation";
        lblOwnStation.Size = new System.Drawing.Size(100, 20);
        lblOwnStation.TabIndex = 4;
        lblOwnStation.Text = "Eigene Station";
        lblOwnStation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        ttip.SetToolTip(lblOwnStation, "Gibt die eigene Stationierung des Geländepunktes an; bei 2D-Geländen frei wählbar");
        txtHeight.BorderStyle = BorderStyle.FixedSingle;
        txtHeight.Location = new System.Drawing.Point(99, 67);
        txtHeight.Name = "txtHeight";
        txtHeight.Size = new System.Drawing.Size(100, 20);
        txtHeight.TabIndex = 3;
        txtHeight.Text = "txtHeight";
        lblHeight.BackColor = System.Drawing.SystemColors.Window;
        lblHeight.BorderStyle = BorderStyle.FixedSingle;
        lblHeight.Location = new System.Drawing.Point(0, 67);
        lblHeight.Name = "lblHeight";
        lblHeight.Size = new System.Drawing.Size(100, 20);
        lblHeight.TabIndex = 6;
        lblHeight.Text = "Höhe";
        lblHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        txtXCoor.BorderStyle = BorderStyle.FixedSingle;
        txtXCoor.Location = new System.Drawing.Point(99, 67);
        txtXCoor.Name = "txtXCoor";
        txtXCoor.Size = new System.Drawing.Size(101, 20);
        txtXCoor.TabIndex = 4;
        txtXCoor.Text = "txtXCoor";
        ttip.SetToolTip(txtXCoor, "Legt die X-Koordinate des gewählten Punktes fest");
        lblXCoor.BackColor = System.Drawing.SystemColors.Window;
        lblXCoor.BorderStyle = BorderStyle.FixedSingle;
        lblXCoor.Location = new System.Drawing.Point(0, 67);
        lblXCoor.Name = "lblXCoor";
        lblXCoor.Size = new System.Drawing.Size(100, 20);
        lblXCoor.TabIndex = 10;
        lblXCoor.Text = "X-Koordinate";
        lblXCoor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        ttip.SetToolTip(lblXCoor, "Legt die X-Koordinate des gewählten Punktes fest");
        txtYCoor.BorderStyle = BorderStyle.FixedSingle;
        txtYCoor.Location = new System.Drawing.Point(99, 86);
        txtYCoor.Name = "txtYCoor";
        txtYCoor.Size = new System.Drawing.Size(101, 20);
        txtYCoor.TabIndex = 5;
        txtYCoor.Text = "txtYCoor";
        ttip.SetToolTip(txtYCoor, "Legt die Y-Koordinate des gewählten Punktes fest");
        lblYCoor.BackColor = System.Drawing.SystemColors.Window;
        lblYCoor.BorderStyle = BorderStyle.FixedSingle;
        lblYCoor.Location = new System.Drawing.Point(0, 86);
        lblYCoor.Name = "lblYCoor";
        lblYCoor.Size = new System.Drawing.Size(100, 20);
        lblYCoor.TabIndex = 12;
        lblYCoor.Text = "Y-Koordinate";
        lblYCoor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        ttip.SetToolTip(lblYCoor, "Legt die Y-Koordinate des gewählten Punktes fest");
        txtZCoor.BorderStyle = BorderStyle.FixedSingle;
        txtZCoor.Location = new System.Drawing.Point(99, 105);
        txtZCoor.Name = "txtZCoor";
        txtZCoor.Size = new System.Drawing.Size(101, 20);
        txtZCoor.TabIndex = 6;
        txtZCoor.Text = "txtZCoor";
        ttip.SetToolTip(txtZCoor, "Legt die Z-Koordinate des gewählten Punktes fest");
        lblZCoor.BackColor = System.Drawing.SystemColors.Window;
        lblZCoor.BorderStyle = BorderStyle.FixedSingle;
        lblZCoor.Location = new System.Drawing.Point(0, 105);
        lblZCoor.Name = "lblZCoor";
        lblZCoor.Size = new System.Drawing.Size(100, 20);
        lblZCoor.TabIndex = 14;
        lblZCoor.Text = "Z-Koordinate";
        lblZCoor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        ttip.SetToolTip(lblZCoor, "Legt die Z-Koordinate des gewählten Punktes fest");
        btnPickCoords.Image = (System.Drawing.Image)resources.GetObject("btnPickCoords.Image");
        btnPickCoords.Location = new System.Drawing.Point(174, 153);
        btnPickCoords.Name = "btnPickCoords";
        btnPickCoords.Size = new System.Drawing.Size(26, 25);
        btnPickCoords.TabIndex = 7;
        ttip.SetToolTip(btnPickCoords, "Ändert die Position des Punktes durch Auswahl in der Zeichnung");
        lblMessage.BackColor = System.Drawing.SystemColors.Info;
        lblMessage.BorderStyle = BorderStyle.FixedSingle;
        lblMessage.Location = new System.Drawing.Point(0, 153);
        lblMessage.Name = "lblMessage";
        lblMessage.Size = new System.Drawing.Size(153, 30);
        lblMessage.TabIndex = 15;
        lblMessage.Text = "Hilfspunkt an den Grenzen des sichtbaren Bereichs";
        lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        txtSlope.BorderStyle = BorderStyle.FixedSingle;
        txtSlope.Location = new System.Drawing.Point(99, 129);
        txtSlope.Name = "txtSlope";
        txtSlope.Size = new System.Drawing.Size(101, 20);
        txtSlope.TabIndex = 17;
        txtSlope.Text = "txtSlope";
        ttip.SetToolTip(txtSlope, "Legt die Neigung zum nächsten Punkt fest");
        lblSlope.BackColor = System.Drawing.SystemColors.Window;
        lblSlope.BorderStyle = BorderStyle.FixedSingle;
        lblSlope.Location = new System.Drawing.Point(0, 129);
        lblSlope.Name = "lblSlope";
        lblSlope.Size = new System.Drawing.Size(100, 20);
        lblSlope.TabIndex = 16;
        lblSlope.Text = "Neigung";
        lblSlope.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        ttip.SetToolTip(lblSlope, "Legt die Neigung zum nächsten Punkt fest");
        Controls.Add(txtSlope);
        Controls.Add(lblSlope);
        Controls.Add(lblMessage);
        Controls.Add(btnPickCoords);
        Controls.Add(txtZCoor);
        Controls.Add(lblZCoor);
        Controls.Add(txtYCoor);
        Controls.Add(lblYCoor);
        Controls.Add(txtXCoor);
        Controls.Add(lblXCoor);
        Controls.Add(txtHeight);
        Controls.Add(lblHeight);
        Controls.Add(txtOwnStation);
        Controls.Add(lblOwnStation);
        Controls.Add(txtStation);
        Controls.Add(lblStation);
        Controls.Add(txtDescription);
        Controls.Add(lblDescription);
        Name = "UsrCtrlTerrVert";
        Size = new System.Drawing.Size(200, 196);
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// DisplayVertex and StoreVertex dereference _Opt.ITerr, so this has to run before either of
    /// them.
    /// </summary>
    public void Initialize(ref C123SECTOPT opt)
    {
        _Opt = opt;
    }

    /// <summary>
    /// Returns data of the stored vertex; the index check is a Debug.Assert only, so release builds
    /// return whatever _TerrVertex holds.
    /// </summary>
    public double VertStation()
    {

        System.Diagnostics.Debug.Assert(_iVertexIndex >= 0);
        return _TerrVertex.dStation;
    }

    public double VertHeight()
    {

        System.Diagnostics.Debug.Assert(_iVertexIndex >= 0);
        return _TerrVertex.dZ;
    }

    /// <summary>
    /// In 2D only the height row shows, and it sits at Y 67 where the X row would be; slope, pick
    /// button and message move up so no gap is left. In 3D the X/Y/Z rows show and the constant
    /// positions apply.
    /// </summary>
    private void SetVertexDimension(bool b2d)
    {
        lblHeight.Visible = b2d;
        txtHeight.Visible = b2d;
        lblXCoor.Visible = !b2d;
        txtXCoor.Visible = !b2d;
        lblYCoor.Visible = !b2d;
        txtYCoor.Visible = !b2d;
        lblZCoor.Visible = !b2d;
        txtZCoor.Visible = !b2d;
        int x = btnPickCoords.Location.X;
        if (b2d)
        {
            lblSlope.Location = new System.Drawing.Point(0, 91);
            txtSlope.Location = new System.Drawing.Point(txtSlope.Location.X, 91);
            btnPickCoords.Location = new System.Drawing.Point(x, 115);
            lblMessage.Location = new System.Drawing.Point(0, 145);
        }
        else
        {
            lblSlope.Location = new System.Drawing.Point(0, SLOPE_FIELDS_LOCATION_Y);
            txtSlope.Location = new System.Drawing.Point(txtSlope.Location.X, SLOPE_FIELDS_LOCATION_Y);
            btnPickCoords.Location = new System.Drawing.Point(x, PICK_COORDS_BUTTON_LOCATION_Y);
            lblMessage.Location = new System.Drawing.Point(0, MESSAGE_LABEL_LOCATION_Y);
        }
    }

    /// <summary>
    /// Editable only when a vertex is selected and it is real (bReal nonzero); otherwise the fields
    /// stay read-only, gray and the pick button is disabled. With no selection all texts are
    /// cleared and the message hidden.
    /// </summary>
    private void EnableControls()
    {
        if (!_bHasSelection)
        {
            txtDescription.Text = "";
            txtHeight.Text = "";
            txtXCoor.Text = "";
            txtYCoor.Text = "";
            txtZCoor.Text = "";
            txtSlope.Text = "";
            lblMessage.Visible = false;
        }
        bool flag = _TerrVertex.bReal != 0;
        bool flag2 = _bHasSelection && flag;
        System.Drawing.Color color = (flag2 ? System.Drawing.SystemColors.WindowText : System.Drawing.SystemColors.GrayText);
        lblDescription.Enabled = _bHasSelection && flag;
        txtDescription.ReadOnly = !flag2;
        lblHeight.Enabled = _bHasSelection && flag;
        txtHeight.ReadOnly = !flag2;
        lblXCoor.Enabled = _bHasSelection && flag;
        txtXCoor.ReadOnly = !flag2;
        lblYCoor.Enabled = _bHasSelection && flag;
        txtYCoor.ReadOnly = !flag2;
        lblZCoor.Enabled = _bHasSelection && flag;
        txtZCoor.ReadOnly = !flag2;
        // The slope is derived, never entered, so it stays read-only and gray in every case.
        lblSlope.Enabled = false;
        txtSlope.ReadOnly = true;
        txtDescription.ForeColor = color;
        txtHeight.ForeColor = color;
        txtXCoor.ForeColor = color;
        txtYCoor.ForeColor = color;
        txtZCoor.ForeColor = color;
        txtSlope.ForeColor = System.Drawing.SystemColors.GrayText;
        txtDescription.BackColor = System.Drawing.SystemColors.Window;
        txtHeight.BackColor = System.Drawing.SystemColors.Window;
        txtXCoor.BackColor = System.Drawing.SystemColors.Window;
        txtYCoor.BackColor = System.Drawing.SystemColors.Window;
        txtZCoor.BackColor = System.Drawing.SystemColors.Window;
        txtSlope.BackColor = System.Drawing.SystemColors.Window;
        btnPickCoords.Enabled = _bHasSelection && flag;
        // These run last and read the allow flags set by DisplayVertex.
        EnableStation();
        EnableOwnStation();
    }

    private void EnableStation()
    {
        // With no selection DisplayVertex has already cleared the allow flag, which the assertion
        // checks.
        if (!_bHasSelection)
        {
            txtStation.Text = "";
            System.Diagnostics.Debug.Assert(!_bAllowStationChange);
        }
        if (_bAllowStationChange)
        {
            txtStation.ForeColor = System.Drawing.SystemColors.WindowText;
        }
        else
        {
            txtStation.ForeColor = System.Drawing.SystemColors.GrayText;
        }
        lblStation.Enabled = _bAllowStationChange;
        // Read-only unless a change is allowed and a vertex is selected.
        txtStation.ReadOnly = !_bAllowStationChange || !_bHasSelection;
        txtStation.BackColor = System.Drawing.SystemColors.Window;
    }

    private void EnableOwnStation()
    {
        if (!_bHasSelection)
        {
            txtOwnStation.Text = "";
            System.Diagnostics.Debug.Assert(!_bAllowOwnStationChange);
        }
        if (_bAllowOwnStationChange)
        {
            txtOwnStation.ForeColor = System.Drawing.SystemColors.WindowText;
        }
        else
        {
            txtOwnStation.ForeColor = System.Drawing.SystemColors.GrayText;
        }
        lblOwnStation.Enabled = _bAllowOwnStationChange;
        txtOwnStation.ReadOnly = !_bAllowOwnStationChange || !_bHasSelection;
        txtOwnStation.BackColor = System.Drawing.SystemColors.Window;
    }

    /// <summary>
    /// Shows the message unless the vertex is both real and valid; a non-real vertex takes
    /// precedence over an invalid one for the text.
    /// </summary>
    private void ShowVertMessage(bool bReal, bool bValid)
    {
        bool bTest = !(bReal && bValid);
        lblMessage.Visible = bTest;
        if (!bReal)
        {
            lblMessage.Text = "Hilfspunkt an den Grenzen des sichtbaren Bereichs";
        }
        else if (!bValid)
        {
            lblMessage.Text = "Punkt konnte nicht verarbeitet werden";
        }
    }

    private void btnPickCoords_Click(object sender, EventArgs e)
    {
        // Copies the delegate first so a handler removed on another thread between check and call
        // cannot leave a null to invoke.
        PickVertexEventHandler pickVertexEvent = PickVertexEvent;
        if (pickVertexEvent != null)
        {
            pickVertexEvent(this, new EventArgs());
        }
    }

    /// <summary>
    /// Rise over horizontal XY distance as a plain ratio; coincident XY points give a zero divisor.
    /// </summary>
    private object GetSlopeToOtherVertex(
        ref Interop.C123YardXRXLib.C123COMTerrainVertex p0,
        ref Interop.C123YardXRXLib.C123COMTerrainVertex p1)
    {
        double num = Math.Sqrt((p0.dX - p1.dX) * (p0.dX - p1.dX) + (p0.dY - p1.dY) * (p0.dY - p1.dY));
        return (p1.dZ - p0.dZ) / num;
    }

    /// <summary>
    /// Shows one vertex (index -1: none): description, station, own station, height or x/y/z and
    /// the slope to the next vertex.
    /// </summary>
    public void DisplayVertex(Interop.C123YardXRXLib.C123COMTerrainVertex vertex, short iIndex)
    {
        _TerrVertex = vertex;
        _iVertexIndex = iIndex;
        _bHasSelection = iIndex >= 0;
        // Layout and editability are settled before the early return, so an empty selection still
        // gets the right rows and cleared fields.
        bool b2d = _Opt.ITerr.ThirdDimension == 0;
        SetVertexDimension(b2d);
        _bAllowStationChange = false;
        _bAllowOwnStationChange = false;
        EnableControls();
        if (!_bHasSelection)
        {
            return;
        }
        _dStation = vertex.dStation;
        _dOwnStation = vertex.dOwnStation;
        _dX = vertex.dX;
        _dY = vertex.dY;
        _dZ = vertex.dZ;
        _dHeight = vertex.dZ;
        txtDescription.Text = vertex.cDescription;
        txtStation.Text = _dStation.ToString(C123SECTOPT.StationFormat);
        // Left blank when the terrain has no own stationing.
        txtOwnStation.Text = _Opt.ITerr.OwnStation != 0 ? _dOwnStation.ToString(C123SECTOPT.StationFormat) : "";
        txtHeight.Text = _dHeight.ToString(C123SECTOPT.CoordFormat);
        txtXCoor.Text = _dX.ToString(C123SECTOPT.CoordFormat);
        txtYCoor.Text = _dY.ToString(C123SECTOPT.CoordFormat);
        txtZCoor.Text = _dZ.ToString(C123SECTOPT.CoordFormat);
        // Slope uses station difference to the next vertex, e.g. station 10 at Z 100 and next
        // station 14 at Z 101 give 1 / 4 * 100 = 25, shown as "25.00 %". The last vertex and equal
        // stations keep 0.
        _dSlope = 0;
        if (iIndex + 1 < _Opt.ITerr.VertexCount)
        {
            // The checked cast throws OverflowException if index + 1 leaves the short range.
            var next = _Opt.ITerr[checked((short)(iIndex + 1))];
            double dist = next.dStation - vertex.dStation;
            if (dist != 0)
                _dSlope = (next.dZ - vertex.dZ) / dist * 100.0;
        }
        txtSlope.Text = _dSlope.ToString("#0.00") + " %";
        // Visible only for a real but invalid vertex; its text is left as previously set.
        lblMessage.Visible = vertex.bValid == 0 && vertex.bReal != 0;
    }

    /// <summary>
    /// Writes the height (2D) or the coordinates (3D) of the shown real vertex back.
    /// </summary>
    public void StoreVertex()
    {
        // Only a selected real vertex is written; auxiliary vertices and empty selections are
        // ignored.
        if (_iVertexIndex < 0 || !_bHasSelection || _TerrVertex.bReal == 0)
            return;
        double x = _TerrVertex.dX, y = _TerrVertex.dY, z;
        if (_Opt.ITerr.ThirdDimension == 0)
        {
            z = Convert.ToDouble(txtHeight.Text);
        }
        else
        {
            x = Convert.ToDouble(txtXCoor.Text);
            y = Convert.ToDouble(txtYCoor.Text);
            z = Convert.ToDouble(txtZCoor.Text);
        }
        // Exact comparison skips the update when nothing changed, e.g. 2D height "101.5" against
        // stored Z 101.0 leads to UpdateVertex3d(index, X, Y, 101.5).
        if (x == _TerrVertex.dX && y == _TerrVertex.dY && z == _TerrVertex.dZ)
            return;
        _Opt.ITerr.UpdateVertex3d(_iVertexIndex, x, y, z);
        // Re-reading keeps _TerrVertex equal to what the terrain now holds, so the next call
        // compares against the updated values.
        _TerrVertex = _Opt.ITerr[_iVertexIndex];
    }
}
