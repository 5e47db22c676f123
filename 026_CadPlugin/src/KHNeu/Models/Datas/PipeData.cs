/*
 * Stores the two end points of a pipe and divides its length into segments: one start segment, a
 * whole number of equal middle segments, and one end segment.
 */
using CadPlugin.Common;

using MyUtilities.Geometry;


using Teigha.DatabaseServices;

namespace CadPlugin.KHNeu.Models.Datas
{
    public class PipeData : Data
    {
        public Point3d Point1 { get; set; }
        public Point3d Point2 { get; set; }

        /// <summary>
        /// Exposes the live list, so readers see the result of the latest SetSegments call.
        /// </summary>
        public IEnumerable<SegmentData> Segments { get => _segments; }
        private List<SegmentData> _segments = new();

        public void SetSegments(double startEndSegmentLength, double segmentLength)
        {
            double length = Point1.GetVectorTo(Point2).Length;
            // The middle length must hold a whole number of segments within a tolerance of 0.001.
            // For length 10, end segments of 1 and segments of 2, (10 - 2) / 2 = 4, giving [1, 2,
            // 2, 2, 2, 1]. With segments of 3 the result is 2.67, so a remainder of 0.33 is
            // reported.
            double count0 = (length - 2 * startEndSegmentLength) / segmentLength;

            double err = Math.Abs(Math.Round(count0) - count0);
            if (err > 0.001)
                throw new ArgumentException($"Segment length is invalid (it must be integer number of segments). " +
                    $"Remaining is {err:0.00}");

            int count = (int)Math.Round(count0);
            // The check runs before Clear, so an invalid length leaves the previous segments
            // unchanged.
            _segments.Clear();
            _segments.Add(new() { Length = startEndSegmentLength });
            _segments.AddRange(new int[count].Select(x => new SegmentData() { Length = segmentLength }));
            _segments.Add(new() { Length = startEndSegmentLength });
        }
    }

    public class SegmentData
    {
        public double Length { get; set; }
    }

}
