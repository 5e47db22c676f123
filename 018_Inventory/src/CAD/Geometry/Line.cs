/*
 * Represents one edge between two points with an optional middle point, built either from existing
 * Points or from a Kante by converting its start, end and middle point.
 */
#region

using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;

#endregion

namespace Inventory.CAD.Geometry
{
    public class Line
    {
        public Point Start { get; set; }

        public Point End { get; set; }

        public Point Center { get; set; }


        public Line(Point start, Point end, Point center = null)
        {
            Start = start;
            End = end;
            Center = center;
        }

        public Line(Kante k)
        {
            Start = new Point(k.Start);
            End = new Point(k.Ende);
            // Center stays null when the Kante has no Mitte.
            if (k.Mitte != null)
                Center = new Point(k.Mitte);
        }
    }
}
