/*
 * Sums the bound values that are strings parsable as doubles with the binding culture and returns
 * the total as text. The total is optionally shaped by a format string passed as the parameter.
 * The conversion works in one direction only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Autotrack.Views.ValueConverters
{
    public class SumMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            List<double> valueList = new List<double>();
            foreach (var value in values)
            {
                // Values that are not strings, including boxed numbers, are skipped, and so are
                // empty or unparsable strings. For example, "1.5", "", "abc" and "2" sum to 3.5.
                if (value is string valueString)
                {
                    if (!string.IsNullOrEmpty(valueString))
                    {
                        if (double.TryParse(valueString, NumberStyles.Float, culture, out double outDouble))
                            valueList.Add(outDouble);
                    }
                }
            }

            string labelFormat = parameter as string;
            double valueSum = valueList.Sum();
            string sum;
            // A format such as "{0:F1} m" turns 3.5 into "3.5 m". The format is applied even when
            // nothing parsed, which gives "0.0 m". With no format and no parsed values the result
            // is an empty string.
            if(!string.IsNullOrEmpty(labelFormat))
                sum = string.Format(culture, labelFormat, valueSum);
            else if (valueList.Count > 0)
                sum = valueSum.ToString();
            else
                sum = "";


            return sum;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // ConvertBack is not supported, so any binding that uses this converter must be
            // one-way.
            throw new NotSupportedException();
        }
    }
}
