/*
 * Loads one XML node into an item node, using the given connections mapper.
 */
using _draviTix.Models.NAS.Models.Core;
using MyUtilities.Geometry;
using System.Xml;

namespace _draviTix.Models.IO.NASSectionLoaders
{
    public interface IXmlNASLoader
    {
        NASItemNode Load(XmlNode node, NASConnectionsMapper mapper);
    }
}
