/*
 * Lets the user pick an entity and, if its extension data marks it as the main area polyline,
 * writes an XML dump of the extension dictionaries of that polyline and of the objects linked to
 * it. Links are followed in a fixed order. The polyline's extension data leads to its area hatch
 * and attribute text. The text's extension data leads to the attribute hatch, the attribute
 * polyline and table names, which are looked up under the named objects dictionary. All reads
 * happen in one transaction, and erased objects are still opened and marked with an "erased"
 * attribute.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

using System.Linq;
using System.Xml;

using Teigha.DatabaseServices;


namespace CadPlugin.HatchToolbars;

class ExportExtensionDictionary
{
    public static bool ExportToXML(Document doc, string fileName)
    {
        Database db = doc.Database;

        PromptEntityOptions peo = new PromptEntityOptions("Select main polyline:");
        peo.SetRejectMessage("Not an entity!");


        // If the prompt is cancelled or fails, nothing is opened or written and the method returns
        // false.
        PromptEntityResult index = doc.Editor.GetEntity(peo);
        bool success = false;
        if (index.Status == PromptStatus.OK)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Entity entity = tr.GetObject(index.ObjectId, OpenMode.ForRead) as Entity;

                // The description stored under ObjectGroupTypeDescription must equal
                // DescriptionAreaPolyline. Otherwise the method returns false before the output
                // file is created.
                var temp = entity.LoadExtensionString(tr, ExtensionDictionaryEntries.ObjectGroupTypeDescription);
                if (temp != ExtensionDictionaryEntries.DescriptionAreaPolyline)
                {
                    doc.Editor.WriteMessage("Polyline is not main polyline! Info: " + temp);
                    return false;
                }


                // Unicode here is UTF-16, and the file at fileName is created or overwritten. Each
                // nesting level is indented by one tab.
                using (XmlTextWriter writer = new XmlTextWriter(fileName, System.Text.Encoding.Unicode))
                {
                    writer.Indentation = 1;
                    writer.IndentChar = '\t';
                    writer.Formatting = Formatting.Indented;

                    writer.WriteStartDocument();
                    writer.WriteStartElement("ExtensionDic");

                    writer.WriteStartElement("AreaPolyline");
                    // The same object is opened again as a Polyline, this time with openErased set
                    // to true.
                    Polyline poly = tr.GetObject(index.ObjectId, OpenMode.ForRead, true) as Polyline;
                    ExportSingleEntity(tr, poly, writer);
                    writer.WriteEndElement();

                    writer.WriteStartElement("AreaHatch");
                    var areaHatchObjId = poly.LoadFromExtensionDataObjectId(tr, db, ExtensionDictionaryEntries.AreaHatchLinkId);
                    // A missing link and a link holding ObjectId.Null are treated alike: the
                    // element gets the text "null" instead of attributes and children.
                    if (!areaHatchObjId.HasValue || areaHatchObjId.Value == ObjectId.Null)
                    {
                        writer.WriteString("null");
                    }
                    else
                    {
                        Hatch areaHash = tr.GetObject(areaHatchObjId.Value, OpenMode.ForRead, true) as Hatch;
                        // The "erased" attribute must be written before ExportSingleEntity adds
                        // child elements, because attributes can only follow a start tag.
                        if (areaHash.IsErased)
                            writer.WriteAttributeString("erased", "");
                        ExportSingleEntity(tr, areaHash, writer);
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("AttributeText");
                    MText attText = null;
                    var attTextObjId = poly.LoadFromExtensionDataObjectId(tr, db, ExtensionDictionaryEntries.AttributeTextLinkId);
                    if (!attTextObjId.HasValue || attTextObjId.Value == ObjectId.Null)
                    {
                        writer.WriteString("null");
                    }
                    else
                    {
                        attText = tr.GetObject(attTextObjId.Value, OpenMode.ForRead, true) as MText;
                        if (attText.IsErased)
                            writer.WriteAttributeString("erased", "");
                        ExportSingleEntity(tr, attText, writer);
                    }
                    writer.WriteEndElement();

                    // The attribute sections are written only when the attribute text link exists
                    // and the object opened as MText. If attText stays null, the dump ends after
                    // AttributeText.
                    if (attText != null)
                    {
                        writer.WriteStartElement("AttributeHatch");

                        // The areaHatchObjId variable is reused here, now holding the attribute
                        // hatch link read from the text's extension data.
                        areaHatchObjId = attText.LoadFromExtensionDataObjectId(tr, db, ExtensionDictionaryEntries.AttributeHatchLinkId);
                        if (!areaHatchObjId.HasValue || areaHatchObjId.Value == ObjectId.Null)
                        {
                            writer.WriteString("null");
                        }
                        else
                        {
                            Hatch attHash = tr.GetObject(areaHatchObjId.Value, OpenMode.ForRead, true) as Hatch;
                            if (attHash.IsErased)
                                writer.WriteAttributeString("erased", "");
                            ExportSingleEntity(tr, attHash, writer);
                        }
                        writer.WriteEndElement();


                        writer.WriteStartElement("AttributePolyline");
                        var attPolyObjId = attText.LoadFromExtensionDataObjectId(tr, db, ExtensionDictionaryEntries.AttributePolylineLinkId);
                        if (!attPolyObjId.HasValue || attPolyObjId.Value == ObjectId.Null)
                        {
                            writer.WriteString("null");
                        }
                        else
                        {
                            Polyline attPoly = tr.GetObject(attPolyObjId.Value, OpenMode.ForRead, true) as Polyline;
                            if (attPoly.IsErased)
                                writer.WriteAttributeString("erased", "");
                            ExportSingleEntity(tr, attPoly, writer);
                        }
                        writer.WriteEndElement();

                        writer.WriteStartElement("Tables");
                        // The entry under TableId holds table names, and each value is cast to
                        // string.
                        var tableIds = attText.LoadExtensionData(tr);
                        var tableArray = tableIds[ExtensionDictionaryEntries.TableId];
                        foreach (string tableName in tableArray.Select(x => (string)x.Value))
                        {
                            // Each name is resolved through the named objects dictionary, then
                            // ToolbarEntry, then Tables, then the name itself. Any missing level
                            // skips that name without writing anything.
                            DBDictionary nods = tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                            if (!nods.Contains(Data.ToolbarNodManager.ToolbarEntry))
                                continue;

                            DBDictionary toolbarNod = tr.GetObject(nods.GetAt(Data.ToolbarNodManager.ToolbarEntry), OpenMode.ForRead) as DBDictionary;
                            if (toolbarNod == null)
                                continue;
                            DBDictionary tableNode = tr.GetObject(toolbarNod.GetAt(Data.ToolbarNodManager.Tables), OpenMode.ForRead) as DBDictionary;
                            if (tableNode == null)
                                continue;
                            if (!tableNode.Contains(tableName))
                                continue;

                            DBDictionary dic = tr.GetObject(tableNode.GetAt(tableName), OpenMode.ForRead) as DBDictionary;
                            if (dic != null)
                            {
                                // The table name becomes the element name, so it must be a valid
                                // XML name.
                                writer.WriteStartElement(tableName);
                                ExportSingleDBDictionary(tr, dic, writer);
                                writer.WriteEndElement();
                            }
                        }
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();



                    writer.WriteEndDocument();
                    // success becomes true only after the whole document has been written. Any
                    // earlier exit leaves it false.
                    success = true;
                }
            }
        }
        return success;
    }


    #region Utils
    /// <summary>
    /// Walks a dictionary recursively. Each Xrecord becomes an element with one attribute per
    /// value, and each nested dictionary becomes a nested element. Entries of any other object type
    /// are skipped.
    /// </summary>
    private static void ExportSingleDBDictionary(Transaction tr, DBDictionary dic, XmlTextWriter writer)
    {
        foreach (DBDictionaryEntry entry in dic)
        {
            DBObject obj = tr.GetObject(entry.Value, OpenMode.ForRead);
            Xrecord xrecord = obj as Xrecord;
            DBDictionary dict = obj as DBDictionary;
            if (xrecord != null)
            {
                writer.WriteStartElement(entry.Key);

                var arr = xrecord.Data.AsArray();
                // A value whose DXF code already occurred in this Xrecord gets its index appended,
                // so attribute names stay unique.
                int index = 0;
                foreach (var x in arr)
                {
                    string attributeName = ((DxfCode)x.TypeCode).ToString();
                    // For example, values with codes A, B, A produce attributes A, B and A_2. The
                    // suffix is the position of the value within the whole Xrecord, not a per-code
                    // counter.
                    if (arr.Take(index).Any(d => d.TypeCode == x.TypeCode))
                        attributeName += "_" + index;
                    writer.WriteAttributeString(attributeName, x.Value.ToString());
                    index++;
                }

                writer.WriteEndElement();
            }
            else if (dict != null)
            {
                writer.WriteStartElement(entry.Key);
                ExportSingleDBDictionary(tr, dict, writer);
                writer.WriteEndElement();
            }
        }
    }

    /// <summary>
    /// Writes the handle attribute on the element the caller has just started, so it must run
    /// before any child content of that element. After that it adds one child element per extension
    /// dictionary entry.
    /// </summary>
    private static void ExportSingleEntity(Transaction tr, Entity ent, XmlTextWriter writer)
    {
        writer.WriteAttributeString("handle", ent.ObjectId.Handle.ToString());
        if (ent.ExtensionDictionary == ObjectId.Null)
        {
            // Without an extension dictionary, a "msg" child is written instead of entries.
            writer.WriteElementString("msg", "ExtensionDitionary not found!");
            return;
        }

        DBDictionary extDic = tr.GetObject(ent.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;

        foreach (DBDictionaryEntry x in extDic)
        {
            writer.WriteStartElement(x.Key);
            if (x.Value == ObjectId.Null)
            {
                writer.WriteString("ObjectId.Null");
                writer.WriteEndElement();
                continue;
            }
            Xrecord xrecord = tr.GetObject(x.Value, OpenMode.ForRead) as Xrecord;
            if (xrecord == null)
            {
                // An entry that is not an Xrecord, for example a nested dictionary, is recorded
                // only as an "error" attribute with its handle.
                writer.WriteAttributeString("error", "handle=" + x.Value.Handle.ToString() + " no xrec");
            }
            else if (xrecord.Data != null)
            {
                var arr = xrecord.Data.AsArray();
                int index = 0;
                foreach (var v in arr)
                {
                    // With more than one value, the later "type" and "val" attributes carry the
                    // value's index so names stay unique.
                    string suffix = index == 0 ? "" : index.ToString();
                    // For example, two values give the attributes type, val, type1 and val1. Each
                    // type attribute holds the numeric code followed by the DxfCode name,
                    // separated by a colon.
                    writer.WriteAttributeString("type" + suffix, v.TypeCode.ToString() + ":" + ((DxfCode)v.TypeCode).ToString());
                    writer.WriteAttributeString("val" + suffix, v.Value.ToString());
                    index++;
                }
            }

            writer.WriteEndElement();
        }

        return;
    }
    #endregion
}
