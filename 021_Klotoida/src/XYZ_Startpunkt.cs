/*
 * Computes and draws a clothoid transition between a line and a circle. KlotoidaCalculation finds
 * the parameter A from radius R and shift deltaR by bisecting a series, and sets L = A^2/R. It
 * then places the start and end points and draws a polyline from Fresnel integrals evaluated by
 * SimpsonIntegrator. Its calls must run in that order, since each step reads fields the previous
 * one set. KlotoidaClass holds the interactive entry points: they collect a line, a direction
 * point and a circle from the user and pass them to calculation classes or dialogs.
 */
using System;
using System.Linq;
using Bricscad.ApplicationServices;
using Teigha.Geometry;
using G = Teigha.Geometry;
using Teigha.DatabaseServices;
using Bricscad.EditorInput;
using Utility;



namespace Klotoida
{
    class KlotoidaCalculation
    {
        /// <summary>
        /// These are the signed denominators of the shift series deltaR = A^4/(24 R^3) - A^8/(2680
        /// R^7) + A^12/(506880 R^11) - A^16/(154828800 R^15). With L = A^2/R, the first term equals
        /// L^2/(24 R).
        /// </summary>
        private const double a = 24;
        private const double b = -2680;
        private const double c = 506880;
        private const double d = -154828800;

        /// <summary>
        /// A and L stay 0 until KlothoidParametarByHalfInterval runs, and every position method
        /// divides by them.
        /// </summary>
        public double R;
        public double deltaR;
        public double A;
        public double L;
        public G.Point2d startPoint;
        public G.Point2d endPoint;
        /// <summary>
        /// Only Draw sets these. They span the local frame in which GetKlotCurrentPoint places
        /// points.
        /// </summary>
        private G.Vector2d dirX;
        private G.Vector2d dirY;

        public KlotoidaCalculation(double R, double deltaR)
        {
            this.R = R;
            this.deltaR = deltaR;
        }

        /// <summary>
        /// Residual of the shift series for a trial parameter x. It is zero exactly when the series
        /// for x equals deltaR, so its root is the wanted A.
        /// </summary>
        public double CalculateEquation(double x)
        {
            double e = 1.0 / (d * Math.Pow(R, 15));
            double f = 1.0 / (c * Math.Pow(R, 11));
            double i = 1.0 / (b * Math.Pow(R, 7));
            double l = 1.0 / (a * Math.Pow(R, 3));
            return e * Math.Pow(x, 16) + f * Math.Pow(x, 12) + i * Math.Pow(x, 8) + l * Math.Pow(x, 4) - deltaR;
        }

        /// <summary>
        /// Start value from the first series term alone: A0 = (24 R^3 deltaR)^(1/4). For R = 100
        /// and deltaR = 1 this is (2.4e7)^(1/4) ≈ 70, which gives L ≈ 4900 / 100 = 49.
        /// </summary>
        public double CalculateApproximation()
        {
            return Math.Sqrt(Math.Sqrt(a * Math.Pow(R, 3) * deltaR));
        }

        /// <summary>
        /// Bisection between A0 and a bracketing point from FindSecondPoint, keeping the half that
        /// still has a sign change with the left end. The loop ends only when the residual at the
        /// midpoint drops below 1e-5, not on interval width. The result is stored in A, and L =
        /// A^2/R.
        /// </summary>
        public double KlothoidParametarByHalfInterval()
        {
            var aCurrent = CalculateApproximation();
            var aLeft = aCurrent;
            var aRight = FindSecondPoint(aCurrent);

            double aMiddle;
            while (true)
            {
                aMiddle = (aLeft + aRight) / 2;
                var middle = CalculateEquation(aMiddle);
                var left = CalculateEquation(aLeft);

                if (left * middle > 0)
                {
                    aLeft = aMiddle;
                }
                else
                {
                    aRight = aMiddle;
                }

                if (Math.Abs(middle) < 0.00001)
                {
                    break;
                }
            }

            A = aMiddle;
            L = A * A / R;
            return aMiddle;
        }

