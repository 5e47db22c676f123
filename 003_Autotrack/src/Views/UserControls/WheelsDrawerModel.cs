/*
 * Backs the wheel-drawing control: it exposes the current builder's axle counts, tire size, width,
 * steering angle and Ackermann values as bindable properties, and keeps a list of SingleAxle rows
 * mirroring the builder's rear axles. Setters write into the builder's Dimensions or rear axle
 * list and then raise WheelsChanged, whose first handler refreshes AxlesData. Row edits go through
 * Sa_PropertyChanged, which keeps steerable rear axles as a contiguous run at the end and rewrites
 * the builder's rear axles. UpdateBuilder must run before the setters that dereference the
 * builder.
 */
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleBuilders.Builders;
using Autotrack.WheelCalculations;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Autotrack.Views.UserControls;

/// <summary>
/// One rear axle row; Steerable and Double are exclusive, so setting either to true clears the
/// other and notifies for it.
/// </summary>
public class SingleAxle:Notify
{
    bool isDouble = false;
    bool steerable = false;

    /// <summary>
    /// 1-based position in WheelsDrawerModel.RearAxles, assigned on creation and turned into a list
    /// index by Sa_PropertyChanged as Index - 1.
    /// </summary>
    public int Index { get; set; }
    public string Name { get;set; }
    public bool Steerable
    {
        get { return steerable; }
        set
        {
            var prevVal = steerable;
            steerable = value;
            // Notifies only on a real change, yet setting true always raises Double's notification
            // below, even when Double was already false.
            if (prevVal!=value)
            OnPropertyChanged();
            if (value)
            {
                isDouble = false;
                OnPropertyChanged(nameof(Double));
            }
        }
    }
    public bool Double
    {
        get { return isDouble; }
        set
        {
            isDouble = value;
            if (value)
            {
                var prevVal = steerable;
                steerable = false;
                if (prevVal)
                    OnPropertyChanged(nameof(Steerable));
            }
            // Unlike Steerable, Double notifies even when the value is unchanged.
            OnPropertyChanged(nameof(Double));
        }
    }

    public SingleAxle(int index)
    {
        Index = index;
    }
}

public class WheelsDrawerModel : Notify
{
    public Autotrack.Views.UserControls.AxlesData AxlesData { get; }

    public ObservableCollection<SingleAxle> RearAxles { get; }=new ObservableCollection<SingleAxle>();
    BuilderBase builder { get; set; }
    
    bool frontAxleEnabled;
    /// <summary>
    /// Set while Sa_PropertyChanged rewrites other rows, so the notifications those writes raise do
    /// not re-enter it.
    /// </summary>
    bool changing = false;

    int frontAxleCount = 1;

    public WheelsDrawerModel()
    {
        AxlesData = new AxlesData();
        AxlesData.AxleWidthChanged += ()=>
        {
            RedrawRequest();
        };
        // Subscribed in the constructor, ahead of the control's own handler, so on each
        // WheelsChanged AxlesData is refreshed from the builder before the redraw runs;
        // AreAllRearSteerable is re-announced because row edits can change it.
        WheelsChanged += () =>
        {
            if (builder != null)
                AxlesData.Update(builder);
            OnPropertyChanged(nameof(AreAllRearSteerable));
        };
    }

    public void RefreshDimensionsFromBuilder()
    {
        AxlesData.Update(builder); 
        OnPropertyChanged(nameof(AckermannOffset));
        OnPropertyChanged(nameof(AckermannMaximum));
    }

