/*
 * Reads, rewrites, splits and clones geometry for the three polyline kinds: Polyline, Polyline2d
 * and Polyline3d. Each case is chosen by a type test on the entity. The splitting methods and
 * Interpolate build a temporary in-memory Polyline from the given vertices and use its distance
 * and parameter queries. They dispose that polyline before returning, so callers get plain vertex
 * or point lists. Both splitting entry points end in splitPolyline, which stitches the split
 * pieces back into one vertex list. GetBulgeCircle reduces a circle to three points and delegates
 * to GetBulgeArc.
 */
using Bricscad.ApplicationServices;
using Bricscad.Windows;
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using TD = Teigha.Runtime;

namespace CadPlugin.Common
{
    public static class CADPolylineHelper
    {
        /// <summary>
        /// Z is set to 0 for Polyline and Polyline2d points, while Polyline3d points keep their own
        /// Z. Any other entity type throws InvalidCastException.
        /// </summary>
        public static List<Point3d> GetPoints(this Entity ent, Transaction data)
        {
            var pts = new List<Point3d>();

            if (ent is Polyline pline)
            {
                pts.AddRange(pline.GetPoints().Select(x => new Point3d(x.X, x.Y, 0)).ToArray());
            }
            else if (ent is Polyline2d pline2d)
            {
                pts.AddRange(CADPolylineExtensions.GetPoints(pline2d, data).Select(x => new Point3d(x.X, x.Y, 0)).ToArray());
            }
            else if (ent is Polyline3d pline3d)
            {
                pts.AddRange(CADPolylineExtensions.GetPoints(pline3d, data));
            }
            else
                throw new InvalidCastException("Polyline get points: object is not polyline!");

            return pts;
        }

        public static void ReversePoints(this Entity ent, Transaction data)
        {
            // Works on any Curve, not only polylines. An entity that is not a Curve makes cur
            // null, so the next call throws.
            var cur = ent as Curve;
            cur.ReverseCurve();
        }

        /// <summary>
        /// A Polyline receives only X and Y of the new points, while a Polyline3d receives them
        /// with Z. Polyline2d input throws NotImplementedException and other types throw
        /// InvalidCastException.
        /// </summary>
        public static void ReplacePoints(Entity ent, Transaction data, params Point3d[] pts)
        {
            if (ent is Polyline pline)
            {
                pline.ReplacePoints(pts.Select(x => new Point2d(x.X, x.Y)).ToArray());
            }
            else if (ent is Polyline2d pline2d)
            {
                throw new NotImplementedException("replace points for polyline2d not implemented");
            }
            else if (ent is Polyline3d pline3d)
            {
                pline3d.ReplacePoints(data, pts);
            }
            else
                throw new InvalidCastException("Polyline replace points: object is not polyline!");
        }

        /// <summary>
        /// Splits given 2d polyline at given distances from its start
        /// </summary>
        /// <param name="distances">distances at which to split the polyline</param>
        public static IEnumerable<PolylineVertex<Point2d>> SplitPolylineAtDistances(IEnumerable<PolylineVertex<Point2d>> vertices, params double[] distances)
        {
            // The 2d variant computes the index of the first inserted vertex, but it is discarded
            // here.
            int j = 0;
            return SplitPolylineAtDistances2d(vertices,ref j, distances);
        }
        
        /// <summary>
        /// Reports through newIndex the position where the result first differs from the input
        /// vertices, which is where the first new vertex was inserted, or -1 if no difference is
        /// found.
        /// </summary>
        public static IEnumerable<PolylineVertex<Point2d>> SplitPolylineAtDistances2d(IEnumerable<PolylineVertex<Point2d>> vertices,ref int newIndex,params double[] distances)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            
            using (var pline = new Polyline())
            {
                pline.AddPoints(vertices.ToArray());

                // Sorting ascending lets the loop stop at the first distance past the end, since
                // every later distance is longer still.
                distances = distances.OrderBy(x => x).ToArray();
                var length = pline.Length;
                var breakPoints = new List<Point3d>();
                for (int i = 0; i < distances.Count(); i++)
                {
                    var d = distances[i];
                    if (length < d)
                        break;

                    breakPoints.Add(pline.GetPointAtDist(d));
                }
                var res = splitPolyline(pline, breakPoints);

                var x = 0;
                var z = false;
                using var ee = vertices.GetEnumerator();
                using var r = res.GetEnumerator();
                // Walks input and result in step, and the first index whose points differ by more
                // than 0.0001 is the first break point. Example: input (0,0),(10,0) split at
                // distance 4 gives (0,0),(4,0),(10,0). Index 0 matches, then index 1 compares
                // (10,0) with (4,0), so newIndex is 1.
                while (ee.MoveNext() && r.MoveNext())
                {
                    if (!ee.Current.Point.IsEqualTo(r.Current.Point, new Tolerance(0,0.0001)))
                    {
                        z = true;
                        break;
                    }
                    x++;
                }
                if(!z)
                    x = -1;
                newIndex = x;
                return res;
            }
        }

