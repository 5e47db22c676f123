/*
 * Geometry and view helpers over the CAD database: offsetting of 2D and 3D point lists as
 * polylines, combined extents of entities, and view rectangles for the editor's current view or
 * for everything in model space. The 3D offset drops Z, calls the 2D offset, then restores each Z
 * by vertex index. The two extents methods share the same min/max accumulation, each in its own
 * transaction that only reads and then commits. Both view methods return a ViewRectangle; the
 * second derives it from model space bounds.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using MyUtilities.Geometry;
using MyLog;
using System.Runtime.Versioning;
using System.Linq;
using System.Collections.Generic;
using Point3d = Teigha.Geometry.Point3d;
using Point2d = Teigha.Geometry.Point2d;

namespace CadPlugin.Common
{
	public static class CADCommonHelper
	{


		/// <summary>
		/// Offsets polyline created from <paramref name="points"/> by <paramref name="offset"/>.
		/// </summary>
		/// <param name="points"></param>
		/// <param name="offset"></param>
        public static IList<Point2d> CreateOffsetPoints(this IEnumerable<Point2d> points, double offset)
        {

            // The polyline is never added to the database; it only serves as input for
            // GetOffsetCurves and is disposed before returning.
            Polyline pl = new Polyline();
            pl.AddPoints(points.ToArray());

            var offsetObjects = pl.GetOffsetCurves(offset);

            int noEntities = 0;
            Entity resultEntity = null;
            // Only the last entity returned by the offset is kept; a count above one is logged as
            // a warning but does not stop the loop.
            foreach (Entity ent in offsetObjects)
            {
                noEntities++;
                if (noEntities > 1)
                    MyTraceSource.Warning($"More than 1 entity exists in offseting {noEntities}! ");

                resultEntity = ent; //set resulting entity
            }

            var offsetPolyline = resultEntity as Polyline;
            System.Diagnostics.Debug.WriteLine(offsetPolyline != null, "Offset entity is not a Polyline!");

            List<Point2d> resultpoints = new List<Point2d>();

            // If the offset produced nothing, or produced an entity that is not a Polyline, the
            // caller gets an empty list rather than null.
            if (offsetPolyline != null)
            {
                var offsetpoints = offsetPolyline.GetPoints();

                foreach (var item in offsetpoints)
                {
                    resultpoints.Add(item);
                }
            }



            pl.Dispose();

            return resultpoints;
        }

        public static IList<Point3d> CreateOffsetPoints(this List<Point3d> points, double offset)
        {
            // Offsetting is done in XY only; each output vertex takes its Z from the input vertex
            // at the same index, e.g. an input (0,0,5) at index 0 gives offset vertex 0 the Z
            // value 5.
            var points2d = points.Select(t => new Point2d(t.X, t.Y)).ToList();
            var offsetPoints2d = CreateOffsetPoints(points2d, offset);

            var retVal = new List<Point3d>();
            // Pairs vertices by index up to the shorter of the two lists; any extra vertices are
            // dropped.
            for (int i = 0; i < System.Math.Min(points2d.Count, offsetPoints2d.Count); i++)
            {
                Point3d oldP = points[i];
                Point2d offsetP = offsetPoints2d[i];

                var newP = new Point3d(offsetP.X, offsetP.Y, oldP.Z);
                retVal.Add(newP);
            }

            return retVal;
        }


		/// <summary>
		/// Gets the overall extents for the given objects' ids.
		/// </summary>
		/// <param name="db"></param>
		/// <param name="oids"></param>
		/// <returns></returns>
		public static Extents2d GetObjectsExtents(Database db, IEnumerable<ObjectId> oids)
        {

            // Bounds start at zero and are seeded only by the first entity found, so when no id
            // opens as an Entity the result is the degenerate extents (0,0)-(0,0).
            double minX = 0, minY = 0;
            double maxX = 0, maxY = 0;

            bool setted = false;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {

                foreach (var oid in oids)
                {
                    var obj = tr.GetObject(oid, OpenMode.ForRead) as Entity;
                    if (obj != null)
                    {
                        var extents = obj.GeometricExtents;

                        // Seeding turns the first entity's comparisons below into no-ops; later
                        // entities only widen the box, e.g. (0,0)-(2,1) then (-1,3)-(1,4) gives
                        // (-1,0)-(2,4).
                        if (!setted)
                        {
                            setted = true;
                            minX = extents.MinPoint.X;
                            minY = extents.MinPoint.Y;

                            maxX = extents.MaxPoint.X;
                            maxY = extents.MaxPoint.Y;
                        }

                        if (minX > extents.MinPoint.X)
                            minX = extents.MinPoint.X;

                        if (maxX < extents.MaxPoint.X)
                            maxX = extents.MaxPoint.X;

                        if (minY > extents.MinPoint.Y)
                            minY = extents.MinPoint.Y;

                        if (maxY < extents.MaxPoint.Y)
                            maxY = extents.MaxPoint.Y;
                    }
                }

                tr.Commit();
            }

            return new Extents2d(
               minX, minY,
               maxX, maxY);
        }

		/// <summary>
		/// Gets current view width, height and center point.
		/// </summary>
		/// <param name="ed"></param>
		/// <returns></returns>
		public static ViewRectangle GetCurrentView(Editor ed)
        {

            double width = 1;
            double height = 1;
            MyUtilities.Geometry.Point3d centerPoint;


            // The view record is disposed by the using block once width, height and center are
            // copied out, so the initial values of 1 are replaced here.
            using (ViewTableRecord vtr = ed.GetCurrentView())
            {
                width = vtr.Width;
                height = vtr.Height;
                centerPoint = vtr.CenterPoint.FromCADPoint().GetAsPoint3d();
            }

            var viewInfo = new ViewRectangle(width, height, centerPoint);

            return viewInfo;
        }

		/// <summary>
		/// Gets width, height and center point of the view where all objects could be shown.
		/// </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		public static ViewRectangle GetExtents(Document doc)
        {
            double minX = 0, minY = 0;
            double maxX = 0, maxY = 0;

            bool setted = false;

            using (var tr = doc.StartTransaction())
            {

                // Every id the wrapper's MS yields is visited, and a null result from
                // GetObjectRead is skipped without touching the bounds.
                foreach (var oid in tr.MS)
                {
                    var obj = tr.GetObjectRead<Entity>(oid, false);
                    if (obj == null)
                        continue;

                    var extents = obj.GeometricExtents;

                    if (!setted)
                    {
                        setted = true;
                        minX = extents.MinPoint.X;
                        maxX = extents.MaxPoint.X;

                        minY = extents.MinPoint.Y;
                        maxY = extents.MaxPoint.Y;
                    }

                    if (minX > extents.MinPoint.X)
                        minX = extents.MinPoint.X;

                    if (maxX < extents.MaxPoint.X)
                        maxX = extents.MaxPoint.X;

                    if (minY > extents.MinPoint.Y)
                        minY = extents.MinPoint.Y;

                    if (maxY < extents.MaxPoint.Y)
                        maxY = extents.MaxPoint.Y;
                }

                tr.Commit();
            }

            // Size and center come from the accumulated bounds, e.g. (-1,0)-(2,4) gives width 3,
            // height 4 and center (0.5, 2, 0); with no entities in model space all three are zero.
            double width = maxX - minX;
            double height = maxY - minY;

            var centerPoint = new Teigha.Geometry.Point3d(
                minX + width / 2,
                minY + height / 2,
                0);

            var viewInfo = new ViewRectangle(width, height, centerPoint.FromCADPoint());

            return viewInfo;
        }
	}
}
