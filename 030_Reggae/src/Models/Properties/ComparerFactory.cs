/*
 * Keeps one shared comparer per supported type, built once in the static constructor. It hands the
 * comparer out by type, so every property of a type compares values the same way.
 */
using Reggae.Models.Properties.Comparers;
using System.Collections.Generic;

namespace Reggae.Models.Properties
{
    public static class ComparerFactory
    {
        private static Dictionary<SupportedType, IPropertyValuesComparer> cache;

        static ComparerFactory()
        {
            cache = new Dictionary<SupportedType, IPropertyValuesComparer>();

            cache.Add(SupportedType.Bool, new PropertyComparerBool());
            cache.Add(SupportedType.Char, new PropertyComparerDefault());
            cache.Add(SupportedType.Double, new PropertyComparerDouble());
            cache.Add(SupportedType.Int, new PropertyComparerInt());
            cache.Add(SupportedType.Layer, new PropertyComparerLayer());
            cache.Add(SupportedType.Linetype, new PropertyComparerLinetype());
            cache.Add(SupportedType.Textstyle, new PropertyComparerTextStyle());
            cache.Add(SupportedType.UNKNOWN, new PropertyComparerDefault());
        }

        public static IPropertyValuesComparer GetComparer(SupportedType t)
        {
            // Types without an entry fall back to the plain string comparer stored under UNKNOWN;
            // Char uses that same comparer.
            if (!cache.ContainsKey(t))
            {
                t = SupportedType.UNKNOWN;
            }

            return cache[t];
        }
    }
}
