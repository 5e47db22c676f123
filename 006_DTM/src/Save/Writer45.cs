/*
 * Builds "45" point records in an in-memory UTF-8 stream without a BOM. It also keeps each point
 * in 2D and 3D lists under its index. Indexes count up from 0, so a point's list position equals
 * the index Add returned. Writer49 relies on this when it looks points up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Teigha.Geometry;

namespace DTM.Save
{
    public class Writer45 : IDisposable
    {
        public List<Point2d> Points2d { get; } = new List<Point2d>(300);
        public List<Point3d> Points3d { get; } = new List<Point3d>(300);

        public List<int> PointsIndexes { get; } = new List<int>(300);

        private MemoryStream Stream { get; set; }

        TextWriter writer;
        bool newRow = true;

        int pointIndex = 0;

        public Writer45()
        {
            Stream = new MemoryStream();
            writer = new StreamWriter(Stream, new UTF8Encoding(false));
        }

        /// <summary>
        /// Parameters come y first; the stored points are (x, y). Each value is rounded to 3
        /// decimals and written without the dot. For example, Add(1.5, 2.25, 0) as the first point
        /// gives index 0 and y "1500", x "2250", z "0000". A string longer than 10 characters, sign
        /// included, throws.
        /// </summary>
        public int Add(double y, double x, double z)
        {
            var pointIndex = this.pointIndex++;

            Points2d.Add(new Point2d(x, y));
            Points3d.Add(new Point3d(x, y, z));
            PointsIndexes.Add(pointIndex);

            var ys = Math.Round(y, 3, MidpointRounding.AwayFromZero).ToStringInvariant("0.000").Replace(".", "");
            var xs = Math.Round(x, 3, MidpointRounding.AwayFromZero).ToStringInvariant("0.000").Replace(".", "");
            var zs = Math.Round(z, 3, MidpointRounding.AwayFromZero).ToStringInvariant("0.000").Replace(".", "");

            if (xs.Length > 10 || ys.Length > 10 || zs.Length > 10)
                throw new NotSupportedException("Point size is too big for REB format!");

            var line = $"{pointIndex,7} {ys,10}{xs,10}{zs,10}";

            // Two points go on each row: the first gets the "45" prefix and two trailing spaces,
            // the second ends the line.
            if (newRow)
                writer.Write($"45");
            writer.Write(line);

            if (newRow)
            {
                newRow = false;
                writer.Write($"  ");
            }
            else
            {
                newRow = true;
                writer.WriteLine();
            }

            return pointIndex;
        }

        public Stream GetStream()
        {
            // Ends a half-filled row before flushing; the stream's position is left at the end of
            // the written data.
            if (!newRow)
                writer.WriteLine();
            newRow = true;
            writer.Flush();
            return Stream;
        }

        public void Dispose()
        {
            Points2d.Clear();
            Points3d.Clear();
            PointsIndexes.Clear();

            writer?.Dispose();
            writer = null;

            Stream?.Dispose();
            Stream = null;
        }
    }
}
