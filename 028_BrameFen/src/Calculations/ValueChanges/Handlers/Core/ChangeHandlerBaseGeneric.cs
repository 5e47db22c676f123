/*
 * Casts the command's element to P and its value to Q, then calls Handle. HandleCommand is sealed
 * so subclasses write only Handle, and a wrong type throws InvalidCastException.
 */
using BrameFen.SewageElements;

namespace BrameFen.Calculations.ValueChanges.Handlers.Core
{
    public abstract class ChangeHandlerBaseGeneric<P, Q> : ChangeHandlerBase
        where P : ISewageElement
    {
        protected abstract void Handle(P element, Q value);
        public sealed override void HandleCommand(Commands.Core.ValueChangedCommand command)
        {
            Handle((P)command.Element, (Q)command.NewValue);
        }
    }
}
