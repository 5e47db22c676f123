/*
 * Validates binding input as a double parsed with the binding culture. It then rejects zero,
 * positive or negative values according to three flags, and by default accepts only positive
 * values. Whether a value counts as zero is decided with a tolerance derived from Precision.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Autotrack.Views.ValidationRules
{
    class DoubleValidation : ValidationRule
    {


        private int precision = 2;
        /// <summary>
        /// Holds the tolerance for precision and is kept in step by the Precision setter: 2 gives
        /// 0.01.
        /// </summary>
        private double precisionD = 0.01;

        public bool IncludeZero { get; set; } = false;
        public bool IncludePositive { get; set; } = true;
        public bool IncludeNegative { get; set; } = false;

        public int Precision
        {
            get => precision;
            set
            {
                // Negative values are raised to 0, which sets the tolerance to 0. Precision 3
                // gives 1 / 10^3 = 0.001.
                if (value <= 0)
                    value = 0;
                precision = value;
                if (value == 0)
                    precisionD = 0;
                else
                    precisionD = 1.0 / Math.Pow(10, value);
            }
        }


        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string valueString = value as string;
            if (string.IsNullOrEmpty(valueString))
                return new ValidationResult(false, $"Value can't be empty!");

            // NumberStyles.Float accepts a sign, a decimal point, an exponent and surrounding
            // white space, but not thousands separators.
            if (!double.TryParse(valueString, NumberStyles.Float, cultureInfo, out double outDouble))
                return new ValidationResult(false, $"Value is invalid!");

            if (!IncludeZero)
            {
                // A value within precisionD of zero, as judged by DoubleHelper.AreEqual, is
                // rejected here. Exactly 0 is neither positive nor negative, so IncludeZero alone
                // decides whether it is accepted.
                if (DoubleHelper.AreEqual(0.0, outDouble, precisionD))
                    return new ValidationResult(false, $"Value is zero");
            }

            if (!IncludePositive)
            {
                if (outDouble > 0)
                    return new ValidationResult(false, $"Positive value not allowed.");
            }

            if (!IncludeNegative)
            {
                if (outDouble < 0)
                    return new ValidationResult(false, $"Negative value not allowed.");
            }

            return new ValidationResult(true, null);
        }
    }
}
