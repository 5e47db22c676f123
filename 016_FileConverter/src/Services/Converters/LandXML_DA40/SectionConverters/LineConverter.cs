/*
 * Converts straight sections between DA40 and LandXML. A line carries nothing beyond the shared
 * geometry and stations, so each direction only creates the target section and calls the common
 * fill.
 */
using FileConverter.Axis.Models;
using FileConverter.Models.DA40;
using FileConverter.Services.Converters.DA40.SectionConverters.Core;

namespace FileConverter.Services.Converters.LandXML_DA40.SectionConverters
{
    internal class LineConverter : ConverterBase
    {
        public LandXMLSectionLine Convert(DA40Line l)
        {
            LandXMLSectionLine section = new LandXMLSectionLine();

            FillLandXML(l, section);

            return section;
        }

        public DA40Line Convert(LandXMLSectionLine s)
        {
            DA40Line section = new DA40Line();

            FillDA40(s, section);

            return section;
        }
    }
}
