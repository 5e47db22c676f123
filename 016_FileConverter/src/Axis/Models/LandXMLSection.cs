/*
 * Serves as the base for one segment of an alignment axis: subclasses draw the segment geometry in
 * CreateInternal, and Create can add debug marks after it. Every instance takes an increasing
 * Index from a static counter when it is constructed. Geometry, stations and loaded values are
 * plain settable properties that callers such as the converters fill. When diagnostic drawing is
 * on, CreateSectionBorder draws a perpendicular tick and a label at each end, numbered through
 * IndexManager, and DrawDirections draws an arrow along each end direction.
 */
using CadPlugin.Common;
using FileConverter.Axis.Format.LandXML.Models;
using FileConverter.Models.LandXML;
using FileConverter.Services.Formats;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace FileConverter.Axis.Models
{
    internal abstract class LandXMLSection
    {
        /// <summary>
        /// Shared by every subclass and never reset in this class, so indices keep growing across
        /// all sections created in the process, starting at 0.
        /// </summary>
        private static int SharedIndex;

        public readonly int Index;

        public LandXMLSection()
        {
            Index = SharedIndex++;
        }

        public abstract LandXMLSectionType SectionType { get; }
        protected abstract void CreateInternal(TransactionWrapper tr, DrawData drawData);

        /// <summary>
        /// The segment is drawn first and the border only when drawData.DrawDiagnosticData is set,
        /// so indexManager is read only on the diagnostic path.
        /// </summary>
        public void Create(TransactionWrapper tr, DrawData drawData, IndexManager indexManager)
        {
            CreateInternal(tr, drawData);

            if (drawData.DrawDiagnosticData)
                CreateSectionBorder(tr, indexManager);
        }

        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public Vector3d StartDirection { get; set; }
        public Vector3d EndDirection { get; set; }
        public double StationStart { get; set; }
        public double StationEnd { get; set; }
        public double Length { get; set; }
        public double LoadedLength { get; set; }
        public double LoadedStartDir { get; set; }
        public double LoadedEndDir { get; set; }

        protected virtual string DisplayTextStart(string text) => text;
        protected virtual string DisplayTextEnd(string text) => text;

        protected void CreateSectionBorder(TransactionWrapper tw, IndexManager indexManager)
        {
            var absIndex = indexManager.GetAbsoluteIndexOfSection(this);
            var byTypeIndex = indexManager.GetTypeIndexOfSection(this);
            var totals = indexManager.TotalSections;
            var totalSections = indexManager.GetTotalSectionOf(SectionType);

            // The start tick is a half-unit line perpendicular to the start direction, rotated +90
            // degrees about Z, to the left of travel. For example, StartDirection (1,0,0) gives a
            // tick from StartPoint to StartPoint+(0,0.5,0).
            var line = tw.CreateEntity<Line>("123_Debug_Axis_SectionMarks");
            line.StartPoint = StartPoint;
            var dir = StartDirection;
            dir = dir.RotateBy(System.Math.PI / 2, Vector3d.ZAxis);
            var sizeVectorStart = dir.GetNormal() / 2;
            line.EndPoint = line.StartPoint.Add(sizeVectorStart);

            var text = tw.CreateEntity<DBText>("123_Debug_Axis_SectionMarks");
            text.Position = line.StartPoint;
            var strStart = $"Section start: {absIndex}/{totals} ({SectionType} - ByTypeIndex {byTypeIndex}/{totalSections})";
            strStart = DisplayTextStart(strStart);
            text.TextString = strStart;
            text.Height = 0.5;

            // The end tick is rotated -90 degrees, to the right of travel, and is one full unit
            // long, twice the length of the start tick.
            var lineEnd = tw.CreateEntity<Line>("123_Debug_Axis_SectionMarks");
            lineEnd.StartPoint = EndPoint;
            dir = EndDirection;
            dir = dir.RotateBy(-System.Math.PI / 2, Vector3d.ZAxis);
            var sizeVectorEnd = dir.GetNormal();
            lineEnd.EndPoint = lineEnd.StartPoint.Add(sizeVectorEnd);

            var textEnd = tw.CreateEntity<DBText>("123_Debug_Axis_SectionMarks");
            // The end label is moved back by the EndDirection vector, which is one unit before
            // EndPoint along the axis when the direction is normalised.
            textEnd.Position = lineEnd.StartPoint.Add(EndDirection.Negate());
            textEnd.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.Orange);
            var strEnd = $"Section end: {absIndex}/{totals} ({SectionType} - ByTypeIndex {byTypeIndex}/{totalSections})";
            strEnd = DisplayTextEnd(strEnd);
            textEnd.TextString = strEnd;
            textEnd.Height = 0.5;

            DrawDirections(tw);
        }

        /// <summary>
        /// Passed by ref to AddArrow but only read there; it carries the width used at the arrow's
        /// middle vertex.
        /// </summary>
        private struct ArrowSettings
        {
            public double arrowWidth;
        }

        private void DrawDirections(TransactionWrapper tw)
        {
            var dirLine = tw.CreateEntity<Polyline>("123_Debug_Axis_Directions_Start");
            var dirLineEnd = tw.CreateEntity<Polyline>("123_Debug_Axis_Directions_End");
            dirLineEnd.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.Orange);

            ArrowSettings arrow = new ArrowSettings();

            // The start arrow gets width 0.2 and the end arrow 0.3 in orange, which tells an end
            // arrow apart from the next section's start arrow at a shared point.
            arrow.arrowWidth = 0.2;
            AddArrow(dirLine, StartPoint, StartDirection, ref arrow);
            arrow.arrowWidth = 0.3;
            AddArrow(dirLineEnd, EndPoint, EndDirection, ref arrow);
        }

        private static void AddArrow(Polyline dirLine, Point3d start, Vector3d dir, ref ArrowSettings settings)
        {
            var points = new List<Point2d>();

            // Three collinear points are built: the shaft covers 70% of the direction vector and
            // the head the remaining 30%, so the arrow length scales with the magnitude of dir.
            // The middle vertex receives settings.arrowWidth and 0, the values that shape the head
            // segment.
            var arrowHeadWidth = 1;

            points.Add(start.To2d());
            points.Add(points.Last().Add(dir.To2d() * 0.7 * arrowHeadWidth));
            points.Add(points.Last().Add(dir.To2d() * 0.3 * arrowHeadWidth));

            dirLine.AddPoints(new PolylineVertex<Point2d>(points[0], 0),
                new PolylineVertex<Point2d>(points[1], settings.arrowWidth, 0),
                new PolylineVertex<Point2d>(points[2], bulge: 0)
                );
        }
    }
}
