/*
 * Decides which LandXML sections get drawn, using two optional filters that are set up fluently
 * before any section is tested. ReduceTo keeps only the listed overall 1-based indexes.
 * ReduceTypeTo keeps only the listed types, optionally narrowed to per-type 1-based indexes. Both
 * indexes come from the shared IndexManager.
 */
using FileConverter.Axis.Models;

namespace FileConverter.Models.LandXML;

class DrawManager
{
    private IndexManager indexManager;

    public bool DrawDiagnosticsData { get; }

    private Dictionary<int, bool> indexes = new();
    private Dictionary<Axis.Format.LandXML.Models.LandXMLSectionType, List<int>> sectionTypes = new();

    public DrawManager(IndexManager indexManager, bool drawDiagnosticsData)
    {
        sectionTypes = new();
        this.indexManager = indexManager;
        DrawDiagnosticsData = drawDiagnosticsData;
    }

    public DrawManager ReduceTypeTo(Axis.Format.LandXML.Models.LandXMLSectionType type, params int[] indexes)
    {
        if(!sectionTypes.ContainsKey(type)) sectionTypes[type] = new();
        sectionTypes[type].AddRange(indexes);
        return this;
    }

    public DrawManager ReduceTo(params int[] indexes)
    {
        foreach(var index in indexes) this.indexes[index] = true;
        return this;
    }

    public bool IsSectionDrawn(LandXMLSection section)
    {
        if(indexes.Any())
        {
            if(!indexes.ContainsKey(indexManager.GetAbsoluteIndexOfSection(section)))
            {
                return false;
            }
        }

        // A type added with no indexes keeps every section of that type. Once any type is added,
        // types that were not added are rejected. For example, ReduceTypeTo(Arc) alone draws only
        // arcs.
        if(sectionTypes.ContainsKey(section.SectionType))
        {
            var indexes = sectionTypes[section.SectionType];
            if(indexes.Any())
            {
                if(!indexes.Contains(indexManager.GetTypeIndexOfSection(section)))
                {
                    return false;
                }
            }
        }
        else if (sectionTypes.Any())
        {
            return false;
        }

        return true;
    }
}
