/*
 * Reads a LandXML file and builds one LandXMLAxisImport per Alignment, converting each Line, Curve
 * and Spiral child of the alignment's CoordGeom into an ImportDataStructure and a matching section
 * object. The first pass parses every element and fills three parallel lists (items, start
 * stations, centers), so that index i refers to the same element in all of them. A second pass
 * recomputes the rotation sign and tangents of arcs that touch a line. A third pass sets arc
 * lengths from station differences, copies tangent directions across joints, and recalculates the
 * clothoid parameter of spirals lying between a line and an arc. The passes must run in this
 * order, because each one reads values the previous one wrote.
 */
using System.Xml.Linq;
using Klotoida.Axis.Models;
using Utility;
using Klotoida.Infrastructure;
using Klotoida.Axis.Format.LandXML.Models;
using Teigha.Geometry;

namespace Klotoida.Axis.Format.LandXML
{
    internal class LoadLandXML
    {
        public static List<LandXMLAxisImport> ReadFileToDataStructureLandXML(string filePath)
        {
            var result = new List<LandXMLAxisImport>();
            // XElement.Load throws on a missing file or malformed XML; nothing here catches it.
            XElement doc = XElement.Load(filePath);
            XNamespace ns = doc.GetDefaultNamespace();
            // Only Alignment elements inside an Alignments element directly under the root are
            // read; alignments nested deeper are ignored.
            List<XElement> alignments = doc.Elements(ns + "Alignments").Elements(ns + "Alignment").ToList();          
            // Commas become dots so that decimal-comma values parse, e.g. "12,5" gives 12.5.
            Func<string, double> parseDouble = (string str) => str.Replace(",", ".").ParseDoubleInvariant();
            // Attribute returns null for an absent attribute, so reading Value throws; every
            // attribute read through GetDouble is therefore required.
            Func<XElement, string, double> GetDouble = (XElement xe, string attName) => parseDouble(xe.Attribute(attName).Value);
            for (int i = 0; i < alignments.Count; i++)
            {
                var xAlignment = alignments[i];
                LandXMLAxisImport item = new LandXMLAxisImport();
                // Axes are numbered from 1 in document order.
                item.AxisNumber = i + 1;
                item.AxisName = xAlignment.Attribute("name").Value;
                List<ImportDataStructure> items = new List<ImportDataStructure>();
                // itemDistStart and Centers receive exactly one entry per recognised element, so
                // they stay index-aligned with items.
                List<double> itemDistStart = new List<double>();
                List<Point2d> Centers = new List<Point2d>();
                item.StationStart = GetDouble(xAlignment, "staStart");
                item.Length = GetDouble(xAlignment, "length");
                // Only the first CoordGeom is used; without one, the alignment is still added,
                // with no items.
                var xCoordGeom = xAlignment.Descendants(ns + "CoordGeom").FirstOrDefault();
                var xElements = xCoordGeom != null ? xCoordGeom.Elements().ToList() : new List<XElement>();
                // index counts every child element, including unrecognised ones, so LoadIndex can
                // exceed an item's position in items; the per-type counters number lines, arcs and
                // spirals separately.
                var index = 0;
                int lineIndex = 0, arcIndex = 0, spiralIndex = 0;
                foreach (var xe in xElements) 
                {
                    var xm = xe;
                    if (xm.Name.LocalName == "Line")
                    {
                        var xStart = xm.Element(ns + "Start").Value.Trim().Split(' ');
                        // Coordinate text is split on spaces and the first token becomes Y, e.g.
                        // "5000.0 2000.0" gives the point (2000, 5000).
                        var xPointStart = new Point2d(parseDouble(xStart[1]), parseDouble(xStart[0]));
                        var xEnd = xm.Element(ns + "End").Value.Trim().Split(' ');
                        var xPointEnd = new Point2d(parseDouble(xEnd[1]), parseDouble(xEnd[0]));
                        itemDistStart.Add(GetDouble(xm, "staStart"));
                        // An empty point keeps Centers aligned with items; only arcs store a real
                        // center.
                        Centers.Add(new Point2d());
                        ImportDataStructure importDataStructure = new ImportDataStructure() { LoadIndex = index, LoadIndexType = lineIndex++, Type = EntityType.Line };
                        importDataStructure.RadiusBegining = 0;
                        importDataStructure.RadiusEnd = 0;
                        importDataStructure.ClothParam = 0;
                        // Both directions are the raw start-to-end vector, not normalised, so
                        // their length equals the line length.
                        importDataStructure.DirectionFirst = xPointEnd - xPointStart;
                        importDataStructure.DirectionSecond = xPointEnd - xPointStart;
                        importDataStructure.Length = xPointStart.GetDistanceTo(xPointEnd);
                        importDataStructure.FirstPoint = xPointStart;
                        importDataStructure.EndPoint = xPointEnd;
                        items.Add(importDataStructure);
                        LandXMLSectionLine sectionLine = new LandXMLSectionLine(importDataStructure);
                        item.TempSections.Add(sectionLine);
                    }
                    else if (xm.Name.LocalName == "Curve")
                    {
                        var xStart = xm.Element(ns + "Start").Value.Trim().Split(' ');
                        var xPointStart = new Point2d(parseDouble(xStart[1]), parseDouble(xStart[0]));
                        var xEnd = xm.Element(ns + "End").Value.Trim().Split(' ');
                        var xPointEnd = new Point2d(parseDouble(xEnd[1]), parseDouble(xEnd[0]));
                        var xCenter = xm.Element(ns + "Center").Value.Trim().Split(' ');
                        var xPointCenter = new Point2d(parseDouble(xCenter[1]), parseDouble(xCenter[0]));
                        Centers.Add(xPointCenter);
                        itemDistStart.Add(GetDouble(xm, "staStart"));
                        var xRot = xm.Attribute("rot").Value;
                        var xRadius = GetDouble(xm, "radius");
                        // "cw" gives +1; "ccw" or any other value gives -1.
                        var xSign = xRot == "cw" ? 1 : -1;
                        xRadius = Math.Abs(xRadius);
                        // The tangent is the radius vector turned a quarter turn counterclockwise,
                        // normalised, negated and multiplied by the sign. Example: center (0,0),
                        // start (10,0), cw: (10,0) becomes (0,1), then (0,-1), the clockwise
                        // heading at that point.
                        var xDirFirst = xPointStart - xPointCenter;
                        xDirFirst = xDirFirst.GetPerpendicularVector();
                        xDirFirst = xDirFirst.GetNormal();
                        var xVectorFirst = xDirFirst.Negate() * xSign;
                        xDirFirst = xPointEnd - xPointCenter;
                        xDirFirst = xDirFirst.GetPerpendicularVector();
                        xDirFirst = xDirFirst.GetNormal();
                        var xVectorSecond = xDirFirst.Negate() * xSign;
                        if (xm.Attribute("dirStart") != null) //Kontrolle
                        {
                            // dirStart is read as radians and turned a quarter turn before
                            // comparison; only a difference above 0.1 rad (about 5.7°) flips the
                            // tangent, and a smaller deviation leaves the computed vector as it
                            // is.
                            var xDirS = GetDouble(xm, "dirStart");
                            var xSDirAngle = xDirS + Utility.Helper.DegreeToRad(90);
                            var currentDAngle = xVectorFirst.Angle;
                            var xSDirVerAngle = new Vector2d(Math.Cos(xSDirAngle), Math.Sin(xSDirAngle));
                            // The angle between the two vectors is compared, so directions on
                            // either side of the 0/2π seam count as close.
                            if (xVectorFirst.GetAngleTo(xSDirVerAngle) > 0.1)
                            {
                                xVectorFirst = xVectorFirst.Negate();
                            }
                        }
                        if (xm.Attribute("dirEnd") != null)
                        {
                            // Same check as for dirStart, applied to the end tangent.
                            var xDir = GetDouble(xm, "dirEnd");
                            var xDirAngle = xDir + Utility.Helper.DegreeToRad(90);
                            var xDAngle = xVectorSecond.Angle;
                            var xDirVerAngle = new Vector2d(Math.Cos(xDirAngle), Math.Sin(xDirAngle));
                            if (xVectorSecond.GetAngleTo(xDirVerAngle) > 0.1)
                            { 
                                xVectorSecond = xVectorSecond.Negate();
                            }
                        }                      
                        // The stored radius is signed: positive for cw, negative otherwise.
                        xRadius = Math.Abs(xRadius) * xSign;
                        ImportDataStructure importDataStructure = new ImportDataStructure() {  LoadIndex = index, LoadIndexType = arcIndex++, Type = EntityType.Circle};
                        importDataStructure.RadiusBegining = xRadius;
                        importDataStructure.RadiusEnd = xRadius;
                        importDataStructure.ClothParam = 0;
                        importDataStructure.DirectionFirst = xVectorFirst;
                        importDataStructure.DirectionSecond = xVectorSecond;
                        // Arc length is left at 0 here and set in the third pass from the
                        // stations.
                        importDataStructure.Length = 0;
                        importDataStructure.FirstPoint = xPointStart;
                        importDataStructure.EndPoint = xPointEnd;
                        items.Add(importDataStructure);
                        LandXMLSectionCircle landXMLSectionCircle = new LandXMLSectionCircle(importDataStructure);
                        landXMLSectionCircle.Center = xPointCenter.ToPoint3d_Em();
                        // Diameter carries the radius sign, so it is negative for a non-cw arc.
                        landXMLSectionCircle.Diameter = xRadius * 2;
                        item.TempSections.Add(landXMLSectionCircle);
                    }
                    else if (xm.Name.LocalName == "Spiral")
                    {
                        var xStart = xm.Element(ns + "Start").Value.Trim().Split(' ');
                        var xPointStart = new Point2d(parseDouble(xStart[1]), parseDouble(xStart[0]));
                        var xEnd = xm.Element(ns + "End").Value.Trim().Split(' ');
                        var xPointEnd = new Point2d(parseDouble(xEnd[1]), parseDouble(xEnd[0]));
                        // The PI element is required; the point is kept only as the spiral
                        // section's Center.
                        var xPI = xm.Element(ns + "PI").Value.Trim().Split(' ');
                        var xPointIP = new Point2d(parseDouble(xPI[1]), parseDouble(xPI[0]));                                               
                        itemDistStart.Add(GetDouble(xm, "staStart"));
                        Centers.Add(new Point2d());

                        // "INF" is mapped to 0, so a zero radius here stands for a straight end;
                        // both radius attributes must be present.
                        var xStartRadius = xm.Attribute("radiusStart").Value != "INF" ? GetDouble(xm, "radiusStart") : 0;
                        var xEndRadius = xm.Attribute("radiusEnd").Value != "INF" ? GetDouble(xm, "radiusEnd") : 0;
                        var xLength = GetDouble(xm, "length");
                        double xClothParam = 0;                       
                        // With one finite radius that one is used; with two, the radius matching
                        // their curvature difference; if both are INF the parameter ends up 0.
                        if (xStartRadius != 0 && xEndRadius != 0)
                        {
                            xClothParam = Math.Abs(xStartRadius * xEndRadius / (xEndRadius - xStartRadius));
                        }
                        else if (xStartRadius != 0)
                        {
                            xClothParam = xStartRadius;
                        }
                        else
                        {
                            xClothParam = xEndRadius;
                        }
                        // X axis is the default when a direction attribute is absent; the third
                        // pass overwrites these with the neighbours' directions except at the ends
                        // of the alignment.
                        var xClothvectorFirst = Vector2d.XAxis;
                        var xClothvectorSecond = Vector2d.XAxis;
                        if (xm.Attribute("dirStart") != null)
                        {
                            var xDirS = GetDouble(xm, "dirStart");
                            // The vector is built at dirStart plus a quarter turn, rebuilt from
                            // its own angle, and normalised to unit length.
                            var xSDirAngle = xDirS + Utility.Helper.DegreeToRad(90);
                            var xSDirVerAngle = new Vector2d(Math.Cos(xSDirAngle), Math.Sin(xSDirAngle));
                            var xSDirVerAngleAngle = xSDirVerAngle.Angle;
                            xSDirVerAngle = new Vector2d(Math.Cos(xSDirVerAngleAngle), Math.Sin(xSDirVerAngleAngle));
                            xClothvectorFirst = xSDirVerAngle.GetNormal();
                        }
                        if (xm.Attribute("dirEnd") != null)
                        {
                            var xEDirS = GetDouble(xm, "dirEnd");
                            var xEDirAngle = xEDirS + Utility.Helper.DegreeToRad(90);
                            var xEDirVerAngle = new Vector2d(Math.Cos(xEDirAngle), Math.Sin(xEDirAngle));
                            var xEDirVerAngleAngle = xEDirVerAngle.Angle;
                            xEDirVerAngle = new Vector2d(Math.Cos(xEDirVerAngleAngle), Math.Sin(xEDirVerAngleAngle));
                            xClothvectorSecond = xEDirVerAngle.GetNormal();
                        }
                        ImportDataStructure importDataStructure1 = new ImportDataStructure() { LoadIndex = index, LoadIndexType = spiralIndex++, Type = EntityType.Clothoide };
                        importDataStructure1.RadiusBegining = xStartRadius;
                        importDataStructure1.RadiusEnd = xEndRadius;
                        // This is the clothoid parameter A = √(R·L). For example, R 500 and length
                        // 80 give 200. A spiral between a line and an arc gets it replaced in the
                        // third pass.
                        importDataStructure1.ClothParam = Math.Sqrt(xClothParam * xLength);
                        importDataStructure1.DirectionFirst = xClothvectorFirst;
                        importDataStructure1.DirectionSecond = xClothvectorSecond;
                        importDataStructure1.Length = xLength;
                        importDataStructure1.FirstPoint = xPointStart;
                        importDataStructure1.EndPoint = xPointEnd;
                        items.Add(importDataStructure1);
                        LandXMLSectionSpiral sectionClothoide = new LandXMLSectionSpiral(importDataStructure1);
                        sectionClothoide.StartRadius = xStartRadius;
                        sectionClothoide.EndRadius = xEndRadius;
                        // Center holds the PI point, not a circle center.
                        sectionClothoide.Center = xPointIP.To3d();
                        item.TempSections.Add(sectionClothoide);
                    }
                    index++;
                }

                // Second pass: for each arc that has a line on either side, the sign from "rot"
                // and the dirStart/dirEnd checks are replaced by the orientation measured against
                // that line. When lines lie on both sides, the result from the following line wins
                // because it is applied last. Arcs bordered only by spirals keep their first-pass
                // values.
                for (int i1 = 0; i1 < items.Count; i1++)
                {
                    if (items[i1].Type == EntityType.Circle)
                    {
                        // Centers[i1] is valid because Centers is index-aligned with items.
                        var arc = new CircularArc2d(Centers[i1], items[i1].RadiusBegining);
                        var targetArc = new CircleEntity(arc);
                        targetArc.startPoint = items[i1].FirstPoint;
                        targetArc.endPoint = items[i1].EndPoint;
                        if (i1 != 0 && items[i1 - 1].Type == EntityType.Line)
                        {
                            // The neighbouring line is passed from its end point back to its start
                            // point.
                            var isClockWise = targetArc.GetOrientationFromLine(new LineInfo(items[i1 - 1].EndPoint.ToPoint3d_Em(), items[i1 - 1].FirstPoint.ToPoint3d_Em()));
                            var clockwise = 1;
                            if (!isClockWise)
                            {
                                clockwise = -1;
                            }
                            // Both radii take the new sign, while their magnitude is kept.
                            items[i1].RadiusBegining = Math.Abs(items[i1].RadiusBegining) * clockwise;
                            items[i1].RadiusEnd = Math.Abs(items[i1].RadiusEnd) * clockwise;
                            var center = Centers[i1];
                            // The tangents are rebuilt with the same quarter-turn and negation
                            // used in the first pass, using the new sign.
                            var dir1 = items[i1].FirstPoint - center;
                            dir1 = dir1.GetPerpendicularVector();
                            dir1 = dir1.GetNormal();
                            var dirVector = dir1.Negate() * (clockwise);
                            var dir2 = items[i1].EndPoint - center;
                            dir2 = dir2.GetPerpendicularVector();
                            dir2 = dir2.GetNormal();
                            var dirVector1 = dir2.Negate() * (clockwise);
                            items[i1].DirectionFirst = dirVector;
                            items[i1].DirectionSecond = dirVector1;
                        }
                        if (i1 != items.Count - 1 && items[i1 + 1].Type == EntityType.Line)
                        {

                            // Same recomputation, measured against the following line.
                            var isClockWise = targetArc.GetOrientationFromLine(new LineInfo(items[i1 + 1].EndPoint.ToPoint3d_Em(), items[i1 + 1].FirstPoint.ToPoint3d_Em()));
                            var clockwise = 1;
                            if (!isClockWise)
                            {
                                clockwise = -1;
                            }
                            items[i1].RadiusBegining = Math.Abs(items[i1].RadiusBegining) * clockwise;
                            items[i1].RadiusEnd = Math.Abs(items[i1].RadiusEnd) * clockwise;
                            var center1 = Centers[i1];
                            var dir11 = items[i1].FirstPoint - center1;
                            dir11 = dir11.GetPerpendicularVector();
                            dir11 = dir11.GetNormal();
                            var dirVector11 = dir11.Negate() * (clockwise);
                            var dir22 = items[i1].EndPoint - center1;
                            dir22 = dir22.GetPerpendicularVector();
                            dir22 = dir22.GetNormal();
                            var dirVector22 = dir22.Negate() * (clockwise);
                            items[i1].DirectionFirst = dirVector11;
                            items[i1].DirectionSecond = dirVector22;
                        }
                    }
                }

                // Third pass. It runs after the arc orientation is settled, because spirals copy
                // neighbour directions. A spiral reads its predecessor's DirectionSecond after
                // this loop may already have replaced it, but reads its successor's DirectionFirst
                // before this loop reaches that element.
                for (int i1 = 0; i1 < items.Count; i1++)
                {
                    if (items[i1].Type == EntityType.Circle)
                    {
                        if (i1 != items.Count - 1)
                        {
                            // Example: the next element starts at station 1250 and this arc at
                            // 1100, so Length is 150.
                            items[i1].Length = itemDistStart[i1 + 1] - itemDistStart[i1];
                        }
                        else
                        {
                            // The last arc runs to the alignment's end station, StationStart plus
                            // its length.
                            items[i1].Length = item.StationStart + item.Length - itemDistStart[i1];
                        }

                        if (i1 != 0)
                        {
                            if (items[i1 - 1].Type == EntityType.Line)
                            {
                                // A line's direction is its unnormalised start-to-end vector, so
                                // the arc takes that magnitude as well.
                                items[i1].DirectionFirst = items[i1 - 1].DirectionSecond;
                            }
                        }
                        if (i1 != items.Count - 1)
                        {
                            if (items[i1 + 1].Type == EntityType.Line)
                            {
                                items[i1].DirectionSecond = items[i1 + 1].DirectionFirst;
                            }
                        }
                    }
                    if (items[i1].Type == EntityType.Clothoide)
                    {
                        // ss records the neighbour types, e.g. "LC" means a line before and an arc
                        // after. A spiral at either end of the list, or one next to another
                        // spiral, gets a shorter code and keeps its √(R·L) parameter.
                        var ss = "";
                        if (i1 != 0)
                        {
                            // Spiral directions are replaced by the neighbours' tangents, so
                            // dirStart and dirEnd survive only at the first and last element.
                            items[i1].DirectionFirst = items[i1 - 1].DirectionSecond;
                            if (items[i1 - 1].Type == EntityType.Line)
                            {
                                ss += "L";
                            }
                            else if (items[i1 - 1].Type == EntityType.Circle)
                            {
                                ss += "C";
                            }
                        }
                        if (i1 != items.Count - 1)
                        {
                            items[i1].DirectionSecond = items[i1 + 1].DirectionFirst;
                            if (items[i1 + 1].Type == EntityType.Line)
                            {
                                ss += "L";
                            }
                            else if (items[i1 + 1].Type == EntityType.Circle)
                            {
                                ss += "C";
                            }
                        }
                        if (ss == "LC")
                        {
                            // The line runs from its end point back to its start point, as in the
                            // second pass.
                            var startLine = new LineEntity(new LineInfo(items[i1 - 1].EndPoint.ToPoint3d_Em(), items[i1 - 1].FirstPoint.ToPoint3d_Em()));
                            var arc = new CircularArc2d(Centers[i1 + 1], Math.Abs(items[i1 + 1].RadiusBegining));
                            var targetArc = new CircleEntity(arc);
                            targetArc.startPoint = items[i1 + 1].FirstPoint;
                            targetArc.endPoint = items[i1 + 1].EndPoint;
                            // Only a positive radius sets isClockWise; otherwise the CircleEntity
                            // keeps its own value.
                            if (Math.Sign(items[i1 + 1].RadiusBegining) == 1)
                            {
                                targetArc.isClockWise = true;
                            }
                            // The parameter computed from the actual line and arc geometry
                            // replaces √(R·L).
                            var dVorg = ClothoideOperations.CalculateClothoide(startLine, targetArc);
                            items[i1].ClothParam = dVorg.clothoide.A;
                        }
                        if (ss == "CL")
                        {
                            // Mirror of the "LC" case, with the arc before the spiral and the line
                            // after it.
                            var startLine = new LineEntity(new LineInfo(items[i1 + 1].EndPoint.ToPoint3d_Em(), items[i1 + 1].FirstPoint.ToPoint3d_Em()));
                            var arc = new CircularArc2d(Centers[i1 - 1], Math.Abs(items[i1 - 1].RadiusBegining));
                            var targetArc = new CircleEntity(arc);
                            targetArc.startPoint = items[i1 - 1].FirstPoint;
                            targetArc.endPoint = items[i1 - 1].EndPoint;
                            if (Math.Sign(items[i1 - 1].RadiusBegining) == 1)
                            {
                                targetArc.isClockWise = true;
                            }
                            var dVorg = ClothoideOperations.CalculateClothoide(startLine, targetArc);
                            // For the arc-then-line order the parameter is stored negated.
                            items[i1].ClothParam = dVorg.clothoide.A * -1;
                        }
                    }
                }
                // The items are assigned only after all three passes have adjusted them.
                item.Items = items;
                result.Add(item);
            }
            return result;
        }
    }
}
