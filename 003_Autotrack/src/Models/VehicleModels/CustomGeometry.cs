/*
 * Stores a vehicle outline given as one half-profile of points ordered front to rear. The points
 * are mirrored into a left list and a right list. When asked for a side, it fits a copy of that
 * list to the current dimensions. The constructor may first shift the points so that centerPoint
 * becomes the origin. It then requires them not to cross the Y axis and to run from higher Y to
 * lower Y. GetPoints moves the outline so it starts at FrontLength and stretches it along Y to the
 * total length.
 */
using MyUtilities.Geometry;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autotrack.Models.VehicleModels
{
	public class CustomGeometry : Geometry
	{
		[JsonProperty]
		List<Point2d> leftPointsFromFront { get; set; }

		[JsonProperty]
		List<Point2d> rightPointsFromFront { get; set; }

		/// <summary>
		/// Parameterless constructor for JSON deserialization, which fills both lists.
		/// </summary>
		[JsonConstructor]
		private CustomGeometry() { }

		public CustomGeometry(List<Point2d> layoutPointsFromFront, Point2d? centerPoint = null)
		{
			// Works on a copy; Point2d is a struct, so the caller's list is left unchanged.
			List<Point2d> points = layoutPointsFromFront.ToList();

			if (centerPoint.HasValue)
			{
				Vector2d v = centerPoint.Value.GetAsVector().Negate();
				for (int i = 0; i < points.Count; i++)
					points[i] = points[i].Add(v);
			}

			// A first point lying exactly on X = 0 skips both side checks.
			if (points[0].X < 0)
			{
				foreach(var p in points)
					if (p.X >= 0) throw new NotSupportedException("Provided layout points must not cross split line (parallel to Y axis)");
			}
			else if (points[0].X > 0)
			{
				foreach (var p in points)
					if (p.X <= 0) throw new NotSupportedException("Provided layout points must not cross split line (parallel to Y axis)");
			}

			// The front point must have the larger Y, e.g. 1.0 first and -3.0 last.
			if (points.First().Y <= points.Last().Y)
				throw new NotSupportedException("Provided layout points must go from front towards rear.");

			List<Point2d> leftPoints = new(), rightPoints = new();

			// When the first point is off the axis, left always gets the negative-X copy and right
			// the positive-X copy.
			int sign = points[0].X < 0 ? 1 : -1;
			for (int i = 0; i < points.Count; i++)
			{
				int s = sign;
				var p = points[i];
				leftPoints.Add(new(s * p.X, p.Y));
				s *= -1;
				rightPoints.Add(new(s * p.X, p.Y));
			}

			this.leftPointsFromFront = leftPoints;
			this.rightPointsFromFront = rightPoints;
		}

		public override IEnumerable<Point2d> GetPoints(VehicleBuilders.Side side)
		{
			List<Point2d> points = null;
			// Only Left and Right are handled.
			switch (side)
			{
				case VehicleBuilders.Side.Left:
					points = leftPointsFromFront.ToList();
					break;
				case VehicleBuilders.Side.Right:
					points = rightPointsFromFront.ToList();
					break;
			}

			// Example: a first Y of 1.0 with FrontLength 0.92 moves every point by -0.08.
			if (points[0].Y != vehicle.Dimensions.FrontLength)
			{
				var dif = vehicle.Dimensions.FrontLength - points[0].Y;
				var diff = new Vector2d(0, dif);

				for (int i = 0; i < points.Count; i++)
					points[i] = points[i].Add(diff);
			}

			double targetLength = vehicle.Dimensions.GetTotalLength(false);
			double actualLength = points.First().Y - points.Last().Y;

			// Stretching happens only when the span is off by more than 0.001.
			if (Math.Abs(targetLength - actualLength) > 0.001)
			{
				// We must affinely transform points along Y axis.

				double Y1 = points.First().Y;
				// Example: an actual span of 4 with a target of 5 gives k = 1.25. A point 4 below
				// the first one ends up 5 below it, and the first point stays put.
				double k = targetLength / actualLength;

				for (int i = 0; i < points.Count; i++)
				{
					var p = points[i];
					double relativeActualLength = p.Y - Y1;
					double relativeNewLength = relativeActualLength * k;
					points[i] = new Point2d(p.X, relativeNewLength + Y1);
				}
			}

			return points;
		}

		public override bool Equals(object? obj)
		{
			if (obj is not CustomGeometry o) return false;
			// Both lists must match point by point, using exact equality.
			if (leftPointsFromFront.Count != o.leftPointsFromFront.Count
				|| rightPointsFromFront.Count != o.rightPointsFromFront.Count)
				return false;
			for (int i = 0; i < leftPointsFromFront.Count; i++)
			{
				var p1 = leftPointsFromFront[i];
				var p2 = o.leftPointsFromFront[i];
				if (p1 != p2) return false;
			}

			for (int i = 0; i < rightPointsFromFront.Count; i++)
			{
				var p1 = rightPointsFromFront[i];
				var p2 = o.rightPointsFromFront[i];
				if (p1 != p2) return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return 0; //Don't need it, just stop all warnings.
		}
	}
}
