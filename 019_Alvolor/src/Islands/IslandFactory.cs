using System;
using System.Globalization;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.Geometry;

namespace Alvolor.Islands
{
    /// <summary>
    /// A static Class for creating islands.
    /// </summary>
    public static class IslandFactory
    {
        /// <summary>
        /// Shared editor and database; every public entry point reassigns them from the active
        /// document, and the private prompt helpers read them, so those helpers run only after an
        /// entry point has set them.
        /// </summary>
        private static Editor ed;
        private static Database db;

        /// <summary>
        /// Selecting a Line to get a LineInfo. When "2Points" is selected instead of selecting a line.
        /// It calls for additional methods for selecting the 2 points.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static LineInfo SelectLine(string text)
        {
            // Fetched on each call so the prompts go to whichever document is active now, not the
            // one active at an earlier call.
            ed = Application.DocumentManager.MdiActiveDocument.Editor;
            db = Application.DocumentManager.MdiActiveDocument.Database;
			
			LineInfo lineInfo = null;
            while (true)
            {
                //Creating the PromptEntityOptions object to get a Line Entity
                PromptEntityOptions peo = new PromptEntityOptions("\nLinie wählen für " + text + " oder: ");
                // The global name "2Points" and local "2P" let the user type either one at the
                // prompt to switch to picking two points.
                peo.Keywords.Add("2Points", "2P");

                // Prompt to select a line
                PromptEntityResult per = ed.GetEntity(peo);

                // Cancel, None or Error ends the selection with null; only an entity pick or the
                // keyword goes on.
                if (per.Status != PromptStatus.OK && per.Status != PromptStatus.Keyword)
                {
                    return null;
                }

                //Calling SelectPointsForLine method when "2Points" is the input
                if (per.Status == PromptStatus.Keyword)
                {
                    // The keyword path returns directly, so its result, possibly null, is never
                    // checked against the Line type below.
                    return SelectPointsForLine(text);
                }

                
                // A read-only transaction that is never committed, because the line's points are
                // only copied out.
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
	                // Convert the SelectedID into the dbObject
	                if (tr.GetObject(per.ObjectId, OpenMode.ForRead) is Line line) // replaces casting etc & the NULL-Check.
	                {
		                // Create new LineInfo Object with the start and end points in 3D space
		                lineInfo = new LineInfo(line.StartPoint, line.EndPoint);
	                    // Only a Line ends the loop; any other entity shows the message below and
	                    // prompts again, until a line is picked or the prompt is cancelled.
	                    break;
		            }
	            }

                ed.WriteMessage("\nGewähltes Objekt ist keine Linie!");
            }

			return lineInfo;
        }

        /// <summary>
        /// Selecting 2 points to create a LineInfo object.
        /// </summary>
        private static LineInfo? SelectPointsForLine(string text)
        {
            LineInfo? lineInfo = null;
            // Prompt for the start point
            PromptPointOptions ppo = new PromptPointOptions("\nStartpunkt der " + text + " wählen: ");
            // The 3D pick is flattened to 2D, so Z is dropped and the resulting LineInfo lies at Z
            // = 0.
            PromptPointResult ppr = ed.GetPoint(ppo);

            if (ppr.Status != PromptStatus.OK)
            {
				return lineInfo;
            }
            Point2d startPoint = ppr.Value.ToPoint2d_Em();

            // Prompt for the endpoint
            ppo = new PromptPointOptions("\nEndpunkt der " + text + " wählen: ");
            ppr = ed.GetPoint(ppo);

            if (ppr.Status != PromptStatus.OK)
            {
	            return lineInfo;
            }
            Point2d endpoint = ppr.Value.ToPoint2d_Em();

            // Create new LineInfo Object with the start and end points in 3D space
            lineInfo = new LineInfo(endpoint.ToPoint3d_Em(), startPoint.ToPoint3d_Em());

            return lineInfo;
        }


