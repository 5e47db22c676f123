/*
 * Draws a diagnostic picture of an imported axis. Three debug layers are made sure to exist. One
 * polyline is then shared by every section in TempSections, each appending its points to it and
 * adding helpers and marks to one collector. At the end, the collected entities are moved onto
 * their layers.
 */
using Bricscad.ApplicationServices;

using CadPlugin.Common;

using Klotoida.Axis.Format.LandXML.Models;
using Klotoida.Axis.Models;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using acApp = Bricscad.ApplicationServices.Application;
using acDoc = Bricscad.ApplicationServices.Document;

namespace Klotoida.Axis.Format.LandXML
{
    internal class LandXMLDiagnosticDrawer
    {
        public const string DiagnosticLayerPl = "123_Debug_Axis_PL";
        public const string DiagnosticLayerHelper = "123_Debug_Axis_Helpers";
        public const string DiagnosticLayerMarks = "123_Debug_Axis_Marks";
        public static void Draw(acDoc doc, LandXMLAxisImport axis)
        {
            // Done before the transaction so the Layer assignments below name layers that already
            // exist.
            CADLayerHelper.AddLayerIfDoesntExist(doc.Database, DiagnosticLayerPl);
            CADLayerHelper.AddLayerIfDoesntExist(doc.Database, DiagnosticLayerHelper);
            CADLayerHelper.AddLayerIfDoesntExist(doc.Database, DiagnosticLayerMarks);
            using (var tr = doc.StartTransaction())
            {
                SectionDiagnosticObjects objects = new SectionDiagnosticObjects();
                // Created once on the polyline layer, so each section's points follow those of the
                // section before it in list order.
                Polyline temp = tr.CreateEntity<Polyline>(DiagnosticLayerPl);
                foreach (var item2 in axis.TempSections)
                {
                    item2.Create(tr, temp, objects);
                }

                foreach (var item in objects.HelperEntities) item.Layer = DiagnosticLayerHelper;
                foreach (var mark in objects.Marks) mark.Layer = DiagnosticLayerMarks;
            }
        }
    }
}
