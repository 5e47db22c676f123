/*
 * Computes a trace point from a fixed offset measured in the vehicle's own frame from its front
 * point. CustomPositionSource stores the offset's length and its angle to the Y axis.
 * AxlePositionSource builds that offset from axle and wheel positions.
 */
using MyUtilities.Geometry;
using Vector = MyUtilities.Geometry;

namespace Autotrack.Models
{
    using Point2d = Teigha.Geometry.Point2d;
    using Vector2d = Teigha.Geometry.Vector2d;

    public class CustomPositionSource : IPositionSource
    {
        private Vector2d offset;
        private double offsetLength;

        public CustomPositionSource(Vector2d? offset = null)
        {
            Offset = offset ?? new Vector2d();
        }

        public Vector2d Offset
        {
            get => offset;
            // Every assignment updates the cached length and angle that GetPosition uses.
            protected set
            {
                offset = value;
                offsetLength = offset.Length;
                angleYDeg = offset.FromCADVector().GetAngleDeg(Vector::Vector2d.YAxis);
            }
        }


        /// <summary>
        /// E.g. RearCenter stores (0, -WheelBase), whose angle to the Y axis is 180°, so the result
        /// lies WheelBase from FrontPoint along the reversed Direction.
        /// </summary>
        public Point2d GetPosition(Vehicle vh)
        {
            // Vektor zum Punkt berechnen, der Grundlage für den Leitpunkt sein soll - Start ist der vordere normale Leitpunkt in CAD Koordinaten!
            var lp = vh.Position.Direction.Rotate(-angleYDeg);
            // Direction is normalised first, so only the offset's length sets the distance.
            lp = lp.GetUnitVector() * offsetLength;

            var lpp = vh.Position.FrontPoint.Add(lp);
            return lpp.ToCADPoint();
        }

        private double angleYDeg = 0;
    }

    public class AxlePositionSource : CustomPositionSource
    {
        public enum AxlePosition
        {
            FrontCenter,
            RearCenter,
            FrontLeftWheelCenter,
            FrontRightWheelCenter,
            RearLeftWheelCenter,
            RearRightWheelCenter
        }

        /// <summary>
        /// Left wheels take negative x, and rear positions use y = -WheelBase; e.g. FrontAxleWidth
        /// 2.0 and FrontTireWidth 0.3 give x = ±1.15.
        /// </summary>
        public AxlePositionSource(Vehicle v, AxlePosition position = AxlePosition.FrontCenter)
        {
            double x, y;
            x = y = 0;
            var d = v.Dimensions;
            switch (position)
            {
                case AxlePosition.FrontCenter:
                    x = 0;
                    y = 0;
                    break;
                case AxlePosition.RearCenter:
                    x = 0;
                    y = -v.Dimensions.WheelBase;
                    break;
                case AxlePosition.FrontLeftWheelCenter:
                case AxlePosition.FrontRightWheelCenter:
                    x = (d.FrontAxleWidth + d.FrontTireWidth) / 2;
                    if (position == AxlePosition.FrontLeftWheelCenter)
                        x = -x;
                    y = 0;
                    break;
                case AxlePosition.RearLeftWheelCenter:
                case AxlePosition.RearRightWheelCenter:
                    x = (d.RearAxleWidth + d.RearTireWidth) / 2;
                    if (position == AxlePosition.RearLeftWheelCenter)
                        x = -x;
                    y = -d.WheelBase;
                    break;
            }

            Offset = Vector2d.XAxis * x;
            // The offset is assigned twice, and the second assignment recomputes the cache for the
            // final (x, y).
            Offset = Offset.Add(Vector2d.YAxis * y);
        }
    }
}
