/*
 * Holds one X/Y coordinate pair, used as a vertex of a body outline in the JSON data.
 */
namespace DynamicCurves.DcApplication.Data
{
    public class PointData
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
