using System;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.Geometry;

namespace Alvolor.Islands
{
    /// <summary>
    /// Abstract base class of the small islands.
    /// </summary>
    public abstract class SmallIslandAbstract : Island
    {
        protected SmallIslandAbstract(Editor e, Database d, LineInfo ml, LineInfo sl) : base(e, d, ml, sl)
        {
        }
    }

    /// <summary>
    /// This Class creates an small island with an high angle.
    /// It uses LineInfo and CircleInfo objects for the construction.
    /// For better readaility the constructions are numberend.
    /// </summary>
    internal class SmallIslandHighAngle : SmallIslandAbstract
    {
	    //Consts
	    private const double AngleOfAxisRotationConst = 6; // in gon
	    /// <summary>
	    /// 20 is added to the road width to get the offset of the bottom-line construction; for
	    /// example, a width of 6 gives 26.
	    /// </summary>
	    private const double RoadOffsetConst = 20; // in m
	    private const double MainCircleRadiusConst = 50; // in m
	    private const double CircleLineOffsetConst = 3; // in m
	    /// <summary>
	    /// This is the radius of both small rounding circles, at the top and the bottom-left of the
	    /// island.
	    /// </summary>
	    private const double IslandTopRadiusConst = 0.75; // radius of circle

        //variables Construction
        private double arcTurnRadius = 12; // radius of circle
        private double roadWidth; // in m
        private double roadWidthAndOffset;
        private CircleInfo mainCircle;
        private LineInfo lineCircleParOffset;
        private CircleInfo leftTurnCircle;
        private CircleInfo rightTurnCircle;
        private CircleInfo topIslandCircle;
        private LineInfo lineBottom;
        private CircleInfo botIslandCircle;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="e"></param>
        /// <param name="d"></param>
        /// <param name="ml"></param>
        /// <param name="sl"></param>
        public SmallIslandHighAngle(Editor e, Database d, LineInfo ml, LineInfo sl) : base(e, d, ml, sl)
        {
        }

        /// <summary>
        /// Methods for the construction of the island
        /// </summary>
        public override void CreateIsland()
        {
            // The order matters: each step reads the circles and lines built by the steps before
            // it. Step 4 has no method of its own; its arc is drawn inside DrawIsland.
            GetRoadWidth();
            CalculateMainCircle_1();
            CalculateCircleParallelLine_2();
            CalculateTurnCircles_3();
            CalculateLineLeftSide_5();
            CalculateBotIslandCircle_6();

            DrawIsland();
        }

        /// <summary>
        /// Calling static Class for the width of the road.
        /// </summary>
        public void GetRoadWidth()
        {
            roadWidth = RoadWidthDialog.SmallRoadWidth;
            roadWidthAndOffset = roadWidth + RoadOffsetConst;
        }

		/// <summary>
		/// The center of the mainline is moved to mainCircle.Radius away.
		/// In this direction is the center of the mainCircle.
		/// </summary>
		public void CalculateMainCircle_1()
        {
	        Vector2d offsetDirection = mainLine.GetVector2d(); // Startpunkt und Endpunkt vom Vector abziehen
			offsetDirection = offsetDirection.GetNormal(); // normalize vector
			offsetDirection = offsetDirection.GetPerpendicularVector(); // 90° drehen
			// The main line is shifted sideways by the road width and the secondary line by −50.
			// The point where they cross lies at the road width from one edge and 50 from the
			// other, and it becomes the centre of the 50 m circle.
			offsetDirection *= roadWidth;
			
			Line2d offsetMainLine = new Line2d(
				mainLine.StartPoint2D.Add(offsetDirection), mainLine.EndPoint2D.Add(offsetDirection));
			
			offsetDirection = secondaryLine.GetVector2d(); // Startpunkt und Endpunkt vom Vector abziehen
			offsetDirection = offsetDirection.GetNormal(); // normalize vector
			offsetDirection = offsetDirection.GetPerpendicularVector(); // 90° drehen
			offsetDirection *= MainCircleRadiusConst;
			offsetDirection *= -1; // Inverted direction
			
			Line2d offsetSecondaryLine = new Line2d(
				secondaryLine.StartPoint2D.Add(offsetDirection), secondaryLine.EndPoint2D.Add(offsetDirection));
			
			// Intersection point has to be the center of the circle
			Point2d[] intersectionPoints = offsetMainLine.IntersectWith(offsetSecondaryLine);
			// Only the first element is used; parallel offset lines give no point.
			mainCircle = new CircleInfo(intersectionPoints[0].ToPoint3d_Em(), MainCircleRadiusConst);

        }

