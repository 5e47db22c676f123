/*
 * Backs a window that lists the template truck and trailer builders from the shared BuilderManager
 * in two bindable lists. On load it builds an EditBuilderModel from the manager's templates and
 * makes it the DataContext. The OK button closes the window, and editing a name refreshes the
 * builder list.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleBuilders;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Autotrack.Views
{
    public partial class EditBuilderWindow : Window
    {
        Views.EditBuilderModels.EditBuilderModel model;
        public EditBuilderWindow()
        {
            InitializeComponent();
            
            Loaded += EditBuilderWindow_Loaded;
            Closed += EditBuilderWindow_Closed;
        }

        private void EditBuilderWindow_Closed(object? sender, EventArgs e)
        {
            var mgr = myPlugin.DI.Get<BuilderManager>();
        }

        private void EditBuilderWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var context = myPlugin.DI.Get<BuilderManager>();

            var all = new System.Collections.Generic.List<BuilderBase>();
            all.AddRange(context.TemplateTrucks);
            all.AddRange(context.TemplateTrailers);


            model = new Views.EditBuilderModels.EditBuilderModel();

            // Each ObservableCollection is built as a copy of the manager's sequence, so adding or
            // removing items here does not change TemplateTrucks or TemplateTrailers.
            model.TruckBuilders = new ObservableCollection<BuilderBase>(context.TemplateTrucks);
            model.TrailerBuilders = new ObservableCollection<BuilderBase>(context.TemplateTrailers);

            this.DataContext = model;
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void deleteAll_Click(object sender, RoutedEventArgs e)
        {
        }

        private void delete_Click(object sender, RoutedEventArgs e)
        {
        }

        private void duplicate_Click(object sender, RoutedEventArgs e)
        {
        }

        private void add_Click(object sender, RoutedEventArgs e)
        {
        }

        private void name_Changed(object sender, TextChangedEventArgs e)
        {
            // Refresh makes the list redraw its items, so a name typed into the text box shows up
            // in the list.
            builders.Items.Refresh();
        }
    }
}
