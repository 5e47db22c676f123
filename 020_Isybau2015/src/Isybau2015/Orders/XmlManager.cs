/*
 * Reads and writes the two XML forms behind saved order positions. The exchange file holds the
 * order id under Identifikation/welbebex/order_id, written by SaveIdToIsybau and read by
 * LoadIdFromIsybau. The positions go to a separate file whose Root/id carries the same id;
 * SaveOrderPositions writes it and LoadOrderPositions parses it. GetMatchingOrderFilename links
 * the two by scanning the documents folder for that id. Element names used when writing and
 * reading must match exactly for a saved file to load.
 */
namespace Isybau2015.Orders
{
    using global::Isybau2015.Orders.Positions;
    using global::Isybau2015.IsybauStructure;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;

    using MyLog;

    internal class XmlManager
    {
        /// <summary>
        /// Returns the order id from Identifikation/welbebex/order_id, or null when it is missing.
        /// This is the same welbebex node that the owner id uses.
        /// </summary>
        public static string LoadIdFromIsybau(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);


            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            // Only a root element named Identifikation in the document's own namespace is
            // searched. The unprefixed welbebex and order_id match only elements in no namespace,
            // which is how SaveIdToIsybau creates them.
            nsmgr.AddNamespace("ns", doc.DocumentElement.NamespaceURI);

            // Check for existing id
            XmlNode idNode = doc.SelectSingleNode("ns:Identifikation/welbebex/order_id", nsmgr); // xpath for the node below use slashes for node hierarchy check

            if (idNode == null)
            {
                return null;
            }

            // For ids from CreateId, which contain no markup characters, InnerXml equals the
            // stored text.
            return idNode.InnerXml;
        }

