/*
 * Builds a rounded outline from a main and a secondary line plus the road widths held by
 * RoadWidthDialog, and adds the resulting arcs and one straight line to model space on layer
 * 123_Knoten_Inseln. CreateIsland drives everything. It reads the widths, then runs eight numbered
 * calculation steps in a fixed order, and each step reads circles or lines that earlier steps
 * stored in fields. Most points are found by intersecting offset lines and circles, then choosing
 * the intersection nearest a reference point with Helper.GetCloserPoint. DrawIsland turns the
 * computed circles into arcs using angles between circle centres. DrawHatches, when enabled, adds
 * further boundary pieces and hands everything collected in Hatches to its calculation.
 */
using System.Collections.Generic;

namespace Alvolor.Islands
{
    /// <summary>
    /// Island subclass whose geometry lives entirely in the private fields below, filled step by
    /// step by CreateIsland.
    /// </summary>
    public class BigIslandHighAngle : Island
    {
        /// <summary>
        /// Radius of the main circle; CalculateLeftArc_6 subtracts secondaryCircleRadiusConst from
        /// it, so the bottom-left circle touches this circle from inside.
        /// </summary>
        private const double MainCircleRadiusConst = 50;
        // the offset for the plus 20 and -50 lines to resieve the A angle
        private const double CircleLineOffsetConst = 2.5;
        // radius of the small left circle
        private const double LeftCircleRadiusConst = 15;
        // distance between the a and c triangle corners
        private const double DistanceFromAtoC = 17;
        // radius of the small island's circles
        private const double IslandTopRadiusConst = 0.75;
        // base lenght of the bottom triangle
        private const double IslandLenghtConst = 25;
        /// <summary>
        /// Radius of the bottom-left circle; its centre ends up 50 - 30 = 20 from the main circle's
        /// centre.
        /// </summary>
        private const double secondaryCircleRadiusConst = 30;

        /// <summary>
        /// The width values are static, so all instances share them; GetRoadWidth overwrites them
        /// from RoadWidthDialog at the start of every CreateIsland.
        /// </summary>
        private static double bigOffroadTop;
        private static double bigOffroadBot;
        private static double bigRoadTop;
        private static double bigRoadMid;
        private static double bigRoadBot;
        /// <summary>
        /// Sum of all five widths, the base of the turn circle radius.
        /// </summary>
        private double fullRoadWidth;
        /// <summary>
        /// The circles and lines below are unset until CreateIsland has run the step that computes
        /// each one; later steps and the drawing methods read them directly.
        /// </summary>
        private CircleInfo mainCircle;
        private LineInfo lineCircleParOffset;
        private CircleInfo leftTurnCircle;
        private CircleInfo rightTurnCircle;
        private CircleInfo leftBottomCircleArc;
        // point of the road and the axcis intersection
        private Teigha.Geometry.Point2d pointOfRoadAndAxcisIntersection;
        /// <summary>
        /// Set in step 3 and used as the right turn circle's radius.
        /// </summary>
        private double turnCircleRadius;
        private CircleInfo topIslandCircle;
        private CircleInfo botIslandCircle;
        private LineInfo rightBotLine;

        public BigIslandHighAngle(Bricscad.EditorInput.Editor e, Teigha.DatabaseServices.Database d, LineInfo ml, LineInfo sl) : base(e, d, ml, sl)
        {
        }

        /// <summary>
        /// Entry point: the widths are read first, then the steps run in numbered order, then
        /// drawing happens, because each call depends on fields written by the calls before it.
        /// </summary>
        public override void CreateIsland()
        {
            // Must run first: step 1 offsets by bigRoadBot, and step 3 derives its radius from
            // fullRoadWidth.
            GetRoadWidth();

            // Step 1 also fixes pointOfRoadAndAxcisIntersection, which steps 2, 4 and 5 use as
            // their reference point.
            CalculateMainCircle_1();
            CalculateCircleParallelLine_2();
            CalculateRightTurnCircle_3();
            CalculateLeftTurnCircle_4();
            CalculateTopCircle_5();
            CalculateLeftArc_6();
            CalculateBotCircle_7();
            CalculateRightBottomLine_8();

            // DrawIsland runs before DrawHatches, so the bottom small arc it adds to Hatches is
            // already collected when the edge pieces are added.
            DrawIsland();
            DrawHatches();
        }


