/*
 * Records snapshots of the vehicle's axis as separate lines on the trace layer. Enqueue stores the
 * current front point and rear Ackermann point. Draw turns each stored pair into a line from front
 * to rear and keeps its id, so Delete can erase all the lines.
 */
using Bricscad.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Autotrack.Models.Drawing.VehicleDrawers;

namespace Autotrack.Models.Drawing.NonVehicleDrawers
{
	/// <summary>
	/// Draws a line from front to rear.
	/// </summary>
	public class VehicleBicycleModel : NonVehicleDrawer
	{
		/// <summary>
		/// Ids of every drawn line; GetObjectIds returns this list itself, so callers also see
		/// lines added later.
		/// </summary>
		private List<ObjectId> objects = new List<ObjectId>();

		/// <summary>
		/// ( front, rear )
		/// </summary>
		private List<Tuple<Point3d, Point3d>> queue { get; } = new List<Tuple<Point3d, Point3d>>();

		public VehicleBicycleModel(Vehicle vehicle) : base(vehicle)
		{ }

		public override void Enqueue()
		{
			Point3d frontPoint = CADGraphicsConverter.ToCADPoint(Vehicle.Position.FrontPoint).GetAs3d();
			Point3d rearPoint = CADGraphicsConverter.ToCADPoint(Vehicle.Position.RearAckermannPoint).GetAs3d();
			queue.Add(new Tuple<Point3d, Point3d>(frontPoint, rearPoint));
		}

		public override void Draw(TransactionWrapper tw)
		{
			// One line per Enqueue call; for example, three Enqueue calls between draws produce
			// three lines in one transaction.
			foreach (Tuple<Point3d,Point3d> points in queue)
			{
				Line line = tw.CreateEntity<Line>(getSettings().Layers.Trace);
				line.StartPoint = points.Item1;
				line.EndPoint = points.Item2;
				objects.Add(line.Id);
			}
			queue.Clear();
		}

		public override void Delete(Document document)
		{
			document.Erase(objects.ToArray());
			objects.Clear();
		}

		public override IEnumerable<ObjectId> GetObjectIds()
		{
			return objects;
		}

		public override void Dispose()
		{
		}
	}
}
