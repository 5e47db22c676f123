/*
 * Spiral section carrying a center and start and end radii.
 */
using Klotoida.Axis.Format.LandXML.Models;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Klotoida.Axis.Models
{
    internal class LandXMLSectionSpiral : LandXMLSectionElementWrapper
    {
        public override LandXMLSectionType SectionType => LandXMLSectionType.Spiral;
        public Point3d Center { get; set; }
        public double StartRadius { get; set; }
        public double EndRadius { get; set; }

        public LandXMLSectionSpiral(ImportDataStructure data) : base(data)
        {
        }

        /// <summary>
        /// Only the start and end points go into the polyline, so the spiral shows as one straight
        /// segment; Center and the radii are not read here.
        /// </summary>
        protected override void CreateInternal(TransactionWrapper tr, Polyline temp, SectionDiagnosticObjects objects)
        {
            temp.AddPoints(new Point2d[]
            {
            Data.FirstPoint,
            Data.EndPoint,
            });
        }
    }
}
