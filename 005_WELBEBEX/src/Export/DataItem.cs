/*
 * Holds one table cell as text plus its number. A double is printed in invariant fixed-point form,
 * so 12.5 with the default 6 decimals gives "12.500000", unless a text is supplied.
 */
using System.Globalization;

namespace WELBEBEX.Export
{
    class DataItem : IDataItem
    {
        public string Item { get; }

        public double Value { get; }

        public DataItem(double value, int decimals = 6, string valueString = null)
        {
            Value = value;
            Item = valueString ?? value.ToString($"F{decimals}", CultureInfo.InvariantCulture);
        }

        public DataItem(int value)
        {
            Item = value.ToString();
            Value = value;
        }
    }
}
