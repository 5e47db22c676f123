/*
 * Stores a new shaft diameter only. Nothing is recalculated here, but validation compares this
 * value with the diameters of the pipes at the shaft.
 */
using BrameFen.Calculations.ValueChanges.Commands.Core;
using BrameFen.Calculations.ValueChanges.Handlers.Core;
using BrameFen.SewageElements;

namespace BrameFen.Calculations.ValueChanges.Handlers.Shafts
{
    public class ShaftChange_Diameter : ChangeHandlerBaseGeneric<Shaft, double>
    {
        protected override void Handle(Shaft element, double value)
        {
            var shaft = element;
            shaft.Diameter = value;
        }
    }
}
