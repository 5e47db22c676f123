/*
 * Any object that can render itself through a given IDrawer.
 */
namespace Profiler.Drawing
{
    public interface IDrawable
    {
        void Draw(IDrawer drawer);
    }
}
