/*
 * Abstract root for construction elements drawn through an IDrawer. Subclasses must draw the shape
 * and its label, report a length and refresh themselves; this base only holds the name, ID and
 * Entry.
 */
using Format066Holder;
using Profiler.Drawing;
using System;

namespace Profiler.Construction
{
    public abstract class ConstructionObject : IDrawable
    {
        protected virtual String name { get; set; }
        protected virtual ID myId { get; set; }
        protected Entry myEntry { get; set; }
        public abstract void Draw(IDrawer drawer);
        public abstract void DrawLabel(IDrawer drawer);
        public abstract double GetLenght();
        public abstract void Refresh();

        protected ConstructionObject()
        {

        }
    }
}
