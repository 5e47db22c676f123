/*
 * Extra pipe line styles: none, single line width, or double variants with fill.
 */
namespace CadPlugin.Inventories.View.SelectDrawingOptionsTypes;

public enum AdditionalPipeLinetype
{
    None,
    SingleLineWidthWidth,
    Double,
    DoubleFilledMiddle,
    DoubleFilledAll
}
