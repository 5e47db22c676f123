/*
 * Three destinations a drawing can target: SELECTION, CONSTRUCTION or SCALE.
 */
namespace Profiler.Drawing
{
    internal enum DrawDestination
    {
        SELECTION, CONSTRUCTION, SCALE
    }
}
