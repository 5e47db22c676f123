/*
 * Translates pipe cross-section types between the internal PipeProfile enum and the two ISYBAU
 * 2015 reference tables, S104 and G205, and renders them as German long names or short codes. The
 * From methods map table codes to PipeProfile and fall back to Other. The To methods map back and
 * fall back to andereProfilart. The string methods all turn their input into G205 first, so the
 * S104 and PipeProfile overloads pass through one or two conversions before reaching the single
 * G205 switch. Bogenfoermig and oval have no PipeProfile counterpart, so they do not survive a
 * round trip through PipeProfile.
 */
using Isybau2015.Isybau2015.ReferenceTableEnums;

namespace CadPlugin.Sewage.Pipe3dProfiles
{
    public class PipeProfileIsybauConverter
    {
        /// <summary>
        /// Maps eleven S104 codes one to one onto the shapes the internal enum knows; every other
        /// code, whether listed below or not, returns Other.
        /// </summary>
        public static PipeProfile FromS104(S104_Profiltyp p)
        {
            // Starting at Other means the three empty cases below, and any value outside the
            // switch, need no assignment of their own.
            PipeProfile result = PipeProfile.Other;
            switch (p)
            {
                // Kreisprofil is the only code that maps to Circle; the double-walled variant goes
                // to Ring instead.
                case (S104_Profiltyp.Kreisprofil):
                    {
                        result = PipeProfile.Circle;
                        break;
                    }

                case (S104_Profiltyp.Eiprofil):
                    {
                        result = PipeProfile.Egg;
                        break;
                    }

                case (S104_Profiltyp.Maulprofil):
                    {
                        result = PipeProfile.Mouth;
                        break;
                    }

                // The _G and _O rectangle codes split into RectangleClosed and RectangleOpen,
                // matching the geschlossen and offen long names.
                case (S104_Profiltyp.Rechteckprofil_G):
                    {
                        result = PipeProfile.RectangleClosed;
                        break;
                    }

                // Kreisprofil_D, which the long name calls double-walled circular, becomes Ring,
                // so Pipe3dProfileManager picks PipeProfileRing for it.
                case (S104_Profiltyp.Kreisprofil_D):
                    {
                        result = PipeProfile.Ring;
                        break;
                    }

                case (S104_Profiltyp.Rechteckprofil_O):
                    {
                        result = PipeProfile.RectangleOpen;
                        break;
                    }

                // The _U egg and mouth codes map to the Unequal profiles, whose creators take the
                // same geometry as the regular egg and mouth.
                case (S104_Profiltyp.Eiprofil_U):
                    {
                        result = PipeProfile.EggUnequal;
                        break;
                    }

                case (S104_Profiltyp.Maulprofil_U):
                    {
                        result = PipeProfile.MouthUnequal;
                        break;
                    }

                case (S104_Profiltyp.Trapezprofil):
                    {
                        result = PipeProfile.Trapez;
                        break;
                    }

                case (S104_Profiltyp.Doppeltrapezprofil):
                    {
                        result = PipeProfile.TrapezDouble;
                        break;
                    }

                // The U-shaped code maps to RectangleArc rather than to a rectangle type, and
                // Pipe3dProfileManager then uses PipeProfileRectangleArc for it.
                case (S104_Profiltyp.U_foermig):
                    {
                        result = PipeProfile.RectangleArc;
                        break;
                    }

                // Bogenfoermig, oval and andereProfilart have no internal shape and stay Other,
                // which Pipe3dProfileManager draws as a circle; e.g. FromS104(oval) returns Other.
                case (S104_Profiltyp.Bogenfoermig):
                    {
                        break;
                    }

                case (S104_Profiltyp.oval):
                    {
                        break;
                    }



                case (S104_Profiltyp.andereProfilart):
                    {
                        break;
                    }


            }
            return result;
        }

