/*
 * Writes one curve section of an alignment as a LandXML Curve element. It first writes the data
 * common to all sections through the base class, then adds the turning direction, the radius and
 * the centre point.
 */
using FileConverter.Axis.Format.LandXML.Models;
using FileConverter.Axis.Models;
using FileConverter.Loaders.LandXML.Core;
using FileConverter.Models.LandXML;
using FileConverter.Services.Formats;
using System.Xml.Linq;

namespace FileConverter.Loaders.LandXML
{
    /// <summary>
    /// Writes a LandXML Curve, the counterpart of CurveImport.
    /// </summary>
    internal class CurveExport : ExportBase
    {
        public override LandXMLSectionType SectionType => LandXMLSectionType.Arc;

        public override void SaveSection(XmlWrapper xml, LandXMLSection section, XElement parent)
        {
            // A section of another type is skipped, so this method can be called for every section
            // in turn.
            if (section.SectionType != SectionType) return;

            var curve = (LandXMLSectionCurve)section;
            var sectionEl = xml.AddChild(parent, "Curve", null);
            base.SaveCommon(xml, section, sectionEl);
            // Any rotation other than Clockwise is written as "ccw".
            xml.AddAttribute(sectionEl, "rot", curve.Rotation == Rotation.Clockwise ? "cw" : "ccw");
            // The radius is derived from the diameter, so a diameter of 50 is written as 25.
            xml.AddAttribute(sectionEl, "radius", curve.Diameter / 2);
            xml.AddChildPointYXZ(sectionEl, "Center", curve.Center);
        }
    }
}
