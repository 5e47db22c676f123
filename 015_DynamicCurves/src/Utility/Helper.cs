/*
 * Unit and point conversions, arc normalization, outer tangent lines between two circles, and
 * helpers that create, edit and erase drawing entities and layers. The draw, edit and erase
 * methods read the static database field, which must be set before they run; each uses its own
 * transaction, except the overloads taking a Transaction and BlockTableRecord, which work inside
 * the caller's transaction and leave committing to it. Many creation methods return the entity's
 * handle as a long, which EditPolylineWithElevation, EditCircle, EditSolid and EraseObject(long)
 * turn back into an ObjectId. Methods given a layer name call CreateAndAssignALayer first so the
 * layer exists.
 */
using System;
using System.Collections.Generic;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using static Utility.Helper;
using Document = Bricscad.ApplicationServices.Document;

namespace Utility
{
    public static partial class Helper
    {
        public static Editor editor;
        /// <summary>
        /// Target database for every draw, edit and erase method that doesn't receive a
        /// transaction; it must be assigned before any of them is called.
        /// </summary>
        public static Database database;
        public static ObjectId polylineForDelId;
        public static bool DeletePolyline;

        public static double GonToRad(this double gon)
        {
            // 400 gon make a full turn; e.g. 100 gon → 100/200·π = π/2.
            return gon / 200 * Math.PI;
        }

        public static double RadToGon(this double rad)
        {
            // Inverse of GonToRad; π rad gives 200 gon.
            return rad / Math.PI * 200;
        }

        public static double DegreeToRad(double degree)
        {
            // e.g. 90 degrees → π/2.
            return degree / 180 * Math.PI;
        }

        public static double RadToDegree(double rad)
        {
            // e.g. π → 180 degrees.
            return rad / Math.PI * 180;
        }

        public static Point3d Point2d_To_3d(Point2d p)
        {
            // Z is set to 0; Point3d_To_2d drops Z, so a round trip flattens a point onto the XY
            // plane.
            return new Point3d(p.X, p.Y, 0);
        }

        public static Point2d Point3d_To_2d(Point3d p)
        {
            return new Point2d(p.X, p.Y);
        }

        /// <summary>
        /// Convert the Point3d to Point2d.
        /// </summary>
        public static Point2d ToPoint2d_Em(this Point3d point)
        {
            return new Point2d(point.X, point.Y);
        }

        /// <summary>
        /// Convert the Point2d to Point3d.
        /// </summary>
        public static Point3d ToPoint3d_Em(this Point2d point)
        {
            return new Point3d(point.X, point.Y, 0.0);
        }

        public static CircularArc2d GetNormalizedArc(this CircularArc2d thisArc)
        {
            CircularArc2d arc;
            // CircularArc2d angles are measured from its reference vector, clockwise for clockwise
            // arcs. The rebuilt arc runs counterclockwise from the X axis with both angles
            // normalized to [0, 2π). A clockwise arc has its angles subtracted from the reference
            // angle and start and end swapped, so the same points are swept counterclockwise:
            // reference 0, start 0, end π/2 becomes start 3π/2, end 0. A counterclockwise arc only
            // gets the reference angle added: reference π/2, start 0, end π/2 gives π/2 to π.
            if (thisArc.IsClockWise)
                arc = new CircularArc2d(thisArc.Center, thisArc.Radius, NormalizeAngleRad(thisArc.ReferenceVector.Angle - thisArc.EndAngle),
                    NormalizeAngleRad(thisArc.ReferenceVector.Angle - thisArc.StartAngle), Vector2d.XAxis, false);
            else
                arc = new CircularArc2d(thisArc.Center, thisArc.Radius, NormalizeAngleRad(thisArc.StartAngle + thisArc.ReferenceVector.Angle),
                    NormalizeAngleRad(thisArc.EndAngle + thisArc.ReferenceVector.Angle), Vector2d.XAxis, false);
            return arc;
        }

