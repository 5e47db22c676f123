using MyUtilities.Geometry;
using BrameFen.Networks;
using SewageUtilities.Helpers;
using CadPlugin.SewageHelpers;
using SharedUtilities;
using System;
using System.Linq;

namespace BrameFen.SewageElements
{
    /// <summary>
    /// Represents the part of the <see cref="Pipe"/>, knowing that <see cref="Pipe"/> has all L-H-P (linef-hoehen-punkt) shapes
    /// </summary>
    public class PipeSegment
    {
        private Point3d _Start;
        /// <summary>
        /// Pipe segment start point at specific height
        /// </summary>
        public virtual Point3d Start
        {
            get { return _Start; }
            set {
                _Start = value;
                // Every change of a point recomputes lengths and slope at once.
                UpdateLength();
            }
        }

        private Point3d _End;
        /// <summary>
        /// Pipe segment end point at specific height
        /// </summary>
        public virtual Point3d End
        {
            get { return _End; }
            set {
                _End = value;
                UpdateLength();
            }
        }

        /// <summary>
        /// Pipe segment slope ratio.
        /// </summary>
        public double Slope { get; private set; }
        /// <summary>
        /// Is Pipe a straight cut or it's an arced.
        /// </summary>
        public bool IsArc { get; private set; }

        /// <summary>
        /// Path2d length of the pipe
        /// </summary>
        public double Length2d { get; private set; }
        /// <summary>
        /// Path3d length of the pipe
        /// </summary>
        public double Length3d { get; private set; }

        /// <summary>
        /// Gets the value of the Bugle in the arced cases
        /// </summary>
        private double _Bulge = 0;
        public virtual double Bulge 
        {
            get { return _Bulge; }
            set
            {
                _Bulge = value;
                // Bulges within 0.001 of zero count as straight.
                IsArc = !DoubleHelper.AreEqual(_Bulge, 0.0, 0.001);
                // IsArc must be set before UpdateLength, because it selects the arc or the
                // straight length formula.
                UpdateLength();
            } 
        }

        /// <summary>
        /// Class contructor.
        /// </summary>
        public PipeSegment() { }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="ps"></param>
        public PipeSegment(PipeSegment ps)
        {
            // Fields are assigned directly to bypass the setters, so lengths are computed only
            // once below. IsArc is set first for the same reason as in the Bulge setter.
            _Start = ps._Start;
            _End = ps._End;
            _Bulge = ps._Bulge;

            IsArc = !DoubleHelper.AreEqual(_Bulge, 0);
            UpdateLength();
        }

        /// <summary>
        /// Gets the middle point of the 2d path of the segment.
        /// </summary>
        /// <returns></returns>
        public Point3d GetMiddlePoint()
        {
            // The midpoint along the plan path with interpolated height. For an arc it lies on the
            // arc, not on the chord.
            return GetPointAtDistance2d(Length2d / 2);
        }

        /// <summary>
        /// Provides <see cref="Point3d"/> at specified distance on Path2d.
        /// </summary>
        /// <param name="distance2d">Distance offset (on 2d Path) from the beginning point.</param>
        /// <returns></returns>
        public Point3d GetPointAtDistance2d(double distance2d)
        {
            // Distances greater than Length2d throw. Only the upper bound is checked here.
            if (distance2d > Length2d)
            {
                // something went wrong
                throw new KSopt.Exceptions.PathException("Distance is too big")
                    .AddData(new StringPair("Hint", "2d and 3d length of the pipe are different."));
            }

            Point2d p2;
            if (IsArc)
            {
                var calculator = SharedUtilities.GlobalDependencyInjection.GlobalDI.Get<IPipeCalculatorHelper>();
                p2 = calculator.GetPointAtDistance2d(Start.GetAs2d(), End.GetAs2d(), this.Bulge, distance2d);

                // interpolate height
                double z = PipeHelper.InterpolateHeight(Start.Z, End.Z, Length2d, distance2d);

                // adjusting height again
                return p2.GetWithHeight(z);
            }
            else
            {
                Vector3d dir = Start.GetVectorTo(End);
                // Ends closer than 0.0001 m in 3d give a default point.
                if (dir.Length < 0.0001)
                    return new Point3d();

                double z = PipeHelper.InterpolateHeight(Start.Z, End.Z, Length2d, distance2d);
                // Start is dropped to Z 0 so that adding an offset whose Z is the interpolated
                // height lands exactly at that height. Example: from (0,0) toward (4,3), with
                // Length2d 5, distance 2.5 gives plan position (2, 1.5).
                Point3d p = Start.GetOnZ(0);
                Vector3d offsetDir_p1 = new Vector3d(dir.X, dir.Y, 0).GetUnitVector().Multiply(distance2d);
                Point3d point = p.Add(offsetDir_p1.GetWithZ(z));

                return point;
            }
        }

