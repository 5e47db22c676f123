/*
 * Parses and formats linetype text of the form name|scale.
 */
using System;

namespace Reggae.Models.Properties.Settings
{
    public class LinetypeSettings
    {
        public string Name { get; set; } = "[none]";
        public double Scale { get; set; } = 1;

        /// <summary>
        /// Returns true on any error but still fills what it can. The name comes from the first
        /// part, a missing or unparsable scale becomes 1, and a null source keeps the earlier
        /// values.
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

                Name = s.Length >= 1 ? s[0] : "";

                double scale;
                if (s.Length >= 2 && double.TryParse(s[1], out scale))
                {
                    Scale = scale;
                }
                else
                {
                    Scale = 1;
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
            // The scale is written with three decimals, so 0.5 becomes "0.500".
            return Name + "|" + Scale.ToString("0.000");
        }
    }
}
