/*
 * Collects stations that have no match and, when the next matched short line arrives, draws a line
 * from each held station to points spread evenly along the second curve, between the previous
 * match and the new line's end. FoundPoint draws before it records the new end's distance, since
 * the spread needs the previous one. The drawn lines are returned to the caller.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;
using CadPlugin.Common;
using SlopeMarker.Marking.Services;
using SlopeMarker.Marking.Models;
using SlopeMarker.Marking.Models.Core;

namespace SlopeMarker.Marking.Services
{
    internal class NoLineFixService
    {
        static string Layer = "1234_NoLine_fix";

        private List<Point3d> _points { get; } = new List<Point3d>();
        /// <summary>
        /// Distance on the second curve of the last matched end; it starts at 0, so stations held
        /// before the first match are spread from the curve's start.
        /// </summary>
        private double _lastDistance { get; set; }
        private Curve _pl1 { get; }
        private Curve _pl2 { get; }
        private TransactionWrapper _tw { get; }

        public NoLineFixService(
            TransactionWrapper tw,
            Curve pl1,
            Curve pl2)
        {
            _pl1 = pl1;
            _pl2 = pl2;
            _tw = tw;

            CADLayerHelper.AddLayerIfDoesntExist(tw.Db, Layer);

        }


        public List<Line> FoundPoint(Line shortLine)
        {
            var r = DrawMissing(shortLine);

            _lastDistance = _pl2.GetDistAtPoint(shortLine.EndPoint);

            return r;
        }

        public void NotFoundPoint(Point3d p)
        {
            _points.Add(p);
        }

        private List<Line> DrawMissing(Line line)
        {
            var r = new List<Line>();
            if (!_points.Any()) 
                return r;

            var dist = _pl2.GetDistAtPoint(line.EndPoint);

            // The gap is cut into count plus 1 parts. Example: the gap runs from 10 to 16 with 1
            // point, so the step is 3 and the end falls at 13.
            var step = (dist - _lastDistance) / (_points.Count + 1);

            var pointDistance = _lastDistance + step;

            for (int i = 0; i < _points.Count; i++)
            {
                var newLine = _tw.CreateEntity<Line>(Layer);

                newLine.StartPoint = _points[i];
                newLine.EndPoint = _pl2.GetPointAtDist(pointDistance);

                r.Add(newLine);

                pointDistance += step;
            }
            // Clearing keeps the same stations from being drawn again at the next match.
            _points.Clear();

            return r;
        }
    }
}