        /// <summary>
        /// Adds the hatch edge pieces and runs the hatch calculation only when CreateHatches is
        /// set.
        /// </summary>
        private void DrawHatches()
        {
            // With CreateHatches off nothing is hatched, although DrawIsland has still added its
            // bottom arc to Hatches.
            if (!CreateHatches)
            {
            }
            else
            {
                DrawHatchesEdgeLines();
                Hatches.CalculateAndDraw();
            }
        }

        /// <summary>
        /// Builds the remaining hatch boundary between the main circle, rightBotLine and the
        /// bottom-left circle. It finds a circle that touches the main circle at one point and
        /// rightBotLine's line at another, then adds that arc, a straight edge, a bottom-left arc
        /// and a main-circle arc. Two of these are also drawn as entities.
        /// </summary>
        private void DrawHatchesEdgeLines()
        {
            // Circle around the bottom small circle's centre with radius 0.75 + 15 = 15.75, cut
            // against the full main circle.
            Teigha.Geometry.CircularArc2d firstCircle = new(botIslandCircle.CenterPoint2D, botIslandCircle.Radius + LeftCircleRadiusConst);
            Teigha.Geometry.CircularArc2d oldIslandArc = new(mainCircle.CenterPoint2D, mainCircle.Radius);

            // first - third intersection
            Teigha.Geometry.Point2d[] intersections = firstCircle.IntersectWith(oldIslandArc);

            // The reference point lies 1000 units back from the secondary line's end, against its
            // direction, so the intersection on that side is kept.
            Teigha.Geometry.Point2d lineEndPoint = secondaryLine.EndPoint2D;
            Teigha.Geometry.Point2d LineEndCrossingStart = lineEndPoint + (secondaryLine.GetVector2d().GetNormal() * -1000);
            Teigha.Geometry.Point2d firstArcAndOldIslandArcIntersection = Helper.GetCloserPoint(intersections, LineEndCrossingStart);
            // Infinite line through rightBotLine, used for both the centre search and the tangent
            // point.
            Teigha.Geometry.Line2d rightBotLineLine = rightBotLine.GetLine2d();

            // get perp line from intersect
            Teigha.Geometry.Point2d lineStart = firstArcAndOldIslandArcIntersection;
            // Line through the chosen point A, perpendicular to the radius from A to the main
            // centre; it is the main circle's tangent at A.
            Teigha.Geometry.Line2d lineLine = new(lineStart, (new LineInfo(Helper.ToPoint3d_Em(firstArcAndOldIslandArcIntersection), mainCircle.CenterPoint).GetVector2d().GetPerpendicularVector() * -1));

            // find the end of the left side line arc
            Teigha.Geometry.Point2d leftLineArcCenter = lineLine.IntersectWith(rightBotLineLine)[0];
            // The tangent meets rightBotLine's line at a point C; the distance CA becomes the
            // radius of a circle around C.
            double leftLineArcCenterRadius = firstArcAndOldIslandArcIntersection.GetDistanceTo(leftLineArcCenter);
            Teigha.Geometry.CircularArc2d leftLineArc = new(leftLineArcCenter, leftLineArcCenterRadius);
            // This circle meets rightBotLine's line at two points, each exactly CA from C.
            intersections = leftLineArc.IntersectWith(rightBotLineLine);


            // get the bot right intersection
            Teigha.Geometry.Point2d botRightLineStart = rightBotLine.StartPoint2D;
            // Reference point 1000 units ahead of rightBotLine's start along its direction, so the
            // forward intersection B is taken.
            lineEndPoint = botRightLineStart + (rightBotLine.GetVector2d().GetNormal() * 1000);

            Teigha.Geometry.Point2d botRightIntersecton = Helper.GetCloserPoint(intersections, lineEndPoint);

            // second arc

            lineLine = new(firstArcAndOldIslandArcIntersection, new LineInfo(Helper.ToPoint3d_Em(leftLineArcCenter), Helper.ToPoint3d_Em(firstArcAndOldIslandArcIntersection)).GetVector2d().GetPerpendicularVector() * -1);
            // The line reused above now runs through A perpendicular to CA, and this one runs
            // through B perpendicular to rightBotLine. Because CA equals CB, the two right
            // triangles share hypotenuse DC, so their crossing D is equally far from A and B.
            Teigha.Geometry.Line2d rightIntersecLine = new(botRightIntersecton, rightBotLine.GetVector2d().GetNormal().GetPerpendicularVector() * -1);


            // seccond arc
            Teigha.Geometry.Point2d leftLineIntersectionOne = lineLine.IntersectWith(rightIntersecLine)[0];
            double secondLeftLineRadius = leftLineIntersectionOne.GetDistanceTo(firstArcAndOldIslandArcIntersection);

            // Radius DA, which equals DB.
            Teigha.Geometry.CircularArc2d oldIslandCircle = new(leftLineIntersectionOne, secondLeftLineRadius);
            // Because the circles touch at A, one point is expected; if two come back, the one
            // nearer the secondary line's start is used.
            intersections = TwoCircleIntersection(oldIslandArc, oldIslandCircle);
            Teigha.Geometry.Point2d oldIslandIntersection;
            if (intersections.Length == 1)
            {
                oldIslandIntersection = intersections[0];
            }
            else
            {
                oldIslandIntersection = Helper.GetCloserPoint(intersections, secondaryLine.StartPoint2D);
            }

            // BIG ARC

            double arcAngle = new LineInfo(Helper.ToPoint3d_Em(oldIslandIntersection), Helper.ToPoint3d_Em(oldIslandCircle.Center)).GetVector2d().Angle;
            // The arc angles come from the vectors between each end point and the circle centre.
            double botArcAngle = new LineInfo(Helper.ToPoint3d_Em(botRightIntersecton), Helper.ToPoint3d_Em(oldIslandCircle.Center)).GetVector2d().Angle;

            // Counter-clockwise arc from B's angle to the touching point's angle; it is both added
            // to the hatch boundary and drawn as an entity.
            Hatches.AddElement(new Teigha.Geometry.CircularArc2d(oldIslandCircle.Center, oldIslandCircle.Radius, botArcAngle, arcAngle, Teigha.Geometry.Vector2d.XAxis, false));
            Helper.DrawArc(Helper.ToPoint3d_Em(oldIslandCircle.Center), oldIslandCircle.Radius, botArcAngle, arcAngle);

            // BRIGHT EDGE
            Hatches.AddElement(new Teigha.Geometry.LineSegment2d(rightBotLine.EndPoint2D, botRightIntersecton));

            // SMALL ARC
            Teigha.Geometry.Point2d arcStart = oldIslandArc.IntersectWith(new Teigha.Geometry.CircularArc2d(leftBottomCircleArc.CenterPoint2D, leftBottomCircleArc.Radius))[0];
            // The start comes from where the main circle meets the bottom-left circle, which touch
            // from inside. The end is where the bottom-left circle meets the bottom small circle,
            // whose centre lies 29.25 = 30 - 0.75 away, so they touch as well.
            Teigha.Geometry.Point2d arcEnd = new Teigha.Geometry.CircularArc2d(leftBottomCircleArc.CenterPoint2D, leftBottomCircleArc.Radius)
                .IntersectWith(new Teigha.Geometry.CircularArc2d(botIslandCircle.CenterPoint2D, botIslandCircle.Radius))[0];

            arcAngle = new LineInfo(Helper.ToPoint3d_Em(arcEnd), leftBottomCircleArc.CenterPoint).GetVector2d().Angle;
            botArcAngle = new LineInfo(Helper.ToPoint3d_Em(arcStart), leftBottomCircleArc.CenterPoint).GetVector2d().Angle;

            // This bottom-left arc is only added to the hatch boundary and is not drawn here.
            Hatches.AddElement(new Teigha.Geometry.CircularArc2d(leftBottomCircleArc.CenterPoint2D, leftBottomCircleArc.Radius, botArcAngle, arcAngle, Teigha.Geometry.Vector2d.XAxis, false));

            // TOP ARC
            arcAngle = new LineInfo(Helper.ToPoint3d_Em(oldIslandIntersection), mainCircle.CenterPoint).GetVector2d().Angle;
            // The top arc runs along the main circle from the bottom-left touching point to the
            // touching point found above.
            botArcAngle = new LineInfo(Helper.ToPoint3d_Em(arcStart), mainCircle.CenterPoint).GetVector2d().Angle;

            // Added to the hatch boundary and also drawn.
            Hatches.AddElement(new Teigha.Geometry.CircularArc2d(mainCircle.CenterPoint2D, mainCircle.Radius, botArcAngle, arcAngle, Teigha.Geometry.Vector2d.XAxis, false));
            Helper.DrawArc(mainCircle.CenterPoint, mainCircle.Radius, botArcAngle, arcAngle);
        }

