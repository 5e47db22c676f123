/*
 * Turns the dashboard's button clicks into events for the code that runs the simulation, with a
 * DashboardModel as the binding source.
 */
using System.Windows;
using System.Windows.Input;
using Autotrack.Views.DashboardView.Models;

namespace Autotrack.Views.DashboardView;

/// <summary>
/// Interaction logic for DashboardWindow.xaml
/// </summary>
public partial class DashboardWindow : Window
{
	public event Action<int>? SelectedHistoryIndexChanged;

	public event Action? Drive;
	public event Action<SupportedRunners>? RunnerChanged;
	public event Action? Mark;
	public event Action? OpenTracePoints;
	public event Action? ResetToState;
	public event Action? SelectPathOffset;

	int warningTasksCount = 0;

	public DashboardWindow(DashboardModel model)
	{
		// Set before InitializeComponent, so bindings declared in XAML resolve against the model
		// from the start.
		DataContext = model;

		InitializeComponent();
	}

	private void sliderChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
	{
	}

	private void MakeMark_Click(object sender, RoutedEventArgs e)
	{
		Mark?.Invoke();
	}

	private void stopStateRunner(object sender, RoutedEventArgs e)
	{
	}

	private void sliderExpander_Collapsed(object sender, RoutedEventArgs e)
	{
	}

	private void openTracePoints_Click(object sender, RoutedEventArgs e)
	{
		OpenTracePoints?.Invoke();
	}

	private void reset_Click(object sender, RoutedEventArgs e)
	{
		ResetToState?.Invoke();
	}

	private void finish_Click(object sender, RoutedEventArgs e)
	{
		// Finishing only closes the window; no event is raised.
		Close();
	}

	private void goPath_Click(object sender, RoutedEventArgs e)
	{
		// RunnerChanged is raised before Drive, so subscribers already know which runner to start;
		// the mouse and manual buttons follow the same order.
		RunnerChanged?.Invoke(SupportedRunners.Path);
		Drive?.Invoke();
	}

	private void goMouse_Click(object sender, RoutedEventArgs e)
	{
		RunnerChanged?.Invoke(SupportedRunners.Mouse);
		Drive?.Invoke();
	}

	private void goDrive_Click(object sender, RoutedEventArgs e)
	{
		RunnerChanged?.Invoke(SupportedRunners.Manual);
		Drive?.Invoke();
	}

	private void selectOffset_Click(object sender, RoutedEventArgs e)
	{
		SelectPathOffset?.Invoke();
	}

	private void sliderHistory_Click(object sender, MouseButtonEventArgs e)
	{
	}
}
