/*
 * Implements IChangeHandler directly. It sets the shaft's SMP Z to the double value and recomputes
 * TotalDepth as DMP Z minus SMP Z, so a DMP of 102 over SMP 99 gives 3.
 */
using BrameFen.Calculations.ValueChanges.Commands.Core;
using BrameFen.Calculations.ValueChanges.Handlers.Core;
using BrameFen.SewageElements;

namespace BrameFen.Calculations.ValueChanges.Handlers.Shafts
{
    public class ShaftChange_SMP_Z : IChangeHandler
    {
        public void HandleCommand(ValueChangedCommand command)
        {
            var shaft = (Shaft)command.Element;
            var newDepth = (double)command.NewValue;
            shaft.CenterSMP = shaft.CenterSMP.GetOnZ(newDepth);
            shaft.TotalDepth = shaft.CenterDMP.Z - shaft.CenterSMP.Z;
        }
    }
}
