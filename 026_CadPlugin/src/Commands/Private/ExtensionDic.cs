/*
 * Prompts the user to pick an entity, reads its extension dictionary inside a transaction, and
 * writes the contents as indented XML to a file in the user's Documents folder. Once the file is
 * closed, it is opened with the shell's associated program. Each dictionary key becomes an
 * element. When an entry's value is an Xrecord, each typed value becomes an "entry" child that
 * carries its type code. The transaction is never committed, because nothing in the drawing is
 * changed.
 */
using System;
using System.Text;
using System.Xml;
using System.Diagnostics;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.Geometry;
namespace CadPlugin.Commands.Private {
    class ExtensionDic {
        public static void ShowForObject(Document doc) {
            // The folder comes from SpecialFolder.MyDocuments, whatever the variable name says.
            string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // The file name is fixed, so each run overwrites the previous output.
            string tempFilePath = localAppDataPath + "\\extensionDic.xml";
            PromptEntityOptions opts = new PromptEntityOptions("Select entity:");
            opts.SetRejectMessage("Not an entity!");
            PromptEntityResult res = doc.Editor.GetEntity(opts);
            if (res.Status == PromptStatus.OK) {
                using (Transaction t = doc.Database.TransactionManager.StartTransaction()) {
                    Entity ent = t.GetObject(res.ObjectId, OpenMode.ForRead) as Entity;
                    // The writer uses UTF-16 encoding and creates or truncates the file. It is
                    // disposed before the file is opened at the end, so the XML is flushed and
                    // closed by then.
                    using (XmlTextWriter writer = new XmlTextWriter(tempFilePath, System.Text.Encoding.Unicode)) {
                        writer.Indentation = 1;
                        writer.IndentChar = '\t';
                        writer.Formatting = Formatting.Indented;
                        writer.WriteStartDocument();
                        writer.WriteStartElement("ExtensionDic");
                        // An entity with no extension dictionary yields a root element holding
                        // only a single msg element.
                        if (ent.ExtensionDictionary.IsNull) {
                            writer.WriteElementString("msg", "ExtensionDitionary not found!");
                        }
                        else {
                            DBDictionary dict = t.GetObject(ent.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;
                            foreach (DBDictionaryEntry entry in dict) {
                                // Each dictionary key becomes an element name, encoded so that
                                // characters not allowed in XML names are escaped.
                                writer.WriteStartElement(XmlConvert.EncodeLocalName(entry.Key));
                                // A null value in an entry is written as the literal text
                                // "ObjectId.Null" inside the key element.
                                if(entry.Value == ObjectId.Null) writer.WriteString("ObjectId.Null");
                                else {
                                    Xrecord xRecord = t.GetObject(entry.Value, OpenMode.ForRead) as Xrecord;
                                    // Values that are not Xrecords make the cast return null, so
                                    // such keys are written as empty elements.
                                    if (xRecord != null && xRecord.Data != null) {
                                        foreach (TypedValue dataVal in xRecord.Data.AsArray()) {
                                            writer.WriteStartElement("entry");
                                            // The attribute joins the numeric code and its DxfCode
                                            // enum name with a colon. A code with no matching enum
                                            // member prints its number on both sides.
                                            writer.WriteAttributeString("type", dataVal.TypeCode.ToString() + ":" + ((DxfCode)dataVal.TypeCode).ToString());
                                            writer.WriteString(dataVal.Value.ToString());
                                            writer.WriteEndElement();
                                        }
                                    }
                                }
                                writer.WriteEndElement();
                            }
                        }
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                }
                // UseShellExecute is needed so the path is handed to the program registered for
                // .xml files rather than run directly.
                Process.Start(new ProcessStartInfo(tempFilePath) { UseShellExecute = true });
            }
        }
    }
}
