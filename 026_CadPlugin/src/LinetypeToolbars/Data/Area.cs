using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace CadPlugin.LinetypeToolbars.Data
{
    /// <summary>
    /// A measured line: the polyline drawn with the chosen linetype. It keeps the link to its label
    /// (the attribute); identity, equality and hashing rest on the polyline.
    /// </summary>
    internal class Area
    {
        /// <summary>Key under which the label text keeps the id of this polyline.</summary>
        public static readonly string ExtensionId = ExtensionDictionaryEntries.AreaPolylineLinkId;

        public TransactionData Transaction { get; private set; }
        public Attribute Attribute { get; set; }
        public Polyline Boundary { get; private set; }
        public Entity MainEntity => Boundary;

        /// <returns>ObjectId of the label text, ObjectId.Null if there is none</returns>
        public ObjectId GetAttributeId()
            => Boundary.LoadFromExtensionDataObjectId(Transaction.Transaction, Transaction.Database, Attribute.ExtensionId) ?? ObjectId.Null;

        public void AddNewAttribute(Attribute at)
        {
            Attribute = at;
            Boundary.SaveExtensionDataObjectId(Transaction.Transaction, at.MainEntity.ObjectId, Attribute.ExtensionId);
        }

        public void AddExistingAttribute(Attribute at) => Attribute = at;

        /// <summary>Removes the label and the line's tags; the polyline stays in the drawing.</summary>
        public void DeleteAttribute()
        {
            Attribute?.Delete();
            Boundary.RemoveFromExtensionData(Transaction.Transaction, Attribute.ExtensionId, ExtensionDictionaryEntries.ObjectGroupTypeDescription);
        }

        public IEnumerable<Entity> GetAllEntities() => new Entity[] { Boundary };

        public static bool IsAreaObjectType(Entity ent) => ent is Polyline;

        public static bool IsAreaEntity(TransactionData data, Entity ent)
            => ent is Polyline && ent.LoadExtensionString(data.Transaction, ExtensionDictionaryEntries.ObjectGroupTypeDescription) == ExtensionDictionaryEntries.DescriptionAreaPolyline;

        public static Area Create(TransactionData data, Polyline boundary, SingleLinetypeData lineData)
        {
            boundary.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectGroupTypeDescription, ExtensionDictionaryEntries.DescriptionAreaPolyline);
            boundary.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, boundary.ObjectId.Handle.ConvertToString());
            lineData.ApplyPattern(boundary);
            return new Area { Transaction = data, Boundary = boundary };
        }

        /// <summary>
        /// The measured line of the polyline; null for any other entity. A polyline whose tags were
        /// copied from another one (its personal id is not its own handle) loses them and is none.
        /// </summary>
        public static Area Load(TransactionData data, Entity ent, bool openErased = false)
        {
            if (!IsAreaEntity(data, ent))
                return null;
            if (ent.LoadExtensionString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId) != ent.ObjectId.Handle.ConvertToString())
            {
                ent.RemoveFromExtensionData(data.Transaction, ExtensionDictionaryEntries.ObjectGroupTypeDescription, Attribute.ExtensionId, ExtensionDictionaryEntries.ObjectPersonalId);
                return null;
            }
            return new Area { Transaction = data, Boundary = (Polyline)ent };
        }

        public override bool Equals(object obj) => obj is Area other && other.MainEntity.ObjectId.Handle == MainEntity.ObjectId.Handle;

        public override int GetHashCode() => MainEntity.ObjectId.Handle.Value.GetHashCode();

        public override string ToString() => "Area: " + MainEntity.ObjectId.ToString();
    }
}
