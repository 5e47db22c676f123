/*
 * A modal options dialog. The constructor builds three field groups from property names of
 * SelectedDrawingOptions and hands each group, with one shared options object, to a controller
 * along with an enable flag. Show runs the dialog through the Bricscad modal call and returns that
 * shared object only when OK closed it.
 */
using System.Windows.Forms;
using CadPlugin.Inventories.DataDrawers.View.SelectDrawingOption.MainFormControls;
using CadPlugin.Inventories.View.SelectDrawingOptionsTypes;

namespace CadPlugin.Inventories.DataDrawers.View.SelectDrawingOption
{
    /// <summary>
    /// Options dialog of "Draw to CAD": geometry, damages and rehabilitation groups, each enabled
    /// when the inventory window asks for that part.
    /// </summary>
    public class MainForm : Form
    {
        private readonly SelectedDrawingOptions options = new SelectedDrawingOptions();

        /// <summary>
        /// Private, so the dialog is reached only through Show, which owns and disposes it.
        /// </summary>
        private MainForm(bool drawGeometry, bool drawDamages, bool drawOrder)
        {
            Text = "Zeichenoptionen";
            Width = 360;
            Height = 720;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            AcceptButton = ok;
            CancelButton = cancel;

            // Each group lists its options by nameof, so renaming a property of
            // SelectedDrawingOptions still matches here.
            var main = new MainDataView("Geometrie", nameof(SelectedDrawingOptions.DrawType), nameof(SelectedDrawingOptions.DrawSingleLine),
                nameof(SelectedDrawingOptions.DrawAdditionalLines), nameof(SelectedDrawingOptions.ColorOfObjects),
                nameof(SelectedDrawingOptions.UseOnlyContinuousLinetype), nameof(SelectedDrawingOptions.TextScale));
            var damages = new MainDataView("Schäden", nameof(SelectedDrawingOptions.DrawDamageSource), nameof(SelectedDrawingOptions.DrawDamagesWithClasses),
                nameof(SelectedDrawingOptions.DamageDisplayType), nameof(SelectedDrawingOptions.ColorDamagesWithClasses),
                nameof(SelectedDrawingOptions.DrawObjectWithHighestDamageClass));
            var sanierung = new MainDataView("Sanierung", nameof(SelectedDrawingOptions.DrawOnlySanierung),
                nameof(SelectedDrawingOptions.DrawSanierungConcept), nameof(SelectedDrawingOptions.DrawSanierungProcedures));

            // All three controllers get the same options instance. drawOrder enables every group.
            // For example, if only drawDamages is true, just the damage group is enabled.
            new MainDataController(main, options, drawGeometry || drawOrder);
            new MainDataController(damages, options, drawDamages || drawOrder);
            new MainDataController(sanierung, options, drawOrder);

            // Both buttons dock to the bottom. WinForms lays out docking from the end of this
            // list, so OK sits lowest with Cancel above it.
            Controls.AddRange(new Control[] { sanierung, damages, main, cancel, ok });
        }

        /// <summary>
        /// Shows the dialog; returns the chosen options, or null when it was cancelled.
        /// </summary>
        public static SelectedDrawingOptions Show(bool drawGeometry, bool drawDamages, bool drawOrder)
        {
            using (var form = new MainForm(drawGeometry, drawDamages, drawOrder))
            {
                var result = Bricscad.ApplicationServices.Application.ShowModalDialog(form);
                // The options field is read inside the using block, before the form is disposed.
                return result == DialogResult.OK ? form.options : null;
            }
        }
    }
}
