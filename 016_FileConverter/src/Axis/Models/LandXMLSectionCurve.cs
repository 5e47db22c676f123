/*
 * Draws a circular-arc axis segment as a two-vertex polyline whose bulge encodes the sweep from
 * StartPoint to EndPoint around Center, with Rotation choosing the side. The polyline is
 * registered in DrawData as the section's final entity. When diagnostics are on, the three
 * defining points and a helper Arc built from Center and half of Diameter are drawn as well.
 */
using FileConverter.Axis.Format.LandXML.Models;
using FileConverter.Models.LandXML;
using FileConverter.Services.Formats;
using MyUtilities.Helpers;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace FileConverter.Axis.Models
{
    internal class LandXMLSectionCurve : LandXMLSection
    {
        public override LandXMLSectionType SectionType => LandXMLSectionType.Arc;

        public Point3d Center { get; set; }
        public double Diameter { get; set; }
        public Rotation Rotation { get; set; }

        protected override void CreateInternal(TransactionWrapper tr, DrawData drawData)
        {
            var center = Center;
            var startDirectionVector = center.GetVectorTo(StartPoint);

            // The sweep is measured from the centre to both end points in the direction given by
            // Rotation; its sign is dropped so the bulge sign comes only from Rotation.
            var angle = startDirectionVector.GetAngleTo(Center.GetVectorTo(EndPoint), Vector3d.ZAxis);
            // GetAngleTo with the Z axis as reference gives the counter-clockwise sweep, and the
            // clockwise case takes its complement. For example, start at 0 degrees and end at 90
            // degrees about the centre gives pi/2 counter-clockwise and 3pi/2 clockwise.
            if (Rotation == Rotation.Clockwise) angle = 2 * System.Math.PI - angle;
            angle = System.Math.Abs(angle);

            // Calculations.GetBulge turns the sweep into a bulge, and the sign is then negated for
            // clockwise, because a negative bulge bends a polyline segment clockwise.
            double bulge = Calculations.GetBulge(angle);
            bulge *= Rotation == Rotation.Clockwise ? -1 : 1;

            var polyline = tr.CreateEntity<Polyline>();

            polyline.AddPoints(
                new CadPlugin.Common.PolylineVertex<Point2d>(StartPoint.To2d(), bulge),
                new CadPlugin.Common.PolylineVertex<Point2d>(EndPoint.To2d())
            );

            drawData.AddFinalEntity(this, polyline);
            DrawDiagnostics(tr, drawData);
        }

        private void DrawDiagnostics(TransactionWrapper tr, DrawData drawData)
        {
            if (!drawData.DrawDiagnosticData)    return;

            drawData.AddPoints(StartPoint, Center, EndPoint);

            // The angles of the two radius vectors are measured from the X axis. The helper arc
            // uses the absolute half diameter, so a negative Diameter still gives a positive
            // radius.
            var startAngle = MyUtilities.Geometry.Vector2d.XAxis.GetAngleRad(CADGraphicsConverter.FromCADVector(Center.GetVectorTo(StartPoint).To2d()));
            var endAngle = MyUtilities.Geometry.Vector2d.XAxis.GetAngleRad(CADGraphicsConverter.FromCADVector(Center.GetVectorTo(EndPoint).To2d()));

            var tempArch2 = tr.CreateEntity<Arc>("123_Debug_Axis_HelpStructures");
            tempArch2.Radius = System.Math.Abs(Diameter / 2);
            tempArch2.Center = Center;
            tempArch2.StartAngle = startAngle;
            tempArch2.EndAngle = endAngle;
        }
    }
}
