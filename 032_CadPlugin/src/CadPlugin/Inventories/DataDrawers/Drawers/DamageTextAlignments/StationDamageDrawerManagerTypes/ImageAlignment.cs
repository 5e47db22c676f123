
/*
 * Two orientations for an image: horizontal, or perpendicular to the pipe.
 */
namespace CadPlugin.Inventories.DataDrawers.Drawers.DamageTextAlignments.StationDamageDrawerManagerTypes
{
    internal enum ImageAlignment
    {
        Horizontal,
        PerpendicularToPipe
    }
}
