/*
 * Contract for helpers that measure, sample, intersect and split pipe geometry in plan, with each
 * piece given by start and end points plus a bulge that GetBulge derives from three points.
 */
using MyUtilities.Geometry;
using BrameFen.SewageElements;

#nullable enable
namespace BrameFen.Networks
{
    interface IPipeCalculatorHelper
    {
        CalculatedLength CalculateLength(PipeSegment segment);
        Point2d GetPointAtDistance2d(Point2d start, Point2d end, double bulge, double distance2d);
        double GetDistance2dAtPoint(Point2d start, Point2d end, double bulge, Point2d point);
        double GetDistance2dAtClosestPoint(Point2d start, Point2d end, double bulge, Point2d point);
        Point2d GetClosestPoint(Point2d start, Point2d end, double bulge, Point2d point);
        /// <summary>
        /// The result is nullable, so callers must handle a segment with no intersection point.
        /// </summary>
        Point2d? GetIntersectionToLine(PipeSegment segment, Point2d pt, double k, double n);
        double GetBulge(Point2d start, Point2d middle, Point2d end);
        bool SplitAtDistance2d(double distance2d, Pipe pipeToSplit, Pipe newPipe);
    }
}
