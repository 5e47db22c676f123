/*
 * Builds an NAS_AX_GeoreferenzierteGebaeudeadresse from its element. It fills the id and
 * connections, reads the position through PointLoader, and takes the house number from the first
 * hausnummer node found.
 */
using _draviTix.Infrastructure.Attributes;
using _draviTix.Models.IO.NASSectionLoaders;
using _draviTix.Models.IO.NASSectionLoaders.Loaders;
using _draviTix.Models.NAS.Models;
using _draviTix.Models.NAS.Models.Core;
using _draviTix.Helpers;
using DO = _draviTix.Models.NAS.Models.Drawables;
using System.Xml;

namespace _draviTix.Models.IO.XMLSectionLoaders
{
    [LoaderName("AX_GeoreferenzierteGebaeudeadresse")]
    class Loader_NAS_AX_GeoreferenzierteGebaeudeadresse : LoaderDefault
    {
        public override NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            NAS_AX_GeoreferenzierteGebaeudeadresse nas = new NAS_AX_GeoreferenzierteGebaeudeadresse();

            FillId(node, nas);
            LoadConnections(node, nas, mapper);

            nas.Position = PointLoader.LoadPoint(node);
            var txtNodes = XMLHelper.FindNodes(node, "hausnummer");
            // When no hausnummer node is found, HouseNumber keeps the model's default value while
            // the position is still set.
            if (txtNodes.Any()) nas.HouseNumber = txtNodes.First()?.InnerText;

            return nas;
        }


    }
}
