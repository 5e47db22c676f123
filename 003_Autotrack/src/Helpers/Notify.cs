/*
 * Base for bindable models: OnPropertyChanged raises PropertyChanged and takes the calling
 * member's name when no name is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autotrack.Helpers
{
    public abstract class Notify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
