/*
 * A bindable view model for the offset dialog. It keeps the edited offset, raises change
 * notification for it, and derives symmetric limits from the front vehicle's front axle and tire
 * widths.
 */
using Autotrack.Models.VehicleModels;
using System.Windows.Controls;

namespace Autotrack.Views
{
    internal class PathTrackingPositionSelectorViewModel : Notify
    {
        double trackOffset;
        double originalTrackOffset;
        public ComplexVehicle Vehicle { get; }
        /// <summary>
        /// The limit is half the axle width plus half the tire width. For example, an axle of 2.0
        /// and a tire of 0.3 give 1.15, and the left limit is -1.15.
        /// </summary>
        public double TrackRightMaximum => Vehicle.FrontVehicle.Dimensions.FrontAxleWidth / 2 + Vehicle.FrontVehicle.Dimensions.FrontTireWidth / 2;
        public double TrackLeftMaximum => -TrackRightMaximum;

        public double TrackOffset
        {
            get=>trackOffset;
            set
            {
                trackOffset = value;
                OnPropertyChanged(nameof(TrackOffset));
            }
        }

        public PathTrackingPositionSelectorViewModel(ComplexVehicle vehicle, double originalTrackOffset)
        {
            this.Vehicle = vehicle;
            this.originalTrackOffset = originalTrackOffset;
            // The constructor writes the field directly, so no change event fires during
            // construction.
            this.trackOffset = originalTrackOffset;
        }
    }
}
