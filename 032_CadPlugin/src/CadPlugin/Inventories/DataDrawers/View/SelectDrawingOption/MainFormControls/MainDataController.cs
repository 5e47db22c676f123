/*
 * Stores the view and the options, enables the view's container only when drawMainData is true,
 * and then initializes the view from the options.
 */
namespace CadPlugin.Inventories.DataDrawers.View.SelectDrawingOption.MainFormControls
{
    using Inventories.View.SelectDrawingOptionsTypes;

    public class MainDataController
    {
        private MainDataView view { get; set; }
        private SelectedDrawingOptions options { get; set; }
        /// <param name="v"></param>
        /// <param name="opt"></param>
        /// <param name="drawMainData">True - set the control enabled</param>
        public MainDataController(MainDataView v, SelectedDrawingOptions opt, bool drawMainData)
        {
            this.view = v;
            this.options = opt;
            
            this.view.ContainerControl.Enabled = drawMainData;

            // Initialize receives the options even when the container has been disabled.
            this.view.Initialize(opt);
        }
    }
}
