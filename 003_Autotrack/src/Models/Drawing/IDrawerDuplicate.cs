/*
 * Contract for drawers that return copies of their entities through a transaction wrapper.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Autotrack.Models.Drawing;
public interface IDrawerDuplicate
{
    IEnumerable<Entity> GetCopy(TransactionWrapper tw);
}
