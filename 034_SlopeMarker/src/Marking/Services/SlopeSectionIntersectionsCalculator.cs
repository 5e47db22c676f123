using SlopeMarker.Marking.Models;
using SlopeMarker.Marking.Models.Core;
using SlopeMarker.Marking.Models.PlSections.Core;
using SlopeMarker.Marking.PointProcessors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Marking.Services;

/// <summary>
/// Samples one slope section at fixed steps along its higher side. For each sample it places a
/// DBPoint and asks IntersectionCalculator for the matching result. It numbers the result and
/// passes it to the adjust processor and the intersection processor. The collected results are then
/// drawn as short lines. NextPointIndex carries across calls, so point numbers keep increasing from
/// section to section.
/// </summary>
internal class SlopeSectionIntersectionsCalculator
{
    public int NextPointIndex { get; set; }
    public SlopeSection Section { get; }
    public MarkConfiguration config { get; }
    public SectionEntities SectionEntities { get; } = new();

    private IIntersectionProcessor? processor;

    private TransactionWrapper tw { get; }

    public SlopeSectionIntersectionsCalculator(SlopeSection section, MarkConfiguration config, TransactionWrapper tw, int startingPointIndex = 0)
    {
        Section = section;
        this.config = config;
        this.tw = tw;
        NextPointIndex = startingPointIndex;
    }

    public void CreateMarks(Func<IPlSection, IPlSection, ILineAdjustProcessor> createAdjustProcessor, Func<IIntersectionProcessor> createProcessor, LineDrawerService lineDrawer, IHeightManager heightManager, ISideManager sideManager)
    {
        // A previous processor is disposed before a new one is created, so repeated calls start
        // from fresh processor state.
        processor?.Dispose();
        processor = createProcessor();
        processor.Initialize(Section);

        var step = config.Step;
        IPlSection higher = Section.Higher;
        IPlSection lower = Section.Lower;
        // With an inverted source polyline, sampling runs along the lower side, and the
        // intersections are sought on the higher side.
        if (Section.InvertedSourcePolyline)
        {
            (higher, lower) = (lower, higher);
        }
        var results = new List<Result>();
        using (var intersection = new IntersectionCalculator(tw, higher, lower, sideManager))
        using (var adjust = createAdjustProcessor(higher, lower))
        {
            // Step must be positive for this loop to end. For example, a total distance of 10 with
            // step 3 samples 0, 3, 6 and 9; the end itself is never sampled.
            for (double offset = 0; offset < higher.TotalDistance; offset += step)
            {
                var point = higher.GetSlopePointAtDistance(offset);

                var dbPoint = tw.CreateEntity<DBPoint>();
                dbPoint.Position = point;

                var resultForPoint = intersection.GetIntersection(offset);
                resultForPoint.PointIndex = NextPointIndex++;
                // The same Result object goes to the adjust processor, the processor and the list.
                // Points adjusted later, when a following valid line arrives, are therefore
                // already in results by the time they are drawn.
                adjust.AddPoint(resultForPoint);
                processor.AddResult(resultForPoint);
                results.Add(resultForPoint);
            }
        }

        // The source ids are compared after any swap, so an inverted section can make this flag
        // false.
        var drawIntersectionLine = heightManager.GetHigher(Section).SourceId == higher.SourceId;
        lineDrawer.DrawShortLines(results, drawIntersectionLine);
    }
}
