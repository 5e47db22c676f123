/*
 * Holds the location of an inspected facility: street and district, each stored as an int key and
 * a name. Every setter stores the value, recomputes its Formatted string through
 * GlobalData.ToString and raises its IsSet flag. The static paths place the Lage element directly
 * below its InspizierteAbwassertechnischeAnlagen parent.
 */
using Isybau2015.Formatterz;
using Isybau2015.Isybau2015;
using MyLog;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens
{
    public partial class Lage
    {
        private int __Strassenschluessel;
        private string __Strassenname;
        private int __Ortsteilschluessel;
        private string __Ortsteilname;

        /// <summary>
        /// Flags start false and become true on any assignment, including 0 or null. A key assigned
        /// 0 therefore reads as set, even though its formatted text follows the default-value rule.
        /// </summary>
        public bool StrassenschluesselIsSet { get; private set; } = false;
        public bool StrassennameIsSet { get; private set; } = false;
        public bool OrtsteilschluesselIsSet { get; private set; } = false;
        public bool OrtsteilnameIsSet { get; private set; } = false;

        /// <summary>
        /// Parent is fixed at construction: unlike the parents of Auftrag or
        /// Zustandsdatenkollektiv, it has a private setter.
        /// </summary>
        public Lage(InspizierteAbwassertechnischeAnlagen parent) 
        {
            Parent = parent;
            this.InitializeAll();
        }

        public InspizierteAbwassertechnischeAnlagen Parent { get; private set; }
        public int Strassenschluessel 
        { 
            get => __Strassenschluessel; 
            set {
                __Strassenschluessel = value;
                // Both keys use width 5 with emptyIfDefaultValueOrNull: true, while both names use
                // width 40 with false, so the default-value rule applies to the keys only.
                StrassenschluesselFormatted = GlobalData.ToString(value, 5, emptyIfDefaultValueOrNull: true);
                StrassenschluesselIsSet = true;
            }
        }
        public string StrassenschluesselFormatted { get; private set; }
        public string Strassenname 
        {
            get => __Strassenname;
            set {
                __Strassenname = value;
                StrassennameFormatted = GlobalData.ToString(value, 40, emptyIfDefaultValueOrNull: false);
                StrassennameIsSet = true;
            }
        }
        public string StrassennameFormatted { get; private set; }
        public int Ortsteilschluessel 
        {
            get => __Ortsteilschluessel;
            set {
                __Ortsteilschluessel = value;
                OrtsteilschluesselFormatted = GlobalData.ToString(value, 5, emptyIfDefaultValueOrNull: true);
                OrtsteilschluesselIsSet = true;
            }
        }
        public string OrtsteilschluesselFormatted { get; private set; }
        public string Ortsteilname 
        {
            get => __Ortsteilname;
            set {
                __Ortsteilname = value;
                OrtsteilnameFormatted = GlobalData.ToString(value, 40, emptyIfDefaultValueOrNull: false);
                OrtsteilnameIsSet = true;
            }
        }
        public string OrtsteilnameFormatted { get; private set; }

        public static string StrassenschluesselPath => "Strassenschluessel";
        public static string StrassennamePath => "Strassenname";
        public static string OrtsteilschluesselPath => "Ortsteilschluessel";
        public static string OrtsteilnamePath => "Ortsteilname";

        /// <summary>
        /// Example: yields InspizierteAbwassertechnischeAnlagen.AbsolutePath + "/ns:Lage", which is
        /// the Zustandsdatenkollektiv path followed by
        /// "/ns:InspizierteAbwassertechnischeAnlage/ns:Lage".
        /// </summary>
        public static string AbsolutePath => $"{InspizierteAbwassertechnischeAnlagen.AbsolutePath}/ns:{RelativePath}";
        public static new string RelativePath => $"Lage";
    }
}
