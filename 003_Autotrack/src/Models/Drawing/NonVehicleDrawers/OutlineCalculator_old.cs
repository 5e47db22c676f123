/*
 * Builds, one frame at a time, an outer outline of the ground swept by each side of a vehicle and
 * draws it in the CAD drawing. Draw works out the current positions of each side's points and
 * passes them to checkOutline. On its first call checkOutline only stores them; on later calls it
 * merges them with the previous outline, appending the new end point when the two don't cross, or
 * walking both polylines through their intersections when they do. Points at the front of the
 * merged list that lie behind the vehicle move for good into ProcessedPoints, and the rest become
 * LastTestPoints for the next call. Each side keeps its own state in a SingleSideData.
 */
using CadPlugin.Common;
using CadPlugin.Common.CAD;
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using static System.Math;
using System.Diagnostics;
using Point2d = Teigha.Geometry.Point2d;
using Vector2d = Teigha.Geometry.Vector2d;
using Point3d = Teigha.Geometry.Point3d;

namespace Autotrack.Models.Drawing.NonVehicleDrawers;

[Obsolete]
internal class OutlineCalculator_old : VehicleDrawers.NonVehicleDrawer
{
	/// <summary>
	/// Per-side state that lives across Draw calls, so the outline grows as the vehicle moves.
	/// </summary>
	class SingleSideData
	{
		public IEnumerable<IPositionSource> PositionSources { get; }
		/// <summary>
		/// Ids of the purple finished-outline polyline and the orange working polyline. Each is
		/// null until checkOutline first creates the entity, and it is reused after that.
		/// </summary>
		public ObjectId ProcessedPath { get; set; }
		public ObjectId TestPathId { get; set; }
		/// <summary>
		/// Only set by SetNewIteration. It must be refreshed before IsPointBehindVehicle is called
		/// for the vehicle's current pose.
		/// </summary>
		public Vector2d VehicleNormal { get; private set; }
		/// <summary>
		/// Points that are final. They are appended in order and never removed, so this list holds
		/// the whole outline built so far.
		/// </summary>
		public readonly List<Point2d> ProcessedPoints = new List<Point2d>();
		/// <summary>
		/// The outline candidate from the previous call, which the next call compares against. It
		/// is empty only before the first call, and that is how checkOutline tells the first call
		/// apart.
		/// </summary>
		public List<Point2d> LastTestPoints = new List<Point2d>();
		public Side Side { get; }

		public SingleSideData(Side side, IEnumerable<IPositionSource> positionSources)
		{
			Side = side;
			PositionSources = positionSources;
		}

		/// <summary>
		/// Left takes the heading rotated by +90 and Right by -90, so each normal points outward on
		/// its own side.
		/// </summary>
		public void SetNewIteration(Vehicle v)
		{
			switch (Side)
			{
				case Side.Left:
					VehicleNormal = v.Position.Direction.Rotate(90).ToCADVector();
					break;
				case Side.Right:
					VehicleNormal = v.Position.Direction.Rotate(-90).ToCADVector();
					break;
			}
		}

		/// <summary>
		/// Checks if a point is behind a vehicle's rear
		/// </summary>
		/// <param name="mostRearVehiclePoint">The most rear point of the vehicle</param>
		/// <param name="testPoint">The test point candidate</param>
		/// <returns>True if the point is behind the vehicle</returns>
		public bool IsPointBehindVehicle(Point2d mostRearVehiclePoint, Point2d testPoint)
		{
			// The offset from the reference point to the candidate. A zero-length offset has no
			// direction to measure, so it throws, and every caller treats that throw as "not
			// behind".
			Vector2d vector = mostRearVehiclePoint.GetVectorTo(testPoint);

			if (vector.Length < 1e-9)
			{
				throw new NotSupportedException("Vector length is too small for calculation");
			}

			// The Left side keeps a point when GetAngleDeg from the outward normal to the offset
			// is at least 1. The Right side keeps it when the angle is at most -1. This 1-degree
			// margin makes points that lie almost along the normal count as not behind.
			double a = VehicleNormal.FromCADVector().GetAngleDeg(vector.FromCADVector());

			bool keep = false;
			switch (Side)
			{
				case Side.Left:
					keep = a >= 1;
					break;
				case Side.Right:
					keep = a <= -1;
					break;
			}

			return keep;
		}
	}

	enum Side
	{
		Left,
		Right
	}

