/*
 * Draws a short line for each found result, from its source point to its intersection point, on
 * the configured short-line layer and colour, skipping points the DrawFilter rejects. Every second
 * drawn line is resized by ShortLineWidthScale along the same direction, anchored at the higher
 * side's end. Results without an intersection get a diagnostic circle when diagnostics are on. The
 * constructor creates the needed layers if missing and records them in the section's diagnostic
 * layers.
 */
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Models.Calculations;

using System.Windows.Media;

using Colors = Teigha.Colors;
using Teigha.DatabaseServices;
using CadPlugin.Common;
using Teigha.Geometry;

namespace SlopeMarker.Markings.Services
{
    internal class LineDrawerService
    {
        private const string DebugLayer = "123SlopeLine_debug_line_draw";

        private TransactionWrapper _tw;
        private SectionEntities sectionEntities;
        private PathConfig config;
        private PathSection section;

        public LineDrawerService(TransactionWrapper tw, PathConfig config,

            SectionEntities sectionEntities,
            PathSection section
            )
        {
            _tw = tw;
            this.config = config;

            // The short-line layer must exist before CreateEntity places lines on it in
            // DrawShortLines.
            CADLayerHelper.AddLayerIfDoesntExist(tw.Db, config.LayerShortLine);
            sectionEntities.DiagnosticLayers.Add(config.LayerShortLine);

            if (config.DrawDiagnostics)
            {
                CADLayerHelper.AddLayerIfDoesntExist(tw.Db, DebugLayer);
                sectionEntities.DiagnosticLayers.Add(DebugLayer);
            }

            this.sectionEntities = sectionEntities;
            this.section = section;
        }

        /// <param name="results"></param>
        /// <param name="filter"></param>
        public void DrawShortLines(List<LinePointResult> results, bool sourceIsHigher, DrawFilter filter, bool heightIs0 = false)
        {
            // even flips only after a line is drawn, so filtered or missing points do not break
            // the pattern: the first drawn line keeps its full length, the second is resized, and
            // so on.
            bool even = false;

            foreach (var result in results)
            {
                if (!filter.IsPointDrawn(section.Index, result.PointIndex))
                {
                    continue;
                }

                if (!result.IsPointFound)
                {
                    if (config.DrawDiagnostics)
                    {
                        Circle center = _tw.CreateEntity<Circle>();
                        center.Center = result.SourcePoint.Point;
                        center.Diameter = 0.5;
                        // Diagnostic circles go through AddDiagnostic, while drawn lines go
                        // through Add further down.
                        sectionEntities.AddDiagnostic(center.Id);
                    }


                    continue;
                }

                Line line = _tw.CreateEntity<Line>(config.LayerShortLine);

                line.Color = Colors.Color.FromColor(config.ShortLineColor);

                line.StartPoint = result.SourcePoint.Point;
                line.EndPoint = result.IntersectionPoint.Point;

                if (even)
                {
                    var normal = line.StartPoint.GetVectorTo(line.EndPoint).GetNormal();
                    // This value becomes the whole length of the resized line. For example, length
                    // 4 with scale 0.5 gives 2: a higher source keeps the start and puts the end 2
                    // units along the direction, otherwise the end stays and the start moves 2
                    // units back from it.
                    var additionalLength = line.Length * config.ShortLineWidthScale;

                    if (sourceIsHigher)
                    {
                        line.EndPoint = line.StartPoint.Add(normal * additionalLength);
                    }
                    else
                    {
                        line.StartPoint = line.EndPoint.Add(-normal * additionalLength);
                    }
                }

                // Flattening comes after resizing, so the scaled length is based on the 3D
                // segment.
                if (heightIs0)
                {
                    line.StartPoint = line.StartPoint.GetOnZ(0);
                    line.EndPoint = line.EndPoint.GetOnZ(0);
                }

                even = !even;
                sectionEntities.Add(line.Id);

            }
        }

    }
}
