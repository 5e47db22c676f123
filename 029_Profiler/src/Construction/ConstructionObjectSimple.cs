/*
 * Base for simple construction objects, the kind a composite lists in usedObjects. It stores a
 * prefix, start point, display side, length and draw/label flags.
 */
using Format066Holder;
using Profiler.Drawing;
using Profiler.Enums;
using System;
using System.Collections.Generic;

namespace Profiler.Construction
{
    public abstract class ConstructionObjectSimple : ConstructionObject
    {
        protected virtual String prefix { get; set; }
        protected virtual String startPoint { get; set; }
        protected virtual DisplaySide side { get; set; }
        protected virtual double ObjectLenght { get; set; }
        protected virtual bool label { get; set; }
        protected virtual bool draw { get; set; }

        /// <summary>
        /// Subclasses expose their geometry as Point2D values. Composites do not declare this
        /// method, so only simple objects must supply points alongside the inherited Draw,
        /// GetLenght and Refresh.
        /// </summary>
        public abstract List<Point2D> GetPoints();

        protected ConstructionObjectSimple()
        {

        }
    }
}
