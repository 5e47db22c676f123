/*
 * A drawing back end that draws points, lines and strings at coordinates in a given IStyle. Each
 * of the three calls also has an overload that takes a DisplaySide.
 */
using Profiler.Enums;
using Profiler.Settings;


namespace Profiler.Drawing
{
    public interface IDrawer
    {
        void DrawPoint(double x, double y, IStyle style);
        void DrawLine(double x1, double y1, double x2, double y2, IStyle style);
        void DrawString(double x, double y, string s, IStyle style);

        void DrawPoint(double x, double y, IStyle style, DisplaySide side);
        void DrawLine(double x1, double y1, double x2, double y2, IStyle style, DisplaySide side);
        void DrawString(double x, double y, string s, IStyle style, DisplaySide side);

        
    }
}
