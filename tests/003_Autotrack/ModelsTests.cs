/*
 * Tests vehicle geometry and path tracking directly on the model classes. Started sets up a
 * plug-in session on a new drawing the way the start command does, with every prompt answered by
 * null; the tests that need the host call it inside Isolated.Run and return a string for the outer
 * assertion. NorthboundTruck builds a truck of fixed dimensions. The trailer test, the right-side
 * test and the straight-ahead test all build on that truck.
 */
using System.Collections.Generic;
using System.Linq;
using Autotrack;
using Autotrack.Models;
using Autotrack.Models.OutlineCalculations;
using Autotrack.Models.PathTracking;
using Autotrack.Models.PathTracking.NextPathPoints;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.Vehicles;
using Bricscad.ApplicationServices;
using MyUtilities.Geometry;
using Xunit;

namespace Tests.AutotrackModels
{
    [Collection("CadHost")]
    public class ModelsTests
    {
        /// <summary>A plug-in session on a new drawing, set up as the start command does.</summary>
        static void Started()
        {
            Installation.Make();
            // Any prompt reached during setup gets null, so no answers have to be queued.
            Application.ReadLine = () => null;
            CadHost.Host.Start(new[] { typeof(myPlugin).Assembly.Location });
            // Run comes before InitializeFor because the active document is read after it.
            CadHost.Host.Run();
            myPlugin.InitializeFor(Application.DocumentManager.MdiActiveDocument);
        }

        static Truck NorthboundTruck()
        {
            // MaxWidth 2.5 puts the body's sides 1.25 either side of its centre line, the x values
            // the side test uses.
            var td = new Dimensions { WheelBase = 4, AckermannWheelbase = 4, RearAttachDistance = 0.5, MaxSteerAngleDeg = 35, MaxWidth = 2.5, FrontLength = 1, RearLength = 1 };
            return new Truck(new CurrentPosition(td), td, new RectangleGeometry());
        }

        [Fact]
        public void TrailerInASteadyTurnTurnsWithItsTruck()
        {
            // Truck at the origin heading north, steered 20 degrees; its hitch is 3.5 behind.
            var truck = NorthboundTruck();
            truck.SteerAngleDeg = 20;
            var pivot = truck.Position.PivotPoint.Value;
            // The trailer already runs on the truck's circle: its rear axle line goes through the pivot.
            var rd = new TrailerDimensions { WheelBase = 8, AckermannWheelbase = 8, MaxSteerAngleDeg = 80, MaxWidth = 2.5, FrontLength = 1, RearLength = 2 };
            var hitch = truck.Position.RearAttachPosition;
            var toPivot = hitch.GetVectorTo(pivot);
            // In the right triangle formed by the hitch, the pivot and the trailer's rear axle,
            // the 8 wheelbase is one leg and hitch-to-pivot is the hypotenuse. Alpha is the angle
            // at the hitch; for a distance of 16, acos(0.5) gives 60 degrees. A distance under 8
            // would make it NaN.
            double alpha = System.Math.Acos(8 / toPivot.Length) * 180 / System.Math.PI;
            var rear = hitch.Add(toPivot.GetUnitVector().Rotate(alpha) * 8);
            // Both rotations meet the pivot condition; the truck heads north, so the rear that
            // lies below the hitch is kept.
            if (rear.Y > hitch.Y) rear = hitch.Add(toPivot.GetUnitVector().Rotate(-alpha) * 8);
            // The direction runs from the rear axle to the hitch, and it is set before the
            // position is placed at the hitch.
            var rp = new CurrentPosition(rd) { Direction = rear.GetVectorTo(hitch) };
            rp.Position = hitch;
            var trailer = new Trailer(rp, rd, new RectangleGeometry());
            // The front wheel must stand at right angles to the line to the pivot, pointing within
            // 90 degrees of the body's own direction.
            var wheel = toPivot.Rotate(-90);
            if (System.Math.Abs(wheel.GetAngleDeg(rp.Direction)) > 90) wheel = wheel.Negate();
            trailer.SteerAngleDeg = -rp.Direction.GetAngleDeg(wheel);
            Assert.True(trailer.Position.PivotPoint.Value.GetVectorTo(pivot).Length < 1e-6);
            var vehicle = new ComplexVehicle(new List<Vehicle> { truck, trailer }) { KeepHistory = false };

            // The path runner steers before every step, which computes the pivot anew.
            for (int i = 0; i < 10; i++)
            {
                var truckBefore = truck.Position.Direction;
                var trailerBefore = trailer.Position.Direction;
                vehicle.Steer(20);
                // Ten steps of 0.5 drive the pair 5 units in all.
                vehicle.Move(0.5);
                // Both bodies turn about the same pivot, so by the same angle.
                Assert.Equal(truckBefore.GetAngleDeg(truck.Position.Direction), trailerBefore.GetAngleDeg(trailer.Position.Direction), 6);
            }
        }

