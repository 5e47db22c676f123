/*
 * Numeric id segment with zero-padding and wrap-around: values are padded to CurrentCharWidth and
 * wrap modulo 10 to the power of the constructor's character count.
 */
using System;

namespace Inventory.Positions.Definitions
{
    public class SegmentDefinitionNumber : SegmentDefinition
    {
        private int _StartNumber { get; set; } = 1;

        private string _StartNumberString { get; set; }
        public override string StartValue { 
            get
            {
                return _StartNumberString;
            }
            set
            {
                // Non-numeric text makes int.Parse throw. The width is the text length capped at
                // MaxCharWidth; e.g. with four allowed digits, "7" stays "7" and "00012" becomes
                // "0012".
                _StartNumber = int.Parse(value);
                CurrentCharWidth = value.Length;
                if (CurrentCharWidth > MaxCharWidth)
                    CurrentCharWidth = MaxCharWidth;
                _StartNumberString = _StartNumber.ToString(FormatValues[CurrentCharWidth]);
            } 
        }

        /// <summary>
        /// If Character width of starting number is 1, but MaxCharWidth is 3,
        /// Then as numbers get incremented:
        /// 0, 1, 2, 3, ..., 9, 10, ..., 99(, 100, 101, 102 - unless max char width is 2)
        /// </summary>
        public int CurrentCharWidth { get; private set; }

        public int Increment { get; set; } = 1;

        public int MaxNumber { get; private set; }

        public SegmentDefinitionNumber(int charCount) : base(charCount)
        {
            this.CurrentCharWidth = charCount;
            // 10 to the power of the width, e.g. 100 for two digits. The default start number 1 is
            // then padded to the full width, so two digits give "01".
            this.MaxNumber = (int)(Math.Pow(10, charCount));
            this.StartValue = (_StartNumber).ToString(FormatValues[this.CurrentCharWidth]);
        }

        /// <summary>
        /// Adds Increment and wraps at MaxNumber, so with two digits "99" gives "00". Padding is
        /// only a minimum: a one-digit start with three allowed digits goes from "9" to "10".
        /// </summary>
        public override string GetNextValue(string currentValue)
        {
            int currentNumber = int.Parse(currentValue);
            int newNumber = currentNumber + Increment;
            return (newNumber % MaxNumber).ToString(FormatValues[this.CurrentCharWidth]);
        }
    }
}
