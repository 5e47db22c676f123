/*
 * Reads a LandXML "Line" element into a line section. Length and direction come from its two end
 * points; the file's values stay in LoadedLength and the Loaded* angles.
 */
using FileConverter.Axis.Models;
using FileConverter.Loaders.LandXML.Core;
using FileConverter.Models.LandXML;
using FileConverter.Services.Formats;
using System.Xml.Linq;
using Teigha.Geometry;

namespace FileConverter.Loaders.LandXML
{
    internal class LineImport : ImportBase
    {
        public override string LocalName => "Line";

        public override LandXMLSection LoadSection(XmlWrapper xml, XElement el)
        {
            Counter++;

            LandXMLSectionLine section = new LandXMLSectionLine();
            this.LoadInternal(xml, el, section, true);

            /*****************************
             * To obtain fallowing data,
             * to verify file loaded data
             ****************************/

            Vector3d dir = section.StartPoint.GetVectorTo(section.EndPoint);
            Vector3d norm = dir.GetNormal();

            double calcLen = dir.Length;

            /***************************/

            section.StationEnd = section.StationStart + dir.Length;
            section.Length = dir.Length;
            section.StartDirection = norm;
            section.EndDirection = norm;

            return section;
        }
    }
}