        /// <summary>
        /// Wraps IntersectWith so that callers can tell a touching case by the array length.
        /// </summary>
        private Teigha.Geometry.Point2d[] TwoCircleIntersection(Teigha.Geometry.CircularArc2d firstCircle, Teigha.Geometry.CircularArc2d secondCircle)
        {
            Teigha.Geometry.Point2d[] intersections = firstCircle.IntersectWith(secondCircle);

            // A null result (no intersection) is passed back unchanged.
            if (intersections == null)
                return intersections;

            // A second point at exactly (0,0) is treated as absent, and the array is cut to its
            // first point.
            if (intersections[1].X == 0 && intersections[1].Y == 0)
            {
                Teigha.Geometry.Point2d tempPoint = intersections[0];
                intersections = new Teigha.Geometry.Point2d[1];
                intersections[0] = tempPoint;
            }

            return intersections;
        }


        /// <summary>
        /// Copies the five widths from RoadWidthDialog and totals them.
        /// </summary>
        private void GetRoadWidth()
        {
            bigOffroadTop = RoadWidthDialog.BigOffroadTop;
            bigOffroadBot = RoadWidthDialog.BigOffroadBot;

            bigRoadTop = RoadWidthDialog.BigRoadTop;
            bigRoadMid = RoadWidthDialog.BigRoadMid;
            bigRoadBot = RoadWidthDialog.BigRoadBot;

            // For example, widths 1.5 + 1.5 + 3.5 + 3.5 + 3.5 give 13.5.
            fullRoadWidth = bigOffroadBot + bigOffroadTop + bigRoadBot + bigRoadMid + bigRoadTop;
        }

