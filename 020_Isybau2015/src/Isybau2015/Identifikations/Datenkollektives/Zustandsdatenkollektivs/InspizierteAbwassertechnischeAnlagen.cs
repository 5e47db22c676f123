/*
 * Describes one inspected facility of a Zustandsdatenkollektiv: Objektbezeichnung and Anlagentyp,
 * each with a cached formatted string and an IsSet flag, plus Lage, OptischeInspektion and
 * Dichtheitspruefungen sub-objects. FilmNameManager.GetFilmName finds the film by looking up
 * Objektbezeichnung together with the inspection direction taken from OptischeInspektion.
 */
using Isybau2015.Formatterz;
using Isybau2015.Isybau2015;
using Isybau2015.Isybau2015.Id.Date.Zust.Insp;
using MyLog;
using System.Diagnostics;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs
{
    [DebuggerDisplay("Name {Objektbezeichnung} , typ {Anlagentyp}")]
    public partial class InspizierteAbwassertechnischeAnlagen
    {
        /// <summary>
        /// Anlagentyp codes (U103) of the shaft kinds.
        /// </summary>
        public static class Anlagentyps
        {
            /// <summary>
            /// Both codes, 3 and 4, fit the one-digit width that the Anlagentyp setter passes to
            /// GlobalData.ToString.
            /// </summary>
            public const int Abwasserschacht = 3;
            public const int Schachtunterbau = 4;
        }
        private string __Objektbezeichnung;
        private int __Anlagentyp;

        public bool ObjektbezeichnungIsSet { get; private set; } = false;
        public bool AnlagentypIsSet { get; private set; } = false;

        /// <summary>
        /// Lage, OptischeInspektion and Dichtheitspruefungen are not created here. When
        /// OptischeInspektion is null or its Auswahlelement is not a Rohrleitung, FilmNameManager
        /// falls back to direction "O".
        /// </summary>
        public InspizierteAbwassertechnischeAnlagen(Zustandsdatenkollektiv parent)
        {
            Parent = parent;
            this.InitializeAll();
        }

        public Zustandsdatenkollektiv Parent { get; set; }
        public string Objektbezeichnung 
        {
            get => __Objektbezeichnung;
            set {
                __Objektbezeichnung = value;
                // FilmNameManager uses this value unchanged as a lookup key, so it must equal a
                // FilmObjekt's Objektbezeichnung exactly for a film name to be found.
                ObjektbezeichnungFormatted = GlobalData.ToString(value, 30, emptyIfDefaultValueOrNull: false);
                ObjektbezeichnungIsSet = true;
            }
        }
        public string ObjektbezeichnungFormatted { get; private set; }
        public int Anlagentyp 
        {
            get => __Anlagentyp;
            set {
                __Anlagentyp = value;
                AnlagentypFormatted = GlobalData.ToString(value, 1, emptyIfDefaultValueOrNull: true);
                AnlagentypIsSet = true;
            }
        }
        public string AnlagentypFormatted { get; private set; }

        //1
        public InspizierteAbwassertechnischeAnlagens.Lage Lage { get; set; }
        //0..1
        public InspizierteAbwassertechnischeAnlagens.OptischeInspektion OptischeInspektion { get; set; }
        //0..n
        public Dichtheitspruefungen Dichtheitspruefungen { get; set; }

        public static string ObjektbezeichnungPath => "Objektbezeichnung";
        public static string AnlagentypPath => "Anlagentyp";

        /// <summary>
        /// No wrapper element is inserted, and RelativePath is the singular
        /// InspizierteAbwassertechnischeAnlage, so a collective path P becomes P +
        /// "/ns:InspizierteAbwassertechnischeAnlage".
        /// </summary>
        public static string AbsolutePath => $"{Zustandsdatenkollektiv.AbsolutePath}/ns:{RelativePath}";
        public static new string RelativePath => $"InspizierteAbwassertechnischeAnlage";
    }
}
