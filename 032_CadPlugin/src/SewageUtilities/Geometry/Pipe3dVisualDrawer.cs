/*
 * Builds 3D pipe solids from polyline-style vertices, where each vertex carries the bulge of the
 * segment that leaves it. DrawPipeSegments walks consecutive vertex pairs; at every inner vertex
 * it asks Pipe3dDrawer for a joint helix, which also reports how far each adjoining segment must
 * be shortened. DrawSegmentReduced then draws each segment trimmed by those amounts: along a helix
 * when bulged, along a straight path otherwise. One solid is built per profile entry and the
 * solids are unioned, and guide helices are erased once their solid exists.
 */
using CadPlugin.Common;

using SewageUtilities.Helpers;
using SewageUtilities.Helpers.Geometry;
using SewageUtilities.Pipes;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageUtilities.Geometry;

public class Pipe3dVisualDrawer
{
    /// <summary>
    /// Draws the whole segment, with no trimming at either end.
    /// </summary>
    public static Solid3d? DrawSegment(
        TransactionWrapper tw,
        Point3d start,
        Point3d end,
        ComplexSolidProfileManager profileManager,
        double diameter,
        double bulge = 0)
    {
        return DrawSegmentReduced(tw, start, end, profileManager, diameter, 0, 0, bulge);
    }

    public static Solid3d? DrawSegmentReduced(
        TransactionWrapper tw,
        Point3d start,
        Point3d end,
        ComplexSolidProfileManager profileManager,
        double diameter,
        double reduceStart,
        double reduceEnd,
        double bulge = 0)
    {
        // Arc trims are measured along the 2D arc length; straight trims are applied along the 3D
        // direction in the else branch below.
        var hasBulge = !System.DoubleHelper.AreEqual(0, bulge);

        if (hasBulge)
        {
            using var pl = new Polyline();
            pl.AddPoints(new PolylineVertex<Point2d>(start.GetAs2d(), bulge), new PolylineVertex<Point2d>(end.GetAs2d()));

            Point3d? startSegmentReduce = null;
            Point3d? endSegmentReduce = null;

            if (reduceStart > 0)
                startSegmentReduce = pl.GetPointAtDist(reduceStart);

            if (reduceEnd > 0)
                endSegmentReduce = pl.GetPointAtDist(pl.Length - reduceEnd);

            var pointsToSplit = new List<Point3d>();
            if (startSegmentReduce is not null)
                pointsToSplit.Add(startSegmentReduce.Value);

            if (endSegmentReduce is not null)
                pointsToSplit.Add(endSegmentReduce.Value);

            // One split point yields two pieces and two yield three; the kept piece follows the
            // start trim, hence index 1 when a start point was split off, else 0. E.g. trims of
            // 0.3 and 0.3 on an arc 5 long keep the piece from 0.3 to 4.7.
            if (pointsToSplit.Any())
            {
                var splitCurves = pl.GetSplitCurves(new Point3dCollection(pointsToSplit.ToArray()));
                var index = startSegmentReduce.HasValue ? 1 : 0;
                var leftCurve = (Polyline)splitCurves[index];

                var pipeStart = start;
                var pipeEnd = end;

                bulge = leftCurve.GetBulgeAt(0);
                start = leftCurve.GetPointAtParameter(0);
                end = leftCurve.GetPointAtParameter(1);

                // Split points carry no pipe height, so the new ends get heights interpolated
                // linearly over the arc length: Z 10 to 9 over length 5 gives 9.94 at 0.3 and 9.06
                // at 4.7.
                var heightAtSplit = PipeHelper.InterpolateHeight(pipeStart.Z, pipeEnd.Z, pl.Length, reduceStart);

                start = start.GetWithHeight(heightAtSplit);

                heightAtSplit = PipeHelper.InterpolateHeight(pipeStart.Z, pipeEnd.Z, pl.Length, pl.Length - reduceEnd);
                end = end.GetWithHeight(heightAtSplit);

                // All split pieces are disposed here, the kept one included; its bulge and points
                // were already copied into locals.
                foreach (var splitCurve in splitCurves)
                {
                    splitCurve.Dispose();
                }
            }
        }

        if (hasBulge)
        {
            var curvedpipeHelix = CADHelixHelper.DrawHelix(tw, start, end, bulge);
            var actualPipe =
                CADSolid3dHelper.CreateSolidAlongHelix(tw, curvedpipeHelix, diameter, profileManager);

            curvedpipeHelix.Erase();

            return actualPipe;
        }
        else
        {
            // Start moves forward by reduceStart and end moves back by reduceEnd along the 3D unit
            // direction, so a pipe 10 long with trims of 0.5 and 0.7 keeps 8.8.
            var v = start.GetVectorTo(end);
            var direction = v.GetNormal();

            start = start.Add(direction.MultiplyBy(reduceStart));
            end = end.Add(direction.Negate().MultiplyBy(reduceEnd));

            List<MyUtilities.Geometry.Point3d> pipePath = [CADGraphicsConverter.FromCADPoint(start), CADGraphicsConverter.FromCADPoint(end)];

            return CADSolid3dHelper.CreateSolidAlongPath(tw, pipePath, profileManager);
        }
    }