        /// <summary>
        /// Turn radius is the total width plus 2.5; for a 13.5 total this is 16.
        /// </summary>
        private double CalcTurnCircleRadius()
        {
            return fullRoadWidth + CircleLineOffsetConst;
        }

        /// <summary>
        /// Finds P, the point where the main circle cuts the main line nearest the crossing of the
        /// main and secondary lines; mainCircle must already be set.
        /// </summary>
        private void GetInterPoint()
        {
            Teigha.Geometry.Line2d mainline = new(mainLine.StartPoint2D, mainLine.EndPoint2D);
            Teigha.Geometry.Line2d secondaryline = new(secondaryLine.StartPoint2D, secondaryLine.EndPoint2D);
            // Both lines are infinite here, so they cross even when the segments themselves do not
            // reach each other.
            Teigha.Geometry.Point2d[] intersections = mainline.IntersectWith(secondaryline);
            Teigha.Geometry.Point2d startIntersect = intersections[0];

            Teigha.Geometry.CircularArc2d circleMain = new(mainCircle.CenterPoint2D, mainCircle.Radius);
            // A circle cuts a line at up to two points; the one nearer the crossing is kept.
            intersections = circleMain.IntersectWith(mainline);
            pointOfRoadAndAxcisIntersection = Helper.GetCloserPoint(intersections, startIntersect);
        }

        /// <summary>
        /// Step 1: centre of the radius-50 main circle at the crossing of the main line offset by
        /// bigRoadBot and the secondary line offset by a fixed -50.
        /// </summary>
        public void CalculateMainCircle_1()
        {
            Teigha.Geometry.Line2d mainOffsetLine = mainLine.GetOffsetLine2d(bigRoadBot);
            Teigha.Geometry.Line2d secondaryOffsetLine = secondaryLine.GetOffsetLine2d(-50);

            Teigha.Geometry.Point2d[] intersections = mainOffsetLine.IntersectWith(secondaryOffsetLine);

            mainCircle = new(Helper.ToPoint3d_Em(intersections[0]), MainCircleRadiusConst);
            // Runs after mainCircle is assigned because GetInterPoint intersects it.
            GetInterPoint();
        }

        /// <summary>
        /// Step 2: a 20-unit segment perpendicular to the main line, starting 2.5 units from P
        /// against the main line's direction.
        /// </summary>
        public void CalculateCircleParallelLine_2()
        {
            Teigha.Geometry.Vector2d mainLinevector = mainLine.GetVector2d();
            mainLinevector = mainLinevector.GetNormal();
            mainLinevector = mainLinevector.GetPerpendicularVector();
            mainLinevector *= 20;

            // The far end is P plus 20 along the unit normal of the main line.
            Teigha.Geometry.Point2d pointFirst = pointOfRoadAndAxcisIntersection + mainLinevector;

            Teigha.Geometry.Vector2d oldIslandSideAngle = mainLine.GetVector2d();
            oldIslandSideAngle = oldIslandSideAngle.GetNormal();
            oldIslandSideAngle *= CircleLineOffsetConst * -1;

            Teigha.Geometry.Point2d pointSecond = pointOfRoadAndAxcisIntersection + oldIslandSideAngle;

            // Shifting the far end by the same 2.5 keeps the segment perpendicular to the main
            // line.
            pointFirst += oldIslandSideAngle;

            lineCircleParOffset = new(Helper.ToPoint3d_Em(pointSecond), Helper.ToPoint3d_Em(pointFirst));
        }

