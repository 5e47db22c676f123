/*
 * Finds where a downstream pipe should end so that its 3D length equals an available segmented
 * length and its end lies a required cover below the terrain. Both search methods work in a
 * vertical section through the start point, where x is plan distance along the pipe and y is
 * height. In that section the terrain ahead is a straight line fitted through two sampled heights.
 * A closure turns each candidate length into a circle about the start. LineCircleIntersection
 * finds where that circle meets the terrain line, and ClosestPointFinder chooses among the
 * candidates around the unsegmented plan length before the result is mapped back to plan
 * coordinates.
 */
using System;
using CadPlugin.KHNeu.Models.TerrainHeights;
using MyUtilities.Geometry;

namespace CadPlugin.KHNeu.Models.PipeCalculators.Old_Refactor
{
    internal class SegmentedCalculatorDownstream
    {
        /// <summary>
        /// Ignores the pipe's own slope: the result lies minDelta below the fitted terrain line, at
        /// a 3D distance from startPoint equal to the chosen length. The circle centre is raised by
        /// minDelta and the found point is lowered by minDelta, which keeps that distance exact.
        /// For example, start Z 100, minDelta 2, flat terrain at 99 and length 10 give centre (0,
        /// 102) and x = √(10² − 3²) ≈ 9.54 at y 99. The result is (9.54, 97), which is 10 from (0,
        /// 100).
        /// </summary>
        public static Point3d CalculatePointWithMinDelta(SegmentedLengthIterator lengths, Vector3d nonSegmentedPipe,
            Point3d startPoint, ITerrainHeight terrainCalc, double minDelta, double endShaftRadius = 0)
        {
            var desiredXYLength = nonSegmentedPipe.GetAs2d().Length;
            var startXY = startPoint.GetAs2d();
            // The 3D unit vector is flattened and normalised again so the helpers sit exactly one
            // and two plan units from the start.
            var directionXY = nonSegmentedPipe.GetUnitVector().GetAs2d().GetUnitVector();
            var helper1 = startXY.Add(directionXY);
            var helper2 = helper1.Add(directionXY);

            var h1 = terrainCalc.GetHeight(helper1.GetAsPoint3d());
            var h2 = terrainCalc.GetHeight(helper2.GetAsPoint3d());

            //posun do počátku 2D
            var offsetVector = startXY.GetAsVector();
            // With the origin moved to startXY, each helper's vector length is its plan distance
            // from the start, which is its section x.
            var helper1Local = helper1.Add(offsetVector.Negate());
            var helper2Local = helper2.Add(offsetVector.Negate());

            var circleCenter = new Point2d(0, startPoint.Z + minDelta);

            //pomocne přímka
            var lineStart = new Point2d(helper1Local.GetAsVector().Length, h1);
            var lineEnd = new Point2d(helper2Local.GetAsVector().Length, h2);
            var lineParams = new Line2dParameters(lineStart, lineEnd);
            // MoveY receives the height the terrain line changes over a run of endShaftRadius; for
            // example, K 0.02 and radius 0.5 give 0.01.
            var shiftY = lineParams.K * endShaftRadius;
            lineParams.MoveY(shiftY);

            Func<double, SearchPointParams<Point2d>> closestPointFinder = d =>
            {
                // The candidate length is used as the circle radius, and the returned X is the
                // plan distance the finder compares with desiredXYLength.
                var intersection = LineCircleIntersection(circleCenter, d, lineParams, desiredXYLength);
                if (intersection == null)
                    return SearchPointParams<Point2d>.Null;

                return new SearchPointParams<Point2d>(intersection.Value, intersection.Value.X);
            };

            var finder = new ClosestPointFinder<Point2d>();
            finder.Search(closestPointFinder, desiredXYLength, lengths);
            var closestPoint = finder.GetFinalPoint(desiredXYLength).Point;
            // This undoes the minDelta raise of the circle centre, so the point sits minDelta
            // below the terrain line.
            closestPoint = closestPoint.Add(new Vector2d(0, -minDelta));

            // Section x is laid along directionXY and y becomes the absolute height, so only the
            // start's plan offset is added back.
            var resultXY = directionXY.Multiply(closestPoint.X).GetAsPoint();
            var resultPoint = resultXY.GetWithHeight(closestPoint.Y);
            resultPoint = resultPoint.Add(offsetVector.GetAs3d());
            return resultPoint;
        }

