/*
 * Modal browser for the built-in vehicles that shows a picture for the selected name and reports
 * the choice through public fields. After it closes, the caller reads SelectedIndex and
 * CreateAsCustom. SelectedIndex is -1 after Cancel, and Modify sets CreateAsCustom along with the
 * index. Closing the window any other way leaves both at their defaults.
 */
using DynamicCurves.DcApplication.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DynamicCurves.DcApplication.Dialogs
{
    public partial class VehicleDialog : Form
    {
        private List<VehicleData> _vehicleDataList;
        public int SelectedIndex = -1;
        public bool CreateAsCustom = false;

        public VehicleDialog(List<VehicleData> vehicleDataList, int vehicleSelctionIndex)
        {
            InitializeComponent();
            _vehicleDataList = vehicleDataList;

            // Binding replaces the designer's placeholder items, so combo indices match the list
            // passed in.
            vehicleCB.DataSource = _vehicleDataList.Select(p => p.Name)
                .ToList();

            // A default picture is set first because the switch below keeps the current image for
            // names it does not match.
            vehiclePicture.Image = Properties.Resources.PKW;

            // The caller's index must lie within the bound list, or the assignment throws.
            vehicleCB.SelectedIndex = vehicleSelctionIndex;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            SelectedIndex = vehicleCB.SelectedIndex;
            this.Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            SelectedIndex = -1;
            this.Close();
        }

        private void vehicleCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is the bound name string and is matched exactly; names not listed keep
            // the current picture.
            switch (vehicleCB.SelectedValue)
            {
                case "Personenekraftwagen":
                    vehiclePicture.Image = Properties.Resources.PKW;
                    break;

                case "Transporter":
                    vehiclePicture.Image = Properties.Resources.Transporter_Wohnmobil;
                    break;

                case "Linienbus":
                    vehiclePicture.Image = Properties.Resources.Reisebus_Linienbus;
                    break;

                case "Gelenkbus":
                    vehiclePicture.Image = Properties.Resources.gelenkbus;
                    break;

                case "Mullfahrzeug (2-achsig)":
                    vehiclePicture.Image = Properties.Resources.Müllfahrzeug_2Achsen;
                    break;

                case "Mullfahrzeug (3-achsig)":
                    vehiclePicture.Image = Properties.Resources.Müllfahrzeug_3Achsen;
                    break;

                case "Mullfahrzeug (3-achsig mit Nachlaufachse)":
                    vehiclePicture.Image = Properties.Resources.Müllfahrzeug_3Achsen_NachL;
                    break;

                case "Kleiner LKW (2-Achsig)":
                    vehiclePicture.Image = Properties.Resources.LKW_Klein;
                    break;

                case "Groser LKW (3-Achsig)":
                    vehiclePicture.Image = Properties.Resources.LKW_Gross;
                    break;

                case "Lastzug LKW":
                    vehiclePicture.Image = Properties.Resources.LKW_Lastzug;
                    break;

                case "Sattelzug":
                    vehiclePicture.Image = Properties.Resources.Sattelzug;
                    break;
            }
        }

        private void createAsCustomBtn_Click(object sender, EventArgs e)
        {
            // The index is stored before closing so the caller can open that record for
            // modification.
            SelectedIndex = vehicleCB.SelectedIndex;
            CreateAsCustom = true;
            this.Close();
        }
    }
}