        /// <summary>
        /// Step 3: the right turn circle's centre is where the main line and the step-2 segment,
        /// each offset by the radius, cross. The circle therefore lies that radius away from both
        /// lines, for example 16 when the widths total 13.5.
        /// </summary>
        private void CalculateRightTurnCircle_3()
        {
            turnCircleRadius = CalcTurnCircleRadius();

            Teigha.Geometry.Line2d mainOffsetLine = mainLine.GetOffsetLine2d(turnCircleRadius);
            Teigha.Geometry.Line2d newLineSegment = lineCircleParOffset.GetOffsetLine2d(turnCircleRadius * -1);

            Teigha.Geometry.Point2d[] intersections = mainOffsetLine.IntersectWith(newLineSegment);

            rightTurnCircle = new(Helper.ToPoint3d_Em(intersections[0]), turnCircleRadius);
        }

        /// <summary>
        /// Step 4: places the radius-15 left turn circle from the middle and bottom widths.
        /// </summary>
        private void CalculateLeftTurnCircle_4()
        {
            double heighA = (LeftCircleRadiusConst - bigRoadMid - bigRoadBot);
            double heighB = ((LeftCircleRadiusConst * heighA)) / DistanceFromAtoC;
            // With mid = bot = 3.5: heighA = 15 - 3.5 - 3.5 = 8, heighB = 15 * 8 / 17 ≈ 7.06, and
            // the offset is 11.5 - 7.06 ≈ 4.44.
            double fromRoadToMiddle = (-bigRoadMid + LeftCircleRadiusConst) - heighB;

            Teigha.Geometry.CircularArc2d tempCircleArc = new(rightTurnCircle.CenterPoint2D, rightTurnCircle.Radius);

            Teigha.Geometry.Line2d roadToMiddleLine = mainLine.GetOffsetLine2d(fromRoadToMiddle);
            // The right turn circle meets the main line offset by that amount; the point nearer P
            // is kept.
            Teigha.Geometry.Point2d[] intersections = tempCircleArc.IntersectWith(roadToMiddleLine);
            Teigha.Geometry.Point2d result = Helper.GetCloserPoint(intersections, pointOfRoadAndAxcisIntersection);

            // The centre must lie on the main line offset by 15 - bigRoadMid (11.5 in the example)
            // and 15 from the point just found, so a radius-15 circle around that point is cut
            // with the offset line.
            Teigha.Geometry.Line2d roadTo15MLine = mainLine.GetOffsetLine2d(-bigRoadMid + LeftCircleRadiusConst);
            Teigha.Geometry.CircularArc2d roadTo15MCircle = new(result, LeftCircleRadiusConst);
            intersections = roadTo15MCircle.IntersectWith(roadTo15MLine);

            Teigha.Geometry.Point2d result2 = Helper.GetCloserPoint(intersections, pointOfRoadAndAxcisIntersection);
            leftTurnCircle = new(Helper.ToPoint3d_Em(result2), LeftCircleRadiusConst);
        }

        /// <summary>
        /// Step 5: a 0.75 circle whose centre is 0.75 inside both turn circles, so it touches each
        /// of them from inside; of the two candidates, the one nearer P is used.
        /// </summary>
        private void CalculateTopCircle_5()
        {
            Teigha.Geometry.CircularArc2d leftTurnCircleArc = new(leftTurnCircle.CenterPoint2D, leftTurnCircle.Radius - IslandTopRadiusConst);
            Teigha.Geometry.CircularArc2d rightTurnCircleArc = new(rightTurnCircle.CenterPoint2D, rightTurnCircle.Radius - IslandTopRadiusConst);

            Teigha.Geometry.Point2d[] intersections = leftTurnCircleArc.IntersectWith(rightTurnCircleArc);
            Teigha.Geometry.Point2d tempStopPoint = Helper.GetCloserPoint(intersections, pointOfRoadAndAxcisIntersection);

            topIslandCircle = new(Helper.ToPoint3d_Em(tempStopPoint), IslandTopRadiusConst);
        }

