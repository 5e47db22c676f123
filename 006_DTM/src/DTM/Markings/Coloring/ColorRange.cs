/*
 * Holds one colour band: a fixed lower bound Start and an editable Color.
 */
using System.Drawing;

namespace DTM.DTM.Markings.Coloring;

public class ColorRange
{
    public double Start { get; }
    public Color Color { get; set; }

    public ColorRange(double start)
    {
        Start = start;
    }
}
