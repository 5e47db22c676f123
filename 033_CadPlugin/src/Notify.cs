/*
 * Base class for change notification. Each helper raises PropertyChanged, and CallerMemberName
 * supplies the calling property's name when none is passed.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;



public class Notify : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;
    protected void OnPropertyChanged([CallerMemberName] string name = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
    protected void OnPropertyChanged(Action a, [CallerMemberName] string name = null)
    {
        a();
        OnPropertyChanged(name);
    }
    /// <summary>
    /// Assigns the value and notifies unconditionally, even when the value equals the old field.
    /// </summary>
    protected void OnPropertyChanged<T>(ref T field, T value, [CallerMemberName] string name = null)
    {
        field = value;

        OnPropertyChanged(name);
    }
}
