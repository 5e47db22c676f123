using System;

namespace Reggae.Models.Properties.Settings
{
    /// <summary>
    /// A layer value stored as "Name|Color", for example "Walls|3".
    /// </summary>
    public class LayerSettings
    {
        public string Name { get; set; } = "[none]";
        public int Color { get; set; } = 1;
        public bool HasError { get; private set; }

        /// <summary>
        /// Returns true, and sets HasError, when the text does not hold both a name and an integer
        /// color; parsing still fills what it can.
        /// </summary>
        public bool SetFromString(string source)
        {
            bool error = false;

            try
            {
                var s = source.Split('|');
                if (s.Length < 2)
                {
                    error = true;
                }

                // A missing part leaves the name as the first segment, e.g. "Walls" gives Name
                // "Walls" and Color 1.
                Name = s.Length >= 1 ? s[0] : "";

                int color;
                if (s.Length >= 2 && int.TryParse(s[1], out color))
                {
                    Color = color;
                }
                else
                {
                    // An unreadable color falls back to 1 so the object stays usable.
                    Color = 1;
                    error = true;
                }
            }
            catch (Exception)
            {
                error = true;
            }

            HasError = error;
            return error;
        }

        public override string ToString()
        {
            return $"{Name}|{Color}";
        }
    }
}
