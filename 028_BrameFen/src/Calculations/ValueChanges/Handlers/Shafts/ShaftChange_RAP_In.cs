/*
 * Sets the height at which the incoming pipe enters the shaft and updates nothing else;
 * Recalculate overwrites it with the incoming pipe's end height.
 */
using BrameFen.Calculations.ValueChanges.Commands.Core;
using BrameFen.Calculations.ValueChanges.Handlers.Core;
using BrameFen.SewageElements;

namespace BrameFen.Calculations.ValueChanges.Handlers.Shafts
{
    public class ShaftChange_RAP_In : ChangeHandlerBaseGeneric<Shaft, double>
    {
        protected override void Handle(Shaft element, double value)
        {
            var shaft = element;
            var newRAP = value;
            shaft.PipeInHeight = newRAP;
        }
    }
}