        /// <summary>
        /// Step 6: the bottom-left circle of radius 30 has its centre 20 from the main centre and
        /// 30 - R from the right turn centre. It therefore touches the main circle from inside and
        /// encloses the right turn circle, touching it; with R = 16 that second distance is 14.
        /// </summary>
        private void CalculateLeftArc_6()
        {
            Teigha.Geometry.CircularArc2d mainCircleArc = new(mainCircle.CenterPoint2D, mainCircle.Radius - secondaryCircleRadiusConst);
            Teigha.Geometry.CircularArc2d rightTurnCircleArc = new(rightTurnCircle.CenterPoint2D, secondaryCircleRadiusConst - rightTurnCircle.Radius);

            Teigha.Geometry.Point2d[] intersections = rightTurnCircleArc.IntersectWith(mainCircleArc);

            // The reference point lies 1000 units back from the secondary line's end, choosing the
            // intersection on that side.
            Teigha.Geometry.Point2d vectorNotmalForPerp = (secondaryLine.EndPoint2D + (secondaryLine.GetVector2d().GetNormal() * -1000));
            Teigha.Geometry.Point2d tempStopPoint = Helper.GetCloserPoint(intersections, vectorNotmalForPerp);

            leftBottomCircleArc = new(Helper.ToPoint3d_Em(tempStopPoint), secondaryCircleRadiusConst);
        }

        /// <summary>
        /// Step 7: the bottom small circle's centre lies 30 - 0.75 = 29.25 from the bottom-left
        /// centre, so it touches that circle from inside. It also lies on the fixed 23.5 radius
        /// circle around the top small circle.
        /// </summary>
        private void CalculateBotCircle_7()
        {
            Teigha.Geometry.CircularArc2d bottomLeftCircleArc = new(leftBottomCircleArc.CenterPoint2D, leftBottomCircleArc.Radius - IslandTopRadiusConst);
            Teigha.Geometry.CircularArc2d topOldIslandCircleArc = new(topIslandCircle.CenterPoint2D, 23.5);

            Teigha.Geometry.Point2d[] intersections = bottomLeftCircleArc.IntersectWith(topOldIslandCircleArc);

            Teigha.Geometry.Vector2d vectorNot = secondaryLine.GetVector2d().GetNormal();
            // The reference point is 30 units back from the secondary line's end, which picks
            // between the two candidate centres.
            vectorNot *= -30;

            Teigha.Geometry.Point2d vector = secondaryLine.EndPoint2D;
            vector += vectorNot;

            Teigha.Geometry.Point2d tempStopPoint = Helper.GetCloserPoint(intersections, vector);
            botIslandCircle = new(Helper.ToPoint3d_Em(tempStopPoint), IslandTopRadiusConst);
        }

        /// <summary>
        /// Step 8: both circles become 3D arcs in the XY plane (normal along Z) for
        /// Helper.GetTangentsToCircle; one of the returned segments becomes rightBotLine.
        /// </summary>
        private void CalculateRightBottomLine_8()
        {
            Teigha.Geometry.CircularArc3d leftTurnCircleArc = new(leftTurnCircle.CenterPoint, new(0, 0, 1), leftTurnCircle.Radius);
            Teigha.Geometry.CircularArc3d botIslandCircleArc = new(botIslandCircle.CenterPoint, new(0, 0, 1), botIslandCircle.Radius);

            List<Teigha.Geometry.LineSegment3d> lines = Helper.GetTangentsToCircle(botIslandCircleArc, leftTurnCircleArc);
            rightBotLine = GetCloserTangent(lines, leftTurnCircle.CenterPoint2D, rightTurnCircle.CenterPoint2D);
        }

