/*
 * One rectangular cell of the terrain grid together with the triangles assigned to it; it tells
 * whether a point lies in the cell and which of its triangles contains that point.
 */
using System.Collections.Generic;

namespace CadPlugin.KHNeu.Models.DTMs
{
    public class DTMSection
    {
        #region Public properties

        public MyUtilities.Geometry.Rectangle<double> Boundary { get; set; }
        public List<Triangle> Triangles { get; } = new();

        #endregion

        #region Public methods

        public bool IsInside(MyUtilities.Geometry.Point3d p) => IsInsideX(p) && IsInsideY(p);
        public bool IsInsideX(MyUtilities.Geometry.Point3d p) => Boundary.X <= p.X && p.X <= Boundary.X + Boundary.Width;
        /// <summary>
        /// Boundary.Y is the top edge and the cell extends Width downward. With X=10, Y=50 and
        /// Width=20 the cell covers X 10..30 and Y 30..50, edges included.
        /// </summary>
        public bool IsInsideY(MyUtilities.Geometry.Point3d p) => Boundary.Y - Boundary.Width <= p.Y && p.Y <= Boundary.Y;

        public Triangle FindTriangle(MyUtilities.Geometry.Point3d p)
        {
            if (!IsInside(p))
                return null;

            foreach (var t in Triangles)
            {
                if (t.IsPointInside(p))
                    return t;
            }
            return null;
        }

        #endregion
    }
}
