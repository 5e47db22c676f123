/*
 * Declares an empty model class with no fields, properties or methods.
 */
namespace Klotoida.Axis.Format.LandXML.Models
{
    class LandXMLResult
    {
    }
}
