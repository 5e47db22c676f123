/*
 * Shows one templated entry per builder of a ComplexBuilder in the vehicles panel and keeps
 * SelectedBuilder in step with a radio button inside each entry. Setting ComplexBuilder wraps it
 * in a ViewModel and passes it to UpdateModel, which rebinds the DataContext, rebuilds the entries
 * and selects the first builder. The add, replace and remove handlers call the model, rebuild the
 * entries, then pick a selection. The updating flag stops updateSelected and radioButton_Checked
 * from feeding back into each other while radio buttons are set in code.
 */
using System.Linq;
using System.Windows;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Views.UserControls.ComplexVehicleModels;
using System.Windows.Controls;
using System.Windows.Media;

namespace Autotrack.Views.UserControls
{
    /// <summary>
    /// Interaction logic for ComplexVehicleUserControl.xaml
    /// </summary>
    public partial class ComplexVehicleUserControl : UserControl
    {

        /// <summary>
        /// This is true only while updateSelected sets IsChecked in code. During that time
        /// radioButton_Checked does not write SelectedBuilder back, and nested updateSelected calls
        /// return at once.
        /// </summary>
        private bool updating = false;
        public static readonly DependencyProperty ComplexBuilderProperty = DependencyProperty.Register(nameof(ComplexBuilder), typeof(ComplexBuilder), typeof(ComplexVehicleUserControl), new PropertyMetadata(complexBuilderChanged));


        public ComplexBuilder ComplexBuilder
        {
            get => (ComplexBuilder)GetValue(ComplexBuilderProperty);
            set => SetValue(ComplexBuilderProperty, value);
        }

        public static readonly DependencyProperty SelectedBuilderProperty =
            DependencyProperty.Register(nameof(SelectedBuilder), typeof(IVehicleBuilder), typeof(ComplexVehicleUserControl), new PropertyMetadata(selectedBuilderChanged));


        public IVehicleBuilder SelectedBuilder
        {
            get => (IVehicleBuilder)GetValue(SelectedBuilderProperty);
            set
            {
                SetValue(SelectedBuilderProperty, value);
            }
        }

        public static readonly DependencyProperty IsStandardBuilderProperty =
            DependencyProperty.Register(nameof(IsStandardBuilderProperty), typeof(bool), typeof(ComplexVehicleUserControl), new PropertyMetadata(isStandardBuilderChanged));

        public bool IsStandardBuilder
        {
            get => (bool)GetValue(IsStandardBuilderProperty);
            set => SetValue(IsStandardBuilderProperty, value);
        }



        private ViewModel model { get; set; }

        /// <summary>
        /// Runs whenever SelectedBuilder takes a new value and ticks the radio button of the
        /// matching entry.
        /// </summary>
        private static void selectedBuilderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComplexVehicleUserControl control = (ComplexVehicleUserControl)d;
            control.updateSelected((IVehicleBuilder)e.NewValue);
        }

        private static void complexBuilderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComplexVehicleUserControl control = (ComplexVehicleUserControl)d;
            // A null builder reaches UpdateModel as null, which disables the control and clears
            // the entries.
            if (e.NewValue != null)
                control.UpdateModel(new ViewModel((ComplexBuilder)e.NewValue));
            else
                control.UpdateModel(null);
        }

        private static void isStandardBuilderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComplexVehicleUserControl control = (ComplexVehicleUserControl)d;
        }

        public ComplexVehicleUserControl()
        {
            InitializeComponent();
            refresh();
        }

        public void UpdateModel(ViewModel m)
        {
            // The control stays disabled while there is no model, so its buttons cannot fire
            // against a null model.
            IsEnabled = m != null;
            model = m;
            DataContext = m;
            // The entries are rebuilt before the selection is set, so updateSelected finds radio
            // buttons for the current builders. If there are no builders, the selection becomes
            // null.
            refresh();
            SelectedBuilder = m?.AllBuilders.FirstOrDefault();

        }

        private void addVehicle_Click(object sender, RoutedEventArgs e)
        {
            model?.AddVehicle();
            refresh();
            // A newly added vehicle does not become the selection; the first builder is
            // reselected.
            if (model != null && model.AllBuilders.Count > 0)
                SelectedBuilder = model.AllBuilders[0];
        }

        private void replaceClick(object sender, RoutedEventArgs e)
        {
            Control button = (Control)sender;
            IVehicleBuilder builder = (IVehicleBuilder)button.DataContext;
            // A null result, either from a missing model or from ReplaceVehicle itself, leaves the
            // entries and the selection unchanged.
            IVehicleBuilder newBuilder = model?.ReplaceVehicle(builder);
            if (newBuilder == null)
                return;

            refresh();
            SelectedBuilder = newBuilder;
        }

        private void removeClick(object sender, RoutedEventArgs e)
        {
            Control button = (Control)sender;
            IVehicleBuilder builder = (IVehicleBuilder)button.DataContext;
            model.RemoveVehicle(builder);
            refresh();
            // If the removed builder was selected, the first remaining builder takes its place.
            // Otherwise SelectedBuilder keeps its value and its change callback does not run, so
            // updateSelected is called directly to tick a radio button in the freshly created
            // entries.
            if (SelectedBuilder == builder)
                SelectedBuilder = model.AllBuilders.FirstOrDefault();
            else
                updateSelected(SelectedBuilder);
        }



        private void refresh()
        {
            // The last child of the panel is kept. Every builder entry is inserted in front of it.
            while (vehicles.Children.Count > 1)
                vehicles.Children.RemoveAt(0);

            // Both checks end here: when the model is null the first comparison is false and the
            // null test returns.
            if (model?.AllBuilders.Count <= 0 || model == null)
                return;

            for (int index = 0; index < model.AllBuilders.Count; index++)
            {
                ContentControl control = new ContentControl();
                control.ContentTemplate = (DataTemplate)FindResource("vehicleTemplate");
                control.DataContext = new SingleItemModel(model.ComplexBuilder, model.AllBuilders[index]);
                // Inserting at Count - 1 keeps the kept child last and puts the entries in builder
                // order in front of it.
                vehicles.Children.Insert(vehicles.Children.Count - 1, control);
                if (index == 0)
                {
                    // Only the first entry gets a local "delete" resource set to
                    // Visibility.Hidden. Resource lookups inside its template find this local
                    // value before any outer one.
                    control.Resources = new ResourceDictionary();
                    control.Resources.Add("delete", Visibility.Hidden);
                }
            }
        }

        private void updateSelected(IVehicleBuilder builder)
        {
            if (updating)
                return;
            updating = true;

            // Forces the templates of newly inserted entries to be applied, so GetChild below can
            // return their ContentPresenter.
            vehicles.UpdateLayout();
            for (int ii = 0; ii < vehicles.Children.Count - 1; ii++)
            {
                ContentControl control = (ContentControl)vehicles.Children[ii];
                SingleItemModel model = (SingleItemModel)control.DataContext;
                ContentPresenter control2 = VisualTreeHelper.GetChild(control, 0) as ContentPresenter;
                // FindName searches the template instance under the presenter, which gives this
                // entry's own radio button.
                RadioButton radioButton = control.ContentTemplate.FindName("radioButton", control2) as RadioButton;
                // Every entry is written, so the matching one is checked and all others are
                // cleared.
                radioButton.IsChecked = model.Builder == builder;
            }

            updating = false;
        }

        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (updating)
                return;

            Control button = (Control)sender;
            // The radio button inherits the SingleItemModel that refresh set on its entry.
            SingleItemModel model = (SingleItemModel)button.DataContext;
            SelectedBuilder = model.Builder;
        }
    }

}
