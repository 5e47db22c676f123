/*
 * Holds a steerable flag, left and right angles and an axle width capped by a maximum width, and
 * raises a property-changed notification through Notify on every set. The AxleWidth setter clamps
 * the width to the current maximum. UpdateAxleWidth changes the maximum so that a width sitting at
 * the old maximum moves to the new one, and any other width is only pulled down when it no longer
 * fits.
 */
using System.Numerics;

namespace Autotrack.Views.UserControls
{
    public class CombinedAxleData : Notify
    {
        private bool _isSteerable;
        private double maxAxleWidth;
        private double axleWidth;
        private double rightAngle;
        private double leftAngle;

        public double LeftAngle
        {
            get => leftAngle;
            set
            {
                leftAngle = value;
                OnPropertyChanged(nameof(LeftAngle));
            }
        }

        public double RightAngle
        {
            get => rightAngle;
            set
            {
                rightAngle = value;
                OnPropertyChanged(nameof(RightAngle));
            }
        }

        public double AxleWidth
        {
            get => axleWidth;
            set
            {
                axleWidth = value;
                // The value is clamped before the notification, so listeners see the stored value:
                // with MaxAxleWidth 2.5, setting 3.0 stores and reports 2.5.
                if (axleWidth > MaxAxleWidth)
                    axleWidth = MaxAxleWidth;
                OnPropertyChanged(nameof(AxleWidth));
            }
        }

        public double MaxAxleWidth
        {
            get => maxAxleWidth;
            set
            {
                maxAxleWidth = value;
                OnPropertyChanged(nameof(MaxAxleWidth));
            }
        }

        public bool IsSteerable
        {
            get => _isSteerable;
            set
            {
                _isSteerable = value;
                OnPropertyChanged(nameof(IsSteerable));
            }
        }

        public void UpdateAxleWidth(double newMaxAxleWidth)
        {
            // This comparison has to run before MaxAxleWidth changes. For example, with max 2.0
            // and width 1.995 the width counts as full width within 0.01, so a new max of 2.4
            // gives a width of 2.4. With width 1.5 and a new max of 1.2, the width drops to 1.2,
            // and with a new max of 1.8 it stays at 1.5.
            bool same = DoubleHelper.AreEqual(maxAxleWidth, axleWidth, 0.01);
            MaxAxleWidth = newMaxAxleWidth;
            if (same)
                AxleWidth = MaxAxleWidth;
            else
            {
                if (AxleWidth > MaxAxleWidth)
                    AxleWidth = MaxAxleWidth;
            }
        }
    }
}
