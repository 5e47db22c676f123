/*
 * A Windows Forms picker for the same five NetworkShaftPoints layouts, offering a drop-down list
 * with a matching picture. The list is filled when the form is first shown. Each selection change
 * stores the choice in the static Points field and loads the matching image from the
 * Properties.Ksopt resources. The Ok button ends the dialog with an OK result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

namespace BrameFen.CADModels.MainPathCreator
{
    public partial class ShaftPoints : Form
    {
        /// <summary>
        /// Static, so the last choice can still be read after the form is gone; each new form
        /// resets it to SingleSMP in its constructor.
        /// </summary>
        public static NetworkShaftPoints Points;

        public ShaftPoints()
        {
            Points = NetworkShaftPoints.SingleSMP;
            InitializeComponent();
            Shown += ShaftPoints_Shown;
            pictureBox.BackgroundImageLayout = ImageLayout.Stretch;
        }

        private void ShaftPoints_Shown(object sender, EventArgs e)
        {
            var list = new List<KeyValuePair<string, NetworkShaftPoints>>()
            {
                new KeyValuePair<string, NetworkShaftPoints>("SMP", NetworkShaftPoints.SingleSMP),
                new KeyValuePair<string, NetworkShaftPoints>("vSMP - SMP", NetworkShaftPoints.DoubleSMP),
                new KeyValuePair<string, NetworkShaftPoints>("RAP - RAP", NetworkShaftPoints.RAP),
                new KeyValuePair<string, NetworkShaftPoints>("RAP - vSMP - SMP - RAP", NetworkShaftPoints.DoubleSMP_RAP),
                new KeyValuePair<string, NetworkShaftPoints>("RAP - mitteSMP - RAP", NetworkShaftPoints.DoubleRAP_SMP)
            };
            comboBoxSelectPoints.DisplayMember = "Key";
            comboBoxSelectPoints.ValueMember = "Value";
            comboBoxSelectPoints.DataSource = list;
            comboBoxSelectPoints.SelectedIndex = 0;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a form shown with ShowDialog and makes that call return
            // OK.
            DialogResult = DialogResult.OK;
        }

        private void comboBoxSelectPoints_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast works because ValueMember is set to Value before DataSource, so
            // SelectedValue is the enum value rather than the whole pair.
            Points = (NetworkShaftPoints)comboBoxSelectPoints.SelectedValue;


            switch (Points)
            {
                case NetworkShaftPoints.SingleSMP:
                    pictureBox.BackgroundImage = Properties.Ksopt.Points_SMP; break;
                case NetworkShaftPoints.DoubleSMP:
                    pictureBox.BackgroundImage = Properties.Ksopt.Points_2SMP; break;
                case NetworkShaftPoints.RAP:
                    pictureBox.BackgroundImage = Properties.Ksopt.Points_RAP; break;
                case NetworkShaftPoints.DoubleSMP_RAP:
                    pictureBox.BackgroundImage = Properties.Ksopt.Points_RAP_2SMP; break;
                case NetworkShaftPoints.DoubleRAP_SMP:
                    pictureBox.BackgroundImage = Properties.Ksopt.Points_RAP_SMP_RAP; break;
            }
        }
    }
}
