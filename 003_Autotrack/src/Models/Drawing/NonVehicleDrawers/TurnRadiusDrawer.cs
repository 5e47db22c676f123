/*
 * Draws a circle on the trace layer around the vehicle's turn pivot point, passing through the
 * tracked position, and hides it while the vehicle is not turning. Draw creates the circle on the
 * first call and recomputes its center and radius on every call.
 */
using Bricscad.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Autotrack.Models.Drawing.VehicleDrawers;

namespace Autotrack.Models.Drawing.NonVehicleDrawers
{
	public class TurnRadiusDrawer : NonVehicleDrawer
	{
		private ObjectId circleId { get; set; }

		private IPositionSource positionSource { get; }
		private Color color { get; }


		public TurnRadiusDrawer(Vehicle vehicle, IPositionSource positionSource, Color? color = null) : base(vehicle)
		{
			this.positionSource = positionSource;
			this.color = color ?? Color.FromColor(System.Drawing.Color.LightGray);
		}

		/// <summary>
		/// Centers the circle on the origin unless the vehicle is turning; then the center is the
		/// pivot and the radius is its distance to the tracked position.
		/// </summary>
		private void initialize(TransactionWrapper tw)
		{
			Circle circle = tw.CreateEntity<Circle>(getSettings().Layers.Trace);
			if (color != null)
				circle.Color = color;
			circle.Center = Point3d.Origin;
			if (Vehicle.IsTurning)
			{
				circle.Center = CADGraphicsConverter.ToCADPoint(Vehicle.Position.PivotPoint.Value).GetAs3d();
				// The radius is set only when it is above 1e-9; for example, a position exactly on
				// the pivot gives 0 and leaves the default radius.
				double rad = circle.Center.GetVectorTo(positionSource.GetPosition(Vehicle).To3d()).Length;
				if (rad > 1e-9)
					circle.Radius = rad;
            }
			circle.Visible = Vehicle.IsTurning;
			circleId = circle.ObjectId;
		}
		
		public override void Draw(TransactionWrapper tw)
		{
			if (circleId.IsNull)
				initialize(tw);

			Circle c = tw.GetObjectWrite<Circle>(circleId);
			if (Vehicle.IsTurning)
			{
				c.Visible = true;
				c.Center = CADGraphicsConverter.ToCADPoint(Vehicle.Position.PivotPoint.Value).GetAs3d();
				// As in initialize, a near-zero distance keeps the previous radius rather than
				// setting a degenerate one.
				double rad = c.Center.GetVectorTo(positionSource.GetPosition(Vehicle).To3d()).Length;
				if (rad > 1e-9)
					c.Radius = rad;
			}
			else
				c.Visible = false;
		}

		public override IEnumerable<ObjectId> GetObjectIds()
		{
			if (circleId.IsNull) yield break;
			yield return circleId;
		}

		public override void Delete(Document document)
		{
			if (circleId.IsNull) return;
			document.Erase(circleId);
			circleId = ObjectId.Null;
		}

		public override void Dispose()
		{}
	}
}
