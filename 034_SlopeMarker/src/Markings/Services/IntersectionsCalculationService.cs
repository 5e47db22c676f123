/*
 * Samples a path section's source polyline at fixed distance steps and asks an
 * IntersectionCalculator for the intersection at each sampled distance. Each result gets a running
 * index taken from LastPointIndex, so several calls share one continuous numbering. With
 * diagnostics on, a DBPoint is also drawn at every sample point.
 */
using SlopeMarker.Markings.Calculations;

using SlopeMarker.Markings.Extensions;
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Models.Calculations;

using Bricscad.ApplicationServices;

using Teigha.DatabaseServices;

namespace SlopeMarker.Markings.Services
{
    internal class IntersectionsCalculationService
    {
        public int StartPointIndex { get; set; }
        public int LastPointIndex { get; set; }
        /// <summary>
        /// For example, StartPointIndex 0 and twelve sampled points leave LastPointIndex at 12,
        /// giving 12.
        /// </summary>
        public int TotalPoints => LastPointIndex - StartPointIndex;

        public List<LinePointResult> CalculateFor(TransactionWrapper tw, double step, PathSection section, PathSectionSide fromSide, SectionEntities sectionEntities, bool diagnosticsOn = false)
        {
            var sourceSection = section.GetSourcePlSection(fromSide);

            var results = new List<LinePointResult>();

            using (var calculator = new IntersectionCalculator(tw, section, fromSide))
            {
                // Samples lie at 0, step, 2*step and so on, strictly below TotalDistance; a length
                // of 10 with step 3 gives 0, 3, 6 and 9, so the end point is not sampled. Step
                // must be positive for d to advance.
                for (double d = 0; d < sourceSection.TotalDistance; d += step)
                {
                    var sampleSlopePoint = sourceSection.GetSlopePointAtDistance(d);

                    if (diagnosticsOn)
                    {
                        DBPoint center = tw.CreateEntity<DBPoint>();
                        center.Position = sampleSlopePoint;
                        sectionEntities.AddDiagnostic(center);
                    }
                    
                    LinePointResult result = calculator.GetIntersection(d);
                    // Post-increment gives this result the current counter value and then advances
                    // it, so the next call continues numbering where this one stopped.
                    result.PointIndex = LastPointIndex++;
                    results.Add(result);
                }

                return results;
            }

        }

    }
}
