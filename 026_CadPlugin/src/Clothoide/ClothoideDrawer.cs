using System;
using System.Collections.Generic;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Colors;

using CInt = System.Int32;
using CPoint2d = Teigha.Geometry.Point2d;
using CPoint3d = Teigha.Geometry.Point3d;
using SColor = System.Drawing.Color;
using CVector2d = Teigha.Geometry.Vector2d;
using CVector3d = Teigha.Geometry.Vector3d;

namespace CadPlugin.Clothoide
{
    class ClothoideDrawer
    {
        /// <summary>
        /// Integrate runs n from 1 to ClothoideMinSteps − 1, so the value 8 allows at most seven
        /// series terms.
        /// </summary>
        public static int ClothoideMinSteps = 8;
        public static double ClothoideMinDelta = 1E-8;


        private Document doc = Application.DocumentManager.MdiActiveDocument;

        public CurrentClothoide Redraw(ClothoideParameters arg, CurrentClothoide current = null)
        {
            // Existing entities are reused unless no result was passed in or all four of its
            // entities are erased; otherwise new ones are created, and so is each erased one.
            bool update = current != null && !(current.Circle1.IsErased && current.Circle2.IsErased && current.PolylineBefore.IsErased && current.PolylineMain.IsErased);
            CurrentClothoide result = current ?? new CurrentClothoide();


            double rad = arg.RotationL1 * Math.PI / 180;

            Vector3d normal = Vector3d.ZAxis;
            var m = Matrix3d.Rotation(rad, normal, CPoint3d.Origin);

            var moveToOriginMatrix = Matrix3d.Displacement(arg.Offset.GetAs3d().GetAsVector());

            // All geometry is first built in the clothoid's own frame, starting at the origin with
            // the tangent along X, and is then moved once by this matrix: turned about the origin,
            // then displaced to the offset.
            Matrix3d finalMatrix = m.PreMultiplyBy(moveToOriginMatrix);

            using (var tr = doc.StartTransaction())
            {
                var c1 = update && !current.Circle1.IsErased ? tr.GetObjectWrite<Circle>(current.Circle1) : tr.CreateEntity<Circle>();
                // A start radius of 0 stands for an infinite radius, which has no circle.
                if (arg.R1 != 0)
                {
                    c1.Radius = arg.R1;
                    c1.Center = GetCircleCenterFor(arg.A, arg.R1).GetAs3d();
                }

                var c2 = update && !current.Circle2.IsErased ? tr.GetObjectWrite<Circle>(current.Circle2) : tr.CreateEntity<Circle>();
                c2.Radius = arg.R2;
                c2.Center = GetCircleCenterFor(arg.A, arg.R2).GetAs3d();

                // Samples every 0.5 drawing units of arc length.
                var pts = CreatePoints(arg, 0.5);
                var polyBefore = update && !current.PolylineBefore.IsErased ? tr.GetObjectWrite<Polyline>(current.PolylineBefore) : tr.CreateEntity<Polyline>();
                polyBefore.ReplacePoints(pts.PointsBefore.ToArray());

                var main = update && !current.PolylineMain.IsErased ? tr.GetObjectWrite<Polyline>(current.PolylineMain) : tr.CreateEntity<Polyline>();
                main.Color = Color.FromColor(SColor.Red);
                main.ReplacePoints(pts.Points.ToArray());
                
                result.Circle1 = c1.ObjectId;
                result.Circle2 = c2.ObjectId;
                result.PolylineBefore = polyBefore.ObjectId;
                result.PolylineMain = main.ObjectId;

                // These transforms run after Center and the points are set. Setting those values
                // afterwards would put the geometry back in the local frame.
                c1.TransformBy(finalMatrix);
                c2.TransformBy(finalMatrix);
                polyBefore.TransformBy(finalMatrix);
                main.TransformBy(finalMatrix);
                tr.Commit();
            }

            return result;
        }

        public void SaveToLayer(CurrentClothoide current)
        {
            // Without a layer name, the entities stay on the layer they already have.
            if (String.IsNullOrEmpty(current.LayerName))
            {
                return;
            }

            // The layer is created first so that assigning its name below finds it. An entity the
            // user erased is opened too, and keeps the layer should it be restored.
            CADLayerHelper.AddLayerIfDoesntExist(doc.Database, current.LayerName);
            using (var tr = doc.StartTransaction())
            {
                var polyline = tr.GetObjectWrite<Polyline>(current.PolylineMain, true);
                polyline.Layer = current.LayerName;

                var polylineBefore = tr.GetObjectWrite<Polyline>(current.PolylineBefore, true);
                polylineBefore.Layer = current.LayerName;

                var circle1 = tr.GetObjectWrite<Circle>(current.Circle1, true);
                circle1.Layer = current.LayerName;

                var circle2 = tr.GetObjectWrite<Circle>(current.Circle2, true);
                circle2.Layer = current.LayerName;
                tr.Commit();
            }
        }

