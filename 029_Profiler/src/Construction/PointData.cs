/*
 * Input record for creating or editing a Point. Text fields default to empty and the parameter and
 * condition to null, so a null condition leaves UseCondition false.
 */
using Profiler.Enums;

namespace Profiler.Construction
{
    public class PointData : IActionData
    {
        public virtual string Prefix { get; set; }
        public virtual string Name { get; set; }
        public virtual DisplaySide Side { get; set; }
        public virtual string FromPoint { get; set; }
        public virtual PointParameter Parameter { get; set; }
        public virtual PointCondition MyCondition { get; set; }

        public PointData()
        {
            Prefix = FromPoint = Name = "";
            Parameter = null;
            MyCondition = null;
        }
    }
}