        /// <summary>
        /// First tries the end on the straight minimum-slope line from startPoint. Only where that
        /// end has less than minDelta cover is it moved to minDelta below the terrain line at the
        /// same 3D distance. A moved end that would be flatter than minSlope is dropped, and null
        /// is returned when the finder reports no candidate on either side.
        /// </summary>
        public static Point3d? CalculatePointWithMinSlopeAndDeltaDownstream(SegmentedLengthIterator lengths, Vector3d nonSegmentedPipe, Point3d startPoint, ITerrainHeight terrainCalc, double minSlope, double minDelta, double endShaftRadius = 0)
        {
            //vykondičit vektor s min spádem
            var vector2d = nonSegmentedPipe.GetAs2d();
            // The up or down sense is kept, but the fall becomes exactly minSlope per plan unit;
            // for example, plan length 40, minSlope 0.005 and a falling pipe give z = −0.2. A flat
            // input has Sign 0 and stays flat.
            var z = Math.Sign(nonSegmentedPipe.Z) * vector2d.Length * minSlope;
            var slopeVector = new Vector3d(vector2d.X, vector2d.Y, z);

            //Vektor k bodu bez L2 jako 2d, Jednotkový vektor k bodu bez L2
            var referenceLengthXY = slopeVector.GetAs2d().Length;
            var directionXY = slopeVector.GetAs2d().GetUnitVector();
            var direction = slopeVector.GetUnitVector();

            //Ozačené body na vektoru jednotkovém, pro urcení y pro porovnáni pomoci line2d
            var p1 = startPoint.Add(direction);
            var p2 = startPoint.Add(direction.Multiply(2));
            var h1 = terrainCalc.GetHeight(p1);
            var h2 = terrainCalc.GetHeight(p2);
            p1 = p1.GetAs2d().GetWithHeight(h1);
            p2 = p2.GetAs2d().GetWithHeight(h2);

            //Offset pro upstream node a chceme jet na líbyoou účku ve 2D
            var offsetVector = startPoint.GetAs2d().GetAsVector().GetAs3d();
            var testPoint = new Point3d(0, 0, startPoint.Z);
            var p1_2D = p1.GetAs2d().Add(offsetVector.GetAs2d().Negate());
            var p2_2D = p2.GetAs2d().Add(offsetVector.GetAs2d().Negate());

            //Iterační výšková konstanta počáteční bod 
            const double center_x = 0;
            var center_z = testPoint.Z + minDelta;

            //pomocne přímka
            var p1_line = new Point2d(p1_2D.GetAsVector().Length, h1);
            var p2_line = new Point2d(p2_2D.GetAsVector().Length, h2);
            var lineParams = new Line2dParameters(p1_line, p2_line);
            var shiftY = lineParams.K * endShaftRadius;
            lineParams.MoveY(shiftY);

            Func<double, SearchPointParams<Point3d>> closestPointFinder = d =>
            {
                var distance = d;
                // Because direction is a unit vector, the candidate end lies at 3D distance d from
                // startPoint.
                var point = direction * distance;
                var circlePoint = startPoint + point;

                // soutad v ose Z je kladný ke stribru nahoru 
                var heightDiff = terrainCalc.GetHeight(circlePoint) - circlePoint.Z;

                Point3d? result;
                result = null;

                //podminka zda je bod pod minimalni skutecnou deltou
                if (heightDiff < minDelta)
                {
                    //vrátí průsečík kruživnice a přímky, kde pokud by stací i minSlope vyhoví jako o 
                    var intSCejch = LineCircleIntersection(new Point2d(center_x, center_z), distance, lineParams,
                        referenceLengthXY);

                    if (intSCejch == null) return SearchPointParams<Point3d>.Null;

                    //soutad posunut o minimalni delta do osy x - korespondujici s circlePoint.Z
                    var tryResultPoint = (Point2d)intSCejch - new Vector2d(0, minDelta);

                    //Podminka - pokud by min spád neprotínal matchnuty bod kruhu -  ukonceni hledani pro tuto upstream
                    if ((-(tryResultPoint.Y - startPoint.Z) / tryResultPoint.X + 0.0001) < minSlope)
                    {
                        // The candidate is rejected when (startZ − y)/x plus a 0.0001 tolerance is
                        // below minSlope. For example, start Z 100 and point (30, 99.9) give
                        // 0.0033 + 0.0001, which fails a 0.005 minimum.
                        return SearchPointParams<Point3d>.Null;
                    }

                    //reprojekce v puvodni soustave
                    //posun v 2D z osy kruhoveho grafu na osu x 
                    var res = directionXY.Multiply(tryResultPoint.X);
                    var resPoint = res.GetAsPoint();
                    var final_resPoint = resPoint.GetWithHeight(tryResultPoint.Y);
                    final_resPoint += offsetVector;
                    result = final_resPoint;
                }
                else result = circlePoint;

                var res2 = result;
                if (res2 == null) return SearchPointParams<Point3d>.Null;
                // Both the comparison value and Length2D are the plan distance from startPoint to
                // the chosen end.
                return new SearchPointParams<Point3d>(res2.Value,
                    startPoint.GetVectorTo(res2.Value).GetAs2d().Length)
                {
                    Length2D = startPoint.GetVectorTo(res2.Value).GetAs2d().Length
                };
            };

            var finder = new ClosestPointFinder<Point3d>();
            finder.Search(closestPointFinder, referenceLengthXY, lengths);

            if (!finder.LeftPointFound && !finder.RightPointFound) return null;
            var finalResult = finder.GetFinalPoint(referenceLengthXY);
            var finalPoint = finalResult.Point;
            return finalPoint;
        }

        /// <summary>
        /// Uses slope-intercept form, x = (q1 − q2)/(k2 − k1). A vertical or parallel input gives a
        /// zero divisor, so double arithmetic yields infinity or NaN instead of throwing.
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
        /// Substitutes y = Kx + N into (x − Cx)² + (y − Cy)² = R² to get the quadratic below. Of
        /// the two roots it keeps the one whose offset from the centre is closer to
        /// referenceXYLength. For example, centre (0, 10), R 5 and line y = 8 give c = −21 and
        /// roots ±4.58, and a reference of 4 picks 4.58.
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
            // A tie, including the equal roots of a tangent line, takes x2.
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
