using System;
using System.Linq;

namespace Inventory.Positions.Definitions
{
    public class SegmentDefinitionChar : SegmentDefinition
    {
        private char _StartValue = 'a';

        public override string StartValue { 
            get
            {
                return _StartValue.ToString();
            } 
            set
            {
                // An empty value leaves a space as the start character, which GetNextValue returns
                // unchanged.
                _StartValue = ' ';
                if (value.Length > 0)
                    _StartValue = value.First();
            }
        }


        /// <summary>
        /// If true then it presents point number (letter) in a project. 
        /// If false then it basically presents a title of a point type (for example AB/Type A) 
        /// and it is only set at first position when initializing position definition.
        /// </summary>
        public bool Incremented { get; set; } = true;

        public SegmentDefinitionChar() : base(1)
        {
        }

        /// <summary>
        /// Cycles within the same class of character: 'z' wraps to 'a', 'Z' to 'A', '9' to '0';
        /// other characters and non-incremented segments repeat.
        /// </summary>
        public override string GetNextValue(string currentValue)
        {
            if (string.IsNullOrEmpty(currentValue))
                return currentValue;

            if (!Incremented)
                return currentValue;

            char currentChar = currentValue.First();
            int lower, upper;

            if ('0' <= currentChar && currentChar <= '9')
            {
                lower = '0';
                upper = '9';
            }
            else if ('a' <= currentChar && currentChar <= 'z')
            {
                lower = 'a';
                upper = 'z';
            }
            else if ('A' <= currentChar && currentChar <= 'Z')
            {
                lower = 'A';
                upper = 'Z';
            }
            else
            {
                return currentValue;
            }

            int currentCharInt = currentChar;
            currentCharInt -= lower;
            // Example: 'z' gives 25, plus 1 is 26, modulo 26 is 0, back to 'a'.
            currentCharInt = (currentCharInt + 1) % (upper + 1 - lower);
            currentCharInt += lower;

            return ((char)currentCharInt).ToString();
        }
    }
}
