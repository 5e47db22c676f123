/*
 * Writes a LandXML spiral section as a clothoid "Spiral" element under the parent. It adds the
 * common section data, a PI child point with code "PI" and the rotation. It also writes both end
 * radii, with "INF" for an infinite one, along with the constant and theta. Sections of any other
 * type are ignored, so it can be called for every section.
 */
using System.Xml.Linq;
using Teigha.Geometry;
using FileConverter.Axis.Format.LandXML.Models;
using FileConverter.Axis.Models;
using FileConverter.Loaders.LandXML.Core;
using FileConverter.Models.LandXML;
using FileConverter.Services.Formats;

namespace FileConverter.Services.LandXML.Loaders;

internal class SpiralExport : ExportBase
{
    public override LandXMLSectionType SectionType { get; } = LandXMLSectionType.Spiral;

    public override void SaveSection(XmlWrapper xml, LandXMLSection section, XElement parent)
    {
        if (section.SectionType != this.SectionType) return;
        
        var el = xml.AddChild(parent, "Spiral");
        xml.AddAttribute(el, "spiType", "clothoid");

        SaveCommon(xml, section, el);

        var spiral = (LandXMLSectionSpiral)section;
        var piEl = xml.AddChildPointYXZ(el, "PI", spiral.PI);
        xml.AddAttribute(piEl, "code", "PI");

        // Any rotation other than Clockwise is written as "ccw".
        var dir = Rotation.Clockwise == spiral.Rotation ? "cw" : "ccw";
        xml.AddAttribute(el, "rot", dir);
        
        Action<string, bool, double> addRadius = (attName, isInf, value) =>
        {
            // An infinite radius is written as the literal INF, which is the text
            // ClothoideParameterLoader checks for when reading.
            var strValue = isInf ? "INF" : value.ToStringInvariant();
            xml.AddAttribute(el, attName, strValue);
        };
        addRadius("radiusStart", spiral.ClothoideParameters.IsStartRadiusInfinity, spiral.ClothoideParameters.StartRadius);
        addRadius("radiusEnd", spiral.ClothoideParameters.IsEndRadiusInfiniti, spiral.ClothoideParameters.EndRadius);
        xml.AddAttribute(el, "constant", spiral.ClothoideParameters.A.ToStringInvariant());
        xml.AddAttribute(el, "theta", spiral.ClothoideParameters.Theta.ToStringInvariant());
    }
}
