/*
 * Fits a pipe leaving a fixed point to whole segment lengths while honoring a minimum slope, a
 * minimum depth below terrain, or both. The depth-aware methods work in a vertical section along
 * the pipe's plan direction, where X is plan distance from the fixed point and Y is height.
 * Terrain there is a straight line through two sampled heights. A pipe of length d is found where
 * that line meets a circle of radius d around the raised fixed point. Three methods let
 * ClosestPointFinder choose among lengths; Calculate takes an explicit list instead.
 */
using CadPlugin.Sewage.Plannings;
using MyLog;
using CadPlugin.KHNeu.Models.PipeCalculators.Old_Refactor;
using Line2dParameters = SharedUtilities.Geometry.Line2dParameters;
using MyUtilities.Geometry;
using SharedUtilities;
using SharedUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.Sewage.Planning.Calculations
{
    public class SegmentedCalculator
    {
        /// <summary>
        /// Keeps the pipe's 3D direction and scales it to MaxLength or, when valid, MinLength,
        /// taking whichever plan length is nearer the original; ties keep MaxLength. E.g. original
        /// plan length 8 and a direction whose plan part is 0.8: MinLength 9 gives 7.2 (off by 0.8)
        /// and MaxLength 10.5 gives 8.4 (off by 0.4), so 10.5 is used.
        /// </summary>
        public static Vector3d CalculatePointWithMinSlope(SegmentedLengthIterator lengths, Vector3d nonSegmentedPipe)
        {
            double toleratedDist = nonSegmentedPipe.GetAs2d().Length;
            Vector3d unitVector = nonSegmentedPipe.GetUnitVector();

            double dist1 = unitVector.Multiply(lengths.MaxLength).GetAs2d().Length;
            double diff1 = Math.Abs(dist1 - toleratedDist);

            double newDist = lengths.MaxLength;

            if (lengths.MinLengthValid)
            {
                double dist2 = unitVector.Multiply(lengths.MinLength).GetAs2d().Length;
                double diff2 = Math.Abs(dist2 - toleratedDist);
                if (diff2 < diff1)
                {
                    newDist = lengths.MinLength;
                }
            }

            Vector3d newPipe = unitVector.Multiply(newDist);

            return newPipe;
        }

        /// <summary>
        /// Finds a segmented end point lying minDelta below the terrain line, at a plan distance
        /// near the original pipe's; no slope is checked. GetFinalPoint throws
        /// NullReferenceException when no length gave a point.
        /// </summary>
        public static Point3d CalculatePointWithMinDelta(SegmentedLengthIterator lengths, Vector3d nonSegmentedPipe, Point3d startPoint, TerrainCalculator terrainCalc, double minDelta, double endShaftRadius = 0)
        {
            double desiredXYLength = nonSegmentedPipe.GetAs2d().Length;
            Point2d startPointXY = startPoint.GetAs2d();
            Vector3d unitVector = nonSegmentedPipe.GetUnitVector();
            // Terrain is sampled one and two plan units along the pipe from the start, so in the
            // section these samples sit at X = 1 and X = 2.
            Point2d referencePointXY = startPointXY.Add(unitVector.GetAs2d().GetUnitVector());
            Point2d referencePointXY2 = referencePointXY.Add(unitVector.GetAs2d().GetUnitVector());

            double referenceHeight = terrainCalc.GetHeight(referencePointXY);
            double referenceHeight2 = terrainCalc.GetHeight(referencePointXY2);

            Vector2d offsetVecotr = startPointXY.GetAsVector();

            Point2d offsetReferenceXY = referencePointXY.Add(offsetVecotr.Negate());
            Point2d offsetReferenceXY2 = referencePointXY2.Add(offsetVecotr.Negate());

            Point2d? newPoint2D = null;
            {
                // With the center raised by minDelta, a terrain-line point at distance d from it,
                // once lowered by minDelta, is a pipe end at distance d from the start lying
                // exactly minDelta below the line.
                Point2d center_z = new Point2d(0, startPoint.Z + minDelta);

                Point2d referencePoint = new Point2d(offsetReferenceXY.GetAsVector().Length, referenceHeight);
                Point2d referencePoint2 = new Point2d(offsetReferenceXY2.GetAsVector().Length, referenceHeight2);
                Line2dParameters lineParams = new Line2dParameters(referencePoint, referencePoint2);
                // MoveY receives the terrain slope times endShaftRadius, the terrain's height
                // change over one shaft radius.
                double k = lineParams.K * endShaftRadius;
                lineParams.MoveY(k);

                ClosestPointFinder<Point2d> finder = new ClosestPointFinder<Point2d>();
                finder.Search((d) =>
                {
                    var point = LineCircleIntersection(center_z, d, lineParams, desiredXYLength);
                    if (point is null)
                        return SearchPointParams<Point2d>.Null;

                    // Section X is the plan distance from the start, so it doubles as the length
                    // the finder compares.
                    return new SearchPointParams<Point2d>(point.Value, point.Value.X);
                }, desiredXYLength, lengths);

                Point2d finalPoint = finder.GetFinalPoint(desiredXYLength).Point;
                newPoint2D = finalPoint.Add(new Vector2d(0, -minDelta));
            }

            // Back to plan coordinates: the plan unit direction is scaled by X, Y becomes the
            // height, and the start's plan position is added.
            Point2d closestPoint = unitVector.GetAs2d().GetUnitVector().Multiply(newPoint2D.Value.X).GetAsPoint();
            Point3d newPoint = closestPoint.GetWithHeight(newPoint2D.Value.Y);
            newPoint = newPoint.Add(offsetVecotr.GetAs3d());

            return newPoint;
        }

        /// <summary>
        /// Candidates run along a direction with slope minSlope and are lowered to the depth line
        /// only when their cover falls short. A lowered candidate is rejected when its slope from
        /// the start is under minSlope, allowing a 0.0001 tolerance. Returns null when the finder
        /// reports neither side as found.
        /// </summary>
        public static Point3d? CalculatePointWithMinSlopeAndDeltaDownstream(SegmentedLengthIterator lengths, Vector3d nonSegmentedPipe, Point3d startPoint, TerrainCalculator terrainCalc, double minSlope, double minDelta, double endShaftRadius = 0)
        {
            Vector2d nonSegmentedPipeXY = nonSegmentedPipe.GetAs2d();
            // Keeps the plan vector and sets the height to plan length times minSlope with the
            // original's sign; e.g. plan length 20, minSlope 0.01 and a falling pipe give Z =
            // -0.2.
            double storisComputedHeight = Math.Sign(nonSegmentedPipe.Z) * nonSegmentedPipeXY.Length * minSlope;
            Vector3d desiredPipe = new Vector3d(nonSegmentedPipeXY.X, nonSegmentedPipeXY.Y, storisComputedHeight);

            double referenceLengthXY = desiredPipe.GetAs2d().Length;
            Vector2d referenceDirectionXY = desiredPipe.GetAs2d().GetUnitVector();
            Vector3d referenceDirection = desiredPipe.GetUnitVector();
            // These samples lie one and two units along the sloped 3D direction, so their section
            // X is slightly under 1 and 2.
            Point3d referencePoint = startPoint.Add(referenceDirection);
            Point3d referencePoint2 = startPoint.Add(referenceDirection.Multiply(2));
            double referenceHeight = terrainCalc.GetHeight(referencePoint.GetAs2d());
            double referenceHeight2 = terrainCalc.GetHeight(referencePoint2.GetAs2d());

            referencePoint = referencePoint.GetAs2d().GetWithHeight(referenceHeight);
            referencePoint2 = referencePoint2.GetAs2d().GetWithHeight(referenceHeight2);

            Vector3d offsetVector = startPoint.GetAs2d().GetAsVector().GetAs3d();

            Point3d center = new Point3d(0, 0, startPoint.Z);

            Point2d offsetReference = referencePoint.GetAs2d().Add(offsetVector.GetAs2d().Negate());
            Point2d offsetReference2 = referencePoint2.GetAs2d().Add(offsetVector.GetAs2d().Negate());

            var center_z = new Point2d(0, center.Z + minDelta);

            Point2d referenceXYPoint = new Point2d(offsetReference.GetAsVector().Length, referenceHeight);
            Point2d referenceXYPoint2 = new Point2d(offsetReference2.GetAsVector().Length, referenceHeight2);

            Line2dParameters lineParams = new Line2dParameters(referenceXYPoint, referenceXYPoint2);
            double k = lineParams.K * endShaftRadius;
            lineParams.MoveY(k);

            Func<double, SearchPointParams<Point3d>> calc = (d) =>
            {
                var moveDown = d;
                var vec = referenceDirection.Multiply(moveDown);
                var pipeOut = startPoint.Add(vec);
                var terrainH = terrainCalc.GetHeight(pipeOut.GetAs2d());
                var delta = terrainH - pipeOut.Z;

                Point3d? newPoint = null;

                // Too little cover: the end is moved onto the depth line at the same pipe length d
                // through the circle intersection.
                if (delta < minDelta)
                {
                    var xyHeight = LineCircleIntersection(center_z, moveDown, lineParams, referenceLengthXY);
                    if (xyHeight is null)
                        return SearchPointParams<Point3d>.Null;

                    var newPoint2D = xyHeight.Value.Add(new Vector2d(0, -minDelta));
                    // Positive when the end is below the start; e.g. start Z 100 and end Y 99.8 at
                    // X 20 give 0.01, which passes minSlope 0.01.
                    var newXYSlope = -(newPoint2D.Y - startPoint.Z) / newPoint2D.X;
                    if (newXYSlope + 0.0001 < minSlope)
                    {
                        return SearchPointParams<Point3d>.Null;
                    }

                    var closestPoint = referenceDirectionXY.Multiply(newPoint2D.X).GetAsPoint();
                    var posiblePoint = closestPoint.GetWithHeight(newPoint2D.Y);
                    posiblePoint = posiblePoint.Add(offsetVector);

                    newPoint = posiblePoint;
                }
                else
                {
                    newPoint = pipeOut;
                }

                // Candidates are compared by plan distance from the start.
                return new SearchPointParams<Point3d>(newPoint.Value, startPoint.GetVectorTo(newPoint.Value).GetAs2d().Length);
            };

            var finder = new ClosestPointFinder<Point3d>();
            finder.Search(calc, referenceLengthXY, lengths);

            if (!finder.LeftPointFound && !finder.RightPointFound)
                return null;

            var newPoint = finder.GetFinalPoint(referenceLengthXY).Point;

            return newPoint;
        }

        /// <summary>
        /// Runs the search from the other end. endPoint keeps its plan position, and upstream start
        /// candidates run along the sloped direction from it, startPointDelta below terrain. On
        /// success endPoint receives the chosen end point, whose height may change, and the start
        /// is returned; with no result endPoint is untouched and null is returned.
        /// </summary>
        public static Point3d? CalculatePointWithMinSlopeAndDeltaUpstream(SegmentedLengthIterator lengths, Vector3d nonSegmentedPipe, ref Point3d endPoint, double endPointTerrain, TerrainCalculator terrainCalc, double minSlope, double minDelta, double startPointDelta, double endShaftRadius = 0)
        {
            Vector2d nonSegmentedPipeXY = nonSegmentedPipe.GetAs2d();
            double storisComputedHeight = Math.Sign(nonSegmentedPipe.Z) * nonSegmentedPipeXY.Length * minSlope;
            Vector3d desiredPipe = new Vector3d(nonSegmentedPipeXY.X, nonSegmentedPipeXY.Y, storisComputedHeight);

            double referenceLengthXY = desiredPipe.GetAs2d().Length;
            Vector2d referenceDirectionXY = desiredPipe.GetAs2d().GetUnitVector();
            Vector3d referenceDirection = desiredPipe.GetUnitVector(); // The direction we want to move as we test the nonSegmented pipe
            Point3d referencePoint = endPoint.Add(referenceDirection);
            Point3d referencePoint2 = endPoint.Add(referenceDirection.Multiply(2));
            double referenceHeight = terrainCalc.GetHeight(referencePoint.GetAs2d());
            double referenceHeight2 = terrainCalc.GetHeight(referencePoint2.GetAs2d());

            referencePoint = referencePoint.GetAs2d().GetWithHeight(referenceHeight);
            referencePoint2 = referencePoint2.GetAs2d().GetWithHeight(referenceHeight2);

            Vector3d offsetVector = endPoint.GetAs2d().GetAsVector().GetAs3d(); // This is always added, because the XYLength from the center is important

            Point3d center = new Point3d(0, 0, endPoint.Z);

            Point2d offsetReference = referencePoint.GetAs2d().Add(offsetVector.GetAs2d().Negate());
            Point2d offsetReference2 = referencePoint2.GetAs2d().Add(offsetVector.GetAs2d().Negate());

            var center_z = new Point2d(0, center.Z + minDelta);

            Point2d referenceXYPoint = new Point2d(offsetReference.GetAsVector().Length, referenceHeight);
            Point2d referenceXYPoint2 = new Point2d(offsetReference2.GetAsVector().Length, referenceHeight2);

            Line2dParameters lineParams = new Line2dParameters(referenceXYPoint, referenceXYPoint2);
            double k = lineParams.K * endShaftRadius;
            lineParams.MoveY(k);

            // Copy of endPoint for the lambda, since a lambda cannot capture a ref parameter.
            Point3d newEndPoint = endPoint;
            Func<double, SearchPointParams<Point3d>> calc = (d) =>
            {
                var moveDown = d;
                var vec = referenceDirection.Multiply(moveDown); // Vector of how we move in a nonSegmented pipe
                Point3d referenceStartPoint = new Point3d(newEndPoint.X, newEndPoint.Y, newEndPoint.Z);
                var potentialStartPoint = referenceStartPoint.Add(vec);
                var potentialTerrain = terrainCalc.GetHeight(potentialStartPoint.GetAs2d());
                // Puts the candidate start startPointDelta below its terrain; the same vertical
                // shift applied to the end copy keeps the pipe's slope.
                var startPointCoordsMove = new Vector3d(0, 0, -potentialStartPoint.Z + (potentialTerrain - startPointDelta));
                potentialStartPoint = potentialStartPoint.Add(startPointCoordsMove);
                referenceStartPoint = referenceStartPoint.Add(startPointCoordsMove);

                var endPointH = potentialTerrain - startPointDelta - potentialStartPoint.Z;
                var endPointMove = new Vector3d(0, 0, endPointH);
                potentialStartPoint = potentialStartPoint.Add(endPointMove);
                var potentialEndPoint = referenceStartPoint.Add(endPointMove);

                // Cover at the end point after that shift.
                var delta = endPointTerrain - potentialEndPoint.Z;

                Point3d? newPoint = null;

                // Too little cover: the end is pinned minDelta below its terrain. The circle
                // center is raised by startPointDelta, so the intersection lowered by that amount
                // is a start at distance d from the pinned end, startPointDelta below the terrain
                // line.
                if (delta < minDelta)
                {
                    var expectedEndPointTerrain = endPointTerrain;
                    center_z = new Point2d(0, expectedEndPointTerrain - minDelta + startPointDelta);

                    var xyHeight = LineCircleIntersection(center_z, moveDown, lineParams, referenceLengthXY);
                    if (xyHeight is null)
                        return SearchPointParams<Point3d>.Null;

                    potentialEndPoint = new Point3d(potentialEndPoint.X, potentialEndPoint.Y, expectedEndPointTerrain - minDelta);
                    var newPoint2D = xyHeight.Value.Add(new Vector2d(0, -startPointDelta));
                    // Rise per plan distance from the pinned end to the start; e.g. end at 98 and
                    // start at 98.3 over X 20 give 0.015.
                    var pointDelta = (newPoint2D.Y - potentialEndPoint.Z) / newPoint2D.X;
                    if (pointDelta + 0.0001 < minSlope)
                    {
                        return SearchPointParams<Point3d>.Null;
                    }

                    var closestPoint = referenceDirectionXY.Multiply(newPoint2D.X).GetAsPoint();
                    var posiblePoint = closestPoint.GetWithHeight(newPoint2D.Y);
                    posiblePoint = posiblePoint.Add(offsetVector);
                    newPoint = posiblePoint;
                }
                else
                {
                    newPoint = potentialStartPoint;
                }

                // ExtraPoint carries the moved end point out of the lambda; Length2D is the plan
                // distance from the start to the end copy, which has endPoint's plan position.
                return new SearchPointParams<Point3d>(newPoint.Value, potentialEndPoint.GetVectorTo(newPoint.Value).GetAs2d().Length) { ExtraPoint = potentialEndPoint, Length2D = newPoint.Value.GetVectorTo(referenceStartPoint).GetAs2d().Length };
            };

            var finder = new ClosestPointFinder<Point3d>();
            finder.Search(calc, referenceLengthXY, lengths);

            if (!finder.LeftPointFound && !finder.RightPointFound)
                return null;

            var newPointParams = finder.GetFinalPoint(referenceLengthXY);
            // The asserts check that the chosen end point differs from endPoint only in height,
            // within 0.0001.
            System.Diagnostics.Debug.Assert(DoubleHelper.AreEqual(endPoint.X, newPointParams.ExtraPoint.X, 0.0001), "upstream endPoint.X is changed!");
            System.Diagnostics.Debug.Assert(DoubleHelper.AreEqual(endPoint.Y, newPointParams.ExtraPoint.Y, 0.0001), "upstream endPoint.Y is changed!");
            endPoint = newPointParams.ExtraPoint;

            return newPointParams.Point;
        }

        // Calculate segmented point in 2d coordinate system, where X (horizontal) is the distance
        // from starting point, and Y (vertical) is height.
        public static Point3d? Calculate(Point3d pipeStartPoint, Vector3d nonSegmentedPipe, List<double> segmentedLengths, TerrainCalculator terrainCalc, double delta, double? minSlope = null)
        {
            bool logIssues = true;
            // a is the original pipe end in plan and b lies one plan unit further, so the terrain
            // line is sampled at section X = plan length and plan length + 1.
            Point2d a = pipeStartPoint.GetAs2d().Add(nonSegmentedPipe.GetAs2d());
            Point2d b = pipeStartPoint.GetAs2d().Add(nonSegmentedPipe.GetAs2d().Add(nonSegmentedPipe.GetAs2d().GetUnitVector())); // b is to get the difference from a
            var abDiff = a.GetVectorTo(b);
            if (!(nonSegmentedPipe.GetAs2d().GetAngleDeg(abDiff).AreEqual(0)))
                throw new InvalidOperationException($"Terrain points XY angle is different!");
            var pipeLength2D = nonSegmentedPipe.GetAs2d().Length;

            double pointH = terrainCalc.GetHeight(a);
            double pointH2 = terrainCalc.GetHeight(b);

            Point2d center = new Point2d(0, pipeStartPoint.Z + delta);
            Point2d pointReference = new Point2d(a.Add(pipeStartPoint.GetAs2d().GetAsVector().Negate()).GetAsVector().Length, pointH);
            Point2d pointReference2 = new Point2d(b.Add(pipeStartPoint.GetAs2d().GetAsVector().Negate()).GetAsVector().Length, pointH2);
            var closestPoints = new List<Point2d>();
            Line2dParameters lineParams = new Line2dParameters(pointReference, pointReference2);
            foreach (var length in segmentedLengths)
            {
                var intersection = LineCircleIntersection(center, length, lineParams, pipeLength2D);
                if (intersection is null)
                    continue;
                if (minSlope.HasValue)
                {
                    // Check if slope is bigger than minimal slope
                    var slope = (center.Y - intersection.Value.Y) / (intersection.Value.X - center.X);
                    if (slope < minSlope.Value)
                    {
                        // Discard point
                        continue;
                    }
                }
                closestPoints.Add(intersection.Value);
            }

            // With no candidates the assert fires in debug builds, the error is logged and null is
            // returned.
            System.Diagnostics.Debug.Assert(closestPoints.Count != 0, "No segmented pipe with delta point on the terrain line found!");
            if (closestPoints.Count == 0)
            {
                MyTraceSource.Error("Segmented pipe with delta does not have intersection point with ground!");
                return null;
            }

            Point2d closestPoint = closestPoints[0];
            double toleratedDist = Math.Abs(closestPoint.X - center.X);
            bool onLeftSide = false;
            bool onRightSide = false;
            // Keeps the candidate whose plan distance is nearest pipeLength2D, the earliest
            // winning ties; the side flags only feed the debug message.
            foreach (var point in closestPoints)
            {
                double dist = Math.Abs(point.X - center.X);
                var distDiff = dist - pipeLength2D;
                var toleratedDistDiff = toleratedDist - pipeLength2D;
                if (distDiff < 0) onLeftSide |= logIssues;
                if (distDiff > 0) onRightSide |= logIssues;
                if (Math.Abs(distDiff) < Math.Abs(toleratedDistDiff))
                {
                    toleratedDist = dist;
                    closestPoint = point;
                }
            }

            if (!(onLeftSide & onRightSide))
            {
                System.Diagnostics.Debug.WriteLine($"Closest point is calculated only from point on the {(onLeftSide ? "left" : "right")} point from desired one.");
            }

            // Back to plan coordinates: the plan unit direction is scaled by X, the chosen
            // intersection's Y becomes the height, and the start's plan position is added at zero
            // height.
            Point3d closestPoint3d = new Point3d(nonSegmentedPipe.GetAs2d().GetUnitVector().Multiply(closestPoint.X).X, nonSegmentedPipe.GetAs2d().GetUnitVector().Multiply(closestPoint.X).Y, closestPoint.Y);


            Point3d newPoint = closestPoint3d.Add(pipeStartPoint.GetAs2d().GetWithHeight(0).GetAsVector());

            return newPoint;
        }

        /// <summary>
        /// Intersects two lines in slope-intercept form. E.g. (0,0)-(1,1) and (0,2)-(2,0) give k1
        /// 1, q1 0, k2 -1, q2 2, so x = (0-2)/(-1-1) = 1 and y = 1. Equal slopes or a vertical line
        /// divide by zero, which in double arithmetic yields infinity or NaN instead of an
        /// exception.
        /// </summary>
        public static Point2d LinesIntersection(Point2d p1_1, Point2d p1_2, Point2d p2_1, Point2d p2_2)
        {
            double k1 = (p1_2.Y - p1_1.Y) / (p1_2.X - p1_1.X);
            double k2 = (p2_2.Y - p2_1.Y) / (p2_2.X - p2_1.X);

            double q1 = p1_1.Y - p1_1.X * k1;
            double q2 = p2_2.Y - p2_2.X * k2;

            double x = (q1 - q2) / (k2 - k1);
            double y = x * k1 + q1;
            
            return new Point2d(x, y);
        }

        // Line in 2D not circle in 3D
        public static Point2d? LineCircleIntersection(Point2d centerCircle, double radius, Line2dParameters lineParams, double referenceXYLength)
        {
            double x0 = centerCircle.X;
            double y0 = centerCircle.Y;
            double r = radius;
            var k = lineParams.K;
            var n = lineParams.N;

            // Substituting y = kx + n into (x - x0)² + (y - y0)² = r² gives a quadratic in x with
            // these coefficients.
            double a = 1 + k * k;
            double b = -2 * (x0 - k * (n - y0));
            double c = (n - y0) * (n - y0) - r * r + x0 * x0;

            var discriminant = b * b - 4 * a * c;
            // A zero discriminant yields the same root twice.
            if (discriminant < 0)
                return null; // Doesn't intersect with circle

            var x1 = (-b + Math.Sqrt(discriminant)) / (2 * a);
            var x2 = (-b - Math.Sqrt(discriminant)) / (2 * a);

            var d1 = x1 - centerCircle.X;
            var d2 = x2 - centerCircle.X;
            double x;
            // Picks the root whose offset from the center X is nearer referenceXYLength, with ties
            // taking x2. E.g. center (0,0), r 5 and line y = 3 give roots 4 and -4, and reference
            // 4 selects (4, 3).
            if (Math.Abs(d1 - referenceXYLength) < Math.Abs(d2 - referenceXYLength))
            {
                x = x1;
            }
            else x = x2;

            var y = k * x + n;

            return new Point2d(x, y);
        }
    }
}