    /// <summary>
    /// The row list is resized to the builder's rear axle count before readFromSourceRearAxles
    /// indexes both lists in step; with a null builder the resize is skipped and the read loop runs
    /// zero times, as RearAxleCount is then -1.
    /// </summary>
    public void UpdateBuilder(BuilderBase b)
    {
        builder = b;
        FrontAxleEnabled = b is TruckBuilderBase;
        if (builder != null)
            changeNumberOfRearAxles(builder.RearAxles.Count);
        readFromSourceRearAxles();
        OnPropertyChanged(nameof(FrontAxleCount));
        OnPropertyChanged(nameof(MaxSteerDeg));
        OnPropertyChanged(nameof(RearAxleCount));
        OnPropertyChanged(nameof(RearAxles));
        OnPropertyChanged(nameof(WheelLength));
        OnPropertyChanged(nameof(WheelWidth));
        OnPropertyChanged(nameof(AckermannMaximum));
        OnPropertyChanged(nameof(AckermannOffset));
        OnPropertyChanged(nameof(Width));
        OnPropertyChanged(nameof(SteerEnabled));
        OnPropertyChanged(nameof(FrontAxleEnabled));
        WheelsChanged?.Invoke();
    }

    public event Action WheelsChanged;
    public event Action RedrawRequest;

    public bool FrontAxleEnabled
    {
        get
        {
            if (builder == null)
                return false;

            var ret = builder is TruckBuilderBase;
            if (!ret)
            {
                // Trailers enable the front axle only when IsFrontDrawn is true; any other
                // non-truck builder gives false.
                ret = (builder as TrailerBuilderBase)?.IsFrontDrawn ?? false;
            }
            return ret;
        }
        set
        {
            frontAxleEnabled = value;
            OnPropertyChanged(nameof(FrontAxleEnabled));
        }
    }
    public bool SteerEnabled
    {
        get { return builder is TruckBuilderBase; }
    }
    public double MaxSteerDeg
    {
        // Non-truck builders report 1 and ignore writes.
        get { return SteerEnabled ? builder.Dimensions.MaxSteerAngleDeg : 1; }
        set
        {
            if (!SteerEnabled)
                return;

            if (value < 1 || value > 60)
                throw new ArgumentOutOfRangeException("Angle must be between 10 and 60");
            builder.Dimensions.MaxSteerAngleDeg = value;
            OnPropertyChanged();
            WheelsChanged();
        }
    }

    public int FrontAxleCount
    {
        get
        {
            // Exposed as count minus one: a builder with 2 front axles shows 1, no builder shows
            // -1, and the setter adds the 1 back.
            return (builder?.FrontAxlesCount ?? 0) - 1;
        }
        set
        {
            frontAxleCount = value + 1;
            if (builder != null)
                builder.FrontAxlesCount = value + 1;
            OnPropertyChanged(nameof(FrontAxleCount));
            WheelsChanged();
        }
    }
    public int RearAxleCount
    {
        get
        {
            return (builder?.RearAxles.Count ?? 0) - 1;
        }
        set
        {
            // Converted back to a real count and clamped: 0 gives 1 axle, 2 gives 3, and any
            // negative input gives 1.
            value++;
            if (value <= 0)
                value = 1;
            changeNumberOfRearAxles(value);


            // Rows are resized first, so the builder receives exactly one axle type per row.
            updateSourceRearAxles();
            OnPropertyChanged(nameof(RearAxleCount));
            WheelsChanged();
        }
    }
    public int WheelLength
    {
        // Dimensions hold metres while this property shows millimetres, e.g. 0.315 becomes 315;
        // only the front tire is read, but the setter writes front and rear alike.
        get { return builder != null ? (int)(Math.Round(builder.Dimensions.FrontTireLength, 3) * 1000) : 0; }
        set
        {
            var wl = value / 1000.0;
            builder.Dimensions.FrontTireLength = wl;
            builder.Dimensions.RearTireLength = wl;
            OnPropertyChanged();
            WheelsChanged();
        }
    }
    public int WheelWidth
    {
        get { return builder != null ? (int)(Math.Round(builder.Dimensions.FrontTireWidth, 3) * 1000) : 0; }
        set
        {
            var wl = value / 1000.0;
            builder.Dimensions.FrontTireWidth = wl;
            builder.Dimensions.RearTireWidth = wl;
            OnPropertyChanged();
            WheelsChanged();
        }
    }
    public double AckermannMaximum
    {
        get { return builder == null ? 0 : Autotrack.WheelCalculations.WheelsCalculator.FindMaxAckermann(RearAxles.Count,RearAxles.Where(x=>!x.Steerable).Count(), builder.Dimensions.FrontTireLength, builder.Dimensions.WheelBase); }
        
    }
    public double AckermannOffset
    {
        get { return builder == null ? 0 : builder.Dimensions.AckermannWheelbase; }
        set
        {
            builder.Dimensions.AckermannWheelbase = value;
            OnPropertyChanged();
            WheelsChanged();
        }
    }
    public double Width
    {
        get { return builder?.Dimensions.MaxWidth ?? 0; }
        set
        {
            builder.Dimensions.MaxWidth = value;

            OnPropertyChanged();
            WheelsChanged();
        }
    }
    public bool AreAllRearSteerable
    {
        // False for an empty list, so a vehicle without rear axles is never reported as
        // all-steerable.
        get { return RearAxles.Count > 0 && !(RearAxles.Where(x => x.Steerable == false)).Any(); }
    }
    /// <summary>
    /// Adds or removes rows at the end until the count equals n; an n equal to the current count
    /// changes nothing.
    /// </summary>
    void changeNumberOfRearAxles(int n)
    {
        var isAdding = RearAxles.Count < n;
        while (RearAxles.Count != n)
        {
            SingleAxle sa = null;
            if ( isAdding)
            {
                sa = new SingleAxle(RearAxles.Count+1);
                // A new row copies Steerable from the last row, which keeps the steerable run
                // contiguous at the end; it is set before subscribing, so no cascade runs.
                if (RearAxles.Count > 0 && RearAxles.Last().Steerable)
                    sa.Steerable = true;
                sa.PropertyChanged += Sa_PropertyChanged;
                RearAxles.Add(sa);
            }
            else
            {
                sa = RearAxles.Last();

                // Unsubscribed before removal, so a dropped row no longer drives the model.
                sa.PropertyChanged -= Sa_PropertyChanged;
                RearAxles.RemoveAt(RearAxles.Count - 1);

            }
        }
    }