	SingleSideData leftSide;
	SingleSideData rightSide;

	Color red;
	Color blue;
	Color purple;

	/// <summary>
	/// The two swaps cancel out. leftSide gets the geometry's Left points and rightSide its Right
	/// points, each in reverse order. Each point becomes a CustomPositionSource that GetPosition
	/// later resolves against the current Vehicle.
	/// </summary>
	public OutlineCalculator_old(Vehicle vehicle) : base(vehicle)
	{
		var leftPoints = vehicle.Geometry.GetPoints(VehicleBuilders.Side.Right).ToList();
		var rightPoints = vehicle.Geometry.GetPoints(VehicleBuilders.Side.Left).ToList();

		CustomPositionSource[] leftData = rightPoints
			.Select(x => new CustomPositionSource(x.ToCADPoint().GetAsVector()))
			.Reverse()
			.ToArray();

		CustomPositionSource[] rightData = leftPoints
			.Select(x => new CustomPositionSource(x.ToCADPoint().GetAsVector()))
			.Reverse()
			.ToArray();

		this.leftSide = new SingleSideData(Side.Left, leftData);
		this.rightSide = new SingleSideData(Side.Right, rightData);

		// red marks the temporary right-side polyline, the field named blue marks the left one,
		// and the field named purple marks the finished outline.
		this.red = Color.FromColor(System.Drawing.Color.Red);
		this.blue = Color.FromColor(System.Drawing.Color.Purple);
		this.purple = Color.FromColor(System.Drawing.Color.Blue);
	}

	public override void Delete(Bricscad.ApplicationServices.Document doc)
	{
	}

	public override void Dispose()
	{
	}

	/// <summary>
	/// Sides are processed right first and then left, each timed separately. Their states never
	/// mix, so the order only changes the timing output.
	/// </summary>
	public override void Draw(TransactionWrapper tw)
	{
		var pts = rightSide.PositionSources.Select(x => x.GetPosition(Vehicle)).ToArray();

		var polyline = tw.CreateEntity<Polyline>();
		polyline.Color = this.red;
		polyline.AddPoints(pts);

		

		var watch = Stopwatch.StartNew();

		polyline.Erase();
		checkOutline(tw, rightSide, pts);

		watch.Stop();

		Debug.WriteLine($"Right side calculated in {watch.ElapsedMilliseconds}ms");

		pts = leftSide.PositionSources.Select(x => x.GetPosition(Vehicle)).ToArray();

		polyline = tw.CreateEntity<Polyline>();
		polyline.Color = this.blue;
		polyline.AddPoints(pts);

		polyline.Erase();
		watch.Restart();

		checkOutline(tw, this.leftSide, leftSide.PositionSources.Select(x => x.GetPosition(Vehicle)).ToArray());

		watch.Stop();
		Debug.WriteLine($"Left side calculated in {watch.ElapsedMilliseconds}ms");
	}

