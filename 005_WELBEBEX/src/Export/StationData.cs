/*
 * One station entry with a number, a value, a position index and an integer ExtraValue that
 * carries the connection code. Missing texts default to the invariant formatting of the numbers,
 * so 12.5 becomes "12.5". ExtraValue starts at 0.
 */
using System;
using System.Globalization;

namespace WELBEBEX.Export
{
    public class StationData
    {
        public int Index { get; set; }
        public string StationString { get; set; }
        public string ValueString { get; set; }

        public double Station { get; set; }
        public double Value { get; set; }
        public int ExtraValue { get; set; }

        public StationData(
            double station, 
            double value, 
            int index, 
            string stationString = null, 
            string valueString = null)
        {
            Station = station;
            Value = value;

            Index = index;

            StationString = stationString ?? station.ToString(CultureInfo.InvariantCulture);
            ValueString = valueString ?? value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
