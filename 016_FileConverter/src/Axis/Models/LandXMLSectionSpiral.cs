/*
 * Draws a spiral (clothoid) alignment section. StageManager interpolates points along the curve at
 * the spacing Interval, and those points become a 2D polyline registered as the section's final
 * entity. Start and end radii are read from ClothoideParameters and appended to the section's
 * display texts. With diagnostic drawing on, StartPoint, PI and EndPoint are added as marker
 * points. Circles of the start and end radius are drawn on a debug layer, each centred a quarter
 * turn from the travel direction toward the side chosen by Rotation.
 */
using Bricscad.ApplicationServices;
using FileConverter.Models.LandXML;
using FileConverter.Models.LandXML.Calculations.Stages;
using FileConverter.Services.Formats;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Color = Teigha.Colors.Color;

namespace FileConverter.Axis.Models
{
    internal class LandXMLSectionSpiral : LandXMLSection
    {
        public override FileConverter.Axis.Format.LandXML.Models.LandXMLSectionType SectionType => FileConverter.Axis.Format.LandXML.Models.LandXMLSectionType.Spiral;

        /// <summary>
        /// Properties related to clothoid interpolation
        /// </summary>
        public ClothoideParameters ClothoideParameters { get; set; } = new ClothoideParameters();

        public Point3d PI { get; set; }
        public double StartRadius => ClothoideParameters.StartRadius;
        public double EndRadius => ClothoideParameters.EndRadius;
        public Rotation Rotation { get; set; }

        /// <summary>
        /// Interval over which the points will be calculated.
        /// </summary>
        public double Interval { get; set; } = 1;


        public LandXMLSectionSpiral() : base()
        {
        }


        /// <summary>
        /// This is sort of confusing. Because for being a polyline to the center, it has to
        /// be rotated against traveling direction. A bit odd, but it works.
        /// <returns>Returns factor counter clockwise</returns>
        /// </summary>
        private double DirectionToCenterRotationRad()
        {
            // Clockwise gives -π/2, which turns a direction vector to the right, and
            // CounterClockwise gives +π/2, which turns it to the left. Any other Rotation value
            // throws NotSupportedException, so DrawDiagnostics fails for it.
            double factor = System.Math.PI / 2.0;
            switch (Rotation)
            {
                case Rotation.Clockwise:
                    factor = -factor;
                    break;
                case Rotation.CounterClockwise:
                    factor *= 1.0;
                    break;
                default:
                    throw new System.NotSupportedException();
            }

            return factor;
        }

        protected override string DisplayTextStart(string text)
        {
            // A StartRadius of 250, for example, appends " - radius 250.00"; DisplayTextEnd does
            // the same with EndRadius.
            text += $" - radius {StartRadius:0.00}";
            return text;
        }
        protected override string DisplayTextEnd(string text)
        {
            text += $" - radius {EndRadius:0.00}";
            return text;
        }


        private const string LayerNameDebug = "123_Debug_Axis_HelpStructures_Spiral";

        protected override void CreateInternal(TransactionWrapper tr, DrawData drawData)
        {
            // Interpolation runs before the polyline is created, and the returned 3D points become
            // 2D vertices in list order.
            var interpolatedPoints = GetInterpolatedPoints(tr.Doc, drawData.DrawDiagnosticData);

            var pl = tr.CreateEntity<Polyline>();
            pl.AddPoints(interpolatedPoints.Select(x => x.To2d()).ToArray());
            drawData.AddFinalEntity(this, pl);

            // DIAGNOSTIC DRAW
            DrawDiagnostics(tr, drawData);
        }


        private List<Point3d> GetInterpolatedPoints(Document doc, bool isDiagnostics)
        {
            // Intervals below 0.1, including zero or negative ones, are raised to 0.1 and written
            // back to the property, so later calls see the clamped value.
            if (Interval < 0.1)
            {
                Interval = 0.1;
            }
            var ret = StageManager.GetInterpolatedPoints(doc, this, Interval, isDiagnostics);
            return ret;
        }


        private void DrawDiagnostics(TransactionWrapper tr, DrawData drawData)
        {
            if (!drawData.DrawDiagnosticData)
                return;

            drawData.AddPoints(StartPoint,
               PI,
               EndPoint);


            double factor = DirectionToCenterRotationRad();

            // A radius that is not positive gives no circle at that end.
            if (StartRadius > 0)
            {
                var middlePoint = StartPoint;
                // The centre lies StartRadius away from StartPoint, across StartDirection. For
                // example, a counterclockwise spiral heading along +X at (0,0) with radius 100
                // gets its centre at (0,100).
                var sideCenter = middlePoint.Add(StartDirection.RotateBy(factor, Vector3d.ZAxis) * StartRadius);

                var circle = tr.CreateEntity<Circle>(LayerNameDebug);
                circle.Center = sideCenter;
                circle.Radius = StartRadius;
                circle.Color = Color.FromColor(System.Drawing.Color.Blue);
            }
            if (EndRadius > 0)
            {
                var middlePoint = EndPoint;
                // The end circle turns EndDirection by the same factor, so both circles fall on
                // the same side of the curve.
                var sideCenter = middlePoint.Add(EndDirection.RotateBy(factor, Vector3d.ZAxis) * EndRadius);

                var circle = tr.CreateEntity<Circle>(LayerNameDebug);
                circle.Center = sideCenter;
                circle.Radius = EndRadius;
                circle.Color = Color.FromColor(System.Drawing.Color.Red);
            }

        }
    }
}
