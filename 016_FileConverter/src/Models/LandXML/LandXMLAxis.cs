/*
 * Collects an axis's sections, profiles and header values. Sections get their ordinals as they are
 * appended.
 */
using FileConverter.Axis.Models;
using FileConverter.Models.LandXML.Profiles;

namespace FileConverter.Models.LandXML;

class LandXMLAxis
{
    public IReadOnlyList<LandXMLSection> Sections => sections;
    public LandXMLProfileBlock Profiles { get; } = new();

    public IndexManager IndexManager { get; }

    public string AxisName { get; set; }
    public double StationStart { get; set; }
    public double StationEnd { get; set; }
    public int AxisNumber { get; set; }
    public double Length { get; set; }

    private List<LandXMLSection> sections = new();

    public LandXMLAxis(IndexManager indexManager)
    {
        IndexManager = indexManager;
    }

    public void AddSection(LandXMLSection section)
    {
        // Registering before appending keeps the IndexManager ordinals in the same order as
        // Sections.
        IndexManager.AddSection(section);
        sections.Add(section);
    }
}
