/*
 * Draws the same rounded triangle outline as TriangleFixedIsland, but finds its corners
 * differently. The touching circle's radius comes from the angle between the roads, and its center
 * comes from crossing an offset line with a circle. The bottom corner then comes from crossing two
 * circles. CreateIsland runs every step in order with no early exit, and each line or arc is
 * committed in its own transaction.
 */
using System;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.PlottingServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Alvolor.Islands
{
	public class TriangleIsland : Island
	{
		/// <summary>
		/// Radius of the bottom corner circle. It is also part of the 5.5 + 0.5 clearance around
		/// the touching circle.
		/// </summary>
		private const double IslandBotRadiusConst = 0.5;

		private readonly double bigRoadBot;

		private CircleInfo bigIslandCircle;
		private Point2d bigIslandBottomPoint;
		private CircleInfo mlaHelperCircle;

		private CircleInfo mraCircle;
		private CircleInfo bigIslandBottomCircle;
		/// <summary>
		/// Replaced with bigRoadBot in CalculateMra before it is read.
		/// </summary>
		private double deltaRadius = 5;

		private double anngleBetweenRoads;
		private CircleInfo botIslandCircle;
		private LineInfo rightBotLine;
		private LineInfo leftBotLine;
		private LineInfo topLine;
		private CircleInfo leftIslandCircle;
		private CircleInfo rightIslandCircle;

		private double roadTypeOffset = 0.5;

		/// <summary>
		/// Only four of the transfer fields are copied; fixedValue is not read.
		/// </summary>
		public TriangleIsland(Editor e, Database d, LineInfo ml, LineInfo sl, TriangleTransferFields transferObject) :
			base(e, d, ml, sl)
		{
			this.bigIslandCircle = transferObject.bigIslandCircle;
			this.bigIslandBottomPoint = transferObject.bigIslandBottomPoint;
			this.anngleBetweenRoads = transferObject.angleBetweenRoads;
			this.bigRoadBot = transferObject.bigRoadBot;
		}

		public override void CreateIsland()
		{
			// The order matters: CalculateCircleIntersectPoint needs mraCircle, and the bottom
			// lines need the bottom corner that it computes.
			CalculateHelperCircles();
			CalculateMra();
			CalculateCircleIntersectPoint();
			CalculateBottomLines();
			CalculateTopLineAndCircles();
			DrawIsland();
		}

		private void CalculateHelperCircles()
		{
			// Same helper radii as in TriangleFixedIsland: big radius + 6.5 for the corner's path,
			// and 5.5 around the bottom point.
			mlaHelperCircle = new CircleInfo(this.bigIslandCircle.CenterPoint, bigIslandCircle.Radius + 6 +
			                                                                   IslandBotRadiusConst);

			bigIslandBottomCircle = new CircleInfo(this.bigIslandBottomPoint.ToPoint3d_Em(), 5.5);
		}

		/// <summary>
		/// Takes the angle through Helper.RadToGon. Values of 100 or more give 25, and smaller
		/// values give a quarter of the value; for example, 60 gives 15. Both branches give 25 at
		/// exactly 100, so the radius has no jump there.
		/// </summary>
		private double GetRraRadius()
		{
			double gon = Helper.RadToGon(anngleBetweenRoads);

			if (gon >= 100)
			{
				return 25;
			}

			return (gon/4.0);
		}

		private void CalculateMra()
		{
			double radiusOfRra = GetRraRadius();
			// With deltaRadius equal to bigRoadBot, the offset below is 2·bigRoadBot + r. The
			// center therefore sits r beyond the line at 2·bigRoadBot.
			deltaRadius = bigRoadBot;

            // Creating OffsetMainLine
            Line2d offsetMainLine = this.mainLine.GetOffsetLine2d(bigRoadBot + deltaRadius + radiusOfRra);

			// Radius 5.5 + r around the bottom point, so a circle of radius r centered on it
			// touches bigIslandBottomCircle from outside.
			CircularArc2d circleRRa = new CircularArc2d(this.bigIslandBottomCircle.CenterPoint2D, this.bigIslandBottomCircle.Radius + radiusOfRra);
			
			Point2d[] intersectionPoints = circleRRa.IntersectWith(offsetMainLine);

			Vector2d vectorMainLine = this.mainLine.GetVector2d().GetNormal();
			
			// Reference point 50 units along the main line. GetCloserPoint uses it to choose
			// between the two crossings.
			Point2d nearestPointToMainLine = this.mainLine.StartPoint2D + vectorMainLine*50;

			Point2d pointOnOffsetMainLine = Helper.GetCloserPoint(intersectionPoints, nearestPointToMainLine);

			mraCircle = new CircleInfo(pointOnOffsetMainLine.ToPoint3d_Em(), radiusOfRra);
		}

		/// <summary>
		/// The bottom corner center is where a circle of radius bigIslandCircle.Radius + 6.5 meets
		/// a circle of radius r + 6 around the touching circle's center. This leaves the 0.5 corner
		/// 6 from the big island circle and 5.5 from the touching circle. For example, r = 15 gives
		/// 21.
		/// </summary>
		private void CalculateCircleIntersectPoint()
		{
			CircularArc2d circleMla = new CircularArc2d(mlaHelperCircle.CenterPoint2D, mlaHelperCircle.Radius);
			CircularArc2d circleMra = new CircularArc2d(mraCircle.CenterPoint2D, mraCircle.Radius + 5.5 + IslandBotRadiusConst);
			Point2d[] intersectionPoints = circleMla.IntersectWith(circleMra);
			Vector2d vectorMainLine = this.mainLine.GetVector2d().GetNormal();
			// Reference point 10 units along the main line, used to choose between the two circle
			// crossings.
			Point2d nearestPointToMainLine = this.mainLine.StartPoint2D + vectorMainLine*10;

			Point2d pointInBetween = Helper.GetCloserPoint(intersectionPoints, nearestPointToMainLine);

			botIslandCircle = new CircleInfo(pointInBetween.ToPoint3d_Em(), IslandBotRadiusConst);
		}

		/// <summary>
		/// Each edge is 20 units long and tangent to the bottom corner. The left edge aims at
		/// mraCircle's center and the right edge at mlaHelperCircle's center, with opposite
		/// perpendiculars.
		/// </summary>
		private void CalculateBottomLines()
		{
			// LEFT LINE

			// Left MAIN LINE
			LineInfo mainLineLeft = new LineInfo(this.botIslandCircle.CenterPoint, mraCircle.CenterPoint);

			Vector2d vectorMainLineLeft = mainLineLeft.GetVector2d();
			vectorMainLineLeft = vectorMainLineLeft.GetNormal();
			var rotatedVectorLeftMax = vectorMainLineLeft.GetPerpendicularVector();
			Line2d mainLineLeft2d = mainLineLeft.GetLine2d();

			// Intersection Point for LEFT MAIN LINE
			var circleMLLeftMax = new CircularArc2d(botIslandCircle.CenterPoint2D, botIslandCircle.Radius);
			Point2d[] intersectionPointsLeftMax = circleMLLeftMax.IntersectWith(mainLineLeft2d);
			Point2d nearestPointLeftMax = Helper.GetCloserPoint(intersectionPointsLeftMax, mraCircle.CenterPoint2D);

			// LEFT END POINT
			Point2d endPointLeftMax = nearestPointLeftMax + (rotatedVectorLeftMax * 20);

			// EndPoint is the tangent point on the corner circle, which DrawIsland uses for the
			// arc limits and the drawn edge.
			this.leftBotLine = new LineInfo(endPointLeftMax.ToPoint3d_Em(), nearestPointLeftMax.ToPoint3d_Em());


			// RIGHT LINE

			// Right MAIN LINE
			LineInfo mainLineRight = new LineInfo(this.botIslandCircle.CenterPoint, this.mlaHelperCircle.CenterPoint);

			Vector2d vectorMainLineRight = mainLineRight.GetVector2d();
			vectorMainLineRight = vectorMainLineRight.GetNormal();
			var rotatedVectorRightMax = vectorMainLineRight.GetPerpendicularVector();
			rotatedVectorRightMax = rotatedVectorRightMax * (-1);
			Line2d mainLineRight2d = mainLineRight.GetLine2d();

			// Intersection Point for Right MAIN LINE
			Point2d[] intersectionPointsRightMax = circleMLLeftMax.IntersectWith(mainLineRight2d);
			Point2d nearestPointRightMax = Helper.GetCloserPoint(intersectionPointsRightMax, this.mlaHelperCircle.CenterPoint2D);

			// Right END POINT
			Point2d endPointRightMax = nearestPointRightMax + (rotatedVectorRightMax * 20);

			this.rightBotLine = new LineInfo(endPointRightMax.ToPoint3d_Em(), nearestPointRightMax.ToPoint3d_Em());
		}

		/// <summary>
		/// The top corner centers are where shifted copies of the top edge and bottom edges cross,
		/// 0.5 from each. The first intersection is taken, so the lines must cross.
		/// </summary>
		private void CalculateTopLineAndCircles()
		{
			this.topLine = this.mainLine.GetOffsetLineInfo(bigRoadBot + roadTypeOffset);
			// Line & Circle TopLineLeft
			Line2d offsetTopLine = this.topLine.GetOffsetLine2d(.5);
			Line2d offsetLeftLine = this.leftBotLine.GetOffsetLine2d(-.5);
			Line2d offsetRightLine = this.rightBotLine.GetOffsetLine2d(.5);

			Point2d[] intersectionPoint = offsetTopLine.IntersectWith(offsetLeftLine);

			this.leftIslandCircle = new CircleInfo(intersectionPoint[0].ToPoint3d_Em(), .5);

			// Line & Circle TopLineRight
			intersectionPoint = offsetTopLine.IntersectWith(offsetRightLine);

			this.rightIslandCircle = new CircleInfo(intersectionPoint[0].ToPoint3d_Em(), .5);
		}

		/// <summary>
		/// Draws the corner arc and edges in the same order as TriangleFixedIsland, using the
		/// perpendicular feet from each top corner center as contact points.
		/// </summary>
		public void DrawIsland()
		{
			LineInfo line = new LineInfo(this.leftBotLine.EndPoint, this.botIslandCircle.CenterPoint);
			Vector2d v = line.GetVector2d();
			Double start_angle = v.Angle;

			line = new LineInfo(this.rightBotLine.EndPoint, this.botIslandCircle.CenterPoint);
			v = line.GetVector2d();
			Double end_angle = v.Angle;

			// The limits are the angles of the lines joining each bottom edge's tangent end with
			// the corner center, swept counterclockwise.
			this.DrawArc(start_angle, end_angle, this.botIslandCircle.CenterPoint, this.botIslandCircle.Radius);

			// Line & Circle BottomLineLeft
			v = this.leftBotLine.GetVector2d();
			v = v.GetNormal();
			v = v.GetPerpendicularVector();
			Line2d leftLine = new Line2d(this.leftIslandCircle.CenterPoint2D, v);
			Line2d leftBotLine = new Line2d(this.leftBotLine.StartPoint2D, this.leftBotLine.EndPoint2D);

			Point2d[] intersectionPoints = leftLine.IntersectWith(leftBotLine);
			Point2d leftGcLine = intersectionPoints[0];

			// Line & Circle BottomLineRight
			v = this.rightBotLine.GetVector2d();
			v = v.GetNormal();
			v = v.GetPerpendicularVector();
			v = v * (-1);
			Line2d rightLine = new Line2d(this.rightIslandCircle.CenterPoint2D, v);
			Line2d rightBotLine = new Line2d(this.rightBotLine.StartPoint2D, this.rightBotLine.EndPoint2D);

			intersectionPoints = rightLine.IntersectWith(rightBotLine);
			Point2d rightGcLine = intersectionPoints[0];

			// The bottom edges run from the bottom corner to the top corner's contact point.
			this.DrawLine(this.leftBotLine.EndPoint, leftGcLine.ToPoint3d_Em());
			this.DrawLine(this.rightBotLine.EndPoint, rightGcLine.ToPoint3d_Em());


			// Top Line
			// Line & Circle TopLineLeft
			v = this.topLine.GetVector2d();
			v = v.GetNormal();
			v = v.GetPerpendicularVector();
			// Shared by both top corners, whose perpendicular feet on topLine bound the drawn top
			// edge.
			v = v * (-1);
			leftLine = new Line2d(this.leftIslandCircle.CenterPoint2D, v);
			Line2d topLine = this.topLine.GetLine2d();

			intersectionPoints = leftLine.IntersectWith(topLine);
			Point2d leftTopLine = intersectionPoints[0];

			// Line & Circle TopLineRight
			rightLine = new Line2d(this.rightIslandCircle.CenterPoint2D, v);

			intersectionPoints = rightLine.IntersectWith(topLine);
			Point2d rightTopLine = intersectionPoints[0];

			this.DrawLine(leftTopLine.ToPoint3d_Em(), rightTopLine.ToPoint3d_Em());

			line = new LineInfo(leftTopLine.ToPoint3d_Em(), this.leftIslandCircle.CenterPoint);
			v = line.GetVector2d();
			start_angle = v.Angle;

			line = new LineInfo(leftGcLine.ToPoint3d_Em(), this.leftIslandCircle.CenterPoint);
			v = line.GetVector2d();
			end_angle = v.Angle;

			this.DrawArc(start_angle, end_angle, this.leftIslandCircle.CenterPoint, this.leftIslandCircle.Radius);

			// The right corner reverses the angle order. Arc always sweeps counterclockwise, so
			// swapping the angles selects the other arc.
			line = new LineInfo(rightGcLine.ToPoint3d_Em(), this.rightIslandCircle.CenterPoint);
			v = line.GetVector2d();
			start_angle = v.Angle;

			line = new LineInfo(rightTopLine.ToPoint3d_Em(), this.rightIslandCircle.CenterPoint);
			v = line.GetVector2d();
			end_angle = v.Angle;

			this.DrawArc(start_angle, end_angle, this.rightIslandCircle.CenterPoint, this.rightIslandCircle.Radius);
		}

		/// <summary>
		/// Commits one red arc on layer 123_Knoten_Inseln per transaction, so pieces drawn before a
		/// failure stay in the drawing.
		/// </summary>
		private void DrawArc(double startAngle, double endAngle, Point3d centerPoint, double radius)
		{
			using (Transaction tr = database.TransactionManager.StartTransaction())
			{
				var blockTable = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
				var modelSpace =
					tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

				Arc arc = new Arc(centerPoint, radius, startAngle, endAngle);
				arc.Color = Color.FromRgb(255, 0, 0);
				modelSpace.AppendEntity(arc);
				tr.AddNewlyCreatedDBObject(arc, true);
				arc.Layer = "123_Knoten_Inseln";
				tr.Commit();
			}
		}

		/// <summary>
		/// Commits one red line on layer 123_Knoten_Inseln per transaction.
		/// </summary>
		private void DrawLine(Point3d startPoint, Point3d endPoint)
		{
			using (Transaction tr = database.TransactionManager.StartTransaction())
			{
				var blockTable = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
				var modelSpace =
					tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

				Line line = new Line(startPoint, endPoint);
				line.Color = Color.FromRgb(255, 0, 0);
				modelSpace.AppendEntity(line);
				tr.AddNewlyCreatedDBObject(line, true);
				
				line.Layer = "123_Knoten_Inseln";

				tr.Commit();
			}
		}

		/// <summary>
		/// Appends a red circle to model space in its own transaction and leaves Layer unset,
		/// unlike DrawArc and DrawLine.
		/// </summary>
		private void DrawCircle(Point3d centerPoint, double radius)
		{
			using (Transaction tr = this.database.TransactionManager.StartTransaction())
			{
				var blockTable = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
				var modelSpace =
					tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

				Circle circle = new Circle();
				circle.Center = centerPoint;
				circle.Radius = radius;
				circle.Color = Color.FromRgb(255, 0, 0);
				modelSpace.AppendEntity(circle);
				tr.AddNewlyCreatedDBObject(circle, true);
				tr.Commit();
			}
		}
	}
}
