/*
 * Carries one switch, ApplyPipeOffset, as a settings object for label drawing.
 */
namespace SewageUtilities.PipeLabels;

public class DrawLabelSettings
{
    public bool ApplyPipeOffset { get; set; }
}