        /// <summary>
        /// Returns the point that is closer to the referent point
        /// </summary>
        public static Point2d GetCloserPoint(this Point2d[] points, Point2d referentPoint)
        {
            // Only the first two entries are compared; a single point is returned as is, and an
            // empty array throws on indexing.
            if (points.Length == 1)
                return points[0];
            Point2d closerPoint = points[0];
            // On equal distances points[0] is kept.
            if (referentPoint.GetDistanceTo(points[0]) > referentPoint.GetDistanceTo(points[1]))
                closerPoint = points[1];
            return closerPoint;
        }

        /// <summary>
        /// Returns the points that is away to the referent point
        /// </summary>
        public static Point2d GetFarPoint(this Point2d[] points, Point2d referentPoint)
        {
            if (points.Length == 1)
                return points[0];
            // Mirror of GetCloserPoint: only the first two entries count, and on equal distances
            // points[1] is returned.
            Point2d farPoint = points[1];
            if (referentPoint.GetDistanceTo(points[0]) > referentPoint.GetDistanceTo(points[1]))
                farPoint = points[0];
            return farPoint;
        }

        public static List<LineSegment3d> GetTangentsToCircle(this CircularArc3d circle, CircularArc3d other)
        {
            var normalInPlane = circle.Normal;
            var referencePlane = new Plane(Point3d.Origin, normalInPlane);
            // Both centers are moved into coordinates of a plane through the origin with this
            // circle's normal; their Z there is the height along that normal.
            var center = circle.Center.TransformBy(Matrix3d.WorldToPlane(referencePlane)).Z;
            // Tangents are sought only for coplanar circles, with parallel normals and heights
            // equal within the global point tolerance; otherwise null is returned, which differs
            // from the empty list below.
            var otherCenter = other.Center.TransformBy(Matrix3d.WorldToPlane(referencePlane)).Z;

            // Tests if there is any tangent:
            if (!normalInPlane.IsParallelTo(other.Normal) ||
                 !(Math.Abs(center - otherCenter) < Tolerance.Global.EqualPoint))
            {
                // no tangent
                return null;
            }

            // Only the two outer tangents are built; the list stays empty if the helper
            // intersection yields null.
            List<LineSegment3d> linearTangents = new List<LineSegment3d>();
            var centerDist = circle.Center.DistanceTo(other.Center);
            // When one circle lies within the other, including concentric and identical circles,
            // no outer tangent exists and an empty list is returned.
            if (centerDist <= Math.Abs(circle.Radius - other.Radius)) // No tangent
                return linearTangents;



            CircularArc3d arc1;
            CircularArc3d arc2;
            Point3d center1;
            Point3d[] intersectionPoints;
            var commonPlane = circle.Normal;
            // Exact radius comparison; with equal radii the tangents run parallel to the center
            // line, and the construction in the other branch would need a helper circle of radius
            // 0.
            if (circle.Radius == other.Radius)
            {
                center1 = circle.Center;
                commonPlane = circle.Normal;
                var axisEstimated = other.Center - center1;
                // This axis through center1 is perpendicular to the center line within the common
                // plane; it meets the circle at the two touch points, and each tangent runs from
                // there by the full center-to-center vector onto the other circle.
                Line3d axisLine = new Line3d(center1, axisEstimated.CrossProduct(commonPlane));
                if ((intersectionPoints = circle.IntersectWith(axisLine)) != null)
                {
                    linearTangents.Add(new LineSegment3d(intersectionPoints[0], intersectionPoints[0] + axisEstimated));
                    linearTangents.Add(new LineSegment3d(intersectionPoints[1], intersectionPoints[1] + axisEstimated));
                }
            }
            else
            {
                // Swaps so that circle is the larger one; only the local parameters are
                // reassigned, and the returned segments start on the larger circle.
                if (circle.Radius < other.Radius)
                {
                    arc1 = circle;
                    circle = other;
                    other = arc1;
                }

                center1 = circle.Center;
                commonPlane = circle.Normal;
                var axisEstimated = other.Center - center1;
                // arc1 has radius R − r around the larger center; arc2 has the center segment as
                // diameter, so their intersections are where a line from the smaller center
                // touches arc1 at a right angle.
                arc1 = new CircularArc3d(circle.Center, commonPlane, circle.Radius - other.Radius);
                arc2 = new CircularArc3d(center1 + (axisEstimated / 2), commonPlane, centerDist / 2);
                if ((intersectionPoints = arc1.IntersectWith(arc2)) != null)
                {
                    // The unit direction from the larger center to each intersection is normal to
                    // one tangent, so scaling it by each radius from each center gives the touch
                    // points; e.g. R=3 at (0,0) and r=1 at (4,0) meet at (1, ±√3), and the first
                    // tangent runs from (1.5, 3√3/2) to (4.5, √3/2).
                    Vector3d first = (intersectionPoints[0] - center1).GetNormal();
                    Vector3d second = (intersectionPoints[1] - center1).GetNormal();
                    linearTangents.Add(new LineSegment3d(center1 + (first * circle.Radius), other.Center + (first * other.Radius)));
                    linearTangents.Add(new LineSegment3d(center1 + (second * circle.Radius), other.Center + (second * other.Radius)));
                }
            }
            return linearTangents;
        }
    }

