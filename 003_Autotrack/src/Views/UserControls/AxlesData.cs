/*
 * Keeps the front and rear axle view data for the current vehicle builder in step with that
 * builder's dimensions, in both directions. Update pulls tire-limited widths, rear steerability,
 * wheel angles and axle widths from a builder into the two CombinedAxleData objects. When either
 * object then reports an AxleWidth change, the matching width is written back into the stored
 * builder and AxleWidthChanged is raised so listeners can redraw. Update has to run before any
 * AxleWidth change, because both handlers write through the stored builder.
 */
using Autotrack.Models.VehicleBuilders;
using System.ComponentModel;

namespace Autotrack.Views.UserControls;

public class AxlesData : Notify
{
    
    CombinedAxleData _frontAxle;
    public CombinedAxleData FrontAxle
    {
        get { return _frontAxle; }
        set { _frontAxle = value;OnPropertyChanged(nameof(FrontAxle)); }
    }

    CombinedAxleData _rearAxle;
    public CombinedAxleData RearAxle
    {
        get { return _rearAxle; }
        set { _rearAxle = value; OnPropertyChanged(nameof(RearAxle)); }
    }

    public event Action AxleWidthChanged;

    BuilderBase builder;
    public AxlesData()
    {
        FrontAxle = new CombinedAxleData();
        RearAxle = new CombinedAxleData();

        FrontAxle.PropertyChanged += FrontAxle_PropertyChanged;
        RearAxle.PropertyChanged += RearAxle_PropertyChanged;
    }

    /// <summary>
    /// Relies on Update having stored a builder first; other property changes on the rear axle are
    /// ignored.
    /// </summary>
    private void RearAxle_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(CombinedAxleData.AxleWidth))
        {
            builder.Dimensions.RearAxleWidth = RearAxle.AxleWidth;
            AxleWidthChanged?.Invoke();
        }
    }


    private void FrontAxle_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(CombinedAxleData.AxleWidth))
        {
            builder.Dimensions.FrontAxleWidth = FrontAxle.AxleWidth;
            AxleWidthChanged?.Invoke();
        }
    }

    public void Update(BuilderBase bld)
    {
        // On a switch to another builder the axles still hold the previous builder's widths,
        // so the new builder's own widths are kept.
        var isOtherBuilder = builder != bld;
        // The builder is replaced before UpdateAxleWidth and the final width assignments, so any
        // AxleWidth change raised in between is written into the new builder.
        builder = bld;
        var frontAxleWidth = bld.Dimensions.FrontAxleWidth;
        var rearAxleWidth = bld.Dimensions.RearAxleWidth;

        // Usable width per axle is the vehicle width minus that axle's tire width, e.g. MaxWidth
        // 2.5 and FrontTireWidth 0.3 give 2.2 for the front axle.
        var maxWidthInside = bld.Dimensions.MaxWidth - bld.Dimensions.FrontTireWidth;
        var rearWidthInside = bld.Dimensions.MaxWidth - bld.Dimensions.RearTireWidth;
        FrontAxle.UpdateAxleWidth(maxWidthInside);
        RearAxle.UpdateAxleWidth(rearWidthInside);
        if (isOtherBuilder)
        {
            bld.Dimensions.FrontAxleWidth = frontAxleWidth;
            bld.Dimensions.RearAxleWidth = rearAxleWidth;
        }
        // The rear axle counts as steerable only when every rear axle is SingleWheelSteerable; an
        // empty list also yields true.
        if (bld.RearAxles.Any(x => x != RearAxleType.SingleWheelSteerable))
            RearAxle.IsSteerable = false;
        else
        {
            RearAxle.IsSteerable = true;
        }
        new Autotrack.WheelCalculations.WheelsCalculator().GetWheelAngle(bld.Dimensions, out double right, out double left, out double rearRight, out double rearLeft);
        FrontAxle.LeftAngle = left;
        FrontAxle.RightAngle = right;
        RearAxle.LeftAngle = rearLeft;
        RearAxle.RightAngle = rearRight;

        // Assigned last, so any AxleWidth notification runs the handlers above, which write the
        // width back and raise AxleWidthChanged.
        FrontAxle.AxleWidth = bld.Dimensions.FrontAxleWidth;
        RearAxle.AxleWidth = bld.Dimensions.RearAxleWidth;
    }
}
