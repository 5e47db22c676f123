/*
 * Sets a shaft's DMP Z to the given value and recomputes TotalDepth as DMP Z minus SMP Z: a DMP of
 * 102 with SMP 99.5 gives 2.5.
 */
using BrameFen.Calculations.ValueChanges.Commands.Core;
using BrameFen.Calculations.ValueChanges.Handlers.Core;
using BrameFen.SewageElements;

namespace BrameFen.Calculations.ValueChanges.Handlers.Shafts
{
    internal class ConnectionShaftChanged_DMP : ChangeHandlerBaseGeneric<Shaft, double>
    {
        protected override void Handle(Shaft element, double value)
        {
            var shaft = element;
            shaft.CenterDMP = shaft.CenterDMP.GetOnZ(value);
            shaft.TotalDepth = shaft.CenterDMP.Z - shaft.CenterSMP.Z;
        }
    }
}
