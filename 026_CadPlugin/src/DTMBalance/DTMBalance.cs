/*
 * Reads triangles from the selected Face entities and polyface meshes and draws a closed rectangle
 * over their plan extent, raised to a balancing height. DTMBalancer.GetTriangles opens a
 * transaction, explodes meshes into faces with PointsExtractor's static helpers and builds
 * Triangle objects. Command_DTMBalance then adds to the lowest triangle height the summed
 * GetVolumeFromZ of all triangles at that height divided by their summed Area2d. PointsExtractor's
 * instance methods instead gather points into its Region, and need Initialize with an open
 * transaction before Polyline3d or PolyFaceMesh input. Region.ProcessPoints computes the point
 * bounds afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TDDB = Teigha.DatabaseServices;
using TG = Teigha.Geometry;
using BDB = Bricscad.DatabaseServices;
using BEI = Bricscad.EditorInput;
using BAS = Bricscad.ApplicationServices;
using System;
using CadPlugin.DTMBalance.VolumeCalculators;

namespace CadPlugin.DTMBalance
{
    class DTMBalancer
    {
        /// <summary>
        /// Computes the balanced height of the selected DTM and draws its bounding rectangle at that height.
        /// </summary>
        public void Command_DTMBalance(BAS.Document doc)
        {
            // Null means the prompt was cancelled or nothing usable was selected, so the command
            // ends without drawing.
            List<Triangle> triangles = GetTriangles(doc);
            if (triangles == null) return;

            // Example: a lowest height of 10, summed GetVolumeFromZ(10) of 300 and summed Area2d
            // of 200 give avgGain 1.5 and a drawn height of 11.5.
            double min_height = triangles.Min(x => x.MinimumHeight);
            double volumeSum = triangles.Sum(x => x.Area2d);
            double volume = triangles.Sum(x => x.GetVolumeFromZ(min_height));
            double avgGain = volume / volumeSum;
            double newMinHeight = min_height + avgGain;

            // Corners are flattened once per triangle, so a vertex shared by several triangles
            // appears several times.
            var allPoints = triangles.SelectMany(x => new TG.Point3d[] { x.P0, x.P1, x.P2 }).ToList();

            var addPoints = new List<TG.Point3d>();
            var removePoints = new List<TG.Point3d>();
            for (int i=0; i< allPoints.Count; i++)
            {                
                TG.Point3d point = allPoints[i];
                // A point exactly at the new height goes to removePoints.
                if (point.Z < newMinHeight)
                    addPoints.Add(point);
                else
                    removePoints.Add(point);
            }

            // The rectangle spans the XY extent of all triangles, taken from each triangle's
            // MinimumPoint and MaximumPoint.
            double minY = triangles.Min(x => x.MinimumPoint.Y);
            double minX = triangles.Min(x => x.MinimumPoint.X);
            double maxY = triangles.Max(x => x.MaximumPoint.Y);
            double maxX = triangles.Max(x => x.MaximumPoint.X);

            var db = doc.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var bt = tr.GetObject(db.BlockTableId, TDDB.OpenMode.ForRead) as TDDB.BlockTable;
                // Model space is opened for write because the new polyline is appended to it.
                var ms = tr.GetObject(bt[TDDB.BlockTableRecord.ModelSpace],TDDB.OpenMode.ForWrite) as TDDB.BlockTableRecord;
                
                TDDB.Polyline polyline = new TDDB.Polyline();
                polyline.Closed = true;
                // The lightweight polyline has 2D vertices, so its Z comes only from Elevation.
                polyline.Elevation = newMinHeight;
                // The polyline must be appended and registered with the transaction before Commit,
                // or it is not kept in the drawing.
                ms.AppendEntity(polyline);
                tr.AddNewlyCreatedDBObject(polyline, true);

                var pts = new List<TG.Point2d>
                {
                    new TG.Point2d(minX,minY),
                    new TG.Point2d(maxX,minY),
                    new TG.Point2d(maxX,maxY),
                    new TG.Point2d(minX,maxY)
                };
                
                // Vertices go in counter-clockwise from the lower-left corner; Closed adds the
                // edge back to the start.
                for (int i = 0; i < pts.Count; i++)
                    polyline.AddVertexAt(i, pts[i], 0, 0, 0);

                // Without Commit, disposing the transaction discards the new polyline.
                tr.Commit();
            }
        }

        /// <summary>
        /// Get the triangles from the user selection.
        /// </summary>
        // The WPF message box stays in a method of its own, so the selection runs where WPF is absent (Mono).
        private static void ShowWarning(string msg) => System.Windows.MessageBox.Show(msg, "", MessageBoxButton.OK, MessageBoxImage.Warning);

        /// <summary>
        /// Returns null when the selection prompt is not OK, and also after a warning when no
        /// triangle was found; otherwise one triangle per usable face.
        /// </summary>
        private static List<Triangle> GetTriangles(BAS.Document doc)
        {
            List<Triangle> triangles = new List<Triangle>();

            doc.Editor.WriteMessage("Select entities: ");
            BEI.PromptSelectionOptions options = new BEI.PromptSelectionOptions();
            BEI.PromptSelectionResult res = doc.Editor.GetSelection(options);
            if (res.Status != BEI.PromptStatus.OK)
                return null;

            triangles = new List<Triangle>();

            // Null faces are skipped; a face whose fourth vertex differs from its third throws
            // NotSupportedException, which leaves the command.
            Action<TDDB.Face> addFaceSafe = (face) =>
            {
                if (face == null) return;
                var pts = PointsExtractor.GetPoints(face);
                var triangle = new Triangle(pts[0], pts[1], pts[2]);
                if (pts.Count > 3)
                    throw new NotSupportedException("Face can't have 4 points!");
                triangles.Add(triangle);
            };

            using (Teigha.DatabaseServices.Transaction tr = doc.TransactionManager.StartTransaction())
            {
                PointsExtractor pe = new PointsExtractor();
                pe.Initialize(tr);
                var objectIds = res.Value.GetObjectIds();
                foreach (var id in objectIds)
                {
                    TDDB.Entity ent = tr.GetObject(id, TDDB.OpenMode.ForRead) as TDDB.Entity;

                    // Entities other than Face and PolyFaceMesh are ignored.
                    if (ent is TDDB.Face)
                        addFaceSafe(ent as TDDB.Face);
                    else if (ent is TDDB.PolyFaceMesh)
                    {
                        // GetFaces explodes the mesh into separate Face objects, one triangle each
                        // when the fourth vertex repeats the third.
                        var faces = PointsExtractor.GetFaces(tr, ent as TDDB.PolyFaceMesh);
                        foreach (var f in faces)
                            addFaceSafe(f);
                    }
                }
                tr.Commit();
            }
            if(triangles.Count == 0)
            {
                var msg = "No triangles found! \nPlease select Face or DTM";
                ShowWarning(msg);
                return null;
            }
            return triangles;
        }
    }

    /// <summary>
    /// Collects points from several entity types into one Region, plus static helpers that return
    /// face points or faces directly.
    /// </summary>
    public class PointsExtractor
    {
        /// <summary>
        /// Set by Initialize; the Polyline3d and PolyFaceMesh overloads use it to open vertex
        /// objects, so it must be an open transaction.
        /// </summary>
        TDDB.Transaction tr;
        public void Initialize(TDDB.Transaction tr) { this.tr = tr; }

        /// <summary>
        /// Every instance extraction method appends to this same Region, so points from several
        /// calls accumulate.
        /// </summary>
        public Region Region { get; } = new Region();

        /// <summary>
        /// Each overload gets a type cast with as, returns false on null and lets the next type be
        /// tried; the first match adds its points and unmatched entities add none.
        /// </summary>
        public void ExtractPoint(params TDDB.Entity[] ents)
        {
            foreach (TDDB.Entity ent in ents)
            {
                //polyline
                if (GetPoints(ent as TDDB.Polyline))
                    continue;

                else if (GetPoints(ent as TDDB.Polyline2d))
                    continue;

                else if (GetPoints(ent as TDDB.Polyline3d))
                    continue;

                else if (GetPoints(ent as TDDB.Line))
                    continue;

                else if (GetPoints(ent as TDDB.DBPoint))
                    continue;

                else if (GetPoints(ent as TDDB.Circle))
                    continue;

                else if (GetPoints(ent as TDDB.PolyFaceMesh))
                    continue;

                else if (getPoints(ent as TDDB.Face))
                    continue;
            }
        }

        /// <summary>
        /// Vertices are added as 2D points, so they get Z of 0 in the Region.
        /// </summary>
        public bool GetPoints(TDDB.Polyline pl)
        {
            if (pl == null)
                return false;

            for (int i = 0; i < pl.NumberOfVertices; ++i)
            {
                var pt = pl.GetPoint2dAt(i);
                this.Region.AddPoint(pt);
            }
            return true;
        }

        //+ curves
        public bool GetPoints(TDDB.Polyline2d pl)
        {
            if (pl == null)
                return false;

            // Steps one parameter at a time; the 0.05 tolerance keeps the end parameter in range,
            // where EndPoint is added. Example: EndParam 3 adds params 0, 1, 2 then EndPoint;
            // EndParam 2.5 adds 0, 1 then EndPoint.
            for (double pwi = 0.0; pwi - 0.05 < pl.EndParam; pwi++)
            {
                if (pwi + 1 > pl.EndParam)
                    this.Region.AddPoint(pl.EndPoint);
                else
                {
                    TG.Point3d tempVex = pl.GetPointAtParameter(pwi);
                    this.Region.AddPoint(tempVex);
                }
            }
            return true;
        }

        public bool GetPoints(TDDB.Polyline3d pl)
        {
            if (pl == null)
                return false;

            // Each vertex is a separate database object opened through the stored transaction.
            foreach (TDDB.ObjectId verID in pl)
            {
                TDDB.PolylineVertex3d polyLine3DvertObj = tr.GetObject(verID, TDDB.OpenMode.ForRead) as TDDB.PolylineVertex3d;
                this.Region.AddPoint(polyLine3DvertObj.Position);
            }
            return true;
        }

        public bool GetPoints(TDDB.Line l)
        {
            if (l == null)
                return false;

            this.Region.AddPoint(l.StartPoint);
            this.Region.AddPoint(l.EndPoint);
            return true;
        }

        public bool GetPoints(TDDB.DBPoint p)
        {
            if (p == null)
                return false;

            this.Region.AddPoint(p.Position);
            return true;
        }

        public bool GetPoints(TDDB.Circle c)
        {
            if (c == null)
                return false;

            // A circle contributes only its center.
            this.Region.AddPoint(c.Center);
            return true;
        }

        public bool GetPoints(TDDB.PolyFaceMesh m)
        {
            if (m == null)
                return false;
            // Subentities are opened through the stored transaction; faces from the exploded mesh
            // add their corners, and a subentity that is a PolyFaceMeshVertex also adds its
            // position.
            foreach (TDDB.ObjectId id in m)
            {
                TDDB.Entity ent = tr.GetObject(id, TDDB.OpenMode.ForWrite) as TDDB.Entity;
                TDDB.PolyFaceMeshVertex faceVert = ent as TDDB.PolyFaceMeshVertex;

                TDDB.DBObjectCollection faceColl = new TDDB.DBObjectCollection();

                m.ExplodeGeometry(faceColl);

                foreach (TDDB.DBObject faceEnt in faceColl)
                {
                    if (faceEnt is TDDB.Face == false)
                        continue;
                    getPoints(faceEnt as TDDB.Face);
                }
                if (faceVert != null)
                {
                    this.Region.AddPoint(faceVert.Position);
                }
            }
            return true;
        }

        /// <summary>
        /// Adds up to four corners; the fourth is dropped when within 0.00001 of the third, so a
        /// triangular face yields three points.
        /// </summary>
        public bool getPoints(TDDB.Face f)
        {
            if (f == null)
                return false;

            TG.Point3d ptPrev = new TG.Point3d();
            for (int i = 0; i < 4; i++)
            {
                var xyz = f.GetVertexAt((short)i);
                if (i == 3 && xyz.GetVectorTo(ptPrev).Length < 0.00001)
                {
                    break;
                }

                this.Region.AddPoint(xyz);
                ptPrev = xyz;
            }
            return true;
        }

        /// <summary>
        /// Same corner rule as getPoints but returns the list; it always holds three or four
        /// points, and f must not be null.
        /// </summary>
        public static List<TG.Point3d> GetPoints(TDDB.Face f)
        {
            List<TG.Point3d> pts = new List<TG.Point3d>();
            TG.Point3d ptPrev = new TG.Point3d();
            for (int i = 0; i < 4; i++)
            {
                var xyz = f.GetVertexAt((short)i);
                if (i == 3 && xyz.GetVectorTo(ptPrev).Length < 0.00001)
                {
                    break;
                }

                pts.Add(xyz);
                ptPrev = xyz;
            }
            return pts;
        }

        /// <summary>
        /// Only Face results from ExplodeGeometry are kept; other exploded objects are dropped.
        /// </summary>
        public static List<TDDB.Face> GetFaces(TDDB.Transaction tr, TDDB.PolyFaceMesh mesh)
        {
            List<TDDB.Face> faces = new List<TDDB.Face>();
            TDDB.DBObjectCollection faceColl = new TDDB.DBObjectCollection();

            mesh.ExplodeGeometry(faceColl);

            foreach (TDDB.DBObject faceEnt in faceColl)
            {
                var face = faceEnt as TDDB.Face;
                if (face != null)
                    faces.Add(face);
            }
            return faces;
        }
    }

    /// <summary>
    /// Holds collected points and, after ProcessPoints, their bounds on each axis.
    /// </summary>
    public class Region
    {
        public List<TG.Point3d> Points = new List<TG.Point3d>();
        System.Drawing.Rectangle mt = new System.Drawing.Rectangle();
        public System.Drawing.Rectangle Region2d { get => mt; private set => mt = value; }

        public double MaximumZ { get; private set; }
        public double MinimumZ { get; private set; }
        public double MinimumY { get; private set; }
        public double MaximumY { get; private set; }
        public double MinimumX { get; private set; }
        public double MaximumX { get; private set; }

        public void AddPoint(double x, double y, double z = 0) => this.Points.Add(new TG.Point3d(x, y, z));
        public void AddPoint(TG.Point2d p) => this.AddPoint(p.X, p.Y);
        public void AddPoint(TG.Point3d p) => this.Points.Add(p);

        /// <summary>
        /// Recomputes bounds from scratch; with no points every bound is 0.
        /// </summary>
        public void ProcessPoints()
        {
            this.MinimumX = 0;
            this.MaximumX = 0;
            this.MaximumY = 0;
            this.MinimumY = 0;
            this.MaximumZ = 0;
            this.MinimumZ = 0;

            if (this.Points.Count == 0)
                return;

            // Seeding from the first point lets negative coordinates win, and makes the else-if
            // safe since a value can't be below the minimum and above the maximum at once.
            // Example: X values 2 and -1 give MinimumX -1, MaximumX 2.
            var startpoint = this.Points[0];

            this.MinimumX = startpoint.X;
            this.MaximumX = startpoint.X;
            this.MinimumY = startpoint.Y;
            this.MaximumY = startpoint.Y;
            this.MinimumZ = startpoint.Z;
            this.MaximumZ = startpoint.Z;

            foreach (var p in Points)
            {
                if (p.X < MinimumX) MinimumX = p.X; else if (p.X > MaximumX) MaximumX = p.X;
                if (p.Y < MinimumY) MinimumY = p.Y; else if (p.Y > MaximumY) MaximumY = p.Y;
                if (p.Z < MinimumZ) MinimumZ = p.Z; else if (p.Z > MaximumZ) MaximumZ = p.Z;
            }
        }
    }
}
