// Stand-in for ClipperLib (Clipper 6), which is not served: only what 006_DTM calls (closed paths,
// intersection/union/difference/xor with even-odd or non-zero fill). The clipping itself is done by the
// served Clipper2 package.
using System.Collections.Generic;
using System.Linq;
using C2 = Clipper2Lib;

namespace ClipperLib
{
    public struct IntPoint
    {
        public long X;
        public long Y;
        public IntPoint(long X, long Y) { this.X = X; this.Y = Y; }
    }

    public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor }
    public enum PolyType { ptSubject, ptClip }
    public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative }

    public class Clipper
    {
        readonly C2.Paths64 subject = new C2.Paths64();
        readonly C2.Paths64 clip = new C2.Paths64();

        static C2.Path64 ToPath(List<IntPoint> path) => new C2.Path64(path.Select(p => new C2.Point64(p.X, p.Y)));

        public bool AddPaths(List<List<IntPoint>> ppg, PolyType polyType, bool closed)
        {
            foreach (var p in ppg.Where(p => p.Count > 2))
                (polyType == PolyType.ptSubject ? subject : clip).Add(ToPath(p));
            return true;
        }

        /// <summary>Clipper 6 takes one fill rule per operand; Clipper2 one for both (the subject's is used).</summary>
        public bool Execute(ClipType clipType, List<List<IntPoint>> solution, PolyFillType subjFillType, PolyFillType clipFillType)
        {
            var type = clipType == ClipType.ctIntersection ? C2.ClipType.Intersection : clipType == ClipType.ctUnion ? C2.ClipType.Union
                : clipType == ClipType.ctDifference ? C2.ClipType.Difference : C2.ClipType.Xor;
            var fill = subjFillType == PolyFillType.pftEvenOdd ? C2.FillRule.EvenOdd : subjFillType == PolyFillType.pftNonZero ? C2.FillRule.NonZero
                : subjFillType == PolyFillType.pftPositive ? C2.FillRule.Positive : C2.FillRule.Negative;
            solution.Clear();
            foreach (var path in C2.Clipper.BooleanOp(type, subject, clip, fill))
                solution.Add(path.Select(p => new IntPoint(p.X, p.Y)).ToList());
            return true;
        }
    }
}
