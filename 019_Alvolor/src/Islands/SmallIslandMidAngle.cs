/*
 * Computes and draws, in model space, an outline made of two small circle arcs, two turn-circle
 * arcs and two straight edges, placed where a secondary line meets a main line. CreateIsland runs
 * the steps in a fixed order, and each step reads fields filled by the one before. The steps find
 * a point on the secondary line at a set offset from the main line, then an axis tilted from the
 * secondary line through that point. From there they place two turn circles either side of that
 * axis, a rounded nose between them, two tangent lines out to a far point, and a rounded end where
 * those lines meet. DrawIsland turns the stored geometry into entities, with each group committed
 * in its own transaction.
 */
using Bricscad.EditorInput;
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Alvolor.Islands
{
    internal class SmallIslandMidAngle : SmallIslandAbstract
    {
        /// <summary>
        /// Tilt of the axis away from the secondary line, passed through GonToRad before use.
        /// </summary>
        const double AngleOfAxisRotationConst = 6;
        /// <summary>
        /// Added to the road width when locating pointTenMeters; for example, a road width of 6
        /// gives an offset of 16.
        /// </summary>
        const double RoadOffsetConst = 10;
        /// <summary>
        /// Added to the road width for the main-line parallel that fixes where the two bottom lines
        /// meet.
        /// </summary>
        const double RoadOffsetBottomConst = 20;
        /// <summary>
        /// Turn-circle centres sit arcTurnRadius minus this from the tilted axis, so each circle of
        /// radius 12 reaches 1.5 past the axis.
        /// </summary>
        const double RotatedLineOffsetConst = 1.5;
        /// <summary>
        /// Radius of both the nose circle and the end circle; it is also subtracted from the turn
        /// radius to place the nose centre.
        /// </summary>
        const double IslandTopRadiusConst = 0.75;
        double roadWidth;
        double roadWidthAndOffset;
        /// <summary>
        /// Point on the secondary line at roadWidthAndOffset from the main line, and the far end of
        /// the tilted axis.
        /// </summary>
        Point3d pointTenMeters;
        /// <summary>
        /// Tilted axis, running from its crossing with the main line to pointTenMeters.
        /// </summary>
        LineInfo lineSecondRotated;
        /// <summary>
        /// Radius of both turn circles; their centres lie this far from the main line, so each
        /// circle touches it.
        /// </summary>
        double arcTurnRadius = 12;
        CircleInfo leftTurnCircle;
        CircleInfo rightTurnCircle;
        CircleInfo topIslandCircle;
        CircleInfo botIslandCircle;
        /// <summary>
        /// Tangent segment whose start lies on the left turn circle and whose end is the common far
        /// point.
        /// </summary>
        LineInfo rightBotLine;
        /// <summary>
        /// Tangent segment whose start lies on the right turn circle and whose end is the common
        /// far point.
        /// </summary>
        LineInfo leftBotLine;

        public SmallIslandMidAngle(Editor e, Database d, LineInfo ml, LineInfo sl) : base(e, d, ml, sl) { }

        /// <summary>
        /// Each step reads fields set by earlier ones, and DrawIsland needs all of them, so calling
        /// a step early works on default-valued points and circles.
        /// </summary>
        public override void CreateIsland()
        {
            GetRoadWidth();
            CalculatePoint_2();
            CalculateRotateAxis_3();
            CalculateTurnCircles_5();
            CalculateBottomLines_7();
            CalculateBottomCircle_8();
            DrawIsland();
        }

        public void GetRoadWidth()
        {
            // The width is read from RoadWidthDialog.SmallRoadWidth at call time.
            roadWidth = RoadWidthDialog.SmallRoadWidth;
            roadWidthAndOffset = roadWidth + RoadOffsetConst;
        }

        public void CalculatePoint_2()
        {
            // The unit perpendicular is the counterclockwise one, so the side the line shifts to
            // depends on the main line's direction.
            var vector = mainLine.GetVector2d();
            vector = vector.GetNormal();
            vector = vector.GetPerpendicularVector();
            vector *= roadWidthAndOffset;
            var offsetLine = new Line2d((mainLine.StartPoint2D).Add(vector), (mainLine.EndPoint2D).Add(vector));
            var sl = new Line2d(secondaryLine.StartPoint2D, secondaryLine.EndPoint2D);
            // Line2d is unbounded, so the shifted line meets the secondary line even beyond its
            // endpoints; the lines must not be parallel, since the first result is read.
            var result = offsetLine.IntersectWith(sl);
            pointTenMeters = result[0].ToPoint3d_Em();
        }

        public void CalculateRotateAxis_3()
        {
            var slVector = secondaryLine.GetVector2d();
            // A negative angle rotates the secondary direction clockwise.
            slVector = slVector.RotateBy(-AngleOfAxisRotationConst.GonToRad());
            var ml = new Line2d(mainLine.StartPoint2D, mainLine.EndPoint2D);
            var rotatedLine = new Line2d(pointTenMeters.ToPoint2d_Em(), slVector);
            var result = ml.IntersectWith(rotatedLine);
            // The axis starts on the main line, so its vector points from the main line toward
            // pointTenMeters.
            lineSecondRotated = new LineInfo(result[0].ToPoint3d_Em(), pointTenMeters);
        }

        public void CalculateTurnCircles_5()
        {
            var vector = mainLine.GetVector2d();
            vector = vector.GetNormal();
            vector = vector.GetPerpendicularVector();
            vector *= arcTurnRadius;
            // Any centre on this parallel is 12 from the main line, so a circle of radius 12 there
            // touches the main line.
            var mainLineOffset = new Line2d((mainLine.StartPoint2D).Add(vector), (mainLine.EndPoint2D).Add(vector));
            vector = lineSecondRotated.GetVector2d();
            vector = vector.GetNormal();
            vector = vector.GetPerpendicularVector();
            // Centres lie 12 − 1.5 = 10.5 either side of the axis, 21 apart, so the two radius-12
            // circles overlap by 3 across it.
            var offsetValue = arcTurnRadius - RotatedLineOffsetConst;
            vector *= offsetValue;
            var leftSecondLine = new Line2d((lineSecondRotated.StartPoint2D).Add(vector), (lineSecondRotated.EndPoint2D).Add(vector));
            // Flipping the vector gives the parallel on the other side of the axis.
            vector *= -1;
            var rightSecondLine = new Line2d((lineSecondRotated.StartPoint2D).Add(vector), (lineSecondRotated.EndPoint2D).Add(vector));
            var result = mainLineOffset.IntersectWith(leftSecondLine);
            leftTurnCircle = new CircleInfo(result[0].ToPoint3d_Em(), arcTurnRadius);
            result = mainLineOffset.IntersectWith(rightSecondLine);
            rightTurnCircle = new CircleInfo(result[0].ToPoint3d_Em(), arcTurnRadius);

            // Circles of radius 12 − 0.75 = 11.25 about both centres meet at points 11.25 from
            // each centre, where a 0.75 circle touches each turn circle from inside.
            var leftTopCircle = new CircularArc2d(leftTurnCircle.CenterPoint2D, leftTurnCircle.Radius - IslandTopRadiusConst);
            var rightTopCircle = new CircularArc2d(rightTurnCircle.CenterPoint2D, rightTurnCircle.Radius - IslandTopRadiusConst);
            result = leftTopCircle.IntersectWith(rightTopCircle);
            var islandCircle = result[0];
            // The two circles cross twice; the crossing nearer the secondary line's start is kept
            // as the nose centre.
            if (secondaryLine.StartPoint2D.GetDistanceTo(result[0]) > secondaryLine.StartPoint2D.GetDistanceTo(result[1])) islandCircle = result[1];
            topIslandCircle = new CircleInfo(islandCircle.ToPoint3d_Em(), IslandTopRadiusConst);
        }

        public void CalculateBottomLines_7()
        {
            // Full-radius copies of the turn circles, used to find the tangent points.
            var leftBotCircle = new CircularArc2d(leftTurnCircle.CenterPoint2D, leftTurnCircle.Radius);
            var rightBotCircle = new CircularArc2d(rightTurnCircle.CenterPoint2D, rightTurnCircle.Radius);
            var vector = mainLine.GetVector2d();
            vector = vector.GetNormal();
            vector = vector.GetPerpendicularVector();
            // For example, a road width of 6 puts this parallel 26 from the main line; its
            // crossing with the extended axis is the far point shared by both bottom lines.
            vector *= RoadOffsetBottomConst + roadWidth;
            var mainLineOffset = new Line2d((mainLine.StartPoint2D).Add(vector), (mainLine.EndPoint2D).Add(vector));
            var lineSecondOffset = new Line2d(lineSecondRotated.StartPoint2D, lineSecondRotated.EndPoint2D);
            var result = mainLineOffset.IntersectWith(lineSecondOffset);
            var center = result[0];
            var distance = center.GetDistanceTo(leftTurnCircle.CenterPoint2D);
            // From a point at distance d from a centre, the tangent length to a circle of radius r
            // is sqrt(d² − r²); for example, d = 20 and r = 12 give 16. A circle of that radius
            // about the point cuts the turn circle at the two tangent points, and d must exceed r
            // or Sqrt returns NaN.
            var compass = Math.Sqrt(Math.Pow(distance, 2) - Math.Pow(leftTurnCircle.Radius, 2));
            var compassCircle = new CircularArc2d(center, compass);
            result = compassCircle.IntersectWith(leftBotCircle);
            var zero = result[0];
            // Of the two tangent points, the one nearer the nose centre is kept.
            if (topIslandCircle.CenterPoint2D.GetDistanceTo(result[0]) > topIslandCircle.CenterPoint2D.GetDistanceTo(result[1])) zero = result[1];
            rightBotLine = new LineInfo(zero.ToPoint3d_Em(), center.ToPoint3d_Em());

            // The same tangent construction, repeated on the right turn circle.
            distance = center.GetDistanceTo(rightTurnCircle.CenterPoint2D);
            compass = Math.Sqrt(Math.Pow(distance, 2) - Math.Pow(rightTurnCircle.Radius, 2));
            compassCircle = new CircularArc2d(center, compass);
            result = compassCircle.IntersectWith(rightBotCircle);
            var second = result[0];
            if (topIslandCircle.CenterPoint2D.GetDistanceTo(result[0]) > topIslandCircle.CenterPoint2D.GetDistanceTo(result[1])) second = result[1];
            leftBotLine = new LineInfo(second.ToPoint3d_Em(), center.ToPoint3d_Em());
        }

        public void CalculateBottomCircle_8()
        {
            var vector = leftBotLine.GetVector2d();
            vector = vector.GetNormal();
            vector = vector.GetPerpendicularVector();
            // The two bottom lines are shifted 0.75 with opposite perpendicular signs; their
            // shifted copies cross at a point 0.75 from both lines, so a 0.75 circle there touches
            // both.
            vector *= -IslandTopRadiusConst;
            var leftOffset = new Line2d((leftBotLine.StartPoint2D).Add(vector), (leftBotLine.EndPoint2D).Add(vector));
            vector = rightBotLine.GetVector2d();
            vector = vector.GetNormal();
            vector = vector.GetPerpendicularVector();
            vector *= IslandTopRadiusConst;
            var rightOffset = new Line2d((rightBotLine.StartPoint2D).Add(vector), (rightBotLine.EndPoint2D).Add(vector));
            var result = leftOffset.IntersectWith(rightOffset);
            botIslandCircle = new CircleInfo(result[0].ToPoint3d_Em(), IslandTopRadiusConst);
        }

        public void DrawIsland()
        {
            //Top Arc
            var lineInfo = new LineInfo(topIslandCircle.CenterPoint, leftTurnCircle.CenterPoint);
            var vector = lineInfo.GetVector2d();
            // Vector2d.Angle is measured from the X axis in radians; these are the directions from
            // the nose centre toward each turn-circle centre.
            var leftAngle = vector.Angle;
            lineInfo = new LineInfo(topIslandCircle.CenterPoint, rightTurnCircle.CenterPoint);
            vector = lineInfo.GetVector2d();
            var rightAngle = vector.Angle;
            // Arc runs counterclockwise from start to end angle, so the order of the two angles
            // picks which part of the circle is drawn.
            DrawTopArc(leftAngle, rightAngle);

            // leftStart is the tangent point on the left turn circle and rightStart the one on the
            // right.
            var leftStart = rightBotLine.StartPoint.ToPoint2d_Em();
            var rightStart = leftBotLine.StartPoint.ToPoint2d_Em();
            //Left and Right Arc
            lineInfo = new LineInfo(rightStart.ToPoint3d_Em(), rightTurnCircle.CenterPoint);
            vector = lineInfo.GetVector2d();
            var rightStartAngle = vector.Angle;

            lineInfo = new LineInfo(leftStart.ToPoint3d_Em(), leftTurnCircle.CenterPoint);
            vector = lineInfo.GetVector2d();
            var leftEndAngle = vector.Angle;

            // The nose angles are reused as one end of each turn-circle arc, and the tangent-point
            // angles as the other end.
            DrawLeftAndRightArc(rightAngle, rightStartAngle, leftEndAngle, leftAngle);

            //Bot Lines
            vector = leftBotLine.GetVector2d();
            vector = vector.GetNormal();
            vector = vector.GetPerpendicularVector();
            // A perpendicular from the end-circle centre onto each bottom line gives its foot
            // point, where the straight edge stops and the end arc begins.
            var insidePerpendicular = new Line2d(botIslandCircle.CenterPoint2D, vector);
            var leftBotLineGeom = new Line2d(leftBotLine.StartPoint2D, leftBotLine.EndPoint2D);
            var result = insidePerpendicular.IntersectWith(leftBotLineGeom);
            var botLeft = result[0];

            vector = rightBotLine.GetVector2d();
            vector = vector.GetNormal();
            vector = vector.GetPerpendicularVector();
            vector *= -1;
            insidePerpendicular = new Line2d(botIslandCircle.CenterPoint2D, vector);
            var rightBotLineGeom = new Line2d(rightBotLine.StartPoint2D, rightBotLine.EndPoint2D);
            result = insidePerpendicular.IntersectWith(rightBotLineGeom);
            var botRight = result[0];
            // Each straight edge runs from its foot point back to the tangent point on the same
            // bottom line.
            DrawLeftAndRightLines(botLeft.ToPoint3d_Em(), rightStart.ToPoint3d_Em(), botRight.ToPoint3d_Em(), leftStart.ToPoint3d_Em());

            //Bot Arc
            lineInfo = new LineInfo(botRight.ToPoint3d_Em(), botIslandCircle.CenterPoint);
            vector = lineInfo.GetVector2d();
            // Angles from the foot points to the end-circle centre; the end arc runs
            // counterclockwise from the left foot's angle to the right one's.
            var botEndAngle = vector.Angle;
            lineInfo = new LineInfo(botLeft.ToPoint3d_Em(), botIslandCircle.CenterPoint);
            vector = lineInfo.GetVector2d();
            var botStartAngle = vector.Angle;
            DrawBotArc(botStartAngle, botEndAngle);


        }

        private void DrawTopArc(double startAngle, double endAngle)
        {
            // Model space is opened for write inside a new transaction; without Commit, disposing
            // the transaction aborts it and the arc is not kept.
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {

                //Open model space
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                //create arc object
                Arc arc = new Arc(topIslandCircle.CenterPoint, topIslandCircle.Radius, startAngle, endAngle);

                //add the arc to the drawing
                btr.AppendEntity(arc);
                // Registers the new arc so it is committed with the transaction.
                tr.AddNewlyCreatedDBObject(arc, true);

                // The layer is set by name after the arc is in the database.
                arc.Layer = "123_Knoten_Inseln";

                //close the transaction
                tr.Commit();
            }
        }

        private void DrawLeftAndRightArc(double startAngleLeft, double endAngleLeft, double startAngleRight, double endAngleRight)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {

                //Open model space
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                OpenMode.ForWrite) as BlockTableRecord;

                //create arc objects
                Arc arcLeft = new Arc(rightTurnCircle.CenterPoint, rightTurnCircle.Radius, startAngleLeft, endAngleLeft);
                Arc arcRight = new Arc(leftTurnCircle.CenterPoint, leftTurnCircle.Radius, startAngleRight, endAngleRight);

                //add the arcs to the drawing
                btr.AppendEntity(arcLeft);
                tr.AddNewlyCreatedDBObject(arcLeft, true);
                btr.AppendEntity(arcRight);
                tr.AddNewlyCreatedDBObject(arcRight, true);

                arcLeft.Layer = "123_Knoten_Inseln";
                arcRight.Layer = "123_Knoten_Inseln";

                //close the transaction
                tr.Commit();
            }
        }

        private void DrawLeftAndRightLines(Point3d leftStart, Point3d leftEnd, Point3d rightStart, Point3d rightEnd)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {

                //Open model space
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                OpenMode.ForWrite) as BlockTableRecord;

                //create line objects
                Line lineLeft = new Line(leftStart, leftEnd);
                Line lineRight = new Line(rightStart, rightEnd);

                //add the lines to the drawing
                btr.AppendEntity(lineLeft);
                tr.AddNewlyCreatedDBObject(lineLeft, true);
                btr.AppendEntity(lineRight);
                tr.AddNewlyCreatedDBObject(lineRight, true);

                lineLeft.Layer = "123_Knoten_Inseln";
                lineRight.Layer = "123_Knoten_Inseln";

                //close the transaction
                tr.Commit();
            }
        }

        private void DrawBotArc(double startAngle, double endAngle)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {

                //Open model space
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                OpenMode.ForWrite) as BlockTableRecord;

                //create arc object
                Arc arc = new Arc(botIslandCircle.CenterPoint, botIslandCircle.Radius, startAngle, endAngle);

                //add the arc to the drawing
                btr.AppendEntity(arc);
                tr.AddNewlyCreatedDBObject(arc, true);

                arc.Layer = "123_Knoten_Inseln";

                //close the transaction
                tr.Commit();
            }
        }
    }
}
