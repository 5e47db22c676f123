/*
 * Holds one vertical-profile entry of an axis: station, height, radius, length and kind.
 */
namespace FileConverter.Models.LandXML.Profiles;

class LandXMLProfile
{
    public double Station { get; set; }
    public double Height { get; set; }
    public double Radius { get; set; }
    public double Length { get; set; }
    public LandXMLProfileType Profile { get; set; }
}
