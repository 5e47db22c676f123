/*
 * Converts one sewer-system record into a CAD-side object that holds its name and its geometry as
 * Point, Line and Polygon lists. Create is the only way to build one. It copies the record's
 * points, edges and polygons through the constructors of those classes, and GeometryData carries
 * the three resulting sequences.
 */
using Geometriedatens = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;


namespace Inventory.CAD.Geometry
{
    public class AbwasserObject
    {
        public string Name { get; private set; }
        public GeometryData Geometry { get; private set; }

        /// <summary>
        /// Private so that callers go through Create; it only prepares an empty GeometryData for
        /// Create to fill.
        /// </summary>
        private AbwasserObject()
        {
            Geometry = new GeometryData();
        }

        public static AbwasserObject Create(AbwassertechnischeAnlagen ab)
        {
            // Returns null instead of throwing when the record, its Geometrie or its
            // GeometrieDaten is missing, so callers must check the result.
            if(ab?.Geometrie == null || ab.Geometrie.GeometrieDaten == null) return null;
            Geometriedaten geom = ab.Geometrie.GeometrieDaten;

            AbwasserObject ao = new AbwasserObject();
            ao.Name = ab.Objektbezeichnung;

            List<Point> points = new List<Point>();
            List<Line> lines = new List<Line>();
            List<Polygon> polygons = new List<Polygon>();

            // A missing collection is skipped and leaves its list empty rather than null. A Point
            // constructor that throws for an unknown point attribute aborts the whole Create.
            if(geom.Punkts != null)
            {
                foreach (Geometriedatens.Punkt pt in geom.Punkts)
                {
                    Point poi = new Point(pt);
                    points.Add(poi);
                }
            }

          

            if(geom.Kantes != null)
            {
                foreach (Kante k in geom.Kantes)
                {
                    Line lin = new Line(k);
                    lines.Add(lin);
                } 
            }
            

           if(geom.Polygone != null)
            {
                foreach (Geometriedaten.Polygon s in geom.Polygone)
                {
                    Polygon polygon = new Polygon(s);
                    polygons.Add(polygon);
                }
            }
          

            

            ao.Geometry.Points = points;
            ao.Geometry.Lines = lines;
            ao.Geometry.Polygons = polygons;

            return ao;

        }
    }



    /// <summary>
    /// Plain holder whose properties stay null until Create assigns them.
    /// </summary>
    public class GeometryData
    {
        public IEnumerable<Point> Points { get; set; }
        public IEnumerable<Line> Lines { get; set; }
        public IEnumerable<Polygon> Polygons { get; set; }
    }
}
