/*
 * Saves ownership entries per object and links them to exchange files, the same way the order code
 * does for positions. SaveOwners writes a Root file with an id, the source file list and OwnerData
 * entries of name, type and ownership, and LoadOwners reads those entries back. SaveIsybauHeader
 * and GetIsybauId store and read the id under Identifikation/welbebex/id. GetOwnershipFileName
 * finds the owner file with a given id in the folder OwnershipManager supplies. The id shares the
 * welbebex node with order_id, and each writer keeps the other's value.
 */
namespace Isybau2015.Ownerships.LoadFiles
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;

    using global::Isybau2015.IsybauStructure;

    using MyLog;

    internal class XMLManager
    {
        /// <summary>
        /// Reads each single entry on its own. A missing name, type or ownership node throws
        /// NullReferenceException, which is logged with the name read so far ("not assigned" if
        /// none), and that entry is skipped. Only the exact strings Kante and Knoten are accepted;
        /// any other type is logged and skipped.
        /// </summary>
        public static IEnumerable<Data> LoadOwners(string fileName)
        {
            var ret = new List<Data>();

            MyTraceSource.Information($"Start loading owner xml file: {fileName}");

            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("ns", doc.DocumentElement.NamespaceURI);

            // Get all the owner nodes
            XmlNodeList bimNodes = doc.SelectNodes("Root/OwnerData/single", nsmgr);

            // single is matched without a prefix, but its children use the ns prefix, so they must
            // be in the root element's namespace.
            foreach (XmlNode bimNode in bimNodes)
            {
                string name = "not assigned";
                try
                {
                    name = bimNode.SelectSingleNode("ns:name", nsmgr).InnerText;
                    var data = new Data();

                    data.Name = name;

                    string type = bimNode.SelectSingleNode("ns:type", nsmgr).InnerText;
                    if (type == "Kante")
                    {
                        data.ObjType = ObjectType.Kante;
                    }
                    else if (type == "Knoten")
                    {
                        data.ObjType = ObjectType.Knoten;
                    }
                    else
                    {
                        MyTraceSource.Information("Type for <" + data.Name + "> is not good!");
                        continue;
                    }

                    data.Ownership = new OwnershipType(bimNode.SelectSingleNode("ns:ownership", nsmgr).InnerText);


                    ret.Add(data);
                }
                catch (NullReferenceException exp)
                {
                    MyTraceSource.Warning($"Null reference exception for: {name}\n{exp.Message}");

                }

            }
            MyTraceSource.Information($"End loading");

            return ret;
        }


        /// <summary>
        /// The layout mirrors what LoadOwners and GetOwnershipFileName read. XmlWriter.Create
        /// replaces any existing file of that name.
        /// </summary>
        public static void SaveOwners(string generatedOwnerXmlFile, string id, IEnumerable<string> ownerIsybauFiles, Owners o)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "\t";

            using (XmlWriter writer = XmlWriter.Create(generatedOwnerXmlFile, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Root");
                writer.WriteElementString("id", id);
                writer.WriteStartElement("ownerfiles");

                foreach (var file in ownerIsybauFiles)
                {
                    writer.WriteElementString("file", file);
                }

                writer.WriteEndElement();

                writer.WriteStartElement("OwnerData");

                foreach (var owner in o.GetAllOwnership())
                {
                    writer.WriteStartElement("single");
                    writer.WriteElementString("name", owner.Name);
                    // Any type other than Kante is written as Knoten.
                    string typ = owner.ObjType == ObjectType.Kante ? "Kante" : "Knoten";
                    writer.WriteElementString("type", typ);
                    writer.WriteElementString("ownership", owner.Ownership.Owner);

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();


                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
            }

        }


        /// <summary>
        /// Stores the id under Identifikation/welbebex/id in the exchange file and saves the file in
        /// place. An existing id is overwritten, and sibling nodes such as order_id are kept.
        /// Throws if the file has no Identifikation node.
        /// </summary>
        public static void SaveIsybauHeader(string fileName, string id)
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
                // Inserted as the first child, so welbebex precedes the other children of
                // Identifikation.
                identifikationNode.InsertBefore(welbebexNode, identifikationNode.FirstChild);

            }
            else
            {
                MyTraceSource.Information("Overriding owner file for isybau file: " + fileName + " . With owner information from file " + fileName);
            }

            XmlNode idNode = welbebexNode.SelectSingleNode("id");

            if (idNode == null)
            {
                // Create a new <id> node
                idNode = doc.CreateElement("id");
                welbebexNode.AppendChild(idNode);

            }

            idNode.InnerText = id;

            // Only XmlException is caught; I/O errors while writing reach the caller.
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
        /// Returns null when any step of Identifikation/welbebex/id is missing. The unprefixed
        /// welbebex and id match only no-namespace elements, as SaveIsybauHeader creates them.
        /// </summary>
        public static string GetIsybauId(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);


            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("ns", doc.DocumentElement.NamespaceURI);

            // xpath for the node below use slashes for node hierarchy check
            XmlNode idNode = doc.SelectSingleNode("ns:Identifikation/welbebex/id", nsmgr); 

            if (idNode == null)
            {
                return null;
            }

            return idNode.InnerXml;
        }

        /// <summary>
        /// Returns the first top-level file in the folder whose Root/id equals id, or null when
        /// none matches. Files that are not well-formed XML are skipped.
        /// </summary>
        public static string GetOwnershipFileName(string id)
        {
            var dir = OwnershipManager.GetDocumentsFolder();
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
    }
}