        /// <summary>
        /// Get x value of the pipe segment, at specified y value.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public double GetDistance2dAtPoint(Point2d p)
        {
            try
            {
                var calculator = SharedUtilities.GlobalDependencyInjection.GlobalDI.Get<IPipeCalculatorHelper>();
                return calculator.GetDistance2dAtPoint(Start.GetAs2d(), End.GetAs2d(), this.Bulge, p);
            }
            catch(Exception)
            {
                // Any calculator failure is reported as -1. Pipe reads a negative value as the
                // point not lying on this segment.
                return -1;
            }
        }

        /// <summary>
        /// Get the closest <see cref="Point2d"/> from the segment.
        /// </summary>
        /// <param name="point">Provided point whose closest point should be calculated</param>
        /// <returns>Closest point from the pipe to the provided one.</returns>
        public Point2d GetClosestPoint(Point2d point)
        {
            var calculator = SharedUtilities.GlobalDependencyInjection.GlobalDI.Get<IPipeCalculatorHelper>();
            return calculator.GetClosestPoint(Start.GetAs2d(), End.GetAs2d(), this.Bulge, point);
        }

        /// <summary>
        /// Gets the 2d distance from the start that's nearest to the closest point on the path.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public double GetDistance2dAtClosestPoint(Point2d pt)
        {
            var calculator = SharedUtilities.GlobalDependencyInjection.GlobalDI.Get<IPipeCalculatorHelper>();
            return calculator.GetDistance2dAtClosestPoint(Start.GetAs2d(), End.GetAs2d(), Bulge, pt);
        }

        /// <summary>
        /// Provides <see cref="Point2d"/> at specified distance on Path3d.
        /// </summary>
        /// <param name="distance3d">Distance offset (on 3d Path) from the beginning point.</param>
        /// <returns></returns>
        public Point3d GetPointAtDistance3d(double distance3d)
        {
            // The 3d distance is scaled by the plan-to-3d length ratio. Example: with Length2d 3
            // and Length3d 5, distance3d 2.5 maps to 1.5 on the plan.
            double d = Length2d * distance3d / Length3d;
            return this.GetPointAtDistance2d(d);
        }

        /// <summary>
        /// Sets the bugle value based on the point.
        /// </summary>
        /// <param name="p"></param>
        public void SetArcPoint(Point3d p)
        {
            var calculator = SharedUtilities.GlobalDependencyInjection.GlobalDI.Get<IPipeCalculatorHelper>();
            // The bulge comes from three plan points, so the height of p is ignored.
            var bugle = calculator.GetBulge(Start.GetAs2d(), p.GetAs2d(), End.GetAs2d());
            Bulge = bugle;
        }

