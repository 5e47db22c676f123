/*
 * Wraps a LineInfo as an Entity tagged Line; lineId is a public slot for a handle value that this
 * class never sets.
 */
using System;
using Utility;
using Teigha.Geometry;

namespace Klotoida.Axis
{
    [Serializable]
    public class LineEntity : Entity
    {
        public LineInfo line;
        public long lineId;

        public LineEntity(LineInfo lineInfo)
        {
            line = lineInfo;
            entityType = EntityType.Line;
        }
    }
}
