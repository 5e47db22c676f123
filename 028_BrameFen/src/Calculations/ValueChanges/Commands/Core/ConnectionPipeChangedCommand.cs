/*
 * A value-change command that also carries the connection input path of the changed pipe, so that
 * a handler can reach that path's network.
 */
using BrameFen.CADModels.Views.MainWindow.KSoptModels;
using BrameFen.SewageElements;

namespace BrameFen.Calculations.ValueChanges.Commands.Core
{
    public class ConnectionPipeChangedCommand : ValueChangedCommand
    {
        public ConnectionInputPath Parent { get; private set; }
        public ConnectionPipeChangedCommand(
            ISewageElement element, 
            object newValue, 
            ConnectionInputPath parent) 
            : base(element, newValue)
        {
            Parent = parent;
        }
    }
}
