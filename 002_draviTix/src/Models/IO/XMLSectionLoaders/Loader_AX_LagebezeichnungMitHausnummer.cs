/*
 * Builds an NAS_AX_LagebezeichnungMitHausnummer from its element. It fills the id and connections,
 * then takes the house number from the text of the first hausnummer node that XMLHelper.FindNodes
 * returns.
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
    [LoaderName("AX_LagebezeichnungMitHausnummer")]
    class Loader_AX_LagebezeichnungMitHausnummer : LoaderDefault
    {
        public override NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            var nas = new NAS_AX_LagebezeichnungMitHausnummer();

            FillId(node, nas);
            LoadConnections(node, nas, mapper);

            var txtNodes = XMLHelper.FindNodes(node, "hausnummer");
            // When no hausnummer node is found, HouseNumber keeps the model's default value.
            if (txtNodes.Any()) nas.HouseNumber = txtNodes.First()?.InnerText;

            return nas;
        }


    }
}
