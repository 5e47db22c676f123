/*
 * Holds a shaft centre, a get-only input pipe point, and an internal list of output pipes exposed
 * read-only as an enumerable.
 */
using MyUtilities.Geometry;

using System.Collections.Generic;

namespace SewageUtilities.Helpers;

public class ShaftPipeAngleManager
{
    private List<ShaftOutputPipe> outputPipes = new List<ShaftOutputPipe>();

    public Point3d inputPipe { get; }
    public Point2d shaftCenter { get; set; }

    public IEnumerable<ShaftOutputPipe> OutputPipes => outputPipes;

    public ShaftPipeAngleManager()
    {
    }
}
