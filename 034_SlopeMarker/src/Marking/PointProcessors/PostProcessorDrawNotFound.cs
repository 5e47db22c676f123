/*
 * For every result without an intersection point, draws a circle of diameter 0.5 centred on its
 * source point and records the circle's id with the section entities as post-drawn; found results
 * get no marker.
 */
using System.Collections;
using Teigha.DatabaseServices;
using SlopeMarker.Markings.Services;
using SlopeMarker.Markings.Models.Calculations;
using SlopeMarker.Markings.Models;

namespace SlopeMarker.Marking.PointProcessors
{
    internal class PostProcessorDrawNotFound : IPostProcessorService
    {
        private TransactionWrapper tw { get; }

        private readonly List<Entity> allDrawnEntities = new();

        public PostProcessorDrawNotFound(TransactionWrapper tw)
        {
            this.tw = tw;
        }

        public void Apply(PathSection section, IEnumerable<LinePointResult> results, SectionEntities sectionEntities)
        {
            foreach (var result in results)
            {
                AddResult(section, result, sectionEntities);
            }
        }

        public void AddResult(PathSection section, LinePointResult result, SectionEntities sectionEntities)
        {
            if (result.IsPointFound)
                return;
            // Each call makes a new circle, so applying the same results twice draws duplicate
            // markers.
            var m = tw.CreateEntity<Circle>();
            m.Center = result.SourcePoint.Point;
            m.Diameter = 0.5;
            sectionEntities.AddPostDrawn(m.Id);
            
        }

        public void Dispose()
        {
            foreach (var entity in allDrawnEntities)
            {
                entity.Erase();
            }
            allDrawnEntities.Clear();
        }
    }
}
