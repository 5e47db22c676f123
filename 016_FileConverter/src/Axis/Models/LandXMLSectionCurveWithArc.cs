/*
 * Draws an arc segment by building a temporary Arc entity, converting its spline into a
 * Polyline2d, and copying that polyline's vertices into a new Polyline that is registered as the
 * section's final entity. Direction sets the orientation by swapping the start and end angles,
 * because an Arc always runs counter-clockwise from StartAngle to EndAngle. When earlier final
 * entities exist, the first and last vertices are snapped to the previous section's end point and
 * to this section's end point. A helper circle with the absolute diameter is drawn on a debug
 * layer.
 */
using FileConverter.Axis.Format.LandXML.Models;
using FileConverter.Models.LandXML;
using FileConverter.Services.Formats;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace FileConverter.Axis.Models
{

    internal class LandXMLSectionCurveWithArc : LandXMLSection
    {
        public LandXMLSectionCurveWithArc()
        {
            throw new NotSupportedException("not used anymore, this is just for reference.");
        }

        public override LandXMLSectionType SectionType => LandXMLSectionType.Arc;

        public Point3d Center { get; set; }
        public double Diameter { get; set; }
        public Rotation Direction { get; set; }

        protected override void CreateInternal(TransactionWrapper tr, DrawData drawData)
        {
            drawData.AddPoints(StartPoint, Center, EndPoint);

            double startAngle;
            double endAngle;
            startAngle = MyUtilities.Geometry.Vector2d.XAxis.GetAngleRad(CADGraphicsConverter.FromCADVector(Center.GetVectorTo(StartPoint).To2d()));
            endAngle = MyUtilities.Geometry.Vector2d.XAxis.GetAngleRad(CADGraphicsConverter.FromCADVector(Center.GetVectorTo(EndPoint).To2d()));

            switch (Direction)
            {
                // Swapping the angles makes the counter-clockwise Arc cover the same path that
                // runs clockwise from start to end. For example, start 90 degrees and end 0
                // degrees become start 0 and end 90.
                case Rotation.Clockwise:
                    (endAngle, startAngle) = (startAngle, endAngle);
                    break;
                case Rotation.CounterClockwise:
                    break;
                default:
                    break;
            }

            var arc = tr.CreateEntity<Arc>();
            arc.Radius = Diameter / 2;
            arc.Center = Center;
            arc.StartAngle = startAngle;
            arc.EndAngle = endAngle;
            
            var polyline2d = arc.Spline.ToPolyline() as Polyline2d;

            var polyline = tr.CreateEntity<Polyline>();
            IEnumerable<Point2d> points = GetPoints(polyline2d, tr);
            polyline.AddPoints(points.ToArray());

            // The temporary Arc and Polyline2d are disposed once their points have been copied,
            // and only the new polyline is kept.
            arc.Dispose();
            polyline2d.Dispose();

            if (drawData.FinalEntites.Any())
            {
                var (previosSection, lastPolyline) = drawData.FinalEntites.LastOrDefault();
                // The first vertex is moved onto the previous section's end point so the two
                // segments join exactly, and the last vertex is moved onto this section's
                // EndPoint.
                polyline.SetPointAt(0, previosSection.EndPoint.To2d());
                polyline.SetPointAt(polyline.NumberOfVertices-1, this.EndPoint.To2d());
            }

            drawData.AddFinalEntity(this, polyline);

            var tempCircle = tr.CreateEntity<Circle>("123_Debug_Axis_HelpStructures");
            tempCircle.Center = Center;
            tempCircle.Diameter = Math.Abs(Diameter);
        }
        /// <summary>
        /// Copies each vertex position into a list as a 2D point, keeping the polyline's vertex
        /// order.
        /// </summary>
        private IEnumerable<Point2d> GetPoints(Polyline2d pl2d, Transaction tr)
        {
            List<Point2d> points = new List<Point2d>();
            
            foreach (Vertex2d v in pl2d)
            {
                var p = new Point2d(v.Position.X, v.Position.Y);
                points.Add(p);
            }

            return points;
        }
    }
}
