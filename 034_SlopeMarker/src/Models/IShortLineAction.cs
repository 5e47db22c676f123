/*
 * Declares an action run inside a transaction with drawing parameters and an array of line
 * strings.
 */
using SlopeMarker.Marking.Services;

using Teigha.DatabaseServices;

namespace SlopeMarker.Models
{
    internal interface IShortLineAction
    {
        void Run(TransactionWrapper tw, ShortLineDrawParams data, string[] lines);
    }
}
