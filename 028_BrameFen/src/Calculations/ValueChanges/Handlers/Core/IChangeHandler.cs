/*
 * Single-method contract for handlers that react to a ValueChangedCommand.
 */
using BrameFen.Calculations.ValueChanges.Commands.Core;

namespace BrameFen.Calculations.ValueChanges.Handlers.Core
{
    public interface IChangeHandler
    {
        void HandleCommand(ValueChangedCommand command);
    }
}
