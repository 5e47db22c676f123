using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DynamicCurves.DcApplication.Data;
using DynamicCurves.DcApplication.Dialogs;
using DynamicCurves.DcApplication.Logic;
using DynamicCurves.DcApplication.Vehicles;
using Teigha.Geometry;
using Xunit;

namespace Tests.DynamicCurves
{
    [Collection("CadHost")]
    public class DynamicCurvesTests
    {
        /// <summary>
        /// A typed CadHost session with 015 loaded; returns the entities LIST shows at the end. A line
        /// "~" lets the dialog's message loop run for a while (the time a user watches the animation).
        /// </summary>
        static List<string> Session(params string[] lines)
        {
            var input = new Queue<string>(lines.Concat(new[] { "LIST", "", "QUIT" }));
            var output = new StringWriter();
            Bricscad.ApplicationServices.Application.ReadLine = () =>
            {
                if (input.Count > 0 && input.Peek() == "~")
                {
                    input.Dequeue();
                    var end = System.DateTime.Now.AddSeconds(2);
                    while (System.DateTime.Now < end) { System.Windows.Forms.Application.DoEvents(); System.Threading.Thread.Sleep(10); }
                }
                return input.Count > 0 ? input.Dequeue() : null;
            };
            Bricscad.ApplicationServices.Application.Output = output;
            try
            {
                CadHost.Host.Start(new[] { typeof(global::DynamicCurves.MyCommands).Assembly.Location });
                CadHost.Host.Run();
            }
            finally
            {
                Bricscad.ApplicationServices.Application.Output = System.Console.Out;
            }
            return output.ToString().Replace("\r", "").Split('\n').Where(l => l.Contains(" layer ")).ToList();
        }

        [Fact]
        public void SweptPathOfTruckAndTrailerIsDrawnAndAnimated()
        {
            // the repeated vertex (20,0) is dropped before the run
            var listed = Session("PLINE", "0,0", "20,0", "20,0", "30,10", "30,30", "", "DCD", "vehicleCB=Lastzug LKW", "runBtn", "35",
                "speedTB=1000", "playBtn", "~", "markBtn", "sliderTBar=0", "markBtn", "", "", "");
            var path = Assert.Single(listed, l => l.Contains(" layer swept-path: LWPOLYLINE"));
            // it starts and ends at the rear left corner of the trailer at the first state: 1.5+8.7+1.9+6.6 = 18.7 behind the start, one step on
            Assert.Contains("vertices (-17.1,1.275) (", path);
            Assert.EndsWith(" (-17.1,1.275)", path);
            // the animated vehicle is gone; the marks are copies where the animation stopped (state 465 of 541 at 93 states a frame)
            // and where the slider was put back (the first state)
            var trucks = listed.Where(l => l.Contains("layer auto: LWPOLYLINE open, elevation 0, length 24.5,")).ToList();
            Assert.Equal(2, trucks.Count);
            Assert.Matches(@"vertices \(28\.08\d*,14\.32\d*\)", trucks[0]);
            Assert.Contains("vertices (-8.1,1.275) ", trucks[1]);
            Assert.Equal(2, listed.Count(l => l.Contains("layer auto: LWPOLYLINE open, elevation 0, length 20.5,")));
        }

        [Fact]
        public void CustomVehicleFromThePickerIsEditedExportedAndImported()
        {
            string first = Path.Combine(Path.GetTempPath(), "dc_custom1.json"), second = Path.Combine(Path.GetTempPath(), "dc_custom2.json");
            File.Delete(first);
            File.Delete(second);
            Session("DCD", "vehicleCB=Sattelzug", "optionBtn", "createAsCustomBtn", "vehiclePGrid=Name:Mein Sattelzug", "", "exportCustomVehiclesBtn", first,
                "importCustomVehiclesBtn", first, "vehicleCB=Mein Sattelzug", "optionBtn", "vehiclePGrid=TurnAngleStep:0.05", "", "exportCustomVehiclesBtn", second, "");
            var sattelzug = DataReader.ReadVehicleData().Where(v => v.Name == "Sattelzug").ToList();
            sattelzug[0].Name = "Mein Sattelzug";
            Assert.Equal(DataReader.VehicleDataToJson(sattelzug), File.ReadAllText(first));
            // the import replaced the custom list, and the edit replaced the imported vehicle
            sattelzug[0].TurnAngleStep = 0.05;
            Assert.Equal(DataReader.VehicleDataToJson(sattelzug), File.ReadAllText(second));
        }

        [Fact]
        public void CustomVehicleEditorChangesACopyAndCancelKeepsTheList()
        {
            var builtIn = DataReader.ReadVehicleData();
            var custom = new List<VehicleData>();
            var dialog = new CustomVehicleDialog(builtIn, custom, builtIn[0], false);
            ((VehicleData)dialog.Controls.OfType<PropertyGrid>().Single().SelectedObject).Name = "Mein PKW";
            typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog.CancelButton, new object[] { System.EventArgs.Empty });
            Assert.Empty(custom);
            Assert.Equal("Personenekraftwagen", builtIn[0].Name);
        }

