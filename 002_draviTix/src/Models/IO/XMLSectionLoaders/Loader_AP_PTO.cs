/*
 * Builds an NAS_AP_PTO from its element. It fills the id, records connections in the mapper and
 * reads a position through PointLoader. It then takes the rotation angle, text content and type
 * from the direct children named drehwinkel, schriftinhalt and art.
 */
using _draviTix.Infrastructure.Attributes;
using _draviTix.Models.IO.NASSectionLoaders;
using _draviTix.Models.IO.NASSectionLoaders.Loaders;
using _draviTix.Models.NAS.Models;
using _draviTix.Models.NAS.Models.Core;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using _draviTix.Helpers;

namespace _draviTix.Models.IO.XMLSectionLoaders
{
    [LoaderName("AP_PTO")]
    class Loader_AP_PTO : LoaderDefault
    {
        public override NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            NAS_AP_PTO nas = new NAS_AP_PTO();

            FillId(node, nas);
            LoadConnections(node, nas, mapper);


            nas.Position = PointLoader.LoadPoint(node);
            var textNode = XMLHelper.FindNodes(node, "schriftinhalt");
            // Only the keys are used here, as a filter for which direct children the switch below
            // sees.
            Dictionary<string, bool> names = new Dictionary<string, bool>() { { "drehwinkel", false },
            { "schriftinhalt", false },
                { "art", false } };
            foreach (var item in node.ChildNodes.Cast<XmlNode>()
                .Where(x => names.ContainsKey(x.LocalName)))
            {
                switch (item.LocalName)
                {
                    case "drehwinkel":
                        // Parsing with the invariant culture reads "12.5" the same on every system
                        // locale; text that does not parse leaves Angle unchanged.
                        if (double.TryParse(item.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out var ret)) nas.Angle = ret;
                        break;
                    case "schriftinhalt":
                        // If a name appears more than once among the children, the last occurrence
                        // wins for Data and PTOType.
                        nas.Data = item.InnerText;
                        break;
                    case "art":
                        nas.PTOType = item.InnerText;
                        break;
                }
            }
            
            return nas;
        }


    }
}
