/*
 * Holds the diameter, material and slope being edited. It raises PropertyChanged on each
 * assignment and records whether each value has ever been assigned through its setter.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Isybau2015.ReferenceTables;

namespace CadPlugin.Inventories.GeometryAssignment.DataFetch.DataViews;

internal class PipeLoadedData : INotifyPropertyChanged
{
    /// <summary>
    /// The defaults 400, B and 0 go straight into the backing fields, so all three IsSet flags
    /// start false.
    /// </summary>
    public PipeLoadedData() : this(400, material: "B", slope: 0) { }
    public event PropertyChangedEventHandler? PropertyChanged;
    void OnPropertyChanged([CallerMemberName] string? propertyName = "")
    => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));


    private int __Diameter;
    public int Diameter
    {
        get => __Diameter;
        set
        {
            // The flag is set even when the value is unchanged, and PropertyChanged fires on every
            // assignment.
            IsDiameterSet = true;
            __Diameter = value;
            OnPropertyChanged(nameof(Diameter));
        }
    }
    public bool IsDiameterSet { get; private set; } = false;
    private string __Material;
    public string Material
    {
        get => __Material;
        set
        {
            IsMaterialSet = true;
            __Material = value;
            OnPropertyChanged(nameof(Material));
        }
    }
    public bool IsMaterialSet { get; private set; } = false;
    private double __Slope;
    public double Slope
    {
        get => __Slope;
        set
        {
            IsSlopeSet = true;
            __Slope = value;
            OnPropertyChanged(nameof(Slope));
        }
    }
    public bool IsSlopeSet { get; private set; } = false;

    public PipeLoadedData(int diameter, string material, double slope)
    {
        __Diameter = diameter;
        __Material = material;
        __Slope = slope;
    }
}
