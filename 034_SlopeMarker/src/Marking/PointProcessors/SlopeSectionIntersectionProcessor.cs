/*
 * Keeps one slope section and a transaction wrapper, and for each result without a found point
 * draws a small circle at its source point, recording the circle's id in the section's debug
 * entities. Initialize must run once before results arrive. Dispose erases every entity held in
 * allDrawnEntities and empties that list.
 */
using SlopeMarker.Marking.Models;
using SlopeMarker.Marking.Services;

using Teigha.DatabaseServices;

namespace SlopeMarker.Marking.PointProcessors
{
    /// <summary>
    /// Processes points
    /// </summary>
    internal class SlopeSectionIntersectionProcessor : IIntersectionProcessor, IDisposable
    {
        private readonly SectionEntities sectionEntites;
        private SlopeSection section { get; set; }
        private TransactionWrapper tw { get; }

        private readonly List<Entity> allDrawnEntities = [];

        public SlopeSectionIntersectionProcessor(TransactionWrapper tw, SectionEntities sectionEntites)
        {
            this.tw = tw;
            this.sectionEntites = sectionEntites;
        }

        public void Initialize(SlopeSection section)
        {
            // A second call throws NotSupportedException, even when the same section is passed
            // again.
            if (this.section != null)
            {
                throw new NotSupportedException("Section already set!");
            }
            this.section = section;
        }

        public void AddResult(Result result)
        {
            if (result.IsPointFound)
            {
            }
            else
            {
                // The circle of diameter 0.5 marks a sample that had no intersection.
                Circle circle = tw.CreateEntity<Circle>();
                circle.Center = result.SourcePoint.Point;
                circle.Diameter = 0.5;
                sectionEntites.DebugEntities.Add(circle.Id);
            }
        }

        public void Dispose()
        {
            //TW will dispose-> we must erase manually
            foreach (var e in allDrawnEntities)
            {
                e.Erase();
            }

            allDrawnEntities.Clear();
        }
    }
}
