/*
 * Drawable base for items whose geometry is a read-only list of polyline segments.
 */
using _draviTix.Models.NAS.Models.Geometry;
using System.Collections.Generic;

namespace _draviTix.Models.NAS.Models.Core
{
    public abstract class NASPolylineBase : Drawable
    {
        public IReadOnlyList<PolylineSegment> Segments { get; set; }
    }
}
