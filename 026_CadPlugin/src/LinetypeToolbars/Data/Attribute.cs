using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.LinetypeToolbars.Data
{
    /// <summary>
    /// The label of a measured line: a text with the prefix and the length, framed by a polyline.
    /// The text is the main entity; it keeps the links to the frame, the line and the names of the
    /// tables that list it.
    /// </summary>
    internal class Attribute
    {
        /// <summary>Key under which the line keeps the id of this label text.</summary>
        public static readonly string ExtensionId = ExtensionDictionaryEntries.AttributeTextLinkId;

        public TransactionData Transaction { get; private set; }
        public MText Text { get; private set; }
        public Polyline Boundary { get; private set; }
        public Area Area { get; set; }
        public string Prefix { get; private set; }
        public Entity MainEntity => Text;

        /// <summary>
        /// Names whose table no longer loads are left out of this list but stay stored.
        /// </summary>
        public IList<Table> Tables => TableNames()
            .Select(x => Transaction.ObjectManager.LoadExistingTable(x)).Where(x => x != null).ToList();

        private List<string> TableNames()
        {
            var data = Text.LoadExtensionData(Transaction.Transaction, ExtensionDictionaryEntries.TableId);
            // A text without the entry gives an empty list. Empty or non-string values are
            // skipped.
            return data.TryGetValue(ExtensionDictionaryEntries.TableId, out var values)
                ? values.Select(x => x.Value as string).Where(x => !string.IsNullOrEmpty(x)).ToList() : new List<string>();
        }

        private void SaveTableNames(IEnumerable<string> names)
            => Text.SaveExtensionData(Transaction.Transaction, ExtensionDictionaryEntries.TableId,
                names.Select(x => new TypedValue((int)DxfCode.Text, x)).ToArray());

        public void AddTable(Table table)
        {
            var names = TableNames();
            // A name is stored once; adding the same table again changes nothing.
            if (!names.Contains(table.Id))
                SaveTableNames(names.Concat(new[] { table.Id }));
        }

        public void RemoveTable(Table table) => SaveTableNames(TableNames().Where(x => x != table.Id));

        public void SetNewPrefix(string prefix, bool refresh)
        {
            // A null prefix is stored as an empty string.
            Prefix = prefix ?? "";
            Text.SaveExtensionDataString(Transaction.Transaction, ExtensionDictionaryEntries.AttributePrefix, Prefix);
            if (refresh)
                Refresh(null);
        }

        /// <summary>Writes the prefix and the current length into the label, moved to the point when one is given, and fits the frame around it.</summary>
        public void Refresh(Point3d? position)
        {
            // Load opens both entities for read, so they are upgraded before writing.
            if (!Text.IsWriteEnabled) Text.UpgradeOpen();
            if (!Boundary.IsWriteEnabled) Boundary.UpgradeOpen();
            if (position.HasValue)
                Text.Location = position.Value;
            Text.Contents = $"{Prefix}: {Area.Boundary.Length.ToStringInvariant(2)} m";
            // A copy of the shown text is kept beside the label.
            Text.SaveExtensionDataString(Transaction.Transaction, ExtensionDictionaryEntries.AttributeCurrentText, Text.Contents);
            var ext = Text.GeometricExtents;
            // The frame sits half a text height outside the text extents: a height of 0.4 gives a
            // 0.2 margin on every side.
            double margin = Text.TextHeight * 0.5;
            var min = new Point2d(ext.MinPoint.X - margin, ext.MinPoint.Y - margin);
            var max = new Point2d(ext.MaxPoint.X + margin, ext.MaxPoint.Y + margin);
            // Corners counter-clockwise from the lower left.
            var corners = new[] { min, new Point2d(max.X, min.Y), max, new Point2d(min.X, max.Y) };
            // A frame fresh from Create has no vertices. Padding it to four lets SetPointAt
            // address each corner.
            while (Boundary.NumberOfVertices < 4)
                Boundary.AddVertexAt(Boundary.NumberOfVertices, new Point2d(), 0, 0, 0);
            for (int i = 0; i < 4; i++)
                Boundary.SetPointAt(i, corners[i]);
            Boundary.Closed = true;
        }

        public void Delete()
        {
            // Boundary can be null when Load finds no frame. Entities already erased are skipped.
            foreach (var entity in GetAllEntities())
                if (entity != null && !entity.IsErased)
                {
                    if (!entity.IsWriteEnabled) entity.UpgradeOpen();
                    entity.Erase();
                }
        }

        public IEnumerable<Entity> GetAllEntities() => new Entity[] { Text, Boundary };

        public static bool IsAttributeObjectType(Entity ent) => ent is MText || ent is Polyline;

        public static bool IsAttributeEntity(TransactionData data, Entity ent) => ent != null && GetMainObject(data, ent, true) != null;

        /// <summary>The label text of a label entity (text or frame); null for any other entity.</summary>
        public static MText GetMainObject(TransactionData data, Entity ent, bool openErased)
        {
            // A label part is known by the type string in its extension data, not by its entity
            // class.
            var type = ent.LoadExtensionString(data.Transaction, ExtensionDictionaryEntries.ObjectGroupTypeDescription);
            if (type == ExtensionDictionaryEntries.DescriptionAttributeText)
                return ent as MText;
            if (type != ExtensionDictionaryEntries.DescritptionAttributePolyline)
                return null;
            // The frame reaches its text through the stored link.
            var id = ent.LoadFromExtensionDataObjectId(data.Transaction, data.Database, ExtensionDictionaryEntries.AttributeTextLinkId);
            return id.HasValue ? data.Transaction.GetObject(id.Value, OpenMode.ForRead, openErased) as MText : null;
        }

        /// <summary>The attribute of a label text with its line; null when the text is no label or its line is gone.</summary>
        public static Attribute Load(TransactionData data, ObjectId textId, bool openErased)
        {
            var tr = data.Transaction;
            var text = tr.GetObject(textId, OpenMode.ForRead, openErased) as MText;
            if (text == null || text.LoadExtensionString(tr, ExtensionDictionaryEntries.ObjectGroupTypeDescription) != ExtensionDictionaryEntries.DescriptionAttributeText)
                return null;
            var at = new Attribute { Transaction = data, Text = text };
            at.Prefix = text.LoadExtensionString(tr, ExtensionDictionaryEntries.AttributePrefix) ?? "";
            var polyId = text.LoadFromExtensionDataObjectId(tr, data.Database, ExtensionDictionaryEntries.AttributePolylineLinkId);
            at.Boundary = polyId.HasValue ? tr.GetObject(polyId.Value, OpenMode.ForRead, true) as Polyline : null;
            var lineId = text.LoadFromExtensionDataObjectId(tr, data.Database, Area.ExtensionId);
            var line = lineId.HasValue ? tr.GetObject(lineId.Value, OpenMode.ForRead, true) as Polyline : null;
            at.Area = line == null ? null : Area.Load(data, line, true);
            // The line must name this text as its label. A text whose line points to another label
            // gives null.
            if (at.Area == null || at.Area.GetAttributeId() != textId)
                return null;
            at.Area.AddExistingAttribute(at);
            return at;
        }

        /// <summary>Makes the label of a new measured line: its text and frame, linked to each other and to the line.</summary>
        public static Attribute Create(TransactionData data, Area area, SingleLinetypeData lineData)
        {
            var tr = data.Transaction;
            var at = new Attribute { Transaction = data, Area = area };
            // The handles and ids stored below come from these entities, so both are created
            // first.
            at.Text = tr.CreateEntity<MText>(data.ModelSpace);
            at.Text.TextHeight = lineData.TextSize;
            at.Boundary = tr.CreateEntity<Polyline>(data.ModelSpace);
            at.Text.SaveExtensionDataString(tr, ExtensionDictionaryEntries.ObjectPersonalId, at.Text.ObjectId.Handle.ConvertToString());
            at.Text.SaveExtensionDataString(tr, ExtensionDictionaryEntries.ObjectGroupTypeDescription, ExtensionDictionaryEntries.DescriptionAttributeText);
            at.Boundary.SaveExtensionDataString(tr, ExtensionDictionaryEntries.ObjectPersonalId, at.Boundary.ObjectId.Handle.ConvertToString());
            at.Boundary.SaveExtensionDataString(tr, ExtensionDictionaryEntries.ObjectGroupTypeDescription, ExtensionDictionaryEntries.DescritptionAttributePolyline);
            // The text and frame link both ways, and the text links to its line. The line's link
            // back is read through Area in Load.
            at.Boundary.SaveExtensionDataObjectId(tr, at.Text.ObjectId, ExtensionDictionaryEntries.AttributeTextLinkId);
            at.Text.SaveExtensionDataObjectId(tr, at.Boundary.ObjectId, ExtensionDictionaryEntries.AttributePolylineLinkId);
            at.Text.SaveExtensionDataObjectId(tr, area.Boundary.ObjectId, Area.ExtensionId);
            // An empty table list is stored from the start.
            at.SaveTableNames(new string[0]);
            // No refresh yet: the location is set next, and Refresh follows.
            at.SetNewPrefix(lineData.Name, false);
            // The label starts at parameter 0, the line's start point.
            at.Text.Location = area.Boundary.GetPointAtParameter(0);
            at.Refresh(null);
            return at;
        }

        /// <summary>
        /// Equality uses the handle, so two instances loaded for the same text are equal. The hash
        /// uses the same handle.
        /// </summary>
        public override bool Equals(object obj) => obj is Attribute other && other.Text.ObjectId.Handle == Text.ObjectId.Handle;

        public override int GetHashCode() => Text.ObjectId.Handle.Value.GetHashCode();

        public override string ToString() => "Attribute: " + Text.ObjectId.ToString();
    }
}
