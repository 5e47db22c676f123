/*
 * Main dialog that picks a vehicle, runs the path simulation along a polyline chosen in the
 * drawing, draws the swept path and then shows the animation. Built-in vehicles come from the
 * embedded JSON; custom ones come from the add, modify and import actions. Both lists are static,
 * so they persist across dialog instances. The combo box lists built-ins first, then customs: an
 * index below the built-in count picks a built-in record, otherwise index minus that count picks a
 * custom one. A run fills _vehicleStateList, which the swept path and AnimationDialog then use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using static Teigha.DatabaseServices.DxfCode;
using Newtonsoft.Json;

using DynamicCurves.DcApplication.Logic;
using DynamicCurves.DcApplication.Vehicles;
using DynamicCurves.DcApplication.Data;
using Utility;

namespace DynamicCurves.DcApplication.Dialogs
{
    public partial class DcDialog : Form
    {

        /// <summary>
        /// Both are overwritten on each run and handed to AnimationDialog.
        /// </summary>
        private Vehicle _vehicle;
        private List<VehicleState> _vehicleStateList;

        /// <summary>
        /// Static, so the embedded data is parsed once and custom vehicles survive closing and
        /// reopening the dialog.
        /// </summary>
        private static List<VehicleData> _vehicleDataList;
        private static List<VehicleData> _customVehicleDataList;

        public DcDialog()
        {
            InitializeComponent();
            // Selecting the first designer item gives ReloadVehicleComboBox an index to keep, so
            // the first vehicle is selected on open.
            vehicleCB.SelectedIndex = 0;

            if (_vehicleDataList == null)
            {
                _vehicleDataList = DataReader.ReadVehicleData();
            }

            if (_customVehicleDataList == null)
            {
                _customVehicleDataList = new List<VehicleData>();
            }

            ReloadVehicleComboBox();
        }

        private void ReloadVehicleComboBox()
        {
            // The index is saved before the data source is reset and is then clamped to the new
            // count. For example, index 5 with 4 items becomes 3. If both lists are empty, Count -
            // 1 is -1, which clears the selection.
            int index = vehicleCB.SelectedIndex;
            // DataSource is cleared before Items.Clear because the items of a bound combo box
            // cannot be changed directly.
            vehicleCB.DataSource = null;

            vehicleCB.Items.Clear();

            // Keeping built-in names first makes the indices match the split used in
            // CreateSelectedVehicle and optionBtn_Click.
            vehicleCB.DataSource = _vehicleDataList.Select(p => p.Name)
                .ToList().Concat(_customVehicleDataList.Select(p => p.Name).ToList()).ToList();

            vehicleCB.SelectedIndex = Math.Min(index, vehicleCB.Items.Count - 1);
        }

        private void runBtn_Click(object sender, EventArgs e)
        {
            // Picking and reading the polyline happen in the click handler before the background
            // task starts.
            ObjectId objectId = Utility.ObjectSelector.SelectPolylineObjectId();
            List<Point2d> polyline = Utility.PolylineReader.ReadAnyPolylinePoints2d(objectId);
            _vehicle = CreateSelectedVehicle();

            HorizontalSweptPath hs = new HorizontalSweptPath();
            bool failed = false;

            // task.Wait blocks the handler until the task ends, so drawing and animation start
            // only after the states are computed or the failure is reported.
            var task = Task.Factory.StartNew(() =>
            {
                VehicleAi vehicleAi = new VehicleAi();

                try
                {
                    polyline = CleanPolyline(polyline);
                    _vehicleStateList = vehicleAi.GenerateVehicleStates(_vehicle, polyline);

                    // Trailer states are filled in two passes. The first trailer's states come
                    // from the vehicle's states. If that trailer tows another, the second
                    // trailer's states come from each step's TrailerState.
                    if (_vehicle.HasTrailer)
                    {
                        TrailerAi trailerAi = new TrailerAi();
                        trailerAi.GenerateTrailerStates(_vehicle, _vehicleStateList);

                        if( _vehicle.HasTrailer && _vehicle.GetVehicleTrailer().HasTrailer)
                        {
                            trailerAi.GenerateTrailerStates(_vehicle.GetVehicleTrailer(), 
                                _vehicleStateList.Select(s => s.TrailerState).ToList());
                        }
                    }

                    // The swept path is built inside the task but drawn only after Wait returns.
                    hs.GenerateHorizontalSweptPath(_vehicleStateList);
                }
                catch (Exception ex)
                {
                    // On failure the message is shown, the task still completes, and drawing and
                    // animation are skipped.
                    failed = true;
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            });

            task.Wait();
            if (failed)
            {
                return;
            }
            hs.Draw();

            // Hide is queued with BeginInvoke, so it runs once messages are pumped, which the
            // modal loop of ShowDialog does. The dialog reappears after the animation window
            // closes.
            this.BeginInvoke(new Action(() => this.Hide()));

            AnimationDialog ad = new AnimationDialog(_vehicleStateList, _vehicle);
            ad.ShowDialog();

            this.Show();
        }

        /// <summary>
        /// Keeps points in input order and drops any point within 0.001 of any point already kept,
        /// not only of its neighbour. For example, (0,0), (5,0), (0,0.0005) yields (0,0), (5,0). An
        /// empty input gives an empty list, and each point is checked against all kept points.
        /// </summary>
        private List<Point2d> CleanPolyline(List<Point2d> polyline)
        {
            List<Point2d> returnPolyline = new List<Point2d>();
            foreach (Point2d point in polyline)
            {
                bool addPoint = true;
                foreach(Point2d p in returnPolyline)
                {
                    if(p.GetDistanceTo(point) < 0.001)
                    {
                        addPoint = false;
                        break;
                    }
                }

                if (!addPoint)
                {
                    continue;
                }

                returnPolyline.Add(point);
            }

            return returnPolyline;
        }

        /// <summary>
        /// Maps the combo index onto the two lists. With 4 built-ins, index 3 picks built-in 3 and
        /// index 5 picks custom 1. Both cases wrap the record in a CustomVehicle.
        /// </summary>
        private Vehicle CreateSelectedVehicle()
        {
            CustomVehicle retVeh = null;

            if (_vehicleDataList.Count > vehicleCB.SelectedIndex)
            {
                retVeh = new Vehicles.CustomVehicle(_vehicleDataList[vehicleCB.SelectedIndex]);
            }
            else
            {
                retVeh = new Vehicles.CustomVehicle(_customVehicleDataList[vehicleCB.SelectedIndex - _vehicleDataList.Count]);
            }

            return retVeh;
        }

        private Vehicle CreateSelectedVehicleOld()
        {
            if (vehicleCB.Text == "Fiat Stilo")
            {
                return new Car();
            }

            if (vehicleCB.Text == "Bus")
            {
                return new Bus();
            }

            if (vehicleCB.Text == "Truck 2 Steerable Axis")
            {
                return new Truck2MovingAxis();
            }

            if (vehicleCB.Text == "Truck with Trailer")
            {
                return new TruckWithTrailer();
            }

            return null;
        }

        private void LogVehicleStates()
        {
            StringBuilder sb = new StringBuilder();

            foreach (VehicleState vehicleState in _vehicleStateList)
            {
                sb.Append("Ugao: " + vehicleState.Angle.ToString() + "  - Dist: " + vehicleState.DistanceMoved.ToString()
                    + "  - X: " + vehicleState.Position.CoordinateSystem2d.Origin.X.ToString()
                    + "  - Y: " + vehicleState.Position.CoordinateSystem2d.Origin.Y.ToString() + "\r\n");
            }

            System.IO.File.WriteAllText(@"I:\Obvario projekti\DynamicCurves\DynamicCurves\bin\Debug\LogFile.txt", sb.ToString());
        }

        /// <summary>
        /// For a built-in vehicle, VehicleDialog lets the user browse the built-ins. OK or Modify
        /// moves the main selection to the chosen one, and Modify then opens CustomVehicleDialog
        /// seeded with that record and false. For a custom vehicle, CustomVehicleDialog opens
        /// directly on it with true. The combo box is reloaded afterwards to pick up any change to
        /// the shared lists.
        /// </summary>
        private void optionBtn_Click(object sender, EventArgs e)
        {
            if(_vehicleDataList.Count > vehicleCB.SelectedIndex)
            {
                VehicleDialog vd = new VehicleDialog(_vehicleDataList, vehicleCB.SelectedIndex);
                vd.ShowDialog();

                if(vd.SelectedIndex != -1)
                {
                    vehicleCB.SelectedIndex = vd.SelectedIndex;
                }

                if (vd.CreateAsCustom)
                {
                    // CreateAsCustom is set only together with SelectedIndex, so the index here
                    // points into the built-in list.
                    CustomVehicleDialog customVehicleDialog = new CustomVehicleDialog(_vehicleDataList, _customVehicleDataList, _vehicleDataList[vd.SelectedIndex], false);
                    customVehicleDialog.ShowDialog();
                }
            }
            else//Custom selected
            {
                CustomVehicleDialog customVehicleDialog = new CustomVehicleDialog(_vehicleDataList, _customVehicleDataList,
                    _customVehicleDataList[vehicleCB.SelectedIndex - _vehicleDataList.Count], true);
                customVehicleDialog.ShowDialog();
            }

            ReloadVehicleComboBox();
        }

        private void addCustomVehicleBtn_Click(object sender, EventArgs e)
        {
            CustomVehicleDialog customVehicleDialog = new CustomVehicleDialog(_vehicleDataList, _customVehicleDataList);
            customVehicleDialog.ShowDialog();

            ReloadVehicleComboBox();
        }

        private void importCustomVehiclesBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "JSON format files (*.json)|*.json";
            dialog.RestoreDirectory = true;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string importedData = System.IO.File.ReadAllText(dialog.FileName);

                // Import replaces the whole custom list rather than appending, and the reload
                // clamps the selection to the new length.
                _customVehicleDataList = DataReader.ReadVehicleDataFromJson(importedData);
                ReloadVehicleComboBox();
            }
        }

        private void exportCustomVehiclesBtn_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "JSON format files (*.json)|*.json";
            dialog.RestoreDirectory = true;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Export writes only the custom vehicles, in the same format that import reads
                // back.
                System.IO.File.WriteAllText(dialog.FileName, DataReader.VehicleDataToJson(_customVehicleDataList));
            }
        }
    }
}
