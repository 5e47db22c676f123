/*
 * Reads the object-count summary embedded in an NAS file. The first "erlaeuterung" element's first
 * child holds a nested XML document as text; that text is parsed and every objektmenge node gives
 * its object kind (objektart) and declared count (objektanzahl), with zero counts dropped.
 * LoadDeclaration is the stream entry point: every failure ends in null, and a failed first parse
 * is retried on HTML-decoded text. NodeNames gathers element names of object kinds as constants.
 */
using _draviTix.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace _draviTix.Models.IO
{
    /// <summary>
    /// One object kind and its declared count; kinds whose count is zero never become items, and a
    /// kind listed twice gives two items, not a summed one.
    /// </summary>
    class DeclarationItem
    {
        public string Name { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// Items keeps the same sequence reference it was given.
    /// </summary>
    class NASFileDeclaration
    {
        public IEnumerable<DeclarationItem> Items { get; }

        public NASFileDeclaration(IEnumerable<DeclarationItem> items)
        {
            Items = items;
        }
    }

    public class NodeNames
    {
        public const string Building = "AX_Gebaeude";
        public const string Parcel = "AX_Flurstueck";
        public const string BuildingNumberGeo = "AX_GeoreferenzierteGebaeudeadresse";
        public const string PTO = "AP_PTO";

        public const string Street = "AX_Strassenverkehr";
        public const string StreetAway = "AX_Weg";
        public const string Residential = "AX_Wohnbauflaeche";

        public const string BuildingPart = "AX_Bauteil";
        public const string WaterRunning = "AX_Fliessgewaesser";
        public const string WaterStill = "AX_StehendesGewaesser";

        public const string SpecialBuildingPoint = "AX_BesondererBauwerkspunkt";
        public const string SpecialPoint1 = "AX_BesondererGebaeudepunkt";
        public const string SonstigerVermessungspunkt = "AX_SonstigerVermessungspunkt";

        public const string PointAG = "AX_PunktortAG";
        public const string PointAU = "AX_PunktortAU";
        public const string PointTA = "AX_PunktortTA";

        public const string Grenzpunkt = "AX_Grenzpunkt";
        public const string Aufnahme = "AX_Aufnahmepunkt";
        public const string Sicherungspunkt = "AX_Sicherungspunkt";
        public const string BuildingNumber = "AX_LagebezeichnungMitHausnummer";
    }

    class XMLDeclarationLoader
    {
        /// <summary>
        /// Returns null when the stream has no erlaeuterung element, when reading throws, or when
        /// both parse attempts fail. LoadFromDeclaration swallows its own exceptions and returns
        /// null, so the HTML-decode retry runs whenever the first attempt yields null.
        /// </summary>
        public static NASFileDeclaration LoadDeclaration(System.IO.Stream stream)
        {
            NASFileDeclaration declaration = null;
            string xmlText;
            try
            {
                xmlText = LoadDeclarationXml(stream);
                if (xmlText == null)
                    return null;
            }
            catch
            {
                return null;
            }

            try
            {
                declaration = LoadFromDeclaration(xmlText);
            }
            catch
            {
                declaration = null;
            }

            if (declaration == null)
            {
                try
                {
                    // The XML reader already unescapes entities once; decoding again turns any
                    // remaining references such as &lt; into characters, so markup that was
                    // escaped twice still parses.
                    string htmlDecoded = System.Web.HttpUtility.HtmlDecode(xmlText);
                    declaration = LoadFromDeclaration(htmlDecoded);
                }
                catch
                {
                    declaration = null;
                }
            }

            return declaration;
        }

        /// <summary>
        /// Reads forward only to the first erlaeuterung element and reparses its outer XML alone.
        /// FirstChild is that element, and its FirstChild's Value is the text; if the first child
        /// is an element the Value is null, and an empty erlaeuterung makes the second FirstChild
        /// null and throws, which the caller catches. Disposing the reader leaves the stream open,
        /// since CloseInput defaults to false.
        /// </summary>
        static string LoadDeclarationXml(System.IO.Stream stream)
        {
            const string rootNode = "erlaeuterung";
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings()))
            {
                if (reader.ReadToFollowing(rootNode))
                {
                    var readXml = reader.ReadOuterXml();
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(readXml);
                    var value = doc.FirstChild.FirstChild.Value;
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// The top-level node must be named IB_Protokoll or Protocol; otherwise First throws and
        /// the method returns null.
        /// </summary>
        static NASFileDeclaration LoadFromDeclaration(string declarationXml)
        {
            try
            {
                List<DeclarationItem> items = new List<DeclarationItem>();
                XmlDocument value = new XmlDocument();
                value.LoadXml(declarationXml);

                HashSet<string> rootElements = new HashSet<string>() { "IB_Protokoll", "Protocol" };
                List<XmlNode> foundNodes = XMLHelper.FindNodes(value.ChildNodes.OfType<XmlNode>().First(x => rootElements.Contains(x.Name)), "objektmenge", 1);
                foreach (var getObjNode in foundNodes)
                {
                    // A missing objektart attribute throws here, and the catch then discards the
                    // whole declaration, not just this entry.
                    var name = getObjNode.Attributes["objektart"].Value;
                    // A missing objektanzahl child or non-numeric text also fails the whole
                    // declaration; a text such as "12" gives Count 12.
                    var count = int.Parse(XMLHelper.FindNodes(getObjNode, "objektanzahl", 1).FirstOrDefault().InnerText);

                    if (count == 0)
                        continue;

                    DeclarationItem declarationItem = new DeclarationItem()
                    {
                        Name = name,
                        Count = count
                    };

                    items.Add(declarationItem);
                }
                return new NASFileDeclaration(items);
            }
            catch 
            {

            }
            return null;
        }

        /// <summary>
        /// Same extraction as LoadDeclarationXml plus LoadFromDeclaration, but reading from a file
        /// path, with no HTML-decode retry and accepting only an IB_Protokoll root. When no
        /// erlaeuterung element exists it returns an empty declaration rather than null.
        /// </summary>
        static NASFileDeclaration LoadStandardDeclaration(string fileName)
        {
            try
            {
                List<DeclarationItem> items = new List<DeclarationItem>();
                const string rootNode = "erlaeuterung";
                using (XmlReader reader = XmlReader.Create(fileName))
                {
                    if (reader.ReadToFollowing(rootNode))
                    {
                        var readXml = reader.ReadOuterXml();
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(readXml);
                        var value = doc.FirstChild.FirstChild.Value;
                        XmlDocument doc2 = new XmlDocument();
                        doc2.LoadXml(value);

                        List<XmlNode> foundNodes = XMLHelper.FindNodes(doc2.ChildNodes.OfType<XmlNode>().First(x => x.Name == "IB_Protokoll"), "objektmenge", 1);
                        foreach (var getObjNode in foundNodes)
                        {
                            var name = getObjNode.Attributes["objektart"].Value;
                            var count = int.Parse(XMLHelper.FindNodes(getObjNode, "objektanzahl", 1).FirstOrDefault().InnerText);

                            if (count == 0)
                                continue;

                            DeclarationItem declarationItem = new DeclarationItem()
                            {
                                Name = name,
                                Count = count,
                            };

                            items.Add(declarationItem);
                        }
                    }
                }

                return new NASFileDeclaration(items);
            }
            catch
            {
            }

            return null;
        }
    }
}
