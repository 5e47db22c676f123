/*
 * Finds where an upstream pipe should end, using segmented lengths and a required cover.
 * PipeConversion bundles a pipe vector with its end points, its unit vector and its section form,
 * optionally with the fall replaced by the minimum slope. TerrainHelper samples terrain half a
 * unit either side of a point along that pipe. Each search builds a vertical section (x = plan
 * distance, y = height) and fits a terrain line through two sampled heights. It then hands
 * ClosestPointFinder a closure that turns each candidate length into an end point, moving the end
 * down via LineCircleIntersection where cover is below minDelta.
 */
using System;
using CadPlugin.KHNeu.Models.TerrainHeights;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using SewageUtilities.Helpers;

namespace CadPlugin.KHNeu.Models.PipeCalculators.Old_Refactor
{
    internal class SegmentedCalculatorUpstream
    {

        /// <summary>
        /// Point1 is Point2 plus the vector, so the stored vector points from Point2 to Point1.
        /// </summary>
        private class PipeConversion
        {
            public Point3d Point2 { get; }
            public Vector3d NonSegmented { get; }
            public Point3d Point1 { get; }

            public Vector3d NonSegmentedUnit { get; }

            public Vector2d PipeXY { get; }
            public Vector2d PipeXYUnit { get; }

            public PipeConversion(Vector3d nonSegmentedPipe, Point3d point2)
            {
                NonSegmented = nonSegmentedPipe;
                NonSegmentedUnit = NonSegmented.GetUnitVector();
                // The section form has plan length as X and rise as Y, so its length equals the 3D
                // pipe length.
                PipeXY = new Vector2d(NonSegmented.GetAs2d().Length, NonSegmented.Z);
                PipeXYUnit = PipeXY.GetUnitVector();
                Point2 = point2;
                Point1 = Point2.Add(nonSegmentedPipe);
            }

            public static PipeConversion CreateWithMinSlope(Vector3d nonSegmented, Point3d point2, double minSlope)
            {
                var nonSegmentedXY = nonSegmented.GetAs2d();
                // The sign of the original rise is kept, but its size comes from
                // PipeHelper.GetHeightForSlope for the plan length and minSlope; a zero rise has
                // Sign 0 and stays flat.
                double heightForSlope = Math.Sign(nonSegmented.Z) * PipeHelper.GetHeightForSlope(nonSegmentedXY.Length, minSlope);
                var nonSegmentedWithRequiredSlope = new Vector3d(nonSegmentedXY.X, nonSegmentedXY.Y, heightForSlope);
                var conversion = new PipeConversion(nonSegmentedWithRequiredSlope, point2);

                return conversion;
            }
        }

        /// <summary>
        /// Returns points half a 3D unit before or after a given point along the pipe's unit
        /// vector, moved onto the terrain height there.
        /// </summary>
        private class TerrainHelper
        {
            private ITerrainHeight calculator { get; }
            private PipeConversion pipe { get; }

            public TerrainHelper(ITerrainHeight calculator, PipeConversion pipe)
            {
                this.calculator = calculator;
                this.pipe = pipe;
            }

            public Point3d GetPointBefore(Point3d p)
            {
                var point = getPoint(p, -1);
                return point;
            }

            public Point3d GetPointAfter(Point3d p)
            {
                var point = getPoint(p, 1);
                return point;
            }

            private Point3d getPoint(Point3d p, int sign)
            {
                // A sign of −1 steps against the pipe vector and +1 steps along it.
                var point = (p).Add(pipe.NonSegmentedUnit * sign * 0.5);
                var height = calculator.GetHeight(point);
                return point.GetOnZ(height);
            }
        }


