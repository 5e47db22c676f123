/*
 * Options for building aligned DTMs: which surfaces to draw, and the target height and reference
 * position for aligning them.
 */
namespace DTM.DTM.CreateDTM;

public class CreateDTMData
{
    public bool IsDrawn => DrawTop || DrawBottom;

    public bool DrawTop { get; set; }
    public bool DrawBottom { get; set; }

    public double AlignmentHeight { get; set; }
    public AlignmentPosition AlignmentPosition { get; set; }
}
