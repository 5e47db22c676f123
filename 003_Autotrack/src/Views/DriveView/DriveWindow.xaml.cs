/*
 * Code-behind for the drive window. It keeps GlobalSettings.IsDriving true from construction until
 * close, binds to a DriveModel, and turns button, checkbox and mouse-wheel input into writes on
 * that model or a MakeMark event. Initialize must be called before the window is shown, because it
 * sets the DataContext and loads the XAML components.
 */
using Autotrack.Helpers;
using Autotrack.Models;
using Autotrack.Models.VehicleModels;
using Autotrack.Runners;
using Autotrack.Views;
using MyUtilities.Geometry;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.Windows;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Teigha.Geometry;
using Surface = Bricscad.ApplicationServices.Application;
using Window = System.Windows.Window;

namespace Autotrack.Views.DriveView
{
    /// <summary>
    /// Interaction logic for DriveWindow.xaml
    /// </summary>
    public partial class DriveWindow : Window
    {
        #region Events
        /// <summary>
        /// Steer angle value in degrees has changed
        /// </summary>
        public event Action<double> SteerAngleChanged;

        /// <summary>
        /// Raised by the mark button; the dashboard controller handles it the same way as its own
        /// Mark event.
        /// </summary>
        public event Action MakeMark;

        #endregion

        #region Properties
        private DriveModel model;
        #endregion

        #region Constructor

        public DriveWindow()
        {
            // The flag is set as soon as the window is constructed, before it is shown, and
            // cleared by the Closed handler on the next line.
            myPlugin.DI.Get<GlobalSettings>().IsDriving = true;
            this.Closed += (_, __) => myPlugin.DI.Get<GlobalSettings>().IsDriving = false;
            this.Loaded += DriveWindow_Loaded;
        }

        private void DriveWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Places the window at a fixed screen position, then unsubscribes so any later Loaded
            // event does not move it back.
            this.Left = 100;
            this.Top = 300;
            this.Loaded -= DriveWindow_Loaded;
        }

        #endregion

        #region Methods

        public void Initialize(DriveModel m)
        {
            // The DataContext is set before InitializeComponent so that bindings resolve against
            // the model when the XAML loads.
            this.DataContext = m;
            InitializeComponent();
            this.model = m;
            // The inverse of SupportFastMove is passed to the wheel control.
            wheelControl.Initialize(m.Vehicle, !(m.SupportFastMove));
        }

        private void steerChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            
        }

        private void SingleStep_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Stop the drive control
        /// </summary>
        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            // Going through the model updates the vehicle speed and notifies the Speed binding.
            model.Speed = 0;
        }

        private void Speed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            
        }

        private void mark_Click(object sender, RoutedEventArgs e)
        {
            MakeMark?.Invoke();
        }

        private void moveFast_Checked(object sender, RoutedEventArgs e)
        {
            model.FastMove = true;
        }

        private void moveFast_Unchecked(object sender, RoutedEventArgs e)
        {
            model.FastMove = false;
        }

        /// <summary>
        /// Prevent the drive from running in background
        /// </summary>
        private void stopAndClose_Click(object sender, RoutedEventArgs e)
        {
            // Speed is set to zero before closing.
            model.Speed = 0;
            this.Close();
        }

        private void mouse_Wheel(object sender, MouseWheelEventArgs e)
        {
            // Delta / 10 uses integer division. For example, a standard notch of 120 with
            // SmallChange 0.5 adds 12 × 0.5 = 6, and a delta of -5 adds nothing. Results below
            // zero are clamped to 0.
            var newS = sliderSpeed.Value + (e.Delta / 10 * sliderSpeed.SmallChange);
            if (newS < 0) newS = 0;

            sliderSpeed.Value = newS;
        }

        #endregion
    }
}
