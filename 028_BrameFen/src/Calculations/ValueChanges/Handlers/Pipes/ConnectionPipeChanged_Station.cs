/*
 * Moves a connection pipe to a new 2D distance along the main pipe. The command must be a
 * ConnectionPipeChangedCommand holding a double. The pipe's stored position is read from the
 * parent path's network, its Distance2d replaced, and the position written back. No clamping is
 * done here; Recalculate clamps the distance when it next refits the pipe.
 */
using BrameFen.Calculations.ValueChanges.Commands.Core;
using BrameFen.Calculations.ValueChanges.Handlers.Core;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;

namespace BrameFen.Calculations.ValueChanges.Handlers.Pipes
{
    internal class ConnectionPipeChanged_Station : ChangeHandlerBase
    {
        public override void HandleCommand(ValueChangedCommand command)
        {
            var convCommand = (ConnectionPipeChangedCommand)command;
            var pipe = (Pipe)convCommand.Element;
            var parent = convCommand.Parent;
            var newStation = (double)convCommand.NewValue;

            // fix position
            var position = parent.Network.GetConnectionPosition(pipe.Id);
            position.Distance2d = newStation;
            parent.Network.ReplaceConnectionPosition(pipe.Id, position);
        }
    }
}
