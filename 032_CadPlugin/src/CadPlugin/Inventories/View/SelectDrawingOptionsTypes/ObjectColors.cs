/*
 * Basis for object colouring: none, by status, or by owner.
 */
namespace CadPlugin.Inventories.View.SelectDrawingOptionsTypes;

public enum ObjectColors
{
    None,
    Status,
    Owner
}
