/*
 * Explodes a polyface mesh into its component objects and keeps only those of the requested type,
 * with a shortcut for faces. Any exception while exploding is swallowed, so a failure gives an
 * empty or partial list instead of throwing.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace SharedUtilities.CAD
{
    public static class PolyFaceMeshHelper
    {
        public static IEnumerable<T> Extract<T>(this PolyFaceMesh f, Transaction tr) where T: class
        {
            List<T> list = new List<T>();
            try
            {
                var collection = new DBObjectCollection();
                f.Explode(collection);

                foreach (DBObject o in collection)
                {
                    if (o is T t)
                        list.Add(t);
                }
            }
            catch { }

            return list;
        }

        public static IEnumerable<Face> ExtractFaces(this PolyFaceMesh f, Transaction tr) => Extract<Face>(f, tr);
    }
}
