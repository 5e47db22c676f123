/*
 * Prints the data attached to a picked entity to the command line, after the entity's handle. It
 * writes one line for each entry of the entity's extension dictionary and one for each XData item,
 * each type code shown with its DxfCode name.
 */
using System;
using System.Collections.Generic;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;

namespace CadPlugin.Commands
{
    public class ExtensionDictionary
    {
        public static void CheckXData(Bricscad.ApplicationServices.Document doc)
        {
            var peo = new PromptEntityOptions("Select entity:");
            var per = doc.Editor.GetEntity(peo);
            if (per.Status == PromptStatus.OK)
            {
                List<string> res = new List<string>();
                using (var tw = doc.StartTransaction(false))
                {
                    Entity ent = tw.GetObjectRead<Entity>(per.ObjectId, false);
                    // An entity without an extension dictionary has a null id here, and its
                    // dictionary part is skipped.
                    DBDictionary db = ent.ExtensionDictionary.IsNull ? null : tw.GetObjectRead<DBDictionary>(ent.ExtensionDictionary, false);
                    if (db != null) foreach (DBDictionaryEntry entry in db)
                    {
                        // Entries that are neither Xrecord nor dictionary still add an empty line;
                        // a nested dictionary is only noted, not listed.
                        var voi = "";
                        var dbo = tw.GetObjectRead<DBObject>(entry.Value, false);
                        Xrecord xrecord = dbo as Xrecord;
                        DBDictionary dictionary = dbo as DBDictionary;
                        if (xrecord != null)
                        {
                            foreach (var item in xrecord.Data)
                            {
                                // Each Xrecord value becomes a bracketed group of type code,
                                // DxfCode name and value, all on one line.
                                voi += "[ (" + item.TypeCode + " (" + dxfName(item.TypeCode) + ") : " + item.Value + " ]";
                            }
                        }
                        if (dictionary != null) voi = "[DbDictionary exists...]";
                        res.Add(voi);
                    }
                    if (ent.XData != null) foreach (var item in ent.XData)
                    {
                        var dxfn = dxfName(item.TypeCode);
                        res.Add("item (" + dxfn + ") : " + item.Value.ToString());
                    }
                    tw.Commit();
                }
                doc.Editor.WriteMessage("ExtensionDictionary values for entity:" + "\n");
                doc.Editor.WriteMessage("Handle: " + per.ObjectId.Handle.Value.ToString() + "\n");
                foreach (var data in res) doc.Editor.WriteMessage(data + "\n");
                doc.Editor.WriteMessage("-----------------" + "\n");
            }
        }
        /// <summary>
        /// Returns the DxfCode member name for a type code. When no member has that value,
        /// Enum.GetName gives null, which prints as nothing in the concatenations above, and any
        /// exception gives an empty string.
        /// </summary>
        static string dxfName(short dxf)
        {
            var res = "";
            try
            {
                res = Enum.GetName(typeof(DxfCode), dxf);
            }
            catch
            {
            }
            return res;
        }
    }
}