        /// <summary>
        /// Writes id into the exchange file in place. A missing welbebex is inserted as the first
        /// child of Identifikation and a missing order_id is appended to it; an existing order_id
        /// is overwritten. A file without an Identifikation root throws NullReferenceException.
        /// </summary>
        public static void SaveIdToIsybau(string fileName, string id)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);


            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("ns", doc.DocumentElement.NamespaceURI);

            // Get the Identifikation node

            XmlNode identifikationNode = doc.SelectSingleNode("ns:Identifikation", nsmgr);

            // Check for <welbebex> node

            XmlNode welbebexNode = identifikationNode.SelectSingleNode("welbebex");

            if (welbebexNode == null)
            {
                // Create a new <welbebex> node
                welbebexNode = doc.CreateElement("welbebex");
                identifikationNode.InsertBefore(welbebexNode, identifikationNode.FirstChild);

            }
            else
            {
                MyTraceSource.Information("Overriding order file for isybau file: " + fileName + " . With order information from file " + fileName);
            }

            XmlNode idNode = welbebexNode.SelectSingleNode("order_id");

            if (idNode == null)
            {
                // Create a new <order_id> node
                idNode = doc.CreateElement("order_id");
                welbebexNode.AppendChild(idNode);

            }

            idNode.InnerText = id;

            // Only XmlException is caught here. I/O failures while saving reach the caller, and
            // FileManager.Save logs them.
            try
            {
                doc.Save(fileName);
            }
            catch (XmlException e)
            {
                MyTraceSource.Warning(e.Message);
            }


        }

        /// <summary>
        /// Scans the top level of the documents folder and returns the first file whose Root/id
        /// equals id, or null if none does. Files that are not well-formed XML are skipped, while
        /// other load errors propagate. If several files share the id, whichever Directory.GetFiles
        /// lists first is returned.
        /// </summary>
        public static string GetMatchingOrderFilename(string id)
        {
            var dir = FileManager.GetDocumentsFolder();
            var files = Directory.GetFiles(dir);

            foreach (var f in files)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(f);

                    var n = doc.SelectSingleNode("Root/id");
                    if (n == null)
                    {
                        continue;
                    }

                    if (id == n.InnerXml)
                    {
                        return f;
                    }
                }
                catch (NullReferenceException)
                {

                }
                catch (XmlException)
                {

                }

            }

            return null;
        }




        /// <summary>
        /// Rebuilds OrderPositions from a file written by SaveOrderPositions. An order whose id
        /// attribute is not an integer is logged and skipped. A missing id attribute, Id node, name
        /// or group throws NullReferenceException out of the method. UniqueId and IsybauFiles are
        /// not read.
        /// </summary>
        public static ImportExportData LoadOrderPositions(string fileName)
        {
            ImportExportData imp = new ImportExportData();

            var ret = new List<OrderPositions>();
            
            MyTraceSource.Information($"Start loading order xml file: {fileName}");

            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("ns", doc.DocumentElement.NamespaceURI);

            // Get positions file name
            var positionsFileNameNode = doc.SelectSingleNode("Root/OrdedPositionFile/file");
            // OrdedPositionFile is spelled exactly as SaveOrderPositions writes it; an absent node
            // leaves PositionsFileName null.
            if (positionsFileNameNode != null)
                imp.PositionsFileName = positionsFileNameNode.InnerText;

            // Get all the order nodes
            XmlNodeList orderNodes = doc.SelectNodes("Root/OrderData/Order", nsmgr);


            // The paths are unprefixed, so they match the no-namespace Root that
            // SaveOrderPositions writes.
            foreach (XmlNode orderNode in orderNodes)
            {
                //Get Order Id 
                var orderIdAttr = orderNode.Attributes.GetNamedItem("id");

                var id = orderIdAttr.InnerText;

                if (!int.TryParse(id, out int orderId))
                {
                    MyTraceSource.Warning($"Orderposition id <{id}> is invalid!");
                    continue;
                }

                var pos = new OrderPositions(orderId);

                var objNodes = orderNode.SelectNodes("OrderObjects/Object");

                //Iterate Objects within Order
                foreach (XmlNode objNode in objNodes)
                {
                    var objIdNode = objNode.SelectSingleNode("Id");
                    var objId = objIdNode.InnerText;


                    var massNodes = objNode.SelectNodes("Massnahme");


                    //Iterate Massnahmes within object
                    foreach (XmlNode massNode in massNodes)
                    {
                        var nameNode = massNode.Attributes.GetNamedItem("name").InnerText;
                        var groupNode = massNode.Attributes.GetNamedItem("group").InnerText;

                        var idNodes = massNode.SelectNodes("Positions/Id");

                        var ids = new string[idNodes.Count];
                        int c = 0;

                        //Loop Through Positions
                        foreach (XmlNode idNode in idNodes)
                        {
                            var idVal = idNode.InnerText;
                            ids[c++] = idVal;

                        }

                        // Repeated Object elements with the same Id merge into one object. A
                        // massnahme with no Positions/Id children is still created, so empty
                        // massnahmes survive a save and reload.
                        pos.AddPositions(objId, nameNode, groupNode, ids);
                    }



                }


                ret.Add(pos);
            }


            MyTraceSource.Information($"End loading");
            imp.Positions = ret;
            return imp;
        }

        /// <summary>
        /// Writes Root/id, the OrderFiles list and OrdedPositionFile, then OrderData. OrderData
        /// holds Order elements with an id attribute containing OrderObjects/Object. Each Object
        /// holds its Id and Massnahme elements with name and group attributes and a Positions list
        /// of Id elements. XmlWriter.Create replaces any existing file of that name.
        /// </summary>
        public static void SaveOrderPositions(string saveOrderFileName, ImportExportData data)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "\t";

            using (XmlWriter writer = XmlWriter.Create(saveOrderFileName, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Root");
                writer.WriteElementString("id", data.UniqueId);
                writer.WriteStartElement("OrderFiles");

                foreach (var file in data.IsybauFiles)
                {
                    writer.WriteElementString("file", file);
                }

                writer.WriteEndElement();

                writer.WriteStartElement("OrdedPositionFile");
                writer.WriteElementString("file", data.PositionsFileName);
                writer.WriteEndElement();


                writer.WriteStartElement("OrderData");

                // Write a element
                foreach (var ord in data.Positions)
                {
                    writer.WriteStartElement("Order");
                    // Attribute
                    writer.WriteAttributeString("id", ord.OrderId.ToString());
                    writer.WriteStartElement("OrderObjects");

                    // Objekte within the Order
                    foreach (var objId in ord.AllObjectIds)
                    {
                        // Every id from AllObjectIds is a dictionary key, so the massnahme and
                        // position lookups below never return null here.
                        writer.WriteStartElement("Object");
                        writer.WriteElementString("Id", objId);

                        // massnames within the order
                        foreach (var mas in ord.GetObjectMassnahmes(objId))
                        {
                            writer.WriteStartElement("Massnahme");
                            writer.WriteAttributeString("name", mas);
                            writer.WriteAttributeString("group", ord.GetMassnahmeGroup(objId, mas));

                            writer.WriteStartElement("Positions");

                            // Positions within the massname
                            foreach (var pos in ord.GetMassnahmePositions(objId, mas))
                            {
                                writer.WriteElementString("Id", pos);
                            }

                            // Closes Positions and then Massnahme; every start element above is
                            // closed in reverse order.
                            writer.WriteEndElement();
                            writer.WriteEndElement();

                        }


                        writer.WriteEndElement();

                    }

                    // Closes OrderObjects; the next end closes Order.
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();


                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
            }

        }



    }
}