        /// <summary>
        /// Selecting a Circle to get a CircleInfo. When "CenterAndRadus" is selected instead of selecting a circle.
        /// It calls for additional methods for selecting the center point and radius.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static CircleInfo? SelectCircle(string text)
        {
            ed = Application.DocumentManager.MdiActiveDocument.Editor;
            db = Application.DocumentManager.MdiActiveDocument.Database;
			
			CircleInfo? circleInfo = null;
			// This loop repeats until a Circle is picked, the keyword is chosen, or the prompt is
			// cancelled.
			while (true) // to get at least on valid Circle
            {
                //Creating the PromptEntityOptions object to get a Circle Entity
                PromptEntityOptions peo = new PromptEntityOptions(text);
                peo.Keywords.Add("CenterAndRadius", "CR");

                // Prompt to select a circle
                PromptEntityResult per = ed.GetEntity(peo);

                if (per.Status != PromptStatus.OK && per.Status != PromptStatus.Keyword)
                {
                    return null;
                }

                //Calling SelectPointsForCircle method when "CenterAndRadius" is the input
                if (per.Status == PromptStatus.Keyword)
                {
                    return SelectPointsForCircle();
                }
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
	                // Convert the SelectedID into the dbObject
	                if (tr.GetObject(per.ObjectId, OpenMode.ForRead) is Circle circle) // replaces casting etc & the NULL-Check.
	                {
		                // Create new CircleInfo Object with the center point and radius
		                circleInfo = new CircleInfo(circle.Center, circle.Radius);
		                break;
		            }
                }

                ed.WriteMessage("\nGewähltes Objekt ist kein Kreis!");
            }

