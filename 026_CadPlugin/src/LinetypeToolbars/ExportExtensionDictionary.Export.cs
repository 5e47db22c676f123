/*
 * Writes an area polyline's linked data to an XML file. After the user picks the polyline,
 * ExportToXML writes its extension dictionary, then that of the attribute text it links to, then
 * that of the text's linked attribute polyline, and finally the named-object-dictionary tables the
 * text lists. ExportSingleEntity turns one entity's extension dictionary into children of the
 * element that is open. ExportSingleDBDictionary does the same for a dictionary tree, recursing
 * into nested dictionaries. All reads share one transaction that is not committed, and the single
 * writer stays open for the whole walk, so element order follows call order exactly.
 */
using System;
using System.Xml;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace CadPlugin.LinetypeToolbars
{
    internal class ExportExtensionDictionary
    {
        /// <summary>
        /// Returns true only when the file was fully written. A cancelled pick gives false, and so
        /// does a polyline whose type marker is not DescriptionAreaPolyline; the latter is reported
        /// to the editor before any file is created.
        /// </summary>
        public static bool ExportToXML(Document doc, string fileName)
        {
            Database currentDatabase = doc.Database;
            PromptEntityOptions options = new PromptEntityOptions("Select main polyline:");
            options.SetRejectMessage("Not an entity!");

            PromptEntityResult entRes = doc.Editor.GetEntity(options);
            bool result = false;
            if (entRes.Status == PromptStatus.OK)
            {
                Entity polylineFromSelection;
                using (var trMain = currentDatabase.TransactionManager.StartTransaction())
                {
                    // The pick is checked only for being an entity; the group type marker read
                    // through LoadExtensionString decides whether it counts as an area polyline.
                    polylineFromSelection = trMain.GetObject(entRes.ObjectId, OpenMode.ForRead) as Entity;

                    var entType = polylineFromSelection.LoadExtensionString(trMain, ExtensionDictionaryEntries.ObjectGroupTypeDescription);

                    if (entType != ExtensionDictionaryEntries.DescriptionAreaPolyline)
                    {
                        doc.Editor.WriteMessage($"Polyline is not main polyline! Info: {entType}");
                        return false;
                    }

                    // UTF-16 output, indented one tab per nesting level.
                    using (XmlTextWriter writer = new XmlTextWriter(fileName, System.Text.Encoding.Unicode))
                    {
                        writer.Indentation = 1;
                        writer.IndentChar = char.Parse("\t");
                        writer.Formatting = Formatting.Indented;
                        writer.WriteStartDocument();
                        writer.WriteStartElement("ExtensionDic");
                        writer.WriteStartElement("AreaPolyline");

                        //MainPolyline
                        var areaPolyline = trMain.GetObject(entRes.ObjectId, OpenMode.ForRead, true) as Polyline;
                        // The polyline is reopened with openErased true, as are the linked objects
                        // below, so erased objects can still be exported.
                        ExportSingleEntity(trMain, areaPolyline, writer);

                        writer.WriteEndElement();
                        writer.WriteStartElement("AttributeText");

                        MText attributeText = null;
                        var attributeTextIdNullable = areaPolyline.LoadFromExtensionDataObjectId(trMain, currentDatabase, ExtensionDictionaryEntries.AttributeTextLinkId);
                        // A missing or null link is written as the text "null"; the
                        // AttributePolyline and Tables sections are then left out entirely, since
                        // both are read from the attribute text.
                        if (attributeTextIdNullable == null || attributeTextIdNullable == ObjectId.Null)
                        {
                            writer.WriteString("null");
                        }
                        else
                        {
                            attributeText = trMain.GetObject(attributeTextIdNullable.Value, OpenMode.ForRead, true) as MText;

                            // The erased marker must be written before ExportSingleEntity adds
                            // child elements, because an XML writer accepts attributes only before
                            // an element's content.
                            if (attributeText.IsErased)
                            {
                                writer.WriteAttributeString("erased", "");
                            }

                            //attribute text
                            ExportSingleEntity(trMain, attributeText, writer);
                        }

                        writer.WriteEndElement();

                        // Only a found attribute text leads to the AttributePolyline and Tables
                        // sections; without one, the document ends after AttributeText.
                        if (attributeText != null)
                        {
                            writer.WriteStartElement("AttributePolyline");
                            var attributePolylineIDNullable = attributeText.LoadFromExtensionDataObjectId(trMain, currentDatabase, ExtensionDictionaryEntries.AttributePolylineLinkId);
                            if (attributePolylineIDNullable == null || attributePolylineIDNullable == ObjectId.Null)
                            {
                                writer.WriteString("null");
                            }
                            else
                            {
                                //attribute polyline
                                var attOuterPoly = trMain.GetObject(attributePolylineIDNullable.Value, OpenMode.ForRead, true) as Polyline;
                                if (attOuterPoly.IsErased)
                                {
                                    writer.WriteAttributeString("erased", "");
                                }

                                ExportSingleEntity(trMain, attOuterPoly, writer);
                            }

                            writer.WriteEndElement();
                            writer.WriteStartElement("Tables");

                            // The TableId entry holds one string per table. Each name is looked up
                            // under the Tables dictionary of the toolbar entry in the named
                            // objects dictionary, and a name absent at any level is skipped
                            // without output.
                            var dictionary = attributeText.LoadExtensionData(trMain);
                            var tableName = dictionary[ExtensionDictionaryEntries.TableId];

                            foreach (var item in tableName.Select(x => ((string)x.Value)))
                            {
                                DBDictionary nod = trMain.GetObject(currentDatabase.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                                if (!nod.Contains(Data.ToolbarNodManager.ToolbarEntry))
                                    continue;


                                DBDictionary nodToolbar = trMain.GetObject(nod.GetAt(Data.ToolbarNodManager.ToolbarEntry), OpenMode.ForRead) as DBDictionary;
                                if (nodToolbar == null)
                                    continue;

                                DBDictionary nodTables = trMain.GetObject(nodToolbar.GetAt(Data.ToolbarNodManager.Tables), OpenMode.ForRead) as DBDictionary;
                                if (nodTables == null)
                                    continue;

                                if (!nodTables.Contains(item))
                                    continue;

                                DBDictionary nodSingleTable = trMain.GetObject(nodTables.GetAt(item), OpenMode.ForRead) as DBDictionary;
                                if (nodSingleTable != null)
                                {
                                    // Each table becomes an element named after the table, holding
                                    // its whole dictionary tree.
                                    writer.WriteStartElement(item);
                                    ExportSingleDBDictionary(trMain, nodSingleTable, writer);
                                    writer.WriteEndElement();

                                }
                            }

                            writer.WriteEndElement();
                        }

                        // Closes the ExtensionDic root; result becomes true only once the whole
                        // tree has been written without an exception.
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        result = true;
                    }
                }

                return result;
            }

            return false;
        }

        /// <summary>
        /// Walks dic depth-first, writing one element per Xrecord or nested dictionary, named by
        /// its key; entries of any other object type are left out.
        /// </summary>
        private static void ExportSingleDBDictionary(Transaction tr, DBDictionary dic, XmlTextWriter writer)
        {
            foreach (var dictionaryEntry in dic)
            {
                DBObject obj = tr.GetObject(dictionaryEntry.Value, OpenMode.ForRead);
                Xrecord xrec = obj as Xrecord;
                DBDictionary dictionary = obj as DBDictionary;

                if (xrec != null)
                {
                    writer.WriteStartElement(dictionaryEntry.Key);
                    var data = xrec.Data.AsArray();
                    int index = 0;
                    foreach (var item in data)
                    {
                        // Attribute names come from the DXF code name. A code already seen earlier
                        // in the same record gets the value's position appended, so codes A, A, B,
                        // A become A, A_1, B, A_3.
                        string attributeName = ((DxfCode)item.TypeCode).ToString();
                        if (data.Take(index).Any(d => d.TypeCode == item.TypeCode))
                            attributeName += "_" + index;
                        writer.WriteAttributeString(attributeName, item.Value.ToString());
                        index++;
                    }

                    writer.WriteEndElement();
                }
                else if (dictionary != null)
                {
                    writer.WriteStartElement(dictionaryEntry.Key);
                    ExportSingleDBDictionary(tr, dictionary, writer);
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Writes the handle as an attribute of the element already open, then one child element
        /// per extension dictionary entry; the handle must come first because attributes cannot
        /// follow child elements.
        /// </summary>
        private static void ExportSingleEntity(Transaction tr, Entity ent, XmlTextWriter writer)
        {
            writer.WriteAttributeString("handle", ent.ObjectId.Handle.ToString());
            if (ent.ExtensionDictionary == ObjectId.Null)
            {
                writer.WriteElementString("msg", "ExtensionDitionary not found!");
            }
            else
            {
                DBDictionary dict = tr.GetObject(ent.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;
                foreach (var a in dict)
                {
                    writer.WriteStartElement(a.Key);

                    // A null id cannot be opened, so it is written as placeholder text instead.
                    if (a.Value == ObjectId.Null)
                    {
                        writer.WriteString("ObjectId.Null");
                    }
                    else
                    {
                        // An entry that is not an Xrecord, such as a nested dictionary, gets an
                        // error attribute instead of its contents.
                        Xrecord rec = tr.GetObject(a.Value, OpenMode.ForRead) as Xrecord;

                        if (rec == null)
                        {
                            writer.WriteAttributeString("error", "handle=" + a.Value.Handle.ToString() + " no xrec");
                        }
                        else
                        {
                            if (rec.Data != null)
                            {
                                var vals = rec.Data.AsArray();
                                int index = 0;
                                foreach (var val in vals)
                                {
                                    // With more than one value, the later "type" and "val"
                                    // attributes carry the value's index so names stay unique.
                                    string suffix = index == 0 ? "" : index.ToString();
                                    // Two values give the attributes type, val, type1 and val1;
                                    // each type reads as the numeric code, a colon and the DXF
                                    // code name.
                                    writer.WriteAttributeString("type" + suffix, val.TypeCode.ToString() + ":" + ((DxfCode)val.TypeCode).ToString());
                                    writer.WriteAttributeString("val" + suffix, val.Value.ToString());
                                    index++;
                                }
                            }
                        }
                    }

                    writer.WriteEndElement();
                }
            }
        }
    }
}