    private void readFromSourceRearAxles()
    {
        for (int i = 0; i <= RearAxleCount; i++)
        {
            var axle = RearAxles[i];
            var bAxle = builder.RearAxles[i];

            // Detached while the flags are loaded, so reading from the builder neither starts the
            // cascade nor writes back; SingleWheel leaves both flags false.
            axle.PropertyChanged -= Sa_PropertyChanged;
            axle.Steerable = bAxle == RearAxleType.SingleWheelSteerable;
            axle.Double = bAxle == RearAxleType.DoubleWheel;
            axle.PropertyChanged += Sa_PropertyChanged;
        }
    }
    private void updateSourceRearAxles()
    {
        // The builder's rear axle list is rebuilt from scratch; Steerable takes precedence over
        // Double.
        builder.ClearRearAxles();
        List<RearAxleType> list = new List<RearAxleType>();
        foreach (var axle in RearAxles)
        {
            var ra = RearAxleType.SingleWheel;
            if (axle.Steerable)
                ra = RearAxleType.SingleWheelSteerable;
            else if (axle.Double)
                ra = RearAxleType.DoubleWheel;
            list.Add( ra);
        }
        builder.SetRearAxles(list.ToArray());

        OnPropertyChanged(nameof(AckermannMaximum));
    }

    private void Sa_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (changing)
            return;

        WheelsChanged();
        changing = true;
        // Reacts to any property of the row, including Double, because the property name is not
        // checked.
        var sa = (SingleAxle)sender;
        int ind = sa.Index-1;
        // Steerable axles stay a contiguous tail: with 4 rows, making Index 2 steerable gives [no,
        // yes, yes, yes]; then clearing Index 3 sets every earlier row to false, giving [no, no,
        // no, yes].
        if (sa.Steerable)
        {
            for(int i=0;i<RearAxles.Count;i++)
            {
                RearAxles[i].Steerable = i >= ind;
            }
        }
        else
        {
            for (int i = 0; i < ind; i++)
            {
                RearAxles[i].Steerable = false;
            }
        }
        updateSourceRearAxles();
        changing = false;
        WheelsChanged();
        OnPropertyChanged(nameof(AckermannOffset));
    }
}
