/*
 * Draws an annotation at a given point. A multiline text shows the index, the ignored-point count
 * and the caller's extra lines. When the mark manager enables it for that index, gray lines and
 * labels also lead out to each ignored point, giving the reason it was skipped.
 */
using System.Drawing;

using Teigha.DatabaseServices;

using SlopeMarker.Marking.Services;

namespace SlopeMarker.Models;

internal class ShortLineAction : IShortLineAction
{
    private MarkGroupManager markMgr;

    public ShortLineAction(MarkGroupManager markMgr)
    {
        this.markMgr = markMgr;
    }

    public void Run(TransactionWrapper tw, ShortLineDrawParams data, string[] lines)
    {
        var mt = tw.CreateEntity<MText>();

        mt.Location = data.Point;
        mt.TextHeight = .05;

        // Example: index 7, two ignored points and lines ["a"] give the contents "7\nIgnored
        // points: 2\na", and a null ignored list counts as 0.
        var linesToAdd = new List<string>();
        linesToAdd.Add($"{data.Index}");
        linesToAdd.Add($"Ignored points: {data.IgnoredPoints?.Count ?? 0}");
        linesToAdd.AddRange(lines);

        var content = string.Join("\n", linesToAdd);
        mt.Contents = content;

        if (markMgr.DisplayAlgorithmForIndex(data.Index) &&
            data.IgnoredPoints is not null)
        {
            for (int i = 0; i < data.IgnoredPoints.Count; i++)
            {
                var item = data.IgnoredPoints[i];
                var l = tw.CreateEntity<Line>();
                l.Color = Teigha.Colors.Color.FromColor(Color.Gray);
                l.StartPoint = data.Point;
                l.EndPoint = item.Point;

                var mtEmphasized = tw.CreateEntity<DBText>();
                mtEmphasized.Color = l.Color;
                mtEmphasized.Height = .04;
                mtEmphasized.Position = l.EndPoint;
                // The label number is the point's position in IgnoredPoints, so the labels read
                // "(Pt. 0) ...", "(Pt. 1) ..." in list order.
                mtEmphasized.TextString = $"(Pt. {i}) {item.Reason}";
            }
        }
    }
}