    public static partial class Helper
    {
        /// <summary>
        /// Implements a solid line using start and end point.
        /// </summary>
        public static void DrawLine(Point3d startPoint, Point3d endPoint)
        {
            // Shared pattern for the drawing methods: start a transaction on the static database,
            // open the block table for read and model space for write, create the entity, append
            // it, register it and commit.
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var line = new Line(startPoint, endPoint);
                line.Color = Color.FromRgb(255, 0, 0);
                space.AppendEntity(line);
                // Registering the appended line with the transaction puts it under the
                // transaction's control; Commit makes it part of the drawing.
                transaction.AddNewlyCreatedDBObject(line, true);

                transaction.Commit();
            }
        }

        public static void DrawLine(Point3d startPoint, Point3d endPoint, string layerName, Color color)
        {
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var line = new Line(startPoint, endPoint);

                space.AppendEntity(line);
                transaction.AddNewlyCreatedDBObject(line, true);

                // The layer is created if missing before the Layer property is set, since the name
                // must exist in the layer table; the color argument only colors a newly created
                // layer, and the line's own color isn't set here.
                CreateAndAssignALayer(layerName, color);
                line.Layer = layerName;

                transaction.Commit();
            }
        }

        public static long DrawLineRetHandle(Point3d startPoint, Point3d endPoint)
        {
            long handle = -1;
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var line = new Line(startPoint, endPoint);
                line.Color = Color.FromRgb(255, 0, 0);
                space.AppendEntity(line);
                transaction.AddNewlyCreatedDBObject(line, true);
                // The handle value is read while the line is open; it identifies the line in later
                // transactions, e.g. for EraseObject(long).
                handle = line.ObjectId.Handle.Value;
                transaction.Commit();
            }
            return handle;
        }

        public static long DrawPolyline(this List<Point3d> points)
        {
            Database currentDb = database;
            using (Transaction currentTransaction = currentDb.TransactionManager.StartTransaction())
            {
                BlockTable currentBlockTable = currentTransaction.GetObject(currentDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord currentSpace = currentTransaction.GetObject(currentBlockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var polyline = new Polyline3d();
                polyline.Color = Color.FromRgb(255, 191, 0);
                // The polyline is appended and registered before its vertices, so each
                // PolylineVertex3d appended to it is database-resident and can be registered right
                // after.
                currentSpace.AppendEntity(polyline);
                currentTransaction.AddNewlyCreatedDBObject(polyline, true);
                for (int i = 0; i < points.Count; i++)
                {
                    var vertex = new PolylineVertex3d(points[i]);
                    polyline.AppendVertex(vertex);
                    currentTransaction.AddNewlyCreatedDBObject(vertex, true);
                }

                // The ObjectId is kept before Commit and its handle returned as a long for later
                // lookups; an empty list yields a polyline with no vertices.
                var plId = polyline.ObjectId;
                currentTransaction.Commit();
                return plId.Handle.Value;
            }
        }

        public static long DrawPolyline(List<Point3d> points, Color color)
        {
            Database currentDb = database;
            using (Transaction currentTransaction = currentDb.TransactionManager.StartTransaction())
            {
                BlockTable currentBlockTable = currentTransaction.GetObject(currentDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord currentSpace = currentTransaction.GetObject(currentBlockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var polyline = new Polyline3d();
                // Same as the extension overload, with the color supplied by the caller.
                polyline.Color = color;
                currentSpace.AppendEntity(polyline);
                currentTransaction.AddNewlyCreatedDBObject(polyline, true);
                for (int i = 0; i < points.Count; i++)
                {
                    var vertex = new PolylineVertex3d(points[i]);
                    polyline.AppendVertex(vertex);
                    currentTransaction.AddNewlyCreatedDBObject(vertex, true);
                }

                var plId = polyline.ObjectId;
                currentTransaction.Commit();
                return plId.Handle.Value;
            }
        }

        public static long DrawPolyline(List<Point3d> points, string layerName, Color color)
        {
            Database currentDb = database;
            using (Transaction currentTransaction = currentDb.TransactionManager.StartTransaction())
            {
                BlockTable currentBlockTable = currentTransaction.GetObject(currentDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord currentSpace = currentTransaction.GetObject(currentBlockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var polyline = new Polyline3d();
                currentSpace.AppendEntity(polyline);
                currentTransaction.AddNewlyCreatedDBObject(polyline, true);
                for (int i = 0; i < points.Count; i++)
                {
                    var vertex = new PolylineVertex3d(points[i]);
                    polyline.AppendVertex(vertex);
                    currentTransaction.AddNewlyCreatedDBObject(vertex, true);
                }

                // Here the entity color isn't set; the color argument reaches only a newly created
                // layer.
                CreateAndAssignALayer(layerName, color);
                polyline.Layer = layerName;

                var plId = polyline.ObjectId;
                currentTransaction.Commit();
                return plId.Handle.Value;
            }
        }

        /// <summary>
        /// Draws a 3D polyline on the layer (created if missing) in the caller's transaction and space.
        /// </summary>
        public static ObjectId DrawPolyline(Transaction transaction, BlockTableRecord space, string layerName, List<Point3d> points)
        {
            // ACI 7 is the color used only if the layer has to be created. The caller owns the
            // transaction and must commit it; nothing here commits.
            CreateAndAssignALayer(layerName, Color.FromColorIndex(ColorMethod.ByAci, 7));
            var polyline = new Polyline3d();
            // Setting the layer before AppendEntity works because CreateAndAssignALayer has
            // already ensured it exists.
            polyline.Layer = layerName;
            space.AppendEntity(polyline);
            transaction.AddNewlyCreatedDBObject(polyline, true);
            foreach (var point in points)
            {
                var vertex = new PolylineVertex3d(point);
                polyline.AppendVertex(vertex);
                transaction.AddNewlyCreatedDBObject(vertex, true);
            }
            return polyline.ObjectId;
        }

        public static long DrawPolylineWithElevation(List<Point3d> points, string layerName, Color color, double elevation)
        {
            Database currentDb = database;
            using (Transaction currentTransaction = currentDb.TransactionManager.StartTransaction())
            {
                BlockTable currentBlockTable = currentTransaction.GetObject(currentDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord currentSpace = currentTransaction.GetObject(currentBlockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // Unlike the Polyline3d overloads, this builds a lightweight Polyline with 2D
                // vertices; each point's Z is dropped and the single Elevation value sets the
                // height of the whole shape.
                var polyline = new Polyline();
                polyline.Elevation = elevation;
                currentSpace.AppendEntity(polyline);
                currentTransaction.AddNewlyCreatedDBObject(polyline, true);
                for (int i = 0; i < points.Count; i++)
                {
                    // Bulge 0 and both widths 0 make every segment straight and thin; index i
                    // appends the points in list order.
                    polyline.AddVertexAt(i, points[i].ToPoint2d_Em(), 0, 0, 0);
                }

                CreateAndAssignALayer(layerName, color);
                polyline.Layer = layerName;

                var plId = polyline.ObjectId;
                currentTransaction.Commit();
                return plId.Handle.Value;
            }
        }

        public static void EditPolylineWithElevation(List<Point3d> points, Color color, long handle)
        {
            Database currentDb = database;
            using (Transaction currentTransaction = currentDb.TransactionManager.StartTransaction())
            {
                // The long handle, as returned by DrawPolylineWithElevation, is turned back into
                // an ObjectId in the static database; the cast yields null if that object isn't a
                // lightweight Polyline.
                ObjectId objectId = database.GetObjectId(false, new Handle(handle), 0);
                Polyline polyline = currentTransaction.GetObject(objectId, OpenMode.ForWrite) as Polyline;
                // Reset(false, 0) clears the existing vertices so the new list fully replaces the
                // shape; elevation and layer stay as they were.
                polyline.Reset(false, 0);
                for (int i = 0; i < points.Count; i++)
                {
                    polyline.AddVertexAt(i, points[i].ToPoint2d_Em(), 0, 0, 0);
                }

                currentTransaction.Commit();
            }
        }

        /// <summary>
        /// Draws a circle using the given values.
        /// </summary>
        public static void DrawCircle(Point3d centerPoint, double radius)
        {
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Circle circle = new Circle();
                circle.Center = centerPoint;
                circle.Radius = radius;
                circle.Color = Color.FromRgb(255, 0, 0);
                space.AppendEntity(circle);
                transaction.AddNewlyCreatedDBObject(circle, true);

                transaction.Commit();
            }
        }

        /// <summary>
        /// Draws a circle using the given values.
        /// </summary>
        public static long DrawCircle(Point3d centerPoint, double radius, string layerName, Color color)
        {
            long handle;
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Circle circle = new Circle();
                circle.Center = centerPoint;
                circle.Radius = radius;
                space.AppendEntity(circle);
                transaction.AddNewlyCreatedDBObject(circle, true);

                CreateAndAssignALayer(layerName, color);
                circle.Layer = layerName;
                // The returned handle is what EditCircle and EraseObject(long) expect.
                handle = circle.ObjectId.Handle.Value;

                transaction.Commit();
            }
            return handle;
        }

        public static void EditCircle(Point3d centerPoint, double radius, long handle)
        {
            Database currentDb = database;
            using (Transaction currentTransaction = currentDb.TransactionManager.StartTransaction())
            {
                ObjectId objectId = database.GetObjectId(false, new Handle(handle), 0);
                Circle circle = currentTransaction.GetObject(objectId, OpenMode.ForWrite) as Circle;
                // Radius and center are changed in place; the handle must belong to a Circle,
                // otherwise the cast yields null.
                circle.Radius = radius;
                circle.Center = centerPoint;

                currentTransaction.Commit();
            }
        }

        /// <summary>
        /// Draws a point
        /// </summary>
        public static void DrawPoint(Point3d centerPoint)
        {
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                DBPoint point = new DBPoint(centerPoint);
                // SetDatabaseDefaults gives the point the database's current layer, color and
                // other default properties.
                point.SetDatabaseDefaults();

                space.AppendEntity(point);
                transaction.AddNewlyCreatedDBObject(point, true);

                transaction.Commit();
            }
        }

        public static void DrawPoint(Point3d centerPoint, string layerName, Color color)
        {
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                DBPoint point = new DBPoint(centerPoint);
                point.SetDatabaseDefaults();
                space.AppendEntity(point);
                transaction.AddNewlyCreatedDBObject(point, true);

                CreateAndAssignALayer(layerName, color);
                // This overrides the default layer just applied by SetDatabaseDefaults.
                point.Layer = layerName;

                transaction.Commit();
            }
        }

        /// <summary>
        /// Draws an arc using the given values.
        /// </summary>
        public static void DrawArc(Point3d centerPoint, double radius, double startAngle, double endAngle)
        {
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // Arc angles are radians counterclockwise from the X axis; e.g. 0 to π/2 draws a
                // quarter circle from the positive X axis to the positive Y axis.
                Arc arc = new Arc(centerPoint, radius, startAngle, endAngle);
                arc.Color = Color.FromRgb(255, 0, 0);
                space.AppendEntity(arc);
                transaction.AddNewlyCreatedDBObject(arc, true);

                transaction.Commit();
            }
        }

        public static long DrawFace(Point3d point1, Point3d point2, Point3d point3)
        {
            long handle;
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // A triangular 3D face with the edge visibility flags all true.
                Face face = new Face(point1, point2, point3, true, true, true, true);

                space.AppendEntity(face);
                transaction.AddNewlyCreatedDBObject(face, true);

                handle = face.ObjectId.Handle.Value;

                transaction.Commit();
            }
            return handle;
        }

        public static long DrawFace(Point3d point1, Point3d point2, Point3d point3, Color color)
        {
            long handle;
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Face face = new Face(point1, point2, point3, true, true, true, true);

                face.Color = color;
                space.AppendEntity(face);
                transaction.AddNewlyCreatedDBObject(face, true);

                handle = face.ObjectId.Handle.Value;

                transaction.Commit();
            }
            return handle;
        }

        public static long DrawSolid(Point3d point1, Point3d point2, Point3d point3, Point3d point4, Color color, string layerName)
        {
            long handle;
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // The four corners are set by index 0–3; the solid gets the given color directly
                // and, if the layer is new, on the layer as well.
                using (Solid solid = new Solid())
                {
                    solid.SetPointAt(0, point1);
                    solid.SetPointAt(1, point2);
                    solid.SetPointAt(2, point3);
                    solid.SetPointAt(3, point4);
                    solid.Color = color;
                    CreateAndAssignALayer(layerName, color);
                    solid.Layer = layerName;
                    space.AppendEntity(solid);
                    transaction.AddNewlyCreatedDBObject(solid, true);

                    // The handle is read inside the using block, before solid is disposed.
                    handle = solid.ObjectId.Handle.Value;
                }
                transaction.Commit();
            }
            return handle;
        }

        public static void EditSolid(Point3d point1, Point3d point2, Point3d point3, Point3d point4, long handle)
        {
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                // Resolves the handle from DrawSolid; the object must be a Solid, and its four
                // corners are overwritten in index order.
                ObjectId objectId = database.GetObjectId(false, new Handle(handle), 0);
                Solid solid = transaction.GetObject(objectId, OpenMode.ForWrite) as Solid;
                solid.SetPointAt(0, point1);
                solid.SetPointAt(1, point2);
                solid.SetPointAt(2, point3);
                solid.SetPointAt(3, point4);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Draws a text using the given values.
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="textPoint">Definition points for the text</param>
        /// <param name="direVector2D">a 2D direction vector to orientate the text</param>
        public static long DrawText(string text, Point3d textPoint, Vector2d direVector2D, string layerName, Color color, double textSize)
        {
            Database currentDb = database;
            using (Transaction currentTransaction = currentDb.TransactionManager.StartTransaction())
            {
                BlockTable currentBlockTable = currentTransaction.GetObject(currentDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord currentSpace = currentTransaction.GetObject(currentBlockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                DBText dbText = new DBText();
                // Position is the insertion point used by the default text alignment.
                dbText.Position = textPoint;
                dbText.Height = textSize;
                dbText.TextString = text;
                // Rotation is the vector's angle from the X axis in radians; e.g. direction (0,1)
                // gives π/2 and the text reads upward.
                dbText.Rotation = direVector2D.Angle;
                currentSpace.AppendEntity(dbText);
                currentTransaction.AddNewlyCreatedDBObject(dbText, true);

                CreateAndAssignALayer(layerName, color);
                dbText.Layer = layerName;

                ObjectId txtId = dbText.ObjectId;
                currentTransaction.Commit();
                return txtId.Handle.Value;
            }
        }

        /// <summary>
        /// Draws a text in the caller's transaction and space (see DrawText above).
        /// </summary>
        public static ObjectId DrawText(Transaction transaction, BlockTableRecord space, string text, Point3d textPoint, Vector2d direVector2D, string layerName, Color color, double textSize)
        {
            // Same properties as the overload above, but in the caller's transaction, which the
            // caller must commit; the layer is ensured first so it can be assigned before
            // AppendEntity.
            CreateAndAssignALayer(layerName, color);
            DBText dbText = new DBText();
            dbText.Position = textPoint;
            dbText.Height = textSize;
            dbText.TextString = text;
            dbText.Rotation = direVector2D.Angle;
            dbText.Layer = layerName;
            space.AppendEntity(dbText);
            transaction.AddNewlyCreatedDBObject(dbText, true);
            return dbText.ObjectId;
        }

        public static void EraseObject(List<ObjectId> objectIds)
        {
            using (var transaction = database.TransactionManager.StartTransaction())
            {
                // All erasures share one transaction: if any id fails to open, the exception
                // escapes before Commit and the disposed transaction discards the erasures already
                // made.
                foreach (var objectId in objectIds)
                    transaction.GetObject(objectId, OpenMode.ForWrite).Erase(true);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Erase the selected object from the DBase
        /// </summary>
        /// <param name="objectId">Pass objectId of the object to be deleted</param>
        public static void EraseObject(ObjectId objectId)
        {
            using (var transaction = database.TransactionManager.StartTransaction())
            {
                // Opened for write because Erase modifies the object; Erase(true) marks it erased.
                var currentEntity = transaction.GetObject(objectId, OpenMode.ForWrite);
                currentEntity.Erase(true);
                transaction.Commit();
            }
        }

        public static void EraseObject(long handleValue)
        {
            // Any exception while resolving the handle or erasing, such as for an unknown handle,
            // is swallowed, so the call then does nothing.
            try
            {
                using (var transaction = database.TransactionManager.StartTransaction())
                {
                    ObjectId objectId = database.GetObjectId(false, new Handle(handleValue), 0);
                    var currentEntity = transaction.GetObject(objectId, OpenMode.ForWrite);
                    currentEntity.Erase(true);
                    transaction.Commit();
                }
            }
            catch (Exception)
            {
            }
        }

        public static double NormalizeAngleRad(double angle)
        {
            // C#'s % keeps the dividend's sign, so negatives need a 2π correction; e.g. -π/2
            // becomes 3π/2 and 5π becomes π. The result lies in [0, 2π).
            angle %= 2 * Math.PI;
            if (angle < 0)
                angle += 2 * Math.PI;
            return angle;
        }
    }

    public static partial class Helper
    {
        /// <summary>
        /// Create and assign a layer for an Entity
        /// </summary>
        /// <param name="sLayerName">Name of the layer</param>
        public static void CreateAndAssignALayer(string sLayerName, Color color)
        {
            // Get the current document and database
            Document documentDocument = Application.DocumentManager.MdiActiveDocument;
            // Works on the active document's database rather than the static database field, in a
            // transaction of its own; when called from the methods above it runs while their
            // transaction is still open.
            Database currentDb = documentDocument.Database;
            using (Transaction currentTransaction = currentDb.TransactionManager.StartTransaction())
            {
                LayerTable currentLayerTable = currentTransaction.GetObject(currentDb.LayerTableId,
                    OpenMode.ForRead) as LayerTable;
                // Only a missing layer is created, with the given color; an existing layer keeps
                // its color. No entity is assigned here; callers set the Layer property
                // themselves.
                if (!currentLayerTable.Has(sLayerName))
                {
                    LayerTableRecord currentLayerTableRecord = new LayerTableRecord();
                    currentLayerTableRecord.Name = sLayerName;

                    currentLayerTableRecord.Color = color;
                    // The table was opened for read; UpgradeOpen switches it to write before the
                    // record is added.
                    currentLayerTable.UpgradeOpen();

                    // Add the new layer to LayerTable
                    currentLayerTable.Add(currentLayerTableRecord);
                    currentTransaction.AddNewlyCreatedDBObject(currentLayerTableRecord, true);

                    // Commit is reached only when a layer was added; otherwise nothing changed and
                    // the transaction is disposed uncommitted.
                    currentTransaction.Commit();
                }
            }
        }
    }
}
