/*
 * Holds a mutable position and size of any struct type, with a text form that keeps at most two
 * digits after the last '.' of each value. The text form works on each value's own ToString output
 * and does not round.
 */
using System;

namespace MyUtilities.Geometry
{
    public class Rectangle<T>
        where T : struct
    {
        public T X { get; set; }
        public T Y { get; set; }
        public T Width { get; set; }
        public T Height { get; set; }

        public Rectangle() : this(default(T), default(T), default(T), default(T)) { }
        /// <summary>
        /// The third argument is the height and the fourth is the width, not width then height.
        /// </summary>
        public Rectangle(T x, T y, T height, T width)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public override string ToString()
        {
            string x = X.ToString();
            string y = Y.ToString();
            string width = Width.ToString();
            string height = Height.ToString();
            int numberOfDecimals = 2;
            // Cuts text two characters past the last '.' without rounding. Example: "3.14159"
            // gives "3.14", and "2.999" gives "2.99". Text without a '.' is unchanged, for example
            // when the current culture writes a comma.
            Func<string, string> getSubstring = (str) =>
            {
                int dot = str.LastIndexOf('.');
                if (dot < 0)
                    return str;
                return str.Substring(0, Math.Min(str.Length, dot + numberOfDecimals + 1));
            };
            x = getSubstring(x);
            y = getSubstring(y);
            width = getSubstring(width);
            height = getSubstring(height);

            return $"x = {x}, y = {y}, width = {width}, height = {height}";
        }
    }
}
