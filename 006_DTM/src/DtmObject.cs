/*
 * Holds one triangulated terrain model and runs the commands that build, reload, label, drape onto
 * and draw it in the active drawing. The model is vertices, triangles, undirected edges and a grid
 * of triangle keys. Building runs PrepareInput, Triangulate, Boundary and CreateGrid in that
 * order. Each step reads what the previous one left in the shared fields, and Boundary renumbers
 * vertices so later code can rely on keys 0 to n-1. The three load paths take Triangles and
 * Vertices from saved data, rebuild edges where needed, then rebuild the grid and a fresh DrawDtm
 * that handles drawing and interactive edits. Marking and draping methods only read the model and
 * write new entities on layers named after the model.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using DTM.DTM;
using DTM.DTM.Markings;
using DTM.DTM.Markings.Coloring;
using DTM.DTM.Views;
using DTM.DTM.Views.ColorRangesModels;
using DTM.Draw;
using DTM.Save;
using Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TriangleNet.Geometry;
using Application = Bricscad.ApplicationServices.Application;
using Colors = Teigha.Colors;

namespace DTM
{
    /// <summary>
    /// Instance members hold one model's geometry and build state. The public static marking
    /// settings below are shared by every DtmObject, so changing one affects labels drawn for all
    /// models.
    /// </summary>
    public class DtmObject
    {
        /// <summary>
        /// Appended to every annotation layer name, such as "123_DGM_InfoTXT_PunktName_" followed
        /// by Name, so each model's labels land on layers of their own.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Keyed by triangle index. Each TriangleDtm holds vertex keys P0 to P2 into Vertices and
        /// corner coordinates Point0 to Point2. Triangulate sets the coordinates from Vertices, and
        /// most marking and draping code reads Point0 to Point2 directly instead of looking the
        /// keys up.
        /// </summary>
        public Dictionary<int, TriangleDtm> Triangles { get; set; }
        /// <summary>
        /// Keyed by vertex index. After Boundary the keys run 0..n-1 in insertion order, which
        /// CreateGrid relies on when it reads key 0 and DrawPolyFaceMesh relies on when it turns
        /// keys into 1-based positions.
        /// </summary>
        public Dictionary<int, Point3d> Vertices { get; set; }
        /// <summary>
        /// Each undirected triangle side appears once here, deduplicated by vertex-key pair.
        /// DrapeLine and DrapePlLineSegment scan every entry for crossings with the draped
        /// geometry.
        /// </summary>
        public EdgeDtm[] EdgesArray { get; set; }
        /// <summary>
        /// Bucket grid over the padded extent. Cell [i,j] lists the keys of triangles whose
        /// bounding box overlaps that cell, so a triangle can sit in several cells and a cell can
        /// list triangles that do not actually cover it.
        /// </summary>
        public List<int>[,] TriangleGrid { get; set; }
        /// <summary>
        /// Side length of one grid cell in drawing units. It is read only when CreateGrid runs, so
        /// a change takes effect on the next build or load.
        /// </summary>
        public double GridCellSize = 30;
        /// <summary>
        /// Read only by Boundary. A vertex lying strictly inside any polygon of this list is
        /// removed, together with its triangles. A triangle whose edge midpoint lies inside one of
        /// these polygons is also dropped.
        /// </summary>
        public List<List<Point2d>> InnerBoundaryList = new List<List<Point2d>>();
        /// <summary>
        /// Also read only by Boundary, with the inverse test: vertices and edge midpoints lying
        /// strictly outside any polygon of this list cause removal.
        /// </summary>
        public List<List<Point2d>> OuterBoundaryList = new List<List<Point2d>>();

        /// <summary>
        /// Replaced by a new DrawDtm built with the draw type and this model on every non-empty
        /// load. Edge flips, isoline marks and Draw all go through whichever instance was created
        /// last.
        /// </summary>
        private DrawDtm _drawDtm = new DrawDtm();
        private IsolinesDraw _isolinesDraw = new IsolinesDraw();
        /// <summary>
        /// One instance serves every DtmIntersection call. CalculateMass and ExportReadable, in
        /// contrast, create a new MassCalculation each time.
        /// </summary>
        private TerrainIntersection _terrainIntersectio = new TerrainIntersection();

        /// <summary>
        /// Set to the restored value in SetMemento and to PolyFaceMesh in the XML and Reb loads,
        /// each time just before the drawer is constructed. GetMemento saves the drawer's
        /// DrawTypeValue rather than this field.
        /// </summary>
        public DrawType _drawType = DrawType.PolyFaceMesh;

        /// <summary>
        /// Text height of vertex numbers drawn by PointNumbering; the red colour of that text is
        /// fixed in code.
        /// </summary>
        public static double PointNumberingTextSize = 1;
        /// <summary>
        /// Text height of triangle numbers drawn by FaceNumbering.
        /// </summary>
        public static double FaceNumberingTextSize = 1;
        /// <summary>
        /// TriangleMarkingPrefix and TriangleMarkingSufix are glued around every side-length and
        /// area label. They are not counted when the side-length label is shifted to centre it.
        /// </summary>
        public static string TriangleMarkingPrefix = "";
        public static string TriangleMarkingSufix = "";
        /// <summary>
        /// Text height of side-length and area labels. It also scales the centring shift of
        /// side-length labels.
        /// </summary>
        public static double TriangleMarkingTextSize = 1;
        /// <summary>
        /// Used both as the number of rounding digits and in the F format string, so 3 turns
        /// 7.12345 into "7.123" with trailing zeros kept, as in "2.500".
        /// </summary>
        public static int TriangleMarkingDecimalNumber = 3;
        /// <summary>
        /// Shifts triangle-number text from its anchor point. Side-length labels use no offset at
        /// all.
        /// </summary>
        public static double FaceNumberingOffsetX = 0;
        public static double FaceNumberingOffsetY = 0;
        /// <summary>
        /// Shifts area labels and is also passed to SlopeMarking.MarkSlope.
        /// </summary>
        public static double TriangleOffsetX = 0;
        public static double TriangleOffsetY = 0;
        /// <summary>
        /// When true, side lengths and areas are measured with Z. When false, the corners are
        /// projected onto XY first, so a sloped triangle reports a smaller plan area.
        /// </summary>
        public static bool IsTriangleMarking3D = true;

        /// <summary>
        /// Built by PrepareInput or SetMementoXml and consumed by the following Triangulate call.
        /// SetMemento and SetMementoReb leave it unchanged.
        /// </summary>
        private TriangleNet.Geometry.InputGeometry _input;
        /// <summary>
        /// Set by Triangulate or SetMementoXml and stored by GetMemento. The other two load paths
        /// do not rebuild it.
        /// </summary>
        private TriangleNet.Mesh _mesh;

        /// <summary>
        /// Must be filled before DelaunayTriangulation. PrepareInput reads it without a null check.
        /// </summary>
        public List<Point3d> SelectedPointsList;

        /// <summary>
        /// Must be non-null before DelaunayTriangulation. PrepareInput works on rounded copies of
        /// these entries, so splitting at crossings does not change the objects in this list.
        /// </summary>
        public List<LineInfo3D> SelectedBreaklinesList;

        /// <summary>
        /// Set by CreateGrid to the vertex extent padded by one unit on every side. Grid cell
        /// indices are measured from xMin and yMin.
        /// </summary>
        public double xMin, xMax, yMin, yMax;
        public DtmObject() { }

        /// <summary>
        /// Longest 3D length among breakline edges after rounding, splitting and endpoint snapping
        /// in PrepareInput. It stays at its previous value when there are no breakline edges and
        /// travels through save and load.
        /// </summary>
        public double MaxBreaklineLength = 0;

        #region Transformation Datum

        /// <summary>
        /// Order matters: PrepareInput fills _input from the selected points and breaklines;
        /// Triangulate replaces Vertices, Triangles and EdgesArray; Boundary trims, renumbers and
        /// rebuilds edges; CreateGrid indexes the final triangles.
        /// </summary>
        public void DelaunayTriangulation()
        {
            PrepareInput();
            Triangulate();
            Boundary();
            CreateGrid();
        }

        #endregion

        #region Edit Datum

        /// <summary>
        /// Repeats picks until the selector reports -99, handing each picked point and entity id to
        /// the drawer. Every flip is applied as soon as it is picked.
        /// </summary>
        public void FlipEdge()
        {
            while (true)
            {
                // Reset before each pick because SelectEntity writes the picked id through the ref
                // parameter.
                long id = 0;
                var point = ObjectSelector.SelectEntity(ref id);

                // -99 is the selector's signal to stop, for example when the user ends the pick
                // loop, and the method returns without further action.
                if (id == -99)
                {
                    return;
                }

                // Only the XY of the pick is passed on, together with the id of the picked entity.
                _drawDtm.FlipEdge(this, point.ToPoint2d_Em(), id);
            }
        }

        #endregion

        #region Slope Datum

        /// <summary>
        /// Chooses the open-line slope builder when SlopeDialog.IsOpen is set and the closed-line
        /// builder otherwise. Both receive this model.
        /// </summary>
        public void CreateSlope()
        {
            if (SlopeDialog.IsOpen)
            {
                OpenLineSlope openLineSlope = new OpenLineSlope();
                openLineSlope.CreateSlope(this);
            }
            else
            {
                ClosedLineSlope closedLineSlope = new ClosedLineSlope();
                closedLineSlope.CreateSlope(this);
            }
        }
        #endregion

        #region Isolines Datum
        /// <summary>
        /// Makes a single line selection and passes it to the drawer's line overload of
        /// MarkIsoline. Unlike MarkIsolinePoint it does not loop.
        /// </summary>
        public void MarkLine()
        {
            var selected = ObjectSelector.SelectLine();

            _drawDtm.MarkIsoline(selected);

        }

        /// <summary>
        /// Same pick loop as FlipEdge: each picked point and id goes to the drawer's point overload
        /// of MarkIsoline until the selector returns -99.
        /// </summary>
        public void MarkIsolinePoint()
        {
            while (true)
            {
                long id = 0;
                var point = ObjectSelector.SelectEntity(ref id);

                if (id == -99)
                {
                    return;
                }

                _drawDtm.MarkIsoline(point.ToPoint2d_Em(), id);
            }

        }

        #endregion

        #region Markings Datum
        /// <summary>
        /// Labels vertices 1, 2, 3 and so on in dictionary order. After Boundary's renumbering this
        /// equals key plus one, so vertex key 0 is labelled "1".
        /// </summary>
        public void PointNumbering()
        {
            var n = 1;
            foreach (var p in Vertices)
            {
                var point = p.Value;
                // Text sits 0.2 units right of and above the vertex at the vertex's own Z, so it
                // does not cover the point.
                Helper.DrawText($"{n}", new Point3d(point.X + 0.2, point.Y + 0.2, point.Z), Vector2d.XAxis, $"123_DGM_InfoTXT_PunktName_{Name}", Colors.Color.FromRgb(255, 0, 0), PointNumberingTextSize);
                n++;
            }
        }
        /// <summary>
        /// Numbers triangles from 1 in dictionary order. The number is not the triangle's key,
        /// which Boundary leaves with gaps where triangles were removed.
        /// </summary>
        public void FaceNumbering()
        {

            var n = 1;
            foreach (var t in Triangles)
            {
                var triangle = t.Value;
                // The anchor is the midpoint between the midpoint of side 0-1 and corner 2, which
                // weights corner 2 by one half. For (0,0),(4,0),(0,4) that gives (1,2), not the
                // centroid (1.33,1.33).
                Helper.DrawText($"{n}", Helper.GetLineMidPoint3d(Helper.GetLineMidPoint3d(triangle.Point0, triangle.Point1), triangle.Point2) + new Vector3d(FaceNumberingOffsetX, FaceNumberingOffsetY, 0), Vector2d.XAxis, $"123_DGM_InfoTXT_DreiecksName_{Name}", Colors.Color.FromRgb(255, 0, 0), FaceNumberingTextSize);
                n++;
            }
        }

        /// <summary>
        /// Slopes are computed once and shared by both outputs. Either output can be switched off
        /// independently, and with both flags false the slopes are computed and nothing is drawn.
        /// </summary>
        public void TriangleSlopeMarking(bool createText, bool createTriangles)
        {
            List<TriangleWithSlope> trianglesWithSlope = SlopeMarking.CreateSlope(Triangles);

            if (createText)
            {
                SlopeMarking.MarkSlope(trianglesWithSlope, TriangleMarkingTextSize, TriangleMarkingDecimalNumber, TriangleOffsetX, TriangleOffsetY);
                Helper.editor.WriteMessage($" Neigungstexte erstellt");
            }

            if (createTriangles)
            {
                // Colouring proceeds only when the colour range dialog returns true. Cancelling it
                // skips colouring and the save, while text already created stays.
                var runSlopeColoring = ColorRangeController.Run(); ;
                if (runSlopeColoring == true)
                {
                    var slopeTriangles = TriangleSlopeColorDrawer.CreateTriangleColors(trianglesWithSlope);
                    TriangleSlopeColorDrawer.Draw(slopeTriangles);
                    // The colour source settings are saved only after the coloured triangles have
                    // been drawn.
                    ColorSourceManager.Save();
                    Helper.editor.WriteMessage($" Neigungsfarbe erstellt");
                }
            }
        }

        /// <summary>
        /// Labels all three sides of every triangle. A side shared by two triangles is labelled
        /// once from each, with identical position and rotation.
        /// </summary>
        public void TriangleSidesLengthMarking()
        {
            foreach (var dTriangle in Triangles)
            {
                double length;
                // Mode is read per side from the static flag, so all sides in one run use the same
                // measure.
                if (IsTriangleMarking3D)
                {
                    length = Helper.DistanceBetween3dPoints(dTriangle.Value.Point0, dTriangle.Value.Point1);
                }
                else
                {
                    length = dTriangle.Value.Point0.ToPoint2d_Em().GetDistanceTo(dTriangle.Value.Point1.ToPoint2d_Em());
                }
                // Rounds half away from zero before formatting. With 3 decimals, 7.12345 becomes
                // 7.123 and is printed as "7.123"; the invariant formatting keeps the dot as
                // separator.
                var resultString = DoubleHelper.ToStringInvariant(Math.Round(length, TriangleMarkingDecimalNumber, MidpointRounding.AwayFromZero), $"F{TriangleMarkingDecimalNumber}");
                // Unit direction from Point1 towards Point0 in plan, used both as the text
                // direction and to centre the label along the side.
                var lengthVector = (dTriangle.Value.Point0.ToPoint2d_Em() - dTriangle.Value.Point1.ToPoint2d_Em()).GetNormal();
                // Vectors pointing into the left half (angle strictly between 90 and 270 degrees)
                // are reversed. A side at 180 degrees is therefore written at 0 degrees and reads
                // left to right; exactly 90 or 270 degrees stays unchanged.
                if (lengthVector.Angle > Helper.DegreeToRad(90) && lengthVector.Angle < Helper.DegreeToRad(270))
                {
                    lengthVector = lengthVector.Negate();
                }
                // The anchor moves back along the text direction by characters times text height
                // over two. For "12.345" at height 1 that is 3 units from the side's 3D midpoint,
                // roughly centring the number.
                Helper.DrawText
                    (
                        TriangleMarkingPrefix + resultString + TriangleMarkingSufix,
                        Helper.GetLineMidPoint3d(dTriangle.Value.Point0, dTriangle.Value.Point1)
                        + new Vector3d(-lengthVector.X, -lengthVector.Y, 0) * (resultString.Length * TriangleMarkingTextSize / 2),
                        lengthVector,
                        $"123_DGM_InfoTXT_DreiecksLaenge_{Name}",
                        Colors.Color.FromRgb(255, 0, 0), TriangleMarkingTextSize);
                // Second side, Point1 to Point2, uses the same measure, rounding, flip and
                // centring as the first.
                double length2;
                double length3;
                if (IsTriangleMarking3D)
                {
                    length2 = Helper.DistanceBetween3dPoints(dTriangle.Value.Point1, dTriangle.Value.Point2);
                }
                else
                {
                    length2 = dTriangle.Value.Point1.ToPoint2d_Em().GetDistanceTo(dTriangle.Value.Point2.ToPoint2d_Em());
                }
                var resultString2 = DoubleHelper.ToStringInvariant(Math.Round(length2, TriangleMarkingDecimalNumber, MidpointRounding.AwayFromZero), $"F{TriangleMarkingDecimalNumber}");
                var lengthVector2 = (dTriangle.Value.Point1.ToPoint2d_Em() - dTriangle.Value.Point2.ToPoint2d_Em()).GetNormal();
                if (lengthVector2.Angle > Helper.DegreeToRad(90) && lengthVector2.Angle < Helper.DegreeToRad(270))
                {
                    lengthVector2 = lengthVector2.Negate();
                }
                Helper.DrawText
                    (
                        TriangleMarkingPrefix + resultString2 + TriangleMarkingSufix,
                        Helper.GetLineMidPoint3d(dTriangle.Value.Point1, dTriangle.Value.Point2)
                        + new Vector3d(-lengthVector2.X, -lengthVector2.Y, 0) * (resultString2.Length * TriangleMarkingTextSize / 2),
                        lengthVector2,
                        $"123_DGM_InfoTXT_DreiecksLaenge_{Name}",
                        Colors.Color.FromRgb(255, 0, 0), TriangleMarkingTextSize);

                // Third side, Point2 back to Point0, closes the triangle with the same steps.
                if (IsTriangleMarking3D)
                {
                    length3 = Helper.DistanceBetween3dPoints(dTriangle.Value.Point2, dTriangle.Value.Point0);
                }
                else
                {
                    length3 = dTriangle.Value.Point2.ToPoint2d_Em().GetDistanceTo(dTriangle.Value.Point0.ToPoint2d_Em());
                }
                var resultString3 = DoubleHelper.ToStringInvariant(Math.Round(length3, TriangleMarkingDecimalNumber, MidpointRounding.AwayFromZero), $"F{TriangleMarkingDecimalNumber}");
                var lengthVector3 = (dTriangle.Value.Point2.ToPoint2d_Em() - dTriangle.Value.Point0.ToPoint2d_Em()).GetNormal();
                if (lengthVector3.Angle > Helper.DegreeToRad(90) && lengthVector3.Angle < Helper.DegreeToRad(270))
                {
                    lengthVector3 = lengthVector3.Negate();
                }
                Helper.DrawText
                    (
                        TriangleMarkingPrefix + resultString3 + TriangleMarkingSufix,
                        Helper.GetLineMidPoint3d(dTriangle.Value.Point2, dTriangle.Value.Point0)
                        + new Vector3d(-lengthVector3.X, -lengthVector3.Y, 0) * (resultString3.Length * TriangleMarkingTextSize / 2),
                        lengthVector3,
                        $"123_DGM_InfoTXT_DreiecksLaenge_{Name}",
                        Colors.Color.FromRgb(255, 0, 0), TriangleMarkingTextSize);

            }
        }

        /// <summary>
        /// Writes one area label per triangle. The area is measured in 3D or in plan according to
        /// IsTriangleMarking3D and rounded like the side lengths.
        /// </summary>
        public void TriangleAreaMarking()
        {
            foreach (var dTriangle in Triangles)
            {
                double area;
                if (IsTriangleMarking3D)
                {
                    area = Helper.TriangleAreaByPoints3D(dTriangle.Value.Point0, dTriangle.Value.Point1, dTriangle.Value.Point2);
                }
                else
                {
                    area = Helper.TriangleAreaByPoints2D(dTriangle.Value.Point0.ToPoint2d_Em(), dTriangle.Value.Point1.ToPoint2d_Em(), dTriangle.Value.Point2.ToPoint2d_Em());
                }
                var resultString = DoubleHelper.ToStringInvariant(Math.Round(area, TriangleMarkingDecimalNumber, MidpointRounding.AwayFromZero), $"F{TriangleMarkingDecimalNumber}");

                // Anchored at the same midpoint-of-midpoint point as FaceNumbering but shifted by
                // TriangleOffsetX/Y, so area labels and face numbers can be separated by giving
                // them different offsets.
                Helper.DrawText(TriangleMarkingPrefix + resultString + TriangleMarkingSufix, Helper.GetLineMidPoint3d(Helper.GetLineMidPoint3d(dTriangle.Value.Point0, dTriangle.Value.Point1), dTriangle.Value.Point2) + new Vector3d(TriangleOffsetX, TriangleOffsetY, 0), Vector2d.XAxis, $"123_DGM_InfoTXT_DreiecksFlaeche_{Name}", Colors.Color.FromRgb(255, 0, 0), TriangleMarkingTextSize);

            }
        }

        #endregion

        #region Terrain Intersection

        /// <summary>
        /// Delegates to the shared TerrainIntersection instance, with this model as the first
        /// terrain and secondDtm as the second.
        /// </summary>
        public void DtmIntersection(DtmObject secondDtm)
        {
            _terrainIntersectio.CreateIntersection(this, secondDtm);
        }

        /// <summary>
        /// Each call uses a new MassCalculation, so no state carries over between mass
        /// calculations.
        /// </summary>
        public void CalculateMass(DtmObject secondDtm)
        {
            MassCalculation massCalculation = new MassCalculation();
            massCalculation.CreateIntersection(this, secondDtm);
        }

        /// <summary>
        /// Builds reports for this model alone through a new MassCalculation.
        /// </summary>
        public void ExportReadable()
        {
            MassCalculation massCalculation = new MassCalculation();
            massCalculation.CreateSignleDtmReports(this);
        }
        #endregion

        #region Save/Load

        /// <summary>
        /// Captures the model data plus the drawer's own state into one memento. SetMemento reads
        /// it back.
        /// </summary>
        public MementoDtmObject GetMemento()
        {
            var currentState = new MementoDtmObject();

            // The draw type is taken from the current drawer, so it reflects what is actually
            // drawing rather than the _drawType field.
            currentState.DrawTypeValue = _drawDtm.DrawTypeValue;
            currentState.Triangles = Triangles;
            currentState.Vertices = Vertices;
            currentState.EdgesArray = EdgesArray;
            currentState.MeshObject = _mesh;
            currentState.Name = Name;
            currentState.MaxBreaklineLength = MaxBreaklineLength;

            // The drawer writes its own state into the same memento after the core fields are set.
            _drawDtm.GetMemento(currentState);

            return currentState;
        }

        /// <summary>
        /// Restores model data from a memento. Grid and drawer are rebuilt only when at least one
        /// vertex exists, because CreateGrid reads vertex key 0.
        /// </summary>
        public void SetMemento(MementoDtmObject memento)
        {
            Triangles = memento.Triangles;
            Vertices = memento.Vertices;
            EdgesArray = memento.EdgesArray;
            Name = memento.Name;
            MaxBreaklineLength = memento.MaxBreaklineLength;

            // With no vertices, only the plain fields are assigned and the previous grid and
            // drawer stay as they were.
            if (Vertices.Count == 0)
            { }
            else
            {
                // The grid is rebuilt before the drawer is constructed, so extents and buckets
                // already match the restored triangles when the new DrawDtm receives this model.
                CreateGrid();
                _drawType = memento.DrawTypeValue;
                _drawDtm = new DrawDtm(_drawType, this);


                // The drawer restores its saved state last, after it has been created with the
                // restored draw type.
                _drawDtm.SetMemento(memento);
            }

        }

        /// <summary>
        /// Loads triangles and vertices from XML data, derives edges, and runs a new triangulation
        /// with every derived edge as a segment. The result is kept only in _mesh and does not
        /// replace Triangles or Vertices. It then rebuilds the grid and drawer and moves the view,
        /// without drawing.
        /// </summary>
        public void SetMementoXml(MementoXmlData mementoData)
        {
            Triangles = mementoData.Triangles;
            Vertices = mementoData.Vertices;
            Name = mementoData.Name;

            // Keys are "a*b" strings of vertex keys, checked in both orders so a side shared by
            // two triangles is stored once. Triangle (3,7,5) adds "3*7", "7*5" and "5*3"; a
            // neighbour (7,3,9) then skips side 7-3.
            Dictionary<string, EdgeDtm> duplicateEdges = new Dictionary<string, EdgeDtm>();

            foreach (var triangle in Triangles)
            {
                if (!duplicateEdges.ContainsKey(triangle.Value.P0.ToString() + '*' + triangle.Value.P1.ToString()) && !duplicateEdges.ContainsKey(triangle.Value.P1.ToString() + '*' + triangle.Value.P0.ToString()))
                {
                    var edge1 = new EdgeDtm(triangle.Value.Point0, triangle.Value.Point1, triangle.Value.P0, triangle.Value.P1);
                    duplicateEdges.Add(triangle.Value.P0.ToString() + '*' + triangle.Value.P1.ToString(), edge1);
                }
                if (!duplicateEdges.ContainsKey(triangle.Value.P1.ToString() + '*' + triangle.Value.P2.ToString()) && !duplicateEdges.ContainsKey(triangle.Value.P2.ToString() + '*' + triangle.Value.P1.ToString()))
                {
                    var edge2 = new EdgeDtm(triangle.Value.Point1, triangle.Value.Point2, triangle.Value.P1, triangle.Value.P2);
                    duplicateEdges.Add(triangle.Value.P1.ToString() + '*' + triangle.Value.P2.ToString(), edge2);
                }
                if (!duplicateEdges.ContainsKey(triangle.Value.P2.ToString() + '*' + triangle.Value.P0.ToString()) && !duplicateEdges.ContainsKey(triangle.Value.P0.ToString() + '*' + triangle.Value.P2.ToString()))
                {
                    var edge3 = new EdgeDtm(triangle.Value.Point2, triangle.Value.Point0, triangle.Value.P2, triangle.Value.P0);
                    duplicateEdges.Add(triangle.Value.P2.ToString() + '*' + triangle.Value.P0.ToString(), edge3);
                }
            }

            EdgesArray = duplicateEdges.Values.ToArray();

            // Every vertex becomes an input point in dictionary order. The segment indices taken
            // from the edges therefore assume vertex keys match those positions.
            _input = new InputGeometry(Vertices.Count);
            foreach (var vertice in Vertices)
            {
                _input.AddPoint(vertice.Value.X, vertice.Value.Y, vertice.Value.Z);
            }
            foreach (var edge in EdgesArray)
            {
                _input.AddSegment(edge.P1, edge.P2);
            }
            // Convex behaviour is set as in Triangulate before the saved geometry is triangulated
            // again.
            _mesh = new TriangleNet.Mesh();
            _mesh.Behavior.Convex = true;
            _mesh.Triangulate(_input);

            CreateGrid();
            // XML loads always use the polyface-mesh draw type, whatever type was used before.
            _drawType = DrawType.PolyFaceMesh;
            _drawDtm = new DrawDtm(_drawType, this);

            // The current view is cloned and changed, and takes effect only when passed to
            // SetCurrentView.
            var viewTableRecord = (ViewTableRecord)Application.DocumentManager.MdiActiveDocument.Editor.GetCurrentView().Clone();
            viewTableRecord.CenterPoint = Vertices.First().Value.ToPoint2d_Em();
            // Width is the plan distance from the first to the last vertex, and the view is
            // centred on the first vertex. First (0,0) and last (300,400) give a 500-unit-wide
            // view centred on (0,0).
            viewTableRecord.Width = Vertices.First().Value.ToPoint2d_Em().GetDistanceTo(Vertices.Last().Value.ToPoint2d_Em());
            Application.DocumentManager.MdiActiveDocument.Editor.SetCurrentView(viewTableRecord);
        }

        /// <summary>
        /// Loads triangle data like the XML path but skips the extra triangulation. It draws the
        /// model at once and adds imported breaklines and boundary polylines when the data has any.
        /// </summary>
        public void SetMementoReb(MementoRebData mementoData)
        {
            Triangles = mementoData.Triangles;
            Vertices = mementoData.Vertices;
            Name = mementoData.Name;

            Dictionary<string, EdgeDtm> duplicateEdges = new Dictionary<string, EdgeDtm>();

            foreach (var triangle in Triangles)
            {
                if (!duplicateEdges.ContainsKey(triangle.Value.P0.ToString() + '*' + triangle.Value.P1.ToString()) && !duplicateEdges.ContainsKey(triangle.Value.P1.ToString() + '*' + triangle.Value.P0.ToString()))
                {
                    var edge1 = new EdgeDtm(triangle.Value.Point0, triangle.Value.Point1, triangle.Value.P0, triangle.Value.P1);
                    duplicateEdges.Add(triangle.Value.P0.ToString() + '*' + triangle.Value.P1.ToString(), edge1);
                }
                if (!duplicateEdges.ContainsKey(triangle.Value.P1.ToString() + '*' + triangle.Value.P2.ToString()) && !duplicateEdges.ContainsKey(triangle.Value.P2.ToString() + '*' + triangle.Value.P1.ToString()))
                {
                    var edge2 = new EdgeDtm(triangle.Value.Point1, triangle.Value.Point2, triangle.Value.P1, triangle.Value.P2);
                    duplicateEdges.Add(triangle.Value.P1.ToString() + '*' + triangle.Value.P2.ToString(), edge2);
                }
                if (!duplicateEdges.ContainsKey(triangle.Value.P2.ToString() + '*' + triangle.Value.P0.ToString()) && !duplicateEdges.ContainsKey(triangle.Value.P0.ToString() + '*' + triangle.Value.P2.ToString()))
                {
                    var edge3 = new EdgeDtm(triangle.Value.Point2, triangle.Value.Point0, triangle.Value.P2, triangle.Value.P0);
                    duplicateEdges.Add(triangle.Value.P2.ToString() + '*' + triangle.Value.P0.ToString(), edge3);
                }
            }

            // Edges come from the triangles with the same "a*b" deduplication as SetMementoXml and
            // Boundary.
            EdgesArray = duplicateEdges.Values.ToArray();

            CreateGrid();

            _drawType = DrawType.PolyFaceMesh;
            _drawDtm = new DrawDtm(_drawType, this);

            // Drawing happens here, immediately after the drawer is created; the XML path leaves
            // drawing to a later call.
            Draw();

            // A null list counts as zero, so missing breaklines or boundaries are skipped without
            // an exception.
            if ((mementoData.Breaklines?.Count ?? 0) > 0) drawBreaklines(mementoData.Breaklines);
            if ((mementoData.Boundaries?.Count ?? 0) > 0) drawBoundaries(mementoData.Boundaries);

            var viewTableRecord = (ViewTableRecord)Application.DocumentManager.MdiActiveDocument.Editor.GetCurrentView().Clone();
            viewTableRecord.CenterPoint = Vertices.First().Value.ToPoint2d_Em();
            viewTableRecord.Width = Vertices.First().Value.ToPoint2d_Em().GetDistanceTo(Vertices.Last().Value.ToPoint2d_Em());
            Application.DocumentManager.MdiActiveDocument.Editor.SetCurrentView(viewTableRecord);
        }

        #endregion

        #region Draping

        /// <summary>
        /// Projects selected lines, polylines, points, circles and named block references onto the
        /// terrain surface as new entities on layer 123_DGM_Projeziert. The projected source
        /// entities are then erased.
        /// </summary>
        public void Drape()
        {
            // Without vertices there is nothing to project onto, so the method returns before any
            // selection is made.
            if (Vertices == null || Vertices.Count == 0)
            {
                return;
            }

            var selectionSet = ObjectSelector.SelectMultipleEntities();

            var listOfLines = new List<LineInfo>();
            var listOfPolylines = new List<List<LineInfo>>();
            var listOfPoints = new List<Point3d>();
            var listOfCircles = new List<CircleInfo>();

            // Ids of entities that were turned into draping input. Only these are erased at the
            // end.
            List<ObjectId> list = new List<ObjectId>();

            var objectIds = selectionSet.GetObjectIds();
            // The transaction only reads entities. Geometry is copied into plain lists so the
            // draping itself runs after the transaction has ended.
            using (var transaction = Helper.database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId objectId in objectIds)
                {
                    var entity = transaction.GetObject(objectId, OpenMode.ForRead) as Entity;

                    // Every recognised type leaves this true. Unsupported entities and blocks that
                    // fail IsValidName set it false, so they are neither draped nor erased.
                    bool addToDeletionList = true;

                    switch (entity)
                    {
                        case Line line:
                            listOfLines.Add(new LineInfo(line.StartPoint, line.EndPoint));
                            break;
                        case Polyline _:
                        case Polyline2d _:
                        case Polyline3d _:
                            var polyLinePoints = new List<LineInfo>();
                            // All three polyline kinds are read as a point list plus a closed
                            // flag.
                            var valuePoints = PolylineReader.ReadAnyPolyline(objectId, out var _isClosed);

                            // For closed polylines the first point is repeated at the end, so the
                            // closing segment is draped too.
                            if (_isClosed == true)
                            {
                                valuePoints.Add(valuePoints.First());
                            }

                            // Consecutive points give n-1 segments: 4 points yield 3, or 4 when
                            // closed.
                            for (var i = 0; i < valuePoints.Count - 1; i++)
                            {
                                polyLinePoints.Add(new LineInfo(valuePoints[i], valuePoints[i + 1]));
                            }
                            listOfPolylines.Add(polyLinePoints);
                            break;
                        case DBPoint dBPoint:
                            listOfPoints.Add(dBPoint.Position);
                            break;
                        case Circle circle:
                            listOfCircles.Add(new CircleInfo(circle.Center, circle.Radius));
                            break;
                        // Only block references passing IsValidName contribute their insertion
                        // point; others are skipped and kept.
                        case BlockReference blockReference:
                            if (!blockReference.IsValidName())
                            {
                                addToDeletionList = false;
                                break;
                            }

                            listOfPoints.Add(blockReference.Position);
                            break;

                        // Any other entity type is ignored and stays in the drawing.
                        default:
                            addToDeletionList = false;
                            break;
                    }
                    if (addToDeletionList) list.Add(entity.Id);//Add items only for deletion
                }

                // Entities are erased only after every draping call has returned, so an exception
                // while draping leaves all the originals in place.
                transaction.Commit();
            }

            //Draping
            foreach (var line in listOfLines)
            {
                // Lines, polylines, points and circles are draped in that order, each creating its
                // own new entities.
                DrapeLine(line);
            }
            foreach (var polyline in listOfPolylines)
            {
                DrapePolyline(polyline);
            }
            foreach (var point in listOfPoints)
            {
                DrapePoint(point);
            }
            foreach (var circle in listOfCircles)
            {
                DrapeCircle(circle);
            }

            //Removes old lines
            Helper.EraseObject(list);
        }

        /// <summary>
        /// Finds the first triangle whose plan outline contains the circle centre and redraws the
        /// circle at the terrain height there, keeping its radius. A centre outside every triangle
        /// produces nothing.
        /// </summary>
        private void DrapeCircle(CircleInfo circle)
        {
            var triangles = Triangles.ToArray();
            foreach (var element in triangles)
            {
                var triangle = element.Value;
                // Containment is tested in plan, ignoring Z.
                if (Helper.PointInTriangle(circle.CenterPoint2D, triangle.Point0.ToPoint2d_Em(), triangle.Point1.ToPoint2d_Em(), triangle.Point2.ToPoint2d_Em()))
                {
                    //Intersection

                    var line = new Line3d(circle.CenterPoint, Vector3d.ZAxis);

                    // The triangle's corners define a plane, and a vertical line through the
                    // centre meets that plane at the surface height.
                    var plane = new Plane(triangle.Point0, triangle.Point1, triangle.Point2);

                    // A vertical line and a non-vertical triangle plane meet in one point. An
                    // empty result is treated as an error and thrown.
                    var result = line.IntersectWith(plane);
                    if (result == null || result.Length == 0)
                    {
                        throw new Exception("Line to triangle - No intersection, but it should be!");
                    }

                    // Draped entities get a fixed amber colour on layer 123_DGM_Projeziert.
                    Helper.DrawCircle(result[0], circle.Radius, "123_DGM_Projeziert", Colors.Color.FromRgb(255, 191, 0));

                    // Stops at the first containing triangle, so a centre lying on a shared edge
                    // uses whichever triangle comes first in dictionary order.
                    break;
                }
            }
        }

        /// <summary>
        /// Same lookup as DrapeCircle. It lifts a point onto the plane of the first triangle that
        /// contains it in plan, and points outside the model are dropped.
        /// </summary>
        private void DrapePoint(Point3d point)
        {
            var triangles = Triangles.ToArray();
            foreach (var element in triangles)
            {
                var triangle = element.Value;
                if (Helper.PointInTriangle(point.ToPoint2d_Em(), triangle.Point0.ToPoint2d_Em(), triangle.Point1.ToPoint2d_Em(), triangle.Point2.ToPoint2d_Em()))
                {
                    //Intersection
                    var line = new Line3d(point, Vector3d.ZAxis);

                    var plane = new Plane(triangle.Point0, triangle.Point1, triangle.Point2);

                    var result = line.IntersectWith(plane);
                    if (result == null || result.Length == 0)
                    {
                        throw new Exception("Line to triangle - No intersection, but it should be!");
                    }

                    Helper.DrawPoint(result[0], "123_DGM_Projeziert", Colors.Color.FromRgb(255, 191, 0));

                    break;
                }
            }
        }

        /// <summary>
        /// Builds a 3D polyline along the line. Its points are the crossings with every triangle
        /// edge, lifted to the edge's height, plus both endpoints projected onto their containing
        /// triangles, then sorted along the line.
        /// </summary>
        private void DrapeLine(LineInfo lineInfo)
        {
            var line2D = new LineSegment2d(lineInfo.StartPoint2D, lineInfo.EndPoint2D);

            var drawPoints = new List<Point3d>();

            // Every model edge is tested, so the cost grows with the edge count rather than with
            // the line's length.
            foreach (var edge in EdgesArray)
            {
                if (Helper.DoLineSegmentsIntersect(line2D.StartPoint.X, line2D.StartPoint.Y, line2D.EndPoint.X, line2D.EndPoint.Y,
                        edge.Point1.X, edge.Point1.Y, edge.Point2.X, edge.Point2.Y))
                {
                    //Intersection 
                    var result = line2D.IntersectWith(new LineSegment2d(edge.Point1.ToPoint2d_Em(), edge.Point2.ToPoint2d_Em()));

                    // The quick test can pass where IntersectWith still returns nothing, for
                    // example on overlapping collinear segments. Such edges are skipped.
                    if (result == null || result.Length == 0)
                    {
                        continue;
                    }

                    // A vertical line through the plan crossing point, used to read the edge's
                    // height at that location.
                    var projectedLine = new Line3d(result[0].ToPoint3d_Em(), Vector3d.ZAxis);

                    var line = new Line3d(edge.Point1, edge.Point2);

                    // The point of the 3D edge closest to the vertical line lies directly above or
                    // below the plan crossing, giving the surface height there.
                    var result2 = line.GetClosestPointTo(projectedLine);

                    if (result2 == null || result2.Length == 0)
                    {
                        throw new Exception("Ne intersection, but it should be!");
                    }

                    drawPoints.Add(result2[0].Point);
                }
            }

            // Start point lookup: the first containing triangle's plane supplies its height. A
            // start outside the model adds no point.
            var triangles = Triangles.ToArray();
            foreach (var element in triangles)
            {
                var triangle = element.Value;
                if (Helper.PointInTriangle(lineInfo.StartPoint2D, triangle.Point0.ToPoint2d_Em(), triangle.Point1.ToPoint2d_Em(), triangle.Point2.ToPoint2d_Em()))
                {
                    //Intersection
                    var line = new Line3d(lineInfo.StartPoint, Vector3d.ZAxis);

                    var plane = new Plane(triangle.Point0, triangle.Point1, triangle.Point2);

                    var result = line.IntersectWith(plane);
                    if (result == null || result.Length == 0)
                    {
                        throw new Exception("Line to triangle - No intersection, but it should be!");
                    }

                    drawPoints.Add(result[0]);

                    break;
                }
            }

            // The end point gets the same plane projection, reusing the triangle array built for
            // the start.
            foreach (var element in triangles)
            {
                var triangle = element.Value;
                if (Helper.PointInTriangle(lineInfo.EndPoint2D, triangle.Point0.ToPoint2d_Em(), triangle.Point1.ToPoint2d_Em(), triangle.Point2.ToPoint2d_Em()))
                {
                    //Intersection
                    var line = new Line3d(lineInfo.EndPoint, Vector3d.ZAxis);

                    var plane = new Plane(triangle.Point0, triangle.Point1, triangle.Point2);

                    var result = line.IntersectWith(plane);
                    if (result == null || result.Length == 0)
                    {
                        throw new Exception("Line to triangle - No intersection, but it should be!");
                    }

                    drawPoints.Add(result[0]);

                    break;
                }
            }


            // A horizontal line (angle 0 or pi) is sorted by X; any other line by Y, which changes
            // monotonically along a non-horizontal segment. For a 45-degree line the Y order
            // matches travel from the lower to the upper end.
            if (lineInfo.GetVector2d().Angle == 0 || lineInfo.GetVector2d().Angle == Math.PI)
            {
                drawPoints = drawPoints.OrderBy(o => o.X).ToList();

            }
            else
            {
                drawPoints = drawPoints.OrderBy(o => o.Y).ToList();
            }

            // Drawn as one polyline on the projection layer, even when one or both endpoints fell
            // outside the model.
            Helper.DrawPolyline(drawPoints, "123_DGM_Projeziert", Colors.Color.FromRgb(255, 191, 0));
        }

        /// <summary>
        /// Converts each segment of a lightweight polyline into a start-to-end LineInfo. Indices
        /// whose segment type is neither Line nor Arc add nothing.
        /// </summary>
        private void GetPolylineData(Polyline polyline, List<LineInfo> polySegmentsList)
        {

            for (int numSegment = 0; numSegment < polyline.NumberOfVertices; numSegment++)
            {
                if (polyline.GetSegmentType(numSegment) == SegmentType.Line)
                {
                    var line = polyline.GetLineSegment2dAt(numSegment);
                    polySegmentsList.Add(new LineInfo(line.StartPoint.ToPoint3d_Em(), line.EndPoint.ToPoint3d_Em()));
                }
                else if (polyline.GetSegmentType(numSegment) == SegmentType.Arc)
                {
                    // An arc segment is reduced to its chord between start and end, so the arc's
                    // bulge is not kept.
                    var arc = polyline.GetArcSegment2dAt(numSegment);
                    polySegmentsList.Add(new LineInfo(arc.StartPoint.ToPoint3d_Em(), arc.EndPoint.ToPoint3d_Em()));
                }
            }
        }


        /// <summary>
        /// Drapes each segment in order into one shared point list and draws it as a single
        /// polyline, keeping the source polyline's order.
        /// </summary>
        private void DrapePolyline(List<LineInfo> polySegmentsList)
        {
            List<Point3d> drawPoints = new List<Point3d>();

            foreach (var polySegment in polySegmentsList)
            {
                DrapePlLineSegment(polySegment, drawPoints);
            }
            // The whole polyline becomes one entity on the projection layer.
            Helper.DrawPolyline(drawPoints, "123_DGM_Projeziert", Colors.Color.FromRgb(255, 191, 0));


        }

        /// <summary>
        /// Same crossing and endpoint collection as DrapeLine, but for one segment, appending its
        /// points to the caller's list.
        /// </summary>
        private void DrapePlLineSegment(LineInfo lineInfo, List<Point3d> drawPoints)
        {
            var line2D = new LineSegment2d(lineInfo.StartPoint2D, lineInfo.EndPoint2D);
            var tempDrawPoints = new List<Point3d>();

            foreach (var edge in EdgesArray)
            {
                if (Helper.DoLineSegmentsIntersect(line2D.StartPoint.X, line2D.StartPoint.Y, line2D.EndPoint.X, line2D.EndPoint.Y,
                        edge.Point1.X, edge.Point1.Y, edge.Point2.X, edge.Point2.Y))
                {
                    //Intersection
                    var result = line2D.IntersectWith(new LineSegment2d(edge.Point1.ToPoint2d_Em(), edge.Point2.ToPoint2d_Em()));

                    if (result == null || result.Length == 0)
                    {
                        continue;
                    }

                    var projectedLine = new Line3d(result[0].ToPoint3d_Em(), Vector3d.ZAxis);

                    var line = new Line3d(edge.Point1, edge.Point2);

                    var result2 = line.GetClosestPointTo(projectedLine);

                    if (result2 == null || result2.Length == 0)
                    {
                        throw new Exception("Ne intersection, but it should be!");
                    }

                    tempDrawPoints.Add(result2[0].Point);
                }
            }

            // The start is projected onto the first triangle containing it in plan; a start
            // outside the model adds no point.
            var triangles = Triangles.ToArray();
            foreach (var element in triangles)
            {
                var triangle = element.Value;
                if (Helper.PointInTriangle(lineInfo.StartPoint2D, triangle.Point0.ToPoint2d_Em(), triangle.Point1.ToPoint2d_Em(), triangle.Point2.ToPoint2d_Em()))
                {
                    //Intersection
                    var line = new Line3d(lineInfo.StartPoint, Vector3d.ZAxis);

                    var plane = new Plane(triangle.Point0, triangle.Point1, triangle.Point2);

                    var result = line.IntersectWith(plane);
                    if (result == null || result.Length == 0)
                    {
                        throw new Exception("Line to triangle - No intersection, but it should be!");
                    }

                    tempDrawPoints.Add(result[0]);

                    break;
                }
            }

            // The end point is projected the same way, reusing the triangle array built for the
            // start.
            foreach (var element in triangles)
            {
                var triangle = element.Value;
                if (Helper.PointInTriangle(lineInfo.EndPoint2D, triangle.Point0.ToPoint2d_Em(), triangle.Point1.ToPoint2d_Em(), triangle.Point2.ToPoint2d_Em()))
                {
                    //Intersection
                    var line = new Line3d(lineInfo.EndPoint, Vector3d.ZAxis);

                    var plane = new Plane(triangle.Point0, triangle.Point1, triangle.Point2);

                    var result = line.IntersectWith(plane);
                    if (result == null || result.Length == 0)
                    {
                        throw new Exception("Line to triangle - No intersection, but it should be!");
                    }

                    tempDrawPoints.Add(result[0]);

                    break;
                }
            }

            //order points
            tempDrawPoints = tempDrawPoints.OrderBy(o => lineInfo.StartPoint2D.GetDistanceTo(o.ToPoint2d_Em())).ToList();

            // The points were sorted just above by plan distance from the segment start, which
            // orders them along the segment for any direction. Appending them keeps segment order
            // across the whole polyline.
            foreach (var point in tempDrawPoints)
            {
                drawPoints.Add(point);
            }
        }


        #endregion

        #region Private Methods
        /// <summary>
        /// Turns the selected points and breaklines into triangulation input. Points are rounded
        /// and deduplicated by XY. Crossing breaklines are split at their intersection, and each
        /// breakline becomes a segment between point indices, adding endpoints that are not already
        /// points.
        /// </summary>
        private void PrepareInput()
        {
            var edges = new List<Edge>();
            var breaklines = SelectedBreaklinesList;

            // Exact duplicates go first, then the rounding below can merge points that differed
            // only beyond the eighth decimal.
            var drawPointsList = SelectedPointsList.Distinct().ToList();

            drawPointsList = drawPointsList.Select(p => RoundPointIfMoreDecimalPlaces(p, 8)).ToList();
            // Points sharing X and Y collapse to the first one, so its Z wins and any later Z at
            // that location is discarded.
            drawPointsList = drawPointsList.GroupBy(p => (p.X, p.Y)).Select(grp => grp.First()).ToList();

            // Breaklines are rebuilt as new LineInfo3D objects with rounded endpoints, matching
            // the rounded points so IndexOfPointInList finds them.
            breaklines = breaklines.Select(l => new LineInfo3D(RoundPointIfMoreDecimalPlaces(l.StartPoint, 8),
                                                    RoundPointIfMoreDecimalPlaces(l.EndPoint, 8))).ToList();

            // Both bounds are re-read on every pass. Pieces appended during splitting are
            // therefore also tested against the remaining lines.
            for (var i = 0; i < breaklines.Count - 1; i++)
            {
                for (var j = i + 1; j < breaklines.Count; j++)
                {
                    var line1 = breaklines[i];
                    var line2 = breaklines[j];
                    // Lines that share an endpoint in plan meet only at that point and are not
                    // split.
                    if (line1.StartPoint2D == line2.StartPoint2D || line1.StartPoint2D == line2.EndPoint2D ||
                        line1.EndPoint2D == line2.StartPoint2D || line1.EndPoint2D == line2.EndPoint2D)
                    {
                        continue;
                    }

                    // A cheap segment test runs before the exact intersection. IntersectWith can
                    // still return nothing, for example when lines are collinear, and such pairs
                    // are skipped.
                    if (!Helper.DoLineSegmentsIntersect(line1.StartPoint.X, line1.StartPoint.Y, line1.EndPoint.X, line1.EndPoint.Y,
                            line2.StartPoint.X, line2.StartPoint.Y, line2.EndPoint.X, line2.EndPoint.Y))
                    {
                        continue;
                    }

                    var result = line1.GetLine2d()
                        .IntersectWith(line2.GetLine2d());
                    if (result == null || result.Length == 0)
                    {
                        continue;
                    }

                    // A vertical line through the plan intersection point, used to read the height
                    // on line1.
                    var resultLine = new Line3d(result[0].ToPoint3d_Em(),
                        Vector3d.ZAxis);
                    var line = line1.GetLine3d();

                    // The new point takes its height from line1 only. Line2 is split at the same
                    // 3D point, so its height there is forced to match line1's.
                    var resultPointOnCorve = line.GetClosestPointTo(resultLine);
                    if (resultPointOnCorve == null || resultPointOnCorve.Length == 0)
                    {
                        throw new Exception("Ne intersection, but it should be!");
                    }

                    var p = resultPointOnCorve[0].Point;

                    // Each line is cut at p: its end becomes p and a new piece from p to the old
                    // end is appended. Crossing A-B and C-D at p leaves A-p, C-p, p-B and p-D.
                    var oldPoint = breaklines[i].EndPoint;
                    breaklines[i].EndPoint = p;
                    breaklines.Add(new LineInfo3D(p, oldPoint));
                    oldPoint = breaklines[j].EndPoint;
                    breaklines[j].EndPoint = p;
                    breaklines.Add(new LineInfo3D(p, oldPoint));
                }
            }

            foreach (var breakline in breaklines)
            {
                // Pieces that are zero-length in plan, such as a split at an existing endpoint,
                // are skipped, so no segment joins a point to itself.
                if (breakline.StartPoint2D == breakline.EndPoint2D)
                {
                    continue;
                }
                // Endpoints are matched to points by XY. An endpoint not yet present, such as a
                // split point, is appended and becomes a new vertex.
                edges.Add(new Edge(IndexOfPointInList(drawPointsList, breakline.StartPoint), IndexOfPointInList(drawPointsList, breakline.EndPoint)));
            }
            if (edges.Count > 0)
            {
                // Lengths are measured between the matched points, so a snapped endpoint's Z comes
                // from the existing point at that XY.
                MaxBreaklineLength = edges.Max(e =>
                    Helper.DistanceBetween3dPoints(drawPointsList[e.P0], drawPointsList[e.P1]));
            }

            // Removes duplicate segments in either direction by comparing every pair, which is
            // quadratic in the edge count.
            var distinctEdges = new List<Edge>();
            foreach (var edge in edges)
            {
                var isDuplicate = false;
                foreach (var distinctEdge in distinctEdges)
                {
                    if ((edge.P0 == distinctEdge.P0 && edge.P1 == distinctEdge.P1) ||
                        (edge.P1 == distinctEdge.P0 && edge.P0 == distinctEdge.P1))
                    {
                        isDuplicate = true;
                        break;
                    }
                }
                if (isDuplicate) continue;
                distinctEdges.Add(edge);
            }

            // Point indices in the segments refer to positions in drawPointsList, including points
            // appended by IndexOfPointInList.
            _input = new InputGeometry(drawPointsList.Count);
            foreach (var drawPoint in drawPointsList)
            {
                _input.AddPoint(drawPoint.X, drawPoint.Y, drawPoint.Z);
            }
            foreach (var edge in distinctEdges)
            {
                _input.AddSegment(edge.P0, edge.P1);
            }
        }

        /// <summary>
        /// Rounds each coordinate separately and only when it shows more decimals than asked for.
        /// </summary>
        private Point3d RoundPointIfMoreDecimalPlaces(Point3d point, int decimalPlaces)
        {
            return new Point3d
                (
                    RoundCoordIfMoreDecimalPlaces(point.X, decimalPlaces),
                    RoundCoordIfMoreDecimalPlaces(point.Y, decimalPlaces),
                    RoundCoordIfMoreDecimalPlaces(point.Z, decimalPlaces)
                );
        }

        /// <summary>
        /// Counts digits after '.' in the invariant text form. 1.123456789 has 9 &gt; 8 decimals
        /// and becomes 1.12345679, while 2.5 is returned unchanged. Text without a '.' counts as
        /// zero decimals.
        /// </summary>
        private double RoundCoordIfMoreDecimalPlaces(double coord, int decimalPlaces)
        {
            var decimalsNumber = 0;
            var decimalString = DoubleHelper.ToStringInvariant(coord, null);
            if (decimalString.Contains("."))
            {
                decimalsNumber = decimalString.Length - decimalString.IndexOf('.') - 1;
            }

            var returnCoord = coord;

            // Rounding is half away from zero, matching the label rounding elsewhere.
            if (decimalsNumber > decimalPlaces)
            {
                returnCoord = System.Math.Round(coord, decimalPlaces, MidpointRounding.AwayFromZero);
            }

            return returnCoord;
        }

        /// <summary>
        /// Returns the index of the first point with the same XY. If none exists, the point is
        /// appended, so the caller's list grows and the returned index is its new last position.
        /// </summary>
        private int IndexOfPointInList(List<Point3d> pointList, Point3d point)
        {
            for (int i = 0; i < pointList.Count; i++)
            {
                if (pointList[i].ToPoint2d_Em() == point.ToPoint2d_Em())
                {
                    return i;
                }
            }
            pointList.Add(point);
            return pointList.Count - 1;
        }

        /// <summary>
        /// Triangulates _input and converts the mesh into Vertices, Triangles and EdgesArray. It
        /// must follow PrepareInput, and Boundary later replaces EdgesArray.
        /// </summary>
        private void Triangulate()
        {
            _mesh = new TriangleNet.Mesh();
            // The library's Convex behaviour flag is set before triangulating. The XML load path
            // sets it the same way.
            _mesh.Behavior.Convex = true;
            _mesh.Triangulate(_input);

            // Edges straight from the mesh. Boundary rebuilds this array from the triangles that
            // survive trimming.
            EdgesArray = _mesh.Edges.ToArray();

            Vertices = _mesh.VerticesDictionary.ToDictionary(entry => entry.Key, entry => entry.Value.ToPoint3d_Em());
            Triangles = _mesh.TrianglesDictonary.ToDictionary(entry => entry.Key, entry => entry.Value.ToTriangleDtm_Em());
            // The triangle conversion is followed by copying corner coordinates from Vertices by
            // key, so later code can use Point0 to Point2 without a lookup.
            foreach (var dTriangle in Triangles)
            {
                dTriangle.Value.Point0 = Vertices[dTriangle.Value.P0];
                dTriangle.Value.Point1 = Vertices[dTriangle.Value.P1];
                dTriangle.Value.Point2 = Vertices[dTriangle.Value.P2];
            }
        }


        /// <summary>
        /// Removes vertices and triangles according to the boundary polygons, renumbers surviving
        /// vertices to 0..n-1, and rebuilds EdgesArray from the surviving triangles. Vertices used
        /// by no remaining triangle stay in the model.
        /// </summary>
        private void Boundary()
        {

            // Points closer than 0.000001 to a polygon border count as on the border and are kept.
            var deleteOffset = 0.000001;
            var deleteList = new List<int>();
            foreach (var point in Vertices)
            {
                bool isDeleted = false;
                // A vertex inside an OuterBoundaryList polygon is deleted unless it is on or
                // within the offset of that polygon's border. The continue moves on to the next
                // polygon rather than keeping the vertex outright.
                foreach (var pointList in OuterBoundaryList)
                {
                    if (pointList.IsPointInPolygon(point.Value.ToPoint2d_Em()))
                    {
                        if (pointList.IsPointOnPolygonBorder(point.Value.ToPoint2d_Em()) == true)
                        {
                            continue;
                        }
                        if (pointList.MinDistanceFromPointToPolygonBorder(point.Value.ToPoint2d_Em()) < deleteOffset)
                        {
                            continue;
                        }
                        deleteList.Add(point.Key);
                        isDeleted = true;
                        break;
                    }
                }
                if (isDeleted)
                {
                    continue;
                }
                // For InnerBoundaryList the test is inverted: a vertex outside any one of these
                // polygons is deleted, again sparing points on or near the border.
                foreach (var pointList in InnerBoundaryList)
                {
                    if (!pointList.IsPointInPolygon(point.Value.ToPoint2d_Em()))
                    {
                        if (pointList.IsPointOnPolygonBorder(point.Value.ToPoint2d_Em()) == true)
                        {
                            continue;
                        }
                        if (pointList.MinDistanceFromPointToPolygonBorder(point.Value.ToPoint2d_Em()) < deleteOffset)
                        {
                            continue;
                        }
                        deleteList.Add(point.Key);
                        isDeleted = true;
                        break;
                    }
                }
            }

            // Deleted vertex keys are removed now, and triangles that use any of them are dropped
            // in the pass below.
            foreach (var index in deleteList)
            {
                Vertices.Remove(index);
            }

            var deleteTrianglesList = new List<int>();
            // Each triangle is dropped if it uses a deleted vertex. Otherwise it is tested against
            // every boundary polygon until one test removes it.
            foreach (var tr in Triangles)
            {
                bool isDeleted = false;
                foreach (var index in deleteList)
                {
                    if (tr.Value.P0 == index || tr.Value.P1 == index || tr.Value.P2 == index)
                    {
                        deleteTrianglesList.Add(tr.Key);
                        isDeleted = true;
                        break;
                    }
                }
                if (isDeleted)
                {
                    continue;
                }
                // The triangle's own outline, used below to check whether a boundary vertex falls
                // inside it.
                var pointList = new List<Point2d>();
                pointList.Add(tr.Value.Point0.ToPoint2d_Em());
                pointList.Add(tr.Value.Point1.ToPoint2d_Em());
                pointList.Add(tr.Value.Point2.ToPoint2d_Em());
                foreach (var element in OuterBoundaryList)
                {
                    // An edge midpoint inside an outer-list polygon and farther than the offset
                    // from its border marks the triangle as overlapping that polygon.
                    if (element.IsPointInPolygon(tr.Value.Point0.ToPoint2d_Em().GetMidDistancePoint(tr.Value.Point1.ToPoint2d_Em())))
                    {
                        if (element.MinDistanceFromPointToPolygonBorder(tr.Value.Point0.ToPoint2d_Em().GetMidDistancePoint(tr.Value.Point1.ToPoint2d_Em())) > deleteOffset)
                        {
                            deleteTrianglesList.Add(tr.Key);
                            isDeleted = true;
                            break;
                        }
                    }
                    if (element.IsPointInPolygon(tr.Value.Point1.ToPoint2d_Em().GetMidDistancePoint(tr.Value.Point2.ToPoint2d_Em())))
                    {
                        if (element.MinDistanceFromPointToPolygonBorder(tr.Value.Point1.ToPoint2d_Em().GetMidDistancePoint(tr.Value.Point2.ToPoint2d_Em())) > deleteOffset)
                        {
                            deleteTrianglesList.Add(tr.Key);
                            isDeleted = true;
                            break;
                        }
                    }
                    if (element.IsPointInPolygon(tr.Value.Point2.ToPoint2d_Em().GetMidDistancePoint(tr.Value.Point0.ToPoint2d_Em())))
                    {
                        if (element.MinDistanceFromPointToPolygonBorder(tr.Value.Point2.ToPoint2d_Em().GetMidDistancePoint(tr.Value.Point0.ToPoint2d_Em())) > deleteOffset)
                        {
                            deleteTrianglesList.Add(tr.Key);
                            isDeleted = true;
                            break;
                        }
                    }
                    // A boundary vertex lying inside the triangle and off its border by more than
                    // the offset also drops it. This catches polygon corners that cut into a
                    // triangle whose corners and midpoints passed.
                    foreach (var pointPolygon in element)
                    {
                        if (pointList.IsPointInPolygon(pointPolygon))
                        {
                            if (pointList.MinDistanceFromPointToPolygonBorder(pointPolygon) > deleteOffset)
                            {
                                deleteTrianglesList.Add(tr.Key);
                                isDeleted = true;
                                break;
                            }
                        }
                    }
                    if (isDeleted)
                    {
                        break;
                    }
                    // Finally an edge that crosses the boundary more than once without touching it
                    // at an endpoint drops the triangle, even when no midpoint or boundary corner
                    // gave it away.
                    if (DoesBoundaryIntersectsTriangleEdgeAndIsNotOnPoint(element, new LineInfo3D(tr.Value.Point0, tr.Value.Point1)))
                    {
                        deleteTrianglesList.Add(tr.Key);
                        isDeleted = true;
                    }
                    else if (DoesBoundaryIntersectsTriangleEdgeAndIsNotOnPoint(element, new LineInfo3D(tr.Value.Point1, tr.Value.Point2)))
                    {
                        deleteTrianglesList.Add(tr.Key);
                        isDeleted = true;
                    }
                    else if (DoesBoundaryIntersectsTriangleEdgeAndIsNotOnPoint(element, new LineInfo3D(tr.Value.Point2, tr.Value.Point0)))
                    {
                        deleteTrianglesList.Add(tr.Key);
                        isDeleted = true;
                    }

                    if (isDeleted)
                    {
                        break;
                    }
                }
                if (isDeleted)
                {
                    continue;
                }

                // Inner-list polygons use the same midpoint, corner and crossing tests, except
                // that the midpoint test deletes on midpoints lying outside the polygon.
                foreach (var element in InnerBoundaryList)
                {
                    if (!element.IsPointInPolygon(tr.Value.Point0.ToPoint2d_Em().GetMidDistancePoint(tr.Value.Point1.ToPoint2d_Em())))
                    {
                        if (element.MinDistanceFromPointToPolygonBorder(tr.Value.Point0.ToPoint2d_Em().GetMidDistancePoint(tr.Value.Point1.ToPoint2d_Em())) > deleteOffset)
                        {
                            deleteTrianglesList.Add(tr.Key);
                            isDeleted = true;
                            break;
                        }
                    }
                    if (!element.IsPointInPolygon(tr.Value.Point1.ToPoint2d_Em().GetMidDistancePoint(tr.Value.Point2.ToPoint2d_Em())))
                    {
                        if (element.MinDistanceFromPointToPolygonBorder(tr.Value.Point1.ToPoint2d_Em().GetMidDistancePoint(tr.Value.Point2.ToPoint2d_Em())) > deleteOffset)
                        {
                            deleteTrianglesList.Add(tr.Key);
                            isDeleted = true;
                            break;
                        }
                    }
                    if (!element.IsPointInPolygon(tr.Value.Point2.ToPoint2d_Em().GetMidDistancePoint(tr.Value.Point0.ToPoint2d_Em())))
                    {
                        if (element.MinDistanceFromPointToPolygonBorder(tr.Value.Point2.ToPoint2d_Em().GetMidDistancePoint(tr.Value.Point0.ToPoint2d_Em())) > deleteOffset)
                        {
                            deleteTrianglesList.Add(tr.Key);
                            isDeleted = true;
                            break;
                        }
                    }
                    foreach (var pointPolygon in element)
                    {
                        if (pointList.IsPointInPolygon(pointPolygon))
                        {
                            if (pointList.MinDistanceFromPointToPolygonBorder(pointPolygon) > deleteOffset)
                            {
                                deleteTrianglesList.Add(tr.Key);
                                isDeleted = true;
                                break;
                            }
                        }
                    }
                    if (isDeleted)
                    {
                        break;
                    }
                    if (DoesBoundaryIntersectsTriangleEdgeAndIsNotOnPoint(element, new LineInfo3D(tr.Value.Point0, tr.Value.Point1)))
                    {
                        deleteTrianglesList.Add(tr.Key);
                        isDeleted = true;
                    }
                    else if (DoesBoundaryIntersectsTriangleEdgeAndIsNotOnPoint(element, new LineInfo3D(tr.Value.Point1, tr.Value.Point2)))
                    {
                        deleteTrianglesList.Add(tr.Key);
                        isDeleted = true;
                    }
                    else if (DoesBoundaryIntersectsTriangleEdgeAndIsNotOnPoint(element, new LineInfo3D(tr.Value.Point2, tr.Value.Point0)))
                    {
                        deleteTrianglesList.Add(tr.Key);
                        isDeleted = true;
                    }

                    if (isDeleted)
                    {
                        break;
                    }
                }
            }

            // Triangles keep their original keys after removal, so Triangles may have gaps in its
            // keys.
            foreach (var index in deleteTrianglesList)
            {
                Triangles.Remove(index);
            }

            // Surviving vertices get new keys 0..n-1 in dictionary order, for example keys 0, 2, 5
            // become 0, 1, 2. The map lets triangles switch to the new keys.
            int n = 0;
            var duplicateVertices = new Dictionary<int, Point3d>();
            var oldVertIndexToNewIndex = new Dictionary<int, int>();
            foreach (var point in Vertices)
            {
                duplicateVertices.Add(n, point.Value);
                oldVertIndexToNewIndex.Add(point.Key, n);
                n++;
            }

            // Every remaining triangle uses only surviving vertices, so each lookup in the map
            // succeeds. Point0 to Point2 keep their coordinates unchanged.
            foreach (var tr in Triangles)
            {
                tr.Value.P0 = oldVertIndexToNewIndex[tr.Value.P0];
                tr.Value.P1 = oldVertIndexToNewIndex[tr.Value.P1];
                tr.Value.P2 = oldVertIndexToNewIndex[tr.Value.P2];
            }

            Vertices = duplicateVertices;

            // Edges are rebuilt from the renumbered triangles with the "a*b" key checked both
            // ways, so each shared side is stored once.
            var duplicateEdges = new Dictionary<string, EdgeDtm>();
            foreach (var triangle in Triangles)
            {
                if (!duplicateEdges.ContainsKey(triangle.Value.P0.ToString() + '*' + triangle.Value.P1.ToString()) && !duplicateEdges.ContainsKey(triangle.Value.P1.ToString() + '*' + triangle.Value.P0.ToString()))
                {
                    var edge1 = new EdgeDtm(triangle.Value.Point0, triangle.Value.Point1, triangle.Value.P0, triangle.Value.P1);
                    duplicateEdges.Add(triangle.Value.P0.ToString() + '*' + triangle.Value.P1.ToString(), edge1);
                }
                if (!duplicateEdges.ContainsKey(triangle.Value.P1.ToString() + '*' + triangle.Value.P2.ToString()) && !duplicateEdges.ContainsKey(triangle.Value.P2.ToString() + '*' + triangle.Value.P1.ToString()))
                {
                    var edge2 = new EdgeDtm(triangle.Value.Point1, triangle.Value.Point2, triangle.Value.P1, triangle.Value.P2);
                    duplicateEdges.Add(triangle.Value.P1.ToString() + '*' + triangle.Value.P2.ToString(), edge2);
                }
                if (!duplicateEdges.ContainsKey(triangle.Value.P2.ToString() + '*' + triangle.Value.P0.ToString()) && !duplicateEdges.ContainsKey(triangle.Value.P0.ToString() + '*' + triangle.Value.P2.ToString()))
                {
                    var edge3 = new EdgeDtm(triangle.Value.Point2, triangle.Value.Point0, triangle.Value.P2, triangle.Value.P0);
                    duplicateEdges.Add(triangle.Value.P2.ToString() + '*' + triangle.Value.P0.ToString(), edge3);
                }
            }

            EdgesArray = duplicateEdges.Values.ToArray();
        }

        /// <summary>
        /// Returns true when the triangle edge crosses boundary segments more than once and neither
        /// edge endpoint lies within the offset of the border, meaning the edge passes through the
        /// polygon rather than touching it.
        /// </summary>
        private bool DoesBoundaryIntersectsTriangleEdgeAndIsNotOnPoint(List<Point2d> boundary, LineInfo3D lineInfo)
        {
            var offsett = 0.000001;

            var numberOfIntersections = 0;
            for (int i = 0; i < boundary.Count; i++)
            {
                var p1 = boundary[i];
                // The modulo joins the last boundary point back to the first, so the polygon is
                // treated as closed without a repeated point.
                var p2 = boundary[(i + 1) % boundary.Count];

                if (Helper.DoLineSegmentsIntersect(p1, p2, lineInfo.StartPoint2D, lineInfo.EndPoint2D))
                {
                    numberOfIntersections++;
                }
            }

            // A single crossing is not enough. With more than one, both endpoints must lie clear
            // of the border, so an edge ending on the boundary is not counted.
            if (numberOfIntersections > 1)
            {
                if (boundary.MinDistanceFromPointToPolygonBorder(lineInfo.StartPoint2D) > offsett)
                {
                    if (boundary.MinDistanceFromPointToPolygonBorder(lineInfo.EndPoint2D) > offsett)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the triangle bucket grid over the vertex extent padded by one unit per side. Each
        /// triangle is added to every cell its bounding box touches. Vertices must contain key 0.
        /// </summary>
        private void CreateGrid()
        {
            // Key 0 seeds the minimum and maximum, which holds after Boundary's renumbering and
            // for loaded data starting at 0.
            xMin = Vertices[0].X;
            xMax = Vertices[0].X;
            yMin = Vertices[0].Y;
            yMax = Vertices[0].Y;
            foreach (var point in Vertices)
            {
                if (point.Value.X > xMax)
                {
                    xMax = point.Value.X;
                }
                if (point.Value.X < xMin)
                {
                    xMin = point.Value.X;
                }
                if (point.Value.Y > yMax)
                {
                    yMax = point.Value.Y;
                }
                if (point.Value.Y < yMin)
                {
                    yMin = point.Value.Y;
                }
            }
            // Padding by one unit keeps every vertex strictly inside the grid, so a bounding box
            // reaching xMax still maps to the last column rather than past it.
            xMin--;
            yMin--;
            xMax++;
            yMax++;

            // Columns are the padded width over the cell size, rounded up. X from 100 to 190 pads
            // to 99..191, a width of 92, and ceil(92/30) gives 4 columns.
            TriangleGrid = new List<int>[(int)Math.Ceiling((xMax - xMin) / GridCellSize), (int)Math.Ceiling((yMax - yMin) / GridCellSize)];
            for (int i = 0; i < TriangleGrid.GetLength(0); i++)
            {
                for (int j = 0; j < TriangleGrid.GetLength(1); j++)
                {
                    TriangleGrid[i, j] = new List<int>();
                }
            }
            foreach (var triangle in Triangles)
            {
                double minX, maxX, minY, maxY;
                minX = triangle.Value.Point0.X;
                maxX = triangle.Value.Point0.X;
                minY = triangle.Value.Point0.Y;
                maxY = triangle.Value.Point0.Y;
                if (triangle.Value.Point1.X < minX) minX = triangle.Value.Point1.X;
                if (triangle.Value.Point2.X < minX) minX = triangle.Value.Point2.X;
                if (triangle.Value.Point1.X > maxX) maxX = triangle.Value.Point1.X;
                if (triangle.Value.Point2.X > maxX) maxX = triangle.Value.Point2.X;
                if (triangle.Value.Point1.Y < minY) minY = triangle.Value.Point1.Y;
                if (triangle.Value.Point2.Y < minY) minY = triangle.Value.Point2.Y;
                if (triangle.Value.Point1.Y > maxY) maxY = triangle.Value.Point1.Y;
                if (triangle.Value.Point2.Y > maxY) maxY = triangle.Value.Point2.Y;

                // Cell indices come from truncating the distance from the padded minimum. With
                // xMin 99, a triangle spanning X 125 to 160 covers columns 0 to 2.
                int minXIndex = (int)((minX - xMin) / GridCellSize);
                int minYIndex = (int)((minY - yMin) / GridCellSize);
                int maxXIndex = (int)((maxX - xMin) / GridCellSize);
                int maxYIndex = (int)((maxY - yMin) / GridCellSize);
                // Both bounds are inclusive, so a triangle touching a cell only at its edge is
                // still listed there.
                for (int i = minXIndex; i < maxXIndex + 1; i++)
                {
                    for (int j = minYIndex; j < maxYIndex + 1; j++)
                    {
                        TriangleGrid[i, j].Add(triangle.Key);
                    }
                }

            }

        }

        /// <summary>
        /// Draws each imported breakline as a straight line between its two vertices on the
        /// 123_DGM_Bruchkanten_import10 layer, creating the layer if needed.
        /// </summary>
        private void drawBreaklines(IEnumerable<LineDTM> lines)
        {
            var layer = "123_DGM_Bruchkanten_import10";

            using (var transaction = Helper.database.TransactionManager.StartTransaction())
            {
                // The layer table is opened for write only so the layer can be added when it is
                // missing.
                var layerTable = transaction.GetObject(Helper.database.LayerTableId, OpenMode.ForWrite) as LayerTable;
                if (!layerTable.Has(layer))
                {
                    var layerRec = new LayerTableRecord { Name = layer };
                    layerTable.Add(layerRec);
                }

                var blockTable = transaction.GetObject(Helper.database.BlockTableId, OpenMode.ForRead) as BlockTable;
                var modelSpace =
                    transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as
                        BlockTableRecord;

                foreach (var lineDtm in lines)
                {
                    // Lines referring to a vertex key that is not present are skipped without any
                    // message.
                    if (!Vertices.ContainsKey(lineDtm.P1) || !Vertices.ContainsKey(lineDtm.P2))
                    {
                        continue;
                    }
                    var start = Vertices[lineDtm.P1];
                    var end = Vertices[lineDtm.P2];
                    var line = new Line(start, end);
                    line.Layer = layer;
                    modelSpace.AppendEntity(line);
                    transaction.AddNewlyCreatedDBObject(line, true);
                }

                transaction.Commit();
            }

        }

        /// <summary>
        /// Chains the boundary lines into one closed 2D polyline on the 123_DGM_Umring_import10
        /// layer. It assumes each line starts where the previous one ended.
        /// </summary>
        private void drawBoundaries(IEnumerable<LineDTM> lines)
        {
            var layer = "123_DGM_Umring_import10";

            var database = Helper.database;
            var pointlist = new List<Point3d>();

            int missedLists = 0;
            foreach (var line in lines)
            {
                // The first line adds both ends, every later line only its end. Lines
                // (1,2),(2,3),(3,1) give vertices 1, 2, 3, 1, repeating the start before the
                // polyline closes.
                if (pointlist.Count == 0)
                {
                    pointlist.Add(Vertices[line.P1]);
                }
                // A missing end vertex is counted and left out, and the chain continues with the
                // next line.
                try
                {
                    pointlist.Add(Vertices[line.P2]);
                }
                catch
                {
                    missedLists++;
                }
            }

            // One warning reports the total of missing boundary points after the loop, instead of
            // one per point.
            if (missedLists > 0) MessageBox.Show($"Total {missedLists} of boundary points not found!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            using (var transaction = database.TransactionManager.StartTransaction())
            {
                var layerTable = transaction.GetObject(Helper.database.LayerTableId, OpenMode.ForWrite) as LayerTable;
                if (!layerTable.Has(layer))
                {
                    var layerRec = new LayerTableRecord { Name = layer };
                    layerTable.Add(layerRec);
                }

                var blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                var modelSpace = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // The polyline is closed and added to model space before its vertices are set.
                // Each vertex takes only X and Y, so terrain heights are not kept.
                var boundaryPolyLine = new Polyline();
                boundaryPolyLine.Layer = layer;
                boundaryPolyLine.Closed = true;

                modelSpace.AppendEntity(boundaryPolyLine);
                transaction.AddNewlyCreatedDBObject(boundaryPolyLine, true);
                for (var i = 0; i < pointlist.Count; i++)
                {
                    var point = pointlist[i];
                    boundaryPolyLine.AddVertexAt(i,
                        new Point2d(point.X, point.Y), 0, 0, 0);
                }



                transaction.Commit();
            }
        }

        /// <summary>
        /// Drawing is handed to the current DrawDtm, which was built with the draw type chosen at
        /// load time.
        /// </summary>
        public void Draw()
        {
            _drawDtm.Draw(this);
        }

        /// <summary>
        /// Draws every edge as a red line in a single transaction, committing once at the end.
        /// </summary>
        private void DrawLinesOneTransaction()
        {
            var edges = EdgesArray;

            using (var transaction = Helper.database.TransactionManager.StartTransaction())
            {
                var blockTable = transaction.GetObject(Helper.database.BlockTableId, OpenMode.ForRead) as BlockTable;
                var modelSpace = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                foreach (var edge in edges)
                {
                    var acLine = new Line(edge.Point1, edge.Point2);
                    acLine.Color = Colors.Color.FromRgb(255, 0, 0);
                    // Add the new object to the block table record and the transaction
                    modelSpace.AppendEntity(acLine);
                    transaction.AddNewlyCreatedDBObject(acLine, true);

                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Draws each edge through Helper.DrawLine, one call per edge.
        /// </summary>
        private void DrawLines()
        {
            var edges = EdgesArray;

            foreach (var edge in edges)
            {
                Helper.DrawLine(edge.Point1, edge.Point2);
            }
        }


        /// <summary>
        /// Writes the model as one polyface mesh. The vertex order set here determines how face
        /// records address the vertices.
        /// </summary>
        private void DrawPolyFaceMesh()
        {
            var document = Application.DocumentManager.MdiActiveDocument;
            var database = document.Database;

            using (var transaction = database.TransactionManager.StartTransaction())
            {
                var blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                var modelSpace = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var pfm = new PolyFaceMesh();
                pfm.SetDatabaseDefaults();

                modelSpace.AppendEntity(pfm);
                transaction.AddNewlyCreatedDBObject(pfm, true);

                // Vertices are appended in dictionary order. Face records below assume key k is
                // the (k+1)-th vertex, which holds when keys run 0..n-1 in insertion order, as
                // after Boundary.
                foreach (var point in Vertices.Values)
                {
                    var pfmv = new PolyFaceMeshVertex(point);
                    pfm.AppendVertex(pfmv);
                    transaction.AddNewlyCreatedDBObject(pfmv, true);
                }

                foreach (var triangle in Triangles.Values)
                {
                    // Polyface face records use 1-based vertex numbers, hence the +1. The cast to
                    // short limits usable vertex numbers to 32767.
                    var pfcr = new FaceRecord((short)(triangle.P0 + 1), (short)(triangle.P1 + 1),
                        (short)(triangle.P2 + 1), 0);
                    pfm.AppendFaceRecord(pfcr);
                    transaction.AddNewlyCreatedDBObject(pfcr, true);
                }

                transaction.Commit();

            }
        }

        /// <summary>
        /// Writes one 3D face entity per triangle, with its corners looked up in Vertices by key,
        /// all inside one transaction.
        /// </summary>
        private void DrawFaces()
        {
            var document = Application.DocumentManager.MdiActiveDocument;
            var database = document.Database;

            using (var transaction = database.TransactionManager.StartTransaction())
            {
                var blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                var modelSpace = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                foreach (var triangle in Triangles.Values)
                {
                    // Corners come from Vertices rather than Point0 to Point2, so they follow the
                    // current vertex keys.
                    using (var acFace = new Face(Vertices[triangle.P0], Vertices[triangle.P1],
                        Vertices[triangle.P2], true, true, true, true))
                    {
                        modelSpace.AppendEntity(acFace);
                        transaction.AddNewlyCreatedDBObject(acFace, true);
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Writes the model as a single subdivision mesh with subdivision level 0, so the faces
        /// stay as given.
        /// </summary>
        private void DrawSubDMesh()
        {
            var document = Application.DocumentManager.MdiActiveDocument;
            var database = document.Database;

            using (var transaction = database.TransactionManager.StartTransaction())
            {
                var blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                var modelSpace = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var vertexList = new Point3dCollection();
                var triangleList = new Int32Collection();

                foreach (var point in Vertices.Values)
                {
                    vertexList.Add(point);
                }

                foreach (var triangle in Triangles.Values)
                {
                    // The face list is a flat sequence in which each face is its corner count, 3,
                    // followed by three 0-based vertex positions matching the order of vertexList.
                    triangleList.Add(3);
                    triangleList.Add(triangle.P0);
                    triangleList.Add(triangle.P1);
                    triangleList.Add(triangle.P2);
                }

                using (var sd = new SubDMesh())
                {
                    sd.SetDatabaseDefaults();

                    sd.SetSubDMesh(vertexList, triangleList, 0);

                    modelSpace.AppendEntity(sd);
                    transaction.AddNewlyCreatedDBObject(sd, true);
                }

                transaction.Commit();
            }
        }
        #endregion
    }
}
