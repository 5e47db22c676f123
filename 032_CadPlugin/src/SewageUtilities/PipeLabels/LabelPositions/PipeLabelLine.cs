/*
 * Finds points on a straight label line from Start to End, clamping distances and parameters to
 * the line's extent.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageUtilities.PipeLabels.LabelPositions;

public class PipeLabelLine : PipeLabelBase
{
    public PipeLabelLine(bool is2d = false) : base(is2d)
    {
    }

    public PipeLabelLine(Point3d start, Point3d end, bool is2d = false) : base(start, end, is2d)
    {
    }

    /// <summary>
    /// Distance is measured in plan and clamped to [0, plan length]; lines shorter than 0.001 in
    /// plan return Start. E.g. Start (0,0,10), End (3,4,0) and distance 2.5 give parameter 0.5,
    /// which gives (1.5, 2, 5).
    /// </summary>
    public override Point3d PositionFromDistance(double distance2d)
    {
        var vector = Start.GetVectorTo(End);
        var vector2d = vector.GetWithZ(0);
        if (vector2d.Length < 0.001)
            return Start;

        if (distance2d < 0)
            distance2d = 0;

        if (distance2d > vector2d.Length)
            distance2d = vector2d.Length;

        var parameter2d = distance2d / vector2d.Length;

        return PositionFromParameter(parameter2d);
    }

    public override Point3d PositionFromParameter(double parameter2d)
    {
        if (parameter2d < 0)
            parameter2d = 0;

        if (parameter2d > 1)
            parameter2d = 1;

        // Interpolates in 3D after clamping to [0, 1]. A line shorter than 0.001 returns Start,
        // and Is2d sets the result's Z to 0.
        var vector3d = Start.GetVectorTo(End);
        if (vector3d.Length < 0.001)
            return Start;

        var position = Start.Add(vector3d * parameter2d);

        if (Is2d)
            position = position.GetOnZ(0);

        return position;
    }
}
