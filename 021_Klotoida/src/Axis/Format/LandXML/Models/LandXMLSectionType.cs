/*
 * Lists three LandXML geometry kinds: straight line, spiral and circular arc.
 */
namespace Klotoida.Axis.Format.LandXML.Models
{
    internal enum LandXMLSectionType
    {
        Line,
        Spiral,
        Circle
    }
}
