/*
 * Exposes a settable builder for vehicle user control models.
 */
using Autotrack.Models.VehicleBuilders;

namespace Autotrack.Views.UserControls.VehicleUserControls.Models;

public interface IModelBuilder
{
    BuilderBase Builder { get; set; }
}
