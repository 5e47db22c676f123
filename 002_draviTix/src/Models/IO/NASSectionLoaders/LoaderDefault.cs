/*
 * Reads one NAS XML feature element into a NASItemNode and records its links to other features.
 * Load takes the first child of the first position element. A Point gives a positioned item
 * through PointLoader, a Surface gives a polyline through SegmentLoader, and anything else,
 * including no position, gives a non-drawable item. LoadConnections then adds each direct child
 * named after a ConnectionType to the shared mapper. Lookups between ConnectionType values and
 * their names are built once in the static constructor, and derived loaders can reuse the
 * protected helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using _draviTix.Models.NAS;
using _draviTix.Models.NAS.Models.Core;
using _draviTix.Helpers;
using _draviTix.Models.NAS.Models.Geometry.PolylineSegments;
using _draviTix.Models.NAS.Models.NonDrawables.Core;
using System.Xml;
using Bricscad.ApplicationServices;
using _draviTix.Models.IO.NASSectionLoaders.Loaders;

namespace _draviTix.Models.IO.NASSectionLoaders
{
    class LoaderDefault : IXmlNASLoader
    {
        protected static Dictionary<ConnectionType, string> connectionTypeString;
        protected static Dictionary<string, ConnectionType> stringConnectionType;

        static LoaderDefault()
        {
            // Keys are the enum member names, so XML element names must match them exactly,
            // including case.
            connectionTypeString = Enum.GetValues(typeof(ConnectionType))
                .Cast<ConnectionType>().ToDictionary(x => x, x => x.ToString());
            stringConnectionType = Enum.GetValues(typeof(ConnectionType))
                .Cast<ConnectionType>().ToDictionary(x => x.ToString(), x => x);
        }

        /// <summary>
        /// The element may be of any feature type. The position child picks the item class, and
        /// connections are loaded for all three outcomes.
        /// </summary>
        public virtual NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            NASItemNode loadedItem = null;

            var positionNodes = node.FindNodes("position", 1);

            XmlNode posNode = null;
            if (positionNodes.Any())
            {
                // Extra position elements are ignored and only reported to debug output.
                if (positionNodes.Count > 1)
                {
                    Debug.WriteLine($"More than 1 position for node '{node.LocalName}'. Using only first one.");
                }

                // The first child of position is the geometry element, whose LocalName drives the
                // switch below.
                posNode = positionNodes.First().FirstChild;
            }

            // Id is null when the element has no gml:id attribute.
            var geoId = node.Attributes.GetNamedItem("gml:id")?.InnerText;

            // A null posNode, meaning no position element, falls to the default branch.
            switch (posNode?.LocalName)
            {
                case "Point":
                    var point = PointLoader.LoadPoint(posNode);
                    loadedItem = new NAS_Position_Default { Id = geoId, Position = point };
                    break;
                case "Surface":
                    var segments = SegmentLoader.LoadSegments(posNode);
                    loadedItem = new NAS_Polyline_Default { Id = geoId, Segments = segments };
                    break;

                default:
                    loadedItem = new NAS_NonDrawable_Default(geoId);
                    break;
            }

            LoadConnections(node, loadedItem, mapper);

            return loadedItem;
        }
      
        /// <summary>
        /// Requires a gml:id attribute, because InnerText is read on the lookup result without a
        /// check.
        /// </summary>
        protected void FillId(XmlNode node, NASItem item)
        {
            var attributeName = "gml:id";
            var idXmlNode = node.Attributes.GetNamedItem(attributeName);
            item.Id = idXmlNode.InnerText;

            LoadSharedProperties(node, item);
        }

        protected void LoadSharedProperties(XmlNode node, NASItem item)
        {
            // Any exception while searching for vermarkung_Marke is swallowed, leaving the
            // property unchanged.
            try
            {
                var vermarkung_Marke_Node = node.FindNodesByLevels("vermarkung_Marke", 1).FirstOrDefault();
                if (vermarkung_Marke_Node != null)
                {
                    // InnerXml is used, so any markup inside the element is kept in the stored
                    // text.
                    item.Vermarkung_Marke = vermarkung_Marke_Node.InnerXml;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finds <paramref name="connType"/> nodes, retrieves their id and saves the reference, so it can be then used for drawing
        /// </summary>
        protected static void FillReferenceMap(XmlNode root, NASItem owner, ConnectionType connType,
            NASConnectionsMapper mapper)
        {
            // Only the three listed types are collected. Unknown is ignored and any other value
            // throws.
            switch (connType)
            {
                case ConnectionType.unknown:
                    break;

                case ConnectionType.istGebucht:
                case ConnectionType.zeigtAuf:
                case ConnectionType.istTeilVon:
                    var fType = connType.ToString();
                    // Searches at every depth, unlike LoadConnections, which only looks at direct
                    // children.
                    var fNodes = root.FindNodesByLevels(fType, int.MaxValue);
                    foreach (var fNode in fNodes)
                    {
                        // Each matching element needs an xlink:href attribute.
                        var fRef = fNode.Attributes.GetNamedItem("xlink:href").InnerText;
                        // Keeps the text after the last colon, trimmed, so "urn:adv:oid:ABC"
                        // becomes "ABC".
                        fRef = fRef.Split(':').Last().Trim();
                        // A reference that is empty after trimming, such as one ending in ':', is
                        // not recorded.
                        if (!string.IsNullOrEmpty(fRef))
                        {
                            mapper.Add(owner.Id, fRef, connType);
                        }
                    }

                    break;


                default:
                    throw new ArgumentOutOfRangeException(nameof(connType), connType, null);
            }
        }

        /// <summary>
        /// Finds child nodes definig connections in root, retrieves its id and saves the reference in item
        /// </summary>
        protected static void LoadConnections(XmlNode root, NASItem owner, NASConnectionsMapper mapper)
        {
            // Only direct children are checked, and matching is by LocalName, so namespace
            // prefixes do not matter.
            var childNodes = root.ChildNodes;
            foreach (XmlNode node in childNodes)
            {
                var nodeName = node.LocalName;
                if (stringConnectionType.ContainsKey(nodeName))
                {
                    // A child whose name matches a ConnectionType needs an xlink:href attribute,
                    // which is read without a null check.
                    var hrefAttr = node.Attributes.GetNamedItem("xlink:href");
                    var href = hrefAttr.InnerText;
                    href = href.Split(':').Last().Trim();
                    if (!string.IsNullOrEmpty(href))
                    {
                        mapper.Add(owner.Id, href, stringConnectionType[nodeName]);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the inner text of the first match. Either callback may be null, in which case that
        /// outcome does nothing.
        /// </summary>
        protected static void LoadProperty(XmlNode node, string propertyName, Action<string> propertyFound, Action propertyNotFound = null)
        {
            var propertyNode = node.FindNodes(propertyName, 1);
            if (propertyNode.Any())
            {
                var nodeValueCandidate = propertyNode.First().InnerText;

                propertyFound?.Invoke(nodeValueCandidate);
            }
            else
            {
                propertyNotFound?.Invoke();
            }
        }
    }
}
