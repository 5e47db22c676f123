// Stand-in for the attributes library (_TALNORIOAttributes), which is not in the repository: label
// requests are recorded (block, handle, requested parts) and reported on the command line; the
// label graphics themselves are not drawn.
using System;
using System.Collections.Generic;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

namespace _TALNORIOAttributes
{
    [Flags]
    public enum _123AttributesProperties
    {
        None = 0,
        ColorType = 1,
        LabelType = 2,
    }

    public static class BlockAttributesFacade
    {
        /// <summary>Labels requested so far: block reference id and the requested parts.</summary>
        public static List<KeyValuePair<ObjectId, _123AttributesProperties>> Labels { get; } = new List<KeyValuePair<ObjectId, _123AttributesProperties>>();

        public static void CreateLabel(Document doc, Database db, IEnumerable<ObjectId> ids, _123AttributesProperties properties)
        {
            using (var tr = db.TransactionManager.StartTransaction())
            {
                foreach (var id in ids)
                {
                    if (!(tr.GetObject(id, OpenMode.ForRead) is BlockReference br)) continue;
                    Labels.Add(new KeyValuePair<ObjectId, _123AttributesProperties>(id, properties));
                    doc.Editor.WriteMessage($"\nLabel ({properties}) for block {br.Name} [{br.Handle}]");
                }
                tr.Commit();
            }
        }
    }
}