        /// <summary>
        /// Splits the current <see cref="PipeSegment"/> and shortens it's path.
        /// </summary>
        /// <param name="splitLength">Length on the current segment where sliping should be made.</param>
        /// <param name="newSegment">New segment that has previously be en whole one.</param>
        public void SplitSegment(double splitLength, out PipeSegment newSegment)
        {
            // first make a split point
            Point3d pivot = GetPointAtDistance2d(splitLength);

            // create new one
            newSegment = new PipeSegment();
            // The new part's setters fill in its lengths. pivot is computed before End changes
            // because it depends on the current Length2d. For arcs both parts get the bulge of
            // their share of the included angle.
            newSegment.Start = pivot;
            newSegment.End = this.End;

            double quarterAngle = Math.Atan(Bulge);
            double fraction = IsArc ? splitLength / Length2d : 0;
            if (IsArc)
                newSegment.Bulge = Math.Tan(quarterAngle * (1 - fraction));

            // modify this
            End = pivot;
            if (IsArc)
                Bulge = Math.Tan(quarterAngle * fraction);
        }

        /// <summary>
        /// Translates the segment in all dimensions.
        /// </summary>
        /// <param name="offset">Translate offset.</param>
        public void Translate(Vector3d offset)
        {
            // Each setter recomputes lengths. Translation leaves them unchanged apart from
            // rounding.
            Start = Start.Add(offset);
            End = End.Add(offset);
        }

        /// <summary>
        /// Changes the slope pipe segment.
        /// </summary>
        /// <param name="slope"></param>
        public void ChangeSlope(double slope)
        {
            // slope is in percent, like Slope; GetEndZ takes a ratio.
            double nextSegHeight = PipeHelper.GetEndZ(Start, End, slope / 100);
            this.End = new Point3d(End.X, End.Y, nextSegHeight);
        }

        /// <summary>
        /// Updates length after start / end has been changed.
        /// </summary>
        private void UpdateLength()
        {
            if (IsArc)
            {
                // calculate pipe length
                var calculator = SharedUtilities.GlobalDependencyInjection.GlobalDI.Get<IPipeCalculatorHelper>();
                // May run while the object is still being set up, for example when Start is set
                // and End is still a default point.
                CalculatedLength mlength = calculator.CalculateLength(this);

                Length2d = mlength.Length2d;
                Length3d = mlength.Length3d;

                // For arcs the slope is taken from an auxiliary end point that lays the plan arc
                // length out along X with the same height change. The fall is therefore measured
                // over the arc length, not over the chord. Example: 10 m of arc with a 0.2 m drop
                // gives the slope of a 10 m run falling 0.2 m.
                Point3d endPoint = Start.Add(new Vector3d(this.Length2d, 0, End.Z - Start.Z));
                Slope = PipeSlope.CreateFromPoints(Start, endPoint).SlopePercent;
            }
            else
            {
                var vec = Start.GetVectorTo(End);
                Length2d = vec.GetAs2d().Length;
                Length3d = vec.Length;

                Slope = PipeSlope.CreateFromPoints(Start, End).SlopePercent;
            }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PipeSegment))
                return false;
            else if (obj == null)
                return false;
            else if (this == obj)
                return true;

            PipeSegment p = (PipeSegment)obj;

            PipeSegment p1 = this, p2 = p;

            // Points are compared directly. Slope, 3d length and bulge use the AreEqual tolerance.
            if (p1._Start != p2._Start)
                return false;
            if (p1._End!= p2._End)
                return false;
            if (!p1.Slope.AreEqual(p2.Slope))
                return false;
            if (!p1.Length3d.AreEqual(p2.Length3d))
                return false;
            if (!p1.Bulge.AreEqual(p2.Bulge))
                return false;

            return true;
        }

        public static bool operator ==(PipeSegment p1, PipeSegment p2)
        {
            // Two nulls are equal. A null and a non-null are not.
            if (ReferenceEquals(p1, null))
                return ReferenceEquals(p1, p2);

            return p1.Equals(p2);
        }

        public static bool operator !=(PipeSegment p1, PipeSegment p2)
        {
            return !(p1 == p2);
        }
    }
}
