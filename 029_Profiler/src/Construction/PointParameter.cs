/*
 * Holds how a point is placed relative to an origin and turns that into X and Y offsets. The slope
 * comes as a ratio, a degree angle or a percentage, or it is measured between two named points or
 * along a named line of an Entry. GetRelativeCoordinates converts the slope to an angle,
 * optionally swaps in the measured length, applies Delta, and projects with cosine and sine. For
 * the two measured kinds it also writes the measured angle and length back into the object. Each
 * constructor fills the fields for one group of slope kinds.
 */
using Format066Holder;
using Profiler.Enums;
using System;

namespace Profiler.Construction
{
    public class PointParameter
    {
        /// <summary>
        /// Meaning depends on PointParameterType: a ratio for ONE_N and N_ONE, degrees for DEGREE
        /// and a percentage for PERCENT; for the measured kinds GetRelativeCoordinates overwrites
        /// it with the measured angle in degrees.
        /// </summary>
        public double Value;
        /// <summary>
        /// Distance along the slope; for the measured kinds with UseSlopeLenght set it is replaced
        /// by the measured length on every call.
        /// </summary>
        public double Lenght;
        public bool UseSlopeLenght;
        public string FromPoint;
        public string ToPoint;
        public string Line;
        /// <summary>
        /// Added to the slope length, or only to the final X when UseDeltaHorizontally is set.
        /// </summary>
        public double Delta;
        public PointParameterType PointParameterType;
        public bool UseDeltaHorizontally = false;

        public virtual Point2D GetRelativeCoordinates(Entry entry, DisplaySide side)
        {
            double angle = 0;
            double lenght = Lenght;
            double realLenght = 0;
            // Only the magnitude goes into the conversions and the sign is restored on the angle
            // afterwards, so N_ONE with Value -2 gives -atan(0.5), about -26.57 degrees; zero
            // counts as positive.
            double sign = Value >= 0 ? 1 : -1;
            double val = sign * Value;
            switch (PointParameterType)
            {
                case PointParameterType.ONE_N:
                    // The value is the tangent itself, so 0.5 gives about 26.57 degrees.
                    angle = Math.Atan(val);
                    angle *= sign;
                    break;
                case PointParameterType.N_ONE:
                    // A zero ratio would divide by zero, so it is taken as a vertical slope of +90
                    // degrees.
                    if (val == 0)
                        angle = Angle.ToRadians(90);
                    else
                        angle = Math.Atan(1 / val);
                    angle *= sign;
                    break;
                case PointParameterType.DEGREE:
                    angle = Angle.ToRadians(val);
                    angle *= sign;
                    break;
                case PointParameterType.PERCENT:
                    // Example: Value -50 gives val 50, atan(0.5) about 26.57 degrees, angle about
                    // -26.57; with length 10 the point lands near (8.94, -4.47).
                    angle = Math.Atan(val / 100);
                    angle *= sign;
                    break;
                case PointParameterType.SLOPE_POINTS:
                    // The angle and real length are measured from the named points; the stored
                    // Lenght is kept unless UseSlopeLenght is set.
                    SlopePoints(ref angle, ref realLenght, entry, side);
                    if (UseSlopeLenght)
                        lenght = realLenght;
                    break;
                case PointParameterType.SLOPE_LINE:
                    SlopeLine(ref angle, ref realLenght, entry, side);
                    if (UseSlopeLenght)
                        lenght = realLenght;
                    break;
            }

            // Here Delta extends the distance along the slope: angle 0, length 10 and Delta 2 give
            // (12, 0).
            if (!UseDeltaHorizontally)
                lenght += Delta;

            // Writes back the measured length, including Delta when it was added along the slope,
            // so calling this method changes the parameter's own state.
            if ((PointParameterType == PointParameterType.SLOPE_POINTS || PointParameterType == PointParameterType.SLOPE_LINE) && UseSlopeLenght)
            {
                Lenght = lenght;
            }
            if (PointParameterType == PointParameterType.SLOPE_LINE || PointParameterType == PointParameterType.SLOPE_POINTS)
            {
                Value = Angle.ToDegrees(angle);
            }

            // The angle is in radians; X is the run and Y the rise.
            double X = lenght * Math.Cos(angle);
            double Y = lenght * Math.Sin(angle);

            // A horizontal Delta is added after projection, so the slope does not scale it: 45
            // degrees, length 10 and Delta 2 give about (9.07, 7.07).
            if (UseDeltaHorizontally)
                X += Delta;

            return new Point2D(X, Y);
        }

