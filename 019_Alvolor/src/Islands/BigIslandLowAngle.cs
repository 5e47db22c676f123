/*
 * Computes the outline of a road island from a main line, a secondary line and five road widths,
 * then draws it into model space and can also collect hatch boundaries. CreateIsland runs the
 * Calculate steps in a fixed order because each step stores circles or points in fields that the
 * next step reads. The chain runs from the main circle to the turn circles, the mark point, two
 * small end circles and the tangent lines between them. Drawing then turns these fields into arcs
 * and lines on one layer, and the optional hatch pass adds a further boundary built around the
 * bottom of the island.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.Runtime;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.Colors;

namespace Alvolor.Islands
{
    /// <summary>
    /// Depends on the base Island for mainLine, secondaryLine, database, CreateHatches, Hatches and
    /// RoadWidthDialog values. Every geometry field below is filled by one Calculate step and read
    /// by later ones.
    /// </summary>
    public class BigIslandLowAngle : Island
    {
        /// <summary>
        /// Used both as the main circle's radius and as the distance by which the secondary line is
        /// offset to place that circle's center.
        /// </summary>
        private const double MainCircleRadiusConst = 50.0;
        private const double BiggerCircleDifferenceConst = 2.0;
        /// <summary>
        /// Radius of both small end circles, and the inset subtracted from other radii so these
        /// circles touch the larger ones.
        /// </summary>
        private const double IslandTopRadiusConst = 0.75;
        /// <summary>
        /// Overall island length. The bottom center sits 25 - 2 * 0.75 = 23.5 from the top center,
        /// so the outer extent is 23.5 + 0.75 + 0.75 = 25.
        /// </summary>
        private const double IslandLenghtConst = 25.0;
        /// <summary>
        /// Gap kept between the bottom end circle and the main circle: 50 - (1.0 + 0.75) = 48.25
        /// for the center, minus 0.75 radius, leaves 1.0.
        /// </summary>
        private const double SecondaryArcOffsetConst = 1.0;

        /// <summary>
        /// Static, so all instances share one copy, and each GetRoadWidth call overwrites it.
        /// </summary>
        private static double bigOffroadTop,
                              bigOffroadBot,
                              bigRoadTop,
                              bigRoadMid,
                              bigRoadBot;

        /// <summary>
        /// Sum of the five widths; CalcTurnCircleRadius uses it as the base of the turn radius.
        /// </summary>
        private double fullRoadWidth;

        private CircleInfo
            mainCircle,
            leftTurnCircle,
            rightTurnCircle,
            leftTurnCircleBigger;
        /// <summary>
        /// Point on the main circle nearest the crossing of the main and secondary lines. Several
        /// steps use it to choose between two intersection candidates.
        /// </summary>
        private Point2d pointOfRoadAndAxcisIntersection;
        private double turnCircleRadius;
        /// <summary>
        /// Point on the left turn circle that the right turn circle is built to pass through.
        /// </summary>
        private Point2d markPoint;
        private CircleInfo
            topIslandCircle,
            botIslandCircle;
        private LineInfo
            rightBotLine,
            leftBotLine;

        public BigIslandLowAngle(Editor e, Database d, LineInfo ml, LineInfo sl) : base(e, d, ml, sl)
        {}

        /// <summary>
        /// The call order is required: each Calculate method reads fields set by the ones before
        /// it, and drawing needs all of them.
        /// </summary>
        public override void CreateIsland()
        {
            GetRoadWidth();
            CalculateMainCircle_1();
            CalculateLeftTurnCircle_2();
            CalculateMarkPoint_3_1();
            CalculateRightTurnCircle_3_2();
            CalculateTopCircle_3_3();
            CalculateBotCircle_4();
            CalculateBottomLines_5();

            DrawIsland();
            DrawHatches();
        }

        /// <summary>
        /// Returns early when hatching is off. The edge lines must be added to Hatches before
        /// CalculateAndDraw runs.
        /// </summary>
        private void DrawHatches()
        {
            if (!CreateHatches) 
            { 
                return;
            }
            DrawHatchesEdgeLines();
            Hatches.CalculateAndDraw();
        }

        /// <summary>
        /// Builds the outer hatch boundary. It starts with a point on the main circle and a fillet
        /// arc that meets leftBotLine's line. It then adds segments along both bottom lines, an arc
        /// on the left turn circle and an arc on the main circle back to the fillet's start.
        /// </summary>
        private void DrawHatchesEdgeLines()
        {
            // A circle 15.0 larger than the bottom end circle (radius 15.75) is cut with the main
            // circle to find where the boundary leaves that circle.
            var circle = new CircularArc2d(botIslandCircle.CenterPoint2D, botIslandCircle.Radius + 15.0);
            var mainRoadCircle = new CircularArc2d(mainCircle.CenterPoint2D, mainCircle.Radius);

            var intersectionPoints = circle.IntersectWith(mainRoadCircle);
            var pointOfIntersection = markPoint;
            // The reference lies 1000 units from markPoint against the secondary line's direction.
            // The intersection nearer to it becomes the boundary's start.
            var pointOfUse = pointOfIntersection + secondaryLine.GetVector2d().GetNormal() * (-1000.0);
            var pointBottomHatch = Helper.GetCloserPoint(intersectionPoints, pointOfUse);


            // LineNumberTwo Calculations;
            var leftBotLineAsLine2d = leftBotLine.GetLine2d();

            var firstPoint = pointBottomHatch;
            var draftVector = new LineInfo(Helper.ToPoint3d_Em(pointBottomHatch), mainCircle.CenterPoint).GetVector2d();
            // The line through pointBottomHatch perpendicular to the direction toward the main
            // center. It meets leftBotLine's infinite line at one point.
            var draftLine = new Line2d(firstPoint, draftVector.GetPerpendicularVector());
            var intersectionPointOfDraftLine = draftLine.IntersectWith(leftBotLineAsLine2d)[0];
            var draftDistanceToCurve = pointBottomHatch.GetDistanceTo(intersectionPointOfDraftLine);
            // A circle centered at that meeting point through pointBottomHatch crosses leftBotLine
            // at two points. Each is as far from the meeting point as pointBottomHatch is, which
            // makes a fillet possible.
            var draftArc = new CircularArc2d(intersectionPointOfDraftLine, draftDistanceToCurve);
            intersectionPoints = draftArc.IntersectWith(leftBotLineAsLine2d);


            var lastPoint = leftBotLine.StartPoint2D;
            // The reference is 1000 units along leftBotLine's direction from its start. This picks
            // which of the two equal-distance points ends line two.
            pointOfUse = lastPoint + leftBotLine.GetVector2d().GetNormal() * 1000.0;
            var lastPointOfLineTwo = Helper.GetCloserPoint(intersectionPoints, pointOfUse);

            // LineNumberThree;
            var firstLine = new Line2d(
                pointBottomHatch,
                new LineInfo(Helper.ToPoint3d_Em(intersectionPointOfDraftLine), Helper.ToPoint3d_Em(pointBottomHatch)).GetVector2d().GetPerpendicularVector()
                );

            // The perpendiculars at the two equal-distance points meet at a center equidistant
            // from both, so botCircle is tangent to the draft line at pointBottomHatch and to
            // leftBotLine at lastPointOfLineTwo.
            var secondLine = new Line2d(lastPointOfLineTwo, leftBotLine.GetVector2d().GetNormal().GetPerpendicularVector());

            var intersectionOfBotLines = firstLine.IntersectWith(secondLine)[0];
            var distanceToEndPoint = intersectionOfBotLines.GetDistanceTo(pointBottomHatch);
            var botCircle = new CircularArc2d(intersectionOfBotLines, distanceToEndPoint);
            // Gives one or two points, or null, depending on how the fillet circle meets the main
            // circle.
            intersectionPoints = TwoCircleIntersection(mainRoadCircle, botCircle);

            Point2d pointWhereToJum;
            if (intersectionPoints.Length == 1)
            {
                pointWhereToJum = intersectionPoints[0];
            }
            else
            {
                // With two candidates, the one nearer the secondary line's start is used as the
                // point where the boundary joins the main circle.
                pointWhereToJum = Helper.GetCloserPoint(intersectionPoints, secondaryLine.StartPoint2D);
            }

            var startAngle = new LineInfo(Helper.ToPoint3d_Em(pointWhereToJum), Helper.ToPoint3d_Em(botCircle.Center)).GetVector2d().Angle;
            var endAngle = new LineInfo(Helper.ToPoint3d_Em(lastPointOfLineTwo), Helper.ToPoint3d_Em(botCircle.Center)).GetVector2d().Angle;
            // The fillet arc is both recorded for the hatch and drawn as a visible arc.
            Hatches.AddElement(new CircularArc2d(botCircle.Center, botCircle.Radius, startAngle, endAngle, Vector2d.XAxis, false));
            Helper.DrawArc(Helper.ToPoint3d_Em(botCircle.Center), botCircle.Radius, startAngle, endAngle);
            Hatches.AddElement(new LineSegment2d(leftBotLine.EndPoint2D, lastPointOfLineTwo));
            // The right bottom line is added end to start, unlike the left one, which is added
            // from its end to lastPointOfLineTwo.
            Hatches.AddElement(new LineSegment2d(rightBotLine.EndPoint2D, rightBotLine.StartPoint2D));

            var leftTurnCircle2d = new CircularArc2d(leftTurnCircle.CenterPoint2D, leftTurnCircle.Radius);
            // Only the first intersection of the main circle and the left turn circle is used.
            intersectionPoints = mainRoadCircle.IntersectWith(leftTurnCircle2d);
            var lastStartPoint = intersectionPoints[0];
            startAngle = new LineInfo(rightBotLine.StartPoint, leftTurnCircle.CenterPoint).GetVector2d().Angle;
            endAngle = new LineInfo(Helper.ToPoint3d_Em(lastStartPoint), leftTurnCircle.CenterPoint).GetVector2d().Angle;
            // This left-turn arc is only added to the hatch boundary; no visible arc is drawn for
            // it.
            Hatches.AddElement(new CircularArc2d(
                leftTurnCircle.CenterPoint2D,
                leftTurnCircle.Radius,
                startAngle,
                endAngle,
                Vector2d.XAxis,
                false));

            // Closes the boundary along the main circle from the fillet join to lastStartPoint.
            // This arc is also drawn.
            startAngle = new LineInfo(Helper.ToPoint3d_Em(pointWhereToJum), mainCircle.CenterPoint).GetVector2d().Angle;
            endAngle = new LineInfo(Helper.ToPoint3d_Em(lastStartPoint), mainCircle.CenterPoint).GetVector2d().Angle;
            Hatches.AddElement(new CircularArc2d(
                mainCircle.CenterPoint2D,
                mainCircle.Radius,
                startAngle,
                endAngle,
                Vector2d.XAxis,
                false));
            Helper.DrawArc(mainCircle.CenterPoint, mainCircle.Radius, startAngle, endAngle);
        }

        /// <summary>
        /// Wraps IntersectWith so callers can tell one point from two by the array length. A null
        /// result is passed through unchanged.
        /// </summary>
        private Point2d[] TwoCircleIntersection(CircularArc2d firstCircle, CircularArc2d secondCircle)
        {
            Point2d[] intersectionPoints = firstCircle.IntersectWith(secondCircle);
            if (intersectionPoints == null) 
            { 
                return intersectionPoints;
            }
            // A second point at exactly (0,0) is treated as absent, and the array collapses to its
            // first point only.
            if ((intersectionPoints[1].X == 0 && intersectionPoints[1].Y == 0))
            {
                Point2d point = intersectionPoints[0];
                intersectionPoints = new Point2d[1];
                intersectionPoints[0] = point;
            }
            return intersectionPoints;
        }

        /// <summary>
        /// Needs mainCircle. For this reason CalculateMainCircle_1 calls it only after setting that
        /// field.
        /// </summary>
        private void GetInterPoint()
        {
            var main2d = new Line2d(mainLine.StartPoint2D, mainLine.EndPoint2D);
            var sec2d = new Line2d(secondaryLine.StartPoint2D, secondaryLine.EndPoint2D);
            // The infinite main and secondary lines give a reference crossing. Of the main
            // circle's two hits on the main line, the one nearer that crossing is kept.
            var intersectionInfinitePoints = main2d.IntersectWith(sec2d);
            var refencePoint = intersectionInfinitePoints[0];
            var mainCircle2d = new CircularArc2d(mainCircle.CenterPoint2D, mainCircle.Radius);
            var intersectionPoints = mainCircle2d.IntersectWith(main2d);
            pointOfRoadAndAxcisIntersection = Helper.GetCloserPoint(intersectionPoints, refencePoint);
        }

        /// <summary>
        /// Gte road width from Dialog;
        /// </summary>
        private void GetRoadWidth()
        {
            bigOffroadTop = RoadWidthDialog.BigOffroadTop;
            bigOffroadBot = RoadWidthDialog.BigOffroadBot;
            bigRoadTop = RoadWidthDialog.BigRoadTop;
            bigRoadMid = RoadWidthDialog.BigRoadMid;
            bigRoadBot = RoadWidthDialog.BigRoadBot;
            // Example: widths 1 + 1 + 3 + 3 + 3 give 11.
            fullRoadWidth = bigOffroadBot + bigOffroadTop + bigRoadBot + bigRoadMid + bigRoadTop;
        }

        private double CalcTurnCircleRadius()
        {
            // Adds a fixed 2.5, so a full width of 11 gives a turn radius of 13.5.
            return fullRoadWidth + 2.5;
        }

        /// <summary>
        /// Places the main center on the main line offset by bigRoadBot and on the secondary line
        /// offset by 50. The center is therefore 50 from the secondary line. Only the first
        /// intersection point is taken.
        /// </summary>
        public void CalculateMainCircle_1()
        {
            var roadOffsetLine2d = mainLine.GetOffsetLine2d(bigRoadBot);
            var fiftyRadiusLine = secondaryLine.GetOffsetLine2d(MainCircleRadiusConst);

            var intersectionPoints = roadOffsetLine2d.IntersectWith(fiftyRadiusLine);
            mainCircle = new CircleInfo(Helper.ToPoint3d_Em(intersectionPoints[0]), MainCircleRadiusConst);
            GetInterPoint();
        }

        public void CalculateLeftTurnCircle_2() 
        {
            turnCircleRadius = CalcTurnCircleRadius();
            // The turn center lies on the main line offset by the turn radius minus bigRoadMid,
            // for example 13.5 - 3 = 10.5.
            var turnCircleOffsetLine2d = mainLine.GetOffsetLine2d(-bigRoadMid + turnCircleRadius);
            // A circle of radius 50 - 13.5 = 36.5 around the main center holds every center whose
            // 13.5 circle touches the main circle from inside.
            var turnCircleCircle2d = new CircularArc2d(
                mainCircle.CenterPoint2D,
                mainCircle.Radius - turnCircleRadius
                );
            var intersectionPoints = turnCircleCircle2d.IntersectWith(turnCircleOffsetLine2d);
            var rightPoint = Helper.GetCloserPoint(intersectionPoints, pointOfRoadAndAxcisIntersection);
            leftTurnCircle = new CircleInfo(
                Helper.ToPoint3d_Em(rightPoint),
                turnCircleRadius
                );

            // Concentric with the left turn circle, 2.0 larger (15.5 in the example). It is used
            // only to find the mark point.
            leftTurnCircleBigger = new CircleInfo(Helper.ToPoint3d_Em(rightPoint), turnCircleRadius + 2.0);
        }

        /// <summary>
        /// Calculate Mark Point;
        /// </summary>
        private void CalculateMarkPoint_3_1()
        {
            //MARK POINT;
            var roadOffsetCircle2d = new CircularArc2d(
                leftTurnCircleBigger.CenterPoint2D,
                leftTurnCircleBigger.Radius
                );
            // The bigger circle meets the bigRoadBot offset line, and the hit nearer
            // pointOfRoadAndAxcisIntersection is kept.
            var roadOffsetLine2d = mainLine.GetOffsetLine2d(bigRoadBot);
            var intersectionPoints = roadOffsetCircle2d.IntersectWith(roadOffsetLine2d);
            var pointOfLeftConnection = Helper.GetCloserPoint(intersectionPoints, pointOfRoadAndAxcisIntersection);
            var onePointOffLine = new Line2d(leftTurnCircle.CenterPoint2D, pointOfLeftConnection);

            var mainCircleMaybe = new CircularArc2d(
                leftTurnCircle.CenterPoint2D,
                leftTurnCircle.Radius
                );
            // The line from the turn center toward that hit cuts the turn circle twice. markPoint
            // is the cut nearer the reference point.
            intersectionPoints = mainCircleMaybe.IntersectWith(onePointOffLine);
            markPoint = Helper.GetCloserPoint(intersectionPoints, pointOfRoadAndAxcisIntersection);
        }

        /// <summary>
        ///  Calculate Right Turn Circle;
        /// </summary>
        private void CalculateRightTurnCircle_3_2()
        {
            //START OF THE RIGHT TURN CIRCLE;
            var rightRoadBorderOffset = mainLine.GetOffsetLine2d(turnCircleRadius);
            var markArc = new CircularArc2d(markPoint, turnCircleRadius);
            var intersectionPoints = markArc.IntersectWith(rightRoadBorderOffset);
            // The reference is the main line's end moved back along the line by the turn radius.
            // The candidate nearer it becomes the center.
            var rightTurnCenter = Helper.GetCloserPoint(intersectionPoints, mainLine.EndPoint2D.Add(mainLine.GetVector2d().GetNormal() * (-turnCircleRadius)));
            rightTurnCircle = new CircleInfo(
                Helper.ToPoint3d_Em(rightTurnCenter),
                turnCircleRadius
                );
        }

        /// <summary>
        /// Circles of radius r - 0.75 (12.75 for r = 13.5) around both turn centers meet where a
        /// 0.75 circle touches both turn circles from inside.
        /// </summary>
        private void CalculateTopCircle_3_3()
        {
            var leftRoadCornerArc = new CircularArc2d(
                leftTurnCircle.CenterPoint2D,
                leftTurnCircle.Radius - IslandTopRadiusConst
                );
            var rightRoadCornerArc = new CircularArc2d(
                rightTurnCircle.CenterPoint2D,
                rightTurnCircle.Radius - IslandTopRadiusConst
                );

            // this function can go wrong because if there is a NULL;
            var intersectionPoints = leftRoadCornerArc.IntersectWith(rightRoadCornerArc);
            var topIslandCenter = Helper.GetCloserPoint(intersectionPoints, pointOfRoadAndAxcisIntersection);
            topIslandCircle = new CircleInfo(Helper.ToPoint3d_Em(topIslandCenter), IslandTopRadiusConst);
        }

        /// <summary>
        /// Places the bottom center 23.5 from the top center and 48.25 from the main center.
        /// </summary>
        private void CalculateBotCircle_4()
        {
            var botArc = new CircularArc2d(
                topIslandCircle.CenterPoint2D,
                IslandLenghtConst - 2 * IslandTopRadiusConst
                );
            var mainAxisArc = new CircularArc2d(
                mainCircle.CenterPoint2D,
                mainCircle.Radius - (SecondaryArcOffsetConst + IslandTopRadiusConst)
                );
            var intersectionPoints = botArc.IntersectWith(mainAxisArc);
            // The reference lies 20 units from the top center along the main line's perpendicular,
            // and the nearer intersection is kept.
            var pointOfUse = topIslandCircle.CenterPoint2D + mainLine.GetVector2d().GetPerpendicularVector().GetNormal() * 20.0;
            var closerPoint = Helper.GetCloserPoint(intersectionPoints, pointOfUse);

            botIslandCircle = new CircleInfo(Helper.ToPoint3d_Em(closerPoint), IslandTopRadiusConst);
        }

        /// <summary>
        /// Tangent segments from the bottom end circle to each turn circle form the island's sides.
        /// Note that rightBotLine comes from the left circle and leftBotLine from the right one.
        /// </summary>
        private void CalculateBottomLines_5()
        {
            var leftCircle = new CircularArc3d(leftTurnCircle.CenterPoint, new Vector3d(0, 0, 1), leftTurnCircle.Radius);
            var rightCircle = new CircularArc3d(rightTurnCircle.CenterPoint, new Vector3d(0, 0, 1), rightTurnCircle.Radius);
            var botCircle = new CircularArc3d(botIslandCircle.CenterPoint, new Vector3d(0, 0, 1), botIslandCircle.Radius);

            var tangentList = Helper.GetTangentsToCircle(botCircle, leftCircle);
            rightBotLine = GetCloserTangent(tangentList, leftTurnCircle.CenterPoint2D, pointOfRoadAndAxcisIntersection);

            tangentList = Helper.GetTangentsToCircle(botCircle, rightCircle);
            leftBotLine = GetCloserTangent(tangentList, rightTurnCircle.CenterPoint2D, leftTurnCircle.CenterPoint2D);
        }

        /// <summary>
        /// Orients each tangent so its start is the end nearer sortPoint, then returns the one
        /// whose start is nearer selectPoint. On a tie the second is returned. It reads the first
        /// two list entries.
        /// </summary>
        private LineInfo GetCloserTangent(List<LineSegment3d> tangentList, Point2d sortPoint, Point2d selectPoint)
        {
            LineInfo one = new LineInfo(tangentList[0].StartPoint, tangentList[0].EndPoint);
            LineInfo two = new LineInfo(tangentList[1].StartPoint, tangentList[1].EndPoint);

            if (sortPoint.GetDistanceTo(one.StartPoint2D) > sortPoint.GetDistanceTo(one.EndPoint2D)) 
            {
                one.SwapPoints();
            }
            if (sortPoint.GetDistanceTo(two.StartPoint2D) > sortPoint.GetDistanceTo(two.EndPoint2D))
            {
                two.SwapPoints();
            }

            if (selectPoint.GetDistanceTo(one.StartPoint2D) < selectPoint.GetDistanceTo(two.StartPoint2D)) 
            { 
                return one;
            }
            return two;
        }

        /// <summary>
        /// Draws the top arc, the two turn-circle arcs, the two side lines and the bottom arc. The
        /// bottom arc is also added to Hatches.
        /// </summary>
        private void DrawIsland()
        {
            var topLine = new LineInfo(topIslandCircle.CenterPoint, leftTurnCircle.CenterPoint);
            // The top arc spans from the direction toward the left turn center to the direction
            // toward the right turn center.
            var startAngle = topLine.GetVector2d().Angle;
            topLine = new LineInfo(topIslandCircle.CenterPoint, rightTurnCircle.CenterPoint);
            var endAngle = topLine.GetVector2d().Angle;
            DrawTopArc(startAngle, endAngle);

            var leftPointOfLeftBotLine = Helper.ToPoint2d_Em(rightBotLine.StartPoint);
            var rightPointOfRightBotLine = Helper.ToPoint2d_Em(leftBotLine.StartPoint);
            var leftSideLine = new LineInfo(
                            Helper.ToPoint3d_Em(rightPointOfRightBotLine),
                            rightTurnCircle.CenterPoint);

            var botCanterLine = new LineInfo(
                            Helper.ToPoint3d_Em(leftPointOfLeftBotLine),
                            leftTurnCircle.CenterPoint);

            var startLeft = leftSideLine.GetVector2d().Angle;
            var endRight = botCanterLine.GetVector2d().Angle;
            // Arc angles run counterclockwise from start to end. The arguments are therefore
            // ordered so each side arc runs between the top arc and its tangent's start, rather
            // than covering the rest of the circle.
            DrawLeftAndRightArc(endAngle, startLeft, endRight, startAngle);

            DrawLeftAndRightLines(leftBotLine.StartPoint, leftBotLine.EndPoint, rightBotLine.StartPoint, rightBotLine.EndPoint);

            topLine = new LineInfo(rightBotLine.EndPoint, botIslandCircle.CenterPoint);
            var startOfBotArc = topLine.GetVector2d().Angle;
            topLine = new LineInfo(leftBotLine.EndPoint, botIslandCircle.CenterPoint);
            var endOfBotArc = topLine.GetVector2d().Angle;
            // The angles are passed end-first so the counterclockwise arc is the short span
            // between the two tangent ends.
            DrawBotArc(endOfBotArc, startOfBotArc);
            Hatches.AddElement(new CircularArc2d(botIslandCircle.CenterPoint2D, botIslandCircle.Radius, endOfBotArc, startOfBotArc, Vector2d.XAxis, false));
        }

        /// <summary>
        /// Opens a transaction, appends the arc to model space on the island layer and commits.
        /// Without the commit, the new arc would be discarded when the transaction is disposed.
        /// </summary>
        private void DrawTopArc(double startAngle, double endAngle)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {

                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Arc arc = new Arc(topIslandCircle.CenterPoint,
                    topIslandCircle.Radius,
                    startAngle,
                    endAngle);

                btr.AppendEntity(arc);
                tr.AddNewlyCreatedDBObject(arc, true);
                // The layer is set after the arc is added to the database.
                arc.Layer = "123_Knoten_Inseln";

                tr.Commit();
            }
        }

        /// <summary>
        /// Adds both side arcs in one transaction: the first on the right turn circle and the
        /// second on the left one.
        /// </summary>
        private void DrawLeftAndRightArc(double startAngleLeft, double endAngleLeft, double startAngleRight, double endAngleRight)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {

                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Arc arc = new Arc(
                    rightTurnCircle.CenterPoint,
                    rightTurnCircle.Radius,
                    startAngleLeft,
                    endAngleLeft);
                Arc arc2 = new Arc(
                    leftTurnCircle.CenterPoint,
                    leftTurnCircle.Radius,
                    startAngleRight,
                    endAngleRight);


                btr.AppendEntity(arc);
                tr.AddNewlyCreatedDBObject(arc, true);
                btr.AppendEntity(arc2);
                tr.AddNewlyCreatedDBObject(arc2, true);

                arc.Layer = "123_Knoten_Inseln";
                arc2.Layer = "123_Knoten_Inseln";

                tr.Commit();
            }
        }

        /// <summary>
        /// Adds the two side lines in one transaction, each on the island layer.
        /// </summary>
        private void DrawLeftAndRightLines(Point3d leftStart, Point3d leftEnd, Point3d rightStart, Point3d rightEnd)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {

                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Line leftLine = new Line(leftStart, leftEnd);
                Line rightLine = new Line(rightStart, rightEnd);

                btr.AppendEntity(leftLine);
                tr.AddNewlyCreatedDBObject(leftLine, true);
                btr.AppendEntity(rightLine);
                tr.AddNewlyCreatedDBObject(rightLine, true);

                leftLine.Layer = "123_Knoten_Inseln";
                rightLine.Layer = "123_Knoten_Inseln";

                tr.Commit();
            }
        }

        /// <summary>
        /// Same pattern as DrawTopArc, using the bottom end circle.
        /// </summary>
        private void DrawBotArc(double startAngle, double endAngle)
        {
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {

                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Arc arc = new Arc(botIslandCircle.CenterPoint,
                    botIslandCircle.Radius,
                    startAngle,
                    endAngle);

                btr.AppendEntity(arc);
                tr.AddNewlyCreatedDBObject(arc, true);
                arc.Layer = "123_Knoten_Inseln";

                tr.Commit();
            }
        }
    }
}
