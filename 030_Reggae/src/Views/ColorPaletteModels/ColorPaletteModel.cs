/*
 * View model holding the selected palette color and its brush. Setting SelectedColor fetches the
 * shared cached brush from ColorManager, and the constructor starts the selection at index 7.
 */
using System;
using System.Windows.Media;

namespace Reggae.Views.ColorPaletteModels
{
    public class ColorPaletteModel : Notify
    {
        private ColorIndex _selectedColor;
        public ColorIndex SelectedColor
        {
            set
            {
                OnPropertyChanged(() => _selectedColor = value);

                // A null color leaves the previous brush in place, but the SelectedBrush change
                // notification below is still raised.
                if (value != null)
                {
                    var brush = ColorManager.Instance.GetBrush(value.Index);
                    SelectedBrush = brush;
                }

                OnPropertyChanged("SelectedBrush");
            }
            get => _selectedColor;
        }
        public Brush SelectedBrush { get; private set; }

        public ColorPaletteModel()
        {
            SelectedColor = ColorManager.Instance[7];
        }
    }
}