        /// <summary>
        /// Uses only the first two list entries. It orients each segment so its start is the end
        /// nearer sortPoint, then returns the segment whose start is nearer selectPoint.
        /// </summary>
        private LineInfo GetCloserTangent(List<Teigha.Geometry.LineSegment3d> tangentList, Teigha.Geometry.Point2d sortPoint, Teigha.Geometry.Point2d selectPoint)
        {

            LineInfo tan1 = new(tangentList[0].StartPoint, tangentList[0].EndPoint);
            LineInfo tan2 = new(tangentList[1].StartPoint, tangentList[1].EndPoint);

            // Sort the points
            if (sortPoint.GetDistanceTo(tan1.StartPoint2D) > sortPoint.GetDistanceTo(tan1.EndPoint2D))
            {
                tan1.SwapPoints();
            }

            if (sortPoint.GetDistanceTo(tan2.StartPoint2D) > sortPoint.GetDistanceTo(tan2.EndPoint2D))
            {
                tan2.SwapPoints();
            }

            // Step 8 passes the left turn centre as sortPoint and the right turn centre as
            // selectPoint, so the segment whose left-circle end lies nearer the right turn circle
            // wins.
            if (selectPoint.GetDistanceTo(tan1.StartPoint2D) < selectPoint.GetDistanceTo(tan2.StartPoint2D))
            {
                return tan1;
            }

            return tan2;
        }

        /// <summary>
        /// Converts the computed circles into drawn pieces: the top small arc, the two turn circle
        /// arcs, the line plus bottom-left arc, and the bottom small arc. Each arc's angles come
        /// from vectors between centres or end points, taken counter-clockwise from the X axis.
        /// </summary>
        public void DrawIsland()
        {
            LineInfo lineInfo = new(topIslandCircle.CenterPoint, leftTurnCircle.CenterPoint);
            Teigha.Geometry.Vector2d vectorLine = lineInfo.GetVector2d();
            // Angles of lines through two centres are used because two circles that touch do so on
            // the line through their centres.
            double startAngleRight = vectorLine.Angle;

            lineInfo = new(topIslandCircle.CenterPoint, rightTurnCircle.CenterPoint);
            vectorLine = lineInfo.GetVector2d();
            double endAngleRight = vectorLine.Angle;

            DrawTopArc(startAngleRight, endAngleRight);

            lineInfo = new(rightBotLine.StartPoint, leftTurnCircle.CenterPoint);
            vectorLine = lineInfo.GetVector2d();
            double startAngleLeft = vectorLine.Angle;

            lineInfo = new(rightTurnCircle.CenterPoint, leftBottomCircleArc.CenterPoint);
            vectorLine = lineInfo.GetVector2d();
            double endAngleLeft = vectorLine.Angle;

            // The right turn arc takes the first two arguments and the left turn arc the last two,
            // so this argument order decides which angles each arc gets.
            DrawLeftAndRightArc(endAngleRight, endAngleLeft, startAngleLeft, startAngleRight);

            vectorLine = rightBotLine.GetVector2d();
            vectorLine = vectorLine.GetNormal();
            vectorLine = vectorLine.GetPerpendicularVector();
            vectorLine *= -1;

            // This line runs through the bottom small centre, perpendicular to rightBotLine.
            Teigha.Geometry.Line2d firstLine = new(botIslandCircle.CenterPoint2D, vectorLine);
            Teigha.Geometry.Line2d secondLine = new(rightBotLine.StartPoint2D, rightBotLine.EndPoint2D);

            // Its crossing with rightBotLine's infinite line is the foot of the perpendicular from
            // that centre.
            Teigha.Geometry.Point2d[] intersectPoints = firstLine.IntersectWith(secondLine);
            Teigha.Geometry.Point2d endOfLeftSmallLineAndRightBigOne = intersectPoints[0];

            lineInfo = new(botIslandCircle.CenterPoint, leftBottomCircleArc.CenterPoint);
            vectorLine = lineInfo.GetVector2d();
            startAngleRight = vectorLine.Angle;

            // Draws the straight edge from rightBotLine's start to that foot, and the bottom-left
            // arc from the right-turn/bottom-left centre angle to the bottom-small/bottom-left
            // centre angle.
            DrawLineAndArc(rightBotLine.StartPoint, Helper.ToPoint3d_Em(endOfLeftSmallLineAndRightBigOne), endAngleLeft, startAngleRight);

            lineInfo = new(Helper.ToPoint3d_Em(endOfLeftSmallLineAndRightBigOne), botIslandCircle.CenterPoint);
            vectorLine = lineInfo.GetVector2d();
            endAngleRight = vectorLine.Angle;

            // The bottom small arc closes the outline between the bottom-left arc and the straight
            // edge.
            DrawBotArc(startAngleRight, endAngleRight);

            // The same arc also goes into Hatches, counter-clockwise from the X axis, as the first
            // piece of the hatch boundary.
            Hatches.AddElement(new Teigha.Geometry.CircularArc2d(botIslandCircle.CenterPoint2D, botIslandCircle.Radius, startAngleRight, endAngleRight, Teigha.Geometry.Vector2d.XAxis, false));
        }

