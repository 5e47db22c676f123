/*
 * Series-based formulation of the egg-clothoid problem. For a parameter A, it evaluates clothoid
 * quantities as truncated power series in r = A/R and combines them into residuals that vanish at
 * the solution. CalculateEquation and CalculateEquation2 are purely algebraic, while
 * CalculateEquationIter builds the enlarged circles and tangent axis geometrically. Nothing is
 * written after construction, but firstCirCenter and secondCirCenter must be assigned before
 * CalculateEquationIter.
 */
using System;
using System.Collections.Generic;
using Teigha.Geometry;

namespace Klotoida
{
    internal class EggClothoideCalculation
    {
        public double R1;
        public double R2;
        /// <summary>
        /// D is the gap R1 − R2 − centre distance, so R1 − R2 − D is the centre distance.
        /// </summary>
        public double D;
        /// <summary>
        /// The constructor leaves both centres at the origin.
        /// </summary>
        public Point2d firstCirCenter;
        public Point2d secondCirCenter;

        public EggClothoideCalculation(double R1, double R2, double D)
        {
            this.R1 = R1;
            this.R2 = R2;
            this.D = D;
        }

        /// <summary>
        /// The residual is |y1 − y2 + R1·cos τ1 − R2·cos τ2| − b, with τ = A²/(2R²). It is zero
        /// when this perpendicular offset equals the perpendicular part of the centre distance.
        /// </summary>
        public double CalculateEquation(double A)
        {
            double y1 = calcY(A, R1);
            double y2 = calcY(A, R2);

            double BetaPowDiv2pow2From1 = (A * A) / (2 * R1 * R1);
            double BetaPowDiv2pow2From2 = (A * A) / (2 * R2 * R2);

            double b = calc_b(A);

            return Math.Abs(y1 - y2 + R1 * Math.Cos(BetaPowDiv2pow2From1) - R2 * Math.Cos(BetaPowDiv2pow2From2)) - b;
        }

        /// <summary>
        /// Odd powers 3, 7, 11 and 15 of r; the first term A·r³/6 equals L³/(6A²) with L = A²/R.
        /// Example: A = R = 100 gives r = 1 and a result of about 16.37.
        /// </summary>
        private double calcY(double A, double R)
        {
            double RowPow3 = A / R;
            double b = 1.0 / 6.0;
            double c = -0.0029761904761904762;
            double d = 0.000023674242424242424;
            double e = -0.00000010333994708994708;

            return A * (b * Math.Pow(RowPow3, 3) + c * Math.Pow(RowPow3, 7) + d * Math.Pow(RowPow3, 11) + e * Math.Pow(RowPow3, 15));
        }

        /// <summary>
        /// Computes √|d² − (xm2 − xm1)²| with d the centre distance. The Abs keeps the root real
        /// when the along-axis difference exceeds d.
        /// </summary>
        private double calc_b(double A)
        {
            double xm1 = calcXm(A, R1);
            double xm2 = calcXm(A, R2);

            return Math.Sqrt(Math.Abs(Math.Pow(R1 - R2 - D, 2) - Math.Pow(xm2 - xm1, 2)));
        }

        /// <summary>
        /// Along-axis position of the circle centre, with leading term A·r/2 = L/2.
        /// </summary>
        private double calcXm(double A, double R)
        {
            double RowPow3 = A / R;
            double b = 1.0 / 2.0;
            double c = -0.0041666666666666667;
            double d = 0.000028935185185185185;
            double e = -1.192384004884005E-07;

            return A * (b * RowPow3 + c * Math.Pow(RowPow3, 5) + d * Math.Pow(RowPow3, 9) + e * Math.Pow(RowPow3, 13));
        }

