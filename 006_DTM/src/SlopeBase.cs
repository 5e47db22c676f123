/*
 * Builds slope geometry on a triangulated terrain model (DtmObject). Subclasses implement
 * CreateSlope and combine the protected helpers. The helpers cast a segment against the mesh
 * triangles, project a line onto the mesh along the Z axis of a caller-supplied rotated frame, and
 * fit a circular arc between two lines' start points. Arc vertices are made in 2D and then draped
 * onto the mesh. Draping finds the containing triangle through the model's cell grid and solves
 * that triangle's plane for Z. The class holds no fields, so every helper works only from its
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;

namespace DTM
{
    /// <summary>
    /// Abstract base with no state of its own; the terrain reaches each helper through the
    /// DtmObject parameter.
    /// </summary>
    public abstract class SlopeBase
    {
        /// <summary>
        /// Each concrete slope builder implements this entry point.
        /// </summary>
        public abstract void CreateSlope(DtmObject dtmObject);

        /// <summary>
        /// Tests the segment against every triangle in dtmObject.Triangles with no spatial
        /// filtering. Hits are returned in triangle enumeration order, not sorted along the
        /// segment, and are not deduplicated.
        /// </summary>
        protected List<Point3d> LineSegmentAndMeshIntersections(DtmObject dtmObject, LineInfo3D lineInfo)
        {
            var points =  new List<Point3d>();
            foreach (var triangle in dtmObject.Triangles)
            {
                if (LineSegmentAndTriangleIntersection(triangle.Value, lineInfo, out Point3d intersectionPoint))
                {
                    points.Add(intersectionPoint);
                }
            }

            return points;
        }

        protected bool LineSegmentAndTriangleIntersection(TriangleDtm triangle, LineInfo3D lineSegment, out Point3d intersectionPoint)
        {
            // The ray uses the segment's vector scaled to unit length. Because of this, the
            // distance reported by the ray test can be compared directly with the segment length
            // and multiplied back into a point.
            var lineDirectionVec = lineSegment.GetVector3d().GetNormal();
            var pointOnline = lineSegment.EndPoint;
            // A null result means the ray misses this triangle.
            Helper.RayIntersectsTriangle(lineDirectionVec, pointOnline, triangle.Point0, triangle.Point1, triangle.Point2, out var result);
            if (!result.HasValue)
            {
                intersectionPoint = new Point3d();
                return false;
            }
            var dd = (double)result.Value;
            // A hit farther than the segment length lies beyond the segment, so it is rejected.
            // For example, a segment of length 5 rejects a hit at distance 7.
            if (dd > Helper.DistanceBetween3dPoints(lineSegment.StartPoint, lineSegment.EndPoint))
            {
                intersectionPoint = new Point3d();
                return false;
            }

            // Turns the distance back into the 3D hit point by stepping along the unit direction
            // from the ray origin.
            var end = pointOnline + lineDirectionVec * dd;
            intersectionPoint = end;
            return true;
        }

        /// <summary>
        /// Projects the line onto the mesh along the Z axis of the frame given by rotationMatrix.
        /// All tests run in the rotated frame, and results are mapped back with the inverse matrix.
        /// With projectUp set, points are kept only where the mesh lies at or above the line;
        /// otherwise only where it lies at or below. The result holds edge crossings plus the
        /// draped start and end points, ordered by plan distance from the end point.
        /// </summary>
        protected List<Point3d> ProjectLineToMesh(DtmObject dtmObject, Matrix3d rotationMatrix, LineInfo3D lineInfo,
            bool projectUp)
        {
            var intersectingPoints = new List<Point3d>();
            var edges = dtmObject.EdgesArray;
            var lineStartPointRotated = lineInfo.StartPoint.TransformBy(rotationMatrix);
            var lineEndPointRotated = lineInfo.EndPoint.TransformBy(rotationMatrix);
            // The plan (XY) view of the rotated line, used to find the crossing point with each
            // edge.
            var rotatedLine = new LineSegment2d(lineStartPointRotated.ToPoint2d_Em(), lineEndPointRotated.ToPoint2d_Em());
            foreach (var dtmObjectEdge in edges)
            {
                var point1rotated = dtmObjectEdge.Point1.TransformBy(rotationMatrix);
                var point2rotated = dtmObjectEdge.Point2.TransformBy(rotationMatrix);
                // A cheap plan-view segment test that skips edges the line does not cross before
                // building any curve objects.
                if (!Helper.DoLineSegmentsIntersect(lineStartPointRotated.X, lineStartPointRotated.Y, lineEndPointRotated.X, lineEndPointRotated.Y,
                        point1rotated.X, point1rotated.Y, point2rotated.X, point2rotated.Y))
                {
                    continue;
                }
                //intersection with 2d line -> results in one point
                var result2d = rotatedLine.IntersectWith(new LineSegment2d(point1rotated.ToPoint2d_Em(), point2rotated.ToPoint2d_Em()));
                if (result2d == null || result2d.Length == 0) continue;
                var intersectionPoint2d = result2d[0];
                //now create 3d point where 2d intersection happened - intersection with original line 3d
                var line3dZ = new Line3d(intersectionPoint2d.ToPoint3d_Em(), Vector3d.ZAxis);
                var lineEdge = new Line3d(point1rotated, point2rotated);
                var lineEdgeIntersection = lineEdge.GetClosestPointTo(line3dZ);
                
                //find closest point on origin line to the vertical line
                var originLine = new Line3d(lineStartPointRotated, lineEndPointRotated);
                // The closest point on the line itself gives the line's height at the crossing,
                // which the projectUp filter compares against.
                var lineAndEdgeIntersection = originLine.GetClosestPointTo(line3dZ);
                
                if (lineEdgeIntersection == null || lineEdgeIntersection.Length == 0)
                {
                    throw new Exception("Ne intersection, but it should be!");
                }

                if (projectUp)
                {
                    // Edge points below the line are discarded when projecting up; the else branch
                    // discards points above it when projecting down.
                    if (lineEdgeIntersection[0].Point.Z < lineAndEdgeIntersection[0].Point.Z) continue;
                }
                else
                {
                    if (lineEdgeIntersection[0].Point.Z > lineAndEdgeIntersection[0].Point.Z) continue;
                }
                //intersection point 3d - rotated back at the end
                intersectingPoints.Add(lineEdgeIntersection[0].Point);
            }

            var triangles = dtmObject.Triangles.ToArray();
            // Finds the mesh height under the start point. A triangle whose height fails the
            // projectUp filter is skipped with continue, so another triangle that also contains
            // the point can still supply it. The break keeps at most one start point.
            foreach (var trianglePair in triangles)
            {
                //point1 together with 2d rotated
                var point1rotated = trianglePair.Value.Point0.TransformBy(rotationMatrix);
                var point2rotated = trianglePair.Value.Point1.TransformBy(rotationMatrix);
                var point3rotated = trianglePair.Value.Point2.TransformBy(rotationMatrix);
                if (Helper.PointInTriangle(lineStartPointRotated.ToPoint2d_Em(), point1rotated.ToPoint2d_Em(), point2rotated.ToPoint2d_Em(),
                        point3rotated.ToPoint2d_Em()))
                {
                    //we have to find 3d point of intersection between line and triangle!
                    var line3dZ = new Line3d(lineStartPointRotated, Vector3d.ZAxis);
                    var lineTriangle = new Plane(point1rotated, point2rotated, point3rotated);
                    var result = line3dZ.IntersectWith(lineTriangle);
                    if (result == null || result.Length == 0)
                    {
                        throw new Exception("Line to triangle - No intersection, but it should be!");
                    }

                    if (projectUp)
                    {
                        if (result[0].Z < lineStartPointRotated.Z) continue;
                    }
                    else
                    {
                        if (result[0].Z > lineStartPointRotated.Z) continue;
                    }

                    intersectingPoints.Add(result[0]);
                    break;
                }
            }
            // Same search as above for the end point, again adding at most one point.
            foreach (var trianglePair in triangles)
            {
                //point2 together with 2d rotated
                var point1rotated = trianglePair.Value.Point0.TransformBy(rotationMatrix);
                var point2rotated = trianglePair.Value.Point1.TransformBy(rotationMatrix);
                var point3rotated = trianglePair.Value.Point2.TransformBy(rotationMatrix);
                if (Helper.PointInTriangle(lineEndPointRotated.ToPoint2d_Em(), point1rotated.ToPoint2d_Em(), point2rotated.ToPoint2d_Em(),
                        point3rotated.ToPoint2d_Em()))
                {
                    //we have to find 3d point of intersection between line and triangle!
                    var line3dZ = new Line3d(lineEndPointRotated, Vector3d.ZAxis);
                    var lineTriangle = new Plane(point1rotated, point2rotated, point3rotated);
                    var result = line3dZ.IntersectWith(lineTriangle);
                    if (result == null || result.Length == 0)
                    {
                        throw new Exception("Line to triangle - No intersection, but it should be!");
                    }

                    if (projectUp)
                    {
                        if (result[0].Z < lineEndPointRotated.Z) continue;
                    }
                    else
                    {
                        if (result[0].Z > lineEndPointRotated.Z) continue;
                    }
                    intersectingPoints.Add(result[0]);
                    break;
                }
            }
            
            //sort points by distance from the lineEndPointRotated point
            intersectingPoints = intersectingPoints
                .OrderBy(o => o.ToPoint2d_Em().GetDistanceTo(lineEndPointRotated.ToPoint2d_Em())).ToList();
            //rotate points back 
            var result3d = new List<Point3d>();
            // Points were gathered in the rotated frame, so the inverse matrix maps them back to
            // the model's coordinates.
            foreach (var point in intersectingPoints)
            {
                result3d.Add(point.TransformBy(rotationMatrix.Inverse()));
            }

            return result3d;
        }

        /// <summary>
        /// Rotates mainVec by the size of the angle difference in one of the two directions. It
        /// picks the direction in which the angle between the rotated vector and refVec equals
        /// secondAngle within 1e-6. If the positive rotation does not match, the negative one is
        /// returned without checking it.
        /// </summary>
        Vector2d RotateVectorToMatchAngle(Vector2d mainVec, Vector2d refVec, double mainAngle, double secondAngle)
        {
            var deltaAngle = Math.Abs(mainAngle - secondAngle);
            var vectorRotated1 = mainVec.RotateBy(deltaAngle);
            var vectorRotated2 = mainVec.RotateBy(-deltaAngle);
            if (Math.Abs(vectorRotated1.GetAngleTo(refVec) - secondAngle) < 0.000001)
            {
                return vectorRotated1;
            }
            return vectorRotated2;
        }

        /// <summary>
        /// Fits an arc that starts at lineInfo1's start point and ends at lineInfo2's start point.
        /// The arc's center is where the perpendiculars through the two start points meet. Returns
        /// an empty list when those perpendiculars are parallel; otherwise returns draped 3D
        /// points.
        /// </summary>
        protected List<Point3d> CreateAndInterpolateArcNew(LineInfo3D lineInfo1, LineInfo3D lineInfo2, DtmObject dtmObject, double radiusStep)
        {
            // Both angles are unsigned angles between a line's direction and the chord joining the
            // two start points, measured from the other start point toward its own.
            var angle = lineInfo1.GetVector2d().GetAngleTo(lineInfo1.StartPoint2D-lineInfo2.StartPoint2D);
            var angle2 = lineInfo2.GetVector2d().GetAngleTo(lineInfo2.StartPoint2D - lineInfo1.StartPoint2D);
            Vector2d vecRotated1;
            Vector2d vecRotated2;

            // When the angles differ, the vector with the smaller angle is turned until it matches
            // the larger one. Equal angles make the two perpendiculars meet the chord
            // symmetrically. This forms an isosceles triangle, so the center is the same distance
            // from both start points and one radius fits both ends.
            if (angle == angle2)
            {
                vecRotated1 = lineInfo1.GetVector2d();
                vecRotated2 = lineInfo2.GetVector2d();
            }
            else if (angle > angle2)
            {
                vecRotated1 = lineInfo1.GetVector2d();
                vecRotated2 = RotateVectorToMatchAngle(lineInfo2.GetVector2d(),
                    lineInfo2.StartPoint2D - lineInfo1.StartPoint2D, angle2, angle);
            }
            else
            {
                vecRotated1 = RotateVectorToMatchAngle(lineInfo1.GetVector2d(),
                    lineInfo1.StartPoint2D - lineInfo2.StartPoint2D, angle, angle2);
                vecRotated2 = lineInfo2.GetVector2d();
            }
            var StartPoint1 = lineInfo1.StartPoint2D;
            var StartPoint2 = lineInfo2.StartPoint2D;
            // Perpendiculars to the (possibly rotated) directions through each start point; their
            // intersection is the arc center.
            var line1 = new Line2d(StartPoint1, vecRotated1.GetPerpendicularVector());
            var line2 = new Line2d(StartPoint2, vecRotated2.GetPerpendicularVector());
            var result = line1.IntersectWith(line2);
            if (result == null || result.Length == 0)
            {
                return new List<Point3d>(); //there is no intersection
            }

            var radius = lineInfo1.StartPoint2D.GetDistanceTo(result[0]);
            var centerPoint = result[0];
            var interpolationPoints = InterpolateArc(lineInfo1, lineInfo2, radius, centerPoint, radiusStep);
            // StartPoint2 is appended explicitly so the arc ends exactly on it, whatever the last
            // step of the interpolation reached.
            interpolationPoints.Add(StartPoint2);
            var result3d = new List<Point3d>();
            foreach (var point in interpolationPoints)
            {
                result3d.Add(DrapePoint(point, dtmObject));
            }

            return result3d;
        }
       
        
        /// <summary>
        /// Fits a fillet tangent to both lines. It first makes both tangent points equally far from
        /// the lines' intersection, then centers the arc where the perpendiculars at those points
        /// meet. Throws when the lines are parallel. Uses a fixed step of 1 in radiusStep units.
        /// </summary>
        protected List<Point3d> CreateAndInterpolateArc(LineInfo3D lineInfo1, LineInfo3D lineInfo2, DtmObject dtmObject)
        {
            var line1 = new Line2d(lineInfo1.StartPoint2D, lineInfo1.GetVector2d());
            var line2 = new Line2d(lineInfo2.StartPoint2D, lineInfo2.GetVector2d());
            var result = line1.IntersectWith(line2);

            if (result == null || result.Length == 0)
            {
                throw new Exception("Line to line - No intersection, but it should be!");
            }

            var distance1 = lineInfo1.StartPoint2D.GetDistanceTo(result[0]);
            var distance2 = lineInfo2.StartPoint2D.GetDistanceTo(result[0]);
            Point2d StartPoint1;
            Point2d StartPoint2;
            // The start point closer to the intersection is replaced by a point on its line, on
            // the side opposite its direction, at the farther start's distance. For example, with
            // distance1 = 10 and distance2 = 4, StartPoint2 becomes the intersection minus 10
            // times lineInfo2's unit direction.
            if (distance1 == distance2)
            {
                StartPoint1 = lineInfo1.StartPoint2D;
                StartPoint2 = lineInfo2.StartPoint2D;
            }
            else if (distance1 > distance2)
            {
                StartPoint1 = lineInfo1.StartPoint2D;
                var intersection = result[0];
                var secondVecNeg = lineInfo2.GetVector2d().Negate();
                StartPoint2 = intersection + secondVecNeg.GetNormal() * distance1;
            }
            else
            {
                var intersection = result[0];
                var firstVecNeg = lineInfo1.GetVector2d().Negate();
                StartPoint1 = intersection + firstVecNeg.GetNormal() * distance2;
                StartPoint2 = lineInfo2.StartPoint2D;
            }

            // Perpendiculars at two points equally far from the corner meet on the corner's
            // bisector, giving a circle tangent to both lines.
            var line21 = new Line2d(StartPoint1, lineInfo1.GetVector2d().GetPerpendicularVector());
            var line22 = new Line2d(StartPoint2, lineInfo2.GetVector2d().GetPerpendicularVector());
            result = line21.IntersectWith(line22);
            if (result == null || result.Length == 0)
            {
                throw new Exception("Line to line - No intersection, but it should be!");
            }

            // Measured from StartPoint1; by the equal-distance construction, StartPoint2 lies at
            // the same radius.
            var radius = StartPoint1.GetDistanceTo(result[0]);
            var centerPoint = result[0];
            var interpolationPoints = InterpolateArc(StartPoint1, StartPoint2, lineInfo1, lineInfo2, radius, centerPoint, 1);
            interpolationPoints.Add(StartPoint2);
            var result3d = new List<Point3d>();
            foreach (var point in interpolationPoints)
            {
                result3d.Add(DrapePoint(point, dtmObject));
            }

            return result3d;
        }

        protected List<Point2d> InterpolateArc(LineInfo3D lineInfo1, LineInfo3D lineInfo2, double radius, Point2d centerPoint, double radiusStep)
        {
            return InterpolateArc(lineInfo1.StartPoint2D, lineInfo2.StartPoint2D, lineInfo1, lineInfo2, radius, centerPoint, radiusStep);
        }

        /// <summary>
        /// Walks from arcStart toward arcEnd around centerPoint at the given radius, one radiusStep
        /// (passed through Helper.DegreeToRad) per vertex. It emits a point at every multiple of
        /// the step up to the swept angle. radiusStep must be positive, or the loop's break
        /// condition never holds.
        /// </summary>
        private List<Point2d> InterpolateArc(Point2d arcStart, Point2d arcEnd, LineInfo3D lineInfo1, LineInfo3D lineInfo2, double radius, Point2d centerPoint, double radiusStep)
        {
            var points = new List<Point2d>();
         
            var radiusVecUnit = arcStart - centerPoint;
            radiusVecUnit = radiusVecUnit.GetNormal();
            var isAngleOnTop = this.isAngleOnTop(lineInfo1, lineInfo2);
            var radiusLenght = radius;
            var radiansPerSegment = Helper.DegreeToRad(radiusStep);
       
            var angle1 = radiusVecUnit.Angle;
            // Polar angles of the start and end rays from the center. Their difference is wrapped
            // into [0, 360) degrees, which gives the counterclockwise sweep.
            var angle2 = (arcEnd - centerPoint).Angle;
            var changeInAngle = angle2 - angle1;
            if (changeInAngle < 0)
            {
                changeInAngle += Helper.DegreeToRad(360d);
            }
            // When isAngleOnTop holds, the arc runs clockwise instead. The sweep becomes the
            // complementary angle, and the rotation below uses the negative step.
            if (isAngleOnTop)
            {
                changeInAngle = Helper.DegreeToRad(360d) - changeInAngle;
            }

            // The point is emitted before rotating, so i = 0 gives arcStart. For example, a 90
            // degree sweep with a step of 1 yields 91 points.
            for (int i = 0;; i++)
            {
                if (changeInAngle < i * radiansPerSegment)
                {
                    break;
                }
                var point = centerPoint + radiusVecUnit * radiusLenght;
                points.Add(new Point2d(point.X, point.Y));
                if (isAngleOnTop)
                {
                    radiusVecUnit = radiusVecUnit.RotateBy(-1.0 * radiansPerSegment);
                }
                else
                {
                    radiusVecUnit = radiusVecUnit.RotateBy(1.0 * radiansPerSegment);
                }
            }
            return points;
        }

        /// <summary>
        /// Gives a 2D point the mesh height at that location. It tests only the triangles listed in
        /// the grid cell found by truncating the point's offset from xMin/yMin divided by
        /// GridCellSize. The first triangle that contains the point is used. Throws if no listed
        /// triangle contains it.
        /// </summary>
        protected Point3d DrapePoint(Point2d point, DtmObject dtmObject)
        {
            var triangles = dtmObject.TriangleGrid[(int)((point.X - dtmObject.xMin) / dtmObject.GridCellSize),
                (int)((point.Y - dtmObject.yMin) / dtmObject.GridCellSize)];
            foreach (var triangleIndex in triangles)
            {
                var triangle = dtmObject.Triangles[triangleIndex];
                if (Helper.PointInTriangle(point, triangle.Point0.ToPoint2d_Em(), triangle.Point1.ToPoint2d_Em(),
                        triangle.Point2.ToPoint2d_Em()))
                {
                    return ProjectPointToTriangle(triangle, point.ToPoint3d_Em());
                }
            }
            throw new Exception("Cant drape point!");
        }

        /// <summary>
        /// Solves the triangle's plane equation a(x-x0)+b(y-y0)+c(z-z0)=0 for z at the point's X
        /// and Y; the input Z is ignored. The direction of the two edge vectors does not matter,
        /// because a normal with the opposite sign gives the same z. A vertical triangle has c = 0
        /// and gets no finite height.
        /// </summary>
        protected Point3d ProjectPointToTriangle(TriangleDtm triangle, Point3d point)
        {
            var vectorAB = new LineInfo3D(triangle.Point1, triangle.Point0).GetVector3d();
            var vectorAC = new LineInfo3D(triangle.Point2, triangle.Point0).GetVector3d();

            // Compute the cross product to obtain the normal vector of the triangle
            var normalTriangle = vectorAB.CrossProduct(vectorAC);

            // The normal vector components
            var a = normalTriangle.X;
            var b = normalTriangle.Y;
            var c = normalTriangle.Z;
            var originX = triangle.Point0.X;
            var originY = triangle.Point0.Y;
            var originZ = triangle.Point0.Z;
            var x = point.X;
            var y = point.Y;
            // Example: for the triangle (0,0,0), (1,0,0), (0,1,1), the normal is (0,-1,1), so z =
            // y, and the point (0.2, 0.5) gets z = 0.5.
            var z = originZ - (a * (x - originX) + b * (y - originY)) / c;
            return new Point3d(point.X, point.Y, z);
        }

        /// <summary>
        /// Compares l1's plan direction with l2's reversed plan direction. It returns true when the
        /// counterclockwise turn from the first to the second exceeds 180 degrees, meaning the
        /// shorter turn is clockwise. For example, l1 along +X with l2 along -Y gives a 90 degree
        /// turn (false), while l2 along +Y gives 270 degrees (true).
        /// </summary>
        protected bool isAngleOnTop(LineInfo3D l1, LineInfo3D l2)
        {
            double angle1 = l1.GetVector2d().Angle;
            double angle2 = l2.GetVector2d().Negate().Angle;
            double changeInAngle = angle2 - angle1;
            if (changeInAngle < 0)
            {
                changeInAngle += Helper.DegreeToRad(360d);
            }
            // Exactly 180 degrees, with the lines parallel and running the same way, returns
            // false.
            if (changeInAngle > Helper.DegreeToRad(180d))
            {
                return true;
            }

            return false;
        }
    }
}
