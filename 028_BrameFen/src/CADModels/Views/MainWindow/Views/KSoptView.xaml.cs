/*
 * Code-behind for a WPF ribbon window that edits a sewage network path. The window uses two data
 * grids: a main grid and a connection grid. `Initialize` must run once, before any focus or
 * selection event, because every handler reads `model`. Focus and selection handlers turn the
 * selected row's position into shaft-or-pipe state on that model, which the bindings then follow.
 * Text boxes write their value to the model when they lose focus, ask it to recompute, and read
 * the result back. The small classes here are template selectors, ribbon gallery items that each
 * carry an enum value, and a colour-to-brush converter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using BrameFen.CADModels.Layouts;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.CADModels.Views.MainWindow.KSoptModels;
using BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers;
using BrameFen.Networks;
using WpfLibrary.Controls.My;
using WpfLibrary.Helpres;

namespace BrameFen.CADModels.Views.MainWindow.Views
{
/// <summary>
/// Chooses the cell template for a connection column. It takes the DataContext of the presenter's
/// parent control as a DataGridRow and reads that row's PipeConnectionWrapper. It returns
/// EditTemplate only when the wrapper's Parent.EndElement is a Shaft. If no row can be reached, it
/// falls back to ReadOnlyTemplate.
/// </summary>
internal class ConnectionStationColumnTemplateSelector : DataTemplateSelector
{
    public DataTemplate ReadOnlyTemplate { get; set; }
    public DataTemplate EditTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        ContentPresenter presenter = container as ContentPresenter;
        var dataContext = (presenter?.Parent as Control)?.DataContext as DataGridRow;
        if (dataContext == null) return ReadOnlyTemplate;
        var column = dataContext.Item as PipeConnectionWrapper;
        if (column.Parent.EndElement is BrameFen.SewageElements.Shaft) return EditTemplate;
        return ReadOnlyTemplate;
    }
}

/// <summary>
/// Chooses a template by where the item is shown. Inside a ComboBoxItem, meaning the open drop-down
/// list, it uses DropDownTemplate. Anywhere else, such as the closed box's selection area, it uses
/// SelectedTemplate.
/// </summary>
public class PipeProfileTemplateSelector : DataTemplateSelector
{
    public DataTemplate DropDownTemplate { get; set; }
    public DataTemplate SelectedTemplate { get; set; }
 
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        var cp = VisualTreeHelpers.GetVisualParent<ComboBoxItem>(container);
        if (cp != null) return DropDownTemplate;
        return SelectedTemplate;
    }
}

/// <summary>
/// Ribbon gallery entry that carries a PipeDrawMode in Mode next to its displayed content. The
/// three classes below use the same pattern for colour source, layout mode and label scale.
/// </summary>
public class SinglePipeDraw : RibbonGalleryItem
{
    public PipeDrawMode Mode { get; set; }
}

public class ColorSourceItem : RibbonGalleryItem
{
    public SewageColorSource Mode { get; set; }
}


public class SingleModeDraw : RibbonGalleryItem
{
    public LayoutModes Mode { get; set; }
}

public class LabelScaleItem : RibbonGalleryItem
{
    public SewageUtilities.PipeLabels.LabelTextScale Mode { get; set; }
}

/// <summary>
///     Логика взаимодействия для KSoptView.xaml
/// </summary>
public partial class KSoptView : RibbonWindow
{
    /// <summary>
    /// One-shot setup. A second call throws, so the model cannot be swapped under live bindings.
    /// Assigning DataContext makes the XAML bindings resolve against the model.
    /// </summary>
    internal void Initialize(KSoptModel m, SewageNetwork network)
    {
        if (model != null) throw new InvalidOperationException("Model has already been set!");
        model = m;
        DataContext = model;
        this.network = network;
    }


    private DataGridEditManager mainEditManager { get; set; }

    /// <summary>
    /// The context menu defined in XAML is kept here. The grid's menu can then be removed when
    /// nothing is selected and restored on the next focus or selection.
    /// </summary>
    private ContextMenu mainContextMenu;

    private KSoptModel model { get; set; }
    private SewageNetwork network { get; set; }
    private DrawingSettings settings { get; set; }
    private BrameFen.Controllers.NetworkController networkController { get; set; }

    /// <summary>
    /// Builds the XAML controls, wraps both grids in edit managers and subscribes to ribbon events.
    /// The connection grid's manager is kept only in a local variable.
    /// </summary>
    public KSoptView()
    {
        InitializeComponent();
        mainEditManager = new DataGridEditManager(datagrid);
        mainContextMenu = datagrid.ContextMenu;
        foreach (var i in datagrid.Items)
        {
            var o = datagrid.ItemContainerGenerator.ContainerFromItem(i) as DataGridRow;
            foreach (DataGridColumn column in datagrid.Columns)
            {
            }
        }

        ribbon.deletePipeDown.IsEnabledChanged += deletePipe_IsEnabledChanged;
        ribbon.deletePipeUp.IsEnabledChanged += deletePipe_IsEnabledChanged;
        // IsEnabledChanged fires only on a change, so the combined delete button is given its
        // starting state here.
        refreshDeletePipeButton();
        var connectionDataGridEditManager = new DataGridEditManager(connectionDatagrid);
        datagrid.SelectedCellsChanged += Datagrid_SelectedCellsChanged;
        ribbon.selectNetwork.Click += selectNetworkClick;
        ribbon.close.Click += ribbonClose;
    }

    private void Datagrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
    {
        
        
    }

    /// <summary>
    /// The main grid lists shafts and pipes alternately, so an even row index means a shaft and an
    /// odd one a pipe. For example, index 0 or 2 selects a shaft and index 1 selects a pipe. If the
    /// element is not in the grid (index -1), the selection becomes None and the context menu is
    /// removed. Setting CurrentSelection to Main here lets datagrid_SelectionChanged run.
    /// </summary>
    private void datagrid_GotFocus(object sender, RoutedEventArgs e)
    {
        model.CurrentSelection = CurrentPathSelection.Main;
        datagrid.ContextMenu = mainContextMenu;
        var find = datagrid.Items.IndexOf(model.MainElements.SelectedElement);
        if (find == -1)
        {
            model.SelectedElement = MainSelection.None;
            datagrid.ContextMenu = null;
        }
        else if (find%2 == 0)
        {
            model.SelectedElement = MainSelection.Shaft;
            model.CurrentShaft = ShaftSelection.Main;
        }
        else
        {
            model.SelectedElement = MainSelection.Pipe;
            model.CurrentPipe = PipeSelection.Main;
        }

        model.SelectedElement = model.SelectedElement; //обновляет привязки
    }

    /// <summary>
    /// Ignored unless the main grid is the active path. This stops main-grid selection events from
    /// overwriting the connection grid's state. After the same parity mapping as on focus, it
    /// rebuilds the connection paths for the element.
    /// </summary>
    private void datagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (model.CurrentSelection != CurrentPathSelection.Main) return;
        datagrid.ContextMenu = mainContextMenu;
        var find = datagrid.Items.IndexOf(model.MainElements.SelectedElement);
        if (find == -1)
        {
            model.SelectedElement = MainSelection.None;
            datagrid.ContextMenu = null;
        }
        else if (find%2 == 0)
        {
            model.SelectedElement = MainSelection.Shaft;
            model.CurrentShaft = ShaftSelection.Main;
        }
        else
        {
            model.SelectedElement = MainSelection.Pipe;
            model.CurrentPipe = PipeSelection.Main;
        }

        model.SelectedElement = model.SelectedElement; //обновляет привязки

        model.SetConnectionPathsForCurrentElement();
        // If any paths exist, the first one is preselected. Setting SelectedItem raises the combo
        // box's SelectionChanged event.
        if (model.ConnectionElements.ConnectionPaths?.Any() == true)
            connectionPipesComboBox.SelectedItem = model.ConnectionElements.ConnectionPaths.First();
    }

    /// <summary>
    /// Uses the same parity rule as the main grid, but sets the Connection variants of the shaft
    /// and pipe selection. The index is looked up for the element the model already stored. Only
    /// after that is SelectedConnectionElement replaced with the grid's current item, and a current
    /// item that is not a SewageElementWrapper stores null.
    /// </summary>
    private void connectionDatagrid_GotFocus(object sender, RoutedEventArgs e)
    {
        model.CurrentSelection = CurrentPathSelection.Connection;
        var find = connectionDatagrid.Items.IndexOf(model.ConnectionElements.SelectedConnectionElement);
        if (find == -1) model.SelectedElement = MainSelection.None;

        else if (find%2 == 0)
        {
            model.SelectedElement = MainSelection.Shaft;
            model.CurrentShaft = ShaftSelection.Connection;
        }
        else
        {
            model.SelectedElement = MainSelection.Pipe;
            if (model.SelectedElement == MainSelection.Pipe) model.CurrentPipe = PipeSelection.Connection;
            else model.CurrentPipe = PipeSelection.Input;
        }

        model.ConnectionElements.SelectedConnectionElement =
            connectionDatagrid.CurrentItem as SewageElementWrapper;
    }

    /// <summary>
    /// Acts only while the connection grid is the active path, as set by
    /// connectionDatagrid_GotFocus. Otherwise it follows the same steps as that handler.
    /// </summary>
    private void connectionDatagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (model.CurrentSelection != CurrentPathSelection.Connection) return;
        var find = connectionDatagrid.Items.IndexOf(model.ConnectionElements.SelectedConnectionElement);
        if (find == -1) model.SelectedElement = MainSelection.None;

        else if (find%2 == 0)
        {
            model.SelectedElement = MainSelection.Shaft;
            model.CurrentShaft = ShaftSelection.Connection;
        }
        else
        {
            model.SelectedElement = MainSelection.Pipe;
            if (model.SelectedElement == MainSelection.Pipe) model.CurrentPipe = PipeSelection.Connection;
            else model.CurrentPipe = PipeSelection.Input;
        }

        model.ConnectionElements.SelectedConnectionElement =
            connectionDatagrid.CurrentItem as SewageElementWrapper;
    }

    private void deletePipe_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        refreshDeletePipeButton();
    }

    /// <summary>
    /// The combined delete button is enabled when either the down or the up delete button is
    /// enabled. It is recomputed whenever either of them changes.
    /// </summary>
    private void refreshDeletePipeButton()
    {
        ribbon.deletePipe.IsEnabled = ribbon.deletePipeDown.IsEnabled || ribbon.deletePipeUp.IsEnabled;
    }

    private void ribbonClose(object sender, RoutedEventArgs e)
    {
        exit();
    }

    private void exit()
    {
        Close();
    }


    /// <summary>
    /// The click bubbles up from the network menu. It is handled only when its source is a
    /// RibbonApplicationMenuItem whose Header is a NetworkData. Subscribers to SelectNetwork run
    /// before the window closes.
    /// </summary>
    private void selectNetworkClick(object sender, RoutedEventArgs e)
    {
        if (!(e.OriginalSource is RibbonApplicationMenuItem)) return;
        var s = (RibbonApplicationMenuItem) e.OriginalSource;
        var network = s.Header as NetworkData;
        if (network == null) return;
        SelectNetwork?.Invoke(network);
        Close();
    }

    internal event Action<NetworkData> SelectNetwork;

    /// <summary>
    /// Stores the first newly selected path, or null when the selection is cleared. Cast throws if
    /// an added item is not a ConnectionInputPath.
    /// </summary>
    private void connectionPath_Changed(object sender, SelectionChangedEventArgs e)
    {
        var a = e.AddedItems.Cast<ConnectionInputPath>().FirstOrDefault();
        if (a != null) model.ConnectionElements.SelectedConnectionPath = a;
        else model.ConnectionElements.SelectedConnectionPath = null;
    }

    private void loadIsybau_Click(object sender, RoutedEventArgs e)
    {
    }

    private void pipe_Changed(object sender, SelectionChangedEventArgs e)
    {
    }

    private void refreshCurrent()
    {
        model.RefreshCurrent();
    }

    /// <summary>
    /// The order matters: push the typed text into the model, let the model recompute the current
    /// element, then pull the value back. The box then shows whatever the recompute left in the
    /// source.
    /// </summary>
    private void textBoxLostFocus(object sender, RoutedEventArgs e)
    {
        var textBox = (TextBox) sender;
        textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        refreshCurrent();
        textBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
    }

    /// <summary>
    /// Same write, refresh and read-back sequence, but it recomputes the current connection element
    /// instead.
    /// </summary>
    private void textBoxConnectionShaftLostFocus(object sender, RoutedEventArgs e)
    {
        var textBox = (TextBox) sender;
        textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        model.RefreshCurrentConnection();
        textBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
    }

    private void applyRapIn(object sender, RoutedEventArgs e)
    {
        model.ApplySmpToRapIn();
    }

    private void applyRapOut(object sender, RoutedEventArgs e)
    {
        model.ApplySmpToRapOut();
    }

    /// <summary>
    /// Each click flips the shared ViewSettings flag, so two clicks restore the original value.
    /// </summary>
    private void applyRapInAlways(object sender, RoutedEventArgs e)
    {
        BrameFen.Views.KSoptModels.ViewSettings.Instance.RapInApply = !BrameFen.Views.KSoptModels.ViewSettings.Instance.RapInApply;
    }

    private void applyRapOutAlways(object sender, RoutedEventArgs e)
    {
        BrameFen.Views.KSoptModels.ViewSettings.Instance.RapOutApply =!BrameFen.Views.KSoptModels.ViewSettings.Instance.RapOutApply ;
    }

    private void buttonOk_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    /// <summary>
    /// After RefreshConnections, the combo box re-reads both its path list and its selected item,
    /// so its display matches the rebuilt connection data.
    /// </summary>
    private void connectionNameLostFocus(object sender, RoutedEventArgs e)
    {
        var textBox = (TextBox) sender;
        textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        model.RefreshConnections();
        textBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        connectionPipesComboBox.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
        connectionPipesComboBox.GetBindingExpression(System.Windows.Controls.Primitives.Selector.SelectedItemProperty).UpdateTarget();
    }

    private void applyAllPipes_Click(object sender, RoutedEventArgs e)
    {
    }

    // datagrid multiple selection process
    private void datagrid_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // Finds the row that contains the clicked element. Clicks outside any row, such as on
        // headers or empty space, do nothing. Setting IsSelected adds the row to the selection
        // without clearing other rows. If a current column exists, the current cell moves to the
        // clicked row in that same column.
        DataGrid l_DataGrid = (DataGrid) sender;
        DataGridRow dgr =
            ItemsControl.ContainerFromElement(l_DataGrid, e.OriginalSource as DependencyObject) as DataGridRow;
        if (dgr != null)
        {
            dgr.IsSelected = true;
            if (l_DataGrid.CurrentCell.Column != null)
                l_DataGrid.CurrentCell = new DataGridCellInfo(dgr.Item, l_DataGrid.CurrentCell.Column);
        }
    }
}
}

namespace BrameFen.CADModels.Views.MainWindow.Views.ValueConverters
{
/// <summary>
/// Turns a Color into a horizontal brush that is solid across the left 20% and transparent from
/// 20.5% onward. FromRgb drops alpha, so a half-transparent red input still gives an opaque red
/// band. The value must be a Color, because the unboxing cast throws otherwise.
/// </summary>
public class BackgroundColorConverter : System.Windows.Data.IValueConverter
{
    public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        var givenColor = (System.Windows.Media.Color)value;
        var col = System.Windows.Media.Color.FromRgb(givenColor.R, givenColor.G, givenColor.B);
        var myLinearGradientBrush = new System.Windows.Media.LinearGradientBrush()
                                    { StartPoint = new System.Windows.Point(0, 0.5), EndPoint = new System.Windows.Point(1, 0.5) };
        myLinearGradientBrush.GradientStops = new System.Windows.Media.GradientStopCollection(new System.Collections.Generic.List<System.Windows.Media.GradientStop>()
                                                                                              {
                                                                                                  new System.Windows.Media.GradientStop(col, 0.0),
                                                                                                  new System.Windows.Media.GradientStop(col, 0.2),
                                                                                                  new System.Windows.Media.GradientStop(System.Windows.Media.Colors.Transparent, 0.205),
                                                                                              });
        var abc = myLinearGradientBrush;
        return abc;
    }

    /// <summary>
    /// The conversion is one-way, so writing a value back through the binding throws.
    /// </summary>
    public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new System.NotImplementedException();
    }
}
}
