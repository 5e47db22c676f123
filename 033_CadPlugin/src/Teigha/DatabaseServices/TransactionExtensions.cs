using CadPlugin.Common;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public static class TransactionExtensions
    {
        /// <summary>
        /// Opens the object for read; an object of another type gives null.
        /// </summary>
        public static T GetObjectRead<T>(this Transaction tr, ObjectId id, bool openErased = false) where T : DBObject
            => tr.GetObject(id, OpenMode.ForRead, openErased) as T;

        /// <summary>
        /// Opens the object for write; an object of another type gives null. With openErased the
        /// object is opened even when it is erased.
        /// </summary>
        public static T GetObjectWrite<T>(this Transaction tr, ObjectId id, bool openErased = false) where T : DBObject
            => tr.GetObject(id, OpenMode.ForWrite, openErased) as T;

        /// <summary>
        /// Creates a new entity with the database defaults, appends it to the block (model space for
        /// the callers) and registers it with the transaction; layer null keeps the current layer.
        /// </summary>
        public static T CreateEntity<T>(this Transaction tr, BlockTableRecord btr, string layer = null) where T : Entity
        {
            var entity = Activator.CreateInstance<T>();
            entity.SetDatabaseDefaults(btr.Database);
            if (!btr.IsWriteEnabled)
                btr.UpgradeOpen();
            btr.AppendEntity(entity);
            tr.AddNewlyCreatedDBObject(entity, true);
            if (layer != null)
                entity.Layer = layer;
            return entity;
        }
    }

    public static class DBDictionaryExtensions
    {
        /// <summary>Follows the names down the nested dictionaries; null when one is missing.</summary>
        public static DBDictionary OpenSubDictionary(this DBDictionary dictionary, Transaction tr, params string[] subNames)
        {
            foreach (var name in subNames)
            {
                if (dictionary == null || !dictionary.Contains(name))
                    return null;
                dictionary = tr.GetObjectRead<DBDictionary>(dictionary.GetAt(name));
            }
            return dictionary;
        }

        /// <summary>Follows the names down the nested dictionaries, creating those that are missing.</summary>
        public static DBDictionary OpenOrCreateSubDictionary(this DBDictionary dictionary, Transaction tr, params string[] subNames)
        {
            foreach (var name in subNames)
            {
                if (dictionary.Contains(name))
                {
                    dictionary = tr.GetObjectWrite<DBDictionary>(dictionary.GetAt(name));
                    continue;
                }
                if (!dictionary.IsWriteEnabled)
                    dictionary.UpgradeOpen();
                var sub = new DBDictionary();
                dictionary.SetAt(name, sub);
                tr.AddNewlyCreatedDBObject(sub, true);
                dictionary = sub;
            }
            return dictionary;
        }
    }

    public static class CADPolylineExtensions
    {
        public static void AddPoints(this Polyline pline, params PolylineVertex<Point2d>[] vertices)
            => pline.AddPoints((IEnumerable<PolylineVertex<Point2d>>)vertices);

        /// <summary>Appends the vertices after the existing ones.</summary>
        public static void AddPoints(this Polyline pline, IEnumerable<PolylineVertex<Point2d>> vertices)
        {
            foreach (var v in vertices)
                pline.AddVertexAt(pline.NumberOfVertices, v.Point, v.Bulge, v.StartWidth, v.EndWidth);
        }

        public static void AddPoints(this Polyline pline, params Point2d[] points)
            => pline.AddPoints(points.Select(x => new PolylineVertex<Point2d>(x)));

        public static void AddPoints(this Polyline pline, IEnumerable<Point2d> points)
            => pline.AddPoints(points.Select(x => new PolylineVertex<Point2d>(x)));

        /// <summary>
        /// The vertices with bulges and widths; with includeClosingPoint a closed polyline repeats
        /// its first point at the end.
        /// </summary>
        public static IEnumerable<PolylineVertex<Point2d>> GetVertices(this Polyline pline, bool includeClosingPoint = false)
        {
            var result = new List<PolylineVertex<Point2d>>();
            for (int i = 0; i < pline.NumberOfVertices; i++)
                result.Add(new PolylineVertex<Point2d>(pline.GetPoint2dAt(i), pline.GetBulgeAt(i), pline.GetStartWidthAt(i), pline.GetEndWidthAt(i)));
            if (includeClosingPoint && pline.Closed && result.Count > 0)
                result.Add(new PolylineVertex<Point2d>(result[0].Point));
            return result;
        }

        public static IEnumerable<Point2d> GetPoints(this Polyline pline)
            => Enumerable.Range(0, pline.NumberOfVertices).Select(pline.GetPoint2dAt).ToList();

        /// <summary>Replaces all vertices by straight segments through the points.</summary>
        public static void ReplacePoints(this Polyline pline, params Point2d[] points)
        {
            pline.Reset(false, 0);
            pline.AddPoints(points);
        }

        public static void ReplacePoints(this Polyline pline, IEnumerable<Point2d> points) => pline.ReplacePoints(points.ToArray());

        public static void ReplacePoints(this Polyline pline, IEnumerable<PolylineVertex<Point2d>> vertices) => pline.ReplacePoints(vertices.ToArray());

        public static void ReplacePoints(this Polyline pline, params PolylineVertex<Point2d>[] vertices)
        {
            pline.Reset(false, 0);
            pline.AddPoints(vertices);
        }

        /// <summary>The vertices of a 2d polyline, opened through the transaction.</summary>
        public static IEnumerable<PolylineVertex<Point2d>> GetVertices(this Polyline2d pline, Transaction tr, bool includeClosingPoint = false)
        {
            var result = new List<PolylineVertex<Point2d>>();
            foreach (ObjectId id in pline)
            {
                var v = tr.GetObjectRead<Vertex2d>(id);
                result.Add(new PolylineVertex<Point2d>(new Point2d(v.Position.X, v.Position.Y), v.Bulge, v.StartWidth, v.EndWidth));
            }
            if (includeClosingPoint && pline.Closed && result.Count > 0)
                result.Add(new PolylineVertex<Point2d>(result[0].Point));
            return result;
        }

        public static void AddVertices(this Polyline2d pline, IEnumerable<PolylineVertex<Point2d>> vertices)
        {
            foreach (var v in vertices)
                pline.AppendVertex(new Vertex2d(new Point3d(v.Point.X, v.Point.Y, pline.Elevation), v.Bulge, v.StartWidth, v.EndWidth, 0));
        }

        public static IEnumerable<Point2d> GetPoints(this Polyline2d pline, Transaction tr)
            => pline.GetVertices(tr).Select(x => x.Point).ToList();

        public static IEnumerable<Point3d> GetPoints(this Polyline3d pline, Transaction tr)
        {
            var result = new List<Point3d>();
            foreach (ObjectId id in pline)
                result.Add(tr.GetObjectRead<PolylineVertex3d>(id).Position);
            return result;
        }

        /// <summary>Erases the existing vertices and appends the points.</summary>
        public static void ReplacePoints(this Polyline3d pline, Transaction tr, params Point3d[] points)
        {
            foreach (ObjectId id in pline)
                tr.GetObjectWrite<PolylineVertex3d>(id).Erase();
            pline.AddPoints(points);
        }

        /// <summary>True when the point lies on the curve (within the global point tolerance).</summary>
        public static bool IsPointOnPolyline(this Curve curve, Point3d point) => curve.GetClosestPointTo(point, false).IsEqualTo(point);

        public static void AddPoints(this Polyline3d pline, params Point3d[] points) => pline.AddPoints((IEnumerable<Point3d>)points);

        public static void AddPoints(this Polyline3d pline, IEnumerable<Point3d> points)
        {
            foreach (var p in points)
                pline.AppendPoint(p);
        }

        public static void AppendPoint(this Polyline3d pline, Point3d point)
        {
            var vertex = new PolylineVertex3d(point);
            pline.AppendVertex(vertex);
            pline.Database?.TransactionManager.TopTransaction?.AddNewlyCreatedDBObject(vertex, true);
        }

        /// <summary>Appends the entity to the block on the current layer of the database.</summary>
        public static ObjectId AppendEntityCurrentLayer(this BlockTableRecord btr, Entity entity)
        {
            entity.SetDatabaseDefaults(btr.Database);
            if (!btr.IsWriteEnabled)
                btr.UpgradeOpen();
            var id = btr.AppendEntity(entity);
            btr.Database.TransactionManager.TopTransaction?.AddNewlyCreatedDBObject(entity, true);
            return id;
        }
    }
}
