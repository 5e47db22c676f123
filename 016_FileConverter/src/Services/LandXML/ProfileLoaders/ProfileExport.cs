/*
 * SaveSection accepts an XML wrapper, a profile and a parent element, and adds nothing to the
 * parent.
 */
using System.Xml.Linq;
using FileConverter.Models.LandXML;
using FileConverter.Models.LandXML.Profiles;
using FileConverter.Services.Formats;

namespace FileConverter.Services.LandXML.ProfileLoaders;

internal class ProfileExport
{
    public void SaveSection(XmlWrapper xml, LandXMLProfile profile, XElement parent)
    {
    }
}
