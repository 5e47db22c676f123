/*
 * Holds a clothoid's computed points so stages can undo their transforms; ReplacePoints builds a
 * new list, ReversePoints reorders the existing one in place.
 */
using Teigha.Geometry;

namespace FileConverter.Clothoide.Calculations.Stages
{

    internal class ClothoideResult(List<Point3d> points)
    {
        public List<Point3d> Points { get; private set; } = points;

        public void ReplacePoints(Func<Point3d, Point3d> action)
        {
            Points = Points.Select(action).ToList();
        }

        public void ReversePoints()
        {
            Points.Reverse();
        }
    }
}
