/*
 * Decides whether two pipe segments meeting at a vertex need a bend, and builds the helix that
 * forms it. Both segments are rebuilt as a three-vertex polyline around the joint, and
 * IsJointNeeded checks it for a plan or vertical kink. If a bend is needed, 3D unit tangents are
 * sampled just before and after the joint. The bend is solved in the plane of those tangents
 * around the origin, and the helix is then moved to the joint. The out values tell callers how far
 * to trim each adjoining segment.
 */
using CadPlugin.Common;

using SewageUtilities.Helpers;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageUtilities.Helpers.Geometry;

public class Pipe3dDrawer
{

    /// <summary>
    /// Parameter 1 is the joint vertex; 0.99 and 1.01 sample short vectors just into and out of it,
    /// and a plan turn of more than 2 degrees needs a joint.
    /// </summary>
    private static bool IsJointNeeded(
        Polyline pl,
        double p1z,
        double p2z,
        double p3z)
    {
        var pt1 = pl.GetPointAtParameter(0.99);
        var pt2 = pl.GetPointAtParameter(1);
        var pt3 = pl.GetPointAtParameter(1.01);

        var vec1 = pt1.GetVectorTo(pt2);
        var vec2 = pt2.GetVectorTo(pt3);
        var angle = CADGraphicsConverter.FromCADVector(vec1).GetAngleDegXY(CADGraphicsConverter.FromCADVector(vec2));

        if (Math.Abs(angle) > 2)
            return true;

        // If exactly one sampled vector is degenerate the joint is kept; if both are, no joint is
        // drawn.
        if (vec1.Length < 0.000001 || vec2.Length < 0.000001)
        {
            if (vec1.Length < 0.000001 && vec2.Length < 0.000001)
                return false;

            return true;
        }

        // Z values come from linear interpolation, e.g. p1z 10 and p2z 9 give h1 = 9.01. The
        // straight continuation of vec1 over the combined length is compared with vec1 + vec2, and
        // a gap over 0.05 counts as a vertical kink.
        var h1 = PipeHelper.InterpolateHeight(p1z, p2z, vec1.Length, 0.99 * vec1.Length);
        var h2 = PipeHelper.InterpolateHeight(p2z, p3z, vec2.Length, 0.1 * vec2.Length);

        vec1 = vec1.GetWithZ(h1);
        vec2 = vec2.GetWithZ(h2);

        var pt1_2 = new Point3d()
            .Add(vec1.GetNormal().MultiplyBy((vec1.Length + vec2.Length)));

        var pt2_2 = new Point3d()
            .Add(vec1)
            .Add(vec2);

        if (pt1_2.GetVectorTo(pt2_2).Length > 0.05)
            return true;

        return false;
    }

    public static Helix DrawSegmentsJointWithHelix(
     TransactionWrapper tw,
     Point3d jointPosition,
     Vector3d startSegment,
     double startBulge,
     Vector3d endSegment,
     double endbulge,
     double pipeDiameter)
    {
        double reducedStart = 0;
        double reducedEnd = 0;

        return DrawSegmentsJointWithHelix(tw, jointPosition, startSegment, startBulge, endSegment, endbulge, pipeDiameter, out reducedStart,
            out reducedEnd);
    }

