/*
 * Contract for non-vehicle drawers that clone their entities using a transaction wrapper.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Autotrack.Models.Drawing.NonVehicleDrawers;

public interface INonVehicleDrawerCloneable
{
    IEnumerable<Entity> CloneEntities(TransactionWrapper tw);
}
