/*
 * Holds a named, ordered list of profile entries. Entries can be added but not removed.
 */
namespace FileConverter.Models.LandXML.Profiles;

class LandXMLProfileBlock
{
    public string Name { get; set; }
    public IReadOnlyList<LandXMLProfile> Profiles => profiles;

    public void AddProfile(LandXMLProfile p)
    {
        profiles.Add(p);
    }

    private List<LandXMLProfile> profiles = new();
}
