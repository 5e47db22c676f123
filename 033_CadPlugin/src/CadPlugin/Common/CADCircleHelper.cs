using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Common
{
	/// <summary>
	/// Helpers that create circles in model space, either inside a caller's transaction or in one
	/// they open and commit themselves.
	/// </summary>
	public static class CADCircleHelper
	{
		/// <summary>
		/// Alternative to <see cref="CreateCircle(Transaction, BlockTableRecord, Point3d, double)"/>
		/// Creates entire transaction for creating circle. You should used this only for 1 usages!
		/// <para>Created circle can be found on <see cref="BlockTableRecord.ModelSpace"/></para>
		/// Implementation of <a href="http://knowledge.autodesk.com/communities/localization/blog/fra/post/2014/10/21/creating-a-circle-using-net-api-fran-ccedil-ais">Autodesk Knowledge base</a>.
		/// </summary>
		/// <param name="db"></param>
		/// <param name="center">Center of newly created circle</param>
		/// <param name="radius">Radius of newly created circle</param>
		/// <returns><see cref="ObjectId"/> of the newly created circle</returns>
		public static ObjectId CreateCircle(Database db, Point3d center, double radius)
		{
			// Opens and commits its own transaction, so the returned id stays valid after this
			// call but the circle object itself must not be used.
			using (var tr = db.TransactionManager.StartTransaction())
			{
				BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
				BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
				var circle = CreateCircle(tr, btr, center, radius);
				// The id is read before commit because the circle object belongs to the
				// transaction and is closed once it ends.
				var oid = circle.ObjectId;
				tr.Commit();
				return oid;
			}
		}

		/// <summary>
		/// Creates circle in <see cref="BlockTableRecord.ModelSpace"/>
		/// </summary>
		/// <param name="tr"></param>
		/// <param name="modelspace"></param>
		/// <param name="center">Center of newly created circle</param>
		/// <param name="radius">Radius of newly created circle</param>
		public static Circle CreateCircle(Transaction tr, BlockTableRecord modelspace, Point3d center, double radius)
		{
			Circle circle = new Circle();
			// The circle is appended and registered with the transaction before its geometry is
			// set, so it is already database-resident when Center and Radius are assigned.
			modelspace.AppendEntityCurrentLayer(circle);
			tr.AddNewlyCreatedDBObject(circle, true);

			circle.Center = center;
			System.Diagnostics.Debug.WriteLineIf(radius == 0, "Attempted to set circle radius to 0! This causes eDegenerateGeometry exception. Corrected to small radius.");
			// Zero or negative radius is replaced by 0.0001, so a radius of -5 gives a tiny circle
			// rather than an exception.
			circle.Radius = radius > 0 ? radius : 0.0001;

			return circle;
		}

		/// <summary>
		/// Shortcut that draws into the transaction and model space held by the wrapper.
		/// </summary>
		public static Circle CreateCircle(TransactionWrapper tw, Point3d center, double radius)
			=> CreateCircle(tw.Tr, tw.ModelSpace, center, radius);
	}
}