        /// <summary>
        /// The line is built perpendicular to the mainline, starting at the mainCircle.
        /// Offset from mainLine, so that the inside of the kreisel is green.
        /// </summary>
        public void CalculateCircleParallelLine_2()
        {
	        Vector2d offsetDirection = mainLine.GetVector2d(); // Startpunkt und Endpunkt vom Vector abziehen
			offsetDirection = offsetDirection.GetNormal(); // normalize vector
			offsetDirection = offsetDirection.GetPerpendicularVector(); // 90° drehen
			offsetDirection *= roadWidth;
			
			Line2d offsetMainLine = new Line2d(
				mainLine.StartPoint2D.Add(offsetDirection), mainLine.EndPoint2D.Add(offsetDirection));
			
			CircularArc2d offsetCircle = new CircularArc2d(mainCircle.CenterPoint2D, mainCircle.Radius);
			
			// The Intersection with the side of secondaryline must be used
			Point2d[] intersectionPoints = offsetCircle.IntersectWith(offsetMainLine);
			Point2d intersectionCircle = intersectionPoints[0];
			// A line through the circle can meet it twice, and the crossing nearer the secondary
			// line's start is kept.
			if (secondaryLine.StartPoint2D.GetDistanceTo(intersectionPoints[0]) >
			    secondaryLine.StartPoint2D.GetDistanceTo(intersectionPoints[1]))
			{
				intersectionCircle = intersectionPoints[1];
			}
			
			// Starting point is based upon the intersection point and the perpendicular direction
			offsetDirection *= 5; // offset redundancy, because mainLine is always longer & normal just for safety
			Point2d startLinepoint = intersectionCircle + offsetDirection;
			
			// Pushing the points of circleParLine away from mainLine
			offsetDirection = mainLine.GetVector2d(); // Startpunkt und Endpunkt vom Vector abziehen
			offsetDirection = offsetDirection.GetNormal(); // normalize vector
			offsetDirection *= CircleLineOffsetConst;
			offsetDirection *= -1; // Inverted
			// Both points are moved 3 m back against the main line's direction, so the whole line
			// keeps its direction and sits 3 m from the circle point.
			intersectionCircle += offsetDirection;
			startLinepoint += offsetDirection;

            lineCircleParOffset = new LineInfo(intersectionCircle.ToPoint3d_Em(), 
	            startLinepoint.ToPoint3d_Em());
        }

        /// <summary>
        /// CalculateTurnCircles_3
        /// arcTurnRadius is moved away from Mainline and circleParLine.
        /// The cross point is the center of the left circle for the turning arcs.
        /// </summary>
        public void CalculateTurnCircles_3()
        {
	        Vector2d offsetDirection = mainLine.GetVector2d(); // Startpunkt und Endpunkt vom Vector abziehen
			offsetDirection = offsetDirection.GetNormal(); // normalize vector
			offsetDirection = offsetDirection.GetPerpendicularVector(); // 90° drehen
			offsetDirection *= arcTurnRadius;
			
			Line2d offsetMainLine = new Line2d(
				mainLine.StartPoint2D.Add(offsetDirection), mainLine.EndPoint2D.Add(offsetDirection));
			
			offsetDirection = lineCircleParOffset.GetVector2d(); // Startpunkt und Endpunkt vom Vector abziehen
			offsetDirection = offsetDirection.GetNormal(); // normalize vector
			offsetDirection = offsetDirection.GetPerpendicularVector(); // 90° drehen
			double distance = arcTurnRadius;
			offsetDirection *= distance;
			
			Line2d offsetParLine = new Line2d(
				lineCircleParOffset.StartPoint2D.Add(offsetDirection), lineCircleParOffset.EndPoint2D.Add(offsetDirection));
			
			// Left circle
			Point2d[] intersectionPoints = offsetMainLine.IntersectWith(offsetParLine);
			// This centre lies 12 from both the main line and the offset line, so a radius 12
			// circle around it touches both.
			leftTurnCircle = new CircleInfo(intersectionPoints[0].ToPoint3d_Em(), arcTurnRadius);
			
			// Right circle
			// Circle with the radius of mainCircle minus arcturnRadius to get the intersection.
			CircularArc2d offsetMainCircle = new CircularArc2d(mainCircle.CenterPoint2D, mainCircle.Radius - arcTurnRadius);
			intersectionPoints = offsetMainCircle.IntersectWith(offsetMainLine);
			
			// Implementing test, because CircularArc2d returns both cross point s or only one
			Point2d rightCircleCenterPoint = intersectionPoints[0];
			if (lineCircleParOffset.StartPoint2D.GetDistanceTo(intersectionPoints[0]) >
			    lineCircleParOffset.StartPoint2D.GetDistanceTo(intersectionPoints[1]))
			{
				rightCircleCenterPoint = intersectionPoints[1];
			}
			
			rightTurnCircle = new CircleInfo(rightCircleCenterPoint.ToPoint3d_Em(), arcTurnRadius);

			// Top Kreisel Circle
			CircularArc2d rightOffsetCircle = new CircularArc2d(
				leftTurnCircle.CenterPoint2D, leftTurnCircle.Radius - IslandTopRadiusConst);
			
			CircularArc2d leftOffsetCircle = new CircularArc2d(
				rightTurnCircle.CenterPoint2D, rightTurnCircle.Radius - IslandTopRadiusConst);

			intersectionPoints = rightOffsetCircle.IntersectWith(leftOffsetCircle);
			// Implementing test, because CircularArc2d returns both cross points or only one
			Point2d topCircleCenterPoint = intersectionPoints[0];
			if (lineCircleParOffset.StartPoint2D.GetDistanceTo(intersectionPoints[0]) >
			    lineCircleParOffset.StartPoint2D.GetDistanceTo(intersectionPoints[1]))
			{
				topCircleCenterPoint = intersectionPoints[1];
			}
			
			topIslandCircle = new CircleInfo(topCircleCenterPoint.ToPoint3d_Em(), IslandTopRadiusConst);
        }

