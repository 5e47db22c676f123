using System.Collections.Generic;
using Teigha.DatabaseServices;
using CadPlugin.HatchToolbars.Data;
using Attribute = CadPlugin.HatchToolbars.Data.Attribute;

namespace CadPlugin.HatchToolbars
{
    /// <summary>
    /// Loads and creates the areas, attributes and tables of one transaction; each is loaded once,
    /// so an attribute and the tables that list it share their objects.
    /// </summary>
    class ObjectManager
    {
        private readonly TransactionData data;
        private readonly Dictionary<ObjectId, Attribute> attributes = new Dictionary<ObjectId, Attribute>();
        private readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();

        public ObjectManager(TransactionData data) { this.data = data; }

        /// <summary>The area of an area or attribute entity; null when the entity belongs to none.</summary>
        public Area Load(Entity entity, bool openErased)
        {
            if (entity == null)
                return null;
            if (Attribute.IsAttributeEntity(data, entity))
                return GetAttribute(Attribute.GetMainObject(data, entity, openErased).ObjectId, openErased)?.Area;
            Area area = Area.Load(data, entity, openErased);
            if (area == null)
                return null;
            ObjectId attributeId = area.GetAttributeId();
            var attribute = attributeId.IsNull ? null : GetAttribute(attributeId, openErased);
            return attribute?.Area ?? area;
        }

        /// <summary>The attribute whose label text has the id; null when it is none.</summary>
        public Attribute GetAttribute(ObjectId textId, bool openErased = false)
        {
            if (textId.IsNull)
                return null;
            if (!attributes.TryGetValue(textId, out var attribute))
            {
                attribute = Attribute.Load(data, textId, openErased);
                if (attribute != null)
                    attributes[textId] = attribute;
            }
            return attribute;
        }

        public Table LoadExistingTable(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            if (!tables.TryGetValue(id, out var table))
            {
                table = Table.Load(data, id);
                if (table == null)
                    return null;
                tables[id] = table;
                table.InitializeAttributes();
            }
            return table;
        }

        public Table CreateNewTable(IEnumerable<Attribute> attributes, Data.TableDatas.TableSettings settings)
        {
            var table = Table.Create(data, attributes, settings);
            tables[table.Id] = table;
            return table;
        }

        /// <summary>Makes the polyline an area with its hatch and its attribute label.</summary>
        public Area CreateNew(Polyline boundary, SingleHatchData hatchData)
        {
            ToolbarNodManager.PrepareToolbarNODStructure(data);
            Area area = Area.Create(data, boundary, hatchData);
            Attribute attribute = Attribute.Create(data, area, hatchData);
            area.AddNewAttribute(attribute);
            attributes[attribute.MainEntity.ObjectId] = attribute;
            ToolbarNodManager.AddAttribute(data, attribute.MainEntity.ObjectId);
            return area;
        }

        /// <summary>Removes the area or attribute the entity belongs to from its tables and the drawing; the boundary stays.</summary>
        public void DeleteAttribute(Entity entity)
        {
            Area area = Load(entity, true);
            if (area == null)
                return;
            if (area.Attribute != null)
            {
                foreach (var table in area.Attribute.Tables)
                    table.RemoveAttribute(area.Attribute);
                ToolbarNodManager.RemoveAttribute(data, area.Attribute.MainEntity.ObjectId);
            }
            area.DeleteAttribute();
        }
    }
}
