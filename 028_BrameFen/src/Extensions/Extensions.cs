/*
 * Copies a pipe's diameter and material, plus one segment's endpoints converted to CAD points,
 * into a PipeData, and returns that same instance so calls can be chained.
 */
using BrameFen.SewageElements;
using SewageUtilities.PipeLabels;

namespace BrameFen.Extensions
{
    public static class Extensions
    {
        public static PipeData SetFrom(this PipeData pd, Pipe p, PipeSegment seg)
        {
            pd.Diameter = p.Diameter;
            pd.StartPoint = CADGraphicsConverter.ToCADPoint(seg.Start);
            pd.EndPoint = CADGraphicsConverter.ToCADPoint(seg.End);
            pd.Material = p.Material;

            return pd;
        }
    }
}