        /// <summary>
        /// Calculating the bottom line of the Kreisel.
        /// </summary>
        public void CalculateLineLeftSide_5()
        {
	        Vector2d offsetDirection = mainLine.GetVector2d(); // Startpunkt und Endpunkt vom Vector abziehen
			offsetDirection = offsetDirection.GetNormal(); // normalize vector
			offsetDirection = offsetDirection.GetPerpendicularVector(); // 90° drehen
			offsetDirection *= roadWidthAndOffset;
			
			Line2d offsetMainLine = new Line2d(
				mainLine.StartPoint2D.Add(offsetDirection), mainLine.EndPoint2D.Add(offsetDirection));
			
			// Circel intersection
			CircularArc2d offsetCircle = new CircularArc2d(mainCircle.CenterPoint2D, mainCircle.Radius);
			Point2d[] intersectionPoints = offsetCircle.IntersectWith(offsetMainLine);
			
			// Implementing test, because CircularArc2d returns both cross points or only one
			Point2d intersectionLineCircle = intersectionPoints[0];
			if (lineCircleParOffset.EndPoint2D.GetDistanceTo(intersectionPoints[0]) >
			    lineCircleParOffset.EndPoint2D.GetDistanceTo(intersectionPoints[1]))
			{
				intersectionLineCircle = intersectionPoints[1];
			}
			// The tangent length from a point to a circle is √(d² − r²); for example, d = 13 and r
			// = 12 give 5. A circle of that radius around the point crosses the turn circle
			// exactly at the tangent points.
			double distance = intersectionLineCircle.GetDistanceTo( leftTurnCircle.CenterPoint2D);
			// Calculation for the other point on the line.
			// Pythagoros
			double distanceToCross = Math.Sqrt(Math.Pow(distance, 2) - Math.Pow(leftTurnCircle.Radius , 2));
			// Crossing the left circle
			CircularArc2d radiusCircle = new CircularArc2d(intersectionLineCircle, distanceToCross);
			CircularArc2d testRadiusCircle = new CircularArc2d(leftTurnCircle.CenterPoint2D, leftTurnCircle.Radius);
			
			intersectionPoints = radiusCircle.IntersectWith(testRadiusCircle);
			
			// Bottom Point of the island
			Point2d startLinepointEndpoint = lineCircleParOffset.StartPoint2D;
			Point2d endLinepoint = intersectionPoints[0];
			// Of the two tangent points, the one nearer the parallel line's start is used as the
			// bottom line's end.
			if (startLinepointEndpoint.GetDistanceTo(intersectionPoints[0]) >
			    startLinepointEndpoint.GetDistanceTo(intersectionPoints[1]))
			{
				endLinepoint = intersectionPoints[1];
			}

            // The line starts at the tangent point on the left turn circle and ends on the 50 m
            // circle. DrawIsland relies on this order.
            lineBottom = new LineInfo(endLinepoint.ToPoint3d_Em(), intersectionLineCircle.ToPoint3d_Em());
        }


