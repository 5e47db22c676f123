/*
 * Lets the caller pick one starting shaft name from the given names.
 */
using System.Collections.Generic;

namespace BrameFen.Isybau
{
    public interface IIsybauElementSelection
    {
        string SelectStartingShaft(IEnumerable<string> shafts);
    }
}
