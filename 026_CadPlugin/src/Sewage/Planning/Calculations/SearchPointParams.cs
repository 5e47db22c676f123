/*
 * Carries one candidate from a length search: the point, the length it was built for, a plan
 * length used for comparison and an optional second point.
 */
using MyUtilities.Geometry;

namespace CadPlugin.Sewage.Planning.Calculations
{
    public struct SearchPointParams<T>
    {
        public bool PointExists { get; private set; }
        public T Point { get; private set; }
        public T ExtraPoint { get; set; }
        public double AssociatedLength { get; private set; }
        public double Length2D { get; set; }

        public SearchPointParams(T point, double length)
        {
            this.PointExists = true;
            this.Point = point;
            this.AssociatedLength = length;
            this.ExtraPoint = default(T);
            this.Length2D = AssociatedLength;

        }

        /// <summary>
        /// A default value has PointExists false and marks a length that gave no point.
        /// </summary>
        public static SearchPointParams<T> Null = default;
    }
}