        /// <summary>
        /// Shift ΔR of the circle from the axis, with leading term A·r³/24 = L²/(24R).
        /// </summary>
        private double calcDeltaR(double A, double R)
        {
            double RowPow3 = A / R;
            double b = 1.0 / 24.0;
            double c = -0.00037313432835820896 ;
            double d = 0.0000019728535353535354;
            double e = -6.458746693121693E-09;


            return A * (b * Math.Pow(RowPow3, 3) + c * Math.Pow(RowPow3, 7) + d * Math.Pow(RowPow3, 11) + e * Math.Pow(RowPow3, 15));
        }

        /// <summary>
        /// The first two terms are A·r = L and −A·r⁵/40.
        /// </summary>
        public double calcX(double A, double R)
        {
            double RowPow3 = A / R;
            double a = -(1.0 / 40.0);

            return A * (RowPow3 + a * Math.Pow(RowPow3, 5) + 0.00028935185185185184 * Math.Pow(RowPow3, 9) - 0.0000016693376068376068 * Math.Pow(RowPow3, 13) + 0.000000005698894140989729 * Math.Pow(RowPow3, 17));
        }

        /// <summary>
        /// Computes d² − (xm2 − xm1)² − (R1 + ΔR1 − R2 − ΔR2)². The centre-to-centre vector splits
        /// into an along-axis part and a perpendicular part, so the result is zero at the solution
        /// and negative when those parts together exceed d.
        /// </summary>
        public double CalculateEquation2(double A)
        {
            double xm1 = calcXm(A, R1);
            double xm2 = calcXm(A, R2);

            double deltaR1 = calcDeltaR(A, R1);
            double deltaR2 = calcDeltaR(A, R2);

            double b = Math.Pow(R1 - R2 - D, 2) - Math.Pow(xm2 - xm1, 2) - Math.Pow(R1 + deltaR1 - R2 - deltaR2, 2);

            return b;
        }

        /// <summary>
        /// Unsigned origin gap, so the result is never negative and reaches zero without a sign
        /// change. It returns 9999 when the enlarged circle2 would lie strictly inside the enlarged
        /// circle1.
        /// </summary>
        public double CalculateEquationIter(double A)
        {
            double deltaR1 = calcDeltaR(A, R1);
            double deltaR2 = calcDeltaR(A, R2);
            double b = R1 - R2 - D;

            if (R1 + deltaR1 > R2 + deltaR2 + b) { return 9999; }

            CircularArc3d eeC1 = new CircularArc3d(Utility.Helper.ToPoint3d_Em(firstCirCenter), new Vector3d(0, 0, 1), R1 + deltaR1);
            CircularArc3d eeC2 = new CircularArc3d(Utility.Helper.ToPoint3d_Em(secondCirCenter), new Vector3d(0, 0, 1), R2 + deltaR2);

            List<LineSegment3d> tangentList = Utility.Helper.GetTangentsToCircle(eeC1, eeC2);
            Utility.LineInfo tangent = GetCloserTangent(tangentList, secondCirCenter, secondCirCenter);
            Point2d start1 = CalculateKlotPoints(tangent, new CircularArc2d(firstCirCenter, R1), A);
            Point2d start2 = CalculateKlotPoints(tangent, new CircularArc2d(secondCirCenter, R2), A);

            return start1.GetDistanceTo(start2);
        }

