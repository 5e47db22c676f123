/*
 * Drawing scale options, ordered from _5000 down to _250.
 */
namespace CadPlugin.Inventories.View.SelectDrawingOptionsTypes;

public enum Scale
{
    _5000,
    _1000,
    _500,
    _250
}
