/*
 * Base class for change notification that raises PropertyChanged with the calling member's name;
 * the overload taking an action runs the assignment first, so listeners already see the new value.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace Reggae
{
    public class Notify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] String? name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        protected void OnPropertyChanged(Action a, [CallerMemberName] String? name = null)
        {
            a();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
