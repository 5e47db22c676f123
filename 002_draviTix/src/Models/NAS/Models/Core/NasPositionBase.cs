/*
 * Drawable base for items placed at a single optional 3D point, where null means no position.
 */
using MyUtilities.Geometry;

namespace _draviTix.Models.NAS.Models.Core
{
    public abstract class NASPositionBase : Drawable
    {
         public Point3d? Position { get; set; }
    }
}
