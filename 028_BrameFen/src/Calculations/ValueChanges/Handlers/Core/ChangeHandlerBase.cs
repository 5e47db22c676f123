/*
 * Abstract root for handlers that receive commands through IChangeHandler.
 */
using BrameFen.Calculations.ValueChanges.Commands.Core;

namespace BrameFen.Calculations.ValueChanges.Handlers.Core
{
    public abstract class ChangeHandlerBase : IChangeHandler
    {
        public abstract void HandleCommand(ValueChangedCommand command);
    }
}
