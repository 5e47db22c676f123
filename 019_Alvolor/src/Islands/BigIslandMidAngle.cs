/*
 * Builds an island outline where a main line and a secondary line cross, and draws it into model
 * space. CreateIsland runs a fixed chain of steps: the crossing angle and point, the summed widths
 * from RoadWidthDialog, two equal turn circles that meet at a shared mark point, a small top
 * circle, tangent base lines, and a small bottom circle. Each step reads fields written by the
 * steps before it, so the calls cannot be reordered. The drawing methods then add arcs and lines
 * in their own transactions, pass boundary pieces to Hatches when CreateHatches is set, and can
 * hand the results to a second island chosen by CreateTriangleIsland.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Bricscad.EditorInput;
using Teigha.Colors;


namespace Alvolor.Islands
{
    public class BigIslandMidAngle : Island
    {
        /// <summary>
        /// Added to the turn radius to give the helper circle that CalculateMarkPoint_5 cuts with
        /// an offset of the main line.
        /// </summary>
        private const double BiggerCircleDifferenceConst = 2.0;
        /// <summary>
        /// Radius of both the top and the bottom island circle; it is also subtracted from the turn
        /// radius so the top circle fits inside both turn circles.
        /// </summary>
        private const double IslandTopRadiusConst = 0.75;
        /// <summary>
        /// Extra offset from the main line that places the common end point of the two tangent base
        /// lines.
        /// </summary>
        private const double RoadOffsetConst = 40;
        private const double DiameterBotCircleConst = 1.5;
        /// <summary>
        /// Distance from the end of the shortened base line to pointRightBot, where the bottom
        /// circle begins.
        /// </summary>
        private const double BotRightLineOffConst = 1.0;

        /// <summary>
        /// These widths are static, so every instance shares the values written by the most recent
        /// GetRoadWidth call.
        /// </summary>
        private static double bigOffroadTop; 
        private static double bigOffroadBot;
        private static double bigRoadTop;
        private static double bigRoadMid;
        private static double bigRoadBot;

        private double fullRoadWidth;

        private LineInfo lineParallelToSecond;
        private double angleBetweenRoads;
        private Point2d pointOfRoadIntersection;
        private double offsetOfParallelLine;
        private double turnCircleRadius;

        private CircleInfo leftTurnCircle;
        private CircleInfo rightTurnCircle;
        private CircleInfo leftTurnCircleBigger;
        private Point2d markPoint;

        private CircleInfo topIslandCircle;
        private CircleInfo botIslandCircle;
        private LineInfo rightBotLineOld;
        private LineInfo rightBotLine;
        private LineInfo leftBotLine;

        private Point2d pointLeftBot;
        private Point2d pointRightBot;

        private Island triangleIsland;
        /// <summary>
        /// Passed unchanged to the triangle island as its fixedValue.
        /// </summary>
        public double FixedValueTriangle = 0.0;

        /// <summary>
        /// 0 draws no triangle island, 1 builds a TriangleIsland, and any other value builds a
        /// TriangleFixedIsland.
        /// </summary>
        public int CreateTriangleIsland = 0;

        public BigIslandMidAngle (Editor e, Database d, LineInfo ml, LineInfo sl)
            : base(e, d, ml, sl)
        {

        }

        public override void CreateIsland()
        {
            // Must run first: the later steps need angleBetweenRoads, pointOfRoadIntersection and
            // the widths.
            GetAngleAndInterPoint();
            GetRoadWidth();
            
            CalculateParallelAxis_2();
            CalculateLeftTurnCircle_3();
            CalculateMarkPoint_5();
            CalculateRightTurnCircle_6();
            CalculateTopCircle_7();
            CalculateBottomLines_8();
            CalculateBottomCircle_9();
            
            // Drawing comes before DrawHatches because DrawIsland adds its own segment and arc to
            // Hatches before the hatch is calculated.
            DrawIsland();
            DrawHatches();
            DrawTriangleIsland();
        }

        private void DrawHatches()
        {
            if (!CreateHatches)
                return;

            // The edge lines are added here, so Hatches.CalculateAndDraw sees them together with
            // the pieces that DrawIsland added earlier.
            DrawHatchesEdgeLines();
            Hatches.CalculateAndDraw();
        }

        #region CalculatePoints

        private void GetAngleAndInterPoint()
        {
            LinearEntity2d line1 = new Line2d(mainLine.StartPoint2D, mainLine.EndPoint2D);
            LinearEntity2d line2 = new Line2d(secondaryLine.StartPoint2D, secondaryLine.EndPoint2D);
            // The two lines must not be parallel, because the first intersection point is used
            // both here and below.
            Point2d[] intersection = line1.IntersectWith(line2);

            //find angle between line 1 and 2
            LineSegment2d ls = new LineSegment2d(secondaryLine.StartPoint2D, secondaryLine.EndPoint2D);
            Vector2d  vec = mainLine.GetVector2d();
            // Rotating by the negative main-line angle measures the secondary direction relative
            // to the main line. The half turn after it and the start-minus-end subtraction cancel
            // each other, so vec.Angle is the secondary line's direction angle measured from the
            // main line's direction.
            ls.TransformBy(Matrix2d.Rotation(-vec.Angle, intersection[0]));
            ls.TransformBy(Matrix2d.Rotation(Math.PI, intersection[0]));
            vec = new Vector2d(ls.StartPoint.X - ls.EndPoint.X, ls.StartPoint.Y - ls.EndPoint.Y);
            angleBetweenRoads = vec.Angle;

            pointOfRoadIntersection = intersection[0];
        }

        private void GetRoadWidth()
        {
            bigOffroadTop = RoadWidthDialog.BigOffroadTop;
            bigOffroadBot = RoadWidthDialog.BigOffroadBot;
            bigRoadTop = RoadWidthDialog.BigRoadTop;
            bigRoadMid = RoadWidthDialog.BigRoadMid;
            bigRoadBot = RoadWidthDialog.BigRoadBot;

            // Example: widths of 1, 1, 3, 3 and 2 give 10, which CalcTurnCircleRadius turns into
            // 12.5.
            fullRoadWidth = (bigOffroadBot + bigOffroadTop + bigRoadBot + bigRoadMid + bigRoadTop);
        }

        private double CalcParallelOffVal()
        {
            // The two branches form a tent-shaped function that peaks at 100. For a converted
            // angle of 80 the result is 4 − 2.5 = 1.5, at 100 both branches give 2.5, and at 140
            // it is −7 + 7.5 = 0.5. Below 50 or above 150 the value is negative, which flips the
            // side of the offset.
            double angleGon = angleBetweenRoads.RadToGon();

            if (angleGon < 100)
                return (angleGon / 20 - 2.5);
            else
                return (-angleGon / 20 + 7.5);

        }

        private double CalcTurnCircleRadius()
        {
            return fullRoadWidth + 2.5;
        }

        private void CalculateParallelAxis_2()
        {
            offsetOfParallelLine = CalcParallelOffVal();
            // Shifts a copy of the secondary line by the angle-dependent amount; the turn circles
            // are then placed against this copy rather than the original line.
            lineParallelToSecond = secondaryLine.GetOffsetLineInfo(-offsetOfParallelLine);
        }

        private void CalculateLeftTurnCircle_3()
        {
            turnCircleRadius = CalcTurnCircleRadius();

            // Both offset lines lie one turn radius from their references, so the center at their
            // crossing gives a circle of that radius touching the parallel copy of the secondary
            // line. Subtracting bigRoadMid moves the main offset by that width.
            Line2d offsetMain = mainLine.GetOffsetLine2d(-bigRoadMid + turnCircleRadius);
            Line2d offsetSecond = lineParallelToSecond.GetOffsetLine2d(turnCircleRadius);

            Point2d[] intersect = offsetMain.IntersectWith(offsetSecond);

            leftTurnCircle = new CircleInfo(intersect[0].ToPoint3d_Em(), turnCircleRadius);
            // Same center with a radius larger by 2.0; it is used only to locate the mark point.
            leftTurnCircleBigger = new CircleInfo(intersect[0].ToPoint3d_Em(), turnCircleRadius + BiggerCircleDifferenceConst);
        }

        private void CalculateMarkPoint_5()
        {
            Line2d offsetMain = mainLine.GetOffsetLine2d(bigRoadBot);              
            CircularArc2d biggerArc = new CircularArc2d(leftTurnCircleBigger.CenterPoint2D,leftTurnCircleBigger.Radius);
            
            // Of the two crossings of the larger circle with the offset main line, the one nearer
            // the road intersection is kept.
            Point2d[] intersect = biggerArc.IntersectWith(offsetMain);

            Point2d CenterNextCircle = Helper.GetCloserPoint(intersect, pointOfRoadIntersection);

            Line2d centerNextLeftCircle = new Line2d(leftTurnCircle.CenterPoint2D, CenterNextCircle);
            CircularArc2d tt = new CircularArc2d(leftTurnCircle.CenterPoint2D, leftTurnCircle.Radius);
            // The ray from the left center toward that crossing meets the left turn circle at
            // markPoint, so markPoint lies on the left circle one turn radius from its center.
            intersect = tt.IntersectWith(centerNextLeftCircle);
            markPoint = Helper.GetCloserPoint(intersect, pointOfRoadIntersection);

        }

        private void CalculateRightTurnCircle_6()
        {
            Line2d offsetMain = mainLine.GetOffsetLine2d(turnCircleRadius);
            // Any center on this circle lies one turn radius from markPoint, so the right turn
            // circle also passes through markPoint and the two turn circles meet there.
            CircularArc2d markCircle = new CircularArc2d(markPoint, turnCircleRadius);

            Point2d[] intersect = markCircle.IntersectWith(offsetMain);
            // The candidate nearer a point one turn radius from the main line's end, on the
            // negative-normal side, is kept.
            Point2d rightTurnCenterPoint = Helper.GetCloserPoint(intersect, mainLine.EndPoint2D + mainLine.GetVector2d().GetNormal() * -turnCircleRadius);

            rightTurnCircle = new CircleInfo(rightTurnCenterPoint.ToPoint3d_Em(), turnCircleRadius);    
        }

        private void CalculateTopCircle_7()
        {
            CircularArc2d arc1 = new CircularArc2d(leftTurnCircle.CenterPoint2D, leftTurnCircle.Radius - IslandTopRadiusConst);    //circlecenters - Offset
            CircularArc2d arc2 = new CircularArc2d(rightTurnCircle.CenterPoint2D, rightTurnCircle.Radius - IslandTopRadiusConst);

            // A center at turn radius minus 0.75 from both turn centers gives a 0.75 circle that
            // touches each turn circle from inside. Of the two solutions, the one nearer the road
            // intersection is kept.
            Point2d[] intersect = arc1.IntersectWith(arc2);
            Point2d topIslandCircleCenterPoint = Helper.GetCloserPoint(intersect, pointOfRoadIntersection);

            topIslandCircle = new CircleInfo(topIslandCircleCenterPoint.ToPoint3d_Em(), IslandTopRadiusConst);
        }

        private void CalculateBottomLines_8()
        {
            Line2d offsetMain = mainLine.GetOffsetLine2d(bigRoadBot + RoadOffsetConst);
            Line2d secondLine = secondaryLine.GetLine2d();
            // The common far end of both base lines lies on the secondary line, bigRoadBot + 40
            // from the main line.
            Point2d[] intersect = offsetMain.IntersectWith(secondLine);
            Point2d intersect2 = intersect[0];

            CircularArc2d leftTurnCircleArc = new CircularArc2d(leftTurnCircle.CenterPoint2D, leftTurnCircle.Radius);
            CircularArc2d rightTurnCircleArc = new CircularArc2d(rightTurnCircle.CenterPoint2D, rightTurnCircle.Radius);

            double distanceCenter = intersect2.GetDistanceTo(leftTurnCircle.CenterPoint2D);
            // Pythagoras: a tangent from an outside point has length sqrt(d² − r²); for d = 13 and
            // r = 5 this is 12. A circle of that radius around intersect2 cuts the turn circle
            // exactly at the two tangent points. This needs intersect2 to lie outside the circle.
            double tangentLength = Math.Sqrt((Math.Pow(distanceCenter, 2)) - (Math.Pow(leftTurnCircle.Radius, 2)));
            CircularArc2d tangentCircle = new CircularArc2d(intersect2, tangentLength);
            intersect = tangentCircle.IntersectWith(leftTurnCircleArc);

            Point2d leftTangentPoint = Helper.GetCloserPoint(intersect, markPoint);
            // The tangent touching the left turn circle is stored as rightBotLineOld. The one
            // touching the right turn circle becomes leftBotLine below, so the names are crossed
            // relative to the circles.
            rightBotLineOld = new LineInfo(leftTangentPoint.ToPoint3d_Em(), intersect2.ToPoint3d_Em());


            distanceCenter = intersect2.GetDistanceTo(rightTurnCircle.CenterPoint2D);
            tangentLength = Math.Sqrt((Math.Pow(distanceCenter, 2)) - (Math.Pow(rightTurnCircle.Radius, 2)));
            tangentCircle = new CircularArc2d(intersect2, tangentLength);
            intersect = tangentCircle.IntersectWith(rightTurnCircleArc);

            // The tangent point nearer markPoint is kept, so both base lines touch their circles
            // on the side that faces the gap between them.
            Point2d rightTangentPoint = Helper.GetCloserPoint(intersect, markPoint);
            leftBotLine = new LineInfo(rightTangentPoint.ToPoint3d_Em(), intersect2.ToPoint3d_Em());
        }

        private void CalculateBottomCircle_9()
        {
            double distanceToCenterCircle = 1.25;
            LineSegment2d ls = new LineSegment2d(leftBotLine.StartPoint2D, leftBotLine.EndPoint2D);
            Vector2d vec = rightBotLineOld.GetVector2d();
            // As in GetAngleAndInterPoint, rotating about the shared end gives the angle of
            // leftBotLine's start-minus-end vector, measured from rightBotLineOld's direction.
            ls.TransformBy(Matrix2d.Rotation(-vec.Angle, leftBotLine.EndPoint2D));
            vec = new Vector2d(ls.StartPoint.X - ls.EndPoint.X, ls.StartPoint.Y - ls.EndPoint.Y);
            double angle = vec.Angle;
            // Length moved along each line from the shared end: 1.25 divided by the sine of half
            // the angle. For 60 degrees this is 1.25 / 0.5 = 2.5, and points that far out on two
            // arms 60 degrees apart lie 2 × 1.25 = 2.5 apart.
            double iankathete = (distanceToCenterCircle / Math.Sin((angle / 2)));

            vec = leftBotLine.GetVector2d();
            vec = vec.GetNormal();
            vec *= iankathete;
            // GetNormal gives the unit vector, so tempPoint and tempPoint2 are each moved exactly
            // iankathete along their own line's direction from the common end point.
            Point2d tempPoint = leftBotLine.EndPoint2D.Add(vec);


            vec = rightBotLineOld.GetVector2d();
            vec = vec.GetNormal();
            vec *= iankathete;
            Point2d tempPoint2 = rightBotLineOld.EndPoint2D.Add(vec);
            LineInfo newLine = new LineInfo(tempPoint.ToPoint3d_Em(), tempPoint2.ToPoint3d_Em());

            vec = newLine.GetVector2d();
            vec = vec.GetNormal();
            vec *= BotRightLineOffConst;

            // tempPoint3 is 1.0 and tempPoint4 is 1.75 from the end of newLine along its
            // direction. The bottom circle of radius 0.75 around tempPoint4 therefore passes
            // through tempPoint3.
            Point2d tempPoint3 = newLine.EndPoint2D.Add(vec);

            vec = newLine.GetVector2d();
            vec = vec.GetNormal();
            vec *= (BotRightLineOffConst + IslandTopRadiusConst);

            Point2d tempPoint4 = newLine.EndPoint2D.Add(vec);

            // The bottom circle sits 1.75 units along the shortened base line from its end and has
            // the small top radius of 0.75.
            botIslandCircle = new CircleInfo(tempPoint4.ToPoint3d_Em(), IslandTopRadiusConst);
            pointLeftBot = tempPoint;
            pointRightBot = tempPoint3;



            CircularArc2d leftTurnCircleArc = new CircularArc2d(leftTurnCircle.CenterPoint2D, leftTurnCircle.Radius);

            double distanceCenter = tempPoint3.GetDistanceTo(leftTurnCircle.CenterPoint2D);
            double tangentLength = Math.Sqrt((Math.Pow(distanceCenter, 2)) - (Math.Pow(leftTurnCircle.Radius, 2)));
            CircularArc2d tangentCircle = new CircularArc2d(tempPoint3, tangentLength);
            Point2d[] intersect = tangentCircle.IntersectWith(leftTurnCircleArc);

            Point2d tangentPoint = Helper.GetCloserPoint(intersect, markPoint);

            // The new rightBotLine runs from the left turn circle to the start of the bottom
            // circle; rightBotLineOld is kept only for the hatch edge and the bottom-circle
            // construction.
            rightBotLine = new LineInfo(tangentPoint.ToPoint3d_Em(), tempPoint3.ToPoint3d_Em());
        }


        #endregion

        #region DrawMethods
        private void DrawTriangleIsland()
        {
            // Runs after DrawIsland, because it passes pointLeftBot and rightTurnCircle, which are
            // set by the calculation steps.
            if (CreateTriangleIsland == 0)
                return;

            TriangleTransferFields transferFields = new TriangleTransferFields();

            transferFields.angleBetweenRoads = angleBetweenRoads;
            transferFields.bigIslandCircle = rightTurnCircle;
            transferFields.bigIslandBottomPoint = pointLeftBot;
            transferFields.bigRoadBot = bigRoadBot;

            transferFields.fixedValue = FixedValueTriangle;

            if (CreateTriangleIsland == 1)
                triangleIsland = new TriangleIsland(editor, database, mainLine, secondaryLine, transferFields);
            else
                triangleIsland = new TriangleFixedIsland(editor, database, mainLine, secondaryLine, transferFields);

            triangleIsland.CreateIsland();
        }

        private void DrawIsland()
        {
            LineInfo tempLine = new LineInfo(topIslandCircle.CenterPoint, leftTurnCircle.CenterPoint);

            Vector2d vecrad = tempLine.GetVector2d();

            // Arcs are drawn counterclockwise from start to end angle, so the argument order below
            // decides which part of each circle is drawn.
            double startarcangle = vecrad.Angle;

            tempLine = new LineInfo(topIslandCircle.CenterPoint, rightTurnCircle.CenterPoint);
            vecrad = tempLine.GetVector2d();

            double endarcangle = vecrad.Angle;

            DrawTopArc(startarcangle, endarcangle);

            Point2d rightPoint = rightBotLine.StartPoint2D;
            Point2d leftPoint = leftBotLine.StartPoint2D;

            tempLine = new LineInfo(leftPoint.ToPoint3d_Em(), rightTurnCircle.CenterPoint);
            vecrad = tempLine.GetVector2d();

            double startarcAngleRight = vecrad.Angle;

            tempLine = new LineInfo(rightPoint.ToPoint3d_Em(), leftTurnCircle.CenterPoint);
            vecrad = tempLine.GetVector2d();

            double startarcAngleLeft = vecrad.Angle;

            // The top arc's end angle starts the arc on the right turn circle, and its start angle
            // ends the arc on the left turn circle.
            DrawLeftAndRightArc(endarcangle, startarcAngleRight, startarcAngleLeft, startarcangle);


            DrawLeftAndRightLines(leftBotLine.StartPoint, pointLeftBot.ToPoint3d_Em(), rightBotLine.StartPoint, pointRightBot.ToPoint3d_Em());

            // Only this side is added to the hatch here; the other side's edge, pointLeftBot to
            // leftBotLine's end, is added in DrawHatchesEdgeLines.
            Hatches.AddElement(new LineSegment2d(rightBotLine.StartPoint2D, pointRightBot));

            tempLine = new LineInfo(pointRightBot.ToPoint3d_Em(), botIslandCircle.CenterPoint);
            vecrad = tempLine.GetVector2d();

            startarcAngleRight = vecrad.Angle;

            tempLine = new LineInfo(pointLeftBot.ToPoint3d_Em(), botIslandCircle.CenterPoint);
            vecrad = tempLine.GetVector2d();

            startarcAngleLeft = vecrad.Angle;

            DrawBotArc(startarcAngleLeft, startarcAngleRight);

            // Same circle and angles as the drawn bottom arc, traced counterclockwise, so the
            // hatch boundary follows the drawn shape.
            Hatches.AddElement(new CircularArc2d(botIslandCircle.CenterPoint2D, botIslandCircle.Radius, startarcAngleLeft, startarcAngleRight, Vector2d.XAxis,false));
        }

        private void DrawTopArc(double startAngle, double endAngle)
        {
            // Each draw method opens its own transaction and opens model space for writing. Its
            // entities are committed only when tr.Commit runs, and the layer is set before that
            // commit.
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Arc tempArc = new Arc(topIslandCircle.CenterPoint, topIslandCircle.Radius, startAngle, endAngle);
                btr.AppendEntity(tempArc);
                tr.AddNewlyCreatedDBObject(tempArc, true);
                tempArc.Layer = "torvolio_Knoten_Inseln";
                tr.Commit();
            }
        }

        private void DrawLeftAndRightArc(double startAngleLeft, double endAngleLeft, double startAngleRight, double endAngleRight)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // Despite the names, tempArcLeft lies on the right turn circle and tempArcRight on
                // the left one.
                Arc tempArcLeft = new Arc(rightTurnCircle.CenterPoint, rightTurnCircle.Radius, startAngleLeft, endAngleLeft);
                Arc tempArcRight = new Arc(leftTurnCircle.CenterPoint, leftTurnCircle.Radius, startAngleRight, endAngleRight);
                btr.AppendEntity(tempArcLeft);
                tr.AddNewlyCreatedDBObject(tempArcLeft, true);

                btr.AppendEntity(tempArcRight);
                tr.AddNewlyCreatedDBObject(tempArcRight, true);
                tempArcLeft.Layer = "torvolio_Knoten_Inseln";
                tempArcRight.Layer = "torvolio_Knoten_Inseln";
                tr.Commit();
            }
        }

        /// <summary>
        /// Draws the two straight sides of the island, from the tangent points on the turn circles
        /// down to the ends of the bottom circle.
        /// </summary>
        private void DrawLeftAndRightLines(Point3d leftStart, Point3d leftEnd, Point3d rightStart, Point3d rightEnd)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Line tempLineLeft = new Line(leftStart, leftEnd);
                Line tempLineRight = new Line(rightStart, rightEnd);
                btr.AppendEntity(tempLineLeft);
                tr.AddNewlyCreatedDBObject(tempLineLeft, true);

                btr.AppendEntity(tempLineRight);
                tr.AddNewlyCreatedDBObject(tempLineRight, true);
                tempLineLeft.Layer = "torvolio_Knoten_Inseln";
                tempLineRight.Layer = "torvolio_Knoten_Inseln";
                tr.Commit();
            }
        }

        /// <summary>
        /// Uses the bottom circle's 0.75 radius; the caller passes the left point's angle first.
        /// </summary>
        private void DrawBotArc(double startAngle, double endAngle)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Arc tempArc = new Arc(botIslandCircle.CenterPoint, botIslandCircle.Radius, startAngle, endAngle);
                btr.AppendEntity(tempArc);
                tr.AddNewlyCreatedDBObject(tempArc, true);
                tempArc.Layer = "torvolio_Knoten_Inseln";
                tr.Commit();
            }
        }


        #endregion

        private void DrawHatchesEdgeLines()
        {
            // These two segments are the outer edges from the island's bottom to the common far
            // end. They are added to Hatches and are also drawn as lines below.
            Hatches.AddElement(new LineSegment2d(pointLeftBot, leftBotLine.EndPoint2D));
            Hatches.AddElement(new LineSegment2d(rightBotLineOld.StartPoint2D, rightBotLineOld.EndPoint2D));

            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Line leftBot = new Line(pointLeftBot.ToPoint3d_Em(), leftBotLine.EndPoint);
                Line rightBot = new Line(rightBotLineOld.StartPoint, rightBotLineOld.EndPoint);

                btr.AppendEntity(leftBot);
                tr.AddNewlyCreatedDBObject(leftBot, true);

                btr.AppendEntity(rightBot);
                tr.AddNewlyCreatedDBObject(rightBot, true);

                leftBot.Layer = "torvolio_Knoten_Inseln";
                rightBot.Layer = "torvolio_Knoten_Inseln";

                tr.Commit();
            }
        }
    }
}
