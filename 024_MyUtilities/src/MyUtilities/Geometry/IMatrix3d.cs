/*
 * Exposes an underlying WPF Matrix3D through a read-only Source property.
 */
using System.Windows.Media.Media3D;

namespace MyUtilities.Geometry
{
    public interface IMatrix3d
    {
        System.Windows.Media.Media3D.Matrix3D Source { get; }
    }
}
