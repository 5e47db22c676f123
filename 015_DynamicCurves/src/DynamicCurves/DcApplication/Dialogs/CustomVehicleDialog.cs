using DynamicCurves.DcApplication.Data;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DynamicCurves.DcApplication.Dialogs
{
    /// <summary>
    /// Editor of one custom vehicle. It edits a copy; OK adds the copy to the custom list, or puts it
    /// in place of the edited custom vehicle. Cancel leaves the list as it was.
    /// </summary>
    public class CustomVehicleDialog : Form
    {
        private List<VehicleData> _customVehicleDataList;
        private VehicleData _editedVehicleData;
        private VehicleData _vehicleData;

        private PropertyGrid vehiclePGrid;
        private Button okBtn;
        private Button cancelBtn;

        /// <summary>
        /// A new custom vehicle, starting empty.
        /// </summary>
        public CustomVehicleDialog(List<VehicleData> builtInVehicleDataList, List<VehicleData> customVehicleDataList)
            : this(builtInVehicleDataList, customVehicleDataList, new VehicleData()
            {
                Name = "",
                BodyPolyline = new List<PointData>(),
                SteerableWheels = new List<WheelsData>(),
                StaticWheels = new List<WheelsData>()
            }, false)
        {
        }

        /// <summary>
        /// editExisting false: a new custom vehicle copied from the template (a built-in one);
        /// true: the template is the custom vehicle to edit.
        /// </summary>
        public CustomVehicleDialog(List<VehicleData> builtInVehicleDataList, List<VehicleData> customVehicleDataList,
            VehicleData vehicleData, bool editExisting)
        {
            InitializeComponent();

            _customVehicleDataList = customVehicleDataList;
            _editedVehicleData = editExisting ? vehicleData : null;

            // The copy goes through the vehicle JSON, so nothing of the template is shared.
            _vehicleData = DataReader.ReadVehicleDataFromJson(DataReader.VehicleDataToJson(new List<VehicleData>() { vehicleData }))[0];
            // A trailer that is not there yet can be filled in and switched on with HasTrailer.
            if (_vehicleData.Trailer == null)
            {
                _vehicleData.Trailer = new TrailerData()
                {
                    BodyPolyline = new List<PointData>(),
                    SteerableWheels = new List<WheelsData>(),
                    StaticWheels = new List<WheelsData>(),
                    ConnectionType = "Point"
                };
            }

            vehiclePGrid.SelectedObject = _vehicleData;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (_editedVehicleData != null)
            {
                _customVehicleDataList[_customVehicleDataList.IndexOf(_editedVehicleData)] = _vehicleData;
            }
            else
            {
                _customVehicleDataList.Add(_vehicleData);
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.vehiclePGrid = new System.Windows.Forms.PropertyGrid();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // vehiclePGrid
            // 
            this.vehiclePGrid.Location = new System.Drawing.Point(12, 12);
            this.vehiclePGrid.Name = "vehiclePGrid";
            this.vehiclePGrid.Size = new System.Drawing.Size(358, 400);
            this.vehiclePGrid.TabIndex = 0;
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(214, 424);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 1;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(295, 424);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // CustomVehicleDialog
            // 
            this.AcceptButton = this.okBtn;
            this.CancelButton = this.cancelBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(382, 459);
            this.Controls.Add(this.vehiclePGrid);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Name = "CustomVehicleDialog";
            this.Text = "Custom Vehicle";
            this.ResumeLayout(false);
        }
    }
}
