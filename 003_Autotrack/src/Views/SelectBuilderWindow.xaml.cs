/*
 * A modal picker for one template truck or trailer builder from the shared BuilderManager. The
 * caller must call InitializeTemplateTrucks or InitializeTemplateTrailers before showing the
 * window, because SelectedBuilder reads the model those methods create. OK sets DialogResult to
 * true, and the caller then reads SelectedBuilder.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleBuilders;
using System.Linq;
using System.Windows;

namespace Autotrack.Views
{
    public partial class SelectBuilderWindow : Window
    {
        Views.SelectBuilderModels.SelectBuilderModel model;
        public IVehicleBuilder SelectedBuilder => model.SelectedBuilder;
        public SelectBuilderWindow()
        {
            InitializeComponent();
            
            Loaded += SelectBuilderWindow_Loaded;
        }

        private void SelectBuilderWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting the first row on load makes sure the list shows a highlight that matches
            // the preselected builder.
            builders.SelectedIndex = 0;
        }

        public void InitializeTemplateTrucks()
        {
            var builderManager = myPlugin.DI.Get<BuilderManager>();

            var newModel = new Autotrack.Views.SelectBuilderModels.SelectBuilderModel();
            newModel.Builders = builderManager.TemplateTrucks;

            this.model = newModel;
            // First() throws InvalidOperationException when the template list is empty, so at
            // least one template must exist.
            newModel.SelectedBuilder = newModel.Builders.First();

            this.DataContext = newModel;
        }

        public void InitializeTemplateTrailers()
        {
            var builderManager = myPlugin.DI.Get<BuilderManager>();

            var newModel = new Autotrack.Views.SelectBuilderModels.SelectBuilderModel();
            // This is the same setup as the truck path, with the trailer templates as the source.
            newModel.Builders = builderManager.TemplateTrailers;

            this.model = newModel;
            newModel.SelectedBuilder = newModel.Builders.First();

            this.DataContext = newModel;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }

}
