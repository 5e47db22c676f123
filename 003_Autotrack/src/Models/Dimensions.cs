using Newtonsoft.Json;
using System;
using System.Linq;
using System.Reflection;

namespace Autotrack.Models
{
#if DUPLICATE // IDimensions is built from IDimensions.cs (the fuller one)
    public interface IDimensions
    {
        double WheelBase { get; }
        double FrontAxleWidth { get; }
        double RearAxleWidth { get; }
        double FrontLength { get; }
        double RearLength { get; }
        double FrontTireWidth { get; }
        double FrontTireLength { get; }
        double RearTireWidth { get; }
        double RearTireLength { get; }
        double RearAttachDistance { get; }
        double MaxWidth { get; }
        double MaxSteerAngleDeg { get; }
        double AckermannWheelbase { get; }
    }
#endif
    public class Dimensions : IDimensions
    {
        public virtual double WheelBase { get; set; }  // Wheelbase.
        public virtual double FrontAxleWidth { get; set; } // Used to draw front axle.
        public virtual double RearAxleWidth { get; set; } // Used to draw rear axle.
        public virtual double FrontLength { get; set; } // Overhang from front vehicle connection point.
        public virtual double RearLength { get; set; } // Overhang from rear vehicle connection point.
        public virtual double MaxWidth { get; set; } // Maximal vehicle width.
        public virtual double FrontTireWidth { get; set; }
        public virtual double FrontTireLength { get; set; }
        public virtual double RearTireWidth { get; set; }
        public virtual double RearTireLength { get; set; }
        public virtual double RearAttachDistance { get; set; } // positive is rear, negative is front.
        public virtual double AckermannWheelbase { get; set; }
        public virtual double MaxSteerAngleDeg { get; set; }
        /// <summary>
        /// True when the attach point lies at or beyond the rear overhang, e.g. RearLength 1,
        /// RearAttachDistance -1.5 gives true.
        /// </summary>
        public bool IsAttachBehindVehicle => !(RearLength > -RearAttachDistance);

        public Dimensions() { }
        public Dimensions(IDimensions source)
        {
            this.WheelBase = source.WheelBase;
            this.FrontAxleWidth = source.FrontAxleWidth;
            this.RearAxleWidth = source.RearAxleWidth;
            this.FrontLength = source.FrontLength;
            this.RearLength = source.RearLength;
            this.MaxWidth = source.MaxWidth;
            this.FrontTireWidth = source.FrontTireWidth;
            this.FrontTireLength = source.FrontTireLength;
            this.RearTireWidth = source.RearTireWidth;
            this.RearTireLength = source.RearTireLength;
            this.RearAttachDistance = source.RearAttachDistance;
            this.MaxSteerAngleDeg = source.MaxSteerAngleDeg;
            this.AckermannWheelbase = source.AckermannWheelbase;
        }

        /// <summary>
        /// Returns the total vehicle length. From Front of vehicle to rear of vehicle.
        /// </summary>
        /// <param name="includeRearAttachPoint">Whether to include part of the rear trajectory.
        /// Includes rear attach point for vehicles that have it in front of the vehicle.</param>
        public double GetTotalLength(bool includeRearAttachPoint = false)
        {
            // Negative overhangs count as zero, so the total is never less than the wheelbase.
            double ret = 0;

            // Wheelbase
            ret = WheelBase;

            // FrontLength
            ret += FrontLength > 0 ? FrontLength : 0;

            if (includeRearAttachPoint)
            {
                // Rear length (attach point if negative.)
                double a = RearAttachDistance < 0 ? Math.Abs(RearAttachDistance) : 0;
                double b = RearLength > 0 ? RearLength : 0;
                // Takes the larger of the rear overhang and a forward attach offset, e.g.
                // RearLength 1, RearAttachDistance -2 adds 2.
                ret += a > b ? a : b;

            }
            else
            {
                // RearLength
                ret += RearLength > 0 ? RearLength : 0;
            }

            return ret;
        }

