/*
 * Wraps a pipe that belongs to a ConnectionInputPath. Its station is read from the path's network
 * and written through the ConnectionPipeChanged_Station handler, and it accepts any name,
 * including empty.
 */
using Isybau2015.Isybau2015.ReferenceTableEnums;
using BrameFen.Calculations.ValueChanges.Handlers.Pipes;
using BrameFen.SewageElements;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers
{
    public class PipeConnectionWrapper : PipeWrapper
    {
        public double Station
        {
            // The station is the 2D distance of the connection position looked up by pipe id.
            get => Parent.Network.GetConnectionPosition(Pipe.Id).Distance2d;
            set
            {
                this.ApplyChange<ConnectionPipeChanged_Station>(value);
                OnPropertyChanged(nameof(Station));
            }
        }

        public double APHeight => Pipe.End.Z;
        public ConnectionInputPath Parent { get; private set; }

        public PipeConnectionWrapper(ConnectionInputPath parent, Pipe pipe): base(pipe)
        {
            Parent = parent;
        }

        protected override bool IsNewNameAllowed(string oldName, string newName) => true;
    }
}
