/*
 * For a distance along the source section, finds the matching point on the other section by
 * casting a horizontal line perpendicular to the source at that point. The source is sampled again
 * 0.01 further on to get its local direction, which is turned 90 degrees in plan. The extended
 * line is intersected in the XY plane with both sections, and the side manager filters both hit
 * lists. The nearest valid crossing of the source itself sets a limit, and the closest hit on the
 * other section within that limit becomes the intersection point. The probe line is a drawing
 * entity made in the constructor and erased by Dispose.
 */
using SlopeMarker.Marking.Models.Core;
using SlopeMarker.Marking.Models.PlSections.Core;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Database = Teigha.DatabaseServices;
using Geom = Teigha.Geometry;
using MyUtils = MyUtilities.Geometry;

namespace SlopeMarker.Marking.Services;

internal class IntersectionCalculator : IDisposable
{
    private readonly IPlSection source;

    private readonly IPlSection other;

    private ISideManager sideManager { get; }

    /// <summary>
    /// Shared by both intersection queries in GetIntersection; it is cleared before each one, so no
    /// hits carry over.
    /// </summary>
    private Geom.Point3dCollection tempCollection = new Geom.Point3dCollection();

    /// <summary>
    /// Plane through the origin with a Z normal, so hits are matched in plan and heights do not
    /// affect them.
    /// </summary>
    private Geom.Plane intersectionPlane = new Geom.Plane(Geom.Point3d.Origin, Geom.Vector3d.ZAxis);

    private TransactionWrapper tw;

    /// <summary>
    /// Probe entity that is created once and repositioned on every call.
    /// </summary>
    private Database.Line tempLine;

    /// <summary>
    /// Distance on other slope, where we found last used intersection. We should maintain right order.
    /// </summary>
    private double lastDistanceOther = 0;

    public IntersectionCalculator(TransactionWrapper tw, IPlSection source, IPlSection other, ISideManager sideManager)
    {
        this.source = source;
        this.other = other;
        this.sideManager = sideManager;

        this.tw = tw;
        tempLine = tw.CreateEntity<Database.Line>();
    }

    /// <summary>
    /// Removes the probe line from the drawing. Both fields are nulled, so the instance cannot be
    /// used again afterwards.
    /// </summary>
    public void Dispose()
    {
        tempCollection.Dispose();
        tempLine.Erase();

        tempCollection = null;
        tempLine = null;
    }

    /// <summary>
    /// Returns intersection for an exact distance on the source slope. We are looking for an intersection with an other 3d polyline,
    /// even if the source could be 2d only.
    /// </summary>
    /// <param name="sourceDistance"></param>
    /// <returns></returns>
    public Result GetIntersection(double sourceDistance)
    {
        // Step used to sample the source direction. It is also the margin kept before the section
        // end.
        var testDistance = 0.01;
        var sourcePoint = source.GetSlopePointAtDistance(sourceDistance);

        var result = new Result
        {
            SourcePoint = new CalculationPoint(sourcePoint, sourceDistance)
        };

        // Example: with TotalDistance 10 and sourceDistance 9.995, 9.995 + 0.01 exceeds 10, so no
        // second sample is taken and the result is returned not found.
        if (sourceDistance + testDistance > source.TotalDistance)
        {
			result.IsPointFound = false;
            result.SourcePoint.Messages.Add("Distance passed.");
			return result;
		}

		var sourcePoint2 = source.GetSlopePointAtDistance(sourceDistance + testDistance);

        // The Z difference is dropped before normalizing, so the probe stays horizontal and has
        // unit length even on a sloped 3d source.
        var direction2d = CADGraphicsConverter.FromCADVector(sourcePoint.GetVectorTo(sourcePoint2).To2d().GetNormal());
        tempLine.StartPoint = sourcePoint;
        tempLine.EndPoint = sourcePoint.Add(CADGraphicsConverter.ToCADVector(direction2d.Rotate(90).GetAs3d()));

        tempCollection.Clear();
        // ExtendArgument treats the probe as unbounded, so hits on both sides of the source point
        // are returned.
        other.IntersectWith(tempLine, intersectionPlane, tempCollection, Database.Intersect.ExtendArgument);
        // Sorted nearest first, so the loop below takes the closest valid hit.
        var collection1 = tempCollection.Cast<Geom.Point3d>().OrderBy(x => x.DistanceTo(sourcePoint)).ToList();

        collection1 = sideManager.GetValidPoints(source, other, sourceDistance, collection1);

        tempCollection.Clear();
        source.IntersectWith(tempLine, intersectionPlane, tempCollection, Database.Intersect.ExtendArgument);
        // Hits within 0.01 are dropped because the probe always starts on the source itself.
        var collection2 = tempCollection.Cast<Geom.Point3d>().Where(x => x.DistanceTo(sourcePoint) > 0.01).OrderBy(x => x.DistanceTo(sourcePoint)).ToList();

        collection2 = sideManager.GetValidPoints(source, other, sourceDistance, collection2);

        // With no other crossing of the source, the limit is infinite and every valid hit on the
        // other section is allowed.
        var limitDistance = collection2.Any() ? collection2.First().DistanceTo(sourcePoint) : double.MaxValue;

        for (int i = 0; i < collection1.Count; i++)
        {
            var point = collection1[i];
            var directionCheckVec = sourcePoint.GetVectorTo(point);

            // collection1 is sorted ascending, so once one hit passes the limit, all remaining
            // hits do too. They are all recorded as ignored, and the result returns without an
            // intersection point.
            if (CADGraphicsConverter.FromCADPoint(point).GetDistanceTo(sourcePoint) > limitDistance)
            {
                for (int j = i; j < collection1.Count; j++)
                {
                    var missPoint = collection1[j];
                    var missPointDist = CADGraphicsConverter.FromCADPoint(missPoint).GetDistanceTo(sourcePoint);

                    result.IgnoredIntersectionPoints.Add(new CalculationPoint(missPoint, missPointDist).AddMessage($"Limit distance of {limitDistance:0.000} passed by distance {missPointDist:0.00}"));
                }

                return result;
            }

            var distance = other.GetSlopeDistanceAtPoint(point);

            var ip = new CalculationPoint(point, distance);

            // A point behind the previous one only gets a message; it is still used as the
            // intersection point.
            if (distance < lastDistanceOther)
            {
                ip.AddMessage("Current IP is behind previous IP");
            }

            result.IntersectionPoint = ip;
            result.IsPointFound = true;

            break;
        }

        return result;
    }
}
