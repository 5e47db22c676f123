/*
 * Reads a positions XML document into a new PositionsManager, either from a file or from a string.
 * Both entry points hand the parsed document to LoadXmlData. LoadXmlData checks the root, copies
 * the header fields, and builds each top-level segment tree through ReadRecursive before reading
 * the optional position groups. XML syntax errors and PositionsXmlException are shown in a message
 * box, logged, and turned into a null result. Any other exception raised while reading reaches the
 * caller.
 */
using GlobalConfig;
using MyLog;
using MyUtilities;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Inventory.Positions
{
    /// <summary>
    /// Indicates invalid file.
    /// </summary>
    public class PositionsXmlException : MyExceptions.Exception
    {
        public PositionsXmlException(string msg) : base(msg, null) { }
    }

    /// <summary>
    /// Imports positions from Xml into PositionsManager.
    /// </summary>
    public class ImportXml
    {
        /// <summary>
        /// Returns null when the file is not well-formed XML or is not a positions file. On success
        /// it logs and returns the new manager.
        /// </summary>
        public static PositionsManager LoadFromFile(string fileName)
        {
            MyTraceSource.Information("Loading positions file " + fileName);
            XmlDocument doc = new XmlDocument();

            try
            {
                doc.Load(fileName);
                PositionsManager data = LoadXmlData(doc);
                MyTraceSource.Information("Successfully loaded positions from file.");
                return data;
            }
            catch (Exception ex) when (ex is XmlException || ex is PositionsXmlException)
            {
                MessageBox.Show(ex.ToString());
                MyTraceSource.Warning($"Failed to load Positions xml file <{fileName}>. {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Same handling as LoadFromFile, but no success message is logged.
        /// </summary>
        public static PositionsManager LoadFromString(string xmlData)
        {
            MyTraceSource.Information($"Loading positions data from xml string");
            XmlDocument doc = new XmlDocument();

            try
            {
                doc.LoadXml(xmlData);
                return LoadXmlData(doc);
            }
            catch (Exception ex) when (ex is XmlException || ex is PositionsXmlException)
            {
                MessageBox.Show(ex.ToString());
                MyTraceSource.Warning($"Attempted to load Positions xml from string. {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Builds a new manager from the document. The root must be "welbebex" with a "Positions"
        /// child, otherwise PositionsXmlException is thrown. Missing header elements become empty
        /// strings.
        /// </summary>
        public static PositionsManager LoadXmlData(XmlDocument doc)
        {
            PositionsManager pm = new PositionsManager();

            // Both checks are needed: the root name must be welbebex, and there must be a
            // Positions child directly under it.
            if (doc.DocumentElement.Name != "welbebex" || doc.SelectSingleNode("welbebex/Positions") == null)
                throw new PositionsXmlException("Not a positions xml file.");

            // Common args
            XmlNode node = doc.DocumentElement.SelectSingleNode("Positions/ServiceInfo");
            // A missing element leaves an empty string rather than null, and the same holds for
            // the other header fields below.
            pm.ServiceInfo = node?.InnerText ?? "";
            node = doc.DocumentElement.SelectSingleNode("Positions/ProjectDate");
            // The date must match dd.MM.yyyy exactly. If it is missing or does not match, the
            // property is never set, so the manager keeps its default of the current time and its
            // flag saying no date was set.
            if (node != null && !string.IsNullOrEmpty(node.InnerText) && DateTime.TryParseExact(node.InnerText,
                "dd.MM.yyyy", 
                CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date))
                pm.ProjectDate = date;
                
            node = doc.DocumentElement.SelectSingleNode("Positions/ProjectName");
            pm.ProjectName = node?.InnerText ?? "";
            node = doc.DocumentElement.SelectSingleNode("Positions/PurchaserName");
            pm.PurchaserName = node?.InnerText ?? "";
            node = doc.DocumentElement.SelectSingleNode("Positions/CompanyName");
            pm.CompanyName = node?.InnerText ?? "";
            node = doc.DocumentElement.SelectSingleNode("Positions/Currency");
            pm.Currency = node?.InnerText ?? "";
            node = doc.DocumentElement.SelectSingleNode("Positions/ProjectDescription");
            pm.ProjectDescription = node?.InnerText ?? "";

            XmlNodeList nodeList;
            // Load elements
            nodeList = doc.DocumentElement.SelectNodes("Positions/Elements/Segment");
            // AddSegment sorts top-level segments by Id, so their order in the file does not
            // matter.
            foreach (XmlNode element in nodeList)
            {
                Segment s = ReadRecursive(element, null);
                // A top-level Segment with PositionData but no Children, or with neither, is
                // rejected, because ReadRecursive returns a SegmentData or null for those.
                if ((s as SegmentNode) == null)
                    throw new NotSupportedException("Start segment can't be position data!");
                pm.AddSegment((SegmentNode)s);
            }

            // The PositionGroups section is optional. When it is missing, Groups stays empty.
            node = doc.DocumentElement.SelectSingleNode("Positions/PositionGroups");
            if (node != null)
            {
                nodeList = node.SelectNodes("Group");
                if (nodeList != null)
                {
                    foreach (XmlNode element in nodeList)
                    {
                        XmlNode nameNode = element.SelectSingleNode("Name");
                        // Groups without a Name, or with an empty Name, are skipped entirely,
                        // including their ids.
                        if (nameNode == null || string.IsNullOrEmpty(nameNode.InnerText)) continue;

                        Definitions.PositionGroup group = new Definitions.PositionGroup(nameNode.InnerText);
                        XmlNodeList positions = element.SelectNodes("Positions/id");
                        if (positions != null)
                        {
                            foreach (XmlNode position in positions)
                            {
                                // Empty id entries are skipped. The ids are stored as text and are
                                // not checked against the segment tree.
                                if (string.IsNullOrEmpty(position.InnerText)) continue;
                                group.AddPositions(position.InnerText);
                            }
                        }
                        pm.Groups.Add(group);
                    }
                }
            }


            return pm;
        }

        /// <summary>
        /// Builds one segment from a Segment element and, for structural nodes, builds its whole
        /// subtree by recursion. The Id and Title elements are required, and a missing one fails
        /// with a NullReferenceException.
        /// </summary>
        public static Segment ReadRecursive(XmlNode node, SegmentNode parent)
        {
            string id = node.SelectSingleNode("Id").InnerText;
            string title = node.SelectSingleNode("Title").InnerText;
            string description = node.SelectSingleNode("Description")?.InnerText ?? "";
            
            Segment seg = null;
            // Check if this node has children
            XmlNode children = node.SelectSingleNode("Children");
            XmlNode segmentData = node.SelectSingleNode("PositionData");

            // This is a structural node
            if (children != null)
            {
                // A Children element takes precedence: a node that has both Children and
                // PositionData is read as a structural node, and its PositionData is ignored.
                SegmentNode newSegment = new SegmentNode(id, parent)
                {
                    Title = title,
                    Description = description
                };
                seg = newSegment;
                // Depth is counted from the parent, so a child of a top-level node gets 1 and a
                // grandchild gets 2. Top-level nodes keep 0.
                if (parent != null)
                    newSegment.LevelIndex = parent.LevelIndex + 1;

                // Every child is also passed to AddChild. A child element with neither Children
                // nor PositionData comes back as null.
                XmlNodeList nodeList = children.SelectNodes("Segment");
                foreach (XmlNode childNode in nodeList)
                {
                    Segment child = ReadRecursive(childNode, newSegment);
                    newSegment.AddChild(child);
                }
            }
            // This is a terminal node
            else if (segmentData != null)
            {
                // Leaf node. The Description read from the Segment element itself is not used
                // here, because it is replaced by the one inside PositionData.
                SegmentData newData = new SegmentData(id, parent)
                {
                    Title = title
                };
                newData.Parent = parent;
                seg = newData;
                if (parent != null)
                    seg.LevelIndex = parent.LevelIndex + 1;

                // Description, Quantity, Unit, UnitPrice and TotalTax with its percent attribute
                // must all be present inside PositionData, otherwise reading fails with a
                // NullReferenceException.
                newData.Description = segmentData.SelectSingleNode("Description").InnerText;
                
                // Numbers are parsed with the invariant culture. A value that cannot be parsed
                // leaves the property at its default of 0.
                if (DoubleHelper.TryParseDoubleInvariant(segmentData.SelectSingleNode("Quantity").InnerText, out double qty))
                    newData.Quantity = qty;
                newData.UnitOfMeasurement = segmentData.SelectSingleNode("Unit").InnerText;
                if (DoubleHelper.TryParseDoubleInvariant(segmentData.SelectSingleNode("UnitPrice").InnerText, out double up))
                    newData.UnitPrice = up;
                XmlNode vatNode = segmentData.SelectSingleNode("TotalTax");
                // VAT comes from the percent attribute and not from the element's text.
                if (DoubleHelper.TryParseDoubleInvariant(vatNode.Attributes.GetNamedItem("percent").InnerText, out double perc))
                    newData.VatPercent = perc;
            }

            return seg;
        }
    }
}
