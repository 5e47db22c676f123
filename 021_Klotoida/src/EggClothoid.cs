/*
 * Asks the user for two circles or arcs and derives the gap D between them. It then solves,
 * computes points and draws the egg clothoid through EggCalculationNew, and prints A on the
 * command line. The first pick becomes R1, so it must be the larger, enclosing circle for the
 * solver's square-root estimate to be real.
 */
using System;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Klotoida
{
    internal class EggClothoid
    {
        public void Start()
        {
            CircularArc2d firstCircle = SelectCircle();
            CircularArc2d secondCircle = SelectCircle();
            // Cancelling either prompt ends the command with nothing drawn.
            if (firstCircle == null || secondCircle == null) return;

            double D = firstCircle.Radius - secondCircle.Radius - firstCircle.Center.GetDistanceTo(secondCircle.Center);
            double sqrt2 = (firstCircle.Radius * secondCircle.Radius / (firstCircle.Radius - secondCircle.Radius));
            double A = Math.Sqrt(Math.Sqrt(24 * D * Math.Pow(sqrt2, 3)));

            EggCalculationNew myEgg = new EggCalculationNew(firstCircle.Radius, secondCircle.Radius, D, firstCircle, secondCircle, false);
            double value = myEgg.ClothoidParametar();
            // CalcPoints sets the clothoid origin that Draw depends on, so it must run first.
            myEgg.CalcPoints();
            myEgg.Draw();

            var line = Application.DocumentManager.MdiActiveDocument.Editor;
            line.WriteMessage("\nA = " + value.ToString());
        }

        /// <summary>
        /// Repeats the prompt until a Circle or Arc is picked. An arc contributes its full
        /// supporting circle. Any status other than OK or Keyword returns null.
        /// </summary>
        public CircularArc2d SelectCircle()
        {
            var line = Application.DocumentManager.MdiActiveDocument.Editor;
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            CircularArc2d circleInfo = null;

            while (true)
            {
                PromptEntityOptions hehe = new PromptEntityOptions("Select circle or arc: ");
                PromptEntityResult rs = line.GetEntity(hehe);
                if (rs.Status != Bricscad.EditorInput.PromptStatus.OK && rs.Status != Bricscad.EditorInput.PromptStatus.Keyword) return null;

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // Try to retrieve the selected object as a circle, then as an arc
                    Circle circle = tr.GetObject(rs.ObjectId, OpenMode.ForRead) as Circle;
                    if (circle != null)
                    {
                        circleInfo = new CircularArc2d(Utility.Helper.ToPoint2d_Em(circle.Center), circle.Radius);
                        break;
                    }

                    Arc arc = tr.GetObject(rs.ObjectId, OpenMode.ForRead) as Arc;
                    if (arc != null)
                    {
                        circleInfo = new CircularArc2d(Utility.Helper.ToPoint2d_Em(arc.Center), arc.Radius);
                        break;
                    }
                }
                line.WriteMessage("\nSelected entity is not a circle or arc!");
            }

            return circleInfo;
        }


    }
}