        private class PointWrapper
        {
            public CPoint2d Point { get; set; }
            public bool IsInRange { get; set; }
        }

        public static double GetTauFromR(double A, double R)
        {
            // This equals L/(2R) with L = A²/R. For example, A=100 and R=500 give 0.02 rad, the
            // tangent angle at that radius.
            var tau = A * A / (2 * R * R);
            return tau;
        }

        public static double GetTauFromL(double A, double L)
        {
            var tau = L * L / (2 * A * A);
            return tau;
        }

        static CPoint2d GetCircleCenterFor(double A, double R)
        {
            // Formel für R(l)
            // R(l) = A2/l

            //A ... Parameter in m
            //R ... Krümmungsradius an der Länge "l" in m
            //l ... Längenwert in m

            // Der Mittelpunkt des Kreisbogens liegt vom gesuchten Punkt aus um den Krümmungsradius am Bogen R entfernt
            // in Normalenrichtung zur Tangente in diesem Punkt.

            var tau = GetTauFromR(A, R);

            var x = IntegrateX(A, tau);
            var y = IntegrateY(A, tau);

            // The tangent at the point is turned by tau, and the centre lies R along the left-hand
            // normal.
            var vec = new CVector2d(1, 0).RotateBy(tau);
            var normal = vec.RotateBy(Math.PI / 2).GetNormal();
            var c = new CPoint2d(x, y) + normal * R;

            return c;
        }

        static ClothoidePointsResult CreatePoints(ClothoideParameters arg, double step = 1)
        {
            var result = new ClothoidePointsResult();
            result.LengthBefore = arg.L1;
            result.Length = arg.L2 - arg.L1;
            result.PointsBefore = new List<CPoint2d>();
            result.Points = new List<CPoint2d>();
            result.Tau1 = GetTauFromL(arg.A, arg.L1);
            result.Tau2 = GetTauFromL(arg.A, arg.L2);

            double l = 0;
            bool isInRange = false;
            while (true)
            {
                // The last sample is clamped to L2 so the curve ends exactly there, even when L2
                // is not a multiple of the step.
                var finished = l >= arg.L2;
                if (finished)
                {
                    l = arg.L2;
                }

                var tau = GetTauFromL(arg.A, l);
                double x = IntegrateX(arg.A, tau);
                double y = IntegrateY(arg.A, tau);

                // Once l reaches L1, this sample and all later ones go to the main polyline.
                if (l >= arg.L1)
                {
                    isInRange = true;
                }

                if (!isInRange)
                {
                    result.PointsBefore.Add(new CPoint2d(x, y));
                }
                else
                {
                    result.Points.Add(new CPoint2d(x, y));
                }

                if (finished)
                {
                    break;
                }


                l += step;

                // A step that would pass L1 stops at L1, so the main polyline starts there.
                if (!isInRange && l > arg.L1)
                {
                    l = arg.L1;
                }
            }

            return result;
        }

        /// <param name="tau">Tau in radians</param>
        static double IntegrateX(double A, double tau)
        {
            return Integrate(A, tau, n => 2 * n - 2, n => 4 * n - 3, n => 2 * n - 2);
        }


        /// <param name="tau">Tau in radians</param>
        static double IntegrateY(double A, double tau)
        {
            return Integrate(A, tau, n => 2 * n - 1, n => 4 * n - 1, n => 2 * n - 1);
        }


        /// <param name="tau">Tau in  radians</param>
        static double Integrate(double A, double tau, Func<int, int> top, Func<int, int> bottom1, Func<int, int> bottom2)
        {
            double val = 0;
            double last = 0;

            for (int n = 1; n < ClothoideMinSteps; n++)
            {
                // Term n is ±tau^top(n) / (bottom1(n)·bottom2(n)!), its sign alternating from +.
                // The loop stops early once a term falls under ClothoideMinDelta.
                last = Math.Pow(tau, top(n)) / (bottom1(n) * Factoriel(bottom2(n)));

                val += n % 2 == 1 ? last : -last;

                if (last < ClothoideMinDelta)
                {
                    break;
                }
            }

            // A·√(2·tau) is the arc length l, since tau = l²/(2A²). For example, tau 0.02 with
            // A=100 gives 20.
            var R = A * Math.Sqrt(2 * tau);
            val *= R;

            return val;
        }
        static double Factoriel(int n)
        {
            // n must not be negative, because recursion ends only at 0. Callers here pass at most
            // 13.
            if (n == 0)
                return 1; // 0! = 1
            else
                return n * Factoriel(n - 1);
            // Normal case: n! = n * (n-1)*(n-2)*...*(n-(n-1))

        }
    }

    class ClothoidePointsResult
    {
        public List<CPoint2d> PointsBefore { get; set; }
        public List<CPoint2d> Points { get; set; }
        public double LengthBefore { get; set; }
        public double Length { get; set; }
        public double Tau1 { get; set; }
        public double Tau2 { get; set; }
    }
}
