/*
 * A window whose data context is a step-slider model. TotalSteps is fixed at construction. Each
 * write to CurrentState first raises SelectedStateChanged with the new step and then
 * PropertyChanged, so code listening for the step and the bound view both update.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Autotrack.Views.PathSlide
{
    /// <summary>
    /// PathSlideView.xaml の相互作用ロジック
    /// </summary>
    public partial class PathSlideView : Window
    {
        public PathSlideView(PathSlideModel model)
        {
            InitializeComponent();
            DataContext = model;
        }
    }

    public class PathSlideModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        public event Action<int>? SelectedStateChanged;
        public int TotalSteps { get; }
        public int CurrentState
        {
            get => _CurrentState;
            // There is no equality check, so writing the same value again still fires both events.
            set
            {
                _CurrentState = value;
                SelectedStateChanged?.Invoke(value);
                OnPropertyChanged();
            }
        }
        private int _CurrentState = 0;

        public PathSlideModel(int totalSteps)
        {
            this.TotalSteps = totalSteps;
        }

        void OnPropertyChanged([CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
