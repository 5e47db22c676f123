/*
 * Holds the selectable vehicle and mark colors plus the tire colors, and raises a property-changed
 * notification through OnPropertyChanged on each set. The constructor fills both collections with
 * the same five VehicleColor instances. It then selects index 0 as Vehicle and index 1 as Mark.
 * Initialize repeats that selection without rebuilding the lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace Autotrack.Models
{
    public class VehicleColorSettings : Notify
    {
        /// <summary>
        /// Getter-only, so the contents are filled once in initializeColors. Initialize picks
        /// indexes 0 and 1, so fewer than two entries make ElementAt throw.
        /// </summary>
        public ObservableCollection<VehicleColor> VehicleColors { get; } = new ObservableCollection<VehicleColor>();
        public ObservableCollection<VehicleColor> MarkColors { get; } = new ObservableCollection<VehicleColor>();

        private Color tireColor;
        private Color tireHatchColor;
        private VehicleColor current;
        private VehicleColor mark;

        public VehicleColor Vehicle
        {
            get { return current; }
            set 
            { 
                // A null assignment keeps the previous color but still raises the change
                // notification.
                if (value != null) current = value; 
                OnPropertyChanged("Vehicle");
            }
        }
        public VehicleColor Mark
        {
            get { return mark; }
            set 
            { 
                if (value != null) mark = value;
                OnPropertyChanged("Mark");
            }
        }
        public Color TireColor
        {
            get { return tireColor; }
            set 
            { 
                // Raises the notification on every assignment, even when the color is unchanged.
                tireColor = value;
                OnPropertyChanged("TireColor");
            }
        }
        public Color TireHatchColor
        {
            get { return tireHatchColor; }
            set 
            { tireHatchColor = value;
                OnPropertyChanged("TireHatchColor");
            }
        }
        public VehicleColorSettings()
        {
            // Set tire Colors
            TireColor = Color.Black;
            TireHatchColor = Color.Black;
            initializeColors();
        }


        private void initializeColors()
        {
            var colors = new List<VehicleColor>()
            {
                new VehicleColor()
                {
                    ChasisColor = Color.Red, 
                    HatchColor = Color.FromArgb(0, 149, 235),
                    Description = "Blue"
                },
                new VehicleColor()
                {
                    ChasisColor = Color.Blue, 
                    HatchColor = Color.FromArgb(195, 0, 0),
                    Description = "Red"
                },
                new VehicleColor()
                {
                    ChasisColor = Color.Black, 
                    HatchColor = Color.FromArgb(0, 163, 19),
                    Description = "Green"
                },
                new VehicleColor()
                {
                    ChasisColor = Color.Red, 
                    HatchColor = Color.FromArgb(110, 110, 110),
                    Description = "Gray"
                },
                new VehicleColor()
                {
                    ChasisColor = Color.Green, 
                    HatchColor = Color.FromArgb(134, 0, 179),
                    Description = "Purple"
                },
            };

            foreach (var color in colors)
            {
                // Both lists receive the same instance, so editing a color reached through one
                // list changes it in the other.
                VehicleColors.Add(color);
                MarkColors.Add(color);
            }

            // Set vehicle Colors
            Vehicle = VehicleColors.ElementAt(0); // Blue
            
            // Set mark Colors
            Mark = MarkColors.ElementAt(1); // Red
        }
        /// <summary>
        /// Restores the selection made at construction. Entries added or removed since then shift
        /// which colors indexes 0 and 1 pick.
        /// </summary>
        public void Initialize()
        {
            // Select default colors.

            // Set vehicle Colors
            Vehicle = VehicleColors.ElementAt(0); // Blue
            
            // Set mark Colors
            Mark = MarkColors.ElementAt(1); // Red
        }
    }
}
