/*
 * Stores one wheel set's size, placement and steerability as read from JSON, and turns it into a
 * runtime Wheels object.
 */
using DynamicCurves.DcApplication.Vehicles;

namespace DynamicCurves.DcApplication.Data
{
    public class WheelsData
    {
        public double Diameter { get; set; }
        public double Width { get; set; }
        public bool IsSteerable { get; set; }
        public double DistanceFromCenter { get; set; }
        public double DistanceBetweenWheels { get; set; }

        public Wheels GetWheels()
        {
            Wheels wheels = new Wheels();
            wheels.Angle = 0;
            wheels.DistanceFromCenter = DistanceFromCenter;
            wheels.DistanceBetweenWheels = DistanceBetweenWheels;
            wheels.IsSteerable = IsSteerable;
            // Init gets diameter and width after the placement fields are set, and every new set
            // starts with angle zero.
            wheels.Init(Diameter, Width);

            return wheels;
        }
    }
}
