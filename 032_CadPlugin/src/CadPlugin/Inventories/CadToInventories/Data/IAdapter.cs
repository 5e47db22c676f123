/*
 * Contract for any type that can list the CAD database object ids linked to it.
 */
using System.Collections.Generic;

namespace CadPlugin.Inventories.CadToInventories.Data;

internal interface IAdapter
{
    IEnumerable<Teigha.DatabaseServices.ObjectId> GetAssociatedObjectIds();
}
