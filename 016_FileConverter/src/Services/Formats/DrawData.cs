/*
 * Carries the drawing state for one axis while its sections are drawn. It holds the final
 * polyline, an optional diagnostic polyline for raw points, and the per-section polylines that are
 * later merged into the final one.
 */
using FileConverter.Axis.Models;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace FileConverter.Services.Formats
{
    internal class DrawData
    {
        public DrawData(Polyline pointsPl, Polyline finalPl, bool drawDiagnostics)
        {
            PointsPl = pointsPl;
            FinalPl = finalPl;
            DrawDiagnosticData = drawDiagnostics;
        }

        /// <summary>
        /// Kept in insertion order; the drawer joins the pieces in this same order.
        /// </summary>
        private List<(LandXMLSection, Polyline)> entities { get; } = new List<(LandXMLSection, Polyline)>();

        public bool DrawDiagnosticData { get; private set; }

        public bool IsPointsPlDrawn => PointsPl != null;
        public bool IsFinalPlDrawn => FinalPl != null;

        public Polyline PointsPl { get; private set; }
        public Polyline FinalPl { get; private set; }

        public IEnumerable<(LandXMLSection, Polyline)> FinalEntites => entities;

        /// <summary>
        /// Diagnostic points go onto PointsPl as 2D vertices; calling this with diagnostics off
        /// throws NotSupportedException.
        /// </summary>
        public void AddPoints(params Point3d[] points)
        {
            if (DrawDiagnosticData == false)
            {
                throw new System.NotSupportedException("Diagnostics not activated!");
            }

            PointsPl.AddPoints(points.Select(x => x.To2d()).ToArray());
        }

        public void AddFinalEntity(LandXMLSection section, Polyline e)
        {
            entities.Add((section, e));
        }
    }
}
