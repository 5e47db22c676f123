/*
 * Copies the geometry and station fields shared by every section kind between a LandXML section
 * and a DA40 section, in either direction. The type-specific converters call these first and then
 * set their own fields. The station properties differ only in name, and LoadedLength and the
 * loaded directions are not copied.
 */
using FileConverter.Axis.Models;
using FileConverter.Models.DA40;

namespace FileConverter.Services.Converters.DA40.SectionConverters.Core
{
    internal class ConverterBase
    {
        protected static void FillDA40(LandXMLSection source, DA40Section section)
        {
            section.StartPoint = source.StartPoint;
            section.EndPoint = source.EndPoint;
            section.StartDirection = source.StartDirection;
            section.EndDirection = source.EndDirection;
            section.Length = source.Length;
            section.StartStation = source.StationStart;
            section.EndStation = source.StationEnd;
        }

        protected static void FillLandXML(DA40Section source, LandXMLSection section)
        {
            section.StartPoint = source.StartPoint;
            section.EndPoint = source.EndPoint;
            section.StartDirection = source.StartDirection;
            section.EndDirection = source.EndDirection;
            section.Length = source.Length;
            section.StationStart = source.StartStation;
            section.StationEnd = source.EndStation;
        }
    }
}