    public static Helix? DrawSegmentsJointWithHelix(
        TransactionWrapper tw,
        Point3d jointPosition,
        Vector3d startSegment,
        double startBulge,
        Vector3d endSegment,
        double bulge,
        double pipeDiameter,
        out double reducedStart,
        out double reducedEnd)
    {
        // Half of maxStraight, 0.7 times the diameter, becomes the helix radius.
        var maxStraight = pipeDiameter * 1.4;
        double segmentLength = 0.1;

        using var pl = new Polyline();
        // startSegment points into the joint and endSegment points out of it; each bulge sits on
        // the first vertex of its segment.
        var startPoint = jointPosition.Add(startSegment.Negate());
        var endPoint = jointPosition.Add(endSegment);
        pl.AddPoints(
            new PolylineVertex<Point2d>(startPoint.To2d(), startBulge),
            new PolylineVertex<Point2d>(jointPosition.To2d(), bulge),
            new PolylineVertex<Point2d>(endPoint.To2d()));

        if(!IsJointNeeded(pl, startPoint.Z, jointPosition.Z, endPoint.Z))
        {
            reducedStart = 0;
            reducedEnd = 0;
            return null;
        }

        var startJoint = pl.GetDistanceAtParameter(1);

        // Keeps the sample step shorter than the incoming segment, e.g. length 0.08 gives 0.04.
        if (segmentLength >= startJoint)
            segmentLength = startJoint * 0.5;

        var reduceStart = segmentLength;
        var reduceEnd = 0.0;

        // A near-zero incoming plan length keeps only the Z component of the original unit
        // direction as the tangent.
        if (startJoint < 0.0001)
        {
            startSegment = new Vector3d(0, 0, startSegment.GetNormal().Z);
        }
        else
        {
            // Otherwise the incoming tangent runs from segmentLength before the joint, at its
            // interpolated height, to the joint at the joint's own height.
            var point1 = pl.GetPointAtDist(startJoint - reduceStart);
            var point2 = pl.GetPointAtDist(startJoint - reduceEnd);

            var height = PipeHelper.InterpolateHeight(startPoint.Z, jointPosition.Z, startJoint, startJoint - reduceStart);

            point1 = point1.GetWithHeight(height);

            point2 = point2.GetWithHeight(jointPosition.Z);

            startSegment = point1.GetVectorTo(point2).GetNormal();
        }

        var endJoint = pl.GetDistanceAtParameter(2) - startJoint;

        // The step is halved again when the outgoing segment is at most two steps long, e.g.
        // length 0.15 with step 0.1 gives 0.075.
        if (2 * segmentLength >= endJoint)
        {
            segmentLength = endJoint * 0.5;
        }

        if (endJoint < 0.0001)
        {
            endSegment = new Vector3d(0, 0, endSegment.GetNormal().Z);
        }
        else
        {
            // The outgoing tangent runs from the joint to segmentLength past it, with both heights
            // interpolated along the outgoing segment.
            reduceStart = 0;
            reduceEnd = segmentLength;

            var point1 = pl.GetPointAtDist(startJoint + reduceStart);

            var height = PipeHelper.InterpolateHeight(jointPosition.Z, endPoint.Z, endJoint, reduceStart);

            point1 = point1.GetWithHeight(height);

            var point2 = pl.GetPointAtDist(startJoint + reduceEnd);

            height = PipeHelper.InterpolateHeight(jointPosition.Z, endPoint.Z, endJoint, reduceEnd);

            point2 = point2.GetWithHeight(height);

            endSegment = point1.GetVectorTo(point2).GetNormal();
        }


        // After negation both tangents point toward the joint. Their cross product is the bend
        // plane's normal, and WorldToPlane moves both into that plane's XY so plan angles apply.
        endSegment = endSegment.Negate();

        var planeNormal = endSegment.CrossProduct(startSegment);

        var plane = new Plane(new Point3d(), planeNormal);
        var wcs2Plane = Matrix3d.WorldToPlane(plane);

        var tStart = startSegment.TransformBy(wcs2Plane);
        var tEnd = endSegment.TransformBy(wcs2Plane);

        var start = tStart.GetNormal();
        var end = tEnd.GetNormal();

        Helix? helix = null;

        var jointPipeOutAdjustRadiusPipeScale = maxStraight / 2;

        // Half the signed plan angle between the tangents drives the geometry; its sign picks the
        // helix direction and the side of the middle point.
        var angle = CADGraphicsConverter.FromCADVector(tEnd).GetAngleDegXY(CADGraphicsConverter.FromCADVector(tStart))/2;
        var jointAngle = 180 - Math.Abs(2 * angle);
        var remaingAngle = jointAngle + Math.Abs(angle);


        if (angle < 0)
            remaingAngle = -remaingAngle;

        var jointMiddlePointVector = tStart.GetWithZ(0).RotateBy(MyUtilities.Helpers.Calculations.DegreesToRadians(remaingAngle), Vector3d.ZAxis);
        double jointAdjustAngle = 90 - Math.Abs(angle);
        double jointAdjustAngleRadians = MyUtilities.Helpers.Calculations.DegreesToRadians(jointAdjustAngle);

        // M = r / cos(a) and R = M·cos(a), so R equals r = 0.7 × diameter and the straight offset
        // sqrt(M² − R²) is r·tan(a). E.g. diameter 1 and a half-angle of 45° give a = 45° and an
        // offset of 0.7.
        var jointAdjustAngleM = jointPipeOutAdjustRadiusPipeScale / Math.Cos(jointAdjustAngleRadians);
        var jointAdjustAngleR = jointAdjustAngleM * Math.Cos(jointAdjustAngleRadians);

        var jointAdjustHipotenuseZ = Math.Sqrt(jointAdjustAngleM * jointAdjustAngleM - jointAdjustAngleR * jointAdjustAngleR);
        var helixStart = new Point3d().TransformBy(wcs2Plane).Add(start.MultiplyBy(-jointAdjustHipotenuseZ));
        var helixEnd = new Point3d().TransformBy(wcs2Plane).Add(end.MultiplyBy(jointAdjustHipotenuseZ));

        // The sweep is given in turns as a / π, so a = 45° gives 0.25 of a turn.
        var angleDeg = 2 * jointAdjustAngleRadians / Math.PI / 2;
        var radius = jointAdjustAngleR;
        var middle = new Point3d().TransformBy(wcs2Plane).Add(jointMiddlePointVector.GetNormal().MultiplyBy(jointAdjustAngleM));

        var helixType = angle < 0 
            ? CadPlugin.Common.HelixDirection.Clockwise
            : CadPlugin.Common.HelixDirection.Counterclockwise;

        helix = CADHelixHelper.DrawHelixInTurns(tw, helixStart, helixEnd, middle, angleDeg, radius, helixType);

        // Both trims equal the straight offset, so each adjoining segment is shortened by the same
        // amount.
        reducedStart = jointAdjustHipotenuseZ;
        reducedEnd = jointAdjustHipotenuseZ;

        // The helix was built around the origin in plane coordinates. It is mapped back to world
        // orientation, moved onto the joint, and then scaled by 1.2 about the joint.
        var transformMatrix = Matrix3d.Displacement(jointPosition.GetAsVector());
        var endMat = Matrix3d.PlaneToWorld(planeNormal).PreMultiplyBy(transformMatrix);
        helix!.TransformBy(endMat);
        helix!.TransformBy(Matrix3d.Scaling(1.2, jointPosition));

        return helix;
    }
}
