/*
 * Code-behind for a trace-positions window. Its add, preview and delete buttons raise the
 * parameterless events AddPoint, PreviewPoint and DeletePoint for an outside subscriber to handle,
 * and the finish button closes the window. A key filter lets only digits, number-pad digits and a
 * set of editing and navigation keys reach an input.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Autotrack.Views;

/// <summary>
/// Interaction logic for TracePositionsManager.xaml
/// </summary>
public partial class TracePositionsManager : Window
{
    public TracePositionsManager()
    {
        InitializeComponent();
    }

    public event Action PreviewPoint;
    private void addPosition_Click(object sender, RoutedEventArgs e)
    {
        // The addPosition button raises AddPoint. The null-conditional call makes the click a
        // no-op when no one has subscribed.
        AddPoint?.Invoke();
    }

    public event Action AddPoint;
    private void preview_Click(object sender, RoutedEventArgs e)
    {
        // The preview button raises PreviewPoint, declared above the add handler.
        PreviewPoint?.Invoke();
    }

    public event Action DeletePoint;
    private void delete_Click(object sender, RoutedEventArgs e)
    {
        DeletePoint?.Invoke();
    }

    private void changeColor_Click(object sender, RoutedEventArgs e)
    {

    }

    private void picker_Click(object sender, RoutedEventArgs e)
    {

    }


    private void grid_LostFocus(object sender, RoutedEventArgs e)
    {

    }

    private void grid_CellChanged(object sender, EventArgs e)
    {

    }

    private void dataGrid_BeginEdit(object sender, DataGridBeginningEditEventArgs e)
    {
        var col = sender as UIElement;
        var row = (sender as FrameworkElement).Parent as UIElement;

    }

    private void dataGrid_EndEdit(object sender, DataGridCellEditEndingEventArgs e)
    {

    }

    private void finish_Click(object sender, RoutedEventArgs e)
    {
        Close();
        
    }


    /// <summary>
    /// Works as an allowlist. A listed key sets tmp and passes through, and every other key is
    /// marked handled so the focused control never receives it. For example, Key.A leaves tmp false
    /// and is swallowed, while Key.NumPad5 sets tmp true and is typed normally.
    /// </summary>
    private void filterIntValue(object sender, KeyEventArgs e)
    {
        bool tmp = false;
        switch (e.Key)
        {
            case Key.Back:
            case Key.Tab:
            case Key.Clear:
            case Key.Enter:
            case Key.Escape:
            case Key.End:
            case Key.Home:
            case Key.Left:
            case Key.Right:
            case Key.Select:
            case Key.Delete:
            case Key.D0:
            case Key.D1:
            case Key.D2:
            case Key.D3:
            case Key.D4:
            case Key.D5:
            case Key.D6:
            case Key.D7:
            case Key.D8:
            case Key.D9:
            case Key.NumPad0:
            case Key.NumPad1:
            case Key.NumPad2:
            case Key.NumPad3:
            case Key.NumPad4:
            case Key.NumPad5:
            case Key.NumPad6:
            case Key.NumPad7:
            case Key.NumPad8:
            case Key.NumPad9:
                tmp = true;
                break;
        }

        if (!tmp) e.Handled = true;
    }
}
