/*
 * Builds a running outline of the vehicle's left side while it moves and draws it, together with
 * debug geometry, into the CAD database on each frame. The constructor turns corner and rear-axle
 * points of the vehicle's side outlines into position sources. Draw resolves those sources against
 * the current vehicle, draws a right and a left three-point polyline, and passes the left rear and
 * front points to checkLeftOutline. That method merges the new rear-to-front segment with the
 * outline kept from the previous call, splicing at any crossings. It also grows a separate path,
 * leftPoints, across calls, and rewrites two persistent polylines in place.
 */
using Autotrack.Models.VehicleBuilders;
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Point2d = Teigha.Geometry.Point2d;
using Point3d = Teigha.Geometry.Point3d;
using Vector2d = Teigha.Geometry.Vector2d;

namespace Autotrack.Models.Drawing.NonVehicleDrawers
{
    /// <summary>
    /// Delete and GetObjectIds do nothing here, so entities created by Draw are not tracked or
    /// removed through those members.
    /// </summary>
    [Obsolete]
    class OutlineCalculatorTEMP : VehicleDrawers.NonVehicleDrawer
    {
        /// <summary>
        /// Each source is built from a point of the vehicle's initial outline and resolved to a
        /// current point by GetPosition(Vehicle) in Draw.
        /// </summary>
        private IPositionSource frontRight;
        private IPositionSource rearRight;
        private IPositionSource rearAxleRight;
        private IPositionSource frontLeft;
        private IPositionSource rearLeft;
        private IPositionSource rearAxleLeft;
        private Color red;
        private Color blue;
        private Color purple;
        /// <summary>
        /// Curve form of the latest merged outline; it is set only when a merge yields more than
        /// one point.
        /// </summary>
        private PolylineCurve2d lastLeftPolyline;
        /// <summary>
        /// Path accumulated across all calls; points are only ever appended, never removed.
        /// </summary>
        private List<Point2d> leftPoints = new List<Point2d>();
        /// <summary>
        /// Outline from the previous call: empty until the first checkLeftOutline call seeds it
        /// with the rear and front points, then replaced by the merged list on every later call.
        /// </summary>
        private List<Point2d> lastLeftPoints = new List<Point2d>();

        /// <summary>
        /// Ids of the purple path polyline and the orange test polyline; Null until each is first
        /// created, after which the same entity is rewritten.
        /// </summary>
        private ObjectId leftPath = ObjectId.Null;
        private ObjectId leftTestPolyline = ObjectId.Null;

        public OutlineCalculatorTEMP(Vehicle vehicle) : base(vehicle)
        {
            // The first point of each side outline is taken as the front corner and the last as
            // the rear corner.
            var rightSide = vehicle.Geometry.GetPoints(Side.Right);
            Point2d start, end, temp;
            Vector2d line, offset;

            // Right Side;
            start = CADGraphicsConverter.ToCADPoint(rightSide.First());
            end = CADGraphicsConverter.ToCADPoint(rightSide.Last());
            line = start.GetVectorTo(end);
            offset = line.GetNormal();
            // offset is the unit vector from front to rear, so temp lies on that line at
            // FrontLength + AckermannWheelbase from the front point; e.g. 1.2 + 4.0 puts the axle
            // point 5.2 units behind the front corner.
            temp = start.Add(offset.MultiplyBy(vehicle.Dimensions.FrontLength + vehicle.Dimensions.AckermannWheelbase));

            frontRight = new CustomPositionSource(start.GetAsVector());
            rearRight = new CustomPositionSource(end.GetAsVector());
            rearAxleRight = new CustomPositionSource(temp.GetAsVector());


            // Left side
            var leftSide = vehicle.Geometry.GetPoints(Side.Left);
            // Same construction as the right side, so the left axle point is also FrontLength +
            // AckermannWheelbase behind its front corner.
            start = CADGraphicsConverter.ToCADPoint(leftSide.First());
            end = CADGraphicsConverter.ToCADPoint(leftSide.Last());
            line = start.GetVectorTo(end);
            offset = line.GetNormal();
            temp = start.Add(offset.MultiplyBy(vehicle.Dimensions.FrontLength + vehicle.Dimensions.AckermannWheelbase));

            frontLeft = new CustomPositionSource(start.GetAsVector());
            rearLeft = new CustomPositionSource(end.GetAsVector());
            rearAxleLeft = new CustomPositionSource(temp.GetAsVector());

            red = Color.FromColor(System.Drawing.Color.Red);
            blue = Color.FromColor(System.Drawing.Color.Purple);
            purple = Color.FromColor(System.Drawing.Color.Blue);
        }

