/*
 * Holds the shared CAD colors for damage classes, drainage-water kinds and inactive owners, and
 * maps a damage class or a drainage-type code to a color. The static constructor fills the
 * damage-class, water-kind and owner properties once: the damage-class colors are converted from
 * DamageClassColors, and the rest come from fixed RGB values or System.Drawing.Color.Gray. Both
 * lookup methods read the properties each time they are called. Assigning a new value through one
 * of the public setters therefore changes what every later lookup returns.
 */
using Inventory.CAD;
using Teigha.Colors;

namespace CadPlugin.Inventories.Colors
{
    public class ColorAssociations
    {
        public static Teigha.Colors.Color DamageClassNotSet { get; set; }
        public static Teigha.Colors.Color DamageClass0 { get; set; }
        public static Teigha.Colors.Color DamageClass1 { get; set; }
        public static Teigha.Colors.Color DamageClass2 { get; set; }
        public static Teigha.Colors.Color DamageClass3 { get; set; }
        public static Teigha.Colors.Color DamageClass4 { get; set; }
        public static Teigha.Colors.Color DamageClass5 { get; set; }

        public static Teigha.Colors.Color DefaultPipeColor { get; set; }
        public static Teigha.Colors.Color DefaultShaftColor { get; set; }

        public static Teigha.Colors.Color RainWater { get; set; }
        public static Teigha.Colors.Color MixedWater { get; set; }
        public static Teigha.Colors.Color SewageWater { get; set; }

        public static Teigha.Colors.Color OwnerInactive { get; set; }

        /// <summary>
        /// Runs before the first member of the class is accessed, so the lookups see the filled
        /// properties from the first call on.
        /// </summary>
        static ColorAssociations()
        {
            RainWater = Teigha.Colors.Color.FromRgb(0xAD, 0xD8, 0xE6);
            SewageWater = Teigha.Colors.Color.FromRgb(0xD2, 0x92, 0x86);
            MixedWater = Teigha.Colors.Color.FromRgb(0xF1, 0x9A, 0xF2);

            DamageClassNotSet = Teigha.Colors.Color.FromColor(DamageClassColors.DamageClassNotSet);
            DamageClass0 = Teigha.Colors.Color.FromColor(DamageClassColors.DamageClass0);
            DamageClass1 = Teigha.Colors.Color.FromColor(DamageClassColors.DamageClass1);
            DamageClass2 = Teigha.Colors.Color.FromColor(DamageClassColors.DamageClass2);
            DamageClass3 = Teigha.Colors.Color.FromColor(DamageClassColors.DamageClass3);
            DamageClass4 = Teigha.Colors.Color.FromColor(DamageClassColors.DamageClass4);
            DamageClass5 = Teigha.Colors.Color.FromColor(DamageClassColors.DamageClass5);

            OwnerInactive = Color.FromColor(System.Drawing.Color.Gray);
        }

        public static Teigha.Colors.Color GetDamageClassColor(DamageClass dmg)
        {
            // Starts from DamageClassNotSet, so any enum value outside Class0 to Class5 falls
            // through the default branch and keeps that color.
            Teigha.Colors.Color d = DamageClassNotSet;
            switch (dmg)
            {
                case DamageClass.Class0:
                    d = DamageClass0;
                    break;
                case DamageClass.Class1:
                    d = DamageClass1;
                    break;
                case DamageClass.Class2:
                    d = DamageClass2;
                    break;
                case DamageClass.Class3:
                    d = DamageClass3;
                    break;
                case DamageClass.Class4:
                    d = DamageClass4;
                    break;
                case DamageClass.Class5:
                    d = DamageClass5;
                    break;
                default:
                    break;
            }
            return d;
        }

        public static Teigha.Colors.Color GetEntwaesserungColor(string s)
        {
            // Color index 7 is the result for any code not listed. This includes null, because a
            // switch on a null string goes to default. Matching is exact and case-sensitive, so
            // "kr" also gets index 7.
            Teigha.Colors.Color c = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByColor, 7);
            switch (s)
            {
                case "KR":
                case "DR":
                case "GR":
                    c = Teigha.Colors.Color.FromRgb(0x0e, 0x51, 0x8D);
                    break;
                case "KS":
                case "DS":
                case "GS":
                    c = Teigha.Colors.Color.FromRgb(0x5A, 0x3A, 0x29);
                    break;
                case "KM":
                case "DM":
                case "GM":
                    c = Teigha.Colors.Color.FromRgb(0xFF, 0x00, 0xFF);
                    break;
                // KW and GW reuse the same RGB as the KR, DR and GR group.
                case "KW":
                case "GW":
                    c = Teigha.Colors.Color.FromRgb(0x0e, 0x51, 0x8D);
                    break;
                default:
                    break;
            }
            return c;
        }
    }
}
