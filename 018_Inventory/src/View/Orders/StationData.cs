/*
 * Plain data holders: StationData groups a code, two optional strings and an inspection object,
 * and ObjectPropertyChangedEventArgs pairs an editable property with its new value.
 */
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;

namespace Inventory.View.Orders
{
    /// <summary>
    /// Core version of the station data.
    /// </summary>
    public class StationData
    {
        public string? Code { get; set; }
        public string? Ch1 { get; set; }
        public string? Ch2 { get; set; }
        public InspizierteAbwassertechnischeAnlagen? Inspizierte { get; set; }
    }

    public class ObjectPropertyChangedEventArgs
    {
        public ObjectEditableProperties ChangedProperty { get; set; }
        public object? Value { get; set; }
    }
}
