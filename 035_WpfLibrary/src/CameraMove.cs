/*
 * Declares up-axis and orbit-direction choices and an interface whose one method takes an orbit
 * direction.
 */
using System.Windows;
using System.Windows.Media.Media3D;

namespace WpfLibrary
{
    public enum UpAxis
    {
        AxisY, AxisZ
    }

    public enum CameraOrbit
    {
        Clockwise, CounterClockwise,
        Up, Down,
    }

    public interface ICameraMove
    {
        void Orbit(CameraOrbit orbit);
    }
}