        private void SlopePoints(ref double value, ref double lenght, Entry entry, DisplaySide side)
        {
            // Both named points are looked up on the side being computed.
            Point2D start = entry.GetPoint(FromPoint, side).Position;
            Point2D end = entry.GetPoint(ToPoint, side).Position;

            SlopePoints(start, end, ref value, ref lenght);
        }

        private void SlopePoints(Point2D p1, Point2D p2, ref double value, ref double lenght)
        {
            // SlopeToPoint fills both refs; GetRelativeCoordinates uses the angle as radians.
            p1.SlopeToPoint(p2, ref value, ref lenght);
        }

        private void SlopeLine(ref double value, ref double lenght, Entry entry, DisplaySide side)
        {
            // The line is resolved by name, then measured between its start and end points on the
            // same side.
            Line line = entry.GetLine(this.Line, side);

            Point2D start = entry.GetPoint(line.StartPoint, side).Position;
            Point2D end = entry.GetPoint(line.EndPoint, side).Position;

            SlopePoints(start, end, ref value, ref lenght);
        }

        public PointParameter(PointParameterType type, double value, double lenght, double delta, bool useDeltaHorizontal)
        {
            // The measured kinds need point or line names, which this constructor has no
            // parameters for.
            if (type == PointParameterType.SLOPE_LINE || type == PointParameterType.SLOPE_POINTS)
                throw new Exception();

            this.PointParameterType = type;
            this.Value = value;
            this.Lenght = lenght;
            this.UseSlopeLenght = false;
            this.FromPoint = ToPoint = null;
            this.Line = null;
            this.Delta = delta;
            this.UseDeltaHorizontally = useDeltaHorizontal;
        }

        public PointParameter(string startPoint, string endPoint, bool useSlopeLenght, double lenght, double delta, bool useDeltaHorizontal)
        {
            this.PointParameterType = PointParameterType.SLOPE_POINTS;
            this.Value = 0;
            // With UseSlopeLenght the length is measured when coordinates are computed, so the
            // given one is dropped.
            this.Lenght =useSlopeLenght ? 0 :  lenght;
            this.UseSlopeLenght = useSlopeLenght;
            this.FromPoint = startPoint;
            this.ToPoint = endPoint;
            this.Line = null;
            this.Delta = delta;
            this.UseDeltaHorizontally = useDeltaHorizontal;
        }

        public PointParameter(string line, bool useSlopeLenght, double lenght, double delta, bool useDeltaHorizontal)
        {
            this.PointParameterType = PointParameterType.SLOPE_LINE;
            this.Value = 0;
            this.Lenght = useSlopeLenght ? 0 : lenght;
            this.UseSlopeLenght = useSlopeLenght;
            this.FromPoint = ToPoint = null;
            this.Line = line;
            this.Delta = delta;
            this.UseDeltaHorizontally = useDeltaHorizontal;
        }

        /// <summary>
        /// Builds a degree parameter from two positions; with X equal to zero the slope is vertical
        /// and set to 90 degrees, or -90 when the end lies below the start.
        /// </summary>
        public PointParameter(Point2D start, Point2D end)
        {
            this.PointParameterType = PointParameterType.DEGREE;

            double X = end.X - start.X;
            double Y = end.Y - start.Y;

            // Straight-line distance between the two positions.
            this.Lenght = Math.Sqrt(X * X + Y * Y);

            if (X == 0)
                Value = Y < 0 ? -90 : 90;
            else
            {
                // Math.Abs(X) keeps the angle between -90 and 90, so left and right are not told
                // apart: start (0,0) and end (-3,4) give Lenght 5 and Value about 53.13, the same
                // as end (3,4).
                Value = Angle.ToDegrees(Math.Atan(Y / Math.Abs(X)));
            }

            this.UseSlopeLenght = false;
            this.UseDeltaHorizontally = false;
            this.ToPoint = this.FromPoint = this.Line = "";
            this.Delta = 0;
        }
    }
}