        public virtual Dimensions Clone()
        {
            return new Dimensions(this);
        }
        /// <summary>
        /// Gets the length of the front pivot vehicle.
        /// </summary>
        /// <param name="fromFrontConnect">If true, assumes vehicle is drawn X length from the start (for trailers). Does not include FrontLength.</param>
        /// <param name="toRearAttach">If true, cuts the length from back so that we move backwards only as far as the attachment point. Used for back modules or non-articulated trailers.</param>
        public virtual double GetLength(bool fromFrontConnect = false, bool toRearAttach = false)
        {
            double length_front = FrontLength;
            double length_wheelbase = WheelBase + RearLength;

            if (fromFrontConnect)
                length_front = 0;

            if (toRearAttach)
                length_wheelbase = WheelBase - RearAttachDistance;

            var length_total = length_wheelbase + length_front;
            return length_total;
        }

        public override bool Equals(object obj)
        {
            if (obj is Dimensions dimensions)
            {
                bool areEqual = true;
                // Compares every public readable property by reflection, exact double equality,
                // including IsAttachBehindVehicle.
                var properties = typeof(Dimensions).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.CanRead);

                foreach (var property in properties)
                {
                    var value = property.GetValue(this) as IComparable;
                    var otherValue = property.GetValue(dimensions) as IComparable;

                    // A property whose value is not IComparable yields null here and would throw.
                    if (!value.Equals(otherValue))
                    {
                        areEqual = false;
                        break;
                    }
                }
                return areEqual;
            }
            return false;
        }

        /// <summary>
        /// Uses the reference hash, so equal instances can have different hash codes; avoid them as
        /// dictionary keys.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class TrailerDimensions : Dimensions
    {
        /// The length from front (where the wheelbase connects) to the rearmost point of the vehicle.
        public double ConnectionLength { get; set; }

        public TrailerDimensions()
        {
            // Default connection length is 2 drawing units.
            ConnectionLength = 2;
        }
        public TrailerDimensions(TrailerDimensions source) : base(source)
        {
            this.ConnectionLength = source.ConnectionLength;
        }
        public override Dimensions Clone()
        {
            return new TrailerDimensions(this);
        }

        /// <summary>
        /// For trailers, need to double take it from front.
        /// </summary>
        public override double GetLength(bool fromFrontConnect = false, bool toRearAttach = false)
        {
            var length = base.GetLength(fromFrontConnect, toRearAttach);

            // ConnectionLength is only added when measuring from the front connection, replacing
            // the dropped FrontLength.
            if (fromFrontConnect)
                length += ConnectionLength;

            return length;
        }

        public override bool Equals(object obj)
        {
            if (obj is TrailerDimensions dim)
            {
                // ConnectionLength is compared with a 0.001 tolerance, unlike the exact comparison
                // in the base class.
                bool connectionEqual = DoubleHelper.AreEqual(this.ConnectionLength, dim.ConnectionLength, 0.001);
                if (!connectionEqual)
                    return false;

                return base.Equals(dim);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class BusDimensions : Dimensions
    {
        public override Dimensions Clone()
        {
            return (Dimensions)MemberwiseClone();
        }
        /// <summary>
        /// Ignores both flags, so a bus always counts both overhangs in the total length.
        /// </summary>
        public override double GetLength(bool fromFrontConnect = false, bool toRearAttach = false)
        {
            double length_front = FrontLength;
            double length_wheelbase = WheelBase + RearLength;
            return length_front + length_wheelbase;
        }
    }
    public class BusTrailerDimensions : Dimensions
    {
        public override Dimensions Clone()
        {
            return (Dimensions)MemberwiseClone();
        }
        /// <summary>
        /// FrontLength is subtracted, so a negative FrontLength lengthens the result, e.g.
        /// FrontLength -1, WheelBase 5, RearLength 2 gives 8.
        /// </summary>
        public override double GetLength(bool fromFrontConnect = false, bool toRearAttach = false)
        {
            // Front length can be negative.
            double length_front = -FrontLength;
            double length_wheelbase = WheelBase + RearLength;
            return length_front + length_wheelbase;
        }
    }
}