        /// <summary>
        /// Circle at the bottom left.
        /// Circel is away from mainLine.
        /// </summary>
        public void CalculateBotIslandCircle_6()
        {
	        Vector2d offsetDirection = lineBottom.GetVector2d(); // Startpunkt und Endpunkt vom Vector abziehen
			offsetDirection = offsetDirection.GetNormal(); // normalize vector
			offsetDirection = offsetDirection.GetPerpendicularVector(); // 90° drehen
			offsetDirection *= IslandTopRadiusConst;
			
			// The bottom line is offset by 0.75 and crossed with a circle of 50 − 0.75 = 49.25.
			// This gives the centre of a 0.75 fillet that touches both the bottom line and the
			// main circle from inside.
			Line2d offsetBottomLine = new Line2d(
				lineBottom.StartPoint2D.Add(offsetDirection), lineBottom.EndPoint2D.Add(offsetDirection));

			// Circle to get intersectionPoint / Mittelpunkt of circle
			CircularArc2d offsetCircle = new CircularArc2d(
				mainCircle.CenterPoint2D, mainCircle.Radius - IslandTopRadiusConst);
			
			// The Intersection with endpoint for "lang", because the orientation is more to the mainCircle
			Point2d[] intersectionPoints = offsetCircle.IntersectWith(offsetBottomLine);
			Point2d intersectionBotCenter = intersectionPoints[0];
			if (lineBottom.EndPoint2D.GetDistanceTo(intersectionPoints[0]) >
			    lineBottom.EndPoint2D.GetDistanceTo(intersectionPoints[1]))
			{
				intersectionBotCenter = intersectionPoints[1];
			}
			
			botIslandCircle = new CircleInfo(intersectionBotCenter.ToPoint3d_Em(), IslandTopRadiusConst);
        }

        /// <summary>
        /// Calculating all arcs for the top left and right side and the bottom left side.
        /// Calculating the Lines for the bottom left.
        /// </summary>
        public void DrawIsland()
        {
			//Top Arc
			LineInfo line = new LineInfo(topIslandCircle.CenterPoint, leftTurnCircle.CenterPoint);
			Vector2d vector = line.GetVector2d();
			// These directions from the tip centre toward each turn centre are also the tangent
			// points, because the circles touch internally. They become the arc's start and end
			// angles, in radians.
			double angleStart = vector.Angle;
			line = new LineInfo(topIslandCircle.CenterPoint, rightTurnCircle.CenterPoint);
			vector = line.GetVector2d();
			double angleEnd = vector.Angle;

			DrawTopArc(angleStart, angleEnd);

			// Left and Right Side
			line = new LineInfo(lineBottom.StartPoint, leftTurnCircle.CenterPoint);
			vector = line.GetVector2d();
			double angleEndLeft = vector.Angle;
			line = new LineInfo(rightTurnCircle.CenterPoint, mainCircle.CenterPoint);
			vector = line.GetVector2d();
			double angleStartRight = vector.Angle;

			// The arc on the right turn circle runs from the top tangent to the main circle's
			// direction. The arc on the left turn circle runs from the bottom line's start to the
			// top tangent.
			DrawLeftAndRightArc(angleEnd, angleStartRight, angleEndLeft, angleStart);

			//Bottom Left Side
			// Perpendicular Line to bottomLine
			vector = lineBottom.GetVector2d();
			vector = vector.GetNormal(); // normalize vector
			vector = vector.GetPerpendicularVector(); // 90° drehen
			vector *= -1; // invertieren - jetzt an der anderen Seite

			// Line Botarc circle to intersection with bottomLine
			Line2d line2DWithAngle = new Line2d(botIslandCircle.CenterPoint2D, vector);
			Line2d lineNormalBottom = new Line2d(
				lineBottom.StartPoint2D, lineBottom.EndPoint2D);
			Point2d[] intersectionPoints = line2DWithAngle.IntersectWith(lineNormalBottom);
			Point2d intersectionBottomLineArc = intersectionPoints[0];
			
			// Left bottom part
			line = new LineInfo(botIslandCircle.CenterPoint, mainCircle.CenterPoint);
			vector = line.GetVector2d();
			double angleStartBottomLeft = vector.Angle;
			
			// This draws the straight edge up to the fillet tangent, and the 50 m arc from the
			// right turn circle's tangent to the fillet's tangent on the main circle.
			DrawLineAndArc(
				lineBottom.StartPoint, intersectionBottomLineArc.ToPoint3d_Em(),
				angleStartRight, angleStartBottomLeft); // mixture of steps 4 and 5

			line = new LineInfo(intersectionBottomLineArc.ToPoint3d_Em(), botIslandCircle.CenterPoint);
			vector = line.GetVector2d();
			double angleEndBottomLeft = vector.Angle; // 90° lower than the first
			
			DrawBotArc(angleStartBottomLeft, angleEndBottomLeft);
        }

