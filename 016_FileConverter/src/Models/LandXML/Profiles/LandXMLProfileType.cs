/*
 * Lists the kinds of vertical-profile element a profile entry can be.
 */
namespace FileConverter.Models.LandXML.Profiles;

enum LandXMLProfileType
{
    PVI,
    CircCurve,
    ParaCurve

}
