/*
 * Reads the vertices of lightweight, 2D and 3D polyline entities into point lists. Each method
 * opens its own transaction on Helper.database, which must be set before any call, and only reads
 * through it. Simple polylines give their stored vertices, non-simple 2D and 3D types are sampled
 * every 0.5 drawing units along their length, and lightweight arc segments are sampled so
 * neighbouring points are 0.5 apart. A reader returns null when the object is not its type, and
 * ReadAnyPolyline relies on this to try each type in turn. Results pass through Distinct, so a
 * repeated closing point is dropped and isClosed reports closure instead.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Utility
{
    public class PolylineReader
    {
        /// <summary>
        /// Convenience overload that discards the closed flag.
        /// </summary>
        public static List<Point3d>? ReadPolyline3d(ObjectId objectId)
        {
            bool isClosed;
            return ReadPolyline3d(objectId, out isClosed);
        }
        public static List<Point3d>? ReadPolyline3d(ObjectId objectId, out bool isClosed)
        {
            isClosed = false;
            using (Transaction trans = Helper.database.TransactionManager.StartTransaction())
            {
                // Any other entity type falls through to return null.
                if (trans.GetObject(objectId, OpenMode.ForRead) is Polyline3d)
                {
                    Polyline3d polyline = trans.GetObject(objectId, OpenMode.ForRead) as Polyline3d;
                    // Other poly types are fitted curves, so they are sampled along their length
                    // instead of being read vertex by vertex.
                    if (polyline.PolyType == Poly3dType.SimplePoly)
                    {
                        List<Point3d> polyVertex = new List<Point3d>();
                        // Iterating a Polyline3d yields vertex ids, which are opened through the
                        // transaction started above.
                        foreach (ObjectId vertexId in polyline)
                        {
                            PolylineVertex3d vertex = (PolylineVertex3d)vertexId.GetObject(OpenMode.ForRead);
                            polyVertex.Add(vertex.Position);
                        }
                        if (polyline.Closed)
                        {
                            isClosed = true;
                        }
                        else
                        {
                            // An open polyline whose first and last points coincide is still
                            // reported as closed.
                            if (polyVertex.First() == polyVertex.Last())
                            {
                                isClosed = true;
                            }
                        }
                        // Distinct removes every repeated point, not only the closing one, so the
                        // result can be shorter than the vertex count.
                        return polyVertex.Distinct().ToList();
                    }
                    else
                    {
                        // Read the spline
                        double interval = 0.5;
                        double position = 0.0;
                        List<Point3d> polyVertex = new List<Point3d>();
                        while (true)
                        {
                            // Samples fall at 0, 0.5, 1.0 and so on, and the last is exactly at
                            // Length: a curve 1.2 long gives 0, 0.5, 1.0, 1.2. The equality check
                            // can stop the loop because position is set to exactly Length on the
                            // last step.
                            polyVertex.Add(polyline.GetPointAtDist(position));
                            if (position == polyline.Length)
                                break;
                            if (position + interval > polyline.Length)
                            {
                                position = polyline.Length;
                            }
                            else
                            {
                                position += interval;
                            }
                        }
                        if (polyline.Closed)
                        {
                            isClosed = true;
                        }
                        else
                        {
                            if (polyVertex.First() == polyVertex.Last())
                            {
                                isClosed = true;
                            }
                        }
                        return polyVertex.Distinct().ToList();
                    }
                }
            }
            // Reached when the object is not a Polyline3d.
            return null;
        }
        public static List<Point2d>? ReadPolyline3dPoints2d(ObjectId objectId)
        {
            // Drops Z from each point; a null result passes through.
            var result = ReadPolyline3d(objectId);
            if (result == null)
                return null;
            var points2d = result.Select(p => p.ToPoint2d()).ToList();
            return points2d;
        }
        public static List<Point3d>? ReadPolyline(ObjectId objectId)
        {
            bool isClosed;
            return ReadPolyline(objectId, out isClosed);
        }
        public static List<Point3d>? ReadPolyline(ObjectId objectId, out bool isClosed)
        {
            isClosed = false;
            using (Transaction trans = Helper.database.TransactionManager.StartTransaction())
            {
                if (trans.GetObject(objectId, OpenMode.ForRead) is Polyline)
                {
                    Polyline polyline = trans.GetObject(objectId, OpenMode.ForRead) as Polyline;
                    // An open polyline with n vertices has n - 1 segments, and a closed one has n,
                    // including the closing segment.
                    int loop = polyline.NumberOfVertices;
                    if (polyline.Closed == false) { loop--; }
                    List<Point3d> polyVertex = new List<Point3d>();
                    for (int i = 0; i < loop; i++)
                    {
                        // Segment types other than Line and Arc add no points.
                        if (polyline.GetSegmentType(i) == SegmentType.Line)
                        {
                            LineSegment3d line = polyline.GetLineSegmentAt(i);
                            // Both ends are added; Distinct later removes the end shared by
                            // neighbouring segments.
                            polyVertex.Add(line.StartPoint);
                            polyVertex.Add(line.EndPoint);
                        }
                        else if (polyline.GetSegmentType(i) == SegmentType.Arc)
                        {
                            CircularArc3d circularArc3D = polyline.GetArcSegmentAt(i);
                            // Zero-length arcs are skipped.
                            if (circularArc3D.StartPoint.ToPoint2d() == circularArc3D.EndPoint.ToPoint2d()) continue;
                            // Unit vector from the centre to the start point; it is rotated step
                            // by step to produce the samples.
                            Vector2d norm = circularArc3D.StartPoint.ToPoint2d() - circularArc3D.Center.ToPoint2d();norm=norm.GetNormal();
                            bool isClockWise=polyline.GetArcSegment2dAt(i).IsClockWise;
                            double distance = 0.5;
                            double radius = circularArc3D.Radius;
                            // Angle step chosen so the chord between samples is 0.5: from chord² =
                            // 2r²(1 - cos θ) the step is acos(1 - 0.5²/(2r²)). For radii below 0.25
                            // the argument is held at -1, giving a half-turn step. Radius 10 gives a
                            // step of about 0.05 rad.
                            double interval = Math.Acos(Math.Max(-1.0, 1-(distance * distance / (2 * radius * radius))));
                            // Vector2d.Angle measures from +X, in the range 0 to 2π.
                            double startAngle=norm.Angle;
                            double endAngle = (circularArc3D.EndPoint.ToPoint2d()-circularArc3D.Center.ToPoint2d()).Angle;
                            // Counter-clockwise sweep, wrapped into 0 to 2π; a clockwise arc
                            // sweeps the rest of the circle. Example: start at 0 and end at π/2
                            // gives π/2 counter-clockwise but 3π/2 clockwise.
                            double loopAngle = endAngle - startAngle;
                            if (loopAngle < 0) loopAngle += Helper.DegreeToRad(360);
                            if (isClockWise) loopAngle = Helper.DegreeToRad(360) - loopAngle;
                            // Samples run from the start angle while j*interval stays within the
                            // sweep. The exact end point is added after the loop; if a sample
                            // already hit it, Distinct removes the copy.
                            for (int j = 0; loopAngle >= (j * interval); j++)
                            {
                                Point2d P0 = circularArc3D.Center.ToPoint2d() + norm * radius;
                                // Samples take the start point's Z, so the arc is placed at that
                                // elevation.
                                polyVertex.Add(new Point3d(P0.X,P0.Y,circularArc3D.StartPoint.Z));
                                if (isClockWise) norm = norm.RotateBy(-1 * interval); else norm = norm.RotateBy(interval);
                            }
                            // The exact end point is added because the last sample usually falls
                            // short of it.
                            polyVertex.Add(circularArc3D.EndPoint);
                        }
                    }
                    // An empty result is returned before First and Last are read, with isClosed
                    // left false.
                    if (polyVertex.Count == 0) return polyVertex;
                    if (polyline.Closed)
                    {
                        isClosed = true;
                    }
                    else
                    {
                        if (polyVertex.First()==polyVertex.Last())
                        {
                            isClosed = true;
                        }
                    }
                    return polyVertex.Distinct().ToList();
                }
            }
            return null;
        }
        public static List<Point2d>? ReadPolylinePoints2d(ObjectId objectId)
        {
            var result = ReadPolyline(objectId);
            if (result == null)
                return null;
            var points2d = result.Select(p => p.ToPoint2d()).ToList();
            return points2d;
        }
        public static List<Point3d>? ReadPolyline2d(ObjectId objectId)
        {
            bool isClosed;
            return ReadPolyline2d(objectId, out isClosed);
        }
        /// <summary>
        /// Same steps as ReadPolyline3d, applied to Polyline2d entities.
        /// </summary>
        public static List<Point3d>? ReadPolyline2d(ObjectId objectId, out bool isClosed)
        {
            isClosed = false;
            using (Transaction trans = Helper.database.TransactionManager.StartTransaction())
            {
                if (trans.GetObject(objectId, OpenMode.ForRead) is Polyline2d)
                {
                    Polyline2d polyline = trans.GetObject(objectId, OpenMode.ForRead) as Polyline2d;
                    if (polyline.PolyType == Poly2dType.SimplePoly)
                    {
                        List<Point3d> polyVertex = new List<Point3d>();
                        foreach (ObjectId vertexId in polyline)
                        {
                            // Vertex2d.Position is a Point3d, so the stored Z is kept.
                            Vertex2d vertex = (Vertex2d)vertexId.GetObject(OpenMode.ForRead);
                            polyVertex.Add(vertex.Position);
                        }
                        if (polyline.Closed)
                        {
                            isClosed = true;
                        }
                        else
                        {
                            if (polyVertex.First() == polyVertex.Last())
                            {
                                isClosed = true;
                            }
                        }
                        return polyVertex.Distinct().ToList();
                    }
                    else
                    {
                        // Read the spline
                        double interval = 0.5;
                        double position = 0.0;
                        List<Point3d> polyVertex = new List<Point3d>();
                        while (true)
                        {
                            // Same sampling as the 3D reader: every 0.5 along the length, ending
                            // exactly at Length.
                            polyVertex.Add(polyline.GetPointAtDist(position));
                            if (position == polyline.Length)
                                break;
                            if (position + interval > polyline.Length)
                            {
                                position = polyline.Length;
                            }
                            else
                            {
                                position += interval;
                            }
                        }
                        if (polyline.Closed)
                        {
                            isClosed = true;
                        }
                        else
                        {
                            if (polyVertex.First() == polyVertex.Last())
                            {
                                isClosed = true;
                            }
                        }
                        return polyVertex.Distinct().ToList();
                    }
                }
            }
            return null;
        }
        public static List<Point2d>? ReadPolyline2dPoints2d(ObjectId objectId)
        {
            var result = ReadPolyline2d(objectId);
            if (result == null)
                return null;
            var points2d = result.Select(p => p.ToPoint2d()).ToList();
            return points2d;
        }
        /// <summary>
        /// True for any of the three polyline types this class reads; the object is opened up to
        /// three times for the checks.
        /// </summary>
        public static bool IsAnyPolyline(ObjectId objectId)
        {
            using (Transaction trans = Helper.database.TransactionManager.StartTransaction())
            {
                if (trans.GetObject(objectId, OpenMode.ForRead) is Polyline)
                {
                    return true;
                }
                else if (trans.GetObject(objectId, OpenMode.ForRead) is Polyline3d)
                {
                    return true;
                }
                else if (trans.GetObject(objectId, OpenMode.ForRead) is Polyline2d)
                {
                    return true;
                }
            }
            return false;
        }
        public static List<Point3d>? ReadAnyPolyline(ObjectId objectId)
        {
            bool isClosed;
            return ReadAnyPolyline(objectId, out isClosed);
        }
        public static List<Point3d>? ReadAnyPolyline(ObjectId objectId, out bool isClosed)
        {
            // Each reader returns null for other types, so the first reader whose type matches
            // supplies both the points and isClosed.
            var result = ReadPolyline(objectId, out isClosed);
            if (result != null)
            {
                return result;
            }
            result = ReadPolyline3d(objectId, out isClosed);
            if (result != null)
            {
                return result;
            }
            result = ReadPolyline2d(objectId, out isClosed);
            if (result != null)
            {
                return result;
            }

            // Keeps the flag false when no reader matched.
            isClosed = false;
            return null;

        }
        public static List<Point2d>? ReadAnyPolylinePoints2d(ObjectId objectId)
        {
            var result = ReadAnyPolyline(objectId);
            if (result == null)
                return null;
            // Drops Z from each point; a null result passes through.
            var points2d = result.Select(p => p.ToPoint2d()).ToList();
            return points2d;
        }
    }
}
