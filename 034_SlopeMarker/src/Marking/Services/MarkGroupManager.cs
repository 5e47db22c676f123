/*
 * Holds the filters that decide which groups, columns and short-line indexes get marked, plus an
 * optional action for drawing short lines. An empty filter list means everything is included. The
 * Add methods return the manager so that calls can be chained.
 */
using System.Runtime.CompilerServices;
using SlopeMarker.Models;
using Teigha.DatabaseServices;

namespace SlopeMarker.Marking.Services;

internal class MarkGroupManager
{
    public List<string> MarkGroups { get; } = new();
    public List<int> MarkColumns { get; } = new();
    public HashSet<int> ShortLineIndexes { get; } = new();
    public HashSet<int> ShortLineIndexData { get; } = new();

    public bool ApplyToDraw { get; set; }
    public IShortLineAction? ShortLineAction { get; set; }

    public MarkGroupManager AddGroups(params string[] groups)
    {
        // Groups are padded to two characters, so "5" becomes "05" and "123" stays as it is.
        // IsGroupIncluded compares its argument as given, so callers must pass the padded form.
        MarkGroups.AddRange(groups.Select(x => x.PadLeft(2, '0')));
        return this;
    }

    public MarkGroupManager AddColumns(params int[] columns)
    {
        MarkColumns.AddRange(columns);
        return this;
    }

    public MarkGroupManager AddIndexes(params int[] indexes)
    {
        foreach (var index in indexes)
        {
            if (ShortLineIndexes.Contains(index))
                continue;
            ShortLineIndexes.Add(index);
        }
        return this;
    }

    public MarkGroupManager AddAlorithmPointsForIndexes(params int[] indexes)
    {
        foreach (var index in indexes)
            if (!ShortLineIndexData.Contains(index))
                ShortLineIndexData.Add(index);
        return this;
    }

    public bool IsGroupIncluded(string group)
    {
        return MarkGroups.Any() is false || MarkGroups.Contains(group);
    }

    public bool IsColumnIncluded(int column)
    {
        return MarkColumns.Any() is false || MarkColumns.Contains(column);
    }

    public bool IsShortLineIncluded(int index)
    {
        // If ShortLineIndexes is empty, every index is included, even when ShortLineIndexData has
        // entries. Otherwise, an index listed in either set is included.
        return ShortLineIndexes.Any() is false || ShortLineIndexes.Contains(index) || ShortLineIndexData.Contains(index);
    }

    /// <summary>
    /// Only indexes added through AddAlorithmPointsForIndexes return true here; the general
    /// ShortLineIndexes set does not count.
    /// </summary>
    public bool DisplayAlgorithmForIndex(int index)
    {
        return ShortLineIndexData.Contains(index);
    }

    public void ShortLineDrawAction(TransactionWrapper tw, ShortLineDrawParams data, params string[] text)
    {
        // Does nothing when no action has been set.
        ShortLineAction?.Run(tw, data, text);
    }
}
