/*
 * Builds a rounded triangle from a main line and the values passed in through
 * TriangleTransferFields, then draws it as red lines and arcs in model space. CreateIsland runs
 * fixed steps in order, and each step fills fields that the next one reads. The steps are: helper
 * circles and a line at twice bigRoadBot, the small bottom corner, the largest circle that touches
 * that line and two helper circles, two tangent bottom edges, a top edge with two rounded corners,
 * and finally the drawing. If no touching circle is found, the run ends before anything is drawn.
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
	/// <summary>
	/// Uses mainLine and database from Island. Every other field below is valid only after
	/// CreateIsland has run its steps in order.
	/// </summary>
	public class TriangleFixedIsland : Island
	{
		/// <summary>
		/// Radius of the bottom corner circle. It also enters the helper radii: 0.5 + 5.5 = 6 for
		/// botIslandHelperCircle, and bigIslandCircle.Radius + 6 + 0.5 for mlaHelperCircle.
		/// </summary>
		private const double IslandBotRadiusConst = 0.5;

		/// <summary>
		/// Base distance from the main line. It is doubled for parallelLineToMain and added to
		/// fixedValueTriangle to place the bottom corner.
		/// </summary>
		private readonly double bigRoadBot;

		private CircleInfo bigIslandCircle;
		private Point2d bigIslandBottomPoint;
		private CircleInfo mlaHelperCircle;

		private CircleInfo mraCircle;
		private CircleInfo bigIslandBottomCircle;
		private double deltaRadius = 5;

		private double anngleBetweenRoads;
		private CircleInfo botIslandCircle;
		private LineInfo rightBotLine;
		private LineInfo leftBotLine;
		private LineInfo topLine;
		private CircleInfo leftIslandCircle;
		private CircleInfo rightIslandCircle;

		/// <summary>
		/// Extra distance of the top edge beyond bigRoadBot from the main line.
		/// </summary>
		private double roadTypeOffset = 0.5;

		/// <summary>
		/// fixedValueTriangle has to be set here, because CalculateBotIsland reads it.
		/// </summary>
		public TriangleFixedIsland(Editor e, Database d, LineInfo ml, LineInfo sl, TriangleTransferFields transferObject) :
			base(e, d, ml, sl)
		{
			this.bigIslandCircle = transferObject.bigIslandCircle;
			this.bigIslandBottomPoint = transferObject.bigIslandBottomPoint;
			this.anngleBetweenRoads = transferObject.angleBetweenRoads;
			this.bigRoadBot = transferObject.bigRoadBot;
			this.fixedValueTriangle = transferObject.fixedValue;
		}

		public override void CreateIsland()
		{
			// Must come first, because it sets mlaHelperCircle, bigIslandBottomCircle and
			// parallelLineToMain, which the next two steps read.
			CalculateHelperCircles();
			CalculateBotIsland();
			CalculateMra();
			if (mraCircle == null)
			{
				return;
			}
			CalculateBottomLines();
			CalculateTopLineAndCircles();
			DrawIsland();
		}

		private void CalculateHelperCircles()
		{
			// A 0.5 circle centered on this circle keeps a gap of 6 from the big island circle.
			// For example, a big radius of 10 gives 16.5 here.
			mlaHelperCircle = new CircleInfo(this.bigIslandCircle.CenterPoint, bigIslandCircle.Radius + 6 +
			                                                                   IslandBotRadiusConst);

			bigIslandBottomCircle = new CircleInfo(this.bigIslandBottomPoint.ToPoint3d_Em(), 5.5);

			// Lies 2·bigRoadBot from the main line. CalculateMra measures heights from this line
			// and puts the touching circle's center one radius off it.
			parallelLineToMain = mainLine.GetOffsetLineInfo(bigRoadBot + bigRoadBot);
		}

		private void CalculateBotIsland()
		{
			// Line at bigRoadBot + fixedValueTriangle from the main line. Its crossing with
			// mlaHelperCircle becomes the bottom corner's center, so fixedValueTriangle sets how
			// far from the main line that corner sits.
			Line2d l = this.mainLine.GetOffsetLine2d(bigRoadBot + fixedValueTriangle);
			CircularArc2d arcMLA = new CircularArc2d(this.mlaHelperCircle.CenterPoint2D, this.mlaHelperCircle.Radius);
			Point2d[] points = arcMLA.IntersectWith(l);
			// Reference point 1000 units along the main line's direction from its start.
			// Helper.GetCloserPoint uses it to choose between the two crossings.
			Point2d mlPoint = mainLine.StartPoint2D + mainLine.GetVector2d().GetNormal() * 1000;

			Point2d p = Helper.GetCloserPoint(points, mlPoint);

			botIslandCircle = new CircleInfo(p.ToPoint3d_Em(), IslandBotRadiusConst);

			// Radius 6 = 0.5 + 5.5, so a circle touching this one from outside keeps 5.5 from the
			// 0.5 corner circle.
			botIslandHelperCircle = new CircleInfo(p.ToPoint3d_Em(), IslandBotRadiusConst + 5.5);
		}

		/// <summary>
		/// Set in CalculateBotIsland and read by CalculateMra and TestMraCircle.
		/// </summary>
		CircleInfo botIslandHelperCircle;
		private LineInfo parallelLineToMain;
		public double fixedValueTriangle;

		/// <summary>
		/// Finds a circle of radius r whose center lies r from zeroLine and which touches
		/// botIslandHelperCircle (radius a) and bigIslandBottomCircle (radius b) from outside. Put
		/// the center at position u along the line. Touching the first circle gives r = A·u² + B,
		/// and touching the second gives r = C·u² − D·u + E. Setting these equal gives the
		/// quadratic solved below.
		/// </summary>
		private void CalculateMra()
		{
			Line2d zeroLine = parallelLineToMain.GetLine2d();
			mraCircle = null;

			// Heights of the two helper centers above zeroLine. They are unsigned, so both centers
			// count as being on the same side.
			double y1 = zeroLine.GetDistanceTo(botIslandHelperCircle.CenterPoint2D);
			double y2 = zeroLine.GetDistanceTo(bigIslandBottomCircle.CenterPoint2D);

			double centerToCenter = botIslandHelperCircle.CenterPoint2D.GetDistanceTo(bigIslandBottomCircle.CenterPoint2D);

			// Along-line gap between the two centers, by Pythagoras. For example, a center
			// distance of 13 with heights differing by 5 gives x = 12.
			double x = Math.Sqrt(Math.Pow(centerToCenter, 2) - Math.Pow(y2 - y1, 2));

			double a = botIslandHelperCircle.Radius;
			double b = bigIslandBottomCircle.Radius;
			// B is (y1² − a²)/(2(a + y1)) simplified. Example: y1 = 10 and a = 6 give A = 1/32 and
			// B = 2, so at u = 0 the radius is 2. The check is 10 − 2 = 8 = 6 + 2.
			double A = 1 / (2 * (a + y1));
			double B = (y1 - a)/2;
			double C = 1/(2*(b + y2));
			double D = x/(b + y2);
			double E = (x*x + y2*y2 - b*b)/(2*(b + y2));

			// Coefficients of bigA·u² + bigB·u + bigC = 0. Using +D instead of −D only flips the
			// sign of u, and the radius formula squares that away.
			double bigA = C - A;
			double bigB = D;
			double bigC = E - B;

			// Tries the + root first. A negative discriminant makes Math.Sqrt return NaN, and NaN
			// > 0 is false, so that root is skipped.
			double maxRadius = CalculateMraByParameters(bigA, bigB, bigC, A, B, 1);

			if (maxRadius > 0)
			{
				Point2d mraHelper = default(Point2d);
				// The radius alone does not fix the center, so TestMraCircle rebuilds the center
				// and checks the second contact.
				bool test1 = TestMraCircle(maxRadius, ref mraHelper);

				if (test1)
				{
					mraCircle = new CircleInfo(mraHelper.ToPoint3d_Em(), maxRadius);
					return;
				}
			}
			// If neither root passes, mraCircle stays null and CreateIsland stops before
			// CalculateBottomLines, which would have no valid circle to work from.
			maxRadius = CalculateMraByParameters(bigA, bigB, bigC, A, B, -1);

			if (maxRadius > 0)
			{
				Point2d mraHelper = default(Point2d);
				bool test1 = TestMraCircle(maxRadius, ref mraHelper);

				if (test1)
				{
					mraCircle = new CircleInfo(mraHelper.ToPoint3d_Em(), maxRadius);
				}
			}
		}

		/// <summary>
		/// Builds the candidate center by crossing the line offset r from parallelLineToMain with a
		/// circle of radius 6 + r around the helper center. It picks the crossing nearer a point
		/// 1000 along the line. The center is accepted only if its distance to
		/// bigIslandBottomCircle's center equals r + 5.5 within 0.0001. Any exception counts as
		/// failure, and refMraPoint is written only on success.
		/// </summary>
		private bool TestMraCircle(double radiusOfMra, ref Point2d refMraPoint)
		{
			try
			{
				Line2d l = this.parallelLineToMain.GetOffsetLine2d(radiusOfMra);
				CircularArc2d circleMla = new CircularArc2d(botIslandHelperCircle.CenterPoint2D, botIslandHelperCircle.Radius + radiusOfMra);
				Point2d[] intersectionPoints = circleMla.IntersectWith(l);
				Point2d nearestPointToMainLine = Helper.GetCloserPoint(intersectionPoints, parallelLineToMain.StartPoint2D + parallelLineToMain.GetVector2d().GetNormal() * 1000);

				if (Math.Abs(bigIslandBottomCircle.CenterPoint2D.GetDistanceTo(nearestPointToMainLine) - (radiusOfMra + bigIslandBottomCircle.Radius)) < 0.0001)
				{
					refMraPoint = nearestPointToMainLine;
					return true;
				}
			}
			catch (Exception e)
			{
				return false;
			}

			return false;
		}

		/// <summary>
		/// Returns a·l² + b, where l = (−bigB ± √(bigB² − 4·bigA·bigC)) / (2·bigA) and sign selects
		/// ±. With the caller's A and B passed in, the result is the touching circle's radius. It
		/// returns −1 if an exception occurs.
		/// </summary>
		private double CalculateMraByParameters(double bigA, double bigB, double bigC, double a, double b, int sign)
		{
			try
			{
				double l = ((-bigB + sign * Math.Sqrt(bigB * bigB - 4 * bigA * bigC)) / (2 * bigA));
				double radius = a * l * l + b;

				return radius;
			}
			catch (Exception e)
			{
				return -1;
			}

		}

		/// <summary>
		/// Builds each bottom edge as a 20-unit segment tangent to botIslandCircle. The tangent
		/// point lies where the corner circle meets the line from its center toward a target
		/// center: the touching circle for the left edge, mlaHelperCircle for the right. The
		/// segment runs along that line's perpendicular.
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

			// Start is the far end and End is the tangent point. DrawIsland relies on EndPoint
			// lying on the corner circle.
			this.leftBotLine = new LineInfo(endPointLeftMax.ToPoint3d_Em(), nearestPointLeftMax.ToPoint3d_Em());


			// RIGHT LINE

			// Right MAIN LINE
			LineInfo mainLineRight = new LineInfo(this.botIslandCircle.CenterPoint, this.mlaHelperCircle.CenterPoint);

			Vector2d vectorMainLineRight = mainLineRight.GetVector2d();
			vectorMainLineRight = vectorMainLineRight.GetNormal();
			var rotatedVectorRightMax = vectorMainLineRight.GetPerpendicularVector();
			// Flipped so that the right edge leaves the corner toward the opposite side from the
			// left edge.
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
		/// Puts the top edge at bigRoadBot + 0.5 from the main line. Each top corner center is
		/// where copies of the top edge and one bottom edge, each shifted by the 0.5 corner radius,
		/// cross, so a 0.5 circle there touches both edges. Index 0 requires the shifted lines to
		/// cross.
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
		/// Draws the bottom corner arc, both bottom edges, the top edge and both top corner arcs.
		/// Each corner's contact points are the feet of perpendiculars dropped from its center onto
		/// the edge lines.
		/// </summary>
		public void DrawIsland()
		{
			LineInfo line = new LineInfo(this.leftBotLine.EndPoint, this.botIslandCircle.CenterPoint);
			Vector2d v = line.GetVector2d();
			Double start_angle = v.Angle;

			line = new LineInfo(this.rightBotLine.EndPoint, this.botIslandCircle.CenterPoint);
			v = line.GetVector2d();
			Double end_angle = v.Angle;

			// The arc limits are the angles of the lines joining each bottom edge's tangent end
			// with the corner center. Arc sweeps counterclockwise from the start angle to the end
			// angle.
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

			// Each bottom edge ends at the top corner's contact point, not at its 20-unit far end.
			this.DrawLine(this.leftBotLine.EndPoint, leftGcLine.ToPoint3d_Em());
			this.DrawLine(this.rightBotLine.EndPoint, rightGcLine.ToPoint3d_Em());


			// Top Line
			// Line & Circle TopLineLeft
			v = this.topLine.GetVector2d();
			v = v.GetNormal();
			v = v.GetPerpendicularVector();
			// One perpendicular serves both top corners because they share topLine.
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

			// The order is reversed relative to the left corner. Since Arc sweeps
			// counterclockwise, swapping the two angles selects the other of the two possible
			// arcs.
			line = new LineInfo(rightGcLine.ToPoint3d_Em(), this.rightIslandCircle.CenterPoint);
			v = line.GetVector2d();
			start_angle = v.Angle;

			line = new LineInfo(rightTopLine.ToPoint3d_Em(), this.rightIslandCircle.CenterPoint);
			v = line.GetVector2d();
			end_angle = v.Angle;

			this.DrawArc(start_angle, end_angle, this.rightIslandCircle.CenterPoint, this.rightIslandCircle.Radius);
		}

		/// <summary>
		/// Opens its own transaction, appends a red arc on layer 123_Knoten_Inseln to model space
		/// and commits. With one transaction per entity, a failure partway through DrawIsland
		/// leaves the earlier pieces in the drawing.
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
		/// Same per-entity transaction pattern as DrawArc, for a straight segment.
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
	}
}
