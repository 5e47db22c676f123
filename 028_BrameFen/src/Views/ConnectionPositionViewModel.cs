/*
 * Bindable state for the connection position dialog: the current angle, the slider angle and the
 * slider limits. Each setter goes through Notify.OnPropertyChanged with its own property name,
 * which the view checks to react to slider changes.
 */
namespace BrameFen.Views
{
internal class ConnectionPositionViewModel : Notify
{
    private double _angleDeg;
    public double AngleDeg { get => _angleDeg; set => OnPropertyChanged(() => _angleDeg = value, nameof(AngleDeg)); }



    private double _sliderAngleDeg;
    public double SliderAngleDeg { get => _sliderAngleDeg; set => OnPropertyChanged(() => _sliderAngleDeg = value, nameof(SliderAngleDeg)); }

    private double _minAngleDeg;
    public double MinAngleDeg { get => _minAngleDeg; set => OnPropertyChanged(() => _minAngleDeg = value, nameof(MinAngleDeg)); }

    private double _maxAngleDeg;
    public double MaxAngleDeg { get => _maxAngleDeg; set => OnPropertyChanged(() => _maxAngleDeg = value, nameof(MaxAngleDeg)); }
}
}
