/*
 * Writes a line section as a "Line" element with a single "dir" angle. A section whose type is not
 * Line is silently ignored, so callers choose the writer by SectionType first.
 */
using FileConverter.Axis.Format.LandXML.Models;
using FileConverter.Axis.Models;
using FileConverter.Loaders.LandXML.Core;
using FileConverter.Services.Formats;
using System.Xml.Linq;

namespace FileConverter.Loaders.LandXML
{
    internal class LineExport : ExportBase
    {
        public override LandXMLSectionType SectionType => LandXMLSectionType.Line;

        public override void SaveSection(XmlWrapper xml, LandXMLSection section, XElement parent)
        {
            if (section.SectionType != SectionType) return;

            var sectionEl = xml.AddChild(parent, "Line", null);
            base.SaveCommon(xml, section, sectionEl, true);
        }
    }
}
