/*
 * Owns the vehicle selector window and its model, and turns the window's events into operations on
 * the builder manager, the drawing tools and the dashboard. On first call, Show creates the
 * window, subscribes its events and binds a fresh model, then shows the window modelessly in the
 * CAD application. Closing the window unsubscribes, exports the manager's builders to the last
 * vehicles file path and drops the window, so the next Show builds a new one. Actions that work in
 * the drawing commit pending edits, hide the selector while they run and show it again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Autotrack.Models;
using Autotrack.Models.ImportExport;
using Autotrack.Models.Blocks.Drawings;
using Autotrack.Models.Drawing;
using Autotrack.Models.Blocks;
using Autotrack.Models.VehicleBuilders;

using Autotrack.Views.DashboardView;
using Autotrack.Views.ExportModels;
using Autotrack.Views.VehicleSelectorView.Models;
using static Autotrack.Views.VehicleSelectorView.Models.VehicleSelectorModel;

using Bricscad.ApplicationServices;
using Application = Bricscad.ApplicationServices.Application;
using Window = System.Windows.Window;


namespace Autotrack.Views.VehicleSelectorView;



public class VehicleSelectorController
{
    VehicleSelector vehicleWindow;
    VehicleSelectorModel vehicleModel;
    public VehicleSelector Window { get => vehicleWindow; }

    BuilderManager manager { get; }
    ComplexBuilderFactory factory { get; }
    DrawManager drawer { get; }
    Document doc { get; }

    /// <summary>
    /// True from the start of Window_Start until the dashboard, and any diagnostic slider opened
    /// after it, has closed.
    /// </summary>
    public bool IsDashboardStarted { get; private set; } = false;

    public VehicleSelectorController(Document doc)
    {
        drawer = myPlugin.DI.Get<DrawManager>();
        factory = myPlugin.DI.Get<ComplexBuilderFactory>();
        manager = myPlugin.DI.Get<BuilderManager>();
        this.doc = doc;
    }

    public void Show()
    {
        if (vehicleWindow == null)
        {
            vehicleWindow = new VehicleSelector();
            windowEventsSubscribe(true);

            vehicleModel = new VehicleSelectorModel();
            vehicleWindow.DataContext = vehicleModel;

            vehicleWindow.Closed += VehicleWindow_Closed;
        }
        // Runs on every call, so a hidden window is shown again with its existing model and list.
        Application.ShowModelessWindow(vehicleWindow);
    }

    public void Hide()
    {
        vehicleWindow?.Hide();
    }

    /// <summary>
    /// Closing raises Closed, which runs VehicleWindow_Closed and saves the builders.
    /// </summary>
    public void Dispose()
    {
        vehicleWindow?.Close();
    }

    private void VehicleWindow_Closed(object sender, EventArgs e)
    {
        windowEventsSubscribe(false);
        new BuilderManagerExport().Export(myPlugin.LastVehiclesFilePath, myPlugin.DI.Get<BuilderManager>());
        // Clearing the field makes the next Show construct a new window, since a closed WPF window
        // cannot be shown again.
        vehicleWindow = null;
    }

    /// <summary>
    /// Subscribes or unsubscribes the same eleven handlers. Unsubscribing on close leaves the
    /// closed window holding no references to this controller.
    /// </summary>
    private void windowEventsSubscribe(bool subscribe)
    {
        if (subscribe)
        {
            vehicleWindow.AddNewComplexVehicle += window_AddNewComplexVehicle;
            vehicleWindow.DuplicateSelectedCVehicle += Window_DuplicateSelectedCVehicle;
            vehicleWindow.DeleteSelectedCVehicle += Window_DeleteSelectedCVehicle;
            vehicleWindow.DeleteAllCVehicle += Window_DeleteAllCVehicle;

            vehicleWindow.ImportVehicles += VehicleWindow_ImportVehicles;
            vehicleWindow.ExportVehicles += VehicleWindow_ExportVehicels;
            vehicleWindow.ResetDefaultVehicles += VehicleWindow_ResetDefaultVehicles;
            vehicleWindow.LoadStandard2001 += VehicleWindow_LoadStandard2001Vehicles;
            
            vehicleWindow.Start += Window_Start;
            vehicleWindow.PreviewVehicle += Window_PreviewVehicle;
            vehicleWindow.ProfileVehicle += VehicleWindow_ProfileVehicle;
        }
        else
        {
            vehicleWindow.AddNewComplexVehicle -= window_AddNewComplexVehicle;
            vehicleWindow.DuplicateSelectedCVehicle -= Window_DuplicateSelectedCVehicle;
            vehicleWindow.DeleteSelectedCVehicle -= Window_DeleteSelectedCVehicle;
            vehicleWindow.DeleteAllCVehicle -= Window_DeleteAllCVehicle;

            vehicleWindow.ImportVehicles -= VehicleWindow_ImportVehicles;
            vehicleWindow.ExportVehicles -= VehicleWindow_ExportVehicels;
            vehicleWindow.ResetDefaultVehicles -= VehicleWindow_ResetDefaultVehicles;
            vehicleWindow.LoadStandard2001 -= VehicleWindow_LoadStandard2001Vehicles;

            vehicleWindow.Start -= Window_Start;
            vehicleWindow.PreviewVehicle -= Window_PreviewVehicle;
            vehicleWindow.ProfileVehicle -= VehicleWindow_ProfileVehicle;
        }
    }
    private void VehicleWindow_ProfileVehicle()
    {
        // Commits pending text edits, hides the selector while a block for the selected vehicle is
        // drawn, then shows the selector again.
        vehicleWindow.CommitChanges();
        vehicleWindow.Hide();
        new BlockDrawManager().DrawBlock(doc, vehicleModel.SelectedComplex, null);
        Application.ShowModelessWindow(vehicleWindow);
    }

    private void VehicleWindow_ResetDefaultVehicles()
    {
        myPlugin.DI.Get<BuilderManager>().ResetToDefaults(true, true);
        // Reset and load-standard change the manager's list behind the model, so RefreshBuilders
        // must follow to rebuild the wrappers.
        vehicleModel.RefreshBuilders();
    }

    private void VehicleWindow_LoadStandard2001Vehicles()
    {
        myPlugin.DI.Get<BuilderManager>().LoadStandard2001(false, true);
        vehicleModel.RefreshBuilders();
    }

    private void VehicleWindow_ExportVehicels()
    {
        ExportWindow window = new ExportWindow();
        ExportModel model = new ExportModel();
        model.InitializeExport();

        window.InitializeContext(model);

        // Export shows the dialog modally. Unlike import, the vehicle list is not refreshed
        // afterwards.
        window.ShowDialog();
    }

    private void VehicleWindow_ImportVehicles()
    {
        ExportWindow window = new ExportWindow();
        ExportModel model = new ExportModel();
        model.InitializeImport();

        window.InitializeContext(model);

        // IsCanceled is checked after InitializeContext but before the dialog is shown. A
        // cancellation set during initialisation therefore skips both the dialog and the refresh.
        if (!window.IsCanceled)
        {
            window.ShowDialog();
            vehicleModel.RefreshBuilders();
        }
    }

    private void Window_PreviewVehicle()
    {
        vehicleWindow.CommitChanges();
        vehicleWindow.Hide();
        new ComplexVehiclePreview(doc).Preview(vehicleModel.SelectedComplex);
        Application.ShowModelessWindow(vehicleWindow);
    }

    private void Window_StartWithDiagnostics()
    {
        var settings = myPlugin.DI.Get<GlobalSettings>();

        bool old = settings.DIAGNOSE_ON;
        settings.DIAGNOSE_ON = true;
        settings.DIAGNOSE_EXPORT = true;
        try
        {
            Window_Start();
        }
        finally { 
            settings.DIAGNOSE_EXPORT = false;
            settings.DIAGNOSE_ON = old;
        }
    }


    /// <summary>
    /// Declared async void so it can serve as an event handler. It opens the dashboard for the
    /// selected vehicle and awaits its closing without blocking the UI thread. If CreateWindow
    /// returns null, the selector is shown again at once.
    /// </summary>
    private async void Window_Start()
    {
        vehicleWindow.CommitChanges();
        vehicleWindow.Hide();

        IsDashboardStarted = true;

        var controller = new DashboardController(doc);
        var window = controller.CreateWindow(vehicleModel.SelectedComplex);
        if (window != null)
        {
            // Vytvoření tasku, který se dokončí se zavřením DB okna
            var t = new Task(() => { });
            // The Task is created unstarted and acts as a signal: starting it runs its empty body,
            // which completes the await below.
            window.Closed += (_, __) => t.Start();

            Application.ShowModelessWindow(window);

            var settings = myPlugin.DI.Get<GlobalSettings>();
            if (settings.DIAGNOSE_ON)
            {
                // The debug result object is created and tied to the controller's outline
                // calculator before the wait, so it is in place while the dashboard is open.
                debugging.VehicleMovementResult_Debug.Current = new debugging.VehicleMovementResult_Debug();
                debugging.VehicleMovementResult_Debug.Current.InitializeOutline(controller.OutlineCalculator);
            }

            // Nechá metodu čekat, dokud se okno nezavře
            await t;

            if (settings.DIAGNOSE_ON)
            {
                // After the dashboard closes, diagnostics either write a file from the vehicle and
                // outline calculator or open a slider over the debug results. In the slider case
                // the method waits on a second signal task until that window also closes.
                if(settings.DIAGNOSE_EXPORT)
                {
                    new debugging.Diagnostics.DiagnoseController().CreateFile(controller.Vehicle, controller.OutlineCalculator);      
                }
                else
                {
                    // Vytvoření tasku ze slideru            
                    var ctrl = new debugging.OutlineSliderController(debugging.VehicleMovementResult_Debug.Current);
                    Window w = ctrl.StartShow();
                    t = new Task(() => { });
                    w.Closed += (_, __) => t.Start();
                    await t;
                }
            }

        }

        IsDashboardStarted = false;
        vehicleWindow.Show();
    }

    private void Window_DeleteAllCVehicle()
    {
        // ToList snapshots the builders so manager deletions cannot disturb the loop. Standard
        // vehicles are skipped and remain in both the manager and the list.
        foreach (var builder in manager.CustomBuilders.ToList())
        {
            if(builder.IsStandardVehicle)
                continue;

            manager.Delete(builder);
            // Removal with a new wrapper works because wrappers are equal when they hold the same
            // builder.
            vehicleModel.ComplexBuilders.Remove(new ComplexBuilderWrapper(builder));
        }
    }

    private void Window_DeleteSelectedCVehicle()
    {
        manager.Delete(vehicleModel.SelectedComplex);
        vehicleModel.ComplexBuilders.Remove(new ComplexBuilderWrapper(vehicleModel.SelectedComplex));
        // Clearing the selection also notifies, so SelectedComplex and TotalLength then read null
        // and 0.
        vehicleModel.SelectedWrapper = null;
    }

    private void Window_DuplicateSelectedCVehicle()
    {
        var selected = vehicleModel.SelectedComplex;
        // The copy is appended at the end of the list and selected. VehicleSelector then scrolls
        // to the end to show it.
        var newBuilder = manager.Duplicate(selected);
        var item = new ComplexBuilderWrapper(newBuilder);
        vehicleModel.ComplexBuilders.Add(item);
        vehicleModel.SelectedWrapper = item;
    }

    private void window_AddNewComplexVehicle()
    {
        SelectBuilderWindow selector = new SelectBuilderWindow();
        selector.InitializeTemplateTrucks();

        // Pokud se ničeho nevybere jen to vrátí zpátky
        if (!(selector.ShowDialog() ?? false)) return;

        // The new vehicle gets a DeepClone of the chosen truck builder rather than the template
        // instance. It is then registered with the manager, added to the list and selected.
        var selectedTruckBuilder = (Autotrack.Models.VehicleBuilders.Builders.TruckBuilderBase)selector.SelectedBuilder;

        ComplexBuilder newComplex = new ComplexBuilder();
        newComplex.TruckBuilder = (Autotrack.Models.VehicleBuilders.Builders.TruckBuilderBase)selectedTruckBuilder.DeepClone();
        manager.AddComplexBuilder(newComplex);
        var wrapper = new ComplexBuilderWrapper(newComplex);
        vehicleModel.ComplexBuilders.Add(wrapper);
        vehicleModel.SelectedWrapper = wrapper;
    }
}
