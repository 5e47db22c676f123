/*
 * Builds an NAS_Gebaude from its element: it fills the id and connections, then converts all
 * posList nodes found by XMLHelper.FindNodes into the building's outline segments through
 * SegmentLoader.
 */
using _draviTix.Infrastructure.Attributes;
using _draviTix.Models.IO.NASSectionLoaders;
using _draviTix.Models.IO.NASSectionLoaders.Loaders;
using _draviTix.Models.NAS.Models.Core;
using _draviTix.Models.NAS.Models.Geometry;
using System.Xml;

namespace _draviTix.Models.IO.XMLSectionLoaders
{
    [LoaderName("AX_Gebaeude")]
    class Loader_Gebaude : LoaderDefault
    {
        public override NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            NAS_Gebaude nas = new NAS_Gebaude();

            FillId(node, nas);
            LoadConnections(node, nas, mapper);

            var geoNodes = _draviTix.Helpers.XMLHelper.FindNodes(node, "posList");
            var segments = SegmentLoader.LoadSegments(geoNodes);
            nas.Segments = segments;
            return nas;
        }



    }
}