        /// <summary>
        /// The integer part of a parameter is the segment index and the fraction is the position
        /// along that segment. No index of the inserted vertex is reported.
        /// </summary>
        public static IEnumerable<PolylineVertex<Point2d>> SplitPolylineAtParameters(IEnumerable<PolylineVertex<Point2d>> vertices, params double[] parameters)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;

            using (var pline = new Polyline())
            {
                pline.AddPoints(vertices.ToArray());

                parameters = parameters.OrderBy(x => x).ToArray();
                var vs = vertices.Count();
                var breakPoints = new List<Point3d>();
                for (int i = 0; i < parameters.Length; i++)
                {
                    var d = parameters[i];
                    // Parameters are sorted, so the first one whose segment index reaches the last
                    // vertex ends the loop. Example: with 3 vertices the limit is 2, so 1.5 is
                    // used and 2.0 or anything above it is dropped.
                    if ((int)d >= vs - 1)
                        break;

                    breakPoints.Add(pline.GetPointAtParameter(d));
                }
                var res = splitPolyline(pline, breakPoints);
                return res;
            }
        }

        /// <summary>
        /// Consecutive split pieces share their joining vertex, so each piece contributes all
        /// vertices but its last. Only the final piece's last vertex is added after the loop.
        /// </summary>
        private static IEnumerable<PolylineVertex<Point2d>> splitPolyline(Polyline pl, IEnumerable<Point3d> breakPoints)
        {
            var pts = new Point3dCollection(breakPoints.ToArray());
            var split = pl.GetSplitCurves(pts);
            var r = new List<PolylineVertex<Point2d>>();
            PolylineVertex<Point2d>? li = null;
            foreach (Polyline p in split)
            {
                var v = p.GetVertices(false).ToArray();
                r.AddRange(v.Take(v.Length - 1));
                // The split pieces are new in-memory curves, so each is disposed once its vertices
                // are copied.
                p.Dispose();
                li = v[v.Length - 1];
            }
            r.Add(li);
            return r;
        }
        /// <summary>
        /// Create linear interpolation between 2 points
        /// </summary>
        /// <param name="start">Start point</param>
        /// <param name="end">End Point</param>
        /// <param name="bulge">Bulge at the point</param>
        /// <param name="startZ">start z</param>
        /// <param name="endZ">end Z</param>
        /// <param name="interpolationStepParameter">Param to divide curve for for example 0.5 is middle, 04 =0.5*0.4 0.2,0.4,....0.8,1</param>
        public static IEnumerable<Point3d> Interpolate(this Point2d start, Point2d end, double bulge,double startZ,double endZ, double interpolationStepParameter)
        {
            // height is positive when Z descends from start to end; height2 starts at startZ and
            // each step subtracts heightStep from it.
            var height = startZ - endZ;
            var doc = Application.DocumentManager.MdiActiveDocument;

            var points = new List<Point3d>();
            var pointsLL = new List<Point2d>();

            using (var pline = new Polyline())
            {
                // A single segment with the bulge on the first vertex, so parameter 0 is start and
                // parameter 1 is end.
                pline.AddPoints(
                    new PolylineVertex<Point2d>(start, bulge),
                    new PolylineVertex<Point2d>(end)
                    );

                // Steps below 0.001, including zero and negative ones, fall back to 0.1, which
                // gives 11 points.
                if (interpolationStepParameter < 0.001)
                    interpolationStepParameter = 0.1;
                // heightStep is height times the step. Example: step 0.25, startZ 10 and endZ 2
                // give heightStep 2 and 5 points, at parameters 0, 0.25, 0.5, 0.75 and 1 with Z
                // 10, 8, 6, 4 and 2.
                var heightStep = height / (1 / interpolationStepParameter);

                var height2 = startZ;
                // Rounding lets the last interval be shorter than the others. Step 0.3 gives
                // round(3.33)+1 = 4 points, at parameters 0, 0.3, 0.6 and the forced 1, and Z
                // jumps to endZ at that last point.
                var numOfSteps = (int)Math.Round(1 / interpolationStepParameter) + 1;
                var param = 0.0;
                for (int h = 0; h < numOfSteps; h++)
                {
                    // This forces the last point, or any parameter past it, to end exactly at 1,
                    // the end vertex, and at the end Z.
                    if (h == numOfSteps - 1 || param > 1)
                    {
                        param = 1;
                        height2 = endZ;
                    }
                    var p = pline.GetPointAtParameter(param).GetAs2d();
                    points.Add(p.GetAs3d(height2));
                    height2 -= heightStep;
                    param += interpolationStepParameter;
                }

                return points;
            }
        }

        public static double GetBulgeArc(Point2d start, Point2d middle, Point2d end)
        {
            var s2 = start.GetVectorTo(middle);
            var s3 = start.GetVectorTo(end);
            // If middle lies in the same direction from start as end, the points count as
            // collinear and the segment is straight, with bulge 0.
            if (s2.IsCodirectionalTo(s3))
                return 0d;

            using (var arc = new Teigha.Geometry.CircularArc2d(start, middle, end))
            {
                // Bulge is the tangent of a quarter of the included angle, so a semicircle (angle
                // π) gives tan(π/4) = 1. A clockwise arc gets a negative bulge.
                double b = Math.Tan((arc.EndAngle - arc.StartAngle) / 4.0);

                if (arc.IsClockWise)
                    b = -b;
                return b;
            }
        }

        /// <summary>
        /// The midpoint of the chord from start to end is projected onto the circle to get a third
        /// point for GetBulgeArc, passed between start and end.
        /// </summary>
        public static double GetBulgeCircle(Point2d start, Point2d end, Point2d center)
        {
            var middle = start.GetVectorTo(center);
            Point2d middlePoint;
            using (var cc = new Teigha.Geometry.CircularArc2d(center, middle.Length))
            {
                // Example: center (0,0), start (1,0) and end (0,1) give a chord midpoint of
                // (0.5,0.5), which projects to about (0.707,0.707). That point yields a
                // counterclockwise quarter arc with bulge tan(π/8) ≈ 0.414.
                var m = start.Add(start.GetVectorTo(end).MultiplyBy(0.5));
                middlePoint = cc.GetClosestPointTo(m).Point;
            }
            return GetBulgeArc(start, middlePoint, end);
        }

        /// <summary>
        /// Copies the vertices of a polyline into a new entity made through tw, mapping Z through
        /// overrideZ when one is given. For Polyline and Polyline2d it is applied once to the
        /// elevation, and for Polyline3d to each vertex Z. Any other curve type returns null.
        /// </summary>
        public static Curve CreateClone(TransactionWrapper tw, Curve e, Func<double, double>? overrideZ = null)
        {
            Curve clone = null;

            if (e is Polyline pLine)
            {
                var copyLine = tw.CreateEntity<Polyline>();
                copyLine.AddPoints(pLine.GetVertices(true));
                copyLine.Elevation = overrideZ?.Invoke(pLine.Elevation) ?? pLine.Elevation;
                clone = copyLine;
            }
            else if (e is Polyline2d pLine2d)
            {
                var copyLine = tw.CreateEntity<Polyline2d>();
                // The elevation is read from the source, so without overrideZ the source
                // elevation is carried over here.
                copyLine.Elevation = overrideZ?.Invoke(pLine2d.Elevation) ?? pLine2d.Elevation;
                copyLine.AddVertices(pLine2d.GetVertices(tw, false));
                clone = copyLine;
            }
            else if (e is Polyline3d pLine3d)
            {
                var copyLine = tw.CreateEntity<Polyline3d>();
                copyLine.AddPoints(pLine3d.GetPoints(tw).Select(pt =>
                {
                    if (overrideZ != null)
                    {
                        var z = overrideZ(pt.Z);
                        return pt.GetOnZ(z);
                    }
                    else
                        return pt;
                }).ToArray());
                clone = copyLine;
            }

            return clone;
        }
    }
}
