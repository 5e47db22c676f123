/*
 * Shows a modal single-hatch dialog for the given data and reports whether it closed with OK.
 */
using CadPlugin.Views.Windows;

namespace CadPlugin.HatchToolbars
{
    public class SingleHatchViewController
    {
        /// <summary>
        /// Any other dialog result, such as Cancel, returns false.
        /// </summary>
        internal static bool Show(SingleHatchData data) => new SingleHatchView(data).ShowDialog() == System.Windows.Forms.DialogResult.OK;
    }
}
