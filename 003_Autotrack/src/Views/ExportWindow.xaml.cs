/*
 * One window handles both importing and exporting builders, and the mode comes from
 * ExportModel.MyType. The caller must run InitializeContext before showing the window. That call
 * fills model.Builders with the complex builders, either copied from the live BuilderManager for
 * export or read from a chosen JSON file for import. The "use all" and "use selected" buttons then
 * either add the chosen complex builders to the live manager or write them to a file through
 * BuilderManagerExport. "Replace all" deletes every custom builder that is not a standard vehicle
 * before adding the imported ones. Each path closes the window when it finishes.
 */
using Autotrack.Models;
using Autotrack.Models.ImportExport;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Views.ExportModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Autotrack.Views
{
    public partial class ExportWindow : Window
    {

        /// <summary>
        /// Set to true when the import file dialog is dismissed or the file cannot be loaded. The
        /// window has already closed itself by then, so the caller should check this flag after
        /// InitializeContext returns.
        /// </summary>
        public bool IsCanceled { get; private set; } = false;
        ExportModel model;

        /// <summary>
        /// Holds the import preview, and is assigned only after ImportPreview and initialize both
        /// succeed. replaceAll_Click reads it.
        /// </summary>
        BuilderForExport importedManager;

        public ExportWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An unknown MyType matches neither case, so Builders stays unset. The DataContext is
        /// assigned after the switch so the bindings see the filled Builders list.
        /// </summary>
        public void InitializeContext(ExportModels.ExportModel model)
        {
            this.model = model;
            switch (model.MyType)
            {
                case IOType.Import:
                    initializeImport(model);
                    break;
                case IOType.Export:
                    initializeExport(model);
                    break;
            }

            this.DataContext = model;
        }

        private void initializeExport(ExportModel model)
        {
            var context = myPlugin.DI.Get<BuilderManager>();
            
            // Export works on a BuilderForExport loaded from the live manager, so the list shows
            // that snapshot's Complex entries.
            var mgr = new BuilderForExport();
            mgr.LoadFrom(context);


            initialize(model, mgr);
        }

        private void initializeImport(ExportModel model)
        {
            // This uses the Windows Forms dialog, so the result is compared with
            // System.Windows.Forms.DialogResult.OK and not a bool.
            var ofd = new OpenFileDialog();

            ofd.CheckFileExists = true;
            ofd.Filter = "JSON files (*.json)|*.json|All files|*.*";

            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var import = new BuilderManagerExport();
                BuilderForExport mgr;

                // Reading the file and building the list are guarded here.
                try
                {
                    // Both the file read and the list build sit inside the try, so a failure in
                    // either one shows the message, sets IsCanceled and closes the window.
                    mgr = import.ImportPreview(ofd.FileName);
                    initialize(model, mgr);
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show("Unable to load file.");
                    IsCanceled = true;
                    Close();
                    return;
                }

                importedManager = mgr;
            }
            else
            {
                IsCanceled = true;
                Close(); // no file selected
            }
        }

        /// <summary>
        /// The view list holds only mgr.Complex. Its items are typed as object, so later code
        /// recovers them with an "as ComplexBuilder" cast.
        /// </summary>
        private void initialize(ExportModel model, BuilderForExport mgr)
        {
            var forview = new List<object>();
            forview.AddRange(mgr.Complex);


            model.Builders = forview;
        }

        private void useAll_Click(object sender, RoutedEventArgs e)
        {
            var context = myPlugin.DI.Get<BuilderManager>();

            switch (model.MyType)
            {
                case IOType.Import:
                    // The bound list is copied before import filters it down to its ComplexBuilder
                    // items.
                    var mm = new List<object>();
                    mm.AddRange(model.Builders);

                    import(mm);
                    break;
                case IOType.Export:
                    // Exporting everything passes the live manager itself to the file writer.
                    exportManager(context);                
                    break;
            }
        }
  
        private void useSelected_Click(object sender, RoutedEventArgs e)
        {
            var selected = buildersView.SelectedItems.Cast<object>();
            switch (model.MyType)
            {
                case IOType.Export:

                    // A throwaway BuilderManager that receives only the selected complex builders,
                    // so the saved file contains just those.
                    var mgr = new BuilderManager();

                    // The "as" cast returns null for items that are not ComplexBuilder, and the
                    // Where clause drops those nulls.
                    var selectedComplex = selected.Select(x=>x as ComplexBuilder).Where(x=>x!=null).ToArray();

                    foreach (var c in selectedComplex) mgr.AddComplexBuilder(c);
                    exportManager(mgr);
                    break;
                case IOType.Import:
                    import(selected);
                    break;
            }
        }


        private void import(IEnumerable<object> builders)
        {
            var context = myPlugin.DI.Get<BuilderManager>();

            // Each complex builder is added to the live manager one by one. The success message
            // then appears and the window closes.
            var selectedComplex = builders.Select(x => x as ComplexBuilder).Where(x => x != null).ToArray();
            var complexBuilders = new List<ComplexBuilder>();

            foreach (var complex in selectedComplex)
            {
                context.AddComplexBuilder(complex);
            }

            System.Windows.Forms.MessageBox.Show("Import war erfolgreich", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            Close();
        }

        private void exportManager(BuilderManager mgr)
        {

            // If the user cancels the dialog, nothing is written and the window stays open.
            // OverwritePrompt asks before an existing file is replaced.
            var sfd = new SaveFileDialog();
            sfd.OverwritePrompt = true;
            sfd.Filter = "JSON files (*.json)|*.json|All files|*.*";
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var export = new BuilderManagerExport();
                export.Export(sfd.FileName, mgr);

                // The window closes before the confirmation box appears, so the message outlives
                // the window.
                Close();
                System.Windows.Forms.MessageBox.Show("Export war erfolgreich in Datei: " + sfd.FileName, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void replaceAll_Click(object sender, RoutedEventArgs e)
        {
            var context = myPlugin.DI.Get<BuilderManager>();

            // ToList takes a snapshot of the filtered builders first, so Delete does not change
            // the sequence being enumerated. Builders marked IsStandardVehicle are kept.
            foreach (var custom in context.CustomBuilders.Where(c=> !c.IsStandardVehicle).ToList() ) context.Delete(custom);


            // After the non-standard custom builders are cleared, every imported complex builder
            // is added.
            foreach (var c in importedManager.Complex) context.AddComplexBuilder(c);

                System.Windows.Forms.MessageBox.Show("Import war erfolgreich");
                Close();
        }
    }
}