        /// <summary>
        /// Uses the same construction as the downstream CalculatePointWithMinDelta, starting from
        /// point1. The result lies minDelta below the fitted terrain line, at a 3D distance from
        /// point1 equal to the chosen length, in the plan direction of nonSegmentedPipe.
        /// </summary>
        public static Point3d CalculatePointWithMinDelta(SegmentedLengthIterator lengths, Vector3d nonSegmentedPipe,
            Point3d point1, ITerrainHeight terrainCalc, double minDelta, double shaft2Radius=0)
        {
            var desiredXYLength = nonSegmentedPipe.GetAs2d().Length;
            var zeroZ = point1.GetAs2d();
            var nonSegmentedVectorUnit = nonSegmentedPipe.GetUnitVector();
            var helper1 = zeroZ.Add(nonSegmentedVectorUnit.GetAs2d().GetUnitVector());
            var helper2 = helper1.Add(nonSegmentedVectorUnit.GetAs2d().GetUnitVector());

            var h1 = terrainCalc.GetHeight(helper1.GetAsPoint3d());
            var h2 = terrainCalc.GetHeight(helper2.GetAsPoint3d());

            var offsetVector = zeroZ.GetAsVector();
            var helper1_2D = helper1.Add(offsetVector.Negate());
            var helper2_2D = helper2.Add(offsetVector.Negate());

            // This is set by the loop below, which runs once for the single centre height point1.Z
            // + minDelta.
            Point2d? clostestPointPass1 = null;

            //pomocne přímka
            foreach (var center_z in new[] { point1.Z + minDelta })
            {
                var p1 = new Point2d(helper1_2D.GetAsVector().Length, h1);
                var p2 = new Point2d(helper2_2D.GetAsVector().Length, h2);

                var lineParams = new Line2dParameters(p1, p2);

                // MoveY is given the height change of the terrain line over a run of shaft2Radius.
                var shiftY = lineParams.K * shaft2Radius;
                lineParams.MoveY(shiftY);

                Func<double, SearchPointParams<Point2d>> closestPointFinder = (d) =>
                {
                    var circleResult = LineCircleIntersection(new Point2d(0, center_z), d, lineParams, desiredXYLength);
                    if (circleResult == null)
                        return SearchPointParams<Point2d>.Null;

                    return new SearchPointParams<Point2d>(circleResult.Value, circleResult.Value.X);
                };

                var finder1 = new ClosestPointFinder<Point2d>();
                finder1.Search(closestPointFinder, desiredXYLength, lengths);
                clostestPointPass1 = finder1.GetFinalPoint(desiredXYLength).Point;

                // Lowering by minDelta undoes the raised circle centre, so the point is minDelta
                // under the terrain line.
                clostestPointPass1 = clostestPointPass1.Value.Add(new Vector2d(0, -minDelta));
            }

            // Section x goes along the pipe's plan unit and y becomes the height, then point1's
            // plan offset is added.
            var final = nonSegmentedPipe.GetAs2d().GetUnitVector().Multiply(clostestPointPass1.Value.X);

            var finalPoint = final.GetAsPoint();
            var resultPointZeroZ = finalPoint.GetWithHeight(clostestPointPass1.Value.Y);
            resultPointZeroZ = resultPointZeroZ.Add(offsetVector.GetAs3d());
            return resultPointZeroZ;
        }

