// Stand-in for the attributes library (_TALNORIOAttributes), which is not in the repository: label
// requests are recorded (block, handle, requested parts) and reported on the command line; the
// label graphics themselves are not drawn.
using System;
using System.Collections.Generic;
using Bricscad.ApplicationServices;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace _TALNORIOAttributes
{
    [Flags]
    public enum _123AttributesProperties
    {
        None = 0,
        ColorType = 1,
        LabelType = 2,
        BlockName = 4,
        Height = 8,
        Measure = 16,
        Content_Owner = 32,
        Content_OwnerPosition = 64,
        ConvertMultiRowToSingleRow = 128,
        EvaluateAttributes = 256,
        SHAFT = 512,
        UpdateNameDependent = 1024,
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

        /// <summary>Drops the label requests of the block references.</summary>
        public static void DeleteLabel(Document doc, Database db, IEnumerable<ObjectId> ids)
        {
            foreach (var id in ids)
                if (Labels.RemoveAll(l => l.Key == id) > 0)
                    doc.Editor.WriteMessage($"\nLabel deleted [{id.Handle}]");
        }

        /// <summary>The block reference of a picked attribute (its owner); null for anything else.</summary>
        public static ObjectId? GetBlockReferenceForObject(Document doc, Database db, ObjectId id)
        {
            using (var tr = db.TransactionManager.StartTransaction())
                return tr.GetObject(id, OpenMode.ForRead) is AttributeReference ar && tr.GetObject(ar.OwnerId, OpenMode.ForRead) is BlockReference ? ar.OwnerId : null;
        }

        /// <summary>
        /// Per block, the box around its attribute texts (the block itself when it has none),
        /// enlarged by the padding on every side.
        /// </summary>
        public static List<Tuple<BlockReference, Rectangle3d>> GetBoundingBoxVertices(Transaction tr, List<BlockReference> brs, double padding)
        {
            var result = new List<Tuple<BlockReference, Rectangle3d>>();
            foreach (var br in brs)
            {
                Extents3d? box = null;
                foreach (ObjectId id in br.AttributeCollection)
                {
                    var e = ((Entity)tr.GetObject(id, OpenMode.ForRead)).Bounds;
                    if (e == null) continue;
                    var b = box ?? e.Value;
                    b.AddExtents(e.Value);
                    box = b;
                }
                var x = box ?? br.GeometricExtents;
                double x0 = x.MinPoint.X - padding, y0 = x.MinPoint.Y - padding, x1 = x.MaxPoint.X + padding, y1 = x.MaxPoint.Y + padding, z = x.MinPoint.Z;
                result.Add(Tuple.Create(br, new Rectangle3d(new Point3d(x0, y1, z), new Point3d(x1, y1, z), new Point3d(x0, y0, z), new Point3d(x1, y0, z))));
            }
            return result;
        }
    }
}
