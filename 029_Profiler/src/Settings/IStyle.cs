/*
 * Settable point or line color and size, plus text color and size, used by every IDrawer call.
 */
using System.Drawing;

namespace Profiler.Settings
{
    public interface IStyle
    {
        Color Color { get; set; }
        int Size { get; set; }
        Color TextColor { get; set; }
        int TextSize { get; set; }
    }
}
