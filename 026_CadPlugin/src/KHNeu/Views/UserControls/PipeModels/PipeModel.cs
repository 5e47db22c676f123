/*
 * Holds the editable settings of one pipe for the view, with change notification through
 * ValidationBase. Slope changes drive a validity check against the minimum slope. The same check
 * also yields the slope state and whether the flow runs against the drawing direction. Both
 * results depend on the water direction, which is fixed in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

using CadPlugin.KHNeu.Models;
using WPF;
using CadPlugin.KHNeu.Views.KHNeuModels;
using Teigha.Geometry;



namespace CadPlugin.KHNeu.Views.UserControls.PipeModels
{
    public class PipeModel : ValidationBase
    {

        /// <summary>
        /// Fixed for the model's lifetime; it decides the sign convention of the slope checks.
        /// </summary>
        public WaterDirection WaterDirection { get; }

        public bool DirectionInversed { get; private set; }
        
        public PipeSlopeState SlopeState { get; private set; }

        #region Slope

        private double _currentSlope = 0.0;
        public double CurrentSlope
        {
            get => _currentSlope; 
            // Every slope change reruns the validity check before raising its own notification.
            set => OnPropertyChanged(() =>
            {
                _currentSlope = value;
                checkSlopeValid();
                OnPropertyChanged(nameof(CurrentSlope));
            });
        }

        
        private double _minSlope = 0.0;
        private bool _useMinSlope = false;
        public bool UseMinSlope
        {
            get => _useMinSlope; 
            set => OnPropertyChanged(() =>
            {
                _useMinSlope = value;
                checkSlopeValid();
            });
        }

        /// <summary>
        /// Negative inputs are clamped to zero, e.g. -0.5 is stored as 0.
        /// </summary>
        public double MinSlope
        {
            get => _minSlope;
            set
            {
                if (value < 0.0)
                    value = 0.0;
                OnPropertyChanged(()=> _minSlope = value);
                checkSlopeValid();
            }
        }

        /// <summary>
        /// Remains false until a setter that runs checkSlopeValid is used.
        /// </summary>
        public bool IsSlopeValid { get; private set; }
        
        #endregion Slope

        private double _diameter = 0.3;
        /// <summary>
        /// Values of 0.001 or less are stored as 0.001, e.g. 0 becomes 0.001.
        /// </summary>
        public double Diameter { get => _diameter; set => OnPropertyChanged(()=> _diameter = value > 0.001 ? value : 0.001); }

        private double _segmentLength = 1.0;
        public double SegmentLength
        {
            get => _segmentLength; 
            set
            {

                var msg = "Segmente müssen länger als 0 sein!";


                // The message is passed along with the assignment only when segments are in use
                // and the length is below 0.001.
                ValidateChange((m) => m.AddIf(UseSegments && value < 0.001, msg),
                    ()=> _segmentLength = value);
            }
        }
        private double _startEndSegmentLength = 0.0;
        public double StartEndSegmentLength
        {
            get => _startEndSegmentLength;
            set => OnPropertyChanged(()=> _startEndSegmentLength = value);
        }

        private bool _useSegments = false;
        public bool UseSegments
        {
            get => _useSegments;
            set
            {
                OnPropertyChanged(()=> _useSegments = value);
                // Assigning the current length to itself reruns the segment validation under the
                // new UseSegments value.
                SegmentLength = SegmentLength;
            }
        }

        private double _angleStep = 15.0;
        public double AngleStep { get => _angleStep; set => OnPropertyChanged(() => _angleStep = value); }

        private bool _useAngleStep = false;
        public bool UseAngleStep { get => _useAngleStep; set => OnPropertyChanged(() => _useAngleStep = value); }


        private double _heightDelta = 0.0;
        public double HeightDelta { get => _heightDelta; set => OnPropertyChanged(()=>_heightDelta = value); }

        private double _startHeight = 0.0;
        public double StartHeight { get => _startHeight; set => OnPropertyChanged(() => _startHeight = value); }

        private double _endHeight = 0.0;
        public double EndHeight { get => _endHeight; set => OnPropertyChanged(() => _endHeight = value); }

        private double _currentAngleDeg = 0.0;
        public double CurrentAngleDeg { get => _currentAngleDeg; set => OnPropertyChanged(() => _currentAngleDeg = value); }

        private double _pipeLength2d = 0.0;
        public double PipeLength2d { get => _pipeLength2d; set => OnPropertyChanged(() => _pipeLength2d = value); }

        private double _smpLength = 0.0;
        public double SMPLength { get => _smpLength; set => OnPropertyChanged(() => _smpLength = value); }


        public PipeModel(WaterDirection waterDirection)
        {
            WaterDirection = waterDirection;
        }

        private void checkSlopeValid()
        {

            
            // The tolerance of 1e-5 accepts values just past the limit. Downstream, with MinSlope
            // 0.005, slope 0.00499 passes and 0.0049 fails. Upstream the slope must be at most
            // -0.005 plus the tolerance, so -0.00499 passes. Other direction values leave
            // IsSlopeValid as it was.
            if(UseMinSlope)
            {
                var slope = CurrentSlope;

                if (WaterDirection == WaterDirection.Downstream)
                {
                    IsSlopeValid = slope >= MinSlope - 1e-5;
                }

                if (WaterDirection == WaterDirection.Upstream)
                {
                    IsSlopeValid = slope <= -MinSlope + 1e-5;
                }
            }    
            else
            {
                IsSlopeValid = true;
            }



            // Refreshes the state on every slope check, even when no minimum is used.
            refreshSlopeState();

            OnPropertyChanged(nameof(IsSlopeValid));
        }

        private void refreshSlopeState()
        {
            // A negative slope counts as "up", and zero or a positive slope counts as "down".
            switch (WaterDirection)
            {
                case WaterDirection.Downstream:
                    if (CurrentSlope < 0.0)
                        SlopeState = PipeSlopeState.DownstreamUp;
                    else
                        SlopeState = PipeSlopeState.DownstreamDown;
                    break;
                case WaterDirection.Upstream:
                    if (CurrentSlope < 0.0)
                        SlopeState = PipeSlopeState.UpstreamUp;
                    else
                        SlopeState = PipeSlopeState.UpstreamDown;
                    break;
            }

            // The direction is inverted when downstream flow slopes up or upstream flow slopes
            // down, including a zero slope.
            switch (SlopeState)
            {
                case PipeSlopeState.DownstreamUp:
                case PipeSlopeState.UpstreamDown:
                    DirectionInversed = true;
                    break;
                case PipeSlopeState.DownstreamDown:
                case PipeSlopeState.UpstreamUp:
                    DirectionInversed = false;
                    break;
            }

            OnPropertyChanged(nameof(SlopeState));
            OnPropertyChanged(nameof(DirectionInversed));
        }

    }



}
