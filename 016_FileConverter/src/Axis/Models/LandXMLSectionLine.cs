/*
 * Draws a straight alignment section as a two-vertex polyline from StartPoint to EndPoint,
 * flattened to 2D, and registers it with DrawData as the section's final entity; in diagnostic
 * mode both endpoints are also added as marker points.
 */
using FileConverter.Axis.Format.LandXML.Models;
using FileConverter.Services.Formats;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace FileConverter.Axis.Models
{
    internal class LandXMLSectionLine : LandXMLSection
    {
        public override LandXMLSectionType SectionType => LandXMLSectionType.Line;

        public LandXMLSectionLine() : base()
        {
        }

        protected override void CreateInternal(TransactionWrapper tr, DrawData drawData)
        {
            var pl = tr.CreateEntity<Polyline>();
            pl.AddPoints(StartPoint.To2d(), EndPoint.To2d());
            drawData.AddFinalEntity(this, pl);

            if (drawData.DrawDiagnosticData)
            {
                drawData.AddPoints(StartPoint, EndPoint);
            }
        }
    }
}
