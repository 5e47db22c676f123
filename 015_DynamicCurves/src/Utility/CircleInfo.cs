/*
 * Holds a circle as a center and radius, keeping a 3D and a 2D copy of the center in step so that
 * either one can be set, and builds a 2D circular arc from the 2D center and the radius.
 */
namespace Utility
{
    [System.Serializable]
    public class CircleInfo
    {
        private Teigha.Geometry.Point3d _centerPoint;
        public Teigha.Geometry.Point3d CenterPoint
        {
            get
            {
                return _centerPoint;
            }
            set
            {
                _centerPoint = value;
                // Refreshing the 2D copy here keeps GetCircularArc2d from using a stale center.
                _centerPoint2D = Helper.ToPoint2d_Em(value);
            }
        }

        private Teigha.Geometry.Point2d _centerPoint2D;
        public Teigha.Geometry.Point2d CenterPoint2D
        {
            get
            {
                return _centerPoint2D;
            }
            set
            {
                _centerPoint2D = value;
                _centerPoint = Helper.ToPoint3d_Em(value);
            }
        }

        public double Radius;

        public CircleInfo(Teigha.Geometry.Point3d center, double radius)
        {
            _centerPoint = center;
            // Both fields are filled directly because the constructor does not go through the
            // property setters.
            _centerPoint2D = Helper.ToPoint2d_Em(center);

            Radius = radius;
        }

        public Teigha.Geometry.CircularArc2d GetCircularArc2d()
        {
            Teigha.Geometry.CircularArc2d arc = new Teigha.Geometry.CircularArc2d(CenterPoint2D, Radius);

            return arc;
        }
    }
}
