/*
 * Performs pipe geometry for the sewage model by building a throwaway two-vertex CAD polyline from
 * a segment's start, bulge and end. It then asks that polyline for lengths, points at distances,
 * closest points and line intersections, and disposes it after each use. SplitAtDistance2d applies
 * the same conversion through GetPipeVertices and a polyline split helper to cut one pipe in two,
 * moving the tail into another pipe. GetBulge turns three points into the bulge these polylines
 * take.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using MyUtilities.Geometry;
using BrameFen.Networks;
using BrameFen.SewageElements;
using SewageUtilities.Helpers;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Point2d = MyUtilities.Geometry.Point2d;
using CADPoint2d = Teigha.Geometry.Point2d;
using Point3d = Teigha.Geometry.Point3d;

namespace BrameFen.CADModels;
class PipeCalculationHelper : IPipeCalculatorHelper
{
	public CalculatedLength CalculateLength(PipeSegment segment)
	{
		var lel = new CalculatedLength();
		using (Polyline polyline = new())
		{
			polyline.AddPoints(new PolylineVertex<CADPoint2d>(segment.Start.GetAs2d().ToCADPoint(), segment.Bulge), new PolylineVertex<CADPoint2d>(segment.End.GetAs2d().ToCADPoint()));
			// The polyline length follows the arc when the bulge is non-zero, so Length2d is the
			// plan length along the curve.
			lel.Length2d = polyline.Length;
		}
		var heightNeeded = PipeHelper.InterpolateHeight(segment.Start.Z, segment.End.Z, lel.Length2d, lel.Length2d);
		var d = segment.Start.Z - heightNeeded;
		// d is the start height minus the height interpolated at the full plan length; for
		// example, a plan length of 3 with a d of 4 gives a Length3d of 5.
		lel.Length3d = Math.Sqrt(d * d + lel.Length2d * lel.Length2d);
		return lel;
	}

	public Point2d GetPointAtDistance2d(Point2d start, Point2d end, double bulge, double distance)
	{
		using (Polyline polyline = new())
		{
			polyline.AddPoints(new PolylineVertex<CADPoint2d>(start.ToCADPoint(), bulge), new PolylineVertex<CADPoint2d>(end.ToCADPoint()));
			// The distance is clamped to the curve, so −2 yields the start point and anything past
			// the length yields the end point.
			if (distance < 0)
				distance = 0;
			if (polyline.Length < distance)
				distance = polyline.Length;
			var p = polyline.GetPointAtDist(distance);
			return CADGraphicsConverter.FromCADPoint(p).GetAs2d();
		}
	}
	public double GetDistance2dAtPoint(Point2d start, Point2d end, double bulge, Point2d point)
	{
		using (Polyline polyline = new())
		{
			polyline.AddPoints(new PolylineVertex<CADPoint2d>(start.ToCADPoint(), bulge), new PolylineVertex<CADPoint2d>(end.ToCADPoint()));
			// The point is passed straight to the polyline without first being projected onto it,
			// unlike in GetDistance2dAtClosestPoint.
			var d = polyline.GetDistAtPoint(point.GetAsPoint3d().ToCADPoint());
			return d;
		}
	}
	public double GetDistance2dAtClosestPoint(Point2d start, Point2d end, double bulge, Point2d point)
	{
		using (Polyline polyline = new())
		{
			polyline.AddPoints(new PolylineVertex<CADPoint2d>(start.ToCADPoint(), bulge), new PolylineVertex<CADPoint2d>(end.ToCADPoint()));
			// With extension off, a point lying beyond either end projects onto that end, so the
			// distance stays between 0 and the length.
			var closestPt = polyline.GetClosestPointTo(point.GetAsPoint3d().ToCADPoint(), false);
			var d = polyline.GetDistAtPoint(closestPt);
			return d;
		}
	}
	public Point2d GetClosestPoint(Point2d start, Point2d end, double bulge, Point2d point)
	{
		using (Polyline polyline = new())
		{
			polyline.AddPoints(new PolylineVertex<CADPoint2d>(start.ToCADPoint(), bulge), new PolylineVertex<CADPoint2d>(end.ToCADPoint()));
			var closestPt = polyline.GetClosestPointTo(point.GetAsPoint3d().ToCADPoint(), false);
			return CADGraphicsConverter.FromCADPoint(closestPt.GetAs2d());
		}
	}
	public Point2d? GetIntersectionToLine(PipeSegment segment, Point2d pt, double k, double n)
	{
		using (Polyline polyline = new())
		{
			polyline.AddPoints(new PolylineVertex<CADPoint2d>(segment.Start.GetAs2d().ToCADPoint(), segment.Bulge), new PolylineVertex<CADPoint2d>(segment.End.GetAs2d().ToCADPoint()));
			using Line line = new(new Point3d(0, n, 0), new Point3d(1, k + n, 0));
			var points = new Point3dCollection();
			// The line is extended both ways, the segment is not; of two crossings of an arc the one
			// nearer pt is taken.
			polyline.IntersectWith(line, Intersect.ExtendArgument, points, IntPtr.Zero, IntPtr.Zero);
			if (points.Count == 0)
				return null;
			var asd = points.Cast<Point3d>().OrderBy(x => x.DistanceTo(pt.GetAsPoint3d().ToCADPoint())).First();
			return CADGraphicsConverter.FromCADPoint(asd.GetAs2d());
		}
	}

	public bool SplitAtDistance2d(double distance2d, Pipe pipeToSplit, Pipe newPipe)
	{
		if (pipeToSplit.Segments.Any() == false)
			throw new MyExceptions.ArgumentException($"Pipe {pipeToSplit.Id} does not have any segments!");
		var verts = GetPipeVertices(pipeToSplit);
		var Vertices = verts.Select(x => new PolylineVertex<CADPoint2d>(x.Point.GetAs2d(), x.Bulge)).ToList();
		var SplitIndex = -1;
		var SubVertices = CADPolylineHelper.SplitPolylineAtDistances2d(Vertices, ref SplitIndex, distance2d);
		// When the helper reports no split index, the pipe is left untouched and false is
		// returned.
		if (SplitIndex == -1)
		{
			return false;
		}


		var segmentsForFirstPipe = pipeToSplit.GetRange(SplitIndex, 0).ToList();

		// Example: if the helper reports SplitIndex 2 for a distance of 15 on segments of plan
		// length 10 and 20, the second segment is split and interpolateToDist is 15 − 10 = 5, the
		// offset into that segment.
		var interpolateToDist = distance2d - pipeToSplit.Segments.Take(SplitIndex - 1).Sum(x => x.Length2d);
		var pl = SubVertices.ElementAt(SplitIndex);
		PipeSegment segmentToSplit = pipeToSplit.Segments.ElementAt(SplitIndex - 1);
		PipeSegment firstSegment = new(segmentToSplit);
		PipeSegment secondSegment = new(segmentToSplit);
		// newPipe receives the part after the split point first, followed by the segments GetRange
		// returned before pipeToSplit was changed.
		segmentsForFirstPipe.Insert(0, secondSegment);
		var heightNeeded = PipeHelper.InterpolateHeight(segmentToSplit.Start.Z, segmentToSplit.End.Z, segmentToSplit.Length2d, interpolateToDist);
		firstSegment.End = CADGraphicsConverter.FromCADPoint(pl.Point.GetAs3d(heightNeeded));
		firstSegment.Bulge = SubVertices.ElementAt(SplitIndex - 1).Bulge;

		secondSegment.Start = CADGraphicsConverter.FromCADPoint(pl.Point.GetAs3d(heightNeeded));
		secondSegment.Bulge = pl.Bulge;
		// pipeToSplit keeps the segments before the split plus the first part; every segment after
		// it is removed.
		pipeToSplit.Replace(segmentToSplit, firstSegment);
		if (pipeToSplit.Segments.Count() > SplitIndex)
		{
			var toRemoveSegment = pipeToSplit.Segments.ElementAt(SplitIndex);
			pipeToSplit.RemovePipeSegmentToEnd(toRemoveSegment);
		}
		newPipe.InsertBeggining(segmentsForFirstPipe.ToArray());
		return true;
	}
	public static IEnumerable<PolylineVertex<Point3d>> GetPipeVertices(Pipe p)
	{
		List<PolylineVertex<Point3d>> vertices = new();
		PipeSegment lastSegment = null;
		foreach (PipeSegment segment in p.Segments)
		{
			vertices.Add(new PolylineVertex<Point3d>(segment.Start.ToCADPoint(), segment.Bulge));
			lastSegment = segment;
		}
		vertices.Add(new PolylineVertex<Point3d>(lastSegment.End.ToCADPoint()));
		return vertices;
	}
	public double GetBulge(Point2d start, Point2d middle, Point2d end)
	{
		var v1 = start.GetVectorTo(middle).ToCADVector();
		var v2 = start.GetVectorTo(end).ToCADVector();
		// Returns 0, meaning a straight segment, when middle or end coincides with start, or when
		// middle lies in the same direction from start as end.
		if (v1.Length < 0.00000001 || v2.Length < 0.00000001) return 0;
		if (v1.IsCodirectionalTo(v2)) return 0;
		using CircularArc2d arc = new(start.ToCADPoint(), middle.ToCADPoint(), end.ToCADPoint());
		// The bulge is the tangent of a quarter of the swept angle, negated for clockwise arcs;
		// for example, a half circle sweeping π gives tan(π/4) = 1.
		double bulge = Math.Tan((arc.EndAngle - arc.StartAngle) / 4);
		if (arc.IsClockWise)
			bulge = -bulge;
		return bulge;
	}
}
