/*
 * Two ways of drawing the temporary clone vehicle while it drives toward a target.
 * TempVehicleWithOutline redraws the moving clone itself, but only after a number of steps have
 * passed. TempVehicleWithoutOutline leaves a trail of copies, spaced a little more than one
 * vehicle length apart. A caller calls PrepareMove before each run and then PerformStep once per
 * movement step, passing the step length and the moving vehicle.
 */
using Autotrack.Models;
using Autotrack.Models.Drawing;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleModels;

namespace Autotrack.Runners.MouseFollowRunners
{
    public class TempVehicleWithOutline : ITempVehicleDrawingPath
    {
        public bool DrawOutline => true;

        private DrawManager drawManager { get; }

        private int counter;
        private int counterTreshold;

        public TempVehicleWithOutline()
        {
            drawManager = myPlugin.DI.Get<DrawManager>();
        }

        public void PerformStep(double step, ComplexVehicle temp)
        {
            counter++;
            // PrepareMove sets counter to 30 and the threshold to 90, so calls 1 to 60 draw
            // nothing. The 61st call (counter 91) and every later call draw. Before any
            // PrepareMove both values are 0, so every step draws.
            if (counter > counterTreshold)
            {
                drawManager.Draw(temp, DrawParts.All);
            }
        }

        public void PrepareMove()
        {
            counter = 30;
            counterTreshold = 90;
        }
    }

    public class TempVehicleWithoutOutline : ITempVehicleDrawingPath
    {
        public bool DrawOutline => false;
        
        private ComplexBuilderFactory factory { get; }
        private ComplexBuilder builder { get; }
        private DrawManager drawManager { get; }

        private List<ComplexVehicle> vehicles { get; } = new List<ComplexVehicle>();
        private double totalDistance = 0.0;
        private double currentDistance = 0.0;
        private double drawDistance = 100;

        public TempVehicleWithoutOutline(ComplexBuilderFactory factory, ComplexBuilder builder, ComplexVehicle source)
        {
            this.factory = factory;
            this.builder = builder;
            drawManager = myPlugin.DI.Get<DrawManager>();
            // Example: a source 10 long gives a spacing of 10.2. With steps of 0.5, the 21st step
            // reaches 10.5 and places a copy.
            drawDistance = source.TotalLength + 0.2;
        }

        public void PrepareMove()
        {
            // Removes the copies left by the previous run, so only the current run's trail stays
            // in the factory.
            foreach (var item in vehicles)
                factory.DeleteComplexVehicle(item);
            vehicles.Clear();
            currentDistance = 0;
            totalDistance = 0;
        }

        public void PerformStep(double step, ComplexVehicle temp)
        {
            totalDistance += step;
            currentDistance += step;

            if (currentDistance > drawDistance)
            {
                // Redraws the previous copy before a new one is added, then clones the current
                // temp vehicle at its present position and draws that copy too.
                if (vehicles.Count > 0)
                {
                    drawManager.Draw(vehicles.Last(), DrawParts.All);
                }
                currentDistance = 0;
                var vl = factory.CreateClone(temp, builder);
                vehicles.Add(vl);
                drawManager.Draw(vehicles.Last(), DrawParts.All);
            }
        }
    }
}
