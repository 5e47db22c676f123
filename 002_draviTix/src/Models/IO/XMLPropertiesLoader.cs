using _draviTix.Models.NAS.Models.Core;
using System.Xml;

namespace _draviTix.Models.IO
{
    /// <summary>
    /// Copies an item element's child nodes into the item's AllXMLProperties dictionary, keyed by
    /// local name. NullLoader is a subclass whose Load does nothing, for callers that want no
    /// property capture.
    /// </summary>
    public class XMLPropertiesLoader
    {
        public static readonly XMLPropertiesLoader NullLoader = new XMLPropertiesLoaderNull();

        private class XMLPropertiesLoaderNull : XMLPropertiesLoader
        {
            public override void Load(XmlNode node, NASItemNode nas)
            {
                
            }
        }

        public virtual void Load(XmlNode node, NASItemNode nas)
        {
            // Children with the same name share one key with their values joined by newlines; for
            // example, two "art" children holding "a" and "b" give "a\nb".
            nas.AllXMLProperties = node.ChildNodes
                .Cast<XmlNode>()
                .Select(x => new { Name = x.LocalName, Value = x.InnerXml })
                .GroupBy(x => x.Name)
                .ToDictionary(x => x.Key, x => string.Join("\n", x.Select(y => y.Value)));
        }

    }
}
