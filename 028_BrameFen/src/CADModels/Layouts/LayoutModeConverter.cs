/*
 * Maps each of the four layout modes to a short string key and back. A mode outside the switch
 * gives an empty string, and any unknown string, including the empty one, reads back as Layout2d.
 */
namespace BrameFen.CADModels.Layouts;

internal class LayoutModeConverter
{
    public static string ToString(LayoutModes mode)
    {
        string s = "";
        switch (mode)
        {
            case LayoutModes.Layout2d:
                s = "l2d"; break;
            case LayoutModes.Layout3d:
                s = "l3d"; break;
            case LayoutModes.Layout3dVisual:
                s = "visual"; break;
            case LayoutModes.DIN:
                s = "din"; break;
        }
        return s;
    }

    public static LayoutModes FromString(string s)
    {
        // Layout2d is the result for every string not matched below.
        LayoutModes mode = LayoutModes.Layout2d;
        switch (s)
        {
            case "l2d":
                mode = LayoutModes.Layout2d; break;
            case "l3d":
                mode = LayoutModes.Layout3d; break;
            // "visual" reads back as Layout3dVisual, so Layout3dVisual survives a round trip.
            case "visual":
                mode = LayoutModes.Layout3dVisual; break;
            case "din":
                mode = LayoutModes.DIN; break;
        }
        return mode;
    }
}
