/*
 * Builds an NAS_Flurstueck from its element. It fills the id and connections and turns the posList
 * nodes into boundary segments through SegmentLoader. It then reads the parcel number from the
 * path flurstuecksnummer, AX_Flurstuecksnummer, zaehler and nenner.
 */
using _draviTix.Infrastructure.Attributes;
using _draviTix.Models.IO.NASSectionLoaders;
using _draviTix.Models.IO.NASSectionLoaders.Loaders;
using _draviTix.Models.NAS.Models;
using _draviTix.Models.NAS.Models.Core;
using DO = _draviTix.Models.NAS.Models.Drawables;
using NODRAW = _draviTix.Models.NAS.Models.NonDrawables;
using System.Xml;

namespace _draviTix.Models.IO.XMLSectionLoaders
{
    [LoaderName("AX_Flurstueck")]
    class Loader_Flurstueck : LoaderDefault
    {

        public override NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            NAS_Flurstueck nas = new NAS_Flurstueck();

            FillId(node, nas);
            LoadConnections(node, nas, mapper);

            var geoNodes = _draviTix.Helpers.XMLHelper.FindNodes(node, "posList");
            var segments = SegmentLoader.LoadSegments(geoNodes);
            nas.Segments = segments;

            // Each step of the number path looks only at direct children, and a missing level
            // leaves the later lookups null through the ?. operators.
            var node1 = node.ChildNodes.Cast<XmlNode>().FirstOrDefault(x => x.LocalName == "flurstuecksnummer");
            if (node1 != null)
            {
                var node2 = node1.ChildNodes.Cast<XmlNode>()
                    .FirstOrDefault(x => x.LocalName == "AX_Flurstuecksnummer");
                var node3 = node2?.ChildNodes.Cast<XmlNode>()
                    .FirstOrDefault(x => x.LocalName == "zaehler");
                var node4 = node2?.ChildNodes.Cast<XmlNode>()
                    .FirstOrDefault(x => x.LocalName == "nenner");
                var s1 = node3?.InnerText;
                var s2 = node4?.InnerText;

                // Concatenating null strings gives an empty string, so InnerNumber is set only
                // when zaehler or nenner has text. For example, zaehler "12" with no nenner gives
                // Number "12" and NumberSubPart null.
                if (!string.IsNullOrEmpty(s1 + s2))
                {
                    var id = new NAS_Flurstueck_Nummer()
                    {
                        Number = node3?.InnerText, NumberSubPart = node4?.InnerText
                    };
                    nas.InnerNumber = id;
                }
            }

            return nas;
        }


    }
}
