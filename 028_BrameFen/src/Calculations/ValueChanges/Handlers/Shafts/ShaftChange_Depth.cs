/*
 * Sets a shaft's TotalDepth and keeps DMP fixed, moving SMP to match: DMP 102 with a depth of 3
 * puts SMP at 99. Pipe heights are left unchanged.
 */
using BrameFen.Calculations.ValueChanges.Commands.Core;
using BrameFen.Calculations.ValueChanges.Handlers.Core;
using BrameFen.SewageElements;

namespace BrameFen.Calculations.ValueChanges.Handlers.Shafts
{
    public class ShaftChange_Depth : ChangeHandlerBaseGeneric<Shaft, double>
    {
        protected override void Handle(Shaft element, double value)
        {
            var shaft = element;
            var newDepth = value;
            shaft.TotalDepth = newDepth;
            var z = shaft.CenterDMP.Z - newDepth;
            shaft.CenterSMP = shaft.CenterSMP.GetOnZ(z);
        }
    }
}