        [Fact]
        public void RightSideTellsBehindAsTheLeftSideDoes()
        {
            // Heading north: a point straight out from a rear corner is beside the vehicle, on
            // either side, and a point further back is behind it.
            var truck = NorthboundTruck();
            var left = new SingleSideData(Side.Left, truck);
            var right = new SingleSideData(Side.Right, truck);
            left.SetVehicleNormal(truck);
            right.SetVehicleNormal(truck);
            var answers = new[]
            {
                left.IsPointBehindVehicle(new Teigha.Geometry.Point2d(-1.25, -5), new Teigha.Geometry.Point2d(-3, -5)),
                right.IsPointBehindVehicle(new Teigha.Geometry.Point2d(1.25, -5), new Teigha.Geometry.Point2d(3, -5)),
                left.IsPointBehindVehicle(new Teigha.Geometry.Point2d(-1.25, -5), new Teigha.Geometry.Point2d(-1.25, -6)),
                right.IsPointBehindVehicle(new Teigha.Geometry.Point2d(1.25, -5), new Teigha.Geometry.Point2d(1.25, -6)),
            };
            // The expected answers are, in order: left beside, right beside, left behind, right
            // behind.
            Assert.Equal(new[] { false, false, true, true }, answers);
        }

        [Fact]
        public void ALastStepShorterThanTheStepAimsAtTheEndOfThePath()
            => Assert.Equal(new Teigha.Geometry.Point2d(0, 10).ToString(), Isolated.Run(LastStep));

        static void LastStep()
        {
            Started();
            var path = new Teigha.DatabaseServices.Polyline();
            path.AddVertexAt(0, new Teigha.Geometry.Point2d(0, 0), 0, 0, 0);
            path.AddVertexAt(1, new Teigha.Geometry.Point2d(0, 10), 0, 0, 0);
            var steps = new StepCalculator(NorthboundTruck(), path);
            var next = new Teigha.Geometry.Point2d();
            // The query point lies half a step short of the end (0,10); with a step of 2 it would
            // be (0,9). The next point must then be the end itself, and "none" marks a false
            // return.
            Isolated.Return(steps.GetNextPoint(new Teigha.Geometry.Point2d(0, 10 - steps.Step / 2), ref next) ? next.ToString() : "none");
        }

        [Fact]
        public void AVehicleOnAStraightPathAheadSteersStraight()
            => Assert.Equal("True 0", Isolated.Run(StraightAhead));

        static void StraightAhead()
        {
            Started();
            var path = new Teigha.DatabaseServices.Polyline();
            path.AddVertexAt(0, new Teigha.Geometry.Point2d(0, 0), 0, 0, 0);
            path.AddVertexAt(1, new Teigha.Geometry.Point2d(0, 20), 0, 0, 0);
            var truck = NorthboundTruck();
            var vehicle = new ComplexVehicle(new List<Vehicle> { truck }) { KeepHistory = false };
            // The path runs 20 straight north from the truck's origin, so the tracker is expected
            // to be ready with a steer angle of exactly 0.
            var tracker = new FrontAxlePathTracker(vehicle, 0, new StepCalculator(truck, path));
            Isolated.Return(tracker.PrepareMove() + " " + truck.SteerAngleDeg);
        }

        [Fact]
        public void EveryPresetKeepsTheAckermannWheelbaseOfItsOwnWheelbase() => Assert.Equal("", Isolated.Run(Presets));

        static void Presets()
        {
            Started();
            var mgr = myPlugin.DI.Get<BuilderManager>();
            mgr.LoadStandard2001(false, true);
            var wrong = new List<string>();
            // The ToList snapshot lets UpdateAckermann run without iterating the live collection.
            foreach (var b in mgr.CustomBuilders.ToList())
            {
                var before = b.TruckBuilder.Dimensions.AckermannWheelbase;
                b.TruckBuilder.UpdateAckermann();
                // The exact comparison records any preset whose stored Ackermann wheelbase
                // UpdateAckermann changes, so the empty result means none changed.
                if (before != b.TruckBuilder.Dimensions.AckermannWheelbase) wrong.Add($"{b.Name}: {before} instead of {b.TruckBuilder.Dimensions.AckermannWheelbase}");
            }
            Isolated.Return(string.Join("; ", wrong));
        }
    }
}
