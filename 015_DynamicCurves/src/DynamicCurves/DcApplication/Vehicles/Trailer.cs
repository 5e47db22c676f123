using System.Collections.Generic;
using Bricscad.Runtime;
using Teigha.Geometry;
using static DynamicCurves.DcApplication.Data.CurveData;
using static Utility.Helper;

namespace DynamicCurves.DcApplication.Vehicles
{
    public abstract class Trailer : Vehicle
    {
        public abstract Teigha.Geometry.Point2d GetConnectionPoint();
        public abstract Teigha.Geometry.Point2d GetConnectionPointFromVehicle(Teigha.Geometry.Matrix2d position);

        public abstract double ConnectionDistanceTrailer { get; }
        public abstract double ConnectionDistanceVehicle { get; }
    }

    /// <summary>
    /// Draws the hitch between a puller and its trailer, using one entity whose form is chosen by
    /// ConnectionType. Unknown types draw nothing.
    /// </summary>
    public class TrailerConnector
    {
        // Polyline 
        private long? _bodyPolylineId;

        public Vehicle Vehicle { get; set; }
        public Trailer Trailer { get; set; }
        public double ConnectionDistanceTrailer { get; set; }
        public double ConnectionDistanceVehicle { get; set; }
        public double DistanceToBackOfVehicle { get; set; }
        public string ConnectionType { get; set; }


        public void Draw()
        {
            // Matching is exact and case-sensitive, so any other string leaves the connector
            // undrawn.
            if (ConnectionType == "Point")
            {
                DrawPoint();
            }
            else if (ConnectionType == "Line")
            {
                DrawLine();
            }
            else if (ConnectionType == "Circle")
            {
                DrawCircle();
            }
        }

        public void DrawPoint()
        {
            // Center Point of the circle
            Point3d centerPoint = Trailer.GetConnectionPoint().ToPoint3d_Em();

            // Radius of the circle
            double radius = 0.1;

            // Draw the circle
            if (_bodyPolylineId == null)
            {
                // Draw the circle if not previously drawn
                _bodyPolylineId = Utility.Helper.DrawCircle(centerPoint, radius, "auto", Teigha.Colors.Color.FromRgb(15, 122, 153));
            }
            else
            {
                // If the circle was previously drawn, edit its properties instead
                EditCircle(centerPoint, radius, (long)_bodyPolylineId);
            }
        }

        public void DrawLine()
        {
            // Form Point List to draw a funcion
            List<Point3d> funcionPointList = new List<Point3d>();
            funcionPointList.Add(Trailer.VehiclePosition.CoordinateSystem2d.Origin.ToPoint3d_Em());
            funcionPointList.Add(Trailer.GetConnectionPoint().ToPoint3d_Em());

            // See if there is a need for additional line segment
            if (DistanceToBackOfVehicle < ConnectionDistanceVehicle)
            {
                // The added point is DistanceToBackOfVehicle behind the puller's origin, along its
                // reversed heading.
                funcionPointList.Add((Vehicle.VehiclePosition.CoordinateSystem2d.Origin + Vehicle.VehiclePosition.CoordinateSystem2d.Xaxis.Negate().GetNormal() * DistanceToBackOfVehicle).ToPoint3d_Em());
            }

            // Draw the polyline
            if (_bodyPolylineId == null)
                _bodyPolylineId = DrawPolylineWithElevation(funcionPointList, "auto", Teigha.Colors.Color.FromRgb(15, 122, 153), 0);
            else
                EditPolylineWithElevation(funcionPointList, Teigha.Colors.Color.FromRgb(15, 122, 153), (long)_bodyPolylineId);
        }

        public void DrawCircle()
        {
            // Center Point of the circle
            Point3d centerPoint = Trailer.GetConnectionPoint().ToPoint3d_Em();

            // Radius of the circle
            double radius = ConnectionDistanceTrailer;

            // Draw the circle
            if (_bodyPolylineId == null)
            {
                // Draw the circle if not previously drawn
                _bodyPolylineId = Utility.Helper.DrawCircle(centerPoint, radius, "auto", Teigha.Colors.Color.FromRgb(15, 122, 153));
            }
            else 
            {
                // If the circle was previously drawn, edit its properties instead
                EditCircle(centerPoint, radius, (long)_bodyPolylineId);
            }
        }

        /// <summary>
        /// Returns a connector with the same vehicle, connection type and distances but no trailer
        /// set; Draw on it will fail until the trailer is assigned.
        /// </summary>
        public TrailerConnector Clone()
        {
            TrailerConnector clonedConnector = new TrailerConnector();
            clonedConnector.Vehicle = Vehicle;
            clonedConnector.ConnectionType = ConnectionType;
            clonedConnector.ConnectionDistanceTrailer = ConnectionDistanceTrailer;
            clonedConnector.ConnectionDistanceVehicle = ConnectionDistanceVehicle;
            clonedConnector.DistanceToBackOfVehicle = DistanceToBackOfVehicle;
            return clonedConnector;
        }

        public void Delete()
        {
            if (_bodyPolylineId != null)
                EraseObject((long)_bodyPolylineId);
        }
    }
}
