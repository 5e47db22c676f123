/*
 * Names the turning sense of a helix, with clockwise as zero.
 */
namespace CadPlugin.Common
{
    public enum HelixDirection
    {
        Clockwise = 0,
        Counterclockwise = 1
    }
}
