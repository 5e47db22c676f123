/*
 * Builds a polygon of Lines from an Isybau2015 polygon record, converting each Kante into a Line
 * and deriving PolygonType from the numeric PolygonArt.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Point3d = MyUtilities.Geometry.Point3d;



namespace Inventory.CAD.Geometry
{
    public class Polygon
    {
        public IEnumerable<Line> Lines { get; private set; }
        public PolygonType PolygonType { get; set; }

        public Polygon(Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedaten.Polygon p)
        {
            PolygonType = GetType(p.PolygonArt).Value;
            List<Line> lines = new List<Line>();
            foreach (Kante kante in p.Kantes)
            {
                Line l = new Line(kante);
                lines.Add(l);
            }

            Lines = lines;
        }

        public static PolygonType? GetType(int i)
        {
            // Only 1, 2 and 3 are accepted, and the value is shifted down by one before the cast,
            // so 1 maps to enum value 0 and 3 to 2. Any other value throws and aborts the Polygon
            // constructor.
            if (i < 1 || 3 < i) throw new ArgumentOutOfRangeException("Polygon type must be 1, 2 or 3. Current: " + i);

            return ((PolygonType)(i - 1));
        }
    }
}
