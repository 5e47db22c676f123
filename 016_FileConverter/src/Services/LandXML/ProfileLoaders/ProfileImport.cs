/*
 * Reads one LandXML vertical profile element into a profile point. The element name, in any letter
 * case, sets the type: PVI, CircCurve with radius and length, or ParaCurve with length. The
 * station and height come from the element's text.
 */
using System.Xml.Linq;
using FileConverter.Models.LandXML.Profiles;
using FileConverter.Services.Formats;

namespace FileConverter.Services.LandXML.ProfileLoaders;

internal class ProfileImport
{
    public LandXMLProfile Load(XmlWrapper xml, XElement el)
    {
        var result = new LandXMLProfile();
        
        switch (el.Name.LocalName.ToString().ToLower())
        {
            case "pvi":
                result.Profile = LandXMLProfileType.PVI;
                break;
            case "circcurve":
                result.Profile = LandXMLProfileType.CircCurve;
                result.Radius = xml.GetAttributeAsDouble(el, "radius");
                result.Length = xml.GetAttributeAsDouble(el, "length");
                break;
            case "paracurve":
                result.Profile = LandXMLProfileType.ParaCurve;
                result.Length = xml.GetAttributeAsDouble(el, "length");
                break;
            // Any other element name returns null before the text is read.
            default: return null;
        }
        
        // The text is split on spaces, with empty entries dropped, so "120.5  34.2" gives station
        // 120.5 and height 34.2.
        var nums = el.Value
            .Split(' ')
            .Select(x => x.Trim())
            .Where(x => !string.IsNullOrEmpty(x))
            .ToArray();
        result.Station = nums[0].ParseInvariantDouble();
        result.Height = nums[1].ParseInvariantDouble();

        return result;
    }
}
