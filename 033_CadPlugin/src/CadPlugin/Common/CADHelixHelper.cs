using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;

namespace CadPlugin.Common
{
	public static class CADHelixHelper
	{
		/// <summary>
		/// Draws helix using given width variables and returns its id
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="bulge"></param>
		/// <returns></returns>
		public static ObjectId DrawHelix(Bricscad.ApplicationServices.Document doc, Point3d start, Point3d end, double bulge)
		{
			// Commits its own transaction and returns only the id, since the helix object belongs
			// to that transaction.
			using (var tw = doc.StartTransaction())
			{
				Helix helix = DrawHelix(tw, start, end, bulge);

				var oid = helix.ObjectId;
				tw.Commit();
				return oid;
			}
		}

		/// <summary>
		/// Draws helix using given width variables and returns it.
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="bulge"></param>
		/// <returns></returns>
		public static Helix DrawHelix(this TransactionWrapper tw, Point3d start, Point3d end, double bulge)
		{
			//throw exception when points are the same, because we can't get arc parameters.
			if (start.GetAs2d().IsEqualTo(end.GetAs2d(), new Tolerance(0, 0.0001)))
				throw new NotSupportedException("Helix can't have same start and end point.");
			//First calculate radius of arc and length of arc
			double arcLength = 0;
			double arcRadius = 0;
			Point3d arcCenter;
			// A throwaway two-vertex polyline is used only to derive the arc centre, radius and
			// length that the bulge describes.
			using (var p = new Polyline())
			{
				//circularArc3d.Clockwise([true\false]) nefunguje spravne, tak si urcim orientaci podle bulge.
				//bulge v polylanemu je totiz -1 =< bulge <= 1 a sat dle bodu v polylinu.
				p.AddPoints(new[]
				{
					new PolylineVertex<Point2d>(start.GetAs2d(), bulge),
					new PolylineVertex<Point2d>(end.GetAs2d(), bulge)
				});

				// Reads the arc of the only segment, between vertex 0 and vertex 1.
				CircularArc3d arc1 = p.GetArcSegmentAt(0);
				arcLength = p.GetDistanceAtParameter(1);
				arcCenter = arc1.Center;
				arcRadius = arc1.Radius;
			}

			// Positive bulge maps to clockwise, anything else to counterclockwise.
			var direction = bulge > 0 ? HelixDirection.Clockwise : HelixDirection.Counterclockwise; //only helper variable
			return DrawHelix(tw, start, end, arcCenter, arcLength, arcRadius, direction);
		}

		/// <summary>
		/// Creates new helix and appends it to current model space
		/// </summary>
		/// <param name="tw"></param>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="arcCenter"></param>
		/// <param name="arcLength"></param>
		/// <param name="arcRadius"></param>
		/// <param name="direction"></param>
		/// <returns></returns>
		public static Helix DrawHelix(TransactionWrapper tw, Point3d start, Point3d end, Point3d arcCenter, double arcLength, double arcRadius, HelixDirection direction)
		{
			//length of helix
			var length = arcLength / (arcRadius * 2 * Math.PI);
			return DrawHelixInTurns(tw, start, end, arcCenter, length, arcRadius, direction);
		}

		public static Helix DrawHelixInTurns(TransactionWrapper tw, Point3d start, Point3d end, Point3d arcCenter, double turns, double arcRadius, HelixDirection direction)
		{
			Vector3d arcCenterVector = arcCenter.GetAsVector();

			Helix helix = tw.CreateEntity<Helix>();
			// The helix is built about the origin, so the start point is shifted by the negative
			// arc centre first.
			helix.StartPoint = start.Add(arcCenterVector.Negate());  //points must be transformed to begin in origo
			helix.Constrain = ConstrainType.Turns;
			helix.BaseRadius = arcRadius;
			helix.TopRadius = arcRadius;
			helix.Height = end.Z - start.Z;
			helix.Turns = turns;

			// Zero turns is replaced by one.
			if (helix.Turns == 0)
				helix.Turns = 1;

			bool twistCounterclockwise = direction == HelixDirection.Counterclockwise;


			// For a descending helix the twist is inverted so the path still follows the arc's
			// direction.
			if (start.Z > end.Z)
				twistCounterclockwise = !twistCounterclockwise; //we need to change the direction when z coordinate is negative - thats how the arc is created

			helix.Twist = twistCounterclockwise;

			// Geometry is generated from the properties set above, so all of them must be assigned
			// before this call.
			helix.CreateHelix();

			//returns helix to correct location in acurate orientation.
			helix.TransformBy(Matrix3d.Displacement(arcCenterVector.Add(new Vector3d(0, 0, start.Z))));
			return helix;
		}
	}
}
