/*
 * Top-level JSON record for one vehicle: name, body outline, steering limits, wheel sets and an
 * optional trailer chain. DcDialog lists vehicles by Name and builds a CustomVehicle from the
 * selected record.
 */
using System.Collections.Generic;

namespace DynamicCurves.DcApplication.Data
{
    public class VehicleData
    {
        public string Name { get; set; }
        public List<PointData> BodyPolyline { get; set; }

        public double MaxTurnAngle { get; set; }
        public double TurnAngleStep { get; set; }

        public List<WheelsData> SteerableWheels { get; set; }
        public List<WheelsData> StaticWheels { get; set; }

        public bool HasTrailer { get; set;  }

        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public TrailerData? Trailer { get; set; }
    }
}
