using MyExceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;

namespace CadPlugin.Common.DxfConverters.DxfConverterEntities
{
    internal class DxfConverterDBPoint : DxfConverterBase, IDxfConverterEntity
    {
        /// <summary>
        /// Stores type name, position, handle, thickness, and colour only when set explicitly;
        /// layer-based colour is left out.
        /// </summary>
        public TypedValue[] SaveEntity(TransactionWrapper tw, Entity e)
        {
            DBPoint dbp = e as DBPoint;
            if (dbp == null) throw new MyExceptions.NotSupportedException($"{e?.GetType().Name} is not a DBPoint!", null);

            List<TypedValue> res = new List<TypedValue>()
            {
              SaveTypeName(dbp),
              new TypedValue((int)DxfCode.XCoordinate, dbp.Position), //DPoint; X (A)
              new TypedValue((int)DxfCode.Handle, dbp.ObjectId.Handle), //Handle
              new TypedValue((int)DxfCode.Thickness, dbp.Thickness) //Double; Thickness (1D)
            };

            if (dbp.Color.ColorMethod == Teigha.Colors.ColorMethod.ByColor || dbp.Color.ColorMethod == Teigha.Colors.ColorMethod.ByAci) res.Add(new TypedValue((int)DxfCode.Color, dbp.Color)); //Integer; AutoCAD color (1); by ACI; 62-406 or 420-427 or 430-437; See ACI table for color name equivalents = only if not byLayer

            return res.ToArray();
        }

        public void LoadToEntity(TransactionWrapper tw, TypedValue[] v, Entity e)
        {
            DBPoint dbp = e as DBPoint;
            if (dbp == null) throw new MyExceptions.NotSupportedException($"{e?.GetType().Name} is not a DBPoint!", null);

            // ToDictionary throws if a type code occurs twice in the array.
            Dictionary<DxfCode, object> d = v.ToDictionary(x=>(DxfCode)x.TypeCode, y=>y.Value);
            
            // Position and thickness must be present, otherwise the lookup throws
            // KeyNotFoundException.
            dbp.Position = (Teigha.Geometry.Point3d)d[DxfCode.XCoordinate]; // DPoint; X (A)
            dbp.Thickness = (double)d[DxfCode.Thickness]; // Double; Thickness (1D)

            // Colour is optional; without it the entity keeps its current colour.
            if (d.ContainsKey(DxfCode.Color)) dbp.Color = (Teigha.Colors.Color)d[DxfCode.Color]; //Integer; AutoCAD color (1); by ACI; 62-406 or 420-427 or 430-437; See ACI table for color name equivalents = only if not byLayer
        }

        public Entity LoadEntity(TransactionWrapper tw, TypedValue[] v)
        {
            if (!IsOfType<DBPoint>(v)) throw new MyExceptions.NotSupportedException($"{GetTypeName(v)} is not a DBPoint!", null);

            // The point is created through the wrapper before its properties are loaded.
            DBPoint res = tw.CreateEntity<DBPoint>();

            LoadToEntity(tw, v, res);
            return res;
        }
    }
}