        public override void Delete(Bricscad.ApplicationServices.Document doc)
        {
        }

        public override void Dispose()
        {
        }
        

        /// <summary>
        /// Each call creates two new polylines whose ids are not kept, so every frame adds entities
        /// rather than moving existing ones.
        /// </summary>
        public override void Draw(TransactionWrapper tw)
        {
            Point2d frontR = frontRight.GetPosition(Vehicle);
            Point2d rearR = rearRight.GetPosition(Vehicle);
            Point2d rearAxleR = rearAxleRight.GetPosition(Vehicle);

            var poly1 = tw.CreateEntity<Polyline>();
            poly1.Color = red;
            poly1.AddPoints(frontR, rearAxleR, rearR);


            Point2d frontL = frontLeft.GetPosition(Vehicle);
            Point2d rearL = rearLeft.GetPosition(Vehicle);
            Point2d rearAxleL = rearAxleLeft.GetPosition(Vehicle);

            var poly2 = tw.CreateEntity<Polyline>();
            poly2.Color = blue;
            poly2.AddPoints(frontL, rearAxleL, rearL);


            // Passed as rear then front, so the merge treats the new segment as running from rear
            // (vertex 0) to front (last vertex).
            checkLeftOutline(tw, rearL, frontL);
        }

        /// <summary>
        /// The first call only seeds lastLeftPoints and draws nothing. Later calls choose one of
        /// three splices: no crossing, crossings with a positive angle, or crossings otherwise.
        /// </summary>
        private void checkLeftOutline(TransactionWrapper tw, params Point2d[] pts)
        {
            Point2dCollection collection = new Point2dCollection(pts);

            if (lastLeftPoints.Count == 0)
            {
                lastLeftPoints.AddRange(pts);
            }
            else
            {
                // Both polylines are temporary: they are not added to the database and are
                // disposed at the end of the block. rhs holds the new segment and lsh the previous
                // outline.
                using (Polyline rhs = new Polyline())
                using (Polyline lsh = new Polyline())
                {
                    rhs.AddPoints(pts);
                    lsh.AddPoints(lastLeftPoints.ToArray());

                    Point3dCollection intersects = new Point3dCollection();
                    // Collects the points where the two polylines cross within their own extents;
                    // the two zeros are the graphics-system markers.
                    rhs.IntersectWith(lsh, Intersect.OnBothOperands, intersects, 0, 0);

                    /* pts is the curve in the right hand side, so we must right
                     * the curve by combining it with lastLeftPolyline. That is,
                     * the points on lastLeftPolyline (lsh) will be added first.
                     * If the detected path of the vehicle hugged the left side
                     * a little before making a sharp turn to the right side,
                     * then we need to ommit adding some of the points on lsh. */

                    Point2d lshStart = lsh.GetPoint2dAt(0);
                    // lsh needs at least two vertices here; the seed from the first call provides
                    // exactly two.
                    Point2d lshRepeat = lsh.GetPoint2dAt(1);

                    Point2d rhsStart = rhs.GetPoint2dAt(0);
                    
                    Vector2d lsh01vec = lshStart.GetVectorTo(lshRepeat);
                    Vector2d rhs01vec = lshStart.GetVectorTo(rhsStart);

                    // This is the angle between lsh's first edge and the vector from lsh's start
                    // to the new rear point. Its sign picks between the two crossing branches.
                    double angle = CADGraphicsConverter.FromCADVector(lsh01vec).GetAngleDeg(CADGraphicsConverter.FromCADVector(rhs01vec));

                    List<Point2d> points = new List<Point2d>();

                    if (intersects.Count == 0)
                    {
                        bool first = false;
                        MyUtilities.Geometry.Vector2d offset = Vehicle.Position.Direction.Rotate(90);
                        MyUtilities.Geometry.Vector2d add = CADGraphicsConverter.FromCADVector(rhsStart.GetVectorTo(lsh.GetPoint2dAt(0)));

                        // first is true when the new rear point coincides with lsh's start (within
                        // 1e-5) or lies at a negative angle from the vehicle's sideways direction.
                        // In that case every lsh vertex is kept; otherwise vertex 0 is moved out
                        // to the path.
                        if (add.Length < 0.00001 || offset.GetAngleDeg(add) < 0)
                            first = true;


                        Point2d lsh0 = new Point2d();
                        for (int i = 0; i < lsh.NumberOfVertices; i++)
                        {
                            if (!first && i == 0)
                                lsh0 = lsh.GetPoint2dAt(i);
                            else
                                points.Add(lsh.GetPoint2dAt(i));
                        }
                        // Appending the new front point extends the outline by one vertex on each
                        // frame with no crossing.
                        points.Add(rhs.GetPoint2dAt(rhs.NumberOfVertices - 1));

                        // lsh0 is skipped when it lies within 1e-6 of the last path point, so
                        // repeated identical frames add no duplicate.
                        if (!first && (leftPoints.Count == 0 || lsh0.GetVectorTo(leftPoints.Last()).Length > 0.000001))
                            leftPoints.Add(lsh0);
                    }
                    else if (angle > 0)
                    {
                        // Print the convex curve
                        leftPoints.Add(lshStart);
                        var curves = new Polyline[] { rhs, lsh };
                        int i = 0;
                        // The loop walks the crossings alternately on rhs (even i) and lsh (odd
                        // i). Each pass copies vertices from just after the previous crossing's
                        // segment up to this crossing's segment, then adds the crossing. Example:
                        // one crossing at rhs parameter 0.5 and lsh parameter 2.4, with lsh
                        // vertices 0..3, gives rhs[0], the crossing, lsh[3] from the tail loop,
                        // then rhs's front point.
                        for (; i < intersects.Count; i++)
                        {
                            int j = i % 2;

                            double tempParam = curves[j].GetParameterAtPoint(intersects[i]);

                            int num = (int)tempParam;
                            int k = 0;
                            if (i > 0)
                            {
                                // The previous crossing lies on both curves, so its parameter on
                                // curves[j] is valid and marks where copying resumes.
                                double param = curves[j].GetParameterAtPoint(intersects[i - 1]);
                                int prev = (int)param;
                                k = prev + 1;
                            }

                            // Vertex num starts the crossed segment, so it is copied too (<=);
                            // the first crossing starts the copy at vertex 0 of rhs.
                            if (i == 0 && num < 0) num = 0;

                            for (; k <= num; k++)
                            {
                                points.Add(curves[j].GetPoint2dAt(k));
                            }
                            
                            points.Add(intersects[i].To2d());

                            Point3d position = intersects[i];
                            // Each crossing is also marked with a new DBPoint on every call.
                            DBPoint point = tw.CreateEntity<DBPoint>();
                            point.Position = position;
                        }

                        int start = 0;
                        // After the loop, i equals the crossing count, so the tail is read from
                        // lsh for an odd count and from rhs for an even count, starting after the
                        // last crossing's segment.
                        int last = i % 2;
                        if (i > 0)
                        {
                            double lastParam = curves[last].GetParameterAtPoint(intersects[i - 1]);
                            start = (int)lastParam + 1;
                        }

                        for (var l = start; l < curves[last].NumberOfVertices; l++)
                        {
                            points.Add(curves[last].GetPoint2dAt(l));
                        }

                        // I think if the number of intersects is odd, then that means
                        // the curve itself is odd. That is, it ends differently than
                        // how is started.
                        if (intersects.Count % 2 == 1)
                        {
                            // For an odd count the tail came from lsh, so rhs's front point is
                            // appended after it.
                            points.Add(rhs.GetPoint2dAt(rhs.NumberOfVertices - 1));
                        }

                    }
                    // Convex curve on left side
                    else
                    {
                        // print becomes false when lsh's second vertex lies at a positive angle
                        // from the vehicle's sideways direction, measured from the new rear point.
                        // lsh's start then goes to the path and is removed from the merged outline
                        // after the walk.
                        bool print = true;

                        if (lsh.NumberOfVertices > 2)
                        {
                            MyUtilities.Geometry.Vector2d offset = Vehicle.Position.Direction.Rotate(90);
                            MyUtilities.Geometry.Vector2d add = CADGraphicsConverter.FromCADVector(rhsStart.GetVectorTo(lsh.GetPoint2dAt(1)));

                            if (offset.GetAngleDeg(add) > 0)
                                print = false;
                        }

                        if (!print)
                            leftPoints.Add(lshStart);
                        // The order is reversed from the other branch, so even crossings read lsh
                        // and odd ones read rhs.
                        var curves = new Polyline[] { lsh, rhs };
                        int i = 0;
                        for (; i < intersects.Count; i++)
                        {
                            int j = i % 2;

                            double tempParam = curves[j].GetParameterAtPoint(intersects[i]);

                            int num = (int)tempParam;
                            int k = 0;
                            if (i > 0)
                            {
                                double param = curves[j].GetParameterAtPoint(intersects[i - 1]);
                                int prev = (int)param;
                                k = prev + 1;
                            }

                            // As in the other branch, vertex num itself is included (<=), so the
                            // first crossing keeps vertex 0 of lsh.
                            if (i == 0 && num < 0) num = 0;

                            for (; k <= num; k++)
                            {
                                points.Add(curves[j].GetPoint2dAt(k));
                            }

                            points.Add(intersects[i].To2d());

                            Point3d position = intersects[i];
                            DBPoint point = tw.CreateEntity<DBPoint>();
                            point.Position = position;
                        }
                        if (!print)
                        points.RemoveAt(0);

                        int start = 0;
                        int last = i % 2;
                        if (i > 0)
                        {
                            double lastParam = curves[last].GetParameterAtPoint(intersects[i - 1]);
                            start = (int)lastParam + 1;
                        }
                        
                        for (var l = start; l < curves[last].NumberOfVertices; l++)
                        {
                            points.Add(curves[last].GetPoint2dAt(l));
                        }

                        // I think if the number of intersects is odd, then that means
                        // the curve itself is odd. That is, it ends differently than
                        // how is started.
                        if (intersects.Count % 2 == 1)
                        {
                            // For an odd count the tail came from rhs, so lsh's last vertex is
                            // appended after it.
                            points.Add(lsh.GetPoint2dAt(lsh.NumberOfVertices - 1));
                        }
                    }

                    // The merged list becomes lsh for the next call.
                    lastLeftPoints = points;

                    if (points.Count > 1)
                    {
                        collection = new Point2dCollection(points.ToArray());
                        lastLeftPolyline = new PolylineCurve2d(collection);

                        // Created on the first merge with at least two points; later calls
                        // overwrite its vertices through ReplacePoints.
                        if (leftTestPolyline.IsNull)
                        {
                            Polyline pline = tw.CreateEntity<Polyline>();
                            pline.Color = Color.FromColor(System.Drawing.Color.Orange);
                            pline.LineWeight = LineWeight.LineWeight035;
                            leftTestPolyline = pline.ObjectId;
                        }

                        Polyline written = tw.GetObjectWrite<Polyline>(leftTestPolyline);
                        written.ReplacePoints(points.ToArray());
                    }
                    if (leftPoints.Count > 1)
                    {
                        // The path is drawn only once it has two points. The polyline is created
                        // once and then rewritten with the whole accumulated path.
                        if (leftPath.IsNull)
                        {
                            Polyline pline = tw.CreateEntity<Polyline>();
                            pline.Color = purple;
                            pline.LineWeight = LineWeight.LineWeight030;
                            pline.AddPoints(leftPoints.ToArray());
                            leftPath = pline.ObjectId;
                        }
                        Polyline written = tw.GetObjectWrite<Polyline>(leftPath);
                        written.ReplacePoints(leftPoints.ToArray());
                    }
                    
                }
            }
        }

        /// <summary>
        /// Yields no ids, so none of the entities created by this class are reported to callers.
        /// </summary>
        public override IEnumerable<ObjectId> GetObjectIds()
        {
            yield break;
        }
    }
}
