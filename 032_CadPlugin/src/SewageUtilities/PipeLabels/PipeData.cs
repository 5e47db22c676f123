/*
 * Models a pipe for labelling: its material, diameter, endpoints, lengths, and the text scale and
 * layer its label uses. Setting either endpoint, or both at once through SetPoint, recomputes the
 * slope in per mille and copies the endpoints into the label position. This keeps the slope and
 * the label position in step with the points. The pressure and connection subclasses differ only
 * in which text provider GetText hands the pipe to.
 */
using CadPlugin.Common;
using CadPlugin.SewageHelpers;
using SewageUtilities.PipeLabels.LabelPositions;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageUtilities.PipeLabels;

public enum LabelTextScale
{
    S50,
    S100,
    S250,
    S500,
    S1000
}

public class PipeData
{
    public string Material { get; set; }
    public double Diameter { get; set; }

    public Point3d StartPoint
    {
        get => _start;
        set
        {
            _start = value;
            refresh();
        }
    }

    public Point3d EndPoint
    {
        get => _end;
        set
        {
            _end = value;
            refresh();
        }
    }

    /// <summary>
    /// Both lengths are plain values set by callers; they are not recomputed when the endpoints
    /// change.
    /// </summary>
    public double Length3d { get; set; }
    public double Length2d { get; set; }
    public double SlopePermill { get; private set; }

    public void SetPoint(Point3d start, Point3d end)
    {
        _start = start;
        _end = end;
        refresh();
    }

    private void refresh()
    {
        // SlopePercent times 10 turns percent into per mille, e.g. 1.5 % becomes 15.
        SlopePermill = PipeSlope.CreateFromPoints(_start.FromCADPoint(), _end.FromCADPoint()).SlopePercent * 10;
        LabelPosition.Start = StartPoint;
        LabelPosition.End = EndPoint;
    }

    public static string DefaultLayer = "123_Rohre_Beschriftung";
    public string Layer { get; set; } = DefaultLayer;

    private Point3d _start = default;
    private Point3d _end = default;

    /// <summary>
    /// refresh writes the endpoints into whichever object is assigned here, so a replacement
    /// assigned later only receives them on the next point change.
    /// </summary>
    public ILabelPosition LabelPosition { get; set; } = new PipeLabelLine(is2d: false);

    /// <summary>
    /// Defaults to S250, not the converter's DefaultScale of S500.
    /// </summary>
    public LabelTextScale Scale { get; set; } = LabelTextScale.S250;

    public virtual IEnumerable<SingleText> GetText() => IPipeLabelTexts.NormalPipeText.Instance.GetTexts(this);
}

public class PipeDataPressure : PipeData
{
    public double PipePressure { get; set; } = 0;

    public override IEnumerable<SingleText> GetText() => IPipeLabelTexts.PressuredPipeText.Instance.GetTexts(this);
}

public class PipeDataConnection : PipeData
{
    public override IEnumerable<SingleText> GetText() => IPipeLabelTexts.ConnectionPipeText.Instance.GetTexts(this);
}
