/*
 * Maps each label text scale to a text height, and names S500 as the default scale.
 */
namespace SewageUtilities.PipeLabels;

public static class LabelTextScaleConverter
{
    public const LabelTextScale DefaultScale = LabelTextScale.S500;

    /// <summary>
    /// Heights grow with the scale, e.g. S1000 gives 1.6; any value outside the five named members
    /// gives 1.
    /// </summary>
    public static double GetTextSize(this LabelTextScale scale) => scale switch
    {
        LabelTextScale.S50 => 0.1,
        LabelTextScale.S100 => 0.2,
        LabelTextScale.S250 => 0.5,
        LabelTextScale.S500 => 0.8,
        LabelTextScale.S1000 => 1.6,
        _ => 1
    };
}
