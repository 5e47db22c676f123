/*
 * Solves for the clothoid parameter A of an egg-shaped transition from a larger circle (R1) to a
 * smaller circle (R2) inside it, then draws that clothoid into the active drawing's model space.
 * ClothoidParametar brackets and bisects the signed residual from CalculateEquation. For a trial
 * A, that residual enlarges each circle by its shift ΔR, takes a common tangent of the enlarged
 * circles as the clothoid axis, and measures how far apart the clothoid origins implied by each
 * circle lie along it. Each evaluation overwrites the shared A, L1, L2 and axisLine. Draw
 * therefore needs ClothoidParametar followed by CalcPoints, or CalcLineInfoFromClothParameter, to
 * have run first.
 */
using System;
using System.Collections.Generic;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Klotoida
{
    internal class EggCalculationNew
    {
        /// <summary>
        /// D is R1 − R2 minus the distance between the centres, so R1 − R2 − D gives back the
        /// centre distance, which is used as b below.
        /// </summary>
        public double R1;
        public double R2;
        public double D;

        /// <summary>
        /// L1 = A²/R1 and L2 = A²/R2 are the arc lengths from the clothoid origin where the
        /// curvature s/A² equals 1/R1 and 1/R2.
        /// </summary>
        public double A;
        public double L1;
        public double L2;

        CircularArc2d circle1;
        CircularArc2d circle2;

        public Utility.LineInfo axisLine;
        public Point2d firstInterPoint;
        public Point2d secondInterPoint;
        /// <summary>
        /// Local drawing frame set by Draw: x runs along the axis and y is perpendicular toward
        /// circle1's centre side.
        /// </summary>
        Vector2d dirX;
        Vector2d dirY;
        public Point2d _startClotPoint;

        /// <summary>
        /// GetCloserTangent orients both tangent candidates so GetOrientationFromLine returns this
        /// value, which keeps the residual's sign consistent between calls.
        /// </summary>
        public bool isClockWise = false;

        public EggCalculationNew(double R1, double R2, double D, CircularArc2d circle1, CircularArc2d circle2, bool isClockWise)
        {
            this.R1 = R1;
            this.R2 = R2;
            this.D = D;
            this.circle1 = circle1; 
            this.circle2 = circle2;
            this.isClockWise = isClockWise;
        }

        /// <summary>
        /// Bisection on the residual over the bracket found around the closed-form estimate. It
        /// stops when |f(mid)| &lt; 1e-6 rather than when the bracket is narrow, so it relies on f
        /// crossing zero continuously inside the bracket.
        /// </summary>
        public double ClothoidParametar()
        {
            double app = CalculateApproximation();
            double a, b;
            FindCalcPoints(app, out a, out b);
            double mid;
            while (true)
            {
                mid = (a + b) / 2.0;
                double? f_mid = CalculateEquation(mid);
                // If f(a) and f(mid) have the same sign, the root lies in [mid, b]; otherwise it
                // lies in [a, mid].
                if (CalculateEquation(a) * f_mid > 0)
                {
                    a = mid;
                }
                else
                {
                    b = mid;
                }
                if (Math.Abs((double)f_mid) < 0.000001) { break; }
            }

            // The f(a) call ran last and left A, L1 and L2 at a, so they are reset to the
            // converged mid. Example: A = 148, R1 = 100, R2 = 50 gives L1 = 219.04 and L2 =
            // 438.08.
            A = mid;
            L1 = (A * A) / R1;
            L2 = (A * A) / R2;

            return mid;
        }

        // Obecný aproximativní vzorec -> Hashimoto, Y. Generalized Eggshape Curve Composed of Two Clothoids. Memoirs of the Faculty of Engineering, Kyushu University, Vol.79, Dec. 2019
        double CalculateApproximation()
        {
            // A ≈ (24·g·(R1R2/(R1−R2))³)^(1/4) with g = R1 − R2 − centre distance. Example: R1 =
            // 100, R2 = 50 and centres 30 apart give g = 20 and R1R2/(R1−R2) = 100, so 24·20·100³
            // = 4.8e8 and A ≈ 148.0. A negative g gives NaN.
            double sqrt1 = circle1.Radius - circle2.Radius - circle1.Center.GetDistanceTo(circle2.Center);
            double sqrt2 = (circle1.Radius * circle2.Radius / (circle1.Radius - circle2.Radius));
            return Math.Sqrt(Math.Sqrt(24 * sqrt1 * Math.Pow(sqrt2, 3)));
        }

        /// <summary>
        /// Steps outward 1 unit at a time, up to 999, and returns the first point whose residual
        /// has the opposite sign. A null residual makes the product null, and the comparison is
        /// then false.
        /// </summary>
        double FindSecondPoint(double aproxA)
        {
            double? approxValue = CalculateEquation(aproxA);

            for (int x = 1; x < 1000; x++)
            {
                double? a1 = CalculateEquation(aproxA + x);
                double? a2 = CalculateEquation(aproxA - x);

                if ((approxValue * a1) < 0)
                {
                    return aproxA + x;
                }
                if ((approxValue * a2) < 0)
                {
                    return aproxA - x;
                }
            }

            throw new Exception("Point not found");
        }

        /// <summary>
        /// When the estimate itself is null or the 9999 sentinel, the candidates aproxA+1,
        /// aproxA−1, aproxA+2, … are tried in turn as the bracket's fixed end. Otherwise aproxA is
        /// used directly, and `first` is that anchor.
        /// </summary>
        void FindCalcPoints(double aproxA, out double first, out double second)
        {
            double? approxValue = CalculateEquation(aproxA);

            if (approxValue == null || approxValue == 9999)
                for (int x = 1; x < 1000; x++)
                {
                    if (TestFirstPointIsValid(aproxA + x, out first, out second)) { return; }
                    if (TestFirstPointIsValid(aproxA - x, out first, out second)) { return; }

                }

            if (TestFirstPointIsValid(aproxA, out first, out second)) { return; }

            throw new Exception("Point not found");
        }

        /// <summary>
        /// Steps outward in units of 1 on each side of potencialPoint. It returns the first point
        /// whose value has the opposite sign. Once a side has hit an undefined or sentinel value, no later
        /// bracket on that side is accepted, so a bracket never spans a gap.
        /// </summary>
        bool TestFirstPointIsValid(double potencialPoint, out double first, out double second)
        {
            bool goodCalculations = true;
            bool goodCalculations2 = true;
            double? a1 = CalculateEquation(potencialPoint);

            if (a1 == null || a1 == 9999)
            {
                first = 0;
                second = 0;
                return false;
            }

            for (int x = 1; x < 1000; x++)
            {
                double? test1 = CalculateEquation(potencialPoint + x);

                if (test1 != null && test1 != 9999)
                {
                    // A negative product means opposite signs, so a root lies between the anchor
                    // and this point.
                    if ((a1 * test1) < 0 && goodCalculations)
                    {
                        first = potencialPoint;
                        second = potencialPoint + x;
                        return true;
                    }
                }
                else
                {
                    goodCalculations = false;
                }

                test1 = CalculateEquation(potencialPoint - x);

                if (test1 != null && test1 != 9999)
                {
                    if ((a1 * test1) < 0 && goodCalculations2)
                    {
                        first = potencialPoint;
                        second = potencialPoint - x;
                        return true;
                    }
                }
                else
                {
                    goodCalculations2 = false;
                }
            }

            first = 0;
            second = 0;
            return false;
        }

        /// <summary>
        /// The residual is the signed distance between the clothoid origins derived from circle1
        /// and from circle2; zero means one clothoid with parameter A touches both circles. It
        /// returns 9999 when the enlarged circle2 would lie strictly inside the enlarged circle1,
        /// where no common tangent exists. It returns null when no tangents are found.
        /// </summary>
        public double? CalculateEquation(double x)
        {
            A = x;
            L1 = (A * A) / R1;
            L2 = (A * A) / R2;

            double deltaR1 = calcDeltaR(R1);
            double deltaR2 = calcDeltaR(R2);
            double b = R1 - R2 - D;

            if (R1 + deltaR1 > R2 + deltaR2 + b) { return 9999; }

            CircularArc3d eeC1 = new CircularArc3d(Utility.Helper.ToPoint3d_Em(circle1.Center), new Vector3d(0, 0, 1), R1 + deltaR1);
            CircularArc3d eeC2 = new CircularArc3d(Utility.Helper.ToPoint3d_Em(circle2.Center), new Vector3d(0, 0, 1), R2 + deltaR2);

            List<LineSegment3d> tangentList = Utility.Helper.GetTangentsToCircle(eeC1, eeC2);

            if (tangentList.Count == 0) { return null; }

            // Of the two tangents, the one giving the smaller origin gap becomes the axis.
            axisLine = GetCloserTangent(tangentList, circle2.Center, circle2.Center);
            Point2d start1 = CalculateKlotPoints(axisLine, circle1);
            Point2d start2 = CalculateKlotPoints(axisLine, circle2);
            double ret1 = start1.GetDistanceTo(start2);

            //check the distance to the start point shifted along the axis to calc direction sign
            int sign = 0;
            // The sign is +1 when start2 lies ahead of start1 in the axis direction, because a
            // one-unit step forward from start1 brings it closer. This lets the residual change
            // sign as the origins pass each other, which the bisection needs.
            if (start2.GetDistanceTo(start1 + axisLine.GetVector2d().GetNormal()) < start2.GetDistanceTo(start1 - axisLine.GetVector2d().GetNormal()))
            {
                sign = 1;
            }
            else
            {
                sign = -1;
            }

            return ret1 * sign;
        }

        /// <summary>
        /// ΔR = Y(L) + R·cos τ − R, where L = A²/R and the tangent angle τ = L/(2R). Example: A = R
        /// = 100 gives L = 100, τ = 0.5, Y ≈ 16.37 and R·cos τ ≈ 87.76, so ΔR ≈ 4.13.
        /// </summary>
        private double calcDeltaR(double R)
        {
            double beta = (A * A) / R;
            double betaDiv2pow2 = beta / (2 * R);

            return R * Math.Cos(betaDiv2pow2) + CalculatePositionY(beta) - R;
        }

        /// <summary>
        /// The tangency point is where the ray from the centre toward the axis, turned by τ, meets
        /// the circle. The point's foot on the axis is then moved back along the axis by X(L) to
        /// reach the clothoid origin.
        /// </summary>
        Point2d CalculateKlotPoints(Utility.LineInfo line, CircularArc2d circle)
        {
            double radius = circle.Radius;

            double beta = (A * A) / radius;
            double betaDiv2pow2 = beta / (2 * radius);

            Vector2d perpDir = line.GetVector2d();
            perpDir = perpDir.GetPerpendicularVector();
            perpDir = perpDir.Negate();
            // Multiplying by RotationDirection makes the vector point from the centre toward the
            // axis, whichever side the centre lies on.
            perpDir = perpDir * RotationDirection(line, circle);

            var intersectionDir = perpDir.RotateBy(betaDiv2pow2 * RotationDirection(line, circle));
            var circleLine = new Line2d(circle.Center, intersectionDir);
            Point2d[] rss = circle.IntersectWith(circleLine);
            // A point 100000 units out along the ray selects the intersection on the ray's side of
            // the centre, which assumes the radii are far below that.
            Point2d circle_line_edge = circle.Center + intersectionDir.GetNormal() * 100000;
            Point2d interPoint = Utility.Helper.GetCloserPoint(rss, circle_line_edge);
            Point2d startPoint = interPoint;
            perpDir = line.GetVector2d();
            perpDir = perpDir.GetPerpendicularVector();
            var perpendLine = new Line2d(startPoint, perpDir.Negate());
            rss = perpendLine.IntersectWith(line.GetLine2d());
            Point2d inter_Point_2 = rss[0];

            perpDir = line.GetVector2d();
            perpDir = perpDir.GetNormal();
            Point2d startPoint_2 = inter_Point_2 + perpDir.Negate() * (CalculatePositionX(beta));

            return startPoint_2;
        }

        /// <summary>
        /// Returns +1 when the axis's perpendicular vector points toward the centre, and −1
        /// otherwise, including when the centre lies on the axis.
        /// </summary>
        private int RotationDirection(Utility.LineInfo line, CircularArc2d circle)
        {
            Point2d rotationPoint = line.GetLine2d().IntersectWith(new Line2d(circle.Center, line.GetVector2d().GetPerpendicularVector()))[0];
            Point2d rotationPoint_2 = rotationPoint + line.GetVector2d().GetPerpendicularVector().GetNormal();

            if (rotationPoint_2.GetDistanceTo(circle.Center) < rotationPoint.GetDistanceTo(circle.Center))
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Only the first two list entries are read. Each is oriented to match isClockWise before
        /// their origin gaps are compared.
        /// </summary>
        Utility.LineInfo GetCloserTangent(List<LineSegment3d> tangentList, Point2d sortPoint, Point2d selectPoint)
        {
            Utility.LineInfo tangent1 = new Utility.LineInfo(tangentList[0].StartPoint, tangentList[0].EndPoint);
            Utility.LineInfo tangent2 = new Utility.LineInfo(tangentList[1].StartPoint, tangentList[1].EndPoint);

            if (GetOrientationFromLine(tangent1) != isClockWise)
            {
                tangent1.SwapPoints();
            }

            if (GetOrientationFromLine(tangent2) != isClockWise)
            {
                tangent2.SwapPoints();
            }

            Point2d start1_1 = CalculateKlotPoints(tangent1, circle1);
            Point2d start1_2 = CalculateKlotPoints(tangent1, circle2);
            Point2d start2_1 = CalculateKlotPoints(tangent2, circle1);
            Point2d start2_2 = CalculateKlotPoints(tangent2, circle2);

            if (Math.Abs(start1_1.GetDistanceTo(start1_2)) < Math.Abs(start2_1.GetDistanceTo(start2_2)))
            {
                return tangent1;
            }

            return tangent2;
        }

        /// <summary>
        /// For a centre off the line, the result is false when the line's perpendicular points
        /// toward circle1's centre; swapping the line's points flips the result.
        /// </summary>
        public bool GetOrientationFromLine(Utility.LineInfo line)
        {
            Point2d rotationPoint = line.GetLine2d().IntersectWith(new Line2d(circle1.Center, line.GetVector2d().GetPerpendicularVector()))[0];
            Point2d rotationPoint_2 = rotationPoint + line.GetVector2d().GetPerpendicularVector().GetNormal();

            if (rotationPoint_2.GetDistanceTo(circle1.Center) < rotationPoint.GetDistanceTo(circle1.Center))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The clothoid's local x at arc length `length` is ∫₀ˡ cos(s²/(2A²)) ds, integrated to a
        /// 1e-8 tolerance; A must be non-zero. CalculatePositionY uses sin in the same way.
        /// </summary>
        public double CalculatePositionX(double length)
        {
            double eps = 0.00000001;
            //integral of all points
            double result = SimpsonIntegrator.Integrate(x => Math.Cos((x * x) / (2 * A * A)), 0, length, eps);

            return result;
        }

        public double CalculatePositionY(double length)
        {
            double eps = 0.00000001;
            //integral of all points
            double result = SimpsonIntegrator.Integrate(x => Math.Sin((x * x) / (2 * A * A)), 0, length, eps);

            return result;
        }

        /// <summary>
        /// Runs the CalculateKlotPoints construction for the current axisLine and A, but stores
        /// circle1's tangency point and the clothoid origin, and then only circle2's tangency
        /// point.
        /// </summary>
        public void CalcPoints()
        {
            double radius = R1;
            double beta = (A * A) / radius;
            double betaDiv2pow2 = beta / (2 * radius);

            Vector2d perpDir = axisLine.GetVector2d();
            perpDir = perpDir.GetPerpendicularVector();
            perpDir = perpDir.Negate();
            perpDir = perpDir * RotationDirection(axisLine, circle1);

            var intersectionDir = perpDir.RotateBy(betaDiv2pow2 * RotationDirection(axisLine, circle1));
            var circleLine = new Line2d(circle1.Center, intersectionDir);
            Point2d[] rss = circle1.IntersectWith(circleLine);
            Point2d circle_line_edge = circle1.Center + intersectionDir.GetNormal() * 100000;
            firstInterPoint = Utility.Helper.GetCloserPoint(rss, circle_line_edge);
            Point2d startPoint = firstInterPoint;
            perpDir = axisLine.GetVector2d();
            perpDir = perpDir.GetPerpendicularVector();
            var perpendLine = new Line2d(startPoint, perpDir.Negate());
            rss = perpendLine.IntersectWith(axisLine.GetLine2d());
            Point2d inter_Point_2 = rss[0];

            perpDir = axisLine.GetVector2d();
            perpDir = perpDir.GetNormal();
            _startClotPoint = inter_Point_2 + perpDir.Negate() * (CalculatePositionX(beta));

            //second point inter
            radius = R2;
            beta = (A * A) / radius;
            betaDiv2pow2 = beta / (2 * radius);

            perpDir = axisLine.GetVector2d();
            perpDir = perpDir.GetPerpendicularVector();
            perpDir = perpDir.Negate();
            perpDir = perpDir * RotationDirection(axisLine, circle2);

            intersectionDir = perpDir.RotateBy(betaDiv2pow2 * RotationDirection(axisLine, circle2));
            circleLine = new Line2d(circle2.Center, intersectionDir);
            rss = circle2.IntersectWith(circleLine);
            circle_line_edge = circle2.Center + intersectionDir.GetNormal() * 100000;
            secondInterPoint = Utility.Helper.GetCloserPoint(rss, circle_line_edge);

        }

        public void Draw()
        {
            dirX = axisLine.GetVector2d().GetNormal();
            dirY = (axisLine.GetVector2d().GetNormal().GetPerpendicularVector()) * RotationDirection(axisLine, circle1);

            DrawPolyline();
        }
        
        /// <summary>
        /// Samples arc length from L1 to L2 in steps of 1 unit and clamps the last step to L2.
        /// Example: 219.04, 220.04, …, 438.04 and then 438.08. The loop ends only by reaching L2
        /// from below, so L1 must not exceed L2, meaning R1 ≥ R2.
        /// </summary>
        void DrawPolyline()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                Teigha.DatabaseServices.Polyline poly = new Teigha.DatabaseServices.Polyline();
                poly.Color = Teigha.Colors.Color.FromRgb(0, 255, 255);
                double part = L1;
                int index = 0;
                while (true)
                {
                    poly.AddVertexAt(index, GetKlotCurrentPoint(part), 0, 0, 0);
                    if (Math.Abs(part - L2) < 0.0000000001) { break; }
                    part++;
                    index++;
                    if (part > L2) { part = L2; }
                } 
                btr.AppendEntity(poly);
                tr.AddNewlyCreatedDBObject(poly, true);
                var ids = new ObjectIdCollection();
                ids.Add(poly.ObjectId);
                tr.Commit();
            }

        }

        /// <summary>
        /// The point is the origin plus X·dirX plus Y·dirY, so Draw and CalcPoints must have set
        /// these fields.
        /// </summary>
        Point2d GetKlotCurrentPoint(double length)
        {
            double x = CalculatePositionX(length);
            double y = CalculatePositionY(length);

            return _startClotPoint + x * dirX + y * dirY;
        }

        /// <summary>
        /// Follows the same steps as CalculateEquation for a fixed A, but an invalid A throws
        /// instead of returning a sentinel. It then runs CalcPoints so that Draw can follow
        /// directly.
        /// </summary>
        public Utility.LineInfo CalcLineInfoFromClothParameter(double parA)
        {
            A = parA;
            L1 = (A * A) / R1;
            L2 = (A * A) / R2;

            double deltaR1 = calcDeltaR(R1);
            double deltaR2 = calcDeltaR(R2);
            double b = R1 - R2 - D;

            if (R1 + deltaR1 > R2 + deltaR2 + b) 
            {
                throw new Exception("Problem with Egg clothoid calculation");
            }

            CircularArc3d eeC1 = new CircularArc3d(Utility.Helper.ToPoint3d_Em(circle1.Center), new Vector3d(0, 0, 1), R1 + deltaR1);
            CircularArc3d eeC2 = new CircularArc3d(Utility.Helper.ToPoint3d_Em(circle2.Center), new Vector3d(0, 0, 1), R2 + deltaR2);

            List<LineSegment3d> tangentList = Utility.Helper.GetTangentsToCircle(eeC1, eeC2);

            if (tangentList.Count == 0)
            {
                throw new Exception("Problem with Egg clothoid calculation");
            }

            axisLine = GetCloserTangent(tangentList, circle2.Center, circle2.Center);

            CalcPoints();

            return axisLine;
        }
    }
}
