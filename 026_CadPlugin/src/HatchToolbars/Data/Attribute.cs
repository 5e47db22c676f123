/*
 * Builds, loads, updates and deletes the label of a hatched area: an MText with the prefix and
 * area value, a closed polyline frame around it and a hatch filling that frame. The three entities
 * are tied together through extension dictionary entries. Each part stores a type tag, and the
 * frame and fill store the text's id. The text stores the ids of frame, fill and area boundary,
 * plus the prefix, shown text and table names. Create writes these links, Load follows them back
 * from a text id and checks that the area points to the same text, and Refresh rewrites the text
 * and refits the frame.
 */
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.HatchToolbars.Data
{
    /// <summary>
    /// The label of an area: a text with the prefix and the area, framed by a polyline that is
    /// filled with the area's hatch pattern. The text is the main entity; it keeps the links to the
    /// frame, the fill, the area's boundary and the names of the tables that list it.
    /// </summary>
    internal class Attribute
    {
        /// <summary>Key under which the area's boundary keeps the id of this label text.</summary>
        public static readonly string ExtensionId = ExtensionDictionaryEntries.AttributeTextLinkId;

        /// <summary>
        /// Supplies the transaction, database and object manager for the label's reads and writes.
        /// </summary>
        public TransactionData Transaction { get; private set; }
        public MText Text { get; private set; }
        public Polyline Boundary { get; private set; }
        public Hatch Hatch { get; private set; }
        public Area Area { get; set; }
        public string Prefix { get; private set; }
        public Entity MainEntity => Text;

        /// <summary>The tables that list this attribute, loaded through the object manager.</summary>
        public IList<Table> Tables => TableNames()
            .Select(x => Transaction.ObjectManager.LoadExistingTable(x)).Where(x => x != null).ToList();

        /// <summary>
        /// Reads the table names stored on the text; a missing entry gives an empty list, and
        /// values that are not strings or are empty are dropped.
        /// </summary>
        private List<string> TableNames()
        {
            var data = Text.LoadExtensionData(Transaction.Transaction, ExtensionDictionaryEntries.TableId);
            return data.TryGetValue(ExtensionDictionaryEntries.TableId, out var values)
                ? values.Select(x => x.Value as string).Where(x => !string.IsNullOrEmpty(x)).ToList() : new List<string>();
        }

        private void SaveTableNames(IEnumerable<string> names)
            => Text.SaveExtensionData(Transaction.Transaction, ExtensionDictionaryEntries.TableId,
                names.Select(x => new TypedValue((int)DxfCode.Text, x)).ToArray());

        /// <summary>
        /// The whole list is written back each time; a table already listed is not added twice.
        /// </summary>
        public void AddTable(Table table)
        {
            var names = TableNames();
            if (!names.Contains(table.Id))
                SaveTableNames(names.Concat(new[] { table.Id }));
        }

        /// <summary>
        /// Removes every occurrence of the table's id and writes the list back even when the table
        /// was not listed.
        /// </summary>
        public void RemoveTable(Table table) => SaveTableNames(TableNames().Where(x => x != table.Id));

        public void SetNewPrefix(string prefix, bool refresh)
        {
            // Null is stored as an empty prefix.
            Prefix = prefix ?? "";
            Text.SaveExtensionDataString(Transaction.Transaction, ExtensionDictionaryEntries.AttributePrefix, Prefix);
            if (refresh)
                Refresh();
        }

        /// <summary>
        /// Writes the prefix and the current area into the label, moved to the point when one is
        /// given, fits the frame around it and fills the frame again.
        /// </summary>
        public void Refresh(Point3d? position = null)
        {
            // Opens text, frame and fill for write before changing them; parts already open for
            // write are left as they are.
            Open(Text); Open(Boundary); Open(Hatch);
            if (position.HasValue)
                Text.Location = position.Value;
            Text.Contents = $"{Prefix}: {Area.Boundary.Area.ToStringInvariant(2)} m²";
            Text.SaveExtensionDataString(Transaction.Transaction, ExtensionDictionaryEntries.AttributeCurrentText, Text.Contents);
            var ext = Text.GeometricExtents;
            // Half the text height on each side, e.g. height 0.5 and text extents (0,0) to (4,1)
            // give frame corners (-0.25,-0.25), (4.25,-0.25), (4.25,1.25) and (-0.25,1.25), in
            // this order round the box.
            double margin = Text.TextHeight * 0.5;
            var min = new Point2d(ext.MinPoint.X - margin, ext.MinPoint.Y - margin);
            var max = new Point2d(ext.MaxPoint.X + margin, ext.MaxPoint.Y + margin);
            var corners = new[] { min, new Point2d(max.X, min.Y), max, new Point2d(min.X, max.Y) };
            // A frame made by Create has no vertices yet, so the first Refresh adds four before
            // placing them.
            while (Boundary.NumberOfVertices < 4)
                Boundary.AddVertexAt(Boundary.NumberOfVertices, new Point2d(), 0, 0, 0);
            for (int i = 0; i < 4; i++)
                Boundary.SetPointAt(i, corners[i]);
            Boundary.Closed = true;
            // The fill is rebuilt on the refitted frame; afterwards the area's own hatch, if it
            // exists and is not erased, is evaluated again.
            Fill(Hatch, Boundary);
            if (Area.Hatch != null && !Area.Hatch.IsErased)
            {
                Open(Area.Hatch);
                Area.Hatch.EvaluateHatch(true);
            }
        }

        private static void Open(DBObject obj)
        {
            if (obj != null && !obj.IsWriteEnabled)
                obj.UpgradeOpen();
        }

        /// <summary>Makes the polyline the only loop of the hatch.</summary>
        internal static void Fill(Hatch hatch, Polyline boundary)
        {
            Open(hatch);
            // Removes every existing loop, so the polyline ends up as the single outermost loop.
            while (hatch.NumberOfLoops > 0)
                hatch.RemoveLoopAt(0);
            hatch.AppendLoop(HatchLoopTypes.Outermost, new ObjectIdCollection(new[] { boundary.ObjectId }));
            hatch.EvaluateHatch(true);
        }

        /// <summary>
        /// Erases text, frame and fill, skipping parts already erased and parts left null because a
        /// link was missing on load.
        /// </summary>
        public void Delete()
        {
            foreach (var entity in GetAllEntities())
                if (entity != null && !entity.IsErased)
                {
                    Open(entity);
                    entity.Erase();
                }
        }

        public IEnumerable<Entity> GetAllEntities() => new Entity[] { Text, Boundary, Hatch };

        /// <summary>
        /// Checks only the entity type; IsAttributeEntity also checks the stored tags.
        /// </summary>
        public static bool IsAttributeObjectType(Entity ent) => ent is MText || ent is Polyline || ent is Hatch;

        public static bool IsAttributeEntity(TransactionData data, Entity ent) => ent != null && GetMainObject(data, ent, true) != null;

        /// <summary>The label text of a label entity (text, frame or fill); null for any other entity.</summary>
        public static MText GetMainObject(TransactionData data, Entity ent, bool openErased)
        {
            // The tag written by Create decides: a text returns itself, frame and fill follow
            // their stored link to the text, and any other or missing tag gives null; openErased
            // only affects the followed link.
            var type = ent.LoadExtensionString(data.Transaction, ExtensionDictionaryEntries.ObjectGroupTypeDescription);
            if (type == ExtensionDictionaryEntries.DescriptionAttributeText)
                return ent as MText;
            if (type != ExtensionDictionaryEntries.DescritptionAttributePolyline && type != ExtensionDictionaryEntries.DescriptionAttributeHatch)
                return null;
            var id = ent.LoadFromExtensionDataObjectId(data.Transaction, data.Database, ExtensionDictionaryEntries.AttributeTextLinkId);
            return id.HasValue ? data.Transaction.GetObject(id.Value, OpenMode.ForRead, openErased) as MText : null;
        }

        /// <summary>The attribute of a label text with its area; null when the text is no label or its area is gone.</summary>
        public static Attribute Load(TransactionData data, ObjectId textId, bool openErased)
        {
            var tr = data.Transaction;
            var text = tr.GetObject(textId, OpenMode.ForRead, openErased) as MText;
            // Only an MText tagged as a label text is loaded.
            if (text == null || text.LoadExtensionString(tr, ExtensionDictionaryEntries.ObjectGroupTypeDescription) != ExtensionDictionaryEntries.DescriptionAttributeText)
                return null;
            var at = new Attribute { Transaction = data, Text = text };
            at.Prefix = text.LoadExtensionString(tr, ExtensionDictionaryEntries.AttributePrefix) ?? "";
            var polyId = text.LoadFromExtensionDataObjectId(tr, data.Database, ExtensionDictionaryEntries.AttributePolylineLinkId);
            // Frame and fill are opened even when erased; a missing link leaves them null.
            at.Boundary = polyId.HasValue ? tr.GetObject(polyId.Value, OpenMode.ForRead, true) as Polyline : null;
            var hatchId = text.LoadFromExtensionDataObjectId(tr, data.Database, ExtensionDictionaryEntries.AttributeHatchLinkId);
            at.Hatch = hatchId.HasValue ? tr.GetObject(hatchId.Value, OpenMode.ForRead, true) as Hatch : null;
            var areaId = text.LoadFromExtensionDataObjectId(tr, data.Database, Area.ExtensionId);
            var boundary = areaId.HasValue ? tr.GetObject(areaId.Value, OpenMode.ForRead, true) as Polyline : null;
            at.Area = boundary == null ? null : Area.Load(data, boundary, true);
            // The area must point back to this text; if it names another text or its boundary is
            // missing, the result is null.
            if (at.Area == null || at.Area.GetAttributeId() != textId)
                return null;
            // Registers the loaded label with its area.
            at.Area.AddExistingAttribute(at);
            return at;
        }

        /// <summary>Makes the label of a new area: its text, frame and fill, linked to each other and to the area.</summary>
        public static Attribute Create(TransactionData data, Area area, SingleHatchData hatchData)
        {
            var tr = data.Transaction;
            var at = new Attribute { Transaction = data, Area = area, Prefix = hatchData.Name };
            // All three entities are created first, so each has an ObjectId that the links below
            // can store.
            at.Text = tr.CreateEntity<MText>(data.ModelSpace);
            at.Text.TextHeight = hatchData.TextSize;
            at.Boundary = tr.CreateEntity<Polyline>(data.ModelSpace);
            at.Hatch = tr.CreateEntity<Hatch>(data.ModelSpace);
            string[] types = { ExtensionDictionaryEntries.DescriptionAttributeText, ExtensionDictionaryEntries.DescritptionAttributePolyline, ExtensionDictionaryEntries.DescriptionAttributeHatch };
            Entity[] entities = { at.Text, at.Boundary, at.Hatch };
            for (int i = 0; i < 3; i++)
            {
                // Each part stores its own handle as hex text and its type tag; frame and fill
                // (index 1 and 2) also store the text's id, which GetMainObject follows.
                entities[i].SaveExtensionDataString(tr, ExtensionDictionaryEntries.ObjectPersonalId, entities[i].ObjectId.Handle.ConvertToString());
                entities[i].SaveExtensionDataString(tr, ExtensionDictionaryEntries.ObjectGroupTypeDescription, types[i]);
                if (i > 0)
                    entities[i].SaveExtensionDataObjectId(tr, at.Text.ObjectId, ExtensionDictionaryEntries.AttributeTextLinkId);
            }
            at.Text.SaveExtensionDataObjectId(tr, at.Boundary.ObjectId, ExtensionDictionaryEntries.AttributePolylineLinkId);
            at.Text.SaveExtensionDataObjectId(tr, at.Hatch.ObjectId, ExtensionDictionaryEntries.AttributeHatchLinkId);
            at.Text.SaveExtensionDataObjectId(tr, area.Boundary.ObjectId, Area.ExtensionId);
            // An empty table list is saved so the entry exists from the start.
            at.SaveTableNames(new string[0]);
            // No refresh yet; the text is positioned first and Refresh runs at the end.
            at.SetNewPrefix(hatchData.Name, false);
            // Sets pattern, colour and transparency and makes the frame the fill's loop; the frame
            // gets its corners only in the Refresh below.
            hatchData.ApplyPattern(at.Hatch, at.Boundary);
            var ext = area.Boundary.GeometricExtents;
            // Centre of the area's bounding box, e.g. extents (0,0) to (10,4) give (5,2,0).
            at.Text.Location = new Point3d((ext.MinPoint.X + ext.MaxPoint.X) / 2, (ext.MinPoint.Y + ext.MaxPoint.Y) / 2, 0);
            at.Refresh();
            return at;
        }

        /// <summary>
        /// Two attributes are equal when their texts have the same handle; GetHashCode uses the
        /// handle value, so equal attributes hash alike.
        /// </summary>
        public override bool Equals(object obj) => obj is Attribute other && other.Text.ObjectId.Handle == Text.ObjectId.Handle;

        public override int GetHashCode() => Text.ObjectId.Handle.Value.GetHashCode();

        public override string ToString() => "Attribute: " + Text.ObjectId.ToString();
    }
}