        /// <summary>
        /// The ray toward the axis is not flipped by RotationDirection. The intersection is chosen
        /// by nearness to a point 1000 units from the axis start, along a vector built from the
        /// ray–axis crossing and the centre.
        /// </summary>
        private Point2d CalculateKlotPoints(Utility.LineInfo line, CircularArc2d circle, double A)
        {
            double radius = circle.Radius;
            double beta = (A * A) / radius;
            double betaDiv2pow2 = beta / (2 * radius);

            Vector2d perpDir = line.GetVector2d();
            perpDir = perpDir.GetPerpendicularVector();
            perpDir = perpDir.Negate();

            var intersectionDir = perpDir.RotateBy(betaDiv2pow2 * RotationDirection(line, circle));
            var circleLine = new Line2d(circle.Center, intersectionDir);
            Vector2d centerToPoint = new Utility.LineInfo(Utility.Helper.ToPoint3d_Em(circleLine.IntersectWith(line.GetLine2d())[0]), Utility.Helper.ToPoint3d_Em(circle.Center)).GetVector2d();

            Point2d[] rss = circle.IntersectWith(circleLine);


            Point2d circle_line_edge = line.StartPoint2D + centerToPoint.GetNormal() * 1000;
            Point2d interPoint = Utility.Helper.GetCloserPoint(rss, circle_line_edge);
            Point2d startPoint = interPoint;
            perpDir = line.GetVector2d();
            perpDir = perpDir.GetPerpendicularVector();
            var perpendLine = new Line2d(startPoint, perpDir.Negate());
            rss = perpendLine.IntersectWith(line.GetLine2d());
            double moveTo = CalculatePositionX(beta, A);
            Point2d inter_Point_2 = rss[0];

            perpDir = line.GetVector2d();
            perpDir = perpDir.GetNormal();
            Point2d startPoint_2 = inter_Point_2 + perpDir.Negate() * (moveTo);

            return startPoint_2;
        }


        //method for calculating clothoid rotation direction/orientation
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
        /// Orients each tangent so that its start is the end nearer sortPoint, then returns the
        /// tangent whose start is nearer selectPoint.
        /// </summary>
        Utility.LineInfo GetCloserTangent(List<LineSegment3d> tangentList, Point2d sortPoint, Point2d selectPoint)
        {
            Utility.LineInfo tangent1 = new Utility.LineInfo(tangentList[0].StartPoint, tangentList[0].EndPoint);
            Utility.LineInfo tangent2 = new Utility.LineInfo(tangentList[1].StartPoint, tangentList[1].EndPoint);

            if (sortPoint.GetDistanceTo(tangent1.StartPoint2D) > sortPoint.GetDistanceTo(tangent1.EndPoint2D))
            {
                tangent1.SwapPoints();
            }

            if (sortPoint.GetDistanceTo(tangent2.StartPoint2D) > sortPoint.GetDistanceTo(tangent2.EndPoint2D))
            {
                tangent2.SwapPoints();
            }

            if (selectPoint.GetDistanceTo(tangent1.StartPoint2D) < selectPoint.GetDistanceTo(tangent2.StartPoint2D))
            {
                return tangent1;
            }

            return tangent2;
        }

        /// <summary>
        /// With t = L²/(2A²), x = L·(1 − t²/10 + Σ), where term i is (−1)^(i+1)·t^(2i+2) /
        /// ((4i+5)·(2i+2)!). Example: i = 1 gives +t⁴/216 and i = 2 gives −t⁶/9360.
        /// </summary>
        public double CalculatePositionX(double length, double A)
        {
            //series expansion of the integral
            double t = length * length / (2 * A * A);
            double sum = 0;
            for (int x = 1; x < 100; x++)
            {
                double nan_inf = Gx(x) * 1.0 / (Kx(x) * factoriel(Jx(x))) * Math.Pow(t, Hx(x));

                // The first NaN or infinite term, caused by the power overflowing, ends the sum. A
                // factorial that overflows on its own only makes the term 0.
                if (double.IsNaN(nan_inf) || double.IsInfinity(nan_inf))
                {
                    break;
                }

                sum += nan_inf;
            }

            double result = length * (1 - 0.1 * t * t + sum);

            return result;
        }

        private double Gx(int i)
        {
            if (i % 2 == 1)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        private double Kx(int i)
        {
            return 9 + (i - 1) * 4;
        }
        private double Jx(int i)
        {
            return 4 + (i - 1) * 2;
        }
        private double Hx(int i)
        {
            return 4 + (i - 1) * 2;
        }
        /// <summary>
        /// Truncates num to an int; zero or negative input gives 1. Values past 170 overflow to
        /// infinity.
        /// </summary>
        private double factoriel(double num)
        {
            double sum = 1;
            for (int x = (int)num; x > 0; x--)
            {
                sum *= x;
            }
            return sum;
        }
    }
}
