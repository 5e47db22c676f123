/*
 * Reads a LandXML "Curve" element into a circular arc section. LoadInternal supplies the shared
 * data, then the center, the "rot" sense and the radius are read. Start and end tangent directions
 * come from turning the center-to-point radius vectors a quarter turn.
 */
using FileConverter.Axis.Models;
using FileConverter.Loaders.LandXML.Core;
using FileConverter.Models.LandXML;
using FileConverter.Services.Formats;
using System;
using System.Xml.Linq;
using Teigha.Geometry;

namespace FileConverter.Loaders.LandXML
{
    internal class CurveImport : ImportBase
    {
        public override string LocalName => "Curve";

        public override LandXMLSection LoadSection(XmlWrapper xml, XElement el)
        {
            Counter++;

            LandXMLSectionCurve section = new LandXMLSectionCurve();
            this.LoadInternal(xml, el, section, false);

            Point3d center = xml.LoadPointYXZ(el, "Center").Value;
            Rotation direction = GetDirection(xml, el);

            // The radius sign is dropped, because the arc's sense comes only from "rot"; Diameter
            // becomes twice the absolute radius.
            double r = xml.GetAttributeAsDouble(el, "radius");
            r = Math.Abs(r);

            /*****************************
             * To obtain fallowing data,
             * to verify file loaded data
             ****************************/

            CircularArc2d arc = new CircularArc2d(section.StartPoint.To2d(), center.To2d(), section.EndPoint.To2d());
            double arcDirectLen = arc.GetLength(0, arc.GetParameterOf(section.EndPoint.To2d()));
            double rot = DirectionRotationRad(direction);

            // Example: with center (0,0), start (1,0) and counterclockwise rotation, the radius
            // vector (1,0) turned by +π/2 gives a start direction of (0,1).
            Vector3d startDir = center.GetVectorTo(section.StartPoint).GetNormal();
            startDir = startDir.RotateBy(rot, Vector3d.ZAxis);

            Vector3d endDir = center.GetVectorTo(section.EndPoint).GetNormal();
            endDir = endDir.RotateBy(rot, Vector3d.ZAxis);

            /**************************/

            section.Center = center;
            section.Diameter = r * 2;
            section.Rotation = direction;

            section.StartDirection = startDir;
            section.EndDirection = endDir;

            // The arc length is taken as given in the file, and StationEnd follows from it:
            // staStart 100 and length 25 give 125.
            section.Length = section.LoadedLength;

            section.StationEnd = section.StationStart + section.Length;
            return section;
        }
    }
}
