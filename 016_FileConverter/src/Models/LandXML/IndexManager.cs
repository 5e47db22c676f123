/*
 * Gives each section a 1-based ordinal, in insertion order, both among all sections and among
 * sections of its own type. The ordinals are keyed by section.Index.
 */
using FileConverter.Axis.Format.LandXML.Models;
using FileConverter.Axis.Models;

namespace FileConverter.Models.LandXML;

class IndexManager
{
    private readonly Dictionary<int, int> sectionIndex = new();
    private readonly Dictionary<Axis.Format.LandXML.Models.LandXMLSectionType, Dictionary<int, int>> sectionByTypeIndex;
    public int TotalSections => sectionIndex.Count;

    public IndexManager()
    {
        // Creates one inner dictionary per enum value in advance, so type lookups always find one.
        sectionByTypeIndex = Enum.GetValues(typeof(Axis.Format.LandXML.Models.LandXMLSectionType)).Cast<Axis.Format.LandXML.Models.LandXMLSectionType>().ToDictionary(x => x, x => new Dictionary<int, int>());
    }

    public int GetTotalSectionOf(Axis.Format.LandXML.Models.LandXMLSectionType type)
    {
        return sectionByTypeIndex[type].Count;
    }

    public int GetAbsoluteIndexOfSection(LandXMLSection section)
    {
        // This throws KeyNotFoundException for a section that was never added.
        return sectionIndex[section.Index];
    }

    public int GetTypeIndexOfSection(LandXMLSection section)
    {
        var type_dict = sectionByTypeIndex[section.SectionType];
        return type_dict[section.Index];
    }

    public void AddSection(LandXMLSection section)
    {
        // Count is read before the insert, so the first section gets 1. Adding an existing Index
        // again overwrites its ordinal with Count + 1.
        sectionIndex[section.Index] = sectionIndex.Count + 1;
        var type_dict = sectionByTypeIndex[section.SectionType];
        type_dict[section.Index] = type_dict.Count + 1;
    }
}
