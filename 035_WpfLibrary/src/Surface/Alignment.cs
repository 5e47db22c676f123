/*
 * Names nine anchor positions, three rows from top to bottom, each with left, centre and right.
 */
using MyUtilities.Geometry;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows;

namespace WpfLibrary.Surface
{
    public enum Alignment
    {
        TopLeft, TopCenter, TopRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        BottomLeft, BottomCenter, BottomRight
    }
}
