/*
 * Writes "49" line records that join point indexes taken from a shared Writer45. Each point is
 * resolved to an existing Writer45 point within 0.00001, or else added to it. The 45 and 49
 * outputs therefore share one numbering. Its own StreamWriter uses Encoding.UTF8, so its stream
 * starts with a byte order mark.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Teigha.Geometry;
using Utility;

namespace DTM.Save
{
    public class Writer49 : IDisposable
    {
        private MemoryStream Stream { get; set; }

        TextWriter writer;

        private Writer45 writer45;

        public Writer49(Writer45 writer45)
        {
            this.writer45 = writer45;
            Stream = new MemoryStream();
            writer = new StreamWriter(Stream, Encoding.UTF8);
        }

        public void AddLine2(DA49LineType lType, string horizont, List<Point2d> points)
        {
            var type = ((int)lType).ToString();

            // 2D points are matched against Writer45.Points2d and chained: n points give n-1
            // segments.
            addPolyline(horizont, type, points, writer45.Points2d, getPointIndex, true);
        }

        public void AddLine3(DA49LineType lType, string horizont, List<LineInfo3D> lines)
        {
            var type = ((int)lType).ToString();

            // Each line becomes a start/end pair and is written as its own segment, so shared
            // endpoints do not join neighbouring lines.
            List<Point3d> points = new List<Point3d>(lines.Count * 2);
            for (int i = 0; i < lines.Count; i++)
            {
                var li = lines[i];

                points.Add(li.StartPoint);
                points.Add(li.EndPoint);
            }
            addPolyline(horizont, type, points, writer45.Points3d, getPointIndex, false);
        }

        /// <summary>
        /// With connectNeighbours false, points are taken in disjoint pairs (0-1, 2-3, …) by the
        /// extra i++, so an odd count is rejected. With fewer than two points no line is written.
        /// </summary>
        private void addPolyline<T>(string horizont, string type, List<T> points, List<T> source, Func<T, int> findIndex, bool connectNeighbours = true)
        {
            if (connectNeighbours == false)
            {
                if (points.Count % 2 == 1)
                    throw new NotSupportedException("Not connecting neighbours only allows even number of points");
            }

            int[] pIndex = new int[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                T pt = points[i];
                var pointIndex = findIndex(pt);
                pIndex[i] = pointIndex;
            }

            // The horizon is forced to exactly 2 characters, e.g. "5" → " 5", "ABC" → "AB".
            horizont = horizont.Trim().PadLeft(2).Substring(0, 2);

            for (int i = 0; i < points.Count - 1; i++)
            {
                var p1 = pIndex[i];
                var p2 = pIndex[i + 1];
                var p1S = p1.ToString().PadLeft(10);
                var p2S = p2.ToString().PadLeft(10);
                var line = $"49  {type}  {horizont} {p1S}{p2S}";
                writer.WriteLine(line);

                if (connectNeighbours == false)
                    i++;
            }
        }

        /// <summary>
        /// A linear scan returns the list position, which equals the Writer45 index. A new point is
        /// added with y first to match the parameter order of Add.
        /// </summary>
        private int getPointIndex(Point3d pt3)
        {
            for (int i = 0; i < writer45.Points3d.Count; i++)
            {
                var p1 = writer45.Points3d[i];

                var dist = pt3.DistanceTo(p1);

                if (dist < 0.00001)
                    return i;
            }

            var pointIndex = writer45.Add(pt3.Y, pt3.X, pt3.Z);

            return pointIndex;
        }

        private int getPointIndex(Point2d pt2)
        {
            for (int i = 0; i < writer45.Points2d.Count; i++)
            {
                var p1 = writer45.Points2d[i];

                var dist = pt2.GetDistanceTo(p1);

                if (dist < 0.00001)
                    return i;
            }

            // A new 2D point gets z = 0 and is also added to Points3d, since Add fills both lists.
            var pointIndex = writer45.Add(pt2.Y, pt2.X, 0);

            return pointIndex;
        }

        public Stream GetStream()
        {
            writer.Flush();
            return Stream;
        }

        public void Dispose()
        {
            writer?.Dispose();
            writer = null;

            Stream?.Dispose();
            Stream = null;
        }
    }
}
