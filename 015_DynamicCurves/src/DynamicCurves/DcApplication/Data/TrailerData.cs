/*
 * Describes a trailer in the JSON data: body outline, wheel sets, connection distances and type.
 * Through HasTrailer and Trailer, a trailer can itself tow another trailer.
 */
using System.Collections.Generic;

using Teigha.Geometry;

using DynamicCurves.DcApplication.Vehicles;

namespace DynamicCurves.DcApplication.Data
{
    public class TrailerData
    {
        public List<PointData> BodyPolyline { get; set; }

        public List<WheelsData> SteerableWheels { get; set; }
        public List<WheelsData> StaticWheels { get; set; }

        public double ConnectionDistanceTrailer { get; set; }
        public double ConnectionDistanceVehicle { get; set; }
        public double DistanceToBackOfVehicle { get; set; }

        public string ConnectionType { get; set; }

        public bool HasTrailer { get; set;  }

        /// <summary>
        /// The expandable converter lets a property grid show the nested trailer's fields inline.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public TrailerData? Trailer { get; set;  }
    }
}
