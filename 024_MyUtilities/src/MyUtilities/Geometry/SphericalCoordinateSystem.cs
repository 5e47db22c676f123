/*
 * Converts points between Cartesian and spherical coordinates about a chosen center.
 * Convert(Point3d) shifts the point by the negated center vector before measuring, and
 * Convert(SphericalPoint) adds the center back after computing, so the two undo each other for the
 * same center.
 */
using System;
using System.Security.Cryptography;

namespace MyUtilities.Geometry
{
    public struct SphericalPoint
    {
        public double R { get; set; }
        public double Theta { get; set; }
        public double Phi { get; set; }
        public SphericalPoint( double r, double theta, double phi)
        {

            Phi = phi;
            Theta = theta;
            R = r;
        }
    }

    public class SphericalCoordinateSystem
    {
        public Point3d Center { get; private set; }
        public Vector3d CenterVector { get; private set; }
        public SphericalCoordinateSystem(Point3d? center = null)
        {
            Center= center ?? new Point3d();
            CenterVector = Center.GetAsVector();
        }
        public SphericalPoint Convert(Point3d pt)
        {
            pt = pt.Add(CenterVector.Negate());
            // Points within 1E-08 of the center map to (0, 0, 0), which also keeps R from being
            // zero in the Acos division below.
            if (pt.GetAsVector().Length < 1E-08) return new SphericalPoint(0, 0, 0);
            SphericalPoint sp = new SphericalPoint();
            sp.R = pt.GetAsVector().Length;
            // Theta is the azimuth in the XY plane from +X, between -π and π. Phi is the polar
            // angle from +Z, between 0 and π. Example: (0, 0, 2) about the origin gives R=2,
            // Theta=0, Phi=0.
            sp.Theta = Math.Atan2(pt.Y, pt.X);
            sp.Phi = Math.Acos(pt.Z / sp.R);
            return sp;
        }
        public Point3d Convert(SphericalPoint sp)
        {
            double x;
            double y;
            double z;
            double sinPhi = Math.Sin(sp.Phi);
            x = sp.R * sinPhi * Math.Cos(sp.Theta);
            y = sp.R * sinPhi * Math.Sin(sp.Theta);
            z = sp.R * Math.Cos(sp.Phi);
            Point3d pt = new Point3d(x, y, z).Add(CenterVector);
            return pt;
        }
        public static SphericalCoordinateSystem Origin { get; } = new SphericalCoordinateSystem();
    }
}