        /// <summary>
        /// Builds a minimum-slope copy of the pipe from point2 and searches from its far end,
        /// Point1, back toward point2. Each candidate lies at 3D distance d from Point1 on that
        /// line. Where cover is short of minDelta, the candidate is moved to minDelta below a
        /// terrain line fitted around point2, and it is dropped if the section slope from the
        /// raised centre is under minSlope. Returns null when no candidate is found on either side.
        /// </summary>
        public static Point3d? CalculatePointWithMinSlopeAndDelta(SegmentedLengthIterator lengths,
            Vector3d nonSegmentedPipe,
            Point3d point2, double point1Terrain, ITerrainHeight terrainCalc, double minSlope, double minDelta,
            double point1Delta, double shaft2Radius = 0)
        {

            var pipe = PipeConversion.CreateWithMinSlope(nonSegmentedPipe, point2, minSlope);
            var helper = new TerrainHelper(terrainCalc, pipe);
            var referenceLengthXY = pipe.PipeXY.Length;


            var point2_helper1 = helper.GetPointBefore(point2);
            var point2_helper2 = helper.GetPointAfter(point2);

            // Z is zeroed, so subtracting this vector shifts only X and Y, which puts the section
            // origin at Point1 in plan.
            var point1onZ = pipe.Point1.GetOnZ(0).GetAsVector();
            var helper_point1 = pipe.Point1.Add(point1onZ.Negate());
            var helper1 = point2_helper1.Add(point1onZ.Negate());
            var helper2 = point2_helper2.Add(point1onZ.Negate());

            // Section x is the plan distance from Point1; both helpers lie about one pipe length
            // away, so this line describes the terrain near point2.
            var h1 = new Point2d(helper1.GetAs2d().GetAsVector().Length, helper1.Z);
            var h2 = new Point2d(helper2.GetAs2d().GetAsVector().Length, helper2.Z);

            var lineParams = new Line2dParameters(h1, h2);
            var shiftY = lineParams.K * shaft2Radius;
            lineParams.MoveY(shiftY);
            var point2End = point2;

            Func<double, SearchPointParams<Point3d>> closestPointFinder = (d) =>
            {
                // The candidate steps d back from Point1 against the pipe direction, so it moves
                // toward point2 as d grows.
                var point = pipe.NonSegmentedUnit * -d;
                var vector = pipe.Point1 + point;
                var terrainHeight = terrainCalc.GetHeight(vector);
                var heightDiff = terrainHeight - vector.Z;

                if (heightDiff < minDelta)
                {
                    var center_z = new Point2d(0, pipe.Point1.Z + minDelta);

                    var circleResult = LineCircleIntersection(center_z, d, lineParams, referenceLengthXY);
                    if (circleResult == null)
                        return SearchPointParams<Point3d>.Null;

                    var resul2 = center_z.GetVectorTo(circleResult.Value);

                    // The slope is taken from the section vector between the circle centre and the
                    // intersection, laid out as (dx, 0, dy).
                    var slope = Calculations.GetSlope(new Vector3d(resul2.X, 0, resul2.Y));
                    if (slope < minSlope) return SearchPointParams<Point3d>.Null;

                    // The plan unit is negated because section x is measured from Point1 back
                    // toward point2.
                    var final = pipe.NonSegmented.GetAs2d().GetUnitVector().Negate().Multiply(circleResult.Value.X);

                    // Section point (X, height minus minDelta) moved back to world plan coordinates
                    // from Point1 against the pipe direction.
                    vector = final.GetAs3d(circleResult.Value.Y - minDelta).GetAsPoint().Add(point1onZ);
                }

                // The comparison value is the 3D distance from Point1 to either the moved point or
                // the untouched minimum-slope candidate.
                return new SearchPointParams<Point3d>(vector, pipe.Point1.GetDistanceTo(vector));
            };

            var finder = new ClosestPointFinder<Point3d>();
            finder.Search(closestPointFinder, referenceLengthXY, lengths);

            if (!finder.LeftPointFound && !finder.RightPointFound) return null;
            var finalResult = finder.GetFinalPoint(referenceLengthXY);
            point2 = finalResult.ExtraPoint;
            return finalResult.Point;
        }

