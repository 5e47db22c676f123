/*
 * Lists the three kinds of geometry element a LandXML axis section can be.
 */
namespace FileConverter.Axis.Format.LandXML.Models;

enum LandXMLSectionType
{
    Line,
    Spiral,
    Arc,
}
