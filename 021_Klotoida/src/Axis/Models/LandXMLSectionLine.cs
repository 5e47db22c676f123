/*
 * Straight section: adds only its start and end point to the shared diagnostic polyline, plus the
 * base class's border ticks and label.
 */
using Klotoida.Axis.Format.LandXML.Models;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Klotoida.Axis.Models
{
    internal class LandXMLSectionLine : LandXMLSectionElementWrapper
    {
        public override LandXMLSectionType SectionType => LandXMLSectionType.Line;

        public LandXMLSectionLine(ImportDataStructure data) : base(data)
        {
        }

        /// <summary>
        /// A line produces no helper entities.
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
