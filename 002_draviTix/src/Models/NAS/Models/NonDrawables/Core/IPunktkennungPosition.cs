/*
 * Gives a model a settable position that is null when no point is set.
 */
using MyUtilities.Geometry;

namespace _draviTix.Models.NAS.Models.NonDrawables.Core
{
    public interface IPunktkennungPosition
    {
        Point3d? Position { get; set; }

    }
}
