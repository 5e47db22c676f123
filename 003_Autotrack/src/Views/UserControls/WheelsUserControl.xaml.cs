/*
 * Shows the front-axle steering of a ComplexVehicle. The user sets the steer angle with a slider,
 * and the left and right wheel angles are drawn using Ackermann geometry. Initialize must be
 * called first, because it stores the vehicle, sizes the slider and subscribes to the vehicle's
 * steer changes. Slider moves lock the vehicle on a worker thread before steering it. Changes that
 * originate in the vehicle are pushed back to the slider on the UI thread. Both paths end in
 * RefreshDrawing.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleModels;
using MyUtilities.Helpers;

using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Autotrack.Views.UserControls
{
  /// <summary>
  /// Interaction logic for WheelsUserControl.xaml
  /// </summary>
  public partial class WheelsUserControl : UserControl
  {
    private ThreadManager thread;

    ComplexVehicle vehicle { get; set; }

    double axleWidthHalf { get; set; }
    double wheelbase { get; set; }

    /// <summary>
    /// Set while code writes slider.Value, so that SliderChangedAsync ignores the resulting event
    /// instead of steering the vehicle again.
    /// </summary>
    bool steerUpdating = false;

    public WheelsUserControl()
    {
      InitializeComponent();
      thread = myPlugin.DI.Get<ThreadManager>();
    }

    public void Initialize(ComplexVehicle v, bool userSteerAllowed = true)
    {
      vehicle = v;

      slider.IsEnabled = userSteerAllowed;

      axleWidthHalf = vehicle.FrontVehicle.Dimensions.FrontAxleWidth / 2;
      wheelbase = vehicle.FrontVehicle.Dimensions.AckermannWheelbase;

      // The slider spans ±MaxSteerAngleDeg, rounded to two decimals. For example, 35.123 gives
      // -35.12 to 35.12 with a tick every 70.24/20 = 3.512 degrees.
      double d;
      d = -v.FrontVehicle.Dimensions.MaxSteerAngleDeg;
      d = Math.Round(d, 2);
      slider.Minimum = d;
      d = v.FrontVehicle.Dimensions.MaxSteerAngleDeg;
      d = Math.Round(d, 2);
      slider.Maximum = d;
      slider.TickFrequency = (slider.Maximum - slider.Minimum) / 20;

      vehicle.SteerChanged += Vehicle_SteerChanged;
      // Re-applies the current angle so that the display starts in step with the vehicle.
      vehicle.Steer(vehicle.SteerDeg);
    }

    private void Vehicle_SteerChanged()
    {
      // The vehicle may raise SteerChanged from another thread, so the UI updates are marshalled
      // onto the UI thread.
      thread.RunOnUiThread(() =>
      {
        steerUpdating = true;
        slider.Value = vehicle.SteerDeg;
        steerUpdating = false;
        RefreshDrawing();
      });
    }

    private static void OnSteerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      WheelsUserControl wheelsUserControl = (WheelsUserControl)d;
      wheelsUserControl.slider.Value = wheelsUserControl.vehicle.SteerDeg;
      wheelsUserControl.RefreshDrawing();
    }

    private async void SliderChangedAsync(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      // do not react on events triggered by slider updates
      if (steerUpdating) return;
      try
      {
        // Lock is awaited on a pool thread so that waiting does not block the UI. Unlock in
        // finally runs even if Steer throws.
        await Task.Run(() => vehicle.Lock(0));
        vehicle.Steer(slider.Value);
      }
      finally
      {
        vehicle.Unlock();
      }

      RefreshDrawing();
    }

    private void RefreshDrawing()
    {
      double steer = vehicle.SteerDeg;
      double angleLeft = 0;
      double angleRight = 0;
      double pivotDistance = GetPivotDistance();
      GetWheelsAngles(pivotDistance, ref angleLeft, ref angleRight);

      leftTransform.Angle = angleLeft;
      leftWheelDirection.Angle = angleLeft;
      this.angleLeft.Content = angleLeft.ToStringInvariant(1) + "\u00B0";

      rightTransform.Angle = angleRight;
      rightWheelDirection.Angle = angleRight;
      this.angleRight.Content = angleRight.ToStringInvariant(1) + "\u00B0";

      middleWheelDirection.Angle = steer;
      arrowTransform.Angle = steer;
      angleMiddle.Content = steer.ToStringInvariant(1) + "\u00B0";
    }

    /// <summary>
    /// Ackermann steering: the inner wheel turns more than the outer one. With wheelbase 4, steer
    /// 45° and half-axle 1, the pivot distance is 4. The right wheel (inner) gets atan(4/3) =
    /// 53.13° and the left wheel atan(4/5) = 38.66°. For a negative steer angle, these are swapped
    /// and negated to -53.13° left and -38.66° right.
    /// </summary>
    private void GetWheelsAngles(double pivotDistance, ref double leftAngleDeg, ref double rightAngleDeg)
    {
      // Wheels cannot have 0 angle, it would lead to +inf or -inf pivot distance
      if (Math.Abs(vehicle.SteerDeg) < 0.001)
      {
        // Near-zero steer is treated as straight ahead to avoid dividing by a tangent close to
        // zero.
        leftAngleDeg = rightAngleDeg = 0;
      }
      else
      {
        double pivotDistanceLeft = pivotDistance - axleWidthHalf;
        double pivotDistanceRight = pivotDistance + axleWidthHalf;

        double tanRight = Math.Atan(wheelbase / pivotDistanceLeft);
        double tanLeft = Math.Atan(wheelbase / pivotDistanceRight);

        leftAngleDeg = Calculations.RadiansToDegrees(tanLeft);
        rightAngleDeg = Calculations.RadiansToDegrees(tanRight);

        // Reverse the angles for left steering
        if (vehicle.SteerDeg < 0)
        {
          (leftAngleDeg, rightAngleDeg) = (-rightAngleDeg, -leftAngleDeg);
        }
      }
    }

    /// <summary>
    /// The wheelbase and the pivot distance
    /// form a right angle triangle.
    /// The steering angle is the angle opposite the wheelbase.
    /// </summary>
    private double GetPivotDistance()
    {
      // Compute the distance between the pivot point and the middle of the rear axle.
      double a = wheelbase;
      // Uses the magnitude, so the pivot distance is always positive. The steering direction is
      // restored in GetWheelsAngles.
      double o = Math.Abs(vehicle.SteerDeg);
      var steerRad = Calculations.DegreesToRadians(o);
      var pivotDistance = a / Math.Tan(steerRad);
      return pivotDistance;
    }
  }
}
