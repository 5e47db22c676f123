/*
 * Pairs the changed element with its new value as an object. Handlers unbox the value, so it must
 * be boxed as the exact type they expect, such as double rather than int.
 */
using BrameFen.SewageElements;

namespace BrameFen.Calculations.ValueChanges.Commands.Core
{
    public class ValueChangedCommand
    {
        public ISewageElement Element { get; private set; }
        public object NewValue { get; set; }
        public ValueChangedCommand(
            ISewageElement element,
            object newValue)
        {
            Element = element;
            NewValue = newValue;
        }
    }
}
