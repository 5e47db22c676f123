/*
 * Contract for sources that raise an event carrying a cursor point.
 */
using Teigha.Geometry;

namespace CadPlugin.Common
{
    public interface ICursorScreenMovement
    {
        public event Action<Point3d> CursorMoved;
    }
}
