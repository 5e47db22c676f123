/*
 * Parses a GML point element into a Point3d from the whitespace-separated numbers in its pos
 * child. When srsDimension on pos or its parent is 1, the single value becomes Z and X and Y are
 * zero. Otherwise the first two numbers are X and Y, and a third, if present, is Z. Any failure is
 * rethrown as LoadPointException with the element name, an identifier and the raw text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using _draviTix.Helpers;
using _draviTix.Infrastructure.Exceptions;
using MyUtilities.Geometry;

namespace _draviTix.Models.IO.NASSectionLoaders.Loaders
{
    internal class PointLoader
    {
        public static Point3d LoadPoint(XmlNode node)
        {
            // This placeholder is reported only if a failure happens before the pos text is read.
            var curValue = "no position";
            try
            {
                var positionNode = node.FindNodes("pos", 1).FirstOrDefault();
                // If pos is missing, curValue becomes null and the Split call below throws into
                // the catch.
                curValue = positionNode?.InnerText;

                // Accepts a leading sign and a decimal point in invariant culture. "4363953.970
                // 5348840.024" gives two numbers, and repeated spaces are skipped.
                var numbers = curValue
                    .Split(' ')
                    .Where(x => !string.IsNullOrEmpty(x))
                    .Select(x => double.Parse(x, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture))
                    .ToList();

                //<pos gml:dimension="2" gml:srsDimension="2">4363953.970 5348840.024</pos>

                //<PositionBodenmonument>
                //  <gml:Point gml:id="GML_25B07296-8009-4EF6-B8F5-280E6450AF09">
                //    <gml:name codeSpace="http://www.adv-online.de/">position</gml:name>
                //    <gml:pos gml:srsDimension="1">215.3</gml:pos>
                //  </gml:Point>
                //</PositionBodenmonument>
                var srsAttribute = positionNode?.Attributes?.OfType<XmlAttribute>().FirstOrDefault(a => a.LocalName == "srsDimension")
                    ?? positionNode?.ParentNode?.Attributes["srsDimension"];
                Point3d result = new();
                bool success = false;

                if (srsAttribute != null)
                {
                    // A non-integer srsDimension throws here and ends in the catch.
                    var srsDimension = int.Parse(srsAttribute.Value);
                    if (srsDimension == 1)
                    {
                        success = true;
                        // A one-dimensional position is treated as a height only.
                        result = new Point3d(0, 0, numbers[0]);
                    }
                }

                if (!success)
                {
                    // Two numbers give Z = 0. Fewer than two throw an index error, which the catch
                    // converts.
                    result = new Point3d(numbers[0], numbers[1], numbers.Count > 2 ? numbers[2] : 0);
                }

                return result;
            }
            catch (Exception)
            {
                // Prefers gml:id. Otherwise it joins all attribute values with commas.
                var exId = node.Attributes["gml:id"]?.Value ?? string.Join(",", node.Attributes.OfType<XmlAttribute>().Select(x => x.Value));
                // "No attributes" is used when the element has no attributes or only empty ones.
                exId = string.IsNullOrEmpty(exId) ? "No attributes" : exId;
                throw new LoadPointException(node.Name, exId, curValue);
            }
        }
    }
}
