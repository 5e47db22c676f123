/*
 * Binding models for the vehicle dimension sheets. The base class exposes a builder's dimensions
 * as editable lengths and raises change notices for every value that depends on an edited one.
 * Each subclass adapts sign conventions or adds a field for one vehicle kind; where lengths are
 * stored negated, getters and setters flip the sign to show positive figures. Assigning Builder
 * refreshes all shared values and then calls OnBuilderChanged so a subclass can refresh its own.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleBuilders.Builders;

namespace Autotrack.Views.UserControls.VehicleUserControls.Models
{

    public class InvalidDimensionValueException : Exception
    {
        public InvalidDimensionValueException(string? msg = null) : base(msg) { }
    }

    /// <summary>
    /// バスの連結シートデータコンテキスト
    /// </summary>
    public class BusTrailerModel : VehicleUserControlModelBase
    {

        // 前長
        public override double FrontLength
        {
            // Stored negated: a stored -1.5 shows as 1.5, and entering 1.5 stores -1.5.
            get => -(builder?.Dimensions.FrontLength ?? 0);
            set
            {
                builder!.Dimensions.FrontLength = -value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Length));
                OnPropertyChanged(nameof(WheelBase1));
            }
        }

        /// <summary>
        /// ホイールベースその1
        /// </summary>
        public double WheelBase1
        {
            // Wheelbase minus the shown front length. With a wheelbase of 6.0 and a front length
            // shown as 1.5 this gives 4.5. Setting 4.5 adds 1.5 back and stores 6.0 through the
            // Wheelbase setter.
            get { return (builder?.Dimensions.WheelBase - FrontLength) ?? 0; }
            set
            {
                double wb = value + FrontLength;
                Wheelbase = wb;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// WheelBase1 is not among the base class's refreshed properties, so it is announced here
        /// after a builder swap.
        /// </summary>
        protected override void OnBuilderChanged()
        {

            OnPropertyChanged(nameof(WheelBase1));
        }
    }

    /// <summary>
    /// セミトレーラ連結シートモデル
    /// </summary>
    public class SemiTrailerModel : VehicleUserControlModelBase
    {

        //前長
        public override double FrontLength
        {
            // Same negation as the bus model but through the base property, so the base setter's
            // notices for FrontLength and Length still fire.
            get => -base.FrontLength;
            set
            {
                base.FrontLength = -value;
            }
        }

    }

    public class TrailerModel : VehicleUserControlModelBase
    {

        /// <summary>　連結長は専用のプロパティから取る
        /// </summary>
        private TrailerDimensions? dimensions => builder?.Dimensions as TrailerDimensions;
        /// <summary>
        /// Reads and writes only trailer dimensions. With no builder, or dimensions of another
        /// kind, it shows 0, and setting it then needs trailer dimensions to be present.
        /// </summary>
        public double ConnectionLength
        {
            get
            {
                return dimensions?.ConnectionLength ?? 0;
            }
            set
            {
                dimensions!.ConnectionLength = value;
                OnPropertyChanged();
            }
        }
        protected override void OnBuilderChanged()
        {
            OnPropertyChanged(nameof(ConnectionLength));

        }
    }

    /// <summary>
    /// 自動車連結シートモデル
    /// </summary>
    public class CarModel : VehicleUserControlModelBase
    {
        /// <summary>
        /// 連結長
        /// </summary>
        public override double AttachmentLength
        {
            // Shown as the attach distance beyond the rear overhang. With RearAttachDistance -3.0
            // and RearLength 1.0 it shows 3.0 - 1.0 = 2.0. Setting 2.0 adds the rear length back
            // and stores -3.0.
            get
            {
                if (builder == null) return 0;
                var am = -builder.Dimensions.RearAttachDistance;
                am -= builder.Dimensions.RearLength;
                return am;
            }
            set
            {
                var am = value;
                am += builder!.Dimensions.RearLength;
                builder!.Dimensions.RearAttachDistance = -am;
                base.AttachmentLength = am;
                OnPropertyChanged();
            }
        }
    }

    public class TruckBoxModel : VehicleUserControlModelBase
    {
        /// <summary>
        /// 連結長
        /// </summary>
        public override double AttachmentLength
        {
            get
            {
                return -builder?.Dimensions.RearAttachDistance ?? 0;
            }
            set
            {
                builder!.Dimensions.RearAttachDistance = -value;
                OnPropertyChanged();
            }
        }
    }

    public class TruckModel : VehicleUserControlModelBase
    {
        /// <summary>
        /// 連結長
        /// </summary>
        public override double AttachmentLength
        {
            get
            {
                // Unlike the base and box models, the value is stored with its sign unchanged.
                return builder?.Dimensions.RearAttachDistance ?? 0;
            }
            set
            {
                builder!.Dimensions.RearAttachDistance = value;
                OnPropertyChanged();
            }
        }
    }

    public class VehicleUserControlModelBase : Notify, IModelBuilder
    {
        protected BuilderBase? builder;

        public BuilderBase? Builder
        {
            get => builder;
            set
            {
                builder = value;

                OnPropertyChanged(nameof(Builder));
                OnPropertyChanged(nameof(FrontLength));
                OnPropertyChanged(nameof(Wheelbase));
                OnPropertyChanged(nameof(RearLength));
                OnPropertyChanged(nameof(AttachmentLength));
                OnPropertyChanged(nameof(Length));
                OnBuilderChanged();
                ;
            }
        }

        public virtual double FrontLength
        {
            get { return builder?.Dimensions.FrontLength ?? 0; }
            set
            {
                builder!.Dimensions.FrontLength = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Length));
            }
        }
        public double Wheelbase
        {
            get { return builder?.Dimensions.WheelBase ?? 0; }
            set
            {
                builder!.Dimensions.WheelBase = value;
                // Runs after the new wheelbase is stored, so its recalculation sees the new value.
                builder.UpdateAckermann();
                OnPropertyChanged();
                OnPropertyChanged(nameof(Length));
            }
        }

        public virtual double RearLength
        {
            get { return builder?.Dimensions.RearLength ?? 0; }
            set
            {
                builder!.Dimensions.RearLength = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Length));
            }
        }

        public virtual double AttachmentLength
        {
            get
            {
                return -builder?.Dimensions.RearAttachDistance ?? 0;
            }
            set
            {
                builder!.Dimensions.RearAttachDistance = -value;
                OnPropertyChanged();
            }
        }
        public double Length
        {
            get
            {
                // Computed by the dimensions object, so it has no setter and is re-announced by
                // each setter that changes one of its parts.
                return builder?.Dimensions.GetLength() ?? 0;
            }
        }

        /// <summary>
        /// Empty hook called last in the Builder setter; subclasses override it to announce their
        /// own derived values.
        /// </summary>
        protected virtual void OnBuilderChanged()
        {

        }

    }
}
