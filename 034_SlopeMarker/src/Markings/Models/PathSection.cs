/*
 * Pairs the left and right pieces of one section with its position index. Dispose releases both
 * pieces and nulls the references, so the section is unusable afterwards.
 */
using SlopeMarker.Markings.Models.Core;
using System;

namespace SlopeMarker.Markings.Models;
internal class PathSection : IDisposable
{
    public int Index { get; set; }
    public IPlSection Left { get; private set; }
    public IPlSection Right { get; private set; }

    public PathSection(int index, IPlSection left, IPlSection right)
    {
        Left = left;
        Right = right;
        Index = index;
    }

    public void Dispose()
    {
        Left.Dispose();
        Right.Dispose();
        Left = null!;
        Right = null!;
    }
}
