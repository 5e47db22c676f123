/*
 * Drawing view mode: plain 2D, 3D, or visual 3D.
 */
namespace CadPlugin.Inventories.View.SelectDrawingOptionsTypes;

public enum DrawView
{
    View2d,
    View3d,
    ViewVisual3d
}
