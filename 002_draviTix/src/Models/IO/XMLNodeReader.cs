/*
 * Turns one parsed XML element into a NAS item. It looks up a loader and a definition for the
 * element's local name in NASDefinitionManager, runs the loader and attaches the definition. It
 * returns null when no loader is registered or the loader yields nothing, and XMLLoader then drops
 * the element.
 */
using _draviTix.Models.DrawingData;
using _draviTix.Models.IO.NASSectionLoaders;
using _draviTix.Models.NAS.Models;
using _draviTix.Models.NAS.Models.Core;
using System.Web;
using System.Windows;
using System.Xml;

namespace _draviTix.Models.IO
{
    internal class XMLNodeReader
    {
        public static NASItemNode? LoadItem(XmlNode node, XmlNamespaceManager ns, NASConnectionsMapper mapper)
        {
            var type = node.LocalName;

            var loader = NASDefinitionManager.Instance.GetLoaderFor(type);
            if (loader is null) return null;
            var definition = NASDefinitionManager.Instance.GetDefinitionFor(type);

            var nasElement = loader.Load(node, mapper);
            if (nasElement is null) return null;
            nasElement.Definition = definition;
            return nasElement;
        }
    }
}
