/*
 * Implements IChangeHandler directly with its own casts. It sets the shaft's DMP Z to the double
 * value and recomputes TotalDepth, so a DMP of 101 over SMP 98.5 gives 2.5.
 */
using BrameFen.Calculations.ValueChanges.Commands.Core;
using BrameFen.Calculations.ValueChanges.Handlers.Core;
using BrameFen.SewageElements;

namespace BrameFen.Calculations.ValueChanges.Handlers.Shafts
{
    public class ShaftChange_DMP_Z : IChangeHandler
    {
        public void HandleCommand(ValueChangedCommand command)
        {
            var shaft = (Shaft)command.Element;
            var newDepth = (double)command.NewValue;
            shaft.CenterDMP = shaft.CenterDMP.GetOnZ(newDepth);
            shaft.TotalDepth = shaft.CenterDMP.Z - shaft.CenterSMP.Z;
        }
    }
}
