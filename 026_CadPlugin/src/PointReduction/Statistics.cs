using System.Diagnostics;

namespace CadPlugin.PointReduction
{
    /// <summary>
    /// Counts and durations (ms) of one reduction with its settings: loading, each pass, drawing.
    /// </summary>
    public class Statistics
    {
        readonly Stopwatch stopwatch = new Stopwatch();
        internal UserSettings Settings { get; }
        public int TotalPointsCount { get; set; }
        public int PointsRemainingAfterReduction { get; set; }
        public long PointsLoadedFromFileDuration { get; set; }
        public long PointsProcessedDuration { get; set; }
        public long DrawReducedPointsDuration { get; set; }
        public long DrawAllPointsDuration { get; set; }
        internal List<SingleReductionStatistics> Reductions { get; } = new List<SingleReductionStatistics>();
        internal ReducedPoints RemainingPoints { get; set; }

        internal Statistics(UserSettings settings)
        {
            Settings = settings;
        }

        public void StartTimer() => stopwatch.Restart();

        /// <summary>Stops the timer; returns the milliseconds since StartTimer.</summary>
        public long StopTimer()
        {
            stopwatch.Stop();
            return stopwatch.ElapsedMilliseconds;
        }
    }

    /// <summary>
    /// One pass: points before and after it, and its duration (ms).
    /// </summary>
    internal class SingleReductionStatistics
    {
        public long Duration { get; set; }
        public int PointsBeforeReduction { get; set; }
        public int PointsAfterReduction { get; set; }
    }
}