	/// <summary>
	/// Returns true when two neighbouring points are closer than 1e-5. A list with fewer than two
	/// points gives false.
	/// </summary>
	bool checkForDoubles(List<Point2d> pts)
	{
		for (int i = 1; i < pts.Count; i++)
		{
			double len = pts[i - 1].GetVectorTo(pts[i]).Length;

			if (len < 1e-5)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// pts must be in the same order as the stored LastTestPoints, because the merge compares the
	/// first vertex and first segment of each.
	/// </summary>
	void checkOutline(TransactionWrapper tw, SingleSideData data, params Point2d[] pts)
	{
		if (data.LastTestPoints.Count == 0)
		{
			data.LastTestPoints = pts.ToList();
		}
		else
		{
			using Polyline polyNew = new Polyline();
			using Polyline polyOld = new Polyline();

			data.SetNewIteration(Vehicle);

			polyNew.AddPoints(pts);
			polyOld.AddPoints(data.LastTestPoints.ToArray());

			Point3dCollection intPts = new Point3dCollection();

			polyNew.IntersectWith(polyOld, Intersect.OnBothOperands, intPts, IntPtr.Zero, IntPtr.Zero);
			
			int count = polyOld.NumberOfVertices;
			var verOld0 = polyOld.GetPoint2dAt(0);
			var verOld1 = polyOld.GetPoint2dAt(1);

			int countNew = polyNew.NumberOfVertices;
			Point2d verNew0 = polyNew.GetPoint2dAt(0);

			Vector2d vOldIV0 = verOld0.GetVectorTo(verOld1);
			Vector2d vNewIV0 = verOld0.GetVectorTo(verNew0);

			double totalAngle = vOldIV0.FromCADVector().GetAngleDeg(vNewIV0.FromCADVector());
			var processedPts = new List<Point2d>();

			// With no crossing, the new polyline is taken as not passing the old one, so the
			// result is the old outline plus the new last point. The new last point is added only
			// when it is more than 1e-4 from the old last point.
			if (intPts.Count == 0)
			{
				bool keep = false;

				var v = pts[0].GetVectorTo(polyOld.GetPoint2dAt(0)).FromCADVector();

				for (int i = 0; i < polyOld.NumberOfVertices; i++)
				{
					processedPts.Add(polyOld.GetPoint2dAt(i));
				}

				checkForDoubles(processedPts);
				var newPol = polyNew.GetPoint2dAt(polyNew.NumberOfVertices - 1);
				if (processedPts.Last().GetVectorTo(newPol).Length> 1e-4)
				processedPts.Add(polyNew.GetPoint2dAt(polyNew.NumberOfVertices - 1));

				checkForDoubles(processedPts);
				// Moves front points into ProcessedPoints while the next point is behind the first
				// vertex of the current polyline. At least one point always stays, so the next
				// merge has a start.
				while (processedPts.Count > 1)
				{
					try
					{
						bool keep1 = data.IsPointBehindVehicle(verNew0, processedPts[1]);

						if (keep1)
						{

							data.ProcessedPoints.Add(processedPts[0]);
							processedPts.RemoveAt(0);
						}
						else
						{
							break;
						}
					}
					catch (NotSupportedException)
					{
						break;
					}
				}

				Debug.WriteLine("No intersection, first keep: " + (keep ? "yes" : "no"));
			}
			else
			{
				Func<double, bool> checkIfLeftSide = (double angle) =>
				{
					bool keep = false;

					switch (data.Side)
					{
						case Side.Left:
							keep = angle > 0;
							break;
						case Side.Right:
							keep = angle < 0;
							break;
					}

					return keep;
				};

				Func<double, bool> checkIfLeftSidePerp = (double angle) =>
				{
					bool keep = false;

					switch (data.Side)
					{
						case Side.Left:
							keep = angle > 1e-10;
							break;
						case Side.Right:
							keep = angle < -1e-10;
							break;
					}

					return keep;
				};

				// At the first crossing, each polyline gives a vector from the crossing back to
				// the start vertex of its segment. For example, a parameter of 2.4 points to
				// vertex 2. If the parameter is exactly 2.0, that vector is zero, so vertex 1 is
				// used. At vertex 0 there is nothing earlier, so the check has to look forward
				// instead.
				Point3d intPt = intPts[0];
				double parLast = polyNew.GetParameterAtPoint(intPt);
				double parOld = polyOld.GetParameterAtPoint(intPt);

				Vector2d iv = intPt.To2d().GetVectorTo(polyNew.GetPoint2dAt((int)parLast));
				Vector2d iv2 = intPt.To2d().GetVectorTo(polyOld.GetPoint2dAt((int)parOld));

				bool useSecondVec = false;

				if (iv.Length < 1e-10)
				{
					if ((int)parLast > 0)
						iv = intPt.To2d().GetVectorTo(polyNew.GetPoint2dAt((int)parLast - 1));
					else
					{
						useSecondVec = true;
					}
				}

				if (iv2.Length < 1e-10)
				{
					if ((int)parOld > 0)
						iv2 = intPt.To2d().GetVectorTo(polyOld.GetPoint2dAt((int)parOld - 1));
					else
					{
						useSecondVec = true;
					}
				}

				// The sign of the angle between the two backward vectors decides which polyline
				// lies on the outer side before the crossing.
				double angle = iv.FromCADVector().GetAngleDeg(iv2.FromCADVector());

				bool isLeftSide = checkIfLeftSide(angle);

				// When the vectors are collinear or can't be formed, the side is decided from
				// points after the crossing. If neither direction gives usable vectors, the
				// outline can't be resolved and the method throws.
				if (useSecondVec || Abs(angle) < 1e-10)
				{
					iv = intPt.To2d().GetVectorTo(polyNew.GetPointAtParameter((int)parLast + 1).To2d());
					iv2 = intPt.To2d().GetVectorTo(polyOld.GetPointAtParameter((int)parOld + 1).To2d());

					if (iv.Length < 1e-10)
					{
						if ((int)parLast < polyNew.NumberOfVertices - 2)
							iv = intPt.To2d().GetVectorTo(polyNew.GetPoint2dAt((int)parLast + 1));
					}

					if (iv2.Length < 1e-10)
					{
						if ((int)parOld < polyOld.NumberOfVertices - 2)
							iv2 = intPt.To2d().GetVectorTo(polyOld.GetPoint2dAt((int)parOld + 2));
					}

					if (useSecondVec && (iv.Length < 1e-10 || iv2.Length < 1e-10))
					{
						throw new Exceptions.OuterPathCalculationException("Not possible to check vectors before and after intersection point!");
					}

					if (iv.Length >= 1e-10 && iv2.Length >= 1e-10)
					{
						angle = iv.FromCADVector().GetAngleDeg(iv2.FromCADVector());
						isLeftSide = checkIfLeftSidePerp(angle);
					}
				}

				bool pathIsNew = intPts.Count % 2 == 0;

				if (isLeftSide)
				{
					processedPts.Add(polyOld.GetPoint2dAt(0));
				}

				checkForDoubles(processedPts);

				Polyline[] orderedPolys = null;

				if (isLeftSide)
					orderedPolys = new Polyline[] { polyNew, polyOld };
				else
					orderedPolys = new Polyline[] { polyOld, polyNew };

				// Alternates between the polylines at each crossing: even crossings use
				// orderedPolys[0] and odd ones orderedPolys[1]. For example, if the previous
				// crossing sits at parameter 3.2 and the current one at 6.7 on the same polyline,
				// vertices 4 to 6 are copied and then the crossing point. Crossings are taken in
				// the order IntersectWith returned them.
				for (int i = 0; i < intPts.Count; i++)
				{
					var interPont = intPts[i];
					int curPolIndex = i % 2;
					double curPar = orderedPolys[curPolIndex].GetParameterAtPoint(interPont);
					int ld0 = (int)curPar;

					int begInd = 0;
					if (i > 0)
					{
						var prevInersectPoint = intPts[i - 1];
						double prevPar = orderedPolys[curPolIndex].GetParameterAtPoint(prevInersectPoint);
						begInd = (int)prevPar + 1;
					}

					for (int j = begInd; j <= ld0; j++)
					{
						processedPts.Add(orderedPolys[curPolIndex].GetPoint2dAt(j));
					}

					if (processedPts.Last().GetVectorTo(interPont.To2d()).Length > 1e-4)
						processedPts.Add(interPont.To2d());

					checkForDoubles(processedPts);
				}

				// Copy remaining points of selected line after intersection
				int curPoliIndex = intPts.Count % 2;
				// After an odd number of crossings the tail comes from orderedPolys[1], and after
				// an even number from orderedPolys[0]. For example, with 3 crossings the index is
				// 3 % 2 = 1.
				var lastIntersectPoint = intPts[intPts.Count - 1];
				double lastIntersectPointPar = orderedPolys[curPoliIndex].GetParameterAtPoint(lastIntersectPoint);
				int ld = (int)lastIntersectPointPar;
				int sd = ld + 1;
#pragma warning disable CS8602
				for (int j = sd; j < orderedPolys[curPoliIndex].NumberOfVertices; j++)
					processedPts.Add(orderedPolys[curPoliIndex].GetPoint2dAt(j));

				var lastCalculatedPtGeom = polyNew.GetPoint2dAt(polyNew.NumberOfVertices - 1);
				if (processedPts.Last().GetVectorTo(lastCalculatedPtGeom).Length > 1e-4)
					processedPts.Add(polyNew.GetPoint2dAt(polyNew.NumberOfVertices - 1));

				checkForDoubles(processedPts);

				// When the new polyline starts on the outer side, only the first point is made
				// final.
				if (isLeftSide)
				{
					data.ProcessedPoints.Add(processedPts[0]);
					processedPts.RemoveAt(0);
				}
				else
				{
					while (processedPts.Count > 1)
					{
						try
						{
							bool keepPoint = data.IsPointBehindVehicle(verNew0, processedPts[1]);

							if (keepPoint)
							{
								data.ProcessedPoints.Add(processedPts[0]);
								processedPts.RemoveAt(0);
							}
							else
							{
								break;
							}
						}
						catch (NotSupportedException)
						{
							break;
						}
					}

					// Probes ever closer points to skip large runs. For example, with 21 points
					// the probe checks index 10, then 5, then 2. At the first probe that lies
					// behind, that many front points move without being checked, and after that
					// the point-by-point test takes over.
					int probeIndex = processedPts.Count - 1;
					while (probeIndex > 3)
					{
						probeIndex /= 2;
						bool isBehind;
						try
						{
							isBehind = data.IsPointBehindVehicle(verNew0, processedPts[probeIndex]);
						}
						catch (NotSupportedException)
						{
							// A probe point on the vehicle's rear point counts as not behind.
							isBehind = false;
						}

						if (isBehind)
						{
							int movedCount = 0;
							while (processedPts.Count > 1)
							{
								try
								{
									if (movedCount < probeIndex)
										isBehind = true;
									else
										isBehind = data.IsPointBehindVehicle(verNew0, processedPts[1]);

									if (isBehind)
									{
										data.ProcessedPoints.Add(processedPts[0]);
										processedPts.RemoveAt(0);
										movedCount++;
									}
									else
									{
										break;
									}
								}
								catch (NotSupportedException)
								{
									break;
								}
							}

							break;
						}
					}
				}
			}

			// Diagnostic output. When fewer than 30% of the previous points remain, for example 5
			// of 20, the old outline, new points, result and crossings are drawn on a separate
			// layer.
			if ((double)processedPts.Count / data.LastTestPoints.Count < 0.3)
			{
				string layerName = "123testlayer";
				CADLayerHelper.AddLayerIfDoesntExist(tw.Database, layerName);
				Console.WriteLine($"Reduction: {data.LastTestPoints.Count} to {processedPts.Count}");

				var p2 = tw.CreateEntity<Polyline>(layerName);
				p2.Color = Color.FromColor(System.Drawing.Color.Red);
				p2.AddPoints(data.LastTestPoints.ToArray());

				var p3 = tw.CreateEntity<Polyline>(layerName);
				p3.AddPoints(pts);

				var p1 = tw.CreateEntity<Polyline>(layerName);
				p1.Color = Color.FromColor(System.Drawing.Color.Green);
				p1.LineWeight = LineWeight.LineWeight030;
				p1.AddPoints(processedPts.ToArray());

				SystemVariables.SetSystemVariable("PDMODE", 2);

				for (int i = 0; i < intPts.Count; i++)
				{
					var pt = tw.CreateEntity<DBPoint>(layerName);
					pt.Position = intPts[i];
				}
			}

			// Only the unfinished points carry over, so each call compares against a shorter list.
			data.LastTestPoints = processedPts;

			if (processedPts.Count > 1)
			{
				Point2dCollection pts3 = new Point2dCollection(processedPts.ToArray());

				// The working polyline is created once and after that only has its points
				// replaced. Its id is kept in data, so it is updated across transactions.
				if (data.TestPathId.IsNull)
				{
					var polyTest = tw.CreateEntity<Polyline>();
					polyTest.Color = Color.FromColor(System.Drawing.Color.Orange);
					polyTest.LineWeight = LineWeight.LineWeight035;

					data.TestPathId = polyTest.ObjectId;
				}

				var pol = tw.GetObjectWrite<Polyline>(data.TestPathId);
				pol.ReplacePoints(processedPts.ToArray());
			}

			// The finished outline is drawn once at least two points are final, and it is updated
			// in place on later calls.
			if (data.ProcessedPoints.Count > 1)
			{
				if (data.ProcessedPath.IsNull)
				{
					var pPoly = tw.CreateEntity<Polyline>();
					pPoly.Color = this.purple;
					pPoly.LineWeight = LineWeight.LineWeight040;
					pPoly.AddPoints(data.ProcessedPoints.ToArray());

					data.ProcessedPath = pPoly.ObjectId;
				}

				var pol = tw.GetObjectWrite<Polyline>(data.ProcessedPath);
				pol.ReplacePoints(data.ProcessedPoints.ToArray());
			}
		}
	}

	/// <summary>
	/// Yields no ids. The entities this class adds are tracked only through each SingleSideData's
	/// ObjectId properties.
	/// </summary>
	public override IEnumerable<ObjectId> GetObjectIds()
	{
		yield break;
	}
}
