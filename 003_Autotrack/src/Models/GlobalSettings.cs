/*
 * Holds plugin-wide settings, which are shared through dependency injection. Most setters raise a
 * change notification through Notify. Setting Precision also derives CurrentMaxStep. The
 * constructor sets HighPrecision, replacing the field default, so a new instance starts with a
 * step of 0.1.
 */
using CadPlugin.Common;
using System;

namespace Autotrack.Models
{
    /// <summary>
    /// Anpassungsfähige Globale Einstellungen, z.B. Layer Namen.
    /// </summary>
    public class GlobalSettings : Notify
    {
        /// <summary>
        /// This setter raises no notification; ComplexVehiclePreview swaps the whole object out for
        /// the duration of a preview.
        /// </summary>
        public LayerSettings Layers { get; set; } = new LayerSettings();

        public double CurrentMaxStep { get; set; }

        /// <summary>
        /// _Precision is assigned before PrecisionStep runs, so an unsupported value throws after
        /// the field has changed but leaves CurrentMaxStep unchanged.
        /// </summary>
        public MovePrecision Precision
        {
            get => _Precision;
            set
            {
                _Precision = value;
                CurrentMaxStep = PrecisionStep(value);
                OnPropertyChanged(nameof(Precision));
            }
        }

        public bool TrackVehiclePosition
        {
            get => trackVehiclePosition;
            set
            {
                trackVehiclePosition = value;
                OnPropertyChanged(nameof(TrackVehiclePosition));
            }
        }

        public bool TrackVehiclePositionHistory
        {
            get => trackVehiclePositionHistory;
            set
            {
                trackVehiclePositionHistory = value;
                OnPropertyChanged(nameof(TrackVehiclePositionHistory));
            }
        }


        public bool IsDriving { get; set; }

        public bool DrawVehicleHatch
        {
            get => drawVehicleHatch;
            set
            {
                drawVehicleHatch = value;
                OnPropertyChanged(nameof(DrawVehicleHatch));
            }
        }

        public VehicleColorSettings ColorSettings
        {
            get => colorSettings;
            set
            {
                colorSettings = value;
                OnPropertyChanged(nameof(ColorSettings));
            }
        }

        public VehicleFillType FillType
        {
            get => fillType;
            set
            {
                fillType = value; OnPropertyChanged(nameof(FillType));
            }
        }

        public bool DrawAckermannLines
        {
            get => drawAckermannLines;
            set
            {
                drawAckermannLines = value; OnPropertyChanged(nameof(DrawAckermannLines));
            }
        }

        public bool DIAGNOSE_ON { get; set; }
        public bool DIAGNOSE_EXPORT { get; set; }





        public GlobalSettings()
        {
            Precision = MovePrecision.HighPrecision;
        }

        /// <summary>
        /// A coarser precision gives a larger step; e.g. LowPrecision gives 0.5. Values not listed
        /// throw NotSupportedException.
        /// </summary>
        public double PrecisionStep(MovePrecision precision)
        {
            switch (precision)
            {
                case MovePrecision.VeryHighPrecision: return 0.05;
                case MovePrecision.HighPrecision: return 0.1;
                case MovePrecision.StandardPrecision: return 0.2;
                case MovePrecision.LowPrecision: return 0.5;
                default: throw new NotSupportedException();
            }
        }

        private VehicleFillType fillType = VehicleFillType.SolidHatch;

        private bool trackVehiclePosition = true;
        private bool trackVehiclePositionHistory = false;

        /// <summary>
        /// Never seen from outside, because the constructor overwrites it.
        /// </summary>
        private MovePrecision _Precision = MovePrecision.StandardPrecision;

        private bool drawVehicleHatch = true;
        private VehicleColorSettings colorSettings = new VehicleColorSettings();
        private bool drawAckermannLines = false;
    }
}
