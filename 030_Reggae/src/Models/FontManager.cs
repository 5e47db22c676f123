/*
 * Lists the family names of the fonts installed on the system through System.Drawing's
 * InstalledFontCollection, returned as a materialized list.
 */
using System.Collections.Generic;
using System.Linq;
using Brushes = System.Windows.Media.Brushes;


namespace Reggae.Models
{
    public class FontManager
    {
        public static IEnumerable<string> GetFonts()
        {
            return new System.Drawing.Text.InstalledFontCollection().Families.Select(x => x.Name).ToList();
        }
    }
}
