/*
 * Represents a 3D coordinate with an optional PointType that converts to and from MyUtilities
 * Point3d and Isybau2015 Punkt records. The shorter constructors all chain into the four-argument
 * one, defaulting Z to 0 and the type to NotSet. The Punkt constructor reads Rechtswert, Hochwert
 * and Punkthoehe as X, Y and Z.
 */
#region

using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using MyLog;
using MyUtilities.Geometry;
using Point3d = MyUtilities.Geometry.Point3d;

#endregion

namespace Inventory.CAD.Geometry
{
    public class Point
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public PointType PointType { get; private set; }

        public Point(Point3d p) : this(p.X, p.Y, p.Z, PointType.NotSet)
        {
        }


        public Point(Point3d p, PointType pt) : this(p.X, p.Y, p.Z, pt)
        {
        }

        public Point(double x, double y) : this(x, y, 0, PointType.NotSet)
        {
        }

        public Point(double x, double y, PointType pt) : this(x, y, 0, pt)
        {
        }
        public Point(double x, double y, double z) : this(x, y, z, PointType.NotSet)
        {
        }

        public Point(double x, double y, double z, PointType pt)
        {
            X = x;
            Y = y;
            Z = z;
            PointType = pt;
        }

        public Point(Punkt p)
        {
            X = p.Rechtswert;
            Y = p.Hochwert;
            Z = p.Punkthoehe;

            // Rejects any point whose trimmed attribute name does not parse as a PointType,
            // logging a warning before throwing NotSupportedException.
            if (GetType(p.PunktattributAbwasser.Trim()) == null)
            {
                MyTraceSource.Warning($"Punktattributabwasser <{p.PunktattributAbwasser}> is not found!");
                throw new NotSupportedException("Point attribute does not exist! " + p.PunktattributAbwasser);
            }
        }

        #region Methods

        public void ApplyToPunkt3d(Punkt p)
        {
            p.Rechtswert = X;
            p.Hochwert = Y;
            p.Punkthoehe = Z;

            // The attribute is overwritten only for a set type, so a NotSet point keeps the
            // Punkt's existing attribute.
            if (PointType != PointType.NotSet)
                p.PunktattributAbwasser = PointType.ToString();
        }

        /// <summary>
        /// Writes X and Y only; Punkthoehe and the attribute are left untouched.
        /// </summary>
        public void ApplyToPunkt2d(Punkt p)
        {
            p.Rechtswert = X;
            p.Hochwert = Y;
        }

        public Point3d GetAsMyPoint3d()
        {
            return new Point3d(X, Y, Z);
        }

        /// <summary>
        /// Enum.TryParse here is case-sensitive and also accepts numeric strings, even ones no
        /// member defines. Any other unparsable text returns null.
        /// </summary>
        public static PointType? GetType(string s)
        {
            if (Enum.TryParse(s, out PointType t))
            {
                return t;
            }

            return null;
        }

        #endregion
    }

    internal static class PointExtensions
    {
        public static Point3d ToMyPoint3d(this Point p)
        {
            var pt = new Point3d(p.X, p.Y, p.Z);
            return pt;
        }

        public static Point ToPoint(this Point3d p, PointType pt = PointType.NotSet)
        {
            return new Point(p.X, p.Y, p.Z, pt);
        }
    }
}
