/*
 * Shows a line from the vehicle's tracked position to its turn pivot point on the trace layer,
 * hidden whenever the vehicle is not turning. Draw creates the line on the first call and updates
 * its ends on every call. CloneEntities copies the current line into a new entity.
 */
using Bricscad.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Autotrack.Models.Drawing.VehicleDrawers;

namespace Autotrack.Models.Drawing.NonVehicleDrawers
{
	public class PivotLineDrawer : NonVehicleDrawer, INonVehicleDrawerCloneable
	{
		private ObjectId lineId { get; set; }

		private IPositionSource positionSource { get; }
		private Color color { get; }

		public PivotLineDrawer(Vehicle vehicle, IPositionSource positionSource, Color? color = null) : base(vehicle)
		{
			this.positionSource = positionSource;
			this.color = color;
		}

		/// <summary>
		/// The end point defaults to the origin, and PivotPoint is read only while turning, so a
		/// vehicle driving straight gets an invisible line without the pivot being read.
		/// </summary>
		private void Initialize(TransactionWrapper tw)
		{
			Line line = tw.CreateEntity<Line>(getSettings().Layers.Trace);
			// Without a color, the line keeps the default color of a new entity.
			if (color != null)
				line.Color = color;
			line.StartPoint = positionSource.GetPosition(Vehicle).GetAs3d();
			line.EndPoint = Point3d.Origin;
			if (Vehicle.IsTurning)
				line.EndPoint = CADGraphicsConverter.ToCADPoint(Vehicle.Position.PivotPoint.Value).GetAs3d();

			line.Visible = Vehicle.IsTurning;
			lineId = line.ObjectId;
		}

		public override void Draw(TransactionWrapper tw)
		{
			if (lineId.IsNull)
				Initialize(tw);

			Line l = tw.GetObjectWrite<Line>(lineId);
			// When not turning, only the visibility changes; the end points keep their last
			// values.
			if (Vehicle.IsTurning)
			{
				l.Visible = true;
				l.StartPoint = positionSource.GetPosition(Vehicle).GetAs3d();
				l.EndPoint = CADGraphicsConverter.ToCADPoint(Vehicle.Position.PivotPoint.Value).GetAs3d();
			}
			else
				l.Visible = false;
		}

		public override void Delete(Document document)
		{
			if (lineId.IsNull) return;
            document.Erase(lineId);
			lineId = ObjectId.Null;
		}

		public override IEnumerable<ObjectId> GetObjectIds()
		{
			if (lineId.IsNull) yield break;
			yield return lineId;
		}

		public override void Dispose()
		{}

		/// <summary>
		/// Reads the existing line, so Draw must have run first; the copy keeps the ends and color
		/// and is created without a layer argument.
		/// </summary>
		public IEnumerable<Entity> CloneEntities(TransactionWrapper tw)
		{
			Line src = tw.GetObjectRead<Line>(lineId);
			Line line = tw.CreateEntity<Line>();
			line.StartPoint = src.StartPoint;
			line.EndPoint = src.EndPoint;
			line.Color = src.Color;
			line.DowngradeOpen();
			return new[] { line };
		}
	}
}
