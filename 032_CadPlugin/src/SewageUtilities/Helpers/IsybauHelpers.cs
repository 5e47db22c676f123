/*
 * Extension methods mapping an Isybau Punkt to and from a 3D point: Rechtswert to X, Hochwert to
 * Y, Punkthoehe to Z.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;

using MyUtilities.Geometry;

namespace SewageUtilities.Helpers;

public static class IsybauHelpers
{
    public static Point3d GetPoint3d(this Punkt p)
    {
        return new Point3d(p.Rechtswert, p.Hochwert, p.Punkthoehe);
    }

    public static void SetPoint3d(this Punkt p, Point3d pt)
    {
        p.Rechtswert = pt.X;
        p.Hochwert = pt.Y;
        p.Punkthoehe = pt.Z;
    }
}
