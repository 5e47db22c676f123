/*
 * Base for imported axis sections. Create first lets the subclass append its geometry to the
 * shared polyline. It then always adds start and end ticks and a label to the collector's Marks.
 */
using Klotoida.Axis.Format.LandXML.Models;

using System;

using Teigha.DatabaseServices;
using Teigha.Geometry;
namespace Klotoida.Axis.Models
{
    internal abstract class LandXMLSectionElementWrapper
    {
        public abstract LandXMLSectionType SectionType { get; }

        protected abstract void CreateInternal(TransactionWrapper tr, Polyline temp, SectionDiagnosticObjects objects);

        public ImportDataStructure Data { get; }
        public LandXMLSectionElementWrapper(ImportDataStructure data)
        {
            Data = data;
        }
        public void Create(TransactionWrapper tr, Polyline temp, SectionDiagnosticObjects objects)
        {
            this.CreateInternal(tr, temp, objects);
            this.CreateSectionBorder(tr, objects);
        }
        protected void CreateSectionBorder(TransactionWrapper tw, SectionDiagnosticObjects objects)
        {
            var startLine = tw.CreateEntity<Line>();
            startLine.StartPoint = Data.FirstPoint.To3d();
            // Start tick is DirectionFirst turned +90° and normalized, then halved, so direction
            // (1,0) gives (0,0.5): a 0.5-unit tick to the left.
            var dir = Data.DirectionFirst.RotateBy(Math.PI * 0.5).GetNormal() / 2.0;
            startLine.EndPoint = startLine.StartPoint.Add(dir.To3d());

            var txt = tw.CreateEntity<DBText>();
            txt.Position = startLine.StartPoint;
            txt.TextString = $"Section: {Data.LoadIndex} ({this.SectionType} - ByTypeIndex {Data.LoadIndexType})";
            txt.Height = 0.5;

            var endLine = tw.CreateEntity<Line>();
            endLine.StartPoint = Data.EndPoint.To3d();
            // End tick turns DirectionSecond by -90° at unit length, so (1,0) gives (0,-1): a
            // 1-unit tick to the right, unlike the start tick in side and length.
            dir = Data.DirectionSecond.RotateBy(-Math.PI * 0.5).GetNormal();
            endLine.EndPoint = endLine.StartPoint.Add(dir.To3d());

            objects.Marks.Add(startLine);
            objects.Marks.Add(endLine);
            objects.Marks.Add(txt);
        }
    }
}
