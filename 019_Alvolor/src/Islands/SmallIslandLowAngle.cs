/*
 * Computes an island outline from the main and secondary lines held by the base class, then draws
 * it into model space as arcs and one straight line. CreateIsland runs the calculation steps in a
 * fixed order, and each step stores circles or lines in fields that later steps read. The first
 * steps build a large circle and a perpendicular guide line from offsets of the input lines. Later
 * steps fit small tangent circles between those shapes and a tangent bottom line. DrawIsland turns
 * the angles between circle centres into arc start and end angles, and each Draw helper adds
 * entities in its own transaction.
 */
using System;
using Alvolor.Islands;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Alvolor.Islands
{
    internal class SmallIslandLowAngle : SmallIslandAbstract
    {
        private const double AngleOfAxisRotationConst = 6f;
        /// <summary>
        /// Extra distance beyond the road width used to place the line that starts the bottom edge
        /// of the island.
        /// </summary>
        private const double RoadOffsetConst = 20f;
        /// <summary>
        /// Radius of the main circle, whose centre is placed this far from the secondary line so
        /// the circle touches it.
        /// </summary>
        private const double MainCircleRadiusConst = 50f;
        /// <summary>
        /// Shift along the main line's direction applied to the perpendicular guide line built in
        /// step 2.
        /// </summary>
        private const double CircleLineOffsetConst = 3f;
        /// <summary>
        /// Radius of the small rounding circles at the top and bottom tips of the island.
        /// </summary>
        private const double IslandTopRadiusConst = 0.75f;
        /// <summary>
        /// Set by GetRoadWidth; every later offset from the main line depends on it, so
        /// GetRoadWidth must run first.
        /// </summary>
        private double roadWidth;
        private double roadWidthAndOffset;

        /// <summary>
        /// Shapes computed step by step in CreateIsland; each one is null or stale until its step
        /// has run.
        /// </summary>
        private CircleInfo mainCircle;
        private LineInfo lineCircleParOffset;
        private CircleInfo leftTurnCircle;
        private CircleInfo rightTurnCircle;
        private CircleInfo topIslandCircle;
        private LineInfo lineBottom;
        private CircleInfo botIslandCircle;

        /// <summary>
        /// Radius of both turn circles; the top circle also depends on it, through the value 12 −
        /// 0.75 = 11.25.
        /// </summary>
        private double arcTurnRadius = 12.0f;

        public SmallIslandLowAngle(Editor e, Database d, LineInfo ml, LineInfo sl) : base(e, d, ml, sl)
        {
        }

        public override void CreateIsland()
        {
            // The order matters: each step reads fields written by the steps before it, and
            // DrawIsland needs all of them.
            GetRoadWidth();
            CalculateMainCircle_1();
            CalculateCircleParallelLine_2();
            CalculateTurnCircles_3();
            CalculateLineLeftSide_5();
            CalculateBotIslandCircle_6();
            DrawIsland();
        }

        public void GetRoadWidth()
        {
            // The width is read from a static value on the dialog class, so it must be set before
            // CreateIsland is called.
            roadWidth = RoadWidthDialog.SmallRoadWidth;
            roadWidthAndOffset = roadWidth + RoadOffsetConst;
        }
        /// <summary>
        /// Finds the main circle's centre where two offset lines cross: the main line moved
        /// roadWidth to one side and the secondary line moved 50. The circle is therefore tangent
        /// to the secondary line, and its centre lies roadWidth from the main line.
        /// </summary>
        public void CalculateMainCircle_1()
        {
            Vector2d lengthVecot = mainLine.GetVector2d();
            lengthVecot = lengthVecot.GetNormal();
            lengthVecot = lengthVecot.GetPerpendicularVector();
            lengthVecot *= roadWidth;
            Line2d mainOffsetWidthLine = new Line2d(mainLine.StartPoint2D.Add(lengthVecot), mainLine.EndPoint2D.Add(lengthVecot)); //------------    road dimension line

            lengthVecot = secondaryLine.GetVector2d();
            lengthVecot = lengthVecot.GetNormal();
            lengthVecot = lengthVecot.GetPerpendicularVector();
            lengthVecot *= MainCircleRadiusConst;
            Line2d tempLine = new Line2d(secondaryLine.StartPoint2D.Add(lengthVecot), secondaryLine.EndPoint2D.Add(lengthVecot)); //------------    temporary dimension line

            // Line2d is unbounded, so the offset lines cross even beyond the input segments' ends.
            Point2d[] pointArr = mainOffsetWidthLine.IntersectWith(tempLine);
            mainCircle = new CircleInfo(Helper.ToPoint3d_Em(pointArr[0]), MainCircleRadiusConst);
        }
        /// <summary>
        /// Builds a guide segment perpendicular to the main line, which the turn circles and later
        /// point choices use as a reference.
        /// </summary>
        public void CalculateCircleParallelLine_2()
        {
            Vector2d lengthVecor = mainLine.GetVector2d();
            lengthVecor = lengthVecor.GetNormal();
            lengthVecor = lengthVecor.GetPerpendicularVector();
            lengthVecor *= roadWidth;
            Line2d mainOffsetWidthLine = new Line2d(mainLine.StartPoint2D.Add(lengthVecor), mainLine.EndPoint2D.Add(lengthVecor)); // road width offset     

            CircularArc2d arc = new CircularArc2d(mainCircle.CenterPoint2D, mainCircle.Radius);
            // The centre lies on this offset line, so the two hits are 50 units either side of the
            // centre along the main direction.
            Point2d[] inter = arc.IntersectWith(mainOffsetWidthLine);
            Point2d lineStart = inter[0];
            // Keeps whichever hit is nearer the secondary line's start point.
            if (secondaryLine.StartPoint2D.GetDistanceTo(inter[0]) > secondaryLine.StartPoint2D.GetDistanceTo(inter[1])) { lineStart = inter[1]; }

            Vector2d dirVector = mainLine.GetVector2d();
            dirVector = dirVector.GetNormal();
            // lengthVecor is still the perpendicular scaled by roadWidth, so the segment is 5 ×
            // roadWidth long, for example 17.5 for a width of 3.5.
            lengthVecor *= 5.0;
            Point2d lineEnd = lineStart + lengthVecor;

            // Both ends shift 3 units along the main line, so the segment stays perpendicular to
            // it.
            dirVector *= CircleLineOffsetConst;
            lineStart += dirVector;
            lineEnd += dirVector;
            lineCircleParOffset = new LineInfo(Helper.ToPoint3d_Em(lineStart), Helper.ToPoint3d_Em(lineEnd));
        }
        public void CalculateTurnCircles_3()
        {
            // right
            Vector2d orthoPerpVector = mainLine.GetVector2d();
            // Right turn circle: its centre is 12 from the main line and 12 from the guide line,
            // so it is tangent to both.
            orthoPerpVector = orthoPerpVector.GetNormal();
            orthoPerpVector = orthoPerpVector.GetPerpendicularVector();
            orthoPerpVector *= arcTurnRadius;
            Line2d mainOffsetArcLine = new Line2d(mainLine.StartPoint2D.Add(orthoPerpVector), mainLine.EndPoint2D.Add(orthoPerpVector));      // main offset arc radius

            orthoPerpVector = lineCircleParOffset.GetVector2d();
            orthoPerpVector = orthoPerpVector.GetNormal();
            orthoPerpVector = orthoPerpVector.GetPerpendicularVector();
            double temp = arcTurnRadius;
            orthoPerpVector *= temp;
            // Negating picks the side of the guide line opposite its perpendicular, which must be
            // the side facing the main circle's chord.
            orthoPerpVector *= -1.0;
            Line2d parallelOffsetArcLine = new Line2d(lineCircleParOffset.StartPoint2D.Add(orthoPerpVector), lineCircleParOffset.EndPoint2D.Add(orthoPerpVector));      //  parallel offset arc radius

            Point2d[] circlesCenter = mainOffsetArcLine.IntersectWith(parallelOffsetArcLine);
            rightTurnCircle = new CircleInfo(Helper.ToPoint3d_Em(circlesCenter[0]), arcTurnRadius);


            // left
            CircularArc2d mainArc = new CircularArc2d(mainCircle.CenterPoint2D, mainCircle.Radius - arcTurnRadius);
            // Left turn circle: its centre lies on a circle of radius 50 − 12 = 38, so it touches
            // the main circle from inside and is also tangent to the main line.
            circlesCenter = mainArc.IntersectWith(mainOffsetArcLine);
            Point2d centrOffset = circlesCenter[0];
            // Of the two candidates, keeps the one nearer the guide line's start.
            if (lineCircleParOffset.StartPoint2D.GetDistanceTo(circlesCenter[0]) > lineCircleParOffset.StartPoint2D.GetDistanceTo(circlesCenter[1])) { centrOffset = circlesCenter[1]; }
            leftTurnCircle = new CircleInfo(Helper.ToPoint3d_Em(centrOffset), arcTurnRadius);


            //top circle
            CircularArc2d leftTopCircle = new CircularArc2d(leftTurnCircle.CenterPoint2D, leftTurnCircle.Radius - IslandTopRadiusConst);
            // Points 11.25 from both turn centres are centres of a 0.75 circle that touches each
            // turn circle from inside; the intersection nearer the guide start is kept.
            CircularArc2d rightTopCircle = new CircularArc2d(rightTurnCircle.CenterPoint2D, rightTurnCircle.Radius - IslandTopRadiusConst);
            circlesCenter = leftTopCircle.IntersectWith(rightTopCircle);
            Point2d topCircleCenter = circlesCenter[0];
            if (lineCircleParOffset.StartPoint2D.GetDistanceTo(circlesCenter[0]) > lineCircleParOffset.StartPoint2D.GetDistanceTo(circlesCenter[1])) { topCircleCenter = circlesCenter[1]; }
            topIslandCircle = new CircleInfo(Helper.ToPoint3d_Em(topCircleCenter), IslandTopRadiusConst);
        }
        /// <summary>
        /// Builds the bottom line, which runs from a point on the main circle to a tangent point on
        /// the right turn circle.
        /// </summary>
        public void CalculateLineLeftSide_5()
        {
            Vector2d orthoPerpVector = mainLine.GetVector2d();
            orthoPerpVector = orthoPerpVector.GetNormal();
            orthoPerpVector = orthoPerpVector.GetPerpendicularVector();
            orthoPerpVector *= roadWidthAndOffset;
            // This line lies 20 from the main circle's centre, whatever the road width, so its
            // chord always meets the radius-50 circle; half the chord is √(50² − 20²) ≈ 45.8.
            Line2d mainOffsetLine = new Line2d(mainLine.StartPoint2D.Add(orthoPerpVector), mainLine.EndPoint2D.Add(orthoPerpVector));

            CircularArc2d mainArc = new CircularArc2d(mainCircle.CenterPoint2D, mainCircle.Radius);
            Point2d[] circlesCenter = mainArc.IntersectWith(mainOffsetLine);
            Point2d lineStart = circlesCenter[0];
            // Keeps the crossing nearer the guide line's end.
            if (lineCircleParOffset.EndPoint2D.GetDistanceTo(circlesCenter[0]) > lineCircleParOffset.EndPoint2D.GetDistanceTo(circlesCenter[1])) { lineStart = circlesCenter[1]; }

            double dist = lineStart.GetDistanceTo(rightTurnCircle.CenterPoint2D);
            // Tangent length by Pythagoras, since the radius meets the tangent at a right angle;
            // for example, a distance of 13 and a radius of 12 give 5.
            double temp = Math.Sqrt(Math.Pow(dist, 2) - Math.Pow(rightTurnCircle.Radius, 2));
            CircularArc2d newStartPointArc = new CircularArc2d(lineStart, temp);

            mainArc = new CircularArc2d(rightTurnCircle.CenterPoint2D, rightTurnCircle.Radius);
            // A circle of that tangent length around lineStart meets the turn circle exactly at
            // the two tangent points; the one nearer the guide start is kept.
            circlesCenter = newStartPointArc.IntersectWith(mainArc);
            Point2d lineEnd = circlesCenter[0];
            if (lineCircleParOffset.StartPoint2D.GetDistanceTo(circlesCenter[0]) > lineCircleParOffset.StartPoint2D.GetDistanceTo(circlesCenter[1])) { lineEnd = circlesCenter[1]; }

            // Start is the tangent point on the turn circle and end is the point on the main
            // circle; later steps depend on this order.
            lineBottom = new LineInfo(Helper.ToPoint3d_Em(lineEnd), Helper.ToPoint3d_Em(lineStart));
        }
        /// <summary>
        /// Bottom rounding circle: its centre is 0.75 from the bottom line and on a circle of
        /// radius 49.25, so it rounds the corner between the line and the main circle.
        /// </summary>
        public void CalculateBotIslandCircle_6()
        {
            Vector2d orthoPerpVector = lineBottom.GetVector2d();
            orthoPerpVector = orthoPerpVector.GetNormal();
            orthoPerpVector = orthoPerpVector.GetPerpendicularVector();
            orthoPerpVector *= IslandTopRadiusConst;
            orthoPerpVector *= -1.0;
            Line2d parallelOffsetArcLine = new Line2d(lineBottom.StartPoint2D.Add(orthoPerpVector), lineBottom.EndPoint2D.Add(orthoPerpVector));      //  parallel offset island top radius


            CircularArc2d mainArc = new CircularArc2d(mainCircle.CenterPoint2D, mainCircle.Radius - IslandTopRadiusConst);
            Point2d[] inter = mainArc.IntersectWith(parallelOffsetArcLine);
            Point2d centrBot = inter[0];
            // Keeps the candidate nearer the bottom line's end, which is the corner on the main
            // circle.
            if (lineBottom.EndPoint2D.GetDistanceTo(inter[0]) > lineBottom.EndPoint2D.GetDistanceTo(inter[1])) { centrBot = inter[1]; }
            botIslandCircle = new CircleInfo(Helper.ToPoint3d_Em(centrBot), IslandTopRadiusConst);
        }
        /// <summary>
        /// Each arc angle is the angle of the line through two circle centres, where tangent
        /// circles touch. Arc then sweeps counterclockwise, in radians, from the start angle to the
        /// end angle.
        /// </summary>
        public void DrawIsland()
        {
            LineInfo templine = new LineInfo(topIslandCircle.CenterPoint, leftTurnCircle.CenterPoint);
            Vector2d topIsG = templine.GetVector2d();
            double rotAngLeft = topIsG.Angle;
            templine = new LineInfo(topIslandCircle.CenterPoint, rightTurnCircle.CenterPoint);
            Vector2d topIsR = templine.GetVector2d();
            double rotAngRight = topIsR.Angle;
            DrawTopArc(rotAngLeft, rotAngRight);

            templine = new LineInfo(lineBottom.StartPoint, rightTurnCircle.CenterPoint);
            Vector2d BotLeftRi = templine.GetVector2d();
            double rotAngRightLeft = BotLeftRi.Angle;

            templine = new LineInfo(leftTurnCircle.CenterPoint, mainCircle.CenterPoint);
            Vector2d leftBit1L = templine.GetVector2d();
            double rotAngLeftBot = leftBit1L.Angle;

            // The angle pairs are passed in the order DrawLeftAndRightArc expects. Its first pair
            // goes to the right turn circle, from the top-tip contact to the bottom line's tangent
            // point. Its second pair goes to the left turn circle, from the main circle contact to
            // the top-tip contact.
            DrawLeftAndRightArc(rotAngRight, rotAngRightLeft, rotAngLeftBot, rotAngLeft);

            // create orthomaic line
            Vector2d botLine_v = lineBottom.GetVector2d();
            botLine_v = botLine_v.GetNormal();
            botLine_v = botLine_v.GetPerpendicularVector();

            // A line through the bottom circle's centre, perpendicular to the bottom line, meets
            // it at that circle's tangent point.
            Line2d orthoLine = new Line2d(botIslandCircle.CenterPoint2D, botLine_v);
            Line2d bottomLine = new Line2d(lineBottom.StartPoint2D, lineBottom.EndPoint2D);
            Point2d[] inter = orthoLine.IntersectWith(bottomLine);
            Point2d botLineStart = inter[0];
            templine = new LineInfo(botIslandCircle.CenterPoint, mainCircle.CenterPoint);
            Vector2d botRi = templine.GetVector2d();
            double rotAng = botRi.Angle;
            // Draws the straight edge up to that tangent point, plus the main circle arc from the
            // bottom rounding contact to the left turn circle contact.
            DrawLineAndArc(lineBottom.StartPoint, Helper.ToPoint3d_Em(botLineStart), rotAng, rotAngLeftBot);

            templine = new LineInfo(Helper.ToPoint3d_Em(botLineStart), botIslandCircle.CenterPoint);
            Vector2d botArc1 = templine.GetVector2d();
            double botArcRotAngle = botArc1.Angle;
            // The bottom rounding arc closes the gap between the straight edge and the main circle
            // arc.
            DrawBotArc(botArcRotAngle, rotAng);
        }
        private void DrawTopArc(double startAngle, double endAngle)
        {
            // Each Draw helper commits its own transaction, so entities drawn by earlier helpers
            // stay committed even if a later helper fails.
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                // Model space is opened for write because new entities are appended to it.
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                Arc cirTop = new Arc(topIslandCircle.CenterPoint, topIslandCircle.Radius, startAngle, endAngle);
                btr.AppendEntity(cirTop);
                tr.AddNewlyCreatedDBObject(cirTop, true);
                // The layer is assigned after the entity is added to the database, and all
                // entities here use the same layer name.
                cirTop.Layer = "123_Knoten_Inseln";
                tr.Commit();
            }
        }
        private void DrawLeftAndRightArc(double startAngleLeft, double endAngleLeft, double startAngleRight, double endAngleRight)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                // Despite its name, cirLeft is drawn on the right turn circle, and cirRight on the
                // left one.
                Arc cirLeft = new Arc(rightTurnCircle.CenterPoint, rightTurnCircle.Radius, startAngleLeft, endAngleLeft);
                Arc cirRight = new Arc(leftTurnCircle.CenterPoint, leftTurnCircle.Radius, startAngleRight, endAngleRight);
                btr.AppendEntity(cirLeft);
                tr.AddNewlyCreatedDBObject(cirLeft, true);
                btr.AppendEntity(cirRight);
                tr.AddNewlyCreatedDBObject(cirRight, true);
                cirLeft.Layer = "123_Knoten_Inseln";
                cirRight.Layer = "123_Knoten_Inseln";
                tr.Commit();
            }
        }
        private void DrawLineAndArc(Point3d leftStart, Point3d leftEnd, double startAngleRight, double endAngleRight)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                Line leftBot = new Line(leftStart, leftEnd);
                // This arc lies on the main circle itself and forms the island's lower curved
                // side.
                Arc arcRightBot = new Arc(mainCircle.CenterPoint, mainCircle.Radius, startAngleRight, endAngleRight);
                btr.AppendEntity(leftBot);
                tr.AddNewlyCreatedDBObject(leftBot, true);
                btr.AppendEntity(arcRightBot);
                tr.AddNewlyCreatedDBObject(arcRightBot, true);
                leftBot.Layer = "123_Knoten_Inseln";
                arcRightBot.Layer = "123_Knoten_Inseln";
                tr.Commit();
            }
        }
        private void DrawBotArc(double startAngle, double endAngle)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                // Uses the bottom rounding circle, though the variable name matches the one in
                // DrawTopArc.
                Arc cirTop = new Arc(botIslandCircle.CenterPoint, botIslandCircle.Radius, startAngle, endAngle);
                btr.AppendEntity(cirTop);
                tr.AddNewlyCreatedDBObject(cirTop, true);
                cirTop.Layer = "123_Knoten_Inseln";
                tr.Commit();
            }
        }
    }
}
