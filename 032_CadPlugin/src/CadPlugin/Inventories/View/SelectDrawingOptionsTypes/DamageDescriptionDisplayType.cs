/*
 * Damage description shown as text, or as an image placed horizontally or perpendicularly.
 */
namespace CadPlugin.Inventories.View.SelectDrawingOptionsTypes;

public enum DamageDescriptionDisplayType
{
    Text,
    ImageHorizontal,
    ImagePerpendicular
}
