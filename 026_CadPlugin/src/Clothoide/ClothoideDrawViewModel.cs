/*
 * Backs a WPF window for drawing a clothoide: bindable properties hold the radii R1 and R2, the
 * parameter A, position and rotation, and three commands drive a ClothoideDrawer. UpdateCommand
 * builds ClothoideParameters from those properties, redraws, and keeps the returned
 * CurrentClothoide, whose ids identify the drawing now on screen. SaveCommand hands that clothoide
 * to the drawer and then forgets it. Named Configuration snapshots copy every property out of the
 * view model and back in. Two static fields keep the last clothoide and the last chosen
 * configuration across instances, so a reopened window resumes where the previous one stopped.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Clothoide
{
    class ClothoideDrawViewModel : Notify
    {
        private string saveLayer;
        private double radiusR1;
        private double radiusR2;
        private double parameterA;
        private double lengthBefore;
        private double length;
        private double tau1;
        private double tau2;

        /// <summary>
        /// Clothoide drawn by the latest Recalculate and not yet saved. It is null until the first
        /// Update and again after Save, which is what enables or disables SaveCommand.
        /// </summary>
        private CurrentClothoide current;

        private ClothoideDrawer drawer;

        private double positionX;
        private double positionY;
        private double rotationDeg;

        private Configuration selectedConfiguration;
        /// <summary>
        /// Static, so every instance shares them: the constructor picks both up, letting a new
        /// window keep editing the unsaved clothoide and configuration of the last one.
        /// </summary>
        static CurrentClothoide lastClothoide;
        static Configuration lastConfiguration;

        public string SaveLayerName {
            get {
                return saveLayer;
            }
            // The assignment runs inside the base class's OnPropertyChanged; the handler in this
            // class reacts to this property by name.
            set => OnPropertyChanged(() => saveLayer = value);
        }

        public double RadiusR1 {
            get {
                return radiusR1;
            }
            set => OnPropertyChanged(() => radiusR1 = value);
        }

        public double RadiusR2 {
            get {
                return radiusR2;
            }
            set => OnPropertyChanged(() => radiusR2 = value);
        }

        public double ParameterA {
            get {
                return parameterA;
            }
            set => OnPropertyChanged(() => parameterA = value);
        }

        public double LengthBefore {
            get {
                return lengthBefore;
            }
            set => OnPropertyChanged(() => lengthBefore = value);
        }

        public double Length {
            get {
                return length;
            }
            set => OnPropertyChanged(() => length = value);
        }

        public double Tau1 {
            get {
                return tau1;
            }
            set => OnPropertyChanged(() => tau1 = value);
        }

        public double Tau2 {
            get {
                return tau2;
            }
            set => OnPropertyChanged(() => tau2 = value);
        }

        public double PositionX {
            get {
                return positionX;
            }
            set => OnPropertyChanged(() => positionX = value);
        }

        public double PositionY {
            get {
                return positionY;
            }
            set => OnPropertyChanged(() => positionY = value);
        }

        public double RotationDeg {
            get {
                return rotationDeg;
            }
            set => OnPropertyChanged(() => rotationDeg = value);
        }

        public Configuration SelectedConfiguration {
            get {
                return selectedConfiguration;
            }
            set => OnPropertyChanged(() => selectedConfiguration = value);
        }

        public System.Windows.Input.ICommand UpdateCommand { get; }
        public System.Windows.Input.ICommand SaveCommand { get; }
        public System.Windows.Input.ICommand AddConfigurationCommand { get; }

        public ObservableCollection<Configuration> ClothoideConfigurations { get; set; } = new ObservableCollection<Configuration>();
        
        /// <summary>
        /// Order matters here. The handler is attached before any assignment, and current is
        /// restored before SelectedConfiguration. Applying the configuration also sets
        /// SaveLayerName, so this order lets the layer name reach the restored clothoide.
        /// </summary>
        public ClothoideDrawViewModel() {
            drawer = new ClothoideDrawer();
            PropertyChanged += ClothoideDrawViewModel_PropertyChanged;

            UpdateCommand = new RelayCommand(o => Recalculate());
            // Save can run only while an unsaved clothoide exists.
            SaveCommand = new RelayCommand(o => Save(), o => current != null);
            AddConfigurationCommand = new RelayCommand(o => AddConfiguration());

            Initialize();

            current = lastClothoide;
            SelectedConfiguration = lastConfiguration;
        }

        void Initialize() {
            // Seeds the list with one sample; ClothoideManager.DrawFixed draws the same R1, R2 and
            // A values.
            ClothoideConfigurations.Add(new Configuration()
            {
                ParameterA = 33.404,
                RadiusR1 = 245.445,
                RadiusR2 = 43.3,
                PositionX = 0,
                PositionY = 0,
                RotationDeg = 0,
                LayerName = "Layer 1",
                Name = "Sample 1"
            });
        }

        /// <summary>
        /// Only two property names are handled. Any other change is ignored here and reaches the
        /// drawing only on the next Update.
        /// </summary>
        void ClothoideDrawViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(SaveLayerName):
                    // propagate to the current clothoide element as well
                    if (current != null) {
                        current.LayerName = SaveLayerName;
                    }
                    break;

                case nameof(SelectedConfiguration):
                    // just propagate configuration
                    if (SelectedConfiguration != null) {
                        SelectedConfiguration.Apply(this);
                        // Remembered statically so the next window starts with this configuration
                        // selected.
                        lastConfiguration = SelectedConfiguration;
                    }
                    break;
            }
        }

        void AddConfiguration() {
            // Snapshot of the current property values, named by the minute and second of its
            // creation.
            ClothoideConfigurations.Add(new Configuration(this));
        }

        void Recalculate() {
            // Only the radii, A, position and rotation go into the parameters; Tau1, Tau2, Length
            // and LengthBefore are not read here.
            ClothoideParameters param = new ClothoideParameters(
                RadiusR1,
                RadiusR2,
                ParameterA,
                new Point2d(positionX, positionY),
                rotationDeg
                );
            // The previous clothoide is passed in with the new parameters, and the returned one
            // replaces it as current. On the first call, or after Save, null is passed.
            current = drawer.Redraw(param, current);

            // The lengths are read back from param after Redraw and shown in the view: L1 goes to
            // Length and L2 to LengthBefore.
            Length = param.L1;
            LengthBefore = param.L2;

            lastClothoide = current;
        }

        void Save() {
            drawer.SaveToLayer(current);
            // Clearing both fields makes the next Update draw a fresh clothoide instead of passing
            // the saved one back to Redraw, and disables SaveCommand until then.
            current = null; // want new one next time
            lastClothoide = null;
        }

        /// <summary>
        /// Plain snapshot of every view model property plus a display name; the copy constructor
        /// and Apply move these values in opposite directions.
        /// </summary>
        public class Configuration
        {
            public Configuration() {
                // Holds only minutes and seconds: a snapshot created at 14:05:09 gets "05:09", so
                // snapshots taken an hour apart in the same second share a name.
                Timestamp = DateTime.Now.ToString("mm:ss");
                Name = Timestamp;
            }

            public Configuration(ClothoideDrawViewModel source) {
                Timestamp = DateTime.Now.ToString("mm:ss");
                Name = Timestamp;

                LayerName = source.SaveLayerName;

                RadiusR1 = source.RadiusR1;
                RadiusR2 = source.RadiusR2;
                ParameterA = source.ParameterA;

                LengthBefore = source.LengthBefore;
                Length = source.Length;
                Tau1 = source.Tau1;
                Tau2 = source.Tau2;

                PositionX = source.PositionX;
                PositionY = source.PositionY;
                RotationDeg = source.RotationDeg;
            }

            public string Timestamp { get; }
            public string Name { get; set; }
            public string LayerName { get; set; }

            public double RadiusR1 { get; set; }
            public double RadiusR2 { get; set; }
            public double ParameterA { get; set; }

            public double LengthBefore { get; set; }
            public double Length { get; set; }
            public double Tau1 { get; set; }
            public double Tau2 { get; set; }

            public double PositionX { get; set; }
            public double PositionY { get; set; }
            public double RotationDeg { get; set; }

            public void Apply(ClothoideDrawViewModel target) {
                // Each assignment goes through the view model's setter, so SaveLayerName reaches
                // the current clothoide through the PropertyChanged handler. The drawing itself
                // changes only on the next Update.
                target.SaveLayerName = LayerName;
                target.RadiusR1 = RadiusR1;
                target.RadiusR2 = RadiusR2;
                target.ParameterA = ParameterA;
                target.LengthBefore = LengthBefore;
                target.Length = Length;
                target.Tau1 = Tau1;
                target.Tau2 = Tau2;
                target.PositionX = PositionX;
                target.PositionY = PositionY;
                target.RotationDeg = RotationDeg;
            }
        }
    }

    /// <summary>
    /// Identifies the entities of one drawn clothoide by database ObjectId, together with the layer
    /// it is saved to; the view model keeps LayerName in step with SaveLayerName.
    /// </summary>
    class CurrentClothoide
    {
        public ObjectId PolylineBefore { get; set; }
        public ObjectId PolylineMain { get; set; }
        public ObjectId Circle1 { get; set; }
        public ObjectId Circle2 { get; set; }

        public string LayerName { get; set; }
    }
}
