/*
 * Draws flow arrows along the plan projection of a pipe as one lightweight polyline from start to
 * end. Every other segment is a short wedge that tapers from the arrow height to zero toward the
 * end; the rest have zero width. Arrow spacing follows the pipe type's linetype segment, so the
 * arrows line up with the dash pattern.
 */
using MyLog;
using SewageUtilities.Pipes;
using Teigha.Geometry;

namespace SewageCommands.CreatePipe;

internal class PressureArrowDrawer
{
    /// <summary>
    /// will try to fill the distance. Flow direction will be start to end on viewing the polyline vector direction.
    /// </summary>
    public static void DrawArrows(Teigha.DatabaseServices.Transaction tr, Teigha.DatabaseServices.BlockTableRecord btr, Point3d start, Point3d end, PipeType pipeType, double pipeDiameter)
    {
        var linetypeSeg = LinetypeManager.GetLinetypeSegment(pipeType);
        var vector = new Point2d(start.X, start.Y).GetVectorTo(new Point2d(end.X, end.Y));
        var dist = vector.Length;
        var vectorNormal = vector.GetNormal();

        // The first arrow begins one line-section length from the start.
        double startPositionAlongVector = GetStartArrowPosition(dist, linetypeSeg); // from start
        var requiredArrowsCount = (int)((dist - startPositionAlongVector) / linetypeSeg.SegmentLength);
        // If not even one full segment fits after the offset, a single arrow is placed at
        // mid-length.
        if (requiredArrowsCount == 0)
        {
            requiredArrowsCount = 1;
            startPositionAlongVector = dist / 2;
        }

        if (dist - startPositionAlongVector - linetypeSeg.LineSectionLength * -requiredArrowsCount * linetypeSeg.SegmentLength > linetypeSeg.LineSectionLength * 2)
            requiredArrowsCount++;

        double thickness = 0.2; //in meters
        // Wedge width scales with pipe diameter; a 0.2 m pipe gives 0.36.
        double arrowHeight = (pipeDiameter) * 1.8;
        // This offset runs along the pipe, not across it, and sets the 0.2 m length of each wedge.
        var arrowWidthOffset = vectorNormal.MultiplyBy(thickness);

        var arrowPoints = new List<Point2d>(requiredArrowsCount * 2 - 1);
        var currentPoint = new Point2d(start.X, start.Y);
        arrowPoints.Add(currentPoint);

        var vectorBase = vectorNormal.MultiplyBy(startPositionAlongVector);

        bool pointOffsetPassed = false;
        double passedLength = 0;
        while (true)
        {
            // Each step advances by the offset plus the wedge, then by a full segment. With dist
            // 10, section 1 and segment 3, wedges start at 1, 4 and 7; the next step reaches 10.2
            // and stops.
            passedLength += vectorBase.Length + thickness;
            if (passedLength > dist) break;

            var baseP = currentPoint.Add(vectorBase);
            arrowPoints.Add(baseP);

            var widthP = baseP.Add(arrowWidthOffset);
            arrowPoints.Add(widthP);

            currentPoint = widthP;

            // The flag is set once the first offset is passed, so every later step uses the
            // linetype segment length.
            pointOffsetPassed = true;

            if (pointOffsetPassed)
                vectorBase = vectorNormal.MultiplyBy(linetypeSeg.SegmentLength - thickness);
        }

        // The end point closes the list, so the polyline always reaches the end of the pipe.
        arrowPoints.Add(new Point2d(end.X, end.Y));

        var polyArr = new Teigha.DatabaseServices.Polyline();
        btr.AppendEntity(polyArr);
        tr.AddNewlyCreatedDBObject(polyArr, true);
        for (int i = 0; i < arrowPoints.Count; i++)
        {
            var arrowP = arrowPoints[i];

            // odd is for arrow wings - distance to 1 so that the line continues
            double arrowStart = 0, arrowEnd = 0;
            // Odd indices are wedge bases: the segment from a base to its following width point
            // tapers from arrowHeight to 0, forming the arrow head.
            if (i % 2 == 1)
            {
                arrowStart = arrowHeight;
                arrowEnd = 0;
            }

            polyArr.AddVertexAt(
                i,
                arrowP,
                0,
                arrowStart,
                arrowEnd);
        }
    }

    private static double GetStartArrowPosition(double length, LinetypeManager.LinetypeSegment seg)
    {
        var offsetStart = 0.0; // from start
        offsetStart = seg.LineSectionLength;
        return offsetStart;
    }
}
