/*
 * Maps slope values to colours through a list of bands kept sorted by start value. AddRange
 * inserts bands in order, GetIndexOf finds the band for a value, and GetColorFor returns that
 * band's colour, or cyan when no band exists. The removal methods refuse to drop the last
 * remaining band.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DTM.DTM.Markings.Coloring;

public class TriangleSlopeColorSource
{
    public static Color Default { get; } = Color.Cyan;
    private List<ColorRange> ranges = new();

    public const double MinValue = -100;
    public const double MaxValue = 100;

    public static int SlopePrecision => DtmObject.TriangleMarkingDecimalNumber;

    public IReadOnlyList<ColorRange> Ranges => ranges;

    private void EnsureRange(double value)
    {
        if (value < MinValue || value > MaxValue)
            throw new NotSupportedException(
                $"Slope {value} is out of range [{MinValue.ToStringInvariant("F" + SlopePrecision)}, {MaxValue.ToStringInvariant("F" + SlopePrecision)}]");
    }

    /// <summary>
    /// Walks the sorted starts and returns the band just below the first start that is not smaller
    /// than value. With starts 0, 20, 40, 60 and 80: -5 gives 0, 30 gives 1, 20 gives 0 because a
    /// value equal to a later start stays in the band below, and 95 gives 4. At least one band is
    /// needed.
    /// </summary>
    public int GetIndexOf(double value)
    {
        if (value < ranges.First().Start)
            return 0;

        int last = 1;
        while (last < ranges.Count)
        {
            var lr = ranges[last];
            if(lr.Start < value)
            {
                last++;
                continue;
            }

            return last - 1;
        }

        return ranges.Count - 1;
    }

    /// <summary>
    /// Keeps the list sorted by inserting before the first band whose start is not smaller. A start
    /// within 0.001 of an existing one is rejected with -1. Without a colour, the new band copies
    /// the band it is inserted before, or the last band when appended.
    /// </summary>
    public int AddRange(double inclusiveStart, Color? color = null)
    {
        ColorRange newRange = new(inclusiveStart);

        int index = 0;
        while (index < ranges.Count)
        {
            ColorRange currentRange = ranges[index];
            if (currentRange.Start < inclusiveStart)
            {
                index++;
                continue;
            }

            if (Math.Abs(currentRange.Start - inclusiveStart) < 0.001)
            {
                // exists
                return -1;
            }

            newRange.Color = color ?? currentRange.Color;
            ranges.Insert(index, newRange);
            return index;
        }

        newRange.Color = color ?? ranges.Last().Color;
        ranges.Add(newRange);
        return ranges.Count - 1;
    }

    /// <summary>
    /// Removes the band that GetIndexOf picks for the value; at least two bands must exist so that
    /// one remains.
    /// </summary>
    public void RemoveRange(double valueInRange)
    {
        if (ranges.Count < 2)
        {
            throw new NotSupportedException("Must be at least 1 range!");
        }

        int index = GetIndexOf(valueInRange);

        ranges.RemoveAt(index);
    }

    /// <summary>
    /// Also refuses when fewer than two bands exist; a band not in the list is left alone.
    /// </summary>
    public void RemoveRange(ColorRange range)
    {
        if(ranges.Count < 2)
        {
            throw new NotSupportedException("Must be at least 1 range!");
        }

        if (ranges.Contains(range))
        {
            ranges.Remove(range);
        }

    }

    public Color GetColorFor(double value)
    {
        if (!Ranges.Any())
            return Default;

        int index = GetIndexOf(value);
        return ranges[index].Color;
    }
}
