/*
 * Converts GML posList elements into polyline segment objects, one per posList. Each list's
 * numbers are read as x,y pairs, and the parent element's name chooses the shape. A
 * LineStringSegment becomes a Line for two points or a Polyline with the inner points otherwise.
 * An Arc is built from its first and last points plus the second pair, and a LinearRing becomes a
 * Polyline.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using _draviTix.Helpers;
using _draviTix.Models.NAS.Models.Geometry;
using _draviTix.Models.NAS.Models.Geometry.PolylineSegments;
using MyUtilities.Geometry;

namespace _draviTix.Models.IO.NASSectionLoaders.Loaders
{ 
    /// <inheritdoc cref="PolylineSegment"/>
    class SegmentLoader
    {
        /// <summary>
        /// Loads segments from the child nodes named "posList" in <paramref name="rootNode"/> 
        /// </summary>
        public static List<PolylineSegment> LoadSegments(XmlNode rootNode)
        {
            // Only posList elements found with a depth argument of 1 are used.
            var posLists = rootNode.FindNodes("posList", 1);

            return LoadSegments(posLists);
        }

        public static List<PolylineSegment> LoadSegments(IEnumerable<XmlNode> nodes)
        {
            var segments = new List<PolylineSegment>();

            foreach (var selection in nodes)
            {
                // Splits on single spaces and drops the empty pieces that repeated spaces leave.
                var cc = selection.InnerText.Split(' ');
                cc = cc.Where(x => !string.IsNullOrEmpty(x)).ToArray();

                // Only a decimal point is allowed in invariant culture.
                var dd = cc.Select(x => double.Parse(x, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture))
                    .ToArray();


                // Stays null when the parent name is not one of the three handled, and is then
                // added to the list as is.
                PolylineSegment newSegment = null;

                var points = GetPoints(dd);

                // An empty posList gives no points, so indexing here throws.
                var start = points[0].GetAsPoint3d();
                var end = points.Last().GetAsPoint3d();

                switch (selection.ParentNode.LocalName)
                {
                    case "LineStringSegment":
                        if (points.Length == 2) //we are assuming that there is only 1 segment, so we need to have it drawn as simple single line
                        {
                            newSegment = new Line(start, end);
                        }
                        else
                        {
                            // Inner points exclude the first and last, so a four-point list gives
                            // two intermediate vertices.
                            newSegment = new Polyline(start, end, points.Skip(1).Take(points.Length - 2).Select(x => x.GetAsPoint3d()).ToList());
                        }

                        break;

                    case "Arc":
                        // The second x,y pair becomes the third argument with Z = 0. For a
                        // three-point arc list, that is its middle point.
                        newSegment = new Arc(start, end, new Point3d(dd[2], dd[3], 0));
                        break;

                    case "LinearRing":
                        newSegment = new Polyline(start, end, points.Skip(1).Take(points.Length - 2).Select(x => x.GetAsPoint3d()).ToList());
                        break;
                }

                segments.Add(newSegment);
            }

            return segments;
        }

        private static Point2d[] GetPoints(double[] numbers)
        {
            // Numbers are paired as (x, y), so the count must be even: 6 numbers give 3 points.
            var points = new Point2d[(numbers.Length / 2)];
            for (int i = 0; i < numbers.Length; i += 2)
            {
                points[i / 2] = (new Point2d(numbers[i], numbers[i + 1]));
            }

            return points;
        }
    }
}
