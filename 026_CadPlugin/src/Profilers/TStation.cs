using System.Collections.Generic;
using MyUtilities.Geometry;

namespace CadPlugin.Profilers
{
    /// <summary>
    /// One station of a 066 cross-section file: its distance along the axis, the ground level and
    /// crown-of-the-road lines (code and points; -1/null when not set) and the other point lines,
    /// each starting with a marker point whose X is the line code.
    /// </summary>
    public class TStation
    {
        private List<Point2d> glPoints;
        private List<Point2d> cotrPoints;
        private readonly List<List<Point2d>> otherPoints;

        public TStation(double distance, int gl, int cotr, List<Point2d> glPoints, List<Point2d> cotrPoints,
            int ppreas, int pdreas, List<Point2d> ppreasPoints, List<Point2d> pdreasPoints, List<List<Point2d>> otherPoints)
        {
            Distance = distance;
            GL = gl;
            COTR = cotr;
            PPREAS = ppreas;
            PDREAS = pdreas;
            this.glPoints = glPoints ?? new List<Point2d>();
            this.cotrPoints = cotrPoints ?? new List<Point2d>();
            PPREASPoints = ppreasPoints ?? new List<Point2d>();
            PDREASPoints = pdreasPoints ?? new List<Point2d>();
            this.otherPoints = otherPoints ?? new List<List<Point2d>>();
        }

        public double Distance { get; }
        public int GL { get; set; }
        public int COTR { get; set; }
        public int PPREAS { get; set; }
        public int PDREAS { get; set; }
        public List<Point2d> PPREASPoints { get; }
        public List<Point2d> PDREASPoints { get; }

        public int NumberOfGLPoints => glPoints.Count;
        public int NumberOfCOTRPoints => cotrPoints.Count;
        public Point2d GetGLPoint(int index) => glPoints[index];
        public Point2d GetCOTRPoint(int index) => cotrPoints[index];
        public void SetGLPoints(List<Point2d> points) => glPoints = points;
        public void SetCOTRPoints(List<Point2d> points) => cotrPoints = points;

        public List<List<Point2d>> GetOtherPoints() => otherPoints;
        public void RemoveOtherPointsLine(List<Point2d> line) => otherPoints.Remove(line);
    }
}
