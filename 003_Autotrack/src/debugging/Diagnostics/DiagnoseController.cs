/*
 * Shows a save dialog that prompts before overwriting an existing file; confirming it performs no
 * further action in CreateFile.
 */
using Autotrack.Models.OutlineCalculations;
using Autotrack.Models.VehicleModels;
using System.Windows.Forms;

namespace Autotrack.debugging.Diagnostics
{
    public class DiagnoseController
    {
        public void CreateFile(ComplexVehicle vehicle, OutlineCalculator calculator)
        {
            SaveFileDialog SaveFileDialog = new SaveFileDialog();
            SaveFileDialog.OverwritePrompt = true;
            if (SaveFileDialog.ShowDialog() == DialogResult.OK)
            {

            }
        }
    }

}
