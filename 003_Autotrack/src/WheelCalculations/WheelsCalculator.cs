/*
 * Computes steering geometry and wheel layouts for a vehicle drawn in plan view. The front axle
 * sits at y = 0, the rear axle at y = -wheelbase, and +x is the right side. GetPivot places the
 * turning centre at x = wheelbase / tan(steer), at the depth of the Ackermann wheelbase. Each
 * wheel angle is then the angle from the wheel's position to that pivot. GetWheels lays out right
 * and left wheels axle by axle using offsets from ComplexBuilderFactory.AxleOffset, and
 * GetWheelAngle reports only the four corner angles.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleBuilders;
using MyUtilities.Geometry;

namespace Autotrack.WheelCalculations
{
    public class WheelsCalculator
    {
        /// <summary>
        /// Computes the axle offsets for the given axle count and wheel length, then lets
        /// BuilderBase work out the wheelbase from them and the number of fixed axles.
        /// </summary>
        public static double FindMaxAckermann(int numberOfAxles, int fixedAxleCount, double wheelLength, double wheelbase)
        {
            double[] axleoffs = AxleOffset(numberOfAxles, wheelLength);

            double newWheelbase = BuilderBase.CalculateMaxAckermannWheelbase(wheelbase, axleoffs, fixedAxleCount);
            return newWheelbase;
        }

        /// <summary>
        /// The +x wheel is reported as the inner wheel and the -x wheel as the outer wheel. This
        /// matches a pivot on the +x side when the steer angle is positive.
        /// </summary>
        public void GetWheelAngle(Dimensions dim,
            out double innerWheelFront, out double outerWheelFront, out double innerWheelRear, out double outerWheelRear)
        {
            var pivot = GetPivot(dim.MaxSteerAngleDeg, dim.AckermannWheelbase);

            double fW = dim.FrontAxleWidth;
            double fW2 = fW / 2;
            double angleFrontFront = GetAngleDeg(new Point2d(fW2, 0), pivot);
            double angleFrontFr = GetAngleDeg(new Point2d(-fW2, 0), pivot);

            double rW = dim.RearAxleWidth;
            double rW2 = rW / 2;
            // The rear corners use the plain WheelBase. When AckermannWheelbase equals WheelBase,
            // the pivot lies on the rear axle's line, so deltaY is 0 and both rear angles are 0.
            double angleFrontRear = GetAngleDeg(new Point2d(rW2, -dim.WheelBase), pivot);
            double angleFrontReart = GetAngleDeg(new Point2d(-rW2, -dim.WheelBase), pivot);

            innerWheelFront = angleFrontFront;
            outerWheelFront = angleFrontFr;
            innerWheelRear = angleFrontRear;
            outerWheelRear = angleFrontReart;
        }
        /// <summary>
        /// rearSteer has one entry per rear axle, so its length sets the rear axle count. Front
        /// wheels are added only when isFrontDrawn is true, and rear wheels are always added. In
        /// each list, wheels are added front axles first and then rear axles.
        /// </summary>
        public VehicleWheels GetWheels(double maxSteerDeg, double frontAxleWidth, double rearAxleWidth, double width, double wheelbase, double ackermannWheelbase, double wheelLength, double wheelWidth, 
            int frontCount, bool isFrontDrawn, params RearWheelType[] rearSteer
                                    )
        {
            VehicleWheels lst = new VehicleWheels();

            double maxsteerDeg = maxSteerDeg;

            // Each offset is added to its axle's base y, which is 0 for the front and -wheelbase
            // for the rear, so multi-axle groups spread around that line.
            double[] frontAxleOffs = AxleOffset(frontCount, wheelLength);
            double[] rearAxleOffs = AxleOffset(rearSteer.Length, wheelLength);

            Point2d pivot = GetPivot(maxsteerDeg, ackermannWheelbase);


            var createWheel = () => new SingleWheel() { Width = wheelWidth, Length = wheelLength };

            double halfAxleWidth = frontAxleWidth / 2;
            if (isFrontDrawn) 
            {
                for (int i = 0; i < frontCount; i++)
                {
                    var yPos = frontAxleOffs[i];



                    Point2d positionFrontFront = new Point2d(halfAxleWidth, yPos);
                    double angleFrontFront = GetAngleDeg(positionFrontFront, pivot);


                    SingleWheel sw = createWheel();
                    sw.Position = positionFrontFront;
                    sw.RotationDeg = angleFrontFront;

                    lst.RightWheels.Add(sw);

                    sw = createWheel();

                    Point2d positionFrontFr = new Point2d(-halfAxleWidth, yPos);
                    angleFrontFront = GetAngleDeg(positionFrontFr, pivot);

                    sw.Position = positionFrontFr;
                    sw.RotationDeg = angleFrontFront;

                    lst.LeftWheels.Add(sw);

                }
            }

            double halfRearWheelWidth = rearAxleWidth / 2;

            for (int i = 0; i < rearAxleOffs.Length; i++)
            {
                var yRearPos = -wheelbase + rearAxleOffs[i];

                Point2d posRear = new Point2d(halfRearWheelWidth, yRearPos);
                double angleRear = GetAngleDeg(posRear, pivot);
                SingleWheel sw = createWheel();
                sw.Position = posRear;
                // Only Steerable axles turn toward the pivot, and every other type stays at 0
                // degrees. A rear axle ahead of the pivot gets an angle of the opposite sign,
                // which is the counter-steer of a rear-steered axle.
                sw.RotationDeg = (rearSteer[i] == RearWheelType.Steerable ? angleRear : 0);
                lst.RightWheels.Add(sw);



                sw = createWheel();

                Point2d posRearr = new Point2d(-halfRearWheelWidth, yRearPos);
                angleRear = GetAngleDeg(posRearr, pivot);

                sw.Position = posRearr;
                sw.RotationDeg = (rearSteer[i] == RearWheelType.Steerable ? angleRear : 0);

                lst.LeftWheels.Add(sw);

                // A Double axle adds a second wheel 1.5 wheel widths nearer the centreline on each
                // side, since the right wheel moves -x and the left moves +x. These twin wheels
                // keep their default RotationDeg.
                if (rearSteer[i] == RearWheelType.Double)
                {
                    sw = createWheel();

                    var shiftPos = posRear.Add(new Vector2d(-wheelWidth * 1.5, 0));
                    sw.Position = shiftPos;

                    lst.RightWheels.Add(sw);


                    sw = createWheel();

                    shiftPos = posRearr.Add(new Vector2d(wheelWidth * 1.5, 0));
                    sw.Position = shiftPos;

                    lst.LeftWheels.Add(sw);

                }
            }

            return lst;
        }


        /// <summary>
        /// Worked example: a pivot of (4, -4) and a right front wheel at (1, 0) give deltaY = 4 and
        /// deltaX = 3, so atan(4/3) is about 53.13 degrees. The left wheel at (-1, 0) gives deltaX
        /// = 5, so atan(0.8) is about 38.66 degrees, and the wheel nearer the pivot turns more.
        /// </summary>
        public static double GetAngleDeg(Point2d pt, Point2d pivot)
        {
            double deltaY = pt.Y - pivot.Y;
            double deltaX = pivot.X - pt.X;
            // Atan only returns values between -90 and 90 degrees. A wheel directly above or below
            // the pivot divides by zero and yields ±90 degrees, and a wheel exactly on the pivot
            // yields NaN.
            var angle = System.Math.Atan(deltaY / deltaX);

            var deg = angle * 180 / System.Math.PI;
            return deg;
        }

        /// <summary>
        /// At a 45 degree steer and a wheelbase of 4, tan is 1, so the pivot is (4, -4). A steer of
        /// 0 divides a positive wheelbase by 0, which gives an infinite x, so every wheel angle
        /// comes out as 0.
        /// </summary>
        public static Point2d GetPivot(double steerDeg, double wheelbase)
        {
            var turn = wheelbase / System.Math.Tan(steerDeg * System.Math.PI / 180); //=wheelbase / tangente(Winkel/360*2*PI())
            return new Point2d(turn, -wheelbase);
        }

        public static double[] AxleOffset(int numberOfAxles, double wheelLength)
        {
            return ComplexBuilderFactory.AxleOffset(numberOfAxles, wheelLength);
        }
    }
}
