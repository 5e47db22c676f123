/*
 * Carries a named condition's length, value and on/off flag for one point. The name is fixed at
 * construction, and ChangeConditionParameters replaces the other three.
 */
namespace Profiler.Construction
{
    public class PointCondition
    {
        public string ConditionName { get; private set; }
        public double Value { get; private set; }
        public double Lenght { get; private set; }
        public bool UseCondition { get; private set; }

        /// <summary>
        /// The constructor takes the length before the value.
        /// </summary>
        public PointCondition(string name, double lenght, double value, bool useCondition)
        {
            ConditionName = name;
            Lenght = lenght;
            Value = value;
            UseCondition = useCondition;
        }

        public void ChangeConditionParameters(double lenght, double value, bool useCondition)
        {
            Lenght = lenght;
            Value = value;
            UseCondition = useCondition;
        }
    }
}