			return circleInfo;
        }


        /// <summary>
        /// Selecting a center point and radius to create a CircleInfo object.
        /// </summary>
        private static CircleInfo? SelectPointsForCircle()
        {
            CircleInfo? circleInfo = null;
			// Prompt for the center point
			PromptPointOptions ppo = new PromptPointOptions("\nKreis Zentrum wählen: ");
            PromptPointResult ppr = ed.GetPoint(ppo);

            if (ppr.Status != PromptStatus.OK)
            {
	            return circleInfo;
            }
            // As with the line points, Z is dropped and the centre ends up at Z = 0.
            Point2d centerPoint = ppr.Value.ToPoint2d_Em();

            double radius;
            // Prompt for the radius
            while (true)
            {
                // "Radius:" is used instead of "Radius" because otherwise the dialog would translate this keyword
                PromptStringOptions pso = new PromptStringOptions("Radius:");
                PromptResult pr  = ed.GetString(pso);
                if (pr.Status != PromptStatus.OK)
                {
	                return circleInfo;
                }
                // A comma is turned into a point before an invariant-culture parse, so "12,5" and
                // "12.5" both give 12.5. NumberStyles.Any also accepts group separators, so
                // "1,000" becomes "1.000" and parses as 1. Zero and negative values pass this
                // check unchanged.
                if (double.TryParse(pr.StringResult.Replace(',','.'), NumberStyles.Any, CultureInfo.InvariantCulture, out radius))
                {
	                break;
                }
                // Text that cannot be parsed asks again; the loop ends on a parsable value or when
                // the prompt is not answered with text.
                ed.WriteMessage("\nBitte eine “Zahl” eingeben!");
            }

            // Create new CircleInfo Object with the center point and radius
            circleInfo = new CircleInfo(centerPoint.ToPoint3d_Em(), radius);

            return circleInfo;
        }

        /// <summary>
        /// Creating a SmallIsland Object based upon the input lines.
        /// Selecting the correct SmallIsland class based upon the calculated angle.
        /// </summary>
        /// <param name="lineMain"></param>
        /// <param name="lineSecondary"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static Island? CreateSmallIsland(LineInfo lineMain, LineInfo lineSecondary, ref double angle)
        {
            ed = Application.DocumentManager.MdiActiveDocument.Editor;
            db = Application.DocumentManager.MdiActiveDocument.Database;
			
			// CalculatePointsAndAngle may swap the points of both lines, so the caller's LineInfo
			// objects are reoriented before the island is built, and the angle goes back through
			// the ref parameter.
			if (!HaveIntersection(lineMain, lineSecondary))
			{
				ed.WriteMessage("\nDie Linien sind parallel!");
				return null;
			}
			angle = CalculatePointsAndAngle(lineMain, lineSecondary);

            Island island = CreateSmallIslandObject(angle, lineMain, lineSecondary, db, ed);

            return island;
        }

        /// <summary>
        /// Creating a BigIsland Object based upon the input lines.
        /// Selecting the correct BigIsland class based upon the calculated angle.
        /// </summary>
        /// <param name="lineMain"></param>
        /// <param name="lineSecondary"></param>
        /// <param name="angle"></param>
        /// <param name="triangleStatus"></param>
        /// <param name="isTriangle"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Island? CreateBigIsland(LineInfo lineMain, LineInfo lineSecondary, ref double angle, bool triangleStatus, int isTriangle, double value)
        {
            ed = Application.DocumentManager.MdiActiveDocument.Editor;
            db = Application.DocumentManager.MdiActiveDocument.Database;

            if (!HaveIntersection(lineMain, lineSecondary))
            {
                ed.WriteMessage("\nDie Linien sind parallel!");
                return null;
            }
            angle = CalculatePointsAndAngle(lineMain, lineSecondary);

            Island island = CreateBigIslandObject(angle, lineMain, lineSecondary, db, ed);

            // Triangle settings apply only when triangleStatus is true. isTriangle 1 sets the mode
            // alone, 2 also sets the fixed value, and any other value leaves the island's
            // defaults.
            if (triangleStatus)
            {
                if (isTriangle == 1)
                {
                    (island as BigIslandMidAngle).CreateTriangleIsland = isTriangle;
                }else if (isTriangle == 2)
                {
                    (island as BigIslandMidAngle).CreateTriangleIsland = isTriangle;
                    (island as BigIslandMidAngle).FixedValueTriangle = value;
                }
            }

            return island;
        }

        /// <summary>
        /// Based upon the angle, this method creates a SmallIsland Object.
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="lineMain"></param>
        /// <param name="lineSeconary"></param>
        /// <param name="db"></param>
        /// <param name="ed"></param>
        /// <returns></returns>
        private static Island CreateSmallIslandObject(double angle, LineInfo lineMain, LineInfo lineSeconary, Database db, Editor ed)
        {
            // The bounds 80 and 120 are compared in the unit returned by RadToGon. Values of
            // exactly 80 or 120 fall to the mid-angle class.
            double angleDegree = angle.RadToGon();

            if (angleDegree < 80)
            {
                return new SmallIslandLowAngle(ed, db, lineMain, lineSeconary);
            }

            if (angleDegree > 120)
            {
                return new SmallIslandHighAngle(ed, db, lineMain, lineSeconary);
            }

            return new SmallIslandMidAngle(ed, db, lineMain, lineSeconary);

        }

        /// <summary>
        /// Based upon the angle, this method creates a BigIsland Object.
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="lineMain"></param>
        /// <param name="lineSeconary"></param>
        /// <param name="db"></param>
        /// <param name="ed"></param>
        /// <returns></returns>
        private static Island CreateBigIslandObject(double angle, LineInfo lineMain, LineInfo lineSeconary, Database db, Editor ed)
        {
            // These are the same thresholds as for the small islands, so both island sizes switch
            // construction at the same angles.
            double angleDegree = angle.RadToGon();

            if (angleDegree < 80)
            {
                return new BigIslandLowAngle(ed, db, lineMain, lineSeconary);
            }

            if (angleDegree > 120)
            {
                return new BigIslandHighAngle(ed, db, lineMain, lineSeconary);
            }

            return new BigIslandMidAngle(ed, db, lineMain, lineSeconary);
        }

        /// <summary>
        /// The secondary is always moved (rotation and translation) to be at the same spot as the main
        /// to evaluate the relative angle between the two lines.
        /// </summary>
        /// <returns>The relative angle between the two lines in radians</returns>
        public static double CalculatePointsAndAngle(LineInfo lineMain, LineInfo lineSeondary)
        {
            // Lines as infinit object
            Line2d lineInfiniteMain = new Line2d(lineMain.StartPoint2D, lineMain.EndPoint2D);
            Line2d lineInfiniteSecondary = new Line2d(lineSeondary.StartPoint2D, lineSeondary.EndPoint2D);

            // Find intersection point
            Point2d[] intersectionPoints = lineInfiniteMain.IntersectWith(lineInfiniteSecondary);

            // Move secondary to main
            // Check if the start point of the secondary line is closer to the intersection point
            if(lineSeondary.StartPoint2D.GetDistanceTo(intersectionPoints[0]) > lineSeondary.EndPoint2D.GetDistanceTo(intersectionPoints[0]))
            {
                // SwapPoints changes the caller's object, and that orientation stays in place for
                // the island classes.
                lineSeondary.SwapPoints();
            }

            // Calculate the relative angle:
            // Move secondary line (only) through translation and rotation to main line
            LineSegment2d secondaryLineInfo = new LineSegment2d(lineMain.StartPoint2D, lineMain.EndPoint2D);
            Vector2d translationVector = lineSeondary.GetVector2d();
            double angleBetween = translationVector.Angle;

            // Translation (and rotation) to x-axis
            secondaryLineInfo.TransformBy(Matrix2d.Rotation(-angleBetween, intersectionPoints[0]));

            // Make secondary line start at y-axis
            if (secondaryLineInfo.StartPoint.Y < secondaryLineInfo.EndPoint.Y)
            {
                lineMain.SwapPoints();
            }

            // Move main line to data.Secondary
            // Translation (and rotation) to secondary line
            secondaryLineInfo = new LineSegment2d(lineSeondary.StartPoint2D, lineSeondary.EndPoint2D);
            translationVector = lineMain.GetVector2d();
            angleBetween = translationVector.Angle;

            // Translation and rotation
            secondaryLineInfo.TransformBy(Matrix2d.Rotation(-angleBetween, intersectionPoints[0]));

            // Rotate by 180 degrees
            secondaryLineInfo.TransformBy(Matrix2d.Rotation(Math.PI, intersectionPoints[0]));
            translationVector = new Vector2d(
                secondaryLineInfo.StartPoint.X - secondaryLineInfo.EndPoint.X,
                secondaryLineInfo.StartPoint.Y - secondaryLineInfo.EndPoint.Y);

            return translationVector.Angle;
        }


        internal static bool HaveIntersection(LineInfo lineMain, LineInfo lineSecondary)
        {
            Point2d[] points = new Line2d(lineMain.StartPoint2D, lineMain.EndPoint2D)
                .IntersectWith(new Line2d(lineSecondary.StartPoint2D, lineSecondary.EndPoint2D));
            return points != null && points.Length > 0;
        }

        public static Island CreateCircleIsland(LineInfo lineMain, CircleInfo circleMain)
        {
            ed = Application.DocumentManager.MdiActiveDocument.Editor;
            db = Application.DocumentManager.MdiActiveDocument.Database;


            // Make main start at point near circle
            // Check if the start point of the main line is closer to the intersection point
            // Implementet, because of pointycheck
            if (circleMain.CenterPoint2D.GetDistanceTo(lineMain.StartPoint2D) > circleMain.CenterPoint2D.GetDistanceTo(lineMain.EndPoint2D))
            {
                lineMain.SwapPoints();
            }


            // The same line is passed as both the main and the secondary line; the circle takes
            // the place of the second road edge.
            Island island = new CircleIsland(ed, db, lineMain, lineMain, circleMain);
            return island;
        }

    }
}
