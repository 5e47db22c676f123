/*
 * Builds longitudinal 3D polylines that join matching vertices of cross-section 3D polylines along
 * an axis polyline. Run asks for an axis Polyline and a reference Polyline3d, gathers every
 * model-space Polyline3d on the reference's layer, and wraps each one in a SingleQS. FilterAxisQS
 * keeps only the sections whose 2D shape crosses the axis, stores the crossing point and its
 * distance along the axis, and sorts them by that distance. CreatePolylines then splits each
 * section at its crossing vertex into left and right halves and joins the n-th vertex outward from
 * the axis across consecutive sections into one polyline per index. It also draws connector lines
 * from the axis to points where those polylines cross. All of this work happens inside the one
 * transaction opened in Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Commands
{
    internal class QSectionsConnect
    {
        /// <summary>
        /// Holds one cross-section's vertices and the place where it crosses the axis. The
        /// left/right splitting methods need IntersectionPoint to be set first, which FilterAxisQS
        /// does, and they rely on Points2d lining up index by index with Points.
        /// </summary>
        private class SingleQS
        {
            private List<Point3d> _points;

            public double Distance { get; set; }
            public ObjectId Poly3dId { get; set; }
            public List<Point3d> Points
            {
                get => _points;
                // Assigning Points rebuilds Points2d through To2d, so both lists keep the same
                // length and order; assigning null makes Select throw.
                set
                {
                    _points = value;
                    Points2d = _points.Select(x => x.To2d()).ToList();
                }
            }
            public List<Point2d> Points2d { get; private set; }
            public Point2d IntersectionPoint { get; set; }

            /// <summary>
            /// Returns the first vertex lying within 0.01 of IntersectionPoint, compared in 2D. The
            /// crossing must therefore fall on a vertex: a crossing in the middle of a segment
            /// finds no index and throws, and CreatePolylines catches that and drops the section.
            /// </summary>
            public int GetMiddlePointIndex()
            {
                int index = -1;
                for (int i = 0; i < Points2d.Count; i++)
                {
                    if (IntersectionPoint.GetDistanceTo(Points2d[i]) < 0.01)
                    {
                        index = i;
                        break;
                    }
                }

                if (index == -1)
                {
                    throw new InvalidOperationException($"Polyline {Poly3dId.Handle.ConvertToString()} doesn't have middle point that intersects axis polyline!");
                }

                return index;
            }

            /// <summary>
            /// Returns the vertices left of the axis, ordered outward and excluding the crossing
            /// vertex. Example: with five vertices and the crossing at index 2, if vertex 0 is on
            /// the right, left is [3, 4]; otherwise left is [1, 0], reversed so that index 0 is
            /// nearest the axis.
            /// </summary>
            public List<Point3d> GetLeftPoints(Vector2d axisDirection)
            {
                bool isFirstPointRight = IsFirstPointOnRight(axisDirection);
                IEnumerable<Point3d> leftPoints;
                int middlePointIndex = GetMiddlePointIndex();

                if (isFirstPointRight)
                    leftPoints = Points.Skip(middlePointIndex + 1);
                else
                    leftPoints = Points.Take(middlePointIndex).Reverse();


                return leftPoints.ToList();
            }

            /// <summary>
            /// Mirror of GetLeftPoints: in the five-vertex example with vertex 0 on the right, it
            /// returns [1, 0]. Both halves start next to the axis, so equal indices in different
            /// sections match by position outward.
            /// </summary>
            public List<Point3d> GetRightPoints(Vector2d axisDirection)
            {
                bool isFirstPointRight = IsFirstPointOnRight(axisDirection);
                IEnumerable<Point3d> rightPoints;
                int middlePointIndex = GetMiddlePointIndex();

                if (isFirstPointRight)
                    rightPoints = Points.Take(middlePointIndex).Reverse();
                else
                    rightPoints = Points.Skip(middlePointIndex + 1);

                return rightPoints.ToList();
            }


            /// <summary>
            /// Picks the side from the signed angle between the vector from the crossing to vertex
            /// 0 and the axis direction, both converted to the MyUtilities vector type; a positive
            /// angle is treated as right.
            /// </summary>
            private bool IsFirstPointOnRight(Vector2d axisDirection)
            {
                MyUtilities.Geometry.Vector2d firstPointVec = IntersectionPoint.GetVectorTo(Points2d[0]).FromCADVector();
                double angle = firstPointVec.GetAngleDeg(axisDirection.FromCADVector());
                bool isOnRightSide = angle > 0;

                return isOnRightSide;
            }
        }

        /// <summary>
        /// Layer for the joining polylines; CreatePolylines creates it if it is missing.
        /// </summary>
        private const string Layer = "123QS_connection";
        /// <summary>
        /// Layer for the connector lines drawn from the axis to crossings between joining
        /// polylines.
        /// </summary>
        private const string LayerIntersection = "123QS_connection_intersect";

        /// <summary>
        /// Records the ids of the joining polylines by outward vertex index. A slot stays
        /// ObjectId.Null when its row had fewer than two points, and GetIntersectionPoints skips
        /// those slots.
        /// </summary>
        private class CreatedPolylines
        {
            public ObjectId[] LeftPolylines3d { get; }
            public ObjectId[] RightPolylines3d { get; }

            public CreatedPolylines(int maxLeftPoints, int maxRightPoints)
            {
                LeftPolylines3d = Enumerable.Repeat(ObjectId.Null, maxLeftPoints).ToArray();
                RightPolylines3d = Enumerable.Repeat(ObjectId.Null, maxRightPoints).ToArray();
            }
        }

        /// <summary>
        /// A cancelled or failed prompt returns before any transaction is opened. The reference is
        /// used only for its layer, and since it lies on that layer, the model-space scan picks it
        /// up as one of the sections.
        /// </summary>
        public static void Run(Bricscad.ApplicationServices.Document doc)
        {
            /* Select axis */
            ObjectId polylineId = SelectAxisPolyline(doc);
            if (polylineId.IsNull) return;

            /* Select reference QS */
            ObjectId refPolylineId = SelectPolylineReference(doc);
            if (refPolylineId.IsNull) return;
            string layer;

            List<ObjectId> ids = new List<ObjectId> { refPolylineId };
            List<SingleQS> profiles = new List<SingleQS>();

            /* Find polylines with matching layer */

            using (var tw = doc.StartTransaction(true))
            {
                // Opened for write because its Elevation is changed and then restored below.
                Polyline axisPl = tw.GetObjectWrite<Polyline>(polylineId);
                Polyline3d refPl = tw.GetObjectRead<Polyline3d>(refPolylineId);
                layer = refPl.Layer;

                // Erased entries are skipped; every Polyline3d whose layer name equals the
                // reference's becomes a section, whatever its shape.
                foreach (var modelSpaceId in tw.MS)
                {
                    if (modelSpaceId.IsErased) continue;

                    DBObject dbObject = tw.GetObjectRead<DBObject>(modelSpaceId);

                    if (dbObject is Polyline3d poly3d)
                    {
                        if (poly3d.Layer == layer)
                        {
                            ids.Add(modelSpaceId);
                            SingleQS qs = new SingleQS()
                            {
                                Poly3dId = modelSpaceId,
                                Points = poly3d.GetPoints(tw).ToList()
                            };
                            profiles.Add(qs);
                        }
                    }
                }

                /* Filter all points down to axis polyline intersection only */
                double elevation = axisPl.Elevation;
                // The temporary polylines built in FilterAxisQS keep the default elevation of 0,
                // so the axis is moved to 0 to put both in one plane for IntersectWith. Restoring
                // it afterwards leaves the axis unchanged and lets CreatePolylines work with its
                // real elevation.
                axisPl.Elevation = 0;
                profiles = FilterAxisQS(tw, axisPl, profiles); // contains intersection points and distance
                axisPl.Elevation = elevation;

                CreatePolylines(tw, axisPl, profiles);
            }
        }

        private static ObjectId SelectAxisPolyline(Bricscad.ApplicationServices.Document doc)
        {
            PromptEntityOptions peo = new PromptEntityOptions("Select axis polyline: ");
            peo.SetRejectMessage("Not a Polyline!");
            peo.AddAllowedClass(typeof(Polyline), true);

            PromptEntityResult per = doc.Editor.GetEntity(peo);

            if (per.Status != PromptStatus.OK)
                return ObjectId.Null;

            return per.ObjectId;
        }

        private static ObjectId SelectPolylineReference(Bricscad.ApplicationServices.Document doc)
        {
            PromptEntityOptions peo = new PromptEntityOptions("Select reference Polyline3d (any QS): ");
            peo.SetRejectMessage("Not a Polyline3d!");
            peo.AddAllowedClass(typeof(Polyline3d), true);

            PromptEntityResult per = doc.Editor.GetEntity(peo);

            if (per.Status != PromptStatus.OK)
                return ObjectId.Null;

            return per.ObjectId;
        }

        /// <summary>
        /// Tests each section's 2D outline against the axis and keeps only the sections that cross
        /// it, setting IntersectionPoint and Distance. When there are several crossings, only the
        /// first one returned is used. The ascending Distance order becomes the vertex order of
        /// every joining polyline.
        /// </summary>
        private static List<SingleQS> FilterAxisQS(TransactionWrapper tw, Polyline axisPl, IEnumerable<SingleQS> qSections)
        {
            // Intersection point is on both objects
            // Distances are from start of polyline

            List<SingleQS> intersectQs = new List<SingleQS>(qSections.Count());
            foreach (var qs in qSections)
            {
                // A throwaway 2D polyline built from Points2d and disposed after the test; it is
                // never added to the database.
                using (Polyline pl = new Polyline())
                {
                    pl.AddPoints(qs.Points2d.ToArray());
                    Point3dCollection pts = new Point3dCollection();

                    axisPl.IntersectWith(pl, Intersect.OnBothOperands, pts, new IntPtr(), new IntPtr());

                    if (pts.Count == 0)
                    {
                        System.Diagnostics.Debug.WriteLine($"No intersection for qs {qs.Distance, 3} and handle: {qs.Poly3dId.Handle.ConvertToString()}");
                        continue;
                    }
                    if (pts.Count > 1)
                    {
                        System.Diagnostics.Debug.WriteLine($"More than 1 intersection point for qs {qs.Distance, 3} and handle: {qs.Poly3dId.Handle.ConvertToString()}");
                    }

                    // Kept in 2D so that GetMiddlePointIndex can match it against Points2d.
                    qs.IntersectionPoint = pts[0].GetAs2d();
                    double distance = axisPl.GetDistAtPoint(qs.IntersectionPoint.To3d()); // this is important! original pl is used, not the checking qs
                    qs.Distance = distance;
                    intersectQs.Add(qs);
                }
            }

            var orderedIntersectQs = intersectQs.OrderBy(x => x.Distance).ToList();

            return orderedIntersectQs;
        }

        /// <summary>
        /// Groups section vertices into rows by outward index and draws one Polyline3d per row that
        /// has at least two points. Example: sections A, B and C, ordered along the axis, with left
        /// halves of 3, 2 and 3 vertices give the rows [A0,B0,C0], [A1,B1,C1] and [A2,C2]; the last
        /// row skips B and joins A2 directly to C2.
        /// </summary>
        private static CreatedPolylines CreatePolylines(TransactionWrapper tw, Polyline axisPl, IEnumerable<SingleQS> profiles)
        {
            CreatedPolylines createdPolys;
            try
            {
                List<List<Point3d>> leftPoints = new();
                List<List<Point3d>> rightPoints = new();

                foreach (var prof in profiles)
                {
                    var distance = prof.Distance;
                    // The axis direction at the crossing is taken as the chord over 0.01 of axis
                    // length beyond it.
                    var comparingDistance = prof.Distance + 0.01;
                    // Near the end of the axis the chord is shifted back. Example: with an axis
                    // length of 100 and a Distance of 99.995, the end would be 100.005, so the
                    // chord runs from 99.985 to 99.995 instead.
                    if (comparingDistance > axisPl.Length)
                    {
                        comparingDistance = distance;
                        distance -= 0.01;
                    }

                    try
                    {
                        // Reduced to a 2D vector to match the 2D side test in IsFirstPointOnRight.
                        var axisDirection = axisPl.GetPointAtDist(distance).GetVectorTo(axisPl.GetPointAtDist(comparingDistance)).To2d();

                        // Both halves are computed before either is added, so a section whose
                        // crossing vertex lookup fails adds nothing to any row.
                        var left = prof.GetLeftPoints(axisDirection);
                        var right = prof.GetRightPoints(axisDirection);

                        // Rows are created on demand, so the number of rows equals the longest
                        // half seen.
                        for (var i = 0; i < left.Count; i++)
                        {
                            if (!(leftPoints.Count > i))
                                leftPoints.Add(new List<Point3d>());

                            leftPoints[i].Add(left[i]);
                        }

                        for (var i = 0; i < right.Count; i++)
                        {
                            if (!(rightPoints.Count > i))
                                rightPoints.Add(new List<Point3d>());

                            rightPoints[i].Add(right[i]);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing section is only written to debug output and skipped; the
                        // sections on either side of it are then joined directly.
                        System.Diagnostics.Debug.WriteLine(ex.Message);
                    }
                }

                 // Slot counts equal the row counts, so every row index has a slot even when no
                 // polyline is drawn for it.
                 createdPolys = new(leftPoints.Count, rightPoints.Count);

                Common.CADLayerHelper.AddLayerIfDoesntExist(tw.Db, Layer);
                for (int i = 0; i < leftPoints.Count; i++)
                {
                    Point3d[] pts = leftPoints[i].ToArray();
                    // A row with points from only one section cannot form a line, so its slot
                    // stays Null.
                    if (pts.Length < 2)
                        continue;

                    Polyline3d pl3d = tw.CreateEntity<Polyline3d>(Layer);
                    pl3d.AddPoints(pts);
                    createdPolys.LeftPolylines3d[i] = pl3d.Id;
                }

                for (int i = 0; i < rightPoints.Count; i++)
                {
                    Point3d[] pts = rightPoints[i].ToArray();
                    if (pts.Length < 2)
                        continue;

                    Polyline3d pl3d = tw.CreateEntity<Polyline3d>(Layer);
                    pl3d.AddPoints(pts);
                    createdPolys.RightPolylines3d[i] = pl3d.Id;
                }
                
                /* Create intersection points */
                Common.CADLayerHelper.AddLayerIfDoesntExist(tw.Db, LayerIntersection);

                // Crossings are searched among all left and right polylines together. Each
                // crossing gets a connector from the nearest point on the axis, not extended, to
                // the crossing with its Z set to 0.
                List<Point3d> intersections = GetIntersectionPoints(tw, createdPolys.LeftPolylines3d.Concat(createdPolys.RightPolylines3d));
                foreach (var point in intersections)
                {
                    var closestOnAxis = axisPl.GetClosestPointTo(point.GetOnZ(0), false);
                    Polyline3d pl3d = tw.CreateEntity<Polyline3d>(LayerIntersection);
                    pl3d.AddPoints(new Point3d[2] { closestOnAxis, point.GetOnZ(0) });
                }

                intersections = GetIntersectionPoints(tw, createdPolys.RightPolylines3d);
                foreach (var point in intersections)
                {
                    var closestOnAxis = axisPl.GetClosestPointTo(point.GetOnZ(0), false);
                    Polyline3d pl3d = tw.CreateEntity<Polyline3d>(LayerIntersection);
                    pl3d.AddPoints(new Point3d[2] { closestOnAxis, point.GetOnZ(0) });
                }
            }
            catch
            {
                throw;
            }
            
            return createdPolys;
        }

        /// <summary>
        /// Checks every unordered pair of the non-null polylines once, i before j, and returns all
        /// crossings in pair order. n polylines take n(n-1)/2 tests, and fewer than two give an
        /// empty list.
        /// </summary>
        private static List<Point3d> GetIntersectionPoints(TransactionWrapper tw, IEnumerable<ObjectId> polyIds)
        {
            List<Polyline3d> plines = polyIds.Where(x => !x.IsNull).Select(x => tw.GetObjectRead<Polyline3d>(x)).ToList();
            List<Point3d> allPoints = new List<Point3d>();

            for (int i = 0; i < plines.Count - 1; i++)
            {
                Polyline3d pl = plines[i];
                for (int j = i + 1; j < plines.Count; j++)
                {
                    Point3dCollection pts = new Point3dCollection();
                    Polyline3d checkingPl = plines[j];
                    // Points are collected as returned, without merging, so a point where three
                    // polylines meet appears once for each pair.
                    pl.IntersectWith(checkingPl, Intersect.OnBothOperands, pts, new IntPtr(), new IntPtr());
                    for (int k = 0; k < pts.Count; k++)
                    {
                        allPoints.Add(pts[k]);
                    }
                }
            }

            return allPoints;
        }
    }
}
