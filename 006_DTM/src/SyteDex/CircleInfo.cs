/*
 * Stores a circle as a center and a radius. It keeps a 3D and a 2D copy of the center in step, so
 * either form can be read. It can also build a 2D circular arc from the 2D center.
 */
using System;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Utility;

namespace SyteDex
{
    [Serializable]
    public class CircleInfo
    {
        private Point3d _centerPoint;
        /// <summary>
        /// Setting either center property rewrites the other through Helper, so the two fields
        /// always describe the same center. The constructor fills both fields directly in the same
        /// way.
        /// </summary>
        public Point3d CenterPoint
        {
            get => _centerPoint;
            set
            {
                _centerPoint = value;
                _centerPoint2D = Helper.ToPoint2d_Em(value);
            }
        }

        private Point2d _centerPoint2D;
        public Point2d CenterPoint2D
        {
            get => _centerPoint2D;
            set
            {
                _centerPoint2D = value;
                _centerPoint = Helper.ToPoint3d_Em(value);
            }
        }

        /// <summary>
        /// Radius is a plain field with no checks, so a zero or negative value reaches
        /// GetCircularArc2d unchanged.
        /// </summary>
        public double Radius;



        public CircleInfo(Point3d center, double radius)
        {
            _centerPoint = center;
            _centerPoint2D = Helper.ToPoint2d_Em(center);
            Radius = radius;
        }



        public CircularArc2d GetCircularArc2d()
        {
            CircularArc2d arc = new CircularArc2d(CenterPoint2D, Radius);
            return arc;
        }

    }
}
