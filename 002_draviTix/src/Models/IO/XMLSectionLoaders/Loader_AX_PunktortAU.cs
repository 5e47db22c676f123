/*
 * Builds an NAS_AX_PunktortAU from its element. It fills the id and connections, reads the
 * position through PointLoader, and stores the accuracy level from the first genauigkeitsstufe
 * node as text.
 */
using _draviTix.Infrastructure.Attributes;
using _draviTix.Models.IO.NASSectionLoaders;
using _draviTix.Models.IO.NASSectionLoaders.Loaders;
using _draviTix.Models.NAS.Models;
using _draviTix.Models.NAS.Models.Core;
using _draviTix.Helpers;
using DO = _draviTix.Models.NAS.Models.Drawables;
using NODRAW = _draviTix.Models.NAS.Models.NonDrawables;
using System.Xml;
using SharedUtilities.Geometry;
using _draviTix.Models.NAS.Models.Geometry;

namespace _draviTix.Models.IO.XMLSectionLoaders
{
    [LoaderName("AX_PunktortAU")]
    class Loader_AX_PunktortAU : LoaderDefault
    {
        public override NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            var nas = new NAS_AX_PunktortAU();

            FillId(node, nas);
            LoadConnections(node, nas, mapper);


            nas.Position = PointLoader.LoadPoint(node);
            var precisionNodes = XMLHelper.FindNodes(node, "genauigkeitsstufe");
            // Falls back to the string "0" when FindNodes returns null or an empty result, so
            // Precision is never null from this path.
            nas.Precision = precisionNodes?.FirstOrDefault()?.InnerText ?? "0";

            return nas;
        }


    }
}