        /// <summary>
        /// Searches from endPoint along the minimum-slope direction and places each candidate
        /// startPointDelta below the terrain beneath it. When endPoint, shifted by the same amount,
        /// would have less than minDelta cover under endPointTerrain, the end is pinned at
        /// endPointTerrain − minDelta. The candidate then comes from a circle of radius d about a
        /// point startPointDelta above that level, lowered by startPointDelta, and any candidate
        /// flatter than minSlope is dropped. On success endPoint is replaced through ref by the end
        /// height paired with the chosen candidate.
        /// </summary>
        public static Point3d? CalculatePointWithMinSlopeAndDeltaUpstream(SegmentedLengthIterator lengths,
            Vector3d nonSegmentedPipe,
            ref Point3d endPoint, double endPointTerrain, ITerrainHeight terrainCalc, double minSlope,
            double minDelta, double startPointDelta, double endShaftRadius = 0)
        {
            //vykondičit vektor s min spádem
            var vector2d = nonSegmentedPipe.GetAs2d();
            // For example, plan length 20, minSlope 0.01 and a rising pipe give z = 0.2.
            var z = Math.Sign(nonSegmentedPipe.Z) * vector2d.Length * minSlope;
            var slopeVector = new Vector3d(vector2d.X, vector2d.Y, z);


            //Vektor k bodu bez L2 jako 2d, Jednotkový vektor k bodu bez L2
            var referenceLengthXY = slopeVector.GetAs2d().Length;
            var directionXY = slopeVector.GetAs2d().GetUnitVector();
            var direction = slopeVector.GetUnitVector();

            //Ozačené body na vektoru jednotkovém, pro urcení y pro porovnáni pomoci line2d
            var p1 = endPoint.Add(direction);
            var p2 = endPoint.Add(direction.Multiply(2));
            var h1 = terrainCalc.GetHeight(p1);
            var h2 = terrainCalc.GetHeight(p2);
            p1 = p1.GetAs2d().GetWithHeight(h1);
            p2 = p2.GetAs2d().GetWithHeight(h2);


            //Offset pro upstream node a chceme jet na líbyoou účku ve 2D
            var offsetVector = endPoint.GetAs2d().GetAsVector().GetAs3d();
            var testPoint = new Point3d(0, 0, endPoint.Z);
            var p1_2D = p1.GetAs2d().Add(offsetVector.GetAs2d().Negate());
            var p2_2D = p2.GetAs2d().Add(offsetVector.GetAs2d().Negate());


            //Iterační výšková konstanta počáteční bod 
            var center_z = new Point2d(0, testPoint.Z + minDelta);

            //pomocne přímka
            var p1_line = new Point2d(p1_2D.GetAsVector().Length, h1);
            var p2_line = new Point2d(p2_2D.GetAsVector().Length, h2);
            var lineParams = new Line2dParameters(p1_line, p2_line);
            var shiftY = lineParams.K * endShaftRadius;
            lineParams.MoveY(shiftY);

            // A lambda cannot capture a ref parameter, so the closure reads this copy.
            var endPoint1 = endPoint;
            Func<double, SearchPointParams<Point3d>> closestPointFinder = d =>
            {
                var distance = d;
                var point = direction * distance;
                var endPoint_p = new Point3d(endPoint1.X, endPoint1.Y, endPoint1.Z);
                var circlePoint = endPoint_p + point;

                // The two shifts below together put circlePoint startPointDelta under this terrain
                // height. They move endPoint_p by the same vertical amount, so the two keep the
                // minimum slope between them.
                var endPointTerrain2 = terrainCalc.GetHeight(circlePoint);
                var addVector = new Vector3d(0, 0, -circlePoint.Z + (endPointTerrain2 - startPointDelta));
                circlePoint = circlePoint + addVector;
                endPoint_p = endPoint_p + addVector;

                var HelperY = endPointTerrain2 - startPointDelta - circlePoint.Z;
                var offsetHelper = new Vector3d(0, 0, HelperY);
                circlePoint = circlePoint + offsetHelper;
                var endPointY = endPoint_p + offsetHelper;


                // This is the cover at the shifted end, measured against the endPointTerrain the
                // caller supplied.
                var heightDiff2 = endPointTerrain - endPointY.Z;
                Point3d? result=null;

                if (heightDiff2 < minDelta)
                {
                    var endPointTerrain3 = endPointTerrain;
                    // The centre sits startPointDelta above endPointTerrain − minDelta. Lowering
                    // the intersection by the same amount therefore gives a point at distance d
                    // from the pinned end, and startPointDelta below the terrain line.
                    center_z = new Point2d(0, endPointTerrain3 - minDelta + startPointDelta);

                    var circleResult =
                        LineCircleIntersection(center_z, distance, lineParams, referenceLengthXY);
                    if (circleResult == null) return SearchPointParams<Point3d>.Null;


                    endPointY = new Point3d(endPointY.X, endPointY.Y, endPointTerrain3 - minDelta);
                    var tryMatchedPoint = (Point2d)circleResult + new Vector2d(0, -startPointDelta);

                    // For example, end Z 50 and point (25, 50.2) give 0.008 + 0.0001, which fails
                    // a 0.01 minimum.
                    if (((tryMatchedPoint.Y - endPointY.Z) / tryMatchedPoint.X + 0.0001) < minSlope)
                    {
                        //pokud i minimalni spad neprotne matchnuty bod, konec hledani pro tuto snehlici
                        return SearchPointParams<Point3d>.Null;
                    }

                    // The result is mapped back like the downstream results: section x along
                    // directionXY, y as the height, plus the end point's plan offset.
                    var res = directionXY.Multiply(tryMatchedPoint.X);
                    var resPoint = res.GetAsPoint();
                    var final_resPoint = resPoint.GetWithHeight(tryMatchedPoint.Y);
                    final_resPoint += offsetVector;

                    result = final_resPoint;
                }

                else result = circlePoint; 

                var finalResult = result;

                if (finalResult == null) return SearchPointParams<Point3d>.Null;
                // ExtraPoint carries the end height paired with this candidate out, so the
                // caller's endPoint can be updated. Length2D is the plan distance back to the
                // unshifted endPoint.
                return new SearchPointParams<Point3d>(finalResult.Value,
                    endPointY.GetVectorTo(finalResult.Value).GetAs2d().Length)
                {
                    ExtraPoint = endPointY, 
                    Length2D = finalResult.Value.GetVectorTo(endPoint1).GetAs2d().Length
                };
            };

            var finder = new ClosestPointFinder<Point3d>();
            finder.Search(closestPointFinder, referenceLengthXY, lengths);

            if (!finder.LeftPointFound && !finder.RightPointFound) return null;
            var finalResult = finder.GetFinalPoint(referenceLengthXY);
            // Writes the end height that went with the winning candidate back to the caller.
            endPoint = finalResult.ExtraPoint;
            return finalResult.Point;
        }

