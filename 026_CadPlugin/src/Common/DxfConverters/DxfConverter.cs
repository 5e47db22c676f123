/*
 * Static registry of per-type converters between drawing entities and DXF-coded TypedValue arrays,
 * keyed by the short class name. Saving looks the converter up by the entity's runtime type;
 * loading uses either the requested generic type or the type name stored in the array's Start
 * entry. Types without a converter give null, or leave the entity untouched in FromDxfToEntity.
 */
using CadPlugin.Common.DxfConverters.DxfConverterEntities;
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace CadPlugin.Common.DxfConverters
{
    internal static class DxfConverter
    {
        private static Dictionary<string, IDxfConverterEntity> converters;

        /// <summary>
        /// Only DBPoint is registered, so every other entity type falls through to the null result.
        /// </summary>
        static DxfConverter()
        {
            converters = new Dictionary<string, IDxfConverterEntity>();
            converters.Add(nameof(DBPoint), new DxfConverterDBPoint());
        }

        public static TypedValue[] ToDxf(TransactionWrapper tw, Entity e)
        {
            string type = e.GetType().Name;
            TypedValue[] res = null;
            if (converters.ContainsKey(type)) res = converters[type].SaveEntity(tw, e);
            return res;
        }

        public static T FromDxf<T>(TransactionWrapper tw, TypedValue[] v) where T: Entity
        {
            string type = typeof(T).Name;
            T res = default(T);
            if (converters.ContainsKey(type)) res = (T)converters[type].LoadEntity(tw, v);
            return res;
        }

        public static Entity FromDxf(TransactionWrapper tw, TypedValue[] t)
        {
            string type = DxfConverterBase.GetTypeName(t);
            Entity res = null;
            if (converters.ContainsKey(type)) res = converters[type].LoadEntity(tw, t);
            return res;
        }

        public static void FromDxfToEntity(TransactionWrapper tw, TypedValue[] v, Entity e)
        {
            string type = DxfConverterBase.GetTypeName(v);
            if (converters.ContainsKey(type)) converters[type].LoadToEntity(tw, v, e);
        }
    }
}
