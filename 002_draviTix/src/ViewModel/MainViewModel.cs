/*
 * Holds the parcel values shown in the main window: the current number, all numbers, the area and
 * the total area. Each value sits in a backing field and is set through the base class's
 * OnPropertyChanged helper.
 */
using _draviTix.Models.NAS.Models.Core;

namespace _draviTix.ViewModel;
internal class MainViewModel : Notify
{
    private string _currentNumber;
    public string CurrentNumber
    {
        get => _currentNumber;
        set => OnPropertyChanged(ref _currentNumber, value, nameof(CurrentNumber));
    }
    private string _allNumbers;
    public string AllNumbers
    {
        get => _allNumbers;
        set => OnPropertyChanged(ref _allNumbers, value, nameof(AllNumbers));
    }
    private double _area;
    public double Area
    {
        get => _area;
        set => OnPropertyChanged(ref _area, value, nameof(Area));
    }
    private double _totalArea;
    public double TotalArea
    {
        get => _totalArea;
        set => OnPropertyChanged(ref _totalArea, value, nameof(TotalArea));
    }
}
