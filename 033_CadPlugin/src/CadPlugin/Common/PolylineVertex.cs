namespace CadPlugin.Common
{
    /// <summary>
    /// A polyline vertex: its point (a CAD or MyUtilities 2d point), the bulge of the segment that
    /// starts here and the segment's start and end widths.
    /// </summary>
    public class PolylineVertex<T>
    {
        public PolylineVertex(T point) : this(point, 0, 0, 0) { }
        public PolylineVertex(T point, double bulge) : this(point, bulge, 0, 0) { }
        public PolylineVertex(T point, double startWidth, double endWidth) : this(point, 0, startWidth, endWidth) { }
        public PolylineVertex(T point, double bulge, double startWidth, double endWidth)
        {
            Point = point;
            Bulge = bulge;
            StartWidth = startWidth;
            EndWidth = endWidth;
        }

        public T Point { get; set; }
        public double Bulge { get; set; }
        public double StartWidth { get; set; }
        public double EndWidth { get; set; }

        public override string ToString() => $"{Point} b={Bulge}";
    }
}
