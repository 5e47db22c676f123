/*
 * Holds a vehicle pose as a front point and a unit direction, and derives the rear and rear
 * Ackermann points by stepping back WheelBase and AckermannWheelbase. Setting Position or
 * Direction recomputes both points, so Dimensions must be assigned first.
 */
using MyUtilities.Geometry;

namespace Autotrack.Models
{
	public class CurrentPosition : ICurrentPosition
	{
		private Vector2d _Direction;

		// Position is the front point of the tractor. Setting position also sets the rearpoint using the Direction vector.
		public Point2d Position
		{
			get { return FrontPoint; }
			set
			{
				FrontPoint = value;
				// For example, front (0,0), direction (0,1) and WheelBase 4 give rear (0,-4).
				RearPoint = this.FrontPoint.Add(Direction.Negate() * Dimensions.WheelBase);
				RearAckermannPoint = this.FrontPoint.Add(Direction.Negate() * Dimensions.AckermannWheelbase);
			}
		}

		public Vector2d Direction
		{
			get { return _Direction; }
			set
			{
				_Direction = value.GetUnitVector();
				// Recalc rear point.
				RearPoint = FrontPoint.Add(_Direction * -Dimensions.WheelBase);
				RearAckermannPoint = FrontPoint.Add(_Direction * -Dimensions.AckermannWheelbase);
			}
		}
		public Point2d FrontPoint { get; private set; }
		public Point2d RearPoint { get; private set; }

		public Point2d? PivotPoint { get; set; } = null;

		public Point2d RearAckermannPoint { get; private set;}
		public Point2d RearAttachPosition { get => RearPoint.Add(Direction * Dimensions.RearAttachDistance); }

		public IDimensions Dimensions { get; }

		public CurrentPosition(IDimensions dimension)
		{
			this.Dimensions = dimension;
			// Set on the field so that the Position setter below already sees a unit direction.
			_Direction = Vector2d.YAxis; // North.
			this.Position = new Point2d();
			this.PivotPoint = null;
		}
		public CurrentPosition(CurrentPosition p)
		{
			// Copied first because the Position and Direction setters below read Dimensions.
			this.Dimensions = new Dimensions(p.Dimensions);
			this.Position = p.Position;
			this.Direction = p.Direction;
			this.PivotPoint = p.PivotPoint;
		}
	}
}
