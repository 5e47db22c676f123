/*
 * Holds parsed DA40 data as axes of sections; each section records stations, length, end points
 * and directions, and a subclass fixes its type and adds radius or clothoid values.
 * EnsureDataIsValid checks that an axis's sections join end to start.
 */
using Teigha.Geometry;

namespace FileConverter.Models.DA40
{
    internal class DA40Structure
    {
        public List<DA40Axis> Axes { get; } = [];
    }

    internal abstract class DA40Section
    {
        public abstract DA40SectionType SectionType { get; }

        public double StartStation { get; set; }
        public double EndStation { get; set; }
        public double Length { get; set; }
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public Vector3d StartDirection { get; set; }
        public Vector3d EndDirection { get; set; }
    }

    internal class DA40Axis
    {
        public string? AxisName { get; set; }
        public int AxisIndex { get; set; }
        public double StationStart { get; set; }
        public double StationEnd { get; set; }
        public double Length { get; set; }
        public List<DA40Section> Sections { get; } = [];
        /// <summary>
        /// Defaults to true, so a new axis is included unless cleared.
        /// </summary>
        public bool Export { get; set; } = true;

        /// <summary>
        /// Compares each section with the one before: point gap and station difference must both be
        /// at most 0.0001, else DA40FormatException names both indices. An empty list throws on
        /// Sections[0]; a single section passes unchecked.
        /// </summary>
        public void EnsureDataIsValid()
        {
            var previous = Sections[0];
            for (int i = 1; i < Sections.Count; i++)
            {
                var section = Sections[i];
                var distance = previous.EndPoint.GetVectorTo(section.StartPoint);
                if (distance.Length > 0.0001)
                {
                    // Example: a 0.0005 gap between sections 2 and 3 is reported with both indices
                    // and "(by 0.0005)".
                    var message = $"Sections {i - 1} and {i} (of {Sections.Count}) end and start points do not match (by {distance.Length:0.0000})";
                    throw new DA40FormatException(message);
                }

                var stationDiff = Math.Abs(section.StartStation - previous.EndStation);
                if (stationDiff > 0.0001)
                {
                    var message = $"Sections {i - 1} and {i} (of {Sections.Count}) end and start station do not match (by {stationDiff:0.0000})";
                    throw new DA40FormatException(message);
                }

                previous = section;
            }
        }
    }

    internal class DA40Line : DA40Section
    {
        public override DA40SectionType SectionType => DA40SectionType.Line;
    }

    internal class DA40Curve : DA40Section
    {
        public override DA40SectionType SectionType => DA40SectionType.Arc;
        public Models.LandXML.Rotation Rotation { get; set; }
        public double Radius { get; set; }
    }

    internal class DA40Clothoide : DA40Section
    {
        public override DA40SectionType SectionType => DA40SectionType.Clothoide;
        public double A { get; set; }
        public double StartRadius { get; set; }
        public double EndRadius { get; set; }
        public Models.LandXML.Rotation Rotation { get; internal set; }
    }
}