		/// <summary>
        /// Calculating the top acr and drawing the arc in a new layer.
        /// </summary>
        /// <param name="startAngle"></param>
        /// <param name="endAngle"></param>
		private void DrawTopArc(double startAngle, double endAngle)
        {
	        //Drawing the Islands!!
			using (Transaction tr = database.TransactionManager.StartTransaction())
			{
				BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
				
				// Open the Block table record Model space for write
				BlockTableRecord btr = tr.GetObject(
					bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

				// Arcs
				Arc arc = new Arc(topIslandCircle.CenterPoint, topIslandCircle.Radius,
					startAngle, endAngle);
				
				btr.AppendEntity(arc);
				tr.AddNewlyCreatedDBObject(arc, true);

				// All island pieces go on this one layer. Each Draw method commits its own
				// transaction, so pieces drawn before a failing step stay in the drawing.
				arc.Layer = "123_Knoten_Inseln";
				tr.Commit();
			}
        }
        /// <summary>
        /// Calculating left and right arc and drawing the arc in a new layer.
        /// </summary>
        /// <param name="startAngleLeft"></param>
        /// <param name="endAngleLeft"></param>
        /// <param name="startAngleRight"></param>
        /// <param name="endAngleRight"></param>
		private void DrawLeftAndRightArc(double startAngleLeft, double endAngleLeft,
			double startAngleRight, double endAngleRight)
        {
	        //Drawing the Islands!!
			using (Transaction tr = database.TransactionManager.StartTransaction())
			{
				BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
				
				// Open the Block table record Model space for write
				BlockTableRecord btr = tr.GetObject(
					bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

				// Arcs
				Arc arcLeft = new Arc(rightTurnCircle.CenterPoint, rightTurnCircle.Radius,
					startAngleLeft, endAngleLeft);
				
				// Arcs
				Arc arcRight = new Arc(leftTurnCircle.CenterPoint, leftTurnCircle.Radius,
					startAngleRight, endAngleRight);
				
				btr.AppendEntity(arcLeft);
				tr.AddNewlyCreatedDBObject(arcLeft, true);

				btr.AppendEntity(arcRight);
				tr.AddNewlyCreatedDBObject(arcRight, true);
				
				arcLeft.Layer = "123_Knoten_Inseln";
				arcRight.Layer = "123_Knoten_Inseln";
				tr.Commit();
			}
        }
        /// <summary>
        /// Calculating the line and arc for the lower left part and drawing the lines and arc in a new layer.
        /// </summary>
        /// <param name="leftStart"></param>
        /// <param name="leftEnd"></param>
        /// <param name="startAngleRight"></param>
        /// <param name="endAngleRight"></param>
        private void DrawLineAndArc(Point3d leftStart, Point3d leftEnd, double startAngleRight, double endAngleRight)
        {
			//Drawing the Islands!!
			using (Transaction tr = database.TransactionManager.StartTransaction())
			{
				BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
				
				// Open the Block table record Model space for write
				BlockTableRecord btr = tr.GetObject(
					bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

				// Lines
				Line line = new Line(leftStart, leftEnd);

				// Arcs
				Arc arcRight = new Arc(mainCircle.CenterPoint, mainCircle.Radius,
					startAngleRight, endAngleRight);
				
				btr.AppendEntity(line);
				tr.AddNewlyCreatedDBObject(line, true);

				btr.AppendEntity(arcRight);
				tr.AddNewlyCreatedDBObject(arcRight, true);
				
				line.Layer = "123_Knoten_Inseln";
				arcRight.Layer = "123_Knoten_Inseln";
				tr.Commit();
			}
        }

		/// <summary>
        /// Calculating the lower bot arc and drawing the arc in a new layer.
        /// </summary>
        /// <param name="startAngle"></param>
        /// <param name="endAngle"></param>
		private void DrawBotArc(double startAngle, double endAngle)
		{
			using (Transaction tr = database.TransactionManager.StartTransaction())
			{
				BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
				
				// Open the Block table record Model space for write
				BlockTableRecord btr = tr.GetObject(
					bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

				// Arcs
				Arc arc = new Arc(botIslandCircle.CenterPoint, botIslandCircle.Radius,
					startAngle, endAngle);

				btr.AppendEntity(arc);
				tr.AddNewlyCreatedDBObject(arc, true);

				arc.Layer = "123_Knoten_Inseln";
				tr.Commit();
			}
        }
    }
}
