/*
 * Holds one imported axis: name, number, start station, length, raw import items, and the section
 * wrappers the diagnostic drawer walks in list order.
 */
using System.Collections.Generic;
namespace Klotoida.Axis.Models
{
    internal class LandXMLAxisImport
    {
        public string AxisName { get; set; }

        public List<ImportDataStructure> Items { get; set; }

        public double StationStart { get; set; }

        public int AxisNumber { get; set; }

        public double Length { get; set; }

        public List<LandXMLSectionElementWrapper> TempSections { get; } = new List<LandXMLSectionElementWrapper>();
    }
}
