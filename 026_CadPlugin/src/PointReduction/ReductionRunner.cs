/*
 * Runs the configured reduction passes over all loaded points, each pass feeding its surviving
 * points into the next, and records overall and per-pass timings and point counts in Statistics.
 */
using System.Diagnostics;
using MyUtilities.Geometry;

namespace CadPlugin.PointReduction
{
    internal class ReductionRunner
    {
        internal static void PerformCalculations(Points allPoints, UserSettings settings, Statistics stats, ReducedPoints reduced)
        {
            stats.StartTimer();
            // The first cell length sizes the initial settings, so FieldLength must not be empty;
            // each pass later sets its own length.
            var TableWidth = settings.FieldLength[0].CellLength;
            var TableHeight = TableWidth;
            var calculatedSettings = InitializeData(allPoints, settings.HeightDelta, TableWidth, TableHeight);
            ProcessPoints(stats, reduced, calculatedSettings, settings.FieldLength);
            stats.PointsProcessedDuration = stats.StopTimer();
            // Holds the count left after the last pass.
            stats.PointsRemainingAfterReduction = reduced.TotalPoints;
        }
        static void ProcessPoints(Statistics stats, ReducedPoints reduced, CalculationSettings data, IEnumerable<PointsTableCellSettings> parameters) {
            IEnumerable<Point3d> pts = data.AllPoints.AllPoints;
            var pointsBefore = data.AllPoints.TotalPoints;
            var i = 0;
            var stopwatch = Stopwatch.StartNew();
            foreach (var item in parameters)
            {
                var param = item;
                data.SetFieldLength(item.CellLength, item.ApplyOffset);
                stopwatch.Restart();
                reduced.AddPoints(pts, data);
                stopwatch.Stop();
                // ToList snapshots this pass's result; left lazy, the next AddPoints would replace
                // Table before reading it and that pass would see no points.
                pts = reduced.GetAllTablePoints().ToList();
                var pointsAfter = reduced.TotalPoints;
                var st = new SingleReductionStatistics()
                {
                    Duration = stopwatch.ElapsedMilliseconds,
                    PointsBeforeReduction = pointsBefore,
                    PointsAfterReduction = pointsAfter
                };
                stats.Reductions.Add(st);
                pointsBefore = pointsAfter;
                i++;
            }
        }
        static CalculationSettings InitializeData(Points allPoints, double heightDelta, double tableWidth, double tableHeight)
        {
            // The settings are built with ReducePointWhenAdded as their algorithm.
            var data = new CalculationSettings(new ReducePointWhenAdded(), heightDelta, tableWidth, tableHeight);
            data.Initialize(allPoints);
            return data;
        }
    }
}