        [Fact]
        public void SecondSteeredAxleAheadOfTheTurnCentreSteersWithTheTurn()
        {
            WheelsData Axle(double distance) => new WheelsData { Diameter = 1, Width = 0.3, DistanceFromCenter = distance, DistanceBetweenWheels = 2.2 };
            var data = new VehicleData
            {
                Name = "Kran",
                BodyPolyline = new List<PointData> { new PointData { X = 1, Y = 1.2 }, new PointData { X = 1, Y = -1.2 }, new PointData { X = -8, Y = -1.2 }, new PointData { X = -8, Y = 1.2 }, new PointData { X = 1, Y = 1.2 } },
                MaxTurnAngle = 0.6,
                TurnAngleStep = 0.05,
                // steered axles at 0 and 2 behind the front, fixed axle at 6: the turn centre lies beside the fixed axle
                SteerableWheels = new List<WheelsData> { Axle(0), Axle(2) },
                StaticWheels = new List<WheelsData> { Axle(6) },
            };
            var vehicle = new CustomVehicle(data);
            vehicle.VehiclePosition = Matrix2d.Rotation(1.0, Point2d.Origin) * Matrix2d.Displacement(new Vector2d(5, 3));
            foreach (var angle in new[] { 0.3, -0.3 })
            {
                vehicle.SetVehicleAngle(angle);
                // the axle points square to the line from the turn centre, 4 ahead of the fixed axle: tan = 4 / r = 4 * tan(angle) / 6
                Assert.Equal(System.Math.Atan(4 * System.Math.Tan(angle) / 6), vehicle.SteerableWheels[0].Angle, 9);
            }
        }

        [Fact]
        public void SweptPathOfALoopThatCrossesItselfShortlyBeforeTheEnd()
        {
            // a loop (prolate cycloid) whose path crosses itself a few metres before its end
            var polyline = new List<Point2d>();
            for (int k = -30; k <= 25; k++)
                polyline.Add(new Point2d(8 * k / 10.0 - 24 * System.Math.Sin(k / 10.0), -24 * System.Math.Cos(k / 10.0)));
            var states = new VehicleAi().GenerateVehicleStates(new CustomVehicle(DataReader.ReadVehicleData()[0]), polyline);
            new HorizontalSweptPath().GenerateHorizontalSweptPath(states);
        }

        [Fact]
        public void TrailerFollowsALongStraightAfterATurn()
        {
            // behind the turn the trailer's heading difference decays below the solver's smallest steering angle (1e-6)
            var polyline = new List<Point2d> { new Point2d(0, 0), new Point2d(10, 0), new Point2d(20, 8), new Point2d(120, 8) };
            var vehicle = new CustomVehicle(DataReader.ReadVehicleData().Single(v => v.Name == "Lastzug LKW"));
            var states = new VehicleAi().GenerateVehicleStates(vehicle, polyline);
            new TrailerAi().GenerateTrailerStates(vehicle, states);
            Assert.True(System.Math.Abs(states.Last().TrailerState.Position.CoordinateSystem2d.Xaxis.Y) < 1e-4);
        }

        [Fact]
        public void BuiltInVehiclesAreThoseOfThePickerAndDriveAPath()
        {
            var vehicles = DataReader.ReadVehicleData();
            Assert.Equal(new[] { "Personenekraftwagen", "Transporter", "Linienbus", "Gelenkbus", "Mullfahrzeug (2-achsig)", "Mullfahrzeug (3-achsig)",
                "Mullfahrzeug (3-achsig mit Nachlaufachse)", "Kleiner LKW (2-Achsig)", "Groser LKW (3-Achsig)", "Lastzug LKW", "Sattelzug" }, vehicles.Select(v => v.Name));
            var polyline = new List<Point2d> { new Point2d(0, 0), new Point2d(10, 0), new Point2d(20, 8) };
            foreach (var data in vehicles)
            {
                var vehicle = new CustomVehicle(data);
                var states = new VehicleAi().GenerateVehicleStates(vehicle, polyline);
                if (vehicle.HasTrailer)
                    new TrailerAi().GenerateTrailerStates(vehicle, states);
                if (vehicle.HasTrailer && vehicle.GetVehicleTrailer().HasTrailer)
                    new TrailerAi().GenerateTrailerStates(vehicle.GetVehicleTrailer(), states.Select(s => s.TrailerState).ToList());
                // the vehicle reaches the end within a step; every state has its trailers' states
                Assert.True(states.Last().Position.CoordinateSystem2d.Origin.GetDistanceTo(polyline[2]) < 0.2, data.Name);
                Assert.All(states, s => Assert.Equal(vehicle.HasTrailer, s.TrailerState != null));
            }
        }
    }
}
