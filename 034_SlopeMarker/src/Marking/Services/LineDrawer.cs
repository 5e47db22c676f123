/*
 * Splits every second drawn line into a solid part and a separate short tail. The tail is drawn on
 * its own layer in the short-line colour.
 */
using CadPlugin.Common;
using SlopeMarker.Marking.Models;
using Teigha.Colors;
using Teigha.DatabaseServices;

namespace SlopeMarker.Marking.Services;

public class LineDrawer
{
    private TransactionWrapper _tw;
    private Color _colorLine;
    private Color _colorShortLine;
    private double _shortLineScale;
    private readonly LineManager _lineManager;
    private readonly List<LineWrapper> lines = new();

    public static string LayerShort = "1234_Lines_short";

    public LineDrawer(LineManager lineManager, TransactionWrapper tw, double shortLineScale = 0.5,
        System.Drawing.Color? colorLine = null, System.Drawing.Color? colorShortLine = null)
    {
        _tw = tw;
        _lineManager = lineManager;
        _shortLineScale = shortLineScale;
        _colorLine = Color.FromColor(colorLine ?? System.Drawing.Color.Black);
        _colorShortLine = Color.FromColor(colorShortLine ?? System.Drawing.Color.LightGray);

        CADLayerHelper.AddLayerIfDoesntExist(tw.Db, LayerShort);
    }

    /// <summary>
    /// Erased lines are skipped without flipping the toggle, so the alternation counts only live
    /// lines and starts with the second one. For example, with length 10 and scale 0.3, the line is
    /// cut back to 7 and a tail is drawn from 7 to 10. With scale 0.5, both parts are 5.
    /// </summary>
    public void DrawShortLines()
    {
        var drawShort = false;
        foreach (LineWrapper l in _lineManager.Lines)
        {
            var line = (Line)l;
            if (line.IsErased)
                continue;

            var endPoint = line.EndPoint;
            var vector = line.StartPoint.GetVectorTo(line.EndPoint);
            var normal = vector.GetNormal();
            var distance = drawShort ? vector.Length * (1 - _shortLineScale) : vector.Length;

            // For lines that are not split, distance equals the full length, so the end point
            // stays where it was.
            line.EndPoint = line.StartPoint + normal * distance;

            if (drawShort)
            {
                var shortLine = _tw.CreateEntity<Line>();
                shortLine.Layer = LayerShort;
                shortLine.EndPoint = endPoint;
                shortLine.StartPoint = endPoint - (normal * vector.Length * _shortLineScale);
                shortLine.Color = _colorShortLine;
            }

            drawShort = !drawShort;
        }
    }
}
