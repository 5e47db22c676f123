/*
 * Declares styles for drawing axes and an interface that takes a minimum and maximum height and
 * maps a height to a System.Drawing color.
 */
using MyUtilities.Geometry;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows;
using System.Windows.Media;
using System.Drawing;

namespace WpfLibrary.Terrain3d
{
    public enum AxisDraw
    {
        Line, Cylinder, Corner
    }

    public interface IHeightColor
    { 
        void InitializeHeight(double minHeight, double maxHeight);
        System.Drawing.Color GetColor(double height);
    }
}
