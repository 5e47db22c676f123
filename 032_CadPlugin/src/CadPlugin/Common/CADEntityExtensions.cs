using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    /// <summary>
    /// Polyline heights and text boxes as the inventory drawers read them.
    /// </summary>
    public static class CADEntityExtensions
    {
        /// <summary>Moves every vertex to height z.</summary>
        public static void SetZ(this Polyline3d pline, Transaction tr, double z)
        {
            foreach (ObjectId id in pline)
            {
                var v = tr.GetObjectWrite<PolylineVertex3d>(id);
                v.Position = new Point3d(v.Position.X, v.Position.Y, z);
            }
        }

        /// <summary>Plan box of the extents: X,Y is the upper-left corner (e.g. (0,0)-(4,3) gives X 0, Y 3, width 4, height 3).</summary>
        public static MyUtilities.Geometry.Rectangle<double> ToRectangle(this Extents3d ext)
            => new MyUtilities.Geometry.Rectangle<double> { X = ext.MinPoint.X, Y = ext.MaxPoint.Y, Width = ext.MaxPoint.X - ext.MinPoint.X, Height = ext.MaxPoint.Y - ext.MinPoint.Y };

    }
}