    /// <summary>
    /// Sweeps a cylinder along a joint helix that is built for 1.01 times the diameter; this method
    /// does not erase the helix.
    /// </summary>
    public static Solid3d? DrawSegmentsJointWithHelix(TransactionWrapper tw, Point3d jointPosition, Vector3d startSegment, double startBulge, Vector3d endSegment, double bulge, double pipeDiameter)
    {
        var helix = Pipe3dDrawer.DrawSegmentsJointWithHelix(tw, jointPosition, startSegment, startBulge, endSegment, bulge, pipeDiameter * 1.01);

        return CADSolid3dHelper.CreateCylinderAlongHelix(tw, helix, pipeDiameter);
    }

    /// <summary>
    /// Results come in drawing order: each segment, then the joint at its end vertex if one is
    /// needed. n vertices give n-1 segment solids plus at most n-2 joints.
    /// </summary>
    public static IEnumerable<Solid3d> DrawPipeSegments(
        TransactionWrapper tw,
        double pipeDiameter,
        ComplexSolidEntitiesCollection profile,
        params PipeVertex[] vertices)
    {
        if (vertices.Length < 2)
            throw new ArgumentException("Drawing pipe requires at least 2 vertices!");

        var results = new List<Solid3d>();
        // Carries the outgoing trim of the previous joint into the next segment's start; the first
        // segment starts untrimmed.
        var reducedStart = 0d;

        for (var i = 1; i < vertices.Length; i++)
        {
            var startVertex = vertices[i - 1];
            var endVertex = vertices[i];
            var nextVertex = i + 1 < vertices.Length ? vertices[i + 1] : null;

            Solid3d? curve = null;
            Solid3d? joint = null;

            var reductionStart = 0d;
            var reductionEnd = 0d;

            if (nextVertex is not null)
            {
                // The joint sits at the end vertex and uses the incoming and outgoing vectors and
                // bulges. A null helix means no joint is needed, and both trims come back 0.
                var helix = Pipe3dDrawer.DrawSegmentsJointWithHelix(tw, endVertex.Point, startVertex.Point.GetVectorTo(endVertex.Point), startVertex.Bulge,
                    endVertex.Point.GetVectorTo(nextVertex.Point), endVertex.Bulge, pipeDiameter, out reductionStart, out reductionEnd);

                if (helix is not null)
                {
                    var solidsJoint = new List<Solid3d>();
                    foreach (var sp in profile)
                    {
                        var solidJointPipeOut = CADSolid3dHelper.CreateSolidAlongHelix(tw, helix, pipeDiameter * 1.01, sp);

                        solidsJoint.Add(solidJointPipeOut);
                    }

                    joint = CADSolid3dHelper.UnionSolids(tw, true, [.. solidsJoint]);
                    helix.Erase();
                }
            }

            var solids = new List<Solid3d>();
            foreach (var sp in profile)
            {
                // Start is trimmed by the previous joint's outgoing reduction, and end by this
                // joint's incoming reduction; the last segment's end stays untrimmed.
                var solid = Pipe3dVisualDrawer.DrawSegmentReduced(tw, startVertex.Point, endVertex.Point, sp, pipeDiameter, reducedStart, reductionStart, startVertex.Bulge);

                solids.Add(solid);
            }
            curve = CADSolid3dHelper.UnionSolids(tw, true, [.. solids]);

            reducedStart = reductionEnd;

            results.Add(curve);

            if (joint is not null)
            {
                results.Add(joint);
            }
        }

        return results;
    }

    /// <summary>
    /// Bulge describes the arc of the segment that starts at this vertex; IsArc is true for any
    /// bulge not equal to 0.
    /// </summary>
    public class PipeVertex
    {
        public Point3d Point;
        public double Bulge;

        public bool IsArc => !DoubleHelper.AreEqual(Bulge, 0);

        public PipeVertex(Point3d pt, double bulge = 0)
        {
            Point = pt;
            Bulge = bulge;
        }
    }
}
