/*
 * Code-behind for the vehicle selector ribbon window. Button clicks raise parameterless events
 * that VehicleSelectorController subscribes to, and the controller reads the selection from the
 * VehicleSelectorModel bound as DataContext. Some handlers act on that model directly: fill-type
 * radio buttons set the fill setting, and an expander toggles the item last recorded under the
 * mouse. CommitChanges pushes pending text edits into the model before the controller acts on
 * them.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Views.VehicleSelectorView.Models;
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;

namespace Autotrack.Views;

public partial class VehicleSelector : RibbonWindow
{
    /// <summary>
    /// These events carry no data. A subscriber reads what it needs, such as the selected vehicle,
    /// from the DataContext model.
    /// </summary>
    public event Action AddNewComplexVehicle;
    public event Action DuplicateSelectedCVehicle;
    public event Action DeleteSelectedCVehicle;
    public event Action DeleteAllCVehicle;    
    public event Action VehicleDimensionValueChanged;

    public event Action ImportVehicles;
    public event Action ExportVehicles;
    public event Action ResetDefaultVehicles;
    public event Action LoadStandard2001;
    public event Action Start;
    public event Action PreviewVehicle;
    public event Action ProfileVehicle;


    public VehicleSelector()
    {
        InitializeComponent();       
        Loaded += VehicleSelector_Loaded;

        // Finds the first ScrollViewer inside vehicleList and keeps it so the duplicate handler
        // can scroll to the new last item. GetDescendantByType applies templates as it descends,
        // so the viewer can be found from the constructor.
        vehicleListScrollViewer = (ScrollViewer)GetDescendantByType(vehicleList, typeof(ScrollViewer));
    }

    /// <summary>
    /// Moves focus from the focused TextBox to nameText and back again, so a binding that updates
    /// on lost focus writes the typed text to the model. It does nothing when no TextBox has
    /// keyboard focus, and the Focus results are not used.
    /// </summary>
    public void CommitChanges()
    {
        if (Keyboard.FocusedElement is not TextBox textBox) return;

        bool focus;
        focus = nameText.Focus();
        focus = textBox.Focus();
    }

    private void VehicleSelector_Loaded(object sender, RoutedEventArgs e)
    {
        // Runs on each Loaded event and initialises colour settings on the settings object taken
        // from the plugin's DI container.
        myPlugin.DI.Get<GlobalSettings>().ColorSettings.Initialize();
    }

    private void vehicleNameChanged(object sender, TextChangedEventArgs e)
    {

    }

    private void textBox_SelectAll(object sender, KeyEventArgs e)
    {
        bool ctrlA = (e.KeyboardDevice.Modifiers == ModifierKeys.Control);
        if (ctrlA)
        {
        }
    }

    private void controlDown(object sender, KeyEventArgs e)
    {
        // Swallows any key pressed while Control is the only modifier. With Ctrl+Shift the
        // modifiers no longer equal Control alone, so the key passes.
        if (e.KeyboardDevice.Modifiers == ModifierKeys.Control) e.Handled = true;
    }

    private void AddNewComplexVehicle_Click(object sender, RoutedEventArgs e)
    {
        AddNewComplexVehicle?.Invoke();
    }

    private void DuplicateSelectedComplex_Click(object sender, RoutedEventArgs e)
    {
        DuplicateSelectedCVehicle?.Invoke();

        VehicleSelectorModel model = (VehicleSelectorModel)DataContext;
        // The controller's handler runs synchronously inside the Invoke above and appends the copy
        // to ComplexBuilders first, so scrolling to the end brings the copy into view.
        vehicleListScrollViewer.ScrollToEnd();
    }
    
    /// <summary>
    /// Depth-first search. It returns element itself when its runtime type equals type exactly
    /// (subclasses don't match), otherwise the first match among its children in child order, or
    /// null. ApplyTemplate is called on FrameworkElements so templated children exist before they
    /// are counted.
    /// </summary>
    public Visual GetDescendantByType(Visual element, Type type)
    {
        if (element == null)
        {
            return null;
        }
        if (element.GetType() == type)
        {
            return element;
        }
        Visual foundElement = null;
        if (element is FrameworkElement)
        {
            (element as FrameworkElement).ApplyTemplate();
        }
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
        {
            Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
            foundElement = GetDescendantByType(visual, type);
            if (foundElement != null)
            {
                break;
            }
        }
        return foundElement;
    }

    private void DeleteSelectedComplex_Click(object sender, RoutedEventArgs e)
    {
        DeleteSelectedCVehicle?.Invoke();
    }
    private void DeleteAllComplex_Click(object sender, RoutedEventArgs e)
    {
        DeleteAllCVehicle?.Invoke();
    }

    private void startVehicle_Click(object sender, RoutedEventArgs e)
    {
        Start?.Invoke();
    }

    /// <summary>
    /// Marks only Tab, LineFeed, Space and Help as handled, which blocks them. Every other key
    /// returns early and reaches the control.
    /// </summary>
    private void layerName_KeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Tab:
            case Key.LineFeed:
            case Key.Space:
            case Key.Help:
                break;
            
            default: 
                return;                
        }

        e.Handled = true;
    }

    private void previewVehicle_Click(object sender, RoutedEventArgs e)
    {
        PreviewVehicle?.Invoke();
    }

    private void vehicleDimensionChanged(object sender, RoutedEventArgs e)
    {
        // TotalLength is computed in the model and notifies only when the selection changes. After
        // a dimension edit, the label's binding is refreshed from its source by hand.
        totalLength.GetBindingExpression(ContentControl.ContentProperty).UpdateTarget();
    }

    private void edit_Templates(object sender, RoutedEventArgs e)
    {
        new EditBuilderWindow().ShowDialog();
    }

    private void window_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        // While maximised the window gets an 8-unit border on the left, right and bottom with none
        // at the top. In any other state the border is zero.
        if (WindowState == WindowState.Maximized)
        {
            BorderThickness = new Thickness(8, 0, 8, 8);
        }
        else
        {
            BorderThickness = new Thickness(0);
        }
    }

    private void importFile_Click(object sender, RoutedEventArgs e)
    {
        ImportVehicles?.Invoke();
    }

    private void exportFile_Click(object sender, RoutedEventArgs e)
    {
        ExportVehicles?.Invoke();
    }

    private void resetDefaultVehicles_Click(object sender, RoutedEventArgs e)
    {
        ResetDefaultVehicles?.Invoke();
    }

    private void loadStandard2001Vehicles_Click(object sender, RoutedEventArgs e)
    {
        LoadStandard2001?.Invoke();
    }

    private void fillType_Checked(object sender, RoutedEventArgs e)
    {
        // All fill radio buttons share this handler, and OriginalSource tells which one was
        // checked. Any source other than fillNone or fillCustom counts as solid hatch.
        VehicleSelectorModel model = (VehicleSelectorModel)DataContext;
        if (e.OriginalSource == fillNone) model.Settings.FillType = VehicleFillType.None;
        else if (e.OriginalSource == fillCustom) model.Settings.FillType = VehicleFillType.CustomHatch;
        else model.Settings.FillType = VehicleFillType.SolidHatch;
    }

    private void expander_Click(object sender, RoutedEventArgs e)
    {
        // Acts on the item recorded by vehicleList_MouseMove rather than on sender. With no
        // hovered item the click does nothing.
        if (hoveredItem != null) hoveredItem.Expanded = !hoveredItem.Expanded;
    }

    private void vehicleList_MouseMove(object sender, MouseEventArgs e)
    {
        // Records the wrapper bound to the element under the pointer. Over anything not bound to a
        // ComplexBuilderWrapper, hoveredItem becomes null.
        hoveredItem = (e.OriginalSource as FrameworkElement)?.DataContext as VehicleSelectorModel.ComplexBuilderWrapper;
    }

    private VehicleSelectorModel.ComplexBuilderWrapper hoveredItem = null;
    private ScrollViewer vehicleListScrollViewer = null;

    private void profileVehicle_Click(object sender, RoutedEventArgs e)
    {
        ProfileVehicle?.Invoke();
    }

}
