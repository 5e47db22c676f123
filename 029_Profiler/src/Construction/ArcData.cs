/*
 * Carries the inputs that the Arc constructor and EditArc read: start point name and side, name,
 * prefix, point count and the geometry parameter object.
 */
using System;
using Profiler.Enums;
using Profiler.Construction;
using Profiler.Select;

namespace Profiler.Construction
{
    public class ArcData : IActionData
    {
        public String Prefix { get; set; }
        public String Name { get; set; }
        public DisplaySide Side { get; set; }
        public string FromPoint { get; set; }
        public int NumberOfPoints { get; set; }
        public IArcParameter Parameter { get; set; }


    }
}
