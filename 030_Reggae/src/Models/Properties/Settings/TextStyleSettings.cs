/*
 * Parses and formats text styles of the form name|font|size. Unlike LayerSettings it keeps no
 * error flag, so callers must use the return value.
 */
using System;

namespace Reggae.Models.Properties.Settings
{
    public class TextStyleSettings
    {
        public string Name { get; set; }
        public string Font { get; set; }
        public double Size { get; set; }

        /// <summary>
        /// Returns true on an error. Parts beyond the third are ignored, and a missing or
        /// unparsable size becomes 1.
        /// </summary>
        public bool SetFromString(string source)
        {
            bool error = false;

            try
            {
                var s = source.Split('|');
                if (s.Length < 3)
                {
                    error = true;
                }

                Name = s.Length >= 1 ? s[0] : "";

                Font = s.Length >= 2 ? s[1] : "";

                double size;
                if (s.Length >= 3 && double.TryParse(s[2], out size))
                {
                    Size = size;
                }
                else
                {
                    Size = 1;
                    error = true;
                }
            }
            catch (Exception)
            {
                error = true;
            }

            return error;
        }

        public override string ToString()
        {
            // The size is written with three decimals, so 10.5 becomes "10.500".
            return $"{Name}|{Font}|{Size.ToString("0.000")}";
        }
    }
}