        /// <summary>
        /// Each Draw method opens its own transaction, appends the new entity to model space,
        /// registers it with the transaction, sets its layer and commits. Without the commit the
        /// entities would not be kept.
        /// </summary>
        private void DrawTopArc(double startAngle, double endAngle)
        {
            using (Teigha.DatabaseServices.Transaction tr = database.TransactionManager.StartTransaction())
            {
                Teigha.DatabaseServices.BlockTable bt;
                bt = tr.GetObject(database.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockTable;
                Teigha.DatabaseServices.BlockTableRecord btr = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

                Teigha.DatabaseServices.Arc topIslandArc = new(topIslandCircle.CenterPoint, topIslandCircle.Radius, startAngle, endAngle);
                btr.AppendEntity(topIslandArc);
                tr.AddNewlyCreatedDBObject(topIslandArc, true);

                topIslandArc.Layer = "123_Knoten_Inseln";

                tr.Commit();
            }
        }

        /// <summary>
        /// Parameters one and two set the right turn arc, and parameters three and four set the
        /// left turn arc, regardless of their names.
        /// </summary>
        private void DrawLeftAndRightArc(double startAngleLeft, double endAngleLeft, double startAngleRight, double endAngleRight)
        {
            using (Teigha.DatabaseServices.Transaction tr = database.TransactionManager.StartTransaction())
            {
                Teigha.DatabaseServices.BlockTable bt;
                bt = tr.GetObject(database.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockTable;
                Teigha.DatabaseServices.BlockTableRecord btr = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

                Teigha.DatabaseServices.Arc rightArc = new(rightTurnCircle.CenterPoint, rightTurnCircle.Radius, startAngleLeft, endAngleLeft);
                Teigha.DatabaseServices.Arc leftArc = new(leftTurnCircle.CenterPoint, leftTurnCircle.Radius, startAngleRight, endAngleRight);

                btr.AppendEntity(rightArc);
                tr.AddNewlyCreatedDBObject(rightArc, true);

                btr.AppendEntity(leftArc);
                tr.AddNewlyCreatedDBObject(leftArc, true);

                rightArc.Layer = "123_Knoten_Inseln";
                leftArc.Layer = "123_Knoten_Inseln";

                tr.Commit();
            }
        }

        /// <summary>
        /// Adds a straight line between the two given points and an arc on the bottom-left circle
        /// between the given angles.
        /// </summary>
        private void DrawLineAndArc(Teigha.Geometry.Point3d leftStart, Teigha.Geometry.Point3d leftEnd, double startAngleRight, double endAngleRight)
        {
            using (Teigha.DatabaseServices.Transaction tr = database.TransactionManager.StartTransaction())
            {
                Teigha.DatabaseServices.BlockTable bt;
                bt = tr.GetObject(database.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockTable;
                Teigha.DatabaseServices.BlockTableRecord btr = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

                Teigha.DatabaseServices.Line bottomleft = new(leftStart, leftEnd);
                Teigha.DatabaseServices.Arc leftBottomArc = new(leftBottomCircleArc.CenterPoint, leftBottomCircleArc.Radius, startAngleRight, endAngleRight);

                btr.AppendEntity(bottomleft);
                tr.AddNewlyCreatedDBObject(bottomleft, true);

                btr.AppendEntity(leftBottomArc);
                tr.AddNewlyCreatedDBObject(leftBottomArc, true);

                bottomleft.Layer = "123_Knoten_Inseln";
                leftBottomArc.Layer = "123_Knoten_Inseln";

                tr.Commit();
            }
        }

        /// <summary>
        /// Adds the arc on the bottom small circle between the given angles.
        /// </summary>
        private void DrawBotArc(double startAngle, double endAngle)
        {
            using (Teigha.DatabaseServices.Transaction tr = database.TransactionManager.StartTransaction())
            {
                Teigha.DatabaseServices.BlockTable bt;
                bt = tr.GetObject(database.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockTable;
                Teigha.DatabaseServices.BlockTableRecord btr = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

                Teigha.DatabaseServices.Arc botIslandArc = new(botIslandCircle.CenterPoint, botIslandCircle.Radius, startAngle, endAngle);
                btr.AppendEntity(botIslandArc);
                tr.AddNewlyCreatedDBObject(botIslandArc, true);

                botIslandArc.Layer = "123_Knoten_Inseln";

                tr.Commit();
            }
        }
    }
}
