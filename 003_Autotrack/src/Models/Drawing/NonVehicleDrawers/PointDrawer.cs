/*
 * Marks sampled vehicle positions with separate points on the trace layer. Enqueue buffers the
 * position as a 3D point. Draw turns each buffered point into a colored point entity and remembers
 * its id. Delete erases all of them at once.
 */
using Bricscad.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Autotrack.Models.Drawing.VehicleDrawers;

namespace Autotrack.Models.Drawing.NonVehicleDrawers
{
	public class PointDrawer : NonVehicleDrawer
	{
		private Color color;
		private IPositionSource position { get; }
		/// <summary>
		/// Ids of every point drawn so far; Delete uses them, and GetObjectIds hands out this list
		/// itself.
		/// </summary>
		private List<ObjectId> points = new List<ObjectId>();

		private List<Point3d> queue { get; } = new List<Point3d>();

		public PointDrawer(Vehicle vehicle, IPositionSource p, System.Drawing.Color? color = null) : base(vehicle)
		{
			position = p;
			this.color = Color.FromColor(color ?? System.Drawing.Color.Red);
		}

		public override void Dispose()
		{ }

		public override void Enqueue()
		{
			Point3d p3 = position.GetPosition(Vehicle).GetAs3d();
			queue.Add(p3);
        }

		public override void Draw(TransactionWrapper tw)
		{
			foreach (Point3d p3 in queue)
			{
				DBPoint point = tw.CreateEntity<DBPoint>(getSettings().Layers.Trace);
				point.Position = p3;
				point.Color = color;
				points.Add(point.ObjectId);
			}
			// Clearing the buffer after drawing stops a later Draw from creating duplicate points.
			queue.Clear();
		}

		public override void Delete(Document document)
		{
			document.Erase(points.ToArray());
			points.Clear();
		}

		public override IEnumerable<ObjectId> GetObjectIds()
		{
			return points;
		}
	}
}
