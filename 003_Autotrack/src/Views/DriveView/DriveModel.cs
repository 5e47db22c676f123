/*
 * Exposes a ComplexVehicle and its IRunner to the DriveWindow bindings: steer angle, speed,
 * fast-move flags and vehicle tracking. Steering changes from the vehicle are forwarded to the UI
 * thread as change notifications. Speed and fast-move writes go straight to the vehicle and to the
 * runner's SpeedData. The vehicle-tracking choice is stored in the shared GlobalSettings, not in
 * this model.
 */
using Autotrack.Helpers;
using Autotrack.Models;
using Autotrack.Models.VehicleModels;
using Autotrack.Runners;
using Autotrack.Views;
using Autotrack.Views.DriveView;
using MyUtilities.Geometry;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.Windows;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Teigha.Geometry;
using System.Runtime.CompilerServices;

namespace Autotrack.Views.DriveView
{
    public class DriveModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Responsible for updating values on the main thread
        /// </summary>
        private ThreadManager thread;

        private GlobalSettings settings;

        public double SteerAngleDeg
        { 
            // Read-only; its binding is refreshed through the SteerChanged subscription set up in
            // the constructor.
            get { return Vehicle.SteerDeg; }
        }
        public double Speed 
        { 
            // Reads the front part's speed, while the setter assigns the speed on the whole
            // ComplexVehicle.
            get { return Vehicle.FrontVehicle.Speed.SpeedMS; }
            set
            { 
                Vehicle.Speed = new Speed(value,SpeedUnit.MS);
                OnPropertyChanged(nameof(Speed));
            }
        }
        public bool SupportFastMove 
        {
            get { return Runner.SpeedData.SupportFastCalculation; }
        }
        public bool SupportFastMoveInverted 
        {
            get { return !Runner.SpeedData.SupportFastCalculation; }
        }
        public bool FastMove 
        {
            get { return Runner.SpeedData.FastCalculation; }
            // Writing goes to the runner's SpeedData and then notifies all four fast-move
            // properties, because their values depend on each other.
            set { Runner.SpeedData.FastCalculation = value; FastMoveUpdated(); }
        }
        public bool FastMoveInverted
        {
            get { return !Runner.SpeedData.FastCalculation; }
        }

        /// <summary>
        /// Center the vehicle in the Drive window, possible only for supported drive types (<see cref="CanTrackVehicle"/>)
        /// </summary>
        public bool TrackVehicle
        {
            // True only while the global setting is on and the runner is not a MouseFollowRunner;
            // the setting keeps its value even when tracking is not possible.
            get { return settings.TrackVehiclePosition && CanTrackVehicle; }
            set 
            {
                settings.TrackVehiclePosition = value;
                OnPropertyChanged(nameof(TrackVehicle));
                OnPropertyChanged(nameof(CanTrackVehicle));
            }
        }
        public bool CanTrackVehicle
        { 
            get => !(Runner is MouseFollowRunner); 
        }
        public IRunner Runner { get; }
        public ComplexVehicle Vehicle { get; }

        public DriveModel(ComplexVehicle vehicle, IRunner runner)
        { 
            Runner = runner;
            Vehicle = vehicle;
            // Must be resolved before the SteerChanged handler below can fire.
            thread = myPlugin.DI.Get<ThreadManager>();

            vehicle.SteerChanged += () => 
            {
                // SteerChanged may be raised outside the UI thread, so the notification is moved
                // to the UI thread before bindings see it.
                thread.RunOnUiThread(()=> OnPropertyChanged(nameof(SteerAngleDeg)));
            };

            settings = myPlugin.DI.Get<GlobalSettings>();
        }

        /// <summary>
        /// Notify the binding that the fast move has been updated
        /// </summary>
        public void FastMoveUpdated() 
        { 
            OnPropertyChanged(nameof(SupportFastMove));
            OnPropertyChanged(nameof(SupportFastMoveInverted));
            OnPropertyChanged(nameof(FastMove));
            OnPropertyChanged(nameof(FastMoveInverted));
        }

        /// <summary>
        /// Every caller passes nameof explicitly; CallerMemberName only applies when no name is
        /// given.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
