/*
 * Abstract base for one shaft's drawing in a layout, holding the shaft id and shared helper while
 * subclasses create, recolour, erase and list the shaft's entities.
 */
using BrameFen.CADModels.Layouts.Layout2ds;
using BrameFen.SewageElements;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.Layouts.Entities
{
    abstract class ShaftEntity
    {
        public int ShaftId { get; }

        public LayoutHelper Helper { get; }

        public ShaftEntity(int shaftId, LayoutHelper helper)
        {
            ShaftId = shaftId;
            Helper = helper;
        }

        public abstract void Refresh(Shaft s);
        public abstract void RefreshColors(Shaft s);
        public abstract void DeleteFromDrawing();
        public abstract ElementEntities GetEntities(int id);
    }
}
