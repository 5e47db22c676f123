/*
 * Builds a rounded island outline where a main line meets a given circle: it derives helper lines
 * and circles from that crossing and draws lines and arcs into model space. CreateIsland runs the
 * steps in a fixed order. Offset and helper lines come first, then the bottom and side circles
 * that depend on them, then the small top circles that depend on the side circles, and finally the
 * drawing. DrawIsland passes the ObjectIds and tangent angles of the pieces it draws to a
 * FillCircleIsland. FillIsland then uses that object to split the side arcs and hatch three bands,
 * and the editor is refreshed last so the new entities appear.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Alvolor.Islands
{
    public class CircleIsland : Island
    {
        /// <summary>
        /// Half the island's width. The two main-line offsets lie this far on each side, so the
        /// helper line between them is 2.5 long, and a bottom circle of this radius spans the full
        /// width.
        /// </summary>
        const double MainLineOffsetConst = 1.25;
        /// <summary>
        /// Radius of the two side circles. Their centres sit 50 + 1.25 = 51.25 from the main line,
        /// so each circle's nearest point falls exactly on a 1.25 offset line.
        /// </summary>
        const double BiggerMainLineOffsetConst = 50;
        /// <summary>
        /// Distances of the three further helper lines from the first helper line; each is a
        /// parallel offset of it.
        /// </summary>
        const double HelperLineOffsetConst55 = 5.5;
        const double HelperLineOffsetConst8 = 8;
        const double HelperLineOffsetConst10 = 10;
        /// <summary>
        /// Radius of the small rounding circles that join each side circle to the first helper
        /// line.
        /// </summary>
        const double TopIslandCircleRadiusConst = 0.5;
        CircleInfo mainCirlce;


        LineInfo leftMainLineOffset;
        LineInfo rightMainLineOffset;
        LineInfo helperLine;
        LineInfo helperLine55;
        LineInfo helperLine8;
        LineInfo helperLine10;

        CircleInfo botIslandCircle;
        LineInfo leftBiggerMainOffset;
        LineInfo rightBiggerMainOffset;
        CircleInfo leftCircle;
        CircleInfo rightCircle;

        CircleInfo topLeftCircle;
        CircleInfo topRightCircle;

        /// <summary>
        /// Receives the ObjectIds and angles of the drawn pieces and produces the hatch fill. It is
        /// created once per island in the constructor.
        /// </summary>
        FillCircleIsland fillCircleIsland;


        public CircleIsland(Editor e, Database d, LineInfo ml, LineInfo sl, CircleInfo circle) : base(e, d, ml, sl)
        {
            mainCirlce = circle;
            fillCircleIsland = new FillCircleIsland(d);
        }

        /// <summary>
        /// Each step reads fields filled by the one before, so the order cannot change. For
        /// example, CalculateTopIslandCircles_9 needs leftCircle and rightCircle, and FillIsland
        /// needs the angles and ids stored by DrawIsland.
        /// </summary>
        public override void CreateIsland()
        {
            CalculateOffsetLines_3();
            CalculateBotIslandCircle_6();
            CalculateTopIslandCircles_9();
            DrawIsland();
            FillIsland();
            editor.UpdateScreen();
            editor.Regen();
        }

        void FillIsland()
        {
            fillCircleIsland.AddMidLines(helperLine55, helperLine8, leftCircle, rightCircle);
            fillCircleIsland.Fill();
        }

        /// <summary>
        /// Takes the crossing of main line and circle nearer the main line's end point. Through it,
        /// helperLine runs perpendicular to the main line and is clipped to the two 1.25 offsets,
        /// giving a length of 2.5. Its offsets at 5.5, 8 and 10 become the other helper lines.
        /// Every IntersectWith result is read at index 0, so the lines and circle must actually
        /// cross.
        /// </summary>
        void CalculateOffsetLines_3()
        {
            leftMainLineOffset = mainLine.GetOffsetLineInfo(MainLineOffsetConst);
            rightMainLineOffset = mainLine.GetOffsetLineInfo(-MainLineOffsetConst);

            Line2d mainLineAsLine2d = mainLine.GetLine2d();
            CircularArc2d mainCircle = new CircularArc2d(mainCirlce.CenterPoint2D, mainCirlce.Radius);

            Point2d[] intersections = mainCircle.IntersectWith(mainLineAsLine2d);
            Point2d helpPoint1 = Helper.GetCloserPoint(intersections, mainLine.EndPoint2D);
            Vector2d endPointVector = mainLine.GetVector2d();
            endPointVector = endPointVector.GetNormal();
            endPointVector = endPointVector.GetPerpendicularVector();
            Line2d helpLine1 = new Line2d(helpPoint1, endPointVector);
            intersections = helpLine1.IntersectWith(leftMainLineOffset.GetLine2d());
            Point2d p1 = intersections[0];
            intersections = helpLine1.IntersectWith(rightMainLineOffset.GetLine2d());
            Point2d p2 = intersections[0];

            helperLine = new LineInfo(Helper.ToPoint3d_Em(p1), Helper.ToPoint3d_Em(p2));

            helperLine55 = helperLine.GetOffsetLineInfo(HelperLineOffsetConst55);
            helperLine8 = helperLine.GetOffsetLineInfo(HelperLineOffsetConst8);
            helperLine10 = helperLine.GetOffsetLineInfo(HelperLineOffsetConst10);

        }

        /// <summary>
        /// The bottom circle (radius 1.25) is centred where the main line crosses helperLine10, so
        /// its diameter equals the island width. Each side circle is centred where a ±51.25 offset
        /// of the main line meets helperLine8. With radius 50, its edge comes to 51.25 − 50 = 1.25
        /// from the main line at that level.
        /// </summary>
        void CalculateBotIslandCircle_6()
        {
            Line2d mainLineAsLine2d = mainLine.GetLine2d();
            Point2d[] intersections = mainLineAsLine2d.IntersectWith(helperLine10.GetLine2d());
            botIslandCircle = new CircleInfo(Helper.ToPoint3d_Em(intersections[0]), MainLineOffsetConst);

            leftBiggerMainOffset = mainLine.GetOffsetLineInfo(BiggerMainLineOffsetConst + MainLineOffsetConst);
            rightBiggerMainOffset = mainLine.GetOffsetLineInfo(-BiggerMainLineOffsetConst - MainLineOffsetConst);
            intersections = leftBiggerMainOffset.GetLine2d().IntersectWith(helperLine8.GetLine2d());
            leftCircle = new CircleInfo(Helper.ToPoint3d_Em(intersections[0]), BiggerMainLineOffsetConst);
            intersections = rightBiggerMainOffset.GetLine2d().IntersectWith(helperLine8.GetLine2d());
            rightCircle = new CircleInfo(Helper.ToPoint3d_Em(intersections[0]), BiggerMainLineOffsetConst);
        }

        /// <summary>
        /// Each top circle rounds the corner between a side circle and helperLine with radius 0.5.
        /// Its centre must be 50 + 0.5 = 50.5 from the side circle's centre and 0.5 from
        /// helperLine. It is therefore taken where a 50.5-radius circle crosses the 0.5 offset of
        /// helperLine, keeping the crossing nearer the matching helperLine end.
        /// </summary>
        void CalculateTopIslandCircles_9()
        {
            CircularArc2d leftCircleOffset = new CircularArc2d(leftCircle.CenterPoint2D, leftCircle.Radius + TopIslandCircleRadiusConst);
            Line2d lineOffset = helperLine.GetOffsetLine2d(TopIslandCircleRadiusConst);
            Point2d[] intersections = leftCircleOffset.IntersectWith(lineOffset);
            Point2d pointCloser = Helper.GetCloserPoint(intersections, helperLine.StartPoint2D);
            topLeftCircle = new CircleInfo(Helper.ToPoint3d_Em(pointCloser), TopIslandCircleRadiusConst);

            CircularArc2d rightCircleOffset = new CircularArc2d(rightCircle.CenterPoint2D, rightCircle.Radius + TopIslandCircleRadiusConst);
            intersections = rightCircleOffset.IntersectWith(lineOffset);
            Point2d pointCloser2 = Helper.GetCloserPoint(intersections, helperLine.EndPoint2D);
            topRightCircle = new CircleInfo(Helper.ToPoint3d_Em(pointCloser2), TopIslandCircleRadiusConst);
        }

        /// <summary>
        /// Arc angles come from the line joining two centres, which passes through their tangent
        /// point, or from a centre and a helper line end point. This makes neighbouring arcs and
        /// lines meet end to end.
        /// </summary>
        void DrawIsland()
        {
            Vector2d vectorBetweenLines = helperLine.GetVector2d();
            vectorBetweenLines = vectorBetweenLines.GetNormal();
            vectorBetweenLines = vectorBetweenLines.GetPerpendicularVector();
            // The flipped perpendicular is used as the direction of lines through the top circle
            // centres. Where each line meets helperLine is that circle's tangent point, and these
            // two points are the ends of the top line.
            vectorBetweenLines *= -1;

            Line2d tlC = new Line2d(topLeftCircle.CenterPoint2D, vectorBetweenLines);
            Point2d[] tlCIntersections = tlC.IntersectWith(helperLine.GetLine2d());
            Point2d tlCIntersectionPoint = tlCIntersections[0];

            Line2d trC = new Line2d(topRightCircle.CenterPoint2D, vectorBetweenLines);
            Point2d[] trCIntersections = trC.IntersectWith(helperLine.GetLine2d());
            Point2d trCIntersectionPoint = trCIntersections[0];

            fillCircleIsland.topLine = DrawLine(Helper.ToPoint3d_Em(tlCIntersectionPoint), Helper.ToPoint3d_Em(trCIntersectionPoint));
            // Each top arc runs between its tangent point on helperLine and its tangent point with
            // the side circle.
            double topLeftArcStart = vectorBetweenLines.Angle;
            double topLeftArcEnd = new LineInfo(leftCircle.CenterPoint, topLeftCircle.CenterPoint).GetVector2d().Angle;
            double topRightArcStart = new LineInfo(rightCircle.CenterPoint, topRightCircle.CenterPoint).GetVector2d().Angle;
            double topRightArcEnd = vectorBetweenLines.Angle;

            fillCircleIsland.topLeftArc = DrawArc(topLeftArcStart, topLeftArcEnd, topLeftCircle.CenterPoint, topLeftCircle.Radius);
            fillCircleIsland.topRightArc = DrawArc(topRightArcStart, topRightArcEnd, topRightCircle.CenterPoint, topRightCircle.Radius);

            //Draw bot circles
            double leftCircleStart = new LineInfo(helperLine8.StartPoint, leftCircle.CenterPoint).GetVector2d().Angle;
            double leftCircleEnd = new LineInfo(topLeftCircle.CenterPoint, leftCircle.CenterPoint).GetVector2d().Angle;
            double rightCircleStart = new LineInfo(topRightCircle.CenterPoint, rightCircle.CenterPoint).GetVector2d().Angle;
            double rightCircleEnd = new LineInfo(helperLine8.EndPoint, rightCircle.CenterPoint).GetVector2d().Angle;
            // These whole side arcs stay in the drawing. FillCircleIsland redraws them, split in
            // two, only as temporary hatch boundaries.
            DrawArc(leftCircleStart, leftCircleEnd, leftCircle.CenterPoint, leftCircle.Radius);
            DrawArc(rightCircleStart, rightCircleEnd, rightCircle.CenterPoint, rightCircle.Radius);

            // Angles 1 and 3 bound the side arcs at the top circle and at helperLine8. AddMidLines
            // relies on them being set before it runs.
            fillCircleIsland.leftAngle1 = leftCircleEnd;
            fillCircleIsland.leftAngle3 = leftCircleStart;
            fillCircleIsland.rightAngle1 = rightCircleStart;
            fillCircleIsland.rightAngle3 = rightCircleEnd;

            // Short lines join the side circles' ends at helperLine8 to the ends of helperLine10.
            fillCircleIsland.leftLine = DrawLine(helperLine8.StartPoint, helperLine10.StartPoint);
            fillCircleIsland.rightLine = DrawLine(helperLine8.EndPoint, helperLine10.EndPoint);

            //Draw bot circle
            double botIslandCircleStart = new LineInfo(helperLine10.StartPoint, botIslandCircle.CenterPoint).GetVector2d().Angle;
            double botIslandCircleEnd = new LineInfo(helperLine10.EndPoint, botIslandCircle.CenterPoint).GetVector2d().Angle;

            fillCircleIsland.botArc = DrawArc(botIslandCircleStart, botIslandCircleEnd, botIslandCircle.CenterPoint, botIslandCircle.Radius);

        }

        /// <summary>
        /// Adds one arc to model space on the island layer in its own committed transaction. Arc
        /// angles are in radians and run counter-clockwise from start to end, so swapping them
        /// draws the other part of the circle. The returned ObjectId is how the hatch step later
        /// refers to the arc.
        /// </summary>
        ObjectId DrawArc(double startAngle, double endAngle, Point3d centerPoint, double radius)
        {
            ObjectId arcId;
            using (Teigha.DatabaseServices.Transaction t = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = t.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                Teigha.DatabaseServices.Arc arc = new Teigha.DatabaseServices.Arc(centerPoint, radius, startAngle, endAngle);
                space.AppendEntity(arc);
                t.AddNewlyCreatedDBObject(arc, true);
                arc.Layer = "123_Knoten_Inseln";
                arcId = arc.ObjectId;
                t.Commit();
            }
            return arcId;
        }

        /// <summary>
        /// Same pattern as DrawArc, for a straight line.
        /// </summary>
        ObjectId DrawLine(Point3d startPoint, Point3d endPoint)
        {
            ObjectId lineId;
            using (Teigha.DatabaseServices.Transaction t = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = t.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                var line = new Teigha.DatabaseServices.Line(startPoint, endPoint);
                space.AppendEntity(line);
                t.AddNewlyCreatedDBObject(line, true);
                line.Layer = "123_Knoten_Inseln";
                lineId = line.ObjectId;
                t.Commit();
            }
            return lineId;
        }
    }
}
