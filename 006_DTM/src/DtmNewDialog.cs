/*
 * Collects terrain-model input from the drawing, passes it to the shared DtmManager.Instance, and
 * turns the user's choice of follow-up action into a result the caller reads after the form
 * closes. The selection handlers read picked entities into the public point, breakline and
 * boundary lists and update the count labels through refreshDefinitions. triangulateBtn copies
 * those lists into the manager and runs the triangulation, while create, rename, delete, draw and
 * the ASCII export act on the manager directly. Most other buttons only set Operation, and where
 * needed FilePath or SecondDtm, then close the form. dtmInfoList and selectedDtmNumOfVertices are
 * refreshed by RefreshDtmList and guard those actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;

namespace DTM
{
    public partial class DtmNewDialog : Form
    {
        #region Klassenvariablen

        /// <summary>
        /// Kept in step with selectDrawCB: the combo handler sets it from the item text, and
        /// SetDrawType sets both.
        /// </summary>
        public DrawType drawType;
        public List<List<Point2d>> InnerPolylinesList;
        public List<List<Point2d>> OuterPolylinesList;
        public List<Point3d> PointsList;
        /// <summary>
        /// One LineInfo3D per straight segment taken from lines and polylines; kept apart from the
        /// face edges so each selection button replaces only its own list.
        /// </summary>
        public List<LineInfo3D> BreaklinesList;
        public List<LineInfo3D> BreaklinesFromFacesList;
        /// <summary>
        /// Vertex count of the DTM shown in selectDtmCB; zero blocks flip, draw, drape, options,
        /// slope, intersection, mass and marking.
        /// </summary>
        private int selectedDtmNumOfVertices;
        /// <summary>
        /// Snapshot from DtmManager, in the same order as the selectDtmCB items, so a combo index
        /// can be used directly as an index into this list.
        /// </summary>
        private List<DtmObjectInfo> dtmInfoList;

        public DtmOperation Operation = DtmOperation.None;
        public string FilePath = "";
        public string SecondDtm = "";

        /// <summary>
        /// These counters feed the three Definition labels; definitionBreaklines and
        /// definitionFacesBreaklines count picked entities, not the segments stored in the lists.
        /// </summary>
        private int definitionPoints;
        private int definitionBreaklines;
        private int definitionFacesBreaklines;

        #endregion Klassenvariablen

        #region Konstruktor

        public DtmNewDialog()
        {
            InitializeComponent();
            InnerPolylinesList = new List<List<Point2d>>();
            OuterPolylinesList = new List<List<Point2d>>();
            PointsList = new List<Point3d>();
            BreaklinesList = new List<LineInfo3D>();
            BreaklinesFromFacesList = new List<LineInfo3D>();
            // Setting the index raises SelectedIndexChanged, which also sets drawType and enables
            // the options button for this item.
            selectDrawCB.SelectedIndex = 3; // Mesh
            drawType = DrawType.PolyFaceMesh;
            // Runs last because selecting the active DTM in the combo can reach
            // refreshDefinitions(true), which calls Clear on the lists created above.
            RefreshDtmList();
        }

        #endregion Konstruktor

        #region Eventhandler

        private void selectPointsBtn_Click(object sender, EventArgs e)
        {
            // Each click replaces the point list instead of adding to it, so a second pick
            // discards the first.
            var ss = ObjectSelector.SelectMultipleEntities();
            PointsList = new List<Point3d>();

            System.Diagnostics.Debug.WriteLine("Prosao");

            ObjectId[] items = ss.GetObjectIds();
            using (Transaction tr = Helper.database.TransactionManager.StartTransaction())
            {
                foreach (var item in items)
                {
                    var entity = tr.GetObject(item, OpenMode.ForRead) as Entity;

                    Point3d? point = null;
                    // Only these entity kinds give a point; any other selected entity is skipped
                    // without error.
                    switch (entity)
                    {
                        case DBPoint dbPoint:
                            point = dbPoint.Position;
                            break;
                        // A block reference counts only when br.IsValidName() returns true.
                        case BlockReference br when br.IsValidName():
                            point = br.Position;
                            break;
                        case Circle c:
                            point = c.Center;
                            break;
                        case DBText dt:
                            point = dt.Position;
                            break;
                        case MText mt:
                            point = mt.Location;
                            break;
                    }

                    if (point.HasValue)
                        PointsList.Add(point.Value);
                }
                tr.Commit();
            }
            // The label shows the points actually read, which can be fewer than the entities
            // picked.
            definitionPoints = PointsList.Count();
            refreshDefinitions();
        }

        private void selectBreaklinesBtn_Click(object sender, EventArgs eventArg)
        {
            var ss = ObjectSelector.SelectMultipleEntities();
            var breaklines = new List<LineInfo3D>();
            int entityCounter = 0;
            ObjectId[] items = ss.GetObjectIds();
            using (Transaction tr = Helper.database.TransactionManager.StartTransaction())
            {
                foreach (var item in items)
                {
                    var entity = tr.GetObject(item, OpenMode.ForRead) as Entity;

                    switch(entity)
                    {
                        case Line line:
                            // The entity is counted before the degenerate check, so a zero-length
                            // line still raises the label count while adding no breakline.
                            entityCounter++;
                            // A line whose two ends give the same result from Helper.ToPoint2d_Em
                            // has no usable direction and is skipped; continue moves on to the
                            // next selected entity.
                            if (Helper.ToPoint2d_Em(line.StartPoint) == Helper.ToPoint2d_Em(line.EndPoint))
                                continue;
                            breaklines.Add(new LineInfo3D(line.StartPoint, line.EndPoint));
                            break;
                        case Polyline3d polyline3D:
                            entityCounter++;
                            // A simple 3D polyline is split at its own vertices into consecutive
                            // segments, leaving out any pair with equal positions.
                            if (polyline3D.PolyType == Poly3dType.SimplePoly)
                            {
                                var vertices = new List<PolylineVertex3d>();
                                foreach (ObjectId oId in polyline3D)
                                {
                                    var vertex = (PolylineVertex3d)oId.GetObject(OpenMode.ForRead);
                                    vertices.Add(vertex);
                                }
                                for (int i = 0; i < vertices.Count - 1; i++)
                                {
                                    if (vertices[i].Position == vertices[i + 1].Position)
                                        continue;
                                    breaklines.Add(new LineInfo3D(vertices[i].Position, vertices[i + 1].Position));
                                }
                            }
                            else
                            {
                                // Other 3D polyline types are sampled every 0.5 drawing units
                                // along the curve. Example: length 1.2 gives distances 0, 0.5, 1.0
                                // and 1.2, so four points and three segments. The last step is
                                // clamped to Length, so the equality test ends the loop; a length
                                // of 0 yields one point and no segments.
                                var distance = 0.5;
                                var currentDistance = 0.0;
                                var segments = new List<Point3d>();
                                while (true)
                                {
                                    segments.Add(polyline3D.GetPointAtDist(currentDistance));
                                    if (currentDistance == polyline3D.Length)
                                        break;
                                    if (currentDistance + distance > polyline3D.Length)
                                        currentDistance = polyline3D.Length;
                                    else
                                        currentDistance = currentDistance + distance;
                                }
                                for (int i = 0; i < segments.Count - 1; i++)
                                {
                                    if (segments[i] == segments[i + 1])
                                        continue;
                                    breaklines.Add(new LineInfo3D(segments[i], segments[i + 1]));
                                }
                            }
                            break;
                        case Polyline polyline:
                            entityCounter++;
                            // An open polyline with n vertices has n-1 segments; a closed one has
                            // n, the last running back to the first vertex.
                            var numOfVertices = polyline.NumberOfVertices;
                            if (!polyline.Closed)
                                numOfVertices--;
                            for (int i = 0; i < numOfVertices; i++)
                            {
                                if (polyline.GetSegmentType(i) == SegmentType.Line)
                                {
                                    var segment = polyline.GetLineSegmentAt(i);
                                    if (Helper.ToPoint2d_Em(segment.StartPoint) == Helper.ToPoint2d_Em(segment.EndPoint))
                                        continue;
                                    breaklines.Add(new LineInfo3D(segment.StartPoint, segment.EndPoint));
                                }
                                else if (polyline.GetSegmentType(i) == SegmentType.Arc)
                                {
                                    // An arc segment is stored as its chord from start to end
                                    // point, so the bulge does not reach the breakline.
                                    var segment = polyline.GetArcSegmentAt(i);
                                    if (Helper.ToPoint2d_Em(segment.StartPoint) == Helper.ToPoint2d_Em(segment.EndPoint))
                                        continue;
                                    breaklines.Add(new LineInfo3D(segment.StartPoint, segment.EndPoint));
                                }
                                else
                                    continue;
                            }
                            break;
                    }
                }
            }
            // Replaces the previous breakline selection; breaklines from faces are kept separately
            // and survive this.
            BreaklinesList = breaklines;
            definitionBreaklines = entityCounter;
            refreshDefinitions();
        }

        private void selectFacesBtn_Click(object sender, EventArgs e)
        {
            var ss = ObjectSelector.SelectMultipleEntities();
            BreaklinesFromFacesList = new List<LineInfo3D>();
            int entityCounter = 0;
            using (Transaction tr = Helper.database.TransactionManager.StartTransaction())
            {
                foreach (var item in ss)
                {
                    var entity = tr.GetObject(item.ObjectId, OpenMode.ForRead) as Entity;
                    if (entity is Face face)
                    {
                        entityCounter++;
                        // Each face gives its three edges 0-1, 1-2 and 2-0; a fourth vertex is not
                        // read. Example: 4 faces give a label count of 4 and 12 breaklines.
                        BreaklinesFromFacesList.Add(new LineInfo3D(face.GetVertexAt(0), face.GetVertexAt(1)));
                        BreaklinesFromFacesList.Add(new LineInfo3D(face.GetVertexAt(1), face.GetVertexAt(2)));
                        BreaklinesFromFacesList.Add(new LineInfo3D(face.GetVertexAt(2), face.GetVertexAt(0)));
                    }
                }
            }
            definitionFacesBreaklines = entityCounter;
            refreshDefinitions();
        }

        private void outerBoundaryBtn_Click(object sender, EventArgs e)
        {
            var ss = ObjectSelector.SelectMultipleEntities();
            // The outer-boundary button fills InnerPolylinesList and shows its count in
            // outerBoundaryLB; refreshDefinitions and triangulateBtn use the same pairing, so all
            // three must change together.
            InnerPolylinesList = new List<List<Point2d>>();

            // Selected entities that PolylineReader does not accept as a polyline are ignored, and
            // each accepted polyline becomes one boundary ring of 2D points.
            foreach (var item in ss)
            {
                if (PolylineReader.IsAnyPolyline(item.ObjectId))
                {
                    var points = PolylineReader.ReadAnyPolylinePoints2d(item.ObjectId);
                    InnerPolylinesList.Add(points);
                }
            }

            outerBoundaryLB.Text = InnerPolylinesList.Count.ToString();
        }

        private void innerBoundaryBtn_Click(object sender, EventArgs e)
        {
            var ss = ObjectSelector.SelectMultipleEntities();
            // Mirror of the outer handler: the inner-boundary button fills OuterPolylinesList and
            // shows its count in innerBoundaryLB.
            OuterPolylinesList = new List<List<Point2d>>();

            foreach (var item in ss)
            {
                if (PolylineReader.IsAnyPolyline(item.ObjectId))
                {
                    var points = PolylineReader.ReadAnyPolylinePoints2d(item.ObjectId);
                    OuterPolylinesList.Add(points);
                }
            }

            innerBoundaryLB.Text = OuterPolylinesList.Count.ToString();
        }

        private void importXmlBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "XML format files (*.xml)|*.xml";
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The import itself runs in the caller after Close, using FilePath and Operation.
                FilePath = openFileDialog1.FileName;
                Operation = DtmOperation.ImportXml;
                this.Close();
            }
        }

        private void exportXmlBtn_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "XML format files (*.xml)|*.xml";
            sfd.RestoreDirectory = true;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                FilePath = sfd.FileName;
                Operation = DtmOperation.ExportXml;
                this.Close();
            }
        }

        private void triangulateBtn_Click(object sender, EventArgs e)
        {
            // Rejected only when all sources are too thin at once: e.g. 2 points with one
            // breakline are accepted, while 2 points with no lines show the message.
            if (PointsList.Count < 3 && BreaklinesList.Count == 0 && BreaklinesFromFacesList.Count == 0)
                MessageBox.Show("Bitte mehr Elemente wählen!");
            else
            {
                //Call to the DtmManagerClass!
                DtmManager.Instance.DrawTypeValue = drawType;
                // ToList hands the manager new lists, so a later refreshDefinitions(true) that
                // clears the dialog's lists does not empty the manager's input.
                DtmManager.Instance.InnerBoundaryList = InnerPolylinesList.ToList();
                DtmManager.Instance.OuterBoundaryList = OuterPolylinesList.ToList();
                DtmManager.Instance.SelectedPointsList = PointsList.ToList();
                // Line breaklines and face edges go to the manager as one combined list.
                DtmManager.Instance.SelectedBreaklinesList = BreaklinesList.Concat(BreaklinesFromFacesList).ToList();
                // The triangulation runs on a worker task, and Wait holds the UI thread until it
                // ends, so RefreshDtmList afterwards sees the new vertex count.
                var tinTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    DtmManager.Instance.DelaunayTriangulation();
                });
                tinTask.Wait();
                RefreshDtmList();
            }
        }

        private void flipBtn_Click(object sender, EventArgs e)
        {
            if (selectedDtmNumOfVertices == 0)
                MessageBox.Show("Keine Elemente im Modell!");
            else
            {
                // The flip itself runs in the caller once the form has closed.
                Operation = DtmOperation.FlipEdge;
                this.Close();
            }
        }

        private void drawBtn_Click(object sender, EventArgs e)
        {
            if (selectedDtmNumOfVertices == 0)
                MessageBox.Show("Keine Elemente im Modell!");
            else
            {
                if (drawType == DrawType.PolyFaceMesh || drawType == DrawType.Faces)
                {
                    // A MaxSideLength of 0 skips the validity check; any other value must pass
                    // IsFilterValid for mesh or face drawing to start.
                    if (DrawOptions.MaxSideLength != 0)
                    {
                        if (!DrawOptions.IsFilterValid(DrawOptions.MaxSideLength))
                        {
                            MessageBox.Show("Maximale Seitenlänge ist zu kurz, Erstellen des DGMs nicht möglich!");
                            return;
                        }
                    }
                }
                // Pushes the current choice into the manager right before drawing, since the combo
                // handler only changes the local field.
                DtmManager.Instance.DrawTypeValue = drawType;
                DtmManager.Instance.Draw();
            }
        }

        private void drapeBtn_Click(object sender, EventArgs e)
        {
            if (selectedDtmNumOfVertices == 0)
                MessageBox.Show("Keine Elemente im Modell!");
            else
            {
                Operation = DtmOperation.Drape;
                this.Close();
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Closing through this button leaves no operation for the caller to run.
            Operation = DtmOperation.None;
            this.Close();
        }

        private void selectDrawCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;
            // Matches on the item text, so these strings must stay identical to the items added to
            // selectDrawCB; an unknown text leaves drawType unchanged.
            switch (combo.Text)
            {
                case "Keine":
                    drawType = DrawType.None;
                    // The options button is enabled only for the types that drawOptionsBtn_Click
                    // has a dialog for: faces, polyface mesh, grid and isolines.
                    drawOptionsBtn.Enabled = false;
                    break;

                case "Linien":
                    drawType = DrawType.Lines;
                    drawOptionsBtn.Enabled = false;
                    break;

                case "3D-Flächen":
                    drawType = DrawType.Faces;
                    drawOptionsBtn.Enabled = true;
                    break;

                case "Vielflächennetz":
                    drawType = DrawType.PolyFaceMesh;
                    drawOptionsBtn.Enabled = true;
                    break;

                case "SubD Mesh":
                    drawType = DrawType.SubDMesh;
                    drawOptionsBtn.Enabled = false;
                    break;

                case "Umring":
                    drawType = DrawType.ConvexHull;
                    drawOptionsBtn.Enabled = false;
                    break;

                case "Vierecksnetz/Grid":
                    drawType = DrawType.Grid;
                    drawOptionsBtn.Enabled = true;
                    break;

                case "Höhenschichten":
                    drawType = DrawType.Isolines;
                    drawOptionsBtn.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Lets a caller preset the draw type; each index must match the item order in
        /// selectDrawCB, and setting it raises the combo handler, which also updates the options
        /// button.
        /// </summary>
        public void SetDrawType(DrawType dType)
        {
            drawType = dType;
            switch (dType)
            {
                case DrawType.None:
                    selectDrawCB.SelectedIndex = 0;
                    break;

                case DrawType.Lines:
                    selectDrawCB.SelectedIndex = 1;
                    break;

                case DrawType.Faces:
                    selectDrawCB.SelectedIndex = 2;
                    break;

                case DrawType.PolyFaceMesh:
                    selectDrawCB.SelectedIndex = 3;
                    break;

                case DrawType.SubDMesh:
                    selectDrawCB.SelectedIndex = 4;
                    break;

                case DrawType.ConvexHull:
                    selectDrawCB.SelectedIndex = 5;
                    break;

                case DrawType.Grid:
                    selectDrawCB.SelectedIndex = 6;
                    break;

                case DrawType.Isolines:
                    selectDrawCB.SelectedIndex = 7;
                    break;
            }
        }

        private void drawOptionsBtn_Click(object sender, EventArgs e)
        {
            if (selectedDtmNumOfVertices == 0)
                MessageBox.Show("Keine Elemente im Modell!");
            else
            {
                // Opens the dialog that matches the current draw type as a modal dialog of the
                // host application; the settings it holds are read when drawing.
                if (drawType == DrawType.Grid)
                {
                    GridOptions optionsForm = new GridOptions();
                    Bricscad.ApplicationServices.Application.ShowModalDialog(optionsForm);
                }
                if (drawType == DrawType.Isolines)
                {
                    IsolinesOptions optionsForm = new IsolinesOptions();
                    Bricscad.ApplicationServices.Application.ShowModalDialog(optionsForm);
                }
                if (drawType == DrawType.PolyFaceMesh || drawType == DrawType.Faces)
                {
                    DrawOptions optionsForm = new DrawOptions();
                    Bricscad.ApplicationServices.Application.ShowModalDialog(optionsForm);
                }
            }
        }

        #endregion Eventhandler

        private void createDtmBtn_Click(object sender, EventArgs e)
        {
            // An empty name is rejected; a name of only spaces is accepted.
            if (dtmNameTB.Text == "")
                MessageBox.Show("Bitte Namen für Horizont eingeben!");
            else
            {
                //Check if such a DTM already exists...
                foreach (var dtm in dtmInfoList)
                {
                    // Case-sensitive compare against the last snapshot; a name differing only in
                    // case is allowed.
                    if (dtmNameTB.Text == dtm.Name)
                    {
                        MessageBox.Show("Ein Horizont mit diesem Namen existiert bereits!");
                        return;
                    }
                }

                DtmObject newDtm = new DtmObject();
                newDtm.Name = dtmNameTB.Text;
                DtmManager.Instance.AddDtm(newDtm);
                // The definition lists and counters are reset so input picked for the previous DTM
                // is not carried over to the new one.
                refreshDefinitions(true);
                RefreshDtmList();
                dtmNameTB.Text = "";
            }
        }

        /// <summary>
        /// With reset true, the definition lists are emptied and the counters zeroed before the
        /// labels are rewritten. The boundary labels read the list counts, with "0" when a list is
        /// null, while the other three labels show the counters.
        /// </summary>
        private void refreshDefinitions(bool reset = false)
        {
            if (reset)
            {
                PointsList.Clear();
                BreaklinesList.Clear();
                BreaklinesFromFacesList.Clear();
                InnerPolylinesList?.Clear();
                OuterPolylinesList?.Clear();
                definitionPoints = 0;
                definitionBreaklines = 0;
                definitionFacesBreaklines = 0;
            }
            pointsSelectedLB.Text = definitionPoints.ToString();
            breaklinesSelectedLB.Text = definitionBreaklines.ToString();
            facesSelectedLB.Text = definitionFacesBreaklines.ToString();
            outerBoundaryLB.Text = InnerPolylinesList?.Count.ToString() ?? "0";
            innerBoundaryLB.Text = OuterPolylinesList?.Count.ToString() ?? "0";
        }

        private void renameBtn_Click(object sender, EventArgs e)
        {
            //Check if such a DTM already exists...
            if (dtmNameTB.Text == "")
                MessageBox.Show("Bitte Namen für Horizont eingeben!");
            else if (DtmManager.Instance.ActiveDtm == null)
                MessageBox.Show("Kein aktuelles DGM!");
            else
            {
                // Same case-sensitive duplicate check as in createDtmBtn_Click; it also rejects
                // the DTM's own current name.
                foreach (var dtm in dtmInfoList)
                {
                    if (dtmNameTB.Text == dtm.Name)
                    {
                        MessageBox.Show("Ein Horizont mit diesem Namen existiert bereits!");
                        return;
                    }
                }
                DtmManager.Instance.RenameActiveDtm(dtmNameTB.Text);
                RefreshDtmList();
                dtmNameTB.Text = "";
            }
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            if (DtmManager.Instance.ActiveDtm == null)
                MessageBox.Show("Kein aktuelles DGM!");
            else
            {
                // Definitions are cleared together with the deleted DTM so no stale selection is
                // offered for the next active one.
                DtmManager.Instance.DeleteActiveDtm();
                refreshDefinitions(true);
                RefreshDtmList();
            }
        }

        private void selectDtmCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;
            // The combo index is passed straight to the manager and used on dtmInfoList, relying
            // on RefreshDtmList adding items in list order.
            DtmManager.Instance.SelectActiveDtm(combo.SelectedIndex);
            dtmNumOfPointsLB.Text = "Elemente: " + dtmInfoList[combo.SelectedIndex].NumberOfVertices.ToString();
            selectedDtmNumOfVertices = dtmInfoList[combo.SelectedIndex].NumberOfVertices;

            // Switching DTM discards all picked definitions and resets the counters.
            refreshDefinitions(true);
        }

        private void RefreshDtmList()
        {
            // The combo is rebuilt from the manager each time, and the vertex count is taken from
            // the entry whose name equals the active DTM's name.
            dtmInfoList = DtmManager.Instance.GetDtmListInfo();
            selectDtmCB.Items.Clear();
            if (dtmInfoList.Count > 0)
            {
                foreach (var dtm in dtmInfoList)
                {
                    selectDtmCB.Items.Add(dtm.Name);
                    // Relies on ActiveDtm being set whenever the list is not empty.
                    if (dtm.Name == DtmManager.Instance.ActiveDtm.Name)
                    {
                        dtmNumOfPointsLB.Text = "Elemente: " + dtm.NumberOfVertices.ToString();
                        selectedDtmNumOfVertices = dtm.NumberOfVertices;
                    }
                }
                // With a drop-down list, setting Text to an item's name selects that item, which
                // can raise selectDtmCB_SelectedIndexChanged and with it a reset of the
                // definitions.
                selectDtmCB.Text = DtmManager.Instance.ActiveDtm.Name;
            }
            else
            {
                // With no DTM the counter is zeroed so the guarded buttons refuse to run.
                dtmNumOfPointsLB.Text = "Elemente: 0";
                selectedDtmNumOfVertices = 0;
            }
        }

        private void slopeBtn_Click(object sender, EventArgs e)
        {
            if (selectedDtmNumOfVertices == 0)
                MessageBox.Show("Keine Elemente im Modell!");
            else
            {
                SlopeDialog slopeDialog = new SlopeDialog();
                Bricscad.ApplicationServices.Application.ShowModalDialog(slopeDialog);
                // The slope parameters stay with the SlopeDialog; this form only records the
                // operation.
                if (slopeDialog.Operation == 0) return; //aborted!

                Operation = DtmOperation.CreateSlope;
                this.Close();
            }
        }

        private void intersectTerrainBtn_Click(object sender, EventArgs e)
        {
            // Intersection needs a second DTM, so at least two entries in dtmInfoList.
            if (selectedDtmNumOfVertices == 0)
                MessageBox.Show("Keine Elemente im Modell!");
            else if (dtmInfoList.Count < 2)
                MessageBox.Show("Diese Funktion erwartet einen 2. Horizont!");
            else
            {
                IntersectionDialog intersectionDialog = new IntersectionDialog(DtmManager.Instance.ActiveDtm.Name);
                Bricscad.ApplicationServices.Application.ShowModalDialog(intersectionDialog);
                if (intersectionDialog.Operation == 0) return; //aborted!
                SecondDtm = intersectionDialog.SelectedDtm;

                Operation = DtmOperation.DtmIntersection;
                this.Close();
            }
        }

        private void massCalculationBtn_Click(object sender, EventArgs e)
        {
            if (selectedDtmNumOfVertices == 0)
                MessageBox.Show("Keine Elemente im Modell!");
            else
            {
                MassDialog massDialog = new MassDialog(DtmManager.Instance.ActiveDtm.Name);
                Bricscad.ApplicationServices.Application.ShowModalDialog(massDialog);
                if (massDialog.Operation == 0) return; //aborted!
                // The static MassCalculation fields are filled here, before Close, so the caller's
                // calculation finds them set.
                SecondDtm = massDialog.SelectedDtm;
                MassCalculation.FilePath = massDialog.FilePath;
                MassCalculation.ReportFile = massDialog.ReportFile;
                MassCalculation.DTMParams = massDialog.CreateParams;

                // A single-DTM run leads to a readable export, while two DTMs lead to the mass
                // calculation.
                if (!massDialog.SingleDtm)
                {
                    Operation = DtmOperation.CalculateMass;
                    this.Close();
                }
                else
                {
                    Operation = DtmOperation.ExportReadable;
                    this.Close();
                }
            }
        }

        private void importRebBtn_Click(object sender, EventArgs e)
        {
            // No filter is set, so any file can be picked for the REB import.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                FilePath = openFileDialog1.FileName;
                Operation = DtmOperation.ImportReb;
                this.Close();
            }
        }

        /// <summary>
        /// Asked before the REB export; with no subscriber the invoke yields false and nothing
        /// happens, and with several, the last handler's result decides.
        /// </summary>
        public event Func<bool> RebFileToBeSelected;

        private void exportRebBtn_Click(object sender, EventArgs e)
        {
            bool selectFile = RebFileToBeSelected?.Invoke() ?? false;
            if (!selectFile) return;

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "REB format files (*.reb)|*.reb";
            sfd.RestoreDirectory = true;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                FilePath = sfd.FileName;
                Operation = DtmOperation.ExportReb;
                this.Close();
            }
        }

        private void markBtn_Click(object sender, EventArgs e)
        {
            if (selectedDtmNumOfVertices == 0)
                MessageBox.Show("Keine Elemente im Modell!");
            else
            {
                MarkDialog markDialog = new MarkDialog(DtmManager.Instance.ActiveDtm.Name);
                Bricscad.ApplicationServices.Application.ShowModalDialog(markDialog);

                // Each marking choice maps to one operation; the default case, such as a closed
                // dialog with no choice, returns and keeps this form open.
                switch (markDialog.Operation)
                {
                    case MarkDialogOperation.PointNumbering:
                        Operation = DtmOperation.PointNumbering;
                        break;
                    case MarkDialogOperation.FaceNumbering:
                        Operation = DtmOperation.FaceNumbering;
                        break;
                    case MarkDialogOperation.MarkPoint:
                        Operation = DtmOperation.MarkIsolinePoint;
                        break;
                    case MarkDialogOperation.MarkLine:
                        Operation = DtmOperation.MarkLine;
                        break;
                    case MarkDialogOperation.TriangleSideLength:
                        Operation = DtmOperation.TriangleSideLengthMark;
                        break;
                    case MarkDialogOperation.TriangleArea:
                        Operation = DtmOperation.TriangleAreaMark;
                        break;
                    case MarkDialogOperation.TriangleSlopeText:
                        Operation = DtmOperation.TriangleSlopeMarkText;
                        break;
                    case MarkDialogOperation.TriangleSlopeColor:
                        Operation = DtmOperation.TriangleSlopeMarkColor;
                        break;
                    case MarkDialogOperation.TriangleMiddleHeight:
                        // Only this marking needs a second DTM, passed to the caller through
                        // SecondDtm.
                        SecondDtm = markDialog.TriangleMiddleHeightSecondDtm;
                        Operation = DtmOperation.TriangleMiddleHeightMark;
                        break;
                    default:
                        return;
                }
                this.Close();
            }
        }

        private void buttonExportAscii_Click(object sender, EventArgs e)
        {
            // Checks for an active DTM, not for a vertex count, and runs the export in its own
            // modal dialog while this form stays open.
            DtmObject dtm = DtmManager.Instance.ActiveDtm;
            if (dtm == null)
                MessageBox.Show("Kein aktuelles DGM!");
            else
            {
                DTM.AsciiExportDialog exportDialog = new DTM.AsciiExportDialog(dtm);
                Bricscad.ApplicationServices.Application.ShowModalDialog(exportDialog);
            }
        }
    }
}
