/*
 * Pairs a DTM triangle with its three edges as TriangleLine objects, built from its vertex ids and
 * points in the order P0-P1, P1-P2, P2-P0, and records the edge slope with the largest Value.
 */
using Teigha.Geometry;

namespace DTM.DTM.Markings
{
    internal class TriangleWithSlope
    {
        public int Id { get; }
        public TriangleDtm Triangle { get; }
        public TriangleLine Line1 { get; private set; }
        public TriangleLine Line2 { get; private set; }
        public TriangleLine Line3 { get; private set; }
        public Calculations.Slope Highest { get; private set; }

        public TriangleWithSlope(int id, TriangleDtm triangle)
        {
            Id = id;
            Triangle = triangle;

            Initialize();
        }

        private void Initialize()
        {
            Line1 = new TriangleLine(Triangle.P0, Triangle.P1, Triangle.Point0, Triangle.Point1);
            Line2 = new TriangleLine(Triangle.P1, Triangle.P2, Triangle.Point1, Triangle.Point2);
            Line3 = new TriangleLine(Triangle.P2, Triangle.P0, Triangle.Point2, Triangle.Point0);

            CalculateHighestSlope();
        }

        private void CalculateHighestSlope()
        {
            Highest = Line1.Slope;

            // The strict comparison keeps the earlier line on ties, so Line1 wins over equal
            // slopes.
            if (Line2.Slope.Value > Highest.Value)
                Highest = Line2.Slope;

            if (Line3.Slope.Value > Highest.Value)
                Highest = Line3.Slope;
        }
    }
}
