using WPF;

namespace CadPlugin.KHNeu.Views.UserControls.ShaftModels
{
    /// <summary>
    /// Values of one shaft as the user sees them: heights of cover (DMP) and invert (SMP), inner
    /// slope in percent, the minimum depth of the invert below the cover.
    /// </summary>
    public class ShaftModel : ValidationBase
    {
        private double _diameter = 1.0;
        public double Diameter { get => _diameter; set => OnPropertyChanged(() => _diameter = value > 0.001 ? value : 0.001); }
        public double Radius => Diameter / 2;

        private double _innerSlope = 0.0;
        public double InnerSlope { get => _innerSlope; set => OnPropertyChanged(() => _innerSlope = value); }

        private double _heightDMP = 0.0;
        public double HeightDMP { get => _heightDMP; set { OnPropertyChanged(() => _heightDMP = value); OnPropertyChanged(nameof(Delta)); } }

        private double _heightSMP = 0.0;
        public double HeightSMP { get => _heightSMP; set { OnPropertyChanged(() => _heightSMP = value); OnPropertyChanged(nameof(Delta)); } }

        /// <summary>Depth of the invert below the cover.</summary>
        public double Delta => HeightDMP - HeightSMP;

        private double _minDelta = 0.0;
        public double MinDelta { get => _minDelta; set => OnPropertyChanged(() => _minDelta = value); }

        private bool _useMinDelta = false;
        public bool UseMinDelta { get => _useMinDelta; set => OnPropertyChanged(() => _useMinDelta = value); }

        private bool _isDrawn = true;
        public bool IsDrawn { get => _isDrawn; set => OnPropertyChanged(() => _isDrawn = value); }
    }
}
