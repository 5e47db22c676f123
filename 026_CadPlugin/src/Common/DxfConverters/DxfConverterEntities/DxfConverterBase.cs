/*
 * Shared helpers for converters, which tag each saved array with the entity's short class name
 * under DxfCode.Start and read that tag back to choose or check a type.
 */
using System;
using System.Linq;
using Teigha.DatabaseServices;

namespace CadPlugin.Common.DxfConverters.DxfConverterEntities
{
    internal abstract class DxfConverterBase
    {
        protected static TypedValue SaveTypeName(Entity e)
        {
            return new TypedValue((int)DxfCode.Start, e.GetType().Name);
        }

        public static string GetTypeName(TypedValue[] tv)
        {
            string res = null;
            // Without a Start entry FirstOrDefault returns a default TypedValue, so the result is
            // null.
            TypedValue el = tv.FirstOrDefault(x => x.TypeCode == (int)DxfCode.Start);
            res = el.Value as string;
            return res;
        }

        public static bool IsOfType<T>(TypedValue[] v)
        {
            string type = typeof(T).Name;
            string typeString = GetTypeName(v);
            bool isOfType = typeString == type;
            return isOfType;
        }
    }
}
