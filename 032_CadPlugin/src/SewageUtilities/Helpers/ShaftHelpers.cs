/*
 * Measures, around a shaft centre, the angle from each output pipe to the input pipe, and ranks
 * the output pipes by that angle while keeping their original order.
 */
using MyUtilities.Geometry;

using System.Collections.Generic;
using System.Linq;

namespace SewageUtilities.Helpers;

public class ShaftOutputPipe
{
    public int OriginalIndex { get; set; }
    public int CalculatedIndex { get; set; }

    public double AngleDeg {get; set;}
    public Point3d Position { get; }

    public ShaftOutputPipe(Point3d position)
    {
        Position = position;
    }
}


public static class ShaftHelpers
{
    /// <summary>
    /// Negative angles get 360 added, e.g. -90 becomes 270.
    /// </summary>
    public static double PipeOutToInAngleDeg(Point2d shaftCenter, Point2d pipeOut, Point2d pipeIn)
    {
        var v1 = shaftCenter.GetVectorTo(pipeOut);
        var v2 = shaftCenter.GetVectorTo(pipeIn);

        var angle = v1.GetAngleDeg(v2);
        
        if(angle < 0)
            angle += 360;

        return angle;
    }

    public static IEnumerable<ShaftOutputPipe> CalculateOutputAngles(Point3d inputPipe, Point2d shaftCenter, params ShaftOutputPipe[] outputPipes)
    {
        var ip = inputPipe.GetAs2d();

        // This copy keeps the caller's order and is what gets returned; the sorted pass only
        // writes CalculatedIndex into the shared objects. E.g. angles 270 and 90 get original
        // indices 0, 1 and calculated indices 1, 0.
        var orderedPipes = outputPipes.ToList();

        for(int i=0; i< outputPipes.Length; i++)
        {
            var pout = outputPipes[i];
            var angle = PipeOutToInAngleDeg(shaftCenter, pout.Position.GetAs2d(), ip);
            pout.AngleDeg = angle;
            pout.OriginalIndex = i;

        }

        var pipesToOrder = outputPipes
            .OrderBy(p => p.AngleDeg)
            .Select((p, index) =>
            {
                p.CalculatedIndex = index;
                return p;
            })
            .ToList();

        return orderedPipes;

    }
}
