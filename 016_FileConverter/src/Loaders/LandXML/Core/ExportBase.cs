/*
 * Base for writers that turn one alignment section into a LandXML element. A subclass adds its own
 * element under the parent, then calls SaveCommon to write what all section kinds share: the start
 * and end points, the start station, the length and the direction angles.
 */
using FileConverter.Axis.Format.LandXML.Models;
using FileConverter.Axis.Models;
using FileConverter.Services.Formats;
using System;
using System.Xml.Linq;
using Teigha.Geometry;

namespace FileConverter.Loaders.LandXML.Core
{
    internal abstract class ExportBase
    {
        public abstract LandXMLSectionType SectionType { get; }

        public abstract void SaveSection(XmlWrapper xml, LandXMLSection section, XElement parent);

        protected void SaveCommon(XmlWrapper xml, LandXMLSection section, XElement el, bool isSingleDirection = false)
        {
            xml.AddChildPointYXZ(el, "Start", section.StartPoint);
            xml.AddChildPointYXZ(el, "End", section.EndPoint);

            xml.AddAttribute(el, "staStart", section.StationStart);
            xml.AddAttribute(el, "length", section.Length);

            var isCW = section.StartDirection.CrossProduct(section.EndDirection).Z < 0;

            // Converts a direction into an angle in radians in [0, 2π), measured clockwise from
            // +Y. For +X, Y×X points down, so the angle stays π/2. For −X, the cross product
            // points up, giving −π/2, which wraps to 3π/2.
            Func<Vector3d, double> calcRotation = v =>
            {
                double angle = Vector3d.YAxis.GetAngleTo(v);
                if (Vector3d.YAxis.CrossProduct(v).Z > 0)
                {
                    angle = -angle;
                }

                if (angle < 0)
                {
                    angle += Math.PI * 2;
                }

                return angle;
            };

            // Single-direction sections write one "dir" value taken from the start direction;
            // others write both "dirStart" and "dirEnd".
            if (isSingleDirection)
            {
                xml.AddAttribute(el, "dir", calcRotation(section.StartDirection));
            }
            else
            {
                xml.AddAttribute(el, "dirStart", calcRotation(section.StartDirection));
                xml.AddAttribute(el, "dirEnd", calcRotation(section.EndDirection));
            }
        }
    }
}