        /// <summary>
        /// Steps outward from the start value in whole units, trying +i before -i, and returns the
        /// first point whose residual has the opposite sign. It throws if no sign change appears
        /// within 999 steps, or if the residual at the start is exactly 0.
        /// </summary>
        private double FindSecondPoint(double aproxA)
        {
            var function = CalculateEquation(aproxA);
            for (int i = 1; i < 1000; i++)
            {
                var plus = CalculateEquation(aproxA + i);
                var minus = CalculateEquation(aproxA - i);
                if (function * plus < 0)
                {
                    return aproxA + i;
                }
                else if (function * minus < 0)
                {
                    return aproxA - i;
                }
            }
            throw new Exception("Point not found");
        }

        /// <summary>
        /// Series form of the local x: with u = l^2/(2A^2), x = l(1 - u^2/10 + u^4/216 - u^6/9360 +
        /// ...). The u^2 term is written out, and the loop adds the rest from u^4 on, stopping
        /// early once a term becomes NaN or infinite.
        /// </summary>
        public double CalculatePositionX(double length)
        {
            var u = (length * length) / (2 * A * A);
            var suma = 0.0;

            for (int i = 1; i < 100; i++)
            {
                // For i = 1 the sign is +, the divisor is 9 * 4! = 216 and the power is 4. For i =
                // 2 they are -, 13 * 6! = 9360 and 6.
                var next = (Gx(i) * 1 / (Kx(i) * factoriel(Jx(i))) * Math.Pow(u, Hx(i)));
                if (double.IsNaN(next) || double.IsInfinity(next))
                    break;
                suma += next;
            }
            var value = length * (1 - 0.1 * u * u + suma);
            return value;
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
        /// Multiplies in an int after truncating num to an integer, and returns 1 for 0 or a
        /// negative argument.
        /// </summary>
        private double factoriel(double num)
        {
            int n = 1;
            for (int i = (int)num; i > 0; i--)
            {
                n *= i;
            }
            return n;
        }

        /// <summary>
        /// Series form of the local y: l^3/(6RL) (1 - u^2/14 + u^4/440 - ...), where 6RL equals
        /// 6A^2 once L = A^2/R. For i = 1 the term is -3/(7 * 3!) u^2 = -u^2/14.
        /// </summary>
        public double CalculatePositionY(double length)
        {
            var u = (length * length) / (2 * A * A);
            var suma = 0.0;

            for (int i = 1; i < 100; i++)
            {
                var next = (Gy(i) * 3 / (Ky(i) * factoriel(Jy(i))) * Math.Pow(u, Hy(i)));
                if (double.IsNaN(next) || double.IsInfinity(next))
                    break;
                suma += next;
            }
            var value = (Math.Pow(length, 3) / (6 * R * L)) * (1 + suma);
            return value;
        }
        private double Gy(int i)
        {
            if (i % 2 == 1)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        private double Ky(int i)
        {
            return 7 + (i - 1) * 4;
        }
        private double Jy(int i)
        {
            return 3 + (i - 1) * 2;
        }
        private double Hy(int i)
        {
            return 2 + (i - 1) * 2;
        }
        /// <summary>
        /// Places both clothoid ends. angle = L/(2R) is the tangent turn over the clothoid, for
        /// example 0.245 rad for L = 49 and R = 100. The line's perpendicular, signed by
        /// RotationDirection, is turned by that angle, and a line along it through the circle
        /// center meets the circle at the end point.
        /// </summary>
        public void CalculateKlotPoints(Utility.LineInfo line, Teigha.Geometry.CircularArc2d circle)
        {
            var angle = L / (2 * R);
            var klotoidaPoint = line.GetVector2d();
            klotoidaPoint = klotoidaPoint.GetPerpendicularVector();
            klotoidaPoint = klotoidaPoint.Negate() * RotationDirection(line, circle);
            var newKlotoidaPoint = klotoidaPoint.RotateBy(angle * RotationDirection(line, circle));
            var circleCenterLine = new Teigha.Geometry.Line2d(circle.Center, newKlotoidaPoint);
            var intersection = circle.IntersectWith(circleCenterLine);
            // A point 100000 units out from the center along the turned direction goes with the
            // intersections to Helper.GetCloserPoint, which picks the end point.
            var pointOnLineForSorting = circle.Center + newKlotoidaPoint.GetNormal() * 100000;
            endPoint = Utility.Helper.GetCloserPoint(intersection, pointOnLineForSorting);
            var pointForKlotLine = endPoint;
            var klotLine = line.GetVector2d();
            klotLine = klotLine.GetPerpendicularVector();
            // A perpendicular dropped from the end point onto the line gives its foot. The start
            // lies X(L) back from that foot, against the line direction, because X(L) is the end
            // point's local x.
            var hhh = new Teigha.Geometry.Line2d(pointForKlotLine, klotLine.Negate());
            var hhhs = hhh.IntersectWith(line.GetLine2d());
            startPoint = hhhs[0] + line.GetVector2d().GetNormal().Negate() * CalculatePositionX_New(L);

        }

        /// <summary>
        /// Returns 1 when a one-unit step along the line's perpendicular, taken from the foot of
        /// the circle center, moves toward the center, and -1 otherwise. This sign chooses the side
        /// the clothoid bends to.
        /// </summary>
        private int RotationDirection(Utility.LineInfo line, Teigha.Geometry.CircularArc2d circle)
        {
            var intersection = line.GetLine2d().IntersectWith(new Line2d(circle.Center, line.GetVector2d().GetPerpendicularVector()))[0];
            var intPlus = intersection + line.GetVector2d().GetPerpendicularVector().GetNormal();
            if (intPlus.GetDistanceTo(circle.Center) < intersection.GetDistanceTo(circle.Center))
            {
                return 1;
            }
            else
                return -1;
        }

        /// <summary>
        /// Needs startPoint from CalculateKlotPoints, and A and L from the parameter search. dirX
        /// follows the line, and dirY is its perpendicular turned to the circle's side.
        /// </summary>
        public void Draw(Utility.LineInfo line, Teigha.Geometry.CircularArc2d circle)
        {
            dirX = line.GetVector2d().GetNormal();
            dirY = line.GetVector2d().GetNormal().GetPerpendicularVector() * RotationDirection(line, circle);

            DrawPolyline();
        }
        /// <summary>
        /// Adds one cyan polyline to model space, with a vertex at each whole arc length from 0
        /// plus a last vertex at exactly L. For example, L = 49.5 gives vertices at 0 to 49 and
        /// then 49.5, 51 in all.
        /// </summary>
        private void DrawPolyline()
        {
            var database = Application.DocumentManager.MdiActiveDocument.Database;
            using (var transaction = database.TransactionManager.StartTransaction())
            {
                // Otvaranje tabele blokova
                BlockTable blocks = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                // Otvaranje Model Space-a radi upisa
                BlockTableRecord entitiesInModelSpace = transaction.GetObject(blocks[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Polyline polyline = new Polyline();
                polyline.Color = Teigha.Colors.Color.FromRgb(0, 255, 255);
                double i = 0;
                int j = 0;
                while (true)
                {
                    polyline.AddVertexAt(j, GetKlotCurrentPoint(i), 0, 0, 0);
                    if (Math.Abs(i - L) < 0.0000000001)
                        break;

                    i = i + 1;
                    j = j + 1;
                    // Clamping the step to L makes the next pass land within 1e-10 of L and end
                    // the loop, even when L is not a whole number.
                    if (i > L)
                        i = L;
                }
                entitiesInModelSpace.AppendEntity(polyline);
                transaction.AddNewlyCreatedDBObject(polyline, true);
                ObjectIdCollection col = new ObjectIdCollection();
                col.Add(polyline.ObjectId);
                transaction.Commit();
            }

        }

        /// <summary>
        /// Maps arc length to drawing coordinates: local x runs along dirX and local y along dirY,
        /// both measured from startPoint.
        /// </summary>
        private G.Point2d GetKlotCurrentPoint(double length)
        {
            var xPos = CalculatePositionX_New(length);
            var yPos = CalculatePositionY_New(length);

            return startPoint + xPos * dirX + yPos * dirY;
        }
        /// <summary>
        /// Local x is the integral of cos(s^2/(2A^2)) from 0 to length. SimpsonIntegrator checks
        /// convergence from level 5 on against a relative tolerance of 1e-8, and stops by level 20
        /// after at most 2^20 + 1 evaluations.
        /// </summary>
        public double CalculatePositionX_New(double length)
        {
            // Tolerancija preciznosti integracije
            double epsilon = 1e-8;

            // Definicija funkcije koju integrišemo
            double integrand(double x) => Math.Cos((x * x) / (2 * A * A));

            // Aproksimacija integrala po x-osi
            double xComponent = SimpsonIntegrator.Integrate(integrand, 0, length, epsilon);
            return xComponent;
        }

        public double CalculatePositionY_New(double length)
        {
            // Tolerancija preciznosti integracije
            double epsilon = 1e-8;

            // Definicija funkcije koju integrišemo
            double integrand(double x) => Math.Sin((x * x) / (2 * A * A));

            // Aproksimacija integrala po x-osi
            double yComponent = SimpsonIntegrator.Integrate(integrand, 0, length, epsilon);
            return yComponent;
        }
    }
    public class KlotoidaClass
    {
        /// <summary>
        /// Interactive clothoid between a line and a circle: pick the line, the direction point and
        /// the circle, then compute, draw and report in the editor. Cancelling the line or circle
        /// prompt returns quietly, but cancelling the point prompt throws from SelectPoint.
        /// </summary>
        public void Start()
        {
            // Select target line
            Utility.LineInfo line = SelectLine();
            if (line == null)
                return;
            // 2D version of line needed (no Z component)
            G.Line2d line2d = line.GetLine2d();
            // 2D point that determins to which side clothide should turn
            G.Point2d startPoint = SelectPoint();
            // Checking if line must be swapped to start from closer point
            if (startPoint.GetDistanceTo(line.StartPoint2D) < startPoint.GetDistanceTo(line.EndPoint2D))
            {
                line.SwapPoints();
            }

            // Select circle or arc for klotoid
            G.CircularArc2d circle = SelectCircle();
            if (circle == null)
                return;
            // Radius of circle or arc
            var R = circle.Radius;

            // Offset deltaL from given value is needed
            var distance = line2d.GetDistanceTo(circle.Center) - circle.Radius;
            var Aa = Math.Sqrt(distance * 24 * circle.Radius);
            var An = Math.Sqrt(Aa * circle.Radius);
            // Offset deltaR from given value is needed
            var deltaR = distance;

            // deltaR is the gap between the line and the circle, that is, the center's distance
            // from the line minus the radius; a center 105 from the line with R = 100 gives 5.
            // line2d was taken before any swap, but the swap does not change this distance.
            ClothoidCalculationNew calculation = new ClothoidCalculationNew(R, deltaR, line, circle);
            var A = calculation.ClothoidParametar();
            calculation.CalculateClotPoints();
            calculation.Draw();

            // Base editor from Bricscad application
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            editor.WriteMessage("\nA = " + A.ToString());
            editor.WriteMessage("\nL = " + calculation.L.ToString());
            editor.WriteMessage("\nR = " + calculation.R.ToString());
            editor.WriteMessage("\ndeltaR = " + calculation.deltaR.ToString());
        }

        /// <summary>
        /// Collects two lines, each oriented by its own picked point, and runs
        /// VerbundClothoidCalculation.StartingValues on them without a dialog.
        /// </summary>
        public void VendeStart()
        {
            Utility.LineInfo lineAchse1 = SelectLine();
            if (lineAchse1 == null)
                return;
            G.Point2d startPointAchse1 = SelectPoint();
            if (startPointAchse1.GetDistanceTo(lineAchse1.StartPoint2D) < startPointAchse1.GetDistanceTo(lineAchse1.EndPoint2D))
            {
                lineAchse1.SwapPoints();
            }

            Utility.LineInfo lineAchse2 = SelectLine();
            if (lineAchse2 == null)
                return;
            G.Point2d startPointAchse2 = SelectPoint();
            if (startPointAchse2.GetDistanceTo(lineAchse2.StartPoint2D) < startPointAchse2.GetDistanceTo(lineAchse2.EndPoint2D))
            {
                lineAchse2.SwapPoints();
            }

            Klotoida.Axis.VerbundClothoidCalculation vende = new Klotoida.Axis.VerbundClothoidCalculation(lineAchse1, lineAchse2);
            vende.StartingValues();
        }
        /// <summary>
        /// Uses the same selection as VendeStart, but passes the two lines to a modal VerbundDialog
        /// instead of a direct calculation.
        /// </summary>
        public void VendeGUIStart()
        {
            Utility.LineInfo lineAchse1 = SelectLine();
            if (lineAchse1 == null)
                return;
            G.Point2d startPointAchse1 = SelectPoint();
            if (startPointAchse1.GetDistanceTo(lineAchse1.StartPoint2D) < startPointAchse1.GetDistanceTo(lineAchse1.EndPoint2D))
            {
                lineAchse1.SwapPoints();
            }

            Utility.LineInfo lineAchse2 = SelectLine();
            if (lineAchse2 == null)
                return;
            G.Point2d startPointAchse2 = SelectPoint();
            if (startPointAchse2.GetDistanceTo(lineAchse2.StartPoint2D) < startPointAchse2.GetDistanceTo(lineAchse2.EndPoint2D))
            {
                lineAchse2.SwapPoints();
            }
            Klotoida.Axis.VerbundDialog dialog = new Axis.VerbundDialog(lineAchse1, lineAchse2);
            dialog.ShowDialog();
        }
        /// <summary>
        /// Re-prompts until a Line is picked and keeps only its two end points. The transaction
        /// only reads and is disposed uncommitted.
        /// </summary>
        public Utility.LineInfo SelectLine()
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            Utility.LineInfo result = null;
            while (true)
            {
                var lineOptions = new PromptEntityOptions("\nSelect line ");
                var lineResult = editor.GetEntity(lineOptions);
                // Cancel returns null, and callers then stop.
                if (lineResult.Status != PromptStatus.OK && lineResult.Status != PromptStatus.Keyword)
                    return null;

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Line line = tr.GetObject(lineResult.ObjectId, OpenMode.ForRead) as Line;
                    if (line != null)
                    {
                        result = new Utility.LineInfo(line.StartPoint, line.EndPoint);
                        break;
                    }
                }
                editor.WriteMessage("\nSelected entity is not a line!");
            }


            return result;
        }
        /// <summary>
        /// Accepts a Circle first and then an Arc. Only the center and radius are kept, so the
        /// result is a full circle and an arc's angles are dropped; cancelling returns null.
        /// </summary>
        public G.CircularArc2d SelectCircle()
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            G.CircularArc2d result = null;
            while (true)
            {
                var circleOptions = new PromptEntityOptions("Select circle or arc: ");
                var circleResult = editor.GetEntity(circleOptions);
                if (circleResult.Status != PromptStatus.OK && circleResult.Status != PromptStatus.Keyword)
                    return null;
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Circle circle = tr.GetObject(circleResult.ObjectId, OpenMode.ForRead) as Circle;
                    if (circle != null)
                    {
                        result = new CircularArc2d(circle.Center.ToPoint2d_Em(), circle.Radius);
                        break;
                    }
                    Arc arc = tr.GetObject(circleResult.ObjectId, OpenMode.ForRead) as Arc;
                    if (arc != null)
                    {
                        result = new CircularArc2d(arc.Center.ToPoint2d_Em(), arc.Radius);
                        break;
                    }

                }
                editor.WriteMessage("\nSelected entity is not a circle or arc!");
            }

            return result;
        }
        private static G.Point2d SelectPoint()
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            G.Point2d point2d;
            var pointOptions = new PromptPointOptions("\nSelect point for Clothoid direction: ");
            var pointResult = editor.GetPoint(pointOptions);
            if (pointResult.Status != PromptStatus.OK)
                throw new Exception("Bad point!");

            point2d = pointResult.Value.ToPoint2d_Em();
            return point2d;
        }

    }
}