        /// <summary>
        /// Mirrors FromS104 case for case on the G205 table, so the same eleven shapes map and
        /// every other value returns Other.
        /// </summary>
        public static PipeProfile FromG205(G205_Profilart p)
        {
            PipeProfile result = PipeProfile.Other;
            switch (p)
            {
                case (G205_Profilart.Kreisprofil):
                    {
                        result = PipeProfile.Circle;
                        break;
                    }

                case (G205_Profilart.Eiprofil):
                    {
                        result = PipeProfile.Egg;
                        break;
                    }

                case (G205_Profilart.Maulprofil):
                    {
                        result = PipeProfile.Mouth;
                        break;
                    }

                case (G205_Profilart.Rechteckprofil_G):
                    {
                        result = PipeProfile.RectangleClosed;
                        break;
                    }

                case (G205_Profilart.Kreisprofil_D):
                    {
                        result = PipeProfile.Ring;
                        break;
                    }

                case (G205_Profilart.Rechteckprofil_O):
                    {
                        result = PipeProfile.RectangleOpen;
                        break;
                    }

                case (G205_Profilart.Eiprofil_U):
                    {
                        result = PipeProfile.EggUnequal;
                        break;
                    }

                case (G205_Profilart.Maulprofil_U):
                    {
                        result = PipeProfile.MouthUnequal;
                        break;
                    }

                case (G205_Profilart.Trapezprofil):
                    {
                        result = PipeProfile.Trapez;
                        break;
                    }

                case (G205_Profilart.Doppeltrapezprofil):
                    {
                        result = PipeProfile.TrapezDouble;
                        break;
                    }

                case (G205_Profilart.U_foermig):
                    {
                        result = PipeProfile.RectangleArc;
                        break;
                    }

                // As in FromS104, these three codes stay Other; a G205 oval read in and written
                // back with ToG205 comes out as andereProfilart.
                case (G205_Profilart.Bogenfoermig):
                    {
                        break;
                    }

                case (G205_Profilart.oval):
                    {
                        break;
                    }

                case (G205_Profilart.andereProfilart):
                    {
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Inverse of FromS104 for the eleven named shapes; Other and any unlisted value give
        /// andereProfilart. ToS104(FromS104(x)) returns x for those eleven, while Bogenfoermig and
        /// oval come back as andereProfilart.
        /// </summary>
        public static S104_Profiltyp ToS104(PipeProfile p)
        {
            S104_Profiltyp result = S104_Profiltyp.andereProfilart;
            switch (p)
            {
                // Other keeps the andereProfilart preset; no specific S104 code is picked for it.
                case (PipeProfile.Other):
                    {
                        break;
                    }

                case (PipeProfile.Circle):
                    {
                        result = S104_Profiltyp.Kreisprofil;
                        break;
                    }

                case (PipeProfile.Egg):
                    {
                        result = S104_Profiltyp.Eiprofil;
                        break;
                    }

                case (PipeProfile.Mouth):
                    {
                        result = S104_Profiltyp.Maulprofil;
                        break;
                    }

                case (PipeProfile.RectangleClosed):
                    {
                        result = S104_Profiltyp.Rechteckprofil_G;
                        break;
                    }

                case (PipeProfile.Ring):
                    {
                        result = S104_Profiltyp.Kreisprofil_D;
                        break;
                    }

                case (PipeProfile.RectangleOpen):
                    {
                        result = S104_Profiltyp.Rechteckprofil_O;
                        break;
                    }

                case (PipeProfile.EggUnequal):
                    {
                        result = S104_Profiltyp.Eiprofil_U;
                        break;
                    }

                case (PipeProfile.MouthUnequal):
                    {
                        result = S104_Profiltyp.Maulprofil_U;
                        break;
                    }

                case (PipeProfile.Trapez):
                    {
                        result = S104_Profiltyp.Trapezprofil;
                        break;
                    }

                case (PipeProfile.TrapezDouble):
                    {
                        result = S104_Profiltyp.Doppeltrapezprofil;
                        break;
                    }

                // RectangleArc goes back to U_foermig, reversing the U-shaped mapping in FromS104.
                case (PipeProfile.RectangleArc):
                    {
                        result = S104_Profiltyp.U_foermig;
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Same mapping as ToS104 but into G205; every string method relies on it to bring
        /// PipeProfile and S104 input into the G205 switch.
        /// </summary>
        public static G205_Profilart ToG205(PipeProfile p)
        {
            G205_Profilart result = G205_Profilart.andereProfilart;
            switch (p)
            {
                case (PipeProfile.Other):
                    {
                        break;
                    }

                case (PipeProfile.Circle):
                    {
                        result = G205_Profilart.Kreisprofil;
                        break;
                    }

                case (PipeProfile.Egg):
                    {
                        result = G205_Profilart.Eiprofil;
                        break;
                    }

                case (PipeProfile.Mouth):
                    {
                        result = G205_Profilart.Maulprofil;
                        break;
                    }

                case (PipeProfile.RectangleClosed):
                    {
                        result = G205_Profilart.Rechteckprofil_G;
                        break;
                    }

                case (PipeProfile.Ring):
                    {
                        result = G205_Profilart.Kreisprofil_D;
                        break;
                    }

                case (PipeProfile.RectangleOpen):
                    {
                        result = G205_Profilart.Rechteckprofil_O;
                        break;
                    }

                case (PipeProfile.EggUnequal):
                    {
                        result = G205_Profilart.Eiprofil_U;
                        break;
                    }

                case (PipeProfile.MouthUnequal):
                    {
                        result = G205_Profilart.Maulprofil_U;
                        break;
                    }

                case (PipeProfile.Trapez):
                    {
                        result = G205_Profilart.Trapezprofil;
                        break;
                    }

                case (PipeProfile.TrapezDouble):
                    {
                        result = G205_Profilart.Doppeltrapezprofil;
                        break;
                    }

                case (PipeProfile.RectangleArc):
                    {
                        result = G205_Profilart.U_foermig;
                        break;
                    }
            }
            return result;

        }

        /// <summary>
        /// Converts through G205, so both name and index come from the G205 switch; Other becomes
        /// andereProfilart and prints the default name.
        /// </summary>
        public static string ToLongString(PipeProfile p, bool includeIndex = true)
        {
            G205_Profilart g = ToG205(p);
            string result = ToLongString(g, includeIndex);
            return result;
        }

        /// <summary>
        /// Goes S104 to PipeProfile to G205, so S104 Bogenfoermig and oval lose their own names:
        /// they become Other, then andereProfilart, and print "andere Profilart". With includeIndex
        /// the number shown is the G205 value, not the S104 one.
        /// </summary>
        public static string ToLongString(S104_Profiltyp p, bool includeIndex = true)
        {
            var g = ToG205(FromS104(p));
            string result = ToLongString(g, includeIndex);
            return result;
        }

        /// <summary>
        /// Returns the German display name for a G205 code, noting the height-to-width ratio for
        /// the egg and mouth variants; andereProfilart has no case and is named by the default
        /// branch.
        /// </summary>
        public static string ToLongString(G205_Profilart p, bool includeIndex = true)
        {
            string result = "";
            switch (p)
            {
                case (G205_Profilart.Kreisprofil):
                    {
                        result = "Kreisprofil";
                        break;
                    }

                case (G205_Profilart.Eiprofil):
                    {
                        result = "Eiprofil (H/B=3/2)";
                        break;
                    }

                case (G205_Profilart.Maulprofil):
                    {
                        result = "Maulprofil (H/B=1.66/2)";
                        break;
                    }

                case (G205_Profilart.Rechteckprofil_G):
                    {
                        result = "Rechteckprofil (geschlossen)";
                        break;
                    }

                case (G205_Profilart.Kreisprofil_D):
                    {
                        result = "Kreisprofil (doppelwandig)";
                        break;
                    }

                case (G205_Profilart.Rechteckprofil_O):
                    {
                        result = "Rechteckprofil (offen)";
                        break;
                    }

                case (G205_Profilart.Eiprofil_U):
                    {
                        result = "Eiprofil (H/B ungleich 3/2)";
                        break;
                    }

                case (G205_Profilart.Maulprofil_U):
                    {
                        result = "Maulprofil (H/B ungleich 1.66/2)";
                        break;
                    }

                case (G205_Profilart.Trapezprofil):
                    {
                        result = "Trapezprofil";
                        break;
                    }

                case (G205_Profilart.Doppeltrapezprofil):
                    {
                        result = "Doppeltrapezprofil";
                        break;
                    }

                case (G205_Profilart.U_foermig):
                    {
                        result = "U-förmig";
                        break;
                    }

                case (G205_Profilart.Bogenfoermig):
                    {
                        result = "Bogenförmig";
                        break;
                    }

                case (G205_Profilart.oval):
                    {
                        result = "oval";
                        break;
                    }

                // The default covers andereProfilart and any integer cast to G205 that has no
                // case, so every value still gets a name.
                default:
                    {
                        result = "andere Profilart";
                        break;
                    }


            }
            // The prefix is the enum's integer value followed by " - "; e.g. Eiprofil with
            // includeIndex false gives "Eiprofil (H/B=3/2)", and with it true the same text after
            // the number.
            if (includeIndex) result = ((int)p).ToString() + " - " + result;

            return result;
        }

        /// <summary>
        /// Short-code counterpart of the PipeProfile ToLongString overload; it converts through
        /// ToG205 the same way, so Other gives "AP".
        /// </summary>
        public static string ToShortString(PipeProfile p, bool includeIndex = true)
        {
            G205_Profilart g = ToG205(p);
            return ToShortString(g, includeIndex);
        }

        /// <summary>
        /// Converts S104 through PipeProfile to G205, so S104 Bogenfoermig and oval end up as "AP"
        /// rather than "BG" or "O".
        /// </summary>
        public static string ToShortString(S104_Profiltyp p, bool includeIndex = true)
        {
            G205_Profilart g = ToG205(FromS104(p));
            return ToShortString(g, includeIndex);
        }

        /// <summary>
        /// Returns a short code per G205 shape. The codes are not unique: Maulprofil and
        /// Maulprofil_U both give "M", and Eiprofil and Eiprofil_U differ only in letter case ("EI"
        /// against "Ei"). A code alone therefore can't be turned back into a single type.
        /// </summary>
        public static string ToShortString(G205_Profilart p, bool includeIndex = true)
        {
            string result = "";
            switch (p)
            {
                case (G205_Profilart.Kreisprofil):
                    {
                        result = "DN";
                        break;
                    }

                case (G205_Profilart.Eiprofil):
                    {
                        result = "EI";
                        break;
                    }

                case (G205_Profilart.Maulprofil):
                    {
                        result = "M";
                        break;
                    }

                case (G205_Profilart.Rechteckprofil_G):
                    {
                        result = "RG";
                        break;
                    }

                case (G205_Profilart.Kreisprofil_D):
                    {
                        result = "DND";
                        break;
                    }

                case (G205_Profilart.Rechteckprofil_O):
                    {
                        result = "RO";
                        break;
                    }

                // Eiprofil_U keeps the egg letters but in mixed case, which is the only thing that
                // separates it from Eiprofil.
                case (G205_Profilart.Eiprofil_U):
                    {
                        result = "Ei";
                        break;
                    }

                case (G205_Profilart.Maulprofil_U):
                    {
                        result = "M";
                        break;
                    }

                case (G205_Profilart.Trapezprofil):
                    {
                        result = "T";
                        break;
                    }

                case (G205_Profilart.Doppeltrapezprofil):
                    {
                        result = "DT";
                        break;
                    }

                case (G205_Profilart.U_foermig):
                    {
                        result = "U";
                        break;
                    }

                case (G205_Profilart.Bogenfoermig):
                    {
                        result = "BG";
                        break;
                    }

                case (G205_Profilart.oval):
                    {
                        result = "O";
                        break;
                    }

                // andereProfilart and any unlisted value give "AP".
                default:
                    {
                        result = "AP";
                        break;
                    }


            }

            // Same index prefix as the long form; e.g. Trapezprofil with includeIndex false gives
            // just "T".
            if (includeIndex) result = ((int)p).ToString() + " - " + result;

            return result;
        }
    }
}
