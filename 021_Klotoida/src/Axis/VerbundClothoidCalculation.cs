/*
 * Builds a combined curve between two lines: a transition curve off line1, a circular arc of
 * radius R and a transition curve off line2, drawn as one polyline. The constructor decides from
 * the turn angle between the lines which side the circle lies on. StartingValues and
 * RecalculateByParameters set Tau1 and Tau2 from L and R and call CalculateCurves. That method
 * finds the circle centre from offsets of both lines, computes both curves and draws them.
 * polylineId lets the next recalculation erase the old polyline, and Cl1, Cl2 and Cir keep the
 * latest results.
 */
using Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Klotoida.Axis
{
    public class VerbundClothoidCalculation
    {

        public LineInfo line1;
        public LineInfo line2;

        public double A1;
        public double A2;
        public double L1;
        public double L2;
        public double R;
        public double Tau1;
        public double Tau2;

        private bool rotation;

        public long polylineId;

        public CircleEntity Cir;
        public ClothoideEntity Cl1;
        public ClothoideEntity Cl2;


        public VerbundClothoidCalculation(LineInfo line1, LineInfo line2)
        {
            this.line1 = line1;
            this.line2 = line2;


            rotation = isAngleOnTop(line1, line2);

        }

        /// <summary>
        /// Callers set L1, L2, A1, A2 and R beforehand; only the Tau values are derived here, and
        /// the old polyline is erased first.
        /// </summary>
        public void RecalculateByParameters()
        {
            Helper.EraseObject(polylineId);
            Tau1 = L1 / (2 * R);

            Tau2 = L2 / (2 * R);

            CalculateCurves();
        }

        /// <summary>
        /// Defaults give Tau = 10 / (2 · 40) = 0.125 for both curves; unlike
        /// RecalculateByParameters, nothing is erased first.
        /// </summary>
        public void StartingValues()
        {

            L1 = 10;
            L2 = 10;

            A1 = 20;
            A2 = 20;

            R = 40;


            Tau1 = L1 / (2 * R);

            Tau2 = L2 / (2 * R);

            CalculateCurves();

        }

        private void CalculateCurves()
        {

            // d1 + R is the centre's distance from line1. With the starting values, Y(10) is about
            // 0.42 and R·cos(0.125) about 39.69, so d1 is about 0.10 and the centre lies about
            // 40.10 from each line.
            var d1 = CalculatePositionY(L1, A1) + R * Math.Cos(Tau1) - R;
            var d2 = CalculatePositionY(L2, A2) + R * Math.Cos(Tau2) - R;
            Point2d[] circCenterPoint;

            // Both lines are offset by these distances on the side picked by rotation, and the
            // first intersection of the two offset lines is used as the centre.
            if (rotation)
            {
                circCenterPoint = line1.GetOffsetLine2d(d1 + R).IntersectWith(line2.GetOffsetLine2d(d2 + R));
            }
            else
            {
                circCenterPoint = line1.GetOffsetLine2d(-(d1 + R)).IntersectWith(line2.GetOffsetLine2d(-(d2 + R)));
            }

            var circleInfo = new Utility.CircleInfo(Helper.ToPoint3d_Em(circCenterPoint[0]), R);
            var circleEntity = new CircleEntity(circleInfo.GetCircularArc2d());
            // A turn under 180° gives a counter-clockwise circle, otherwise clockwise.
            if (rotation)
            {
                circleEntity.isClockWise = false;
            }
            else
            {
                circleEntity.isClockWise = true;
            }

            var cl1 = ClothoideOperations.CalculateClothoide(new LineEntity(line1), circleEntity);

            // LineEntity holds line2 itself, so SwapPoints reverses line2. ClothoideEntity copies
            // the line when it is built, so cl2 keeps the reversed direction, and the second swap
            // then restores line2.
            var lE2 = new LineEntity(line2);
            lE2.line.SwapPoints();

            var cl2 = ClothoideOperations.CalculateClothoide(lE2, circleEntity);
            lE2.line.SwapPoints();

            // The arc runs from the end of the first curve to the end of the second, and this is
            // what GetBulge is computed from.
            circleEntity.SetStartPoint(cl1.clothoide.endPoint);
            circleEntity.SetEndPoint(cl2.clothoide.endPoint);

            // Vertex order: start of curve 1, its samples, the end of curve 1 carrying the arc
            // bulge, the end of curve 2, then curve 2's samples reversed. The bulge makes the
            // segment between the two curve ends the arc, and the reversal lets the path finish on
            // line2.
            polylineId = DrawPolyline(cl1.clothoide.startPoint).Value;
            AddPolylinePoints(cl1.GetClothoideDrawingPoints());
            AddPolylinePointWithBulge(cl1.clothoide.endPoint, circleEntity.GetBulge());
            AddPolylinePoint(cl2.clothoide.endPoint);
            var a = cl2.GetClothoideDrawingPoints();
            a.Reverse();
            AddPolylinePoints(a);

            Cl1 = cl1;
            Cl2 = cl2;
            Cir = circleEntity;
        }

        /// <summary>
        /// Takes the difference of the two direction angles, lifted into [0, 2π) by adding 360°
        /// when negative. Example: 0° and 300° give -300°, lifted to 60°, so the result is true.
        /// </summary>
        private bool isAngleOnTop(LineInfo l1, LineInfo l2)
        {
            double angle1 = l1.GetVector2d().Angle;
            double angle2 = l2.GetVector2d().Angle;
            double angleNew = angle2 - angle1;
            if (angleNew < 0)
            {
                angleNew = angleNew + Helper.DegreeToRad(360);
            }

            if (angleNew < Helper.DegreeToRad(180))
            {

                return true;
            }
            else
            {
                return false;
            }



        }


        /// <summary>
        /// Same integrals as ClothoideEntity, with A passed in so either curve's parameter can be
        /// used.
        /// </summary>
        public double CalculatePositionX(double length, double A)
        {
            double tolerance = 0.00000001;

            double result = SimpsonIntegrator.Integrate(x => Math.Cos((x * x) / (2 * A * A)), 0, length, tolerance);

            return result;
        }

        public double CalculatePositionY(double length, double A)
        {
            double tolerance = 0.00000001;

            double result = SimpsonIntegrator.Integrate(x => Math.Sin((x * x) / (2 * A * A)), 0, length, tolerance);

            return result;
        }

        /// <summary>
        /// Returns the Handle itself; CalculateCurves keeps only its Value in polylineId.
        /// </summary>
        private Handle DrawPolyline(Point2d point)
        {
            Database db = Helper.database;

            using (var tr = db.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl;
                acBlkTbl = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);


                BlockTableRecord acBlkTblRec;
                acBlkTblRec = (BlockTableRecord)tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                             OpenMode.ForWrite);

                var pLine = new Polyline();
                pLine.Color = Teigha.Colors.Color.FromRgb(230, 184, 92);
                pLine.AddVertexAt(0, point, 0, 0, 0);
                acBlkTblRec.AppendEntity(pLine);
                tr.AddNewlyCreatedDBObject(pLine, true);

                var acObjId = pLine.ObjectId;

                tr.Commit();
                return acObjId.Handle;
            }


        }

        private void AddPolylinePoint(Point2d point2D)
        {
            Database db = Helper.database;

            using (var tr = db.TransactionManager.StartTransaction())
            {
                var id = Helper.database.GetObjectId(false, new Handle(polylineId), 0);
                var pLine = tr.GetObject(id, OpenMode.ForWrite) as Polyline;

                pLine.AddVertexAt(pLine.NumberOfVertices, point2D, 0, 0, 0);
                tr.Commit();
            }
        }

        /// <summary>
        /// The bulge is set on the vertex just appended, so it bends the segment to the next vertex
        /// added.
        /// </summary>
        private void AddPolylinePointWithBulge(Point2d point2D, double bulge)
        {
            Database db = Helper.database;

            using (var tr = db.TransactionManager.StartTransaction())
            {
                var id = Helper.database.GetObjectId(false, new Handle(polylineId), 0);
                var pLine = tr.GetObject(id, OpenMode.ForWrite) as Polyline;

                pLine.AddVertexAt(pLine.NumberOfVertices, point2D, 0, 0, 0);

                pLine.SetBulgeAt(pLine.NumberOfVertices - 1, bulge);
                tr.Commit();
            }
        }
        private void AddPolylinePoints(List<Point2d> pointList)
        {
            Database acCurDb = Helper.database;
            using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
            {
                var acObjId = Helper.database.GetObjectId(false, new Handle(polylineId), 0);
                Polyline pLine = tr.GetObject(acObjId, OpenMode.ForWrite) as Polyline;
                foreach (var point2D in pointList)
                {
                    pLine.AddVertexAt(pLine.NumberOfVertices, point2D, 0, 0, 0);
                }
                tr.Commit();
            }
        }








    }
}
