/*
 * Circular section: for diagnostics it routes the shared polyline through the center and adds a
 * full helper circle.
 */
using Klotoida.Axis.Format.LandXML.Models;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Klotoida.Axis.Models
{
    internal class LandXMLSectionCircle : LandXMLSectionElementWrapper
    {
        public override LandXMLSectionType SectionType => LandXMLSectionType.Circle;

        public Point3d Center { get; set; }
        public double Diameter { get; set; }

        public LandXMLSectionCircle(ImportDataStructure data) : base(data)
        {
        }

        protected override void CreateInternal(TransactionWrapper tr, Polyline temp, SectionDiagnosticObjects objects)
        {
            // The polyline goes start, center, end, so the two radii show as a V meeting at the
            // center.
            temp.AddPoints(new Point2d[]
            {
            Data.FirstPoint,
            Center.To2d(),
            Data.EndPoint,
            });

            var circle = tr.CreateEntity<Circle>();
            circle.Center = Center;
            // Abs keeps a negative stored Diameter usable, e.g. -40 gives a circle 40 across.
            circle.Diameter = System.Math.Abs(Diameter);
            objects.HelperEntities.Add(circle);
        }
    }
}
