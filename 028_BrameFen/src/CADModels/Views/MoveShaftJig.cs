/*
 * Previews moving a shaft that is connected to two fixed points. The constructor commits a red
 * circle and a cross to the drawing to mark the shaft's old position. While dragging, DrawEntities
 * draws a line from each fixed point to the shaft's rim and the shaft circle at the cursor.
 * Dispose erases the markers, so the caller has to dispose the jig to remove them.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common.CAD;
using System;
using Document = Bricscad.ApplicationServices.Document;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;


namespace BrameFen.CADModels.Views
{
    internal class MoveShaftJig : DrawJigBase, IDisposable
    {
        private double shaftDiameter { get; }

        /// <summary>
        /// Fixed point 
        /// </summary>
        private Point3d fixedStart { get; }

        /// <summary>
        ///  Fixed point 
        /// </summary>
        private Point3d fixedEnd { get; }
        private ObjectId[] oldPositionIds { get; }
        Document doc;

        public MoveShaftJig(Document doc, Point3d startPosition, double shaftDiameter, Point3d fixedStart, Point3d fixedEnd) : base(startPosition)
        {
            this.doc = doc;
            this.shaftDiameter = shaftDiameter;
            this.fixedStart = fixedStart;
            this.fixedEnd = fixedEnd;

            using (var tw = doc.StartTransaction())
            {
                var circle = tw.CreateEntity<Circle>();
                circle.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.Red);
                circle.Center = startPosition;
                // The marker is 10% larger than the shaft so it stays visible around it; a
                // diameter of 1.0 gives 1.1.
                circle.Diameter = shaftDiameter * 1.1;
                circle.LineWeight = LineWeight.LineWeight035;

                var line1 = tw.CreateEntity<Line>();
                line1.Color = circle.Color;
                line1.LineWeight = circle.LineWeight;

                // Each arm starts one diameter from the centre along a diagonal and runs two
                // diameters across, so both arms pass through the centre and form an X of length 2
                // × diameter.
                line1.StartPoint = circle.Center + new Vector3d(-1, 1, 0).GetNormal() * shaftDiameter;
                line1.EndPoint = line1.StartPoint + new Vector3d(1, -1, 0).GetNormal() * 2 * shaftDiameter;

                var line2 = tw.CreateEntity<Line>();
                line2.Color = circle.Color;
                line2.LineWeight = circle.LineWeight;

                line2.StartPoint = circle.Center + new Vector3d(1, 1, 0).GetNormal() * shaftDiameter;
                line2.EndPoint = line2.StartPoint + new Vector3d(-1, -1, 0).GetNormal() * 2 * shaftDiameter;

                // Kept so that Dispose can erase exactly these three markers.
                oldPositionIds = new[] { circle.Id, line1.Id, line2.Id };
                tw.Commit();
            }
        }

        protected override void DrawEntities(Vector3d moveFromLastPoint, Matrix3d transformFromLastPoint, WorldGeometry draw)
        {
            var start = fixedStart.GetVectorTo(CurrentPosition);
            var end = fixedEnd.GetVectorTo(CurrentPosition);
            // Shortened by the radius so the line ends at the circle's edge; a distance of 5 with
            // diameter 1 gives length 4.5. Within one radius of a fixed point the factor turns
            // negative and the line points the other way.
            start = start.GetNormal().MultiplyBy(start.Length - shaftDiameter / 2);
            end = end.GetNormal().MultiplyBy(end.Length - shaftDiameter / 2);
            draw.WorldLine(fixedStart, fixedStart.Add(start));
            draw.WorldLine(fixedEnd, fixedEnd.Add(end));
            draw.Circle(CurrentPosition, shaftDiameter / 2, Vector3d.ZAxis);

        }

        public void Dispose()
        {
            // Removes the old-position markers created in the constructor.
            doc.Erase(oldPositionIds);
        }
    }
}
