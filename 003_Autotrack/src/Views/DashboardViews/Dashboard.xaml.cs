/*
 * A window around a WheelModel that forwards mark and single-step clicks as events and resets the
 * steering on a slider mouse event. WheelModel writes speed and steering straight into the Vehicle
 * and raises change notifications for bindings.
 */
using System.Windows;
using System.Windows.Input;
using Autotrack.Models;
using Autotrack.Views.DashboardViews.ValueConverters;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autotrack.Views.DashboardViews;

/// <summary>
/// Interaction logic for Dashboard.xaml
/// </summary>
public partial class Dashboard : Window
{
	public event Action? Mark;
	public event Action? SingleStep;

	/// <summary>
	/// Initialize Dashboard window.
	/// </summary>
	public Dashboard(WheelModel model)
	{
		InitializeComponent();
		Model = model;

		DataContext = Model;
	}

	public WheelModel Model { get; }

	private void mark_Click(object sender, RoutedEventArgs e)
	{
		Mark?.Invoke();
	}

	private void mark_DoubleClick(object sender, MouseButtonEventArgs e)
	{
	}

	private void WheelSlider_ValueChanged(object sender, MouseButtonEventArgs e)
	{
		// Straightens the wheels by setting the steering angle to 0 degrees.
		Model.Angle = 0;
	}

	private void Button_Click(object sender, RoutedEventArgs e)
	{
		SingleStep?.Invoke();
	}
}

public class WheelModel: INotifyPropertyChanged
{
	double _Speed;
	double _Angle = -45;
	bool _IsMoving = true;

	double lastSpeed = 0d;

	public WheelModel(Vehicle c)
	{
		car = c;

		car.SteerChanged += () => OnPropertyChanged(nameof(Angle));
	}

	Vehicle car { get; }

	public event Action<double>? SpeedChanged;
	public event PropertyChangedEventHandler? PropertyChanged;

	public double Speed
	{
		get => _Speed;
		set
		{
			_Speed = value;
			// The value is taken as metres per second.
			car.Speed = new(value, SpeedUnit.MS);

			OnPropertyChanged(nameof(Speed));
			SpeedChanged?.Invoke(value);
		}
	}

	public double Angle
	{
		get => car.SteerAngleDeg;
		set
		{
			_Angle = value;
			car.SteerAngleDeg = value;

			OnPropertyChanged(nameof(Angle));
		}
	}

	public bool IsMoving
	{
		get => _IsMoving;
		set
		{
			_IsMoving = value;

			if (!_IsMoving)
			{
				// Pausing keeps the speed and resuming restores it: with speed 5, setting IsMoving
				// to false gives lastSpeed 5 and speed 0, and setting it to true sets 5 again;
				// pausing twice in a row stores 0 as lastSpeed.
				lastSpeed = Speed;
				Speed = 0;
			}
			else Speed = lastSpeed;
		}
	}

	private void OnPropertyChanged([CallerMemberName] string? name = null)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
	}
}