        /// <summary>
        /// Uses the same slope-intercept intersection as the downstream copy; vertical or parallel
        /// lines give infinity or NaN.
        /// </summary>
        public static Point2d LinesIntersection(Point2d p1_1, Point2d p1_2, Point2d p2_1, Point2d p2_2)
        {
            double k1, k2, q1, q2, x, y;
            k1 = ((p1_2.Y - p1_1.Y) / (p1_2.X - p1_1.X));
            k2 = ((p2_2.Y - p2_1.Y) / (p2_2.X - p2_1.X));
            q1 = p1_1.Y - p1_1.X * k1;
            q2 = p2_2.Y - p2_2.X * k2;
            x = (q1 - q2) / (k2 - k1);
            y = x * k1 + q1;

            return new Point2d(x, y);
        }

        /// <summary>
        /// Uses the same quadratic as the downstream copy: it keeps the root whose offset from the
        /// centre is nearest referenceXYLength, or returns null when the discriminant is negative.
        /// </summary>
        public static Point2d? LineCircleIntersection(Point2d centerCircle, double radius, Line2dParameters lineParams, double referenceXYLength)
        {
            //přímka y = lineParams.K * x + lineParams.N

            var Cx = centerCircle.X;
            var Cy = centerCircle.Y;
            var R = radius;
            var K = lineParams.K;
            var N = lineParams.N;

            var a = 1 + K * K;
            var b = -2 * (Cx - K * (N - Cy));
            var c = (N - Cy) * (N - Cy) - R * R + Cx * Cx;
            var discriminant = b * b - 4 * a * c;
            //Ziskat dva vysledky, min spad vyhovuje jeden ci druhy
            //roohledat dva vysledky, jeden je zaporny
            if (discriminant < 0) return null;
            var x1 = (-b + Math.Sqrt(discriminant)) / (2 * a);
            var x2 = (-b - Math.Sqrt(discriminant)) / (2 * a);

            //kontrola pro lepsi vypocet printruseiku s referenční osou 
            var diff1 = x1 - centerCircle.X;
            var diff2 = x2 - centerCircle.X;

            double oneX;
            if (Math.Abs(diff1 - referenceXYLength) < Math.Abs(diff2 - referenceXYLength))
            {
                oneX = x1;
            }
            else
            {
                oneX = x2;
            }

            var y = K * oneX + N;
            return new Point2d(oneX, y);
        }
    }
}
