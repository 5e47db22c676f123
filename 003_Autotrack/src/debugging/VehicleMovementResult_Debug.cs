/*
 * Records the intermediate results of outline calculations and path tracking for the debug slider.
 * Handlers wired by InitializeOutline and UpdateTracker fill one SingleIteration in progress. Each
 * layout step is appended, the created layout and its error are stored, and the latest tracker
 * arguments overwrite Track. CalculationFinished closes the iteration: it stores the final
 * outline, appends the iteration to Iterations and starts a fresh one, so events arriving after
 * that belong to the next iteration.
 */
using Autotrack.Helpers;
using Autotrack.Models.OutlineCalculations;
using Autotrack.Models.PathTracking;
using System;
using System.Collections.Generic;
using Teigha.Geometry;

namespace Autotrack.debugging
{
    public class LayoutIterationEventArgs : EventArgs
    {
        public int Iteration { get; set; }
        public IEnumerable<Point2d> CurrentPoints { get; set; }
        public IEnumerable<Point2d> Points { get; set; }
        public bool IsLast { get; set; }
        public Point2d SplitPoint { get; set; }
    }
    public class LayoutErrorEventArgs : EventArgs
    {
        public IEnumerable<Point2d> Points { get; set; }
        public Point2d SplitPoint { get; set; }
    }
    public class LayoutCreatedEventArgs : EventArgs
    {
        public IEnumerable<Point2d> LeftPoints { get; set; }
        public IEnumerable<Point2d> RightPoints { get; set; }
        /// <summary>
        /// This stays null when the layout was built without error; the recorder copies it into
        /// SingleIteration.LayoutError.
        /// </summary>
        public LayoutErrorEventArgs Error { get; set; } = null;
    }
    public class OutlineCalculatedEventArgs : EventArgs
    {
        public IEnumerable<Point2d> LeftPoints { get; set; }
        public IEnumerable<Point2d> RightPoints { get; set; }
    }


    public class SingleIteration
    {
        public LayoutCreatedEventArgs LayoutCreated { get; set; }
        public LayoutErrorEventArgs LayoutError { get; set; }
        public List<LayoutIterationEventArgs> LayoutIterations = new List<LayoutIterationEventArgs>();
        public OutlineCalculatedEventArgs CreateOutline { get; set; }
        public TrackerArguments Track { get; set; }
    }

    public class VehicleMovementResult_Debug
    {
        private SingleIteration current;
        public static VehicleMovementResult_Debug Current { get; set; }
        public VehicleMovementResult_Debug()
        {
            current = new SingleIteration();
        }

        private PathTrackerBase currentTracker { get; set; }

        /// <summary>
        /// Each call adds handlers, so wiring the same calculator twice records every event twice.
        /// </summary>
        public void InitializeOutline(OutlineCalculator source)
        {
            source.LayoutPointsIteration += Source_LayoutPointsIteration;
            source.LayoutPointsCalculated += Source_LayoutPointsCalculated;
            source.CalculationFinished += Source_CalculationFinished;
        }

        public void UpdateTracker(PathTrackerBase tracker)
        {
            // Unsubscribing from the previous tracker first keeps it from overwriting Track in
            // later iterations.
            if (currentTracker != null) currentTracker.PositionCalculated -= en;
            currentTracker = tracker;
            currentTracker.PositionCalculated += en;
        }

        private void Source_CalculationFinished(OutlineCalculatedEventArgs obj)
        {
            current.CreateOutline = obj;
            // The finished iteration is appended first and only then replaced, so the stored
            // object is not touched by later events.
            Iterations.Add(current);
            current = new SingleIteration();
        }
        private void Source_LayoutPointsCalculated(LayoutCreatedEventArgs obj)
        {
            current.LayoutCreated = obj;
            current.LayoutError = obj.Error;
        }
        private void Source_LayoutPointsIteration(LayoutIterationEventArgs obj)
        {
            current.LayoutIterations.Add(obj);
        }

        /// <summary>
        /// Only the latest tracker position per iteration is kept, because each event replaces the
        /// previous one.
        /// </summary>
        void en(TrackerArguments a) => current.Track = a;

        public List<SingleIteration> Iterations { get; } = new List<SingleIteration>();
    }
}
