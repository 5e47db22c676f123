/*
 * Records which points of which sections should be drawn, keyed by section index. An empty map
 * means no filter at all, so every section and point counts as drawn. FilterPoints adds point
 * indexes for a section and returns the same instance for chaining, and DrawEverything empties the
 * map again.
 */
using System.Collections.Generic;
using System.Linq;

namespace SlopeMarker.Markings.Models;
internal class DrawFilter
{
    private readonly Dictionary<int, List<int>> filterSections = new();

    public DrawFilter()
    {
        DrawEverything();
    }

    public DrawFilter FilterPoints(int sectionIndex, params int[] pointIndexes)
    {
        // Calling this with no point indexes still adds an empty list, which turns the filter on.
        // IsSectionDrawn then returns false for that section and for every section not listed.
        if (!filterSections.Keys.Contains(sectionIndex)) filterSections[sectionIndex] = new List<int>();
        filterSections[sectionIndex].AddRange(pointIndexes);
        return this;
    }

    public bool IsSectionDrawn(int sectionIndex)
    {
        if (!IsFilterActive()) return true;

        if (filterSections.ContainsKey(sectionIndex))
        {
            return filterSections[sectionIndex].Any();
        }

        return false;
    }

    public bool IsPointDrawn(int sectionIndex, int pointIndex)
    {
        if (!IsFilterActive()) return true;

        if (filterSections.ContainsKey(sectionIndex))
        {
            return filterSections[sectionIndex].Contains(pointIndex);
        }

        return false;
    }

    public bool IsFilterActive() => filterSections.Any();

    public void DrawEverything()
    {
        filterSections.Clear();
    }
}
