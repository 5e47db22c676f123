/*
 * Length calculation for straight pipe segments behind the IPipeCalculatorHelper interface. The
 * plan length is the distance between the segment's end points with heights dropped, and the slope
 * length adds the height difference to it.
 */
using MyUtilities.Geometry;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using SewageUtilities;
using SewageUtilities.Helpers;

namespace BrameFen.Networks
{
    /// <summary>
    /// Carries both lengths of one segment: the plan length and the slope length.
    /// </summary>
    public class CalculatedLength
    {
        public double Length2d { get; set; }
        public double Length3d { get; set; }
    }

    internal class StraightPipeCalculationHelper : IPipeCalculatorHelper
    {
        public CalculatedLength CalculateLength(PipeSegment segment)
        {
            var length = new CalculatedLength();
            // GetAs2d drops Z, so a segment from (0,0,10) to (3,4,12) has a plan length of 5.
            length.Length2d = segment.Start.GetAs2d().GetVectorTo(segment.End.GetAs2d()).Length;
            // Slope length combines the plan length with the difference between start and end
            // heights.
            double heightDifference = segment.End.Z - segment.Start.Z;
            // For that segment the rise is 2, which gives a slope length of √(25+4) ≈ 5.39. A
            // falling segment gives the same value because the difference is squared.
            length.Length3d = System.Math.Sqrt(length.Length2d * length.Length2d + heightDifference * heightDifference);
            return length;
        }

        public Point2d? GetIntersectionToLine(PipeSegment segment, Point2d pt, double k, double n)
        {
            return null;
        }

        public Point2d GetPointAtDistance2d(Point2d start, Point2d end, double bulge, double distance)
        {
            return new Point2d();
        }

        public double GetDistanceAtPoint(Point2d start, Point2d end, double bulge, Point2d point)
        {
            throw new NotImplementedException("Bulge works with CAD only.");
        }

        public Point3d GetClosestPointTo(Point3d start, Point3d end, double bulge, Point3d point)
        {
            throw new NotImplementedException("Bulge works with CAD only.");
        }

        /// <summary>
        /// A straight segment has no arc, so the bulge is 0 whatever the three points are.
        /// </summary>
        public double GetBulge(Point2d start, Point2d middle, Point2d end)
        {
            return 0;
        }

        public bool SplitAtDistance2d(double distance, Pipe pipeToSplit, Pipe newPipe)
        {
            return false;
        }
        public double GetDistance2dAtPoint(Point2d start, Point2d end, double bulge, Point2d point, bool allowPointOffset = false)
        {
            throw new NotImplementedException();
        }

        public double GetDistance2dAtClosestPoint(Point2d start, Point2d end, double bulge, Point2d point)
        {
            throw new NotImplementedException();
        }

        public double GetDistance2dAtPoint(Point2d start, Point2d end, double bulge, Point2d point)
        {
            throw new NotImplementedException();
        }

        public Point2d GetClosestPoint(Point2d start, Point2d end, double bulge, Point2d point)
        {
            throw new NotImplementedException();
        }
    }
}
