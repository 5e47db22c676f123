/*
 * Represents one triangle edge between two vertex ids, holding its endpoints, its slope, and the
 * id and position of its slope label once drawn. Endpoints are stored left to right by X, swapping
 * the ids along with them, and the slope is computed from that ordered pair. Equality and hashing
 * ignore the order of the ids.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace DTM.DTM.Markings
{
    internal class TriangleLine
    {
        public int Id1 { get; }
        public int Id2 { get; }
        public Point3d P1 { get; }
        public Point3d P2 { get; }
        public bool InvertedPoints { get; }
        public Calculations.Slope Slope { get; private set; }
        public ObjectId Text { get; set; }
        public Point3d TextPosition { get; set; }

        public TriangleLine(int id1, int id2, Point3d p1, Point3d p2)
        {
            Id1 = id1;
            Id2 = id2;
            P1 = p1;
            P2 = p2;

            // Equal X keeps the given order and leaves InvertedPoints false.
            if(p2.X < p1.X)
            {
                InvertedPoints = true;

                Id1 = id2;
                Id2 = id1;

                this.P1 = p2;
                this.P2 = p1;
            }

            Initialize();
        }

        private void Initialize()
        {

            Point3d p1 = P1;
            Point3d p2 = P2;

            Slope = Calculations.SlopeCalculation.Calculate(p1, p2);
        }

        public bool Equals(TriangleLine other)
        {
            if (other == null) return false;

            return (Id1 == other.Id1 && Id2 == other.Id2) || (Id1 == other.Id2 && Id2 == other.Id1);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (obj is TriangleLine triangle) return Equals(triangle);
            return false;
        }

        /// <summary>
        /// A sum of ids is symmetric, so (3, 7) and (7, 3) both hash as 10, which keeps hashing
        /// consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return (Id1 + Id2).GetHashCode();
        }
    }
}
