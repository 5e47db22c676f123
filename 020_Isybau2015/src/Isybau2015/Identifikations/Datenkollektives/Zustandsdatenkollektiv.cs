/*
 * Models one Zustandsdatenkollektiv below a Datenkollektive: a Kennung and a Beschreibung, each
 * with a cached formatted string and an IsSet flag, and three child lists for orders, inspected
 * facilities and films. FilmNameManager.Initialize picks the first collective whose Kennung equals
 * its zusName and reads that collective's Films list, so the data held here drives the film-name
 * lookups.
 */
using Isybau2015.Formatterz;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Isybau2015;
using MyLog;
using System.Collections.Generic;

namespace Isybau2015.Identifikations.Datenkollektives
{
    public partial class Zustandsdatenkollektiv
    {
        private string __Kennung;
        private string __Beschreibung;

        public bool KennungIsSet { get; private set; } = false;
        public bool BeschreibungIsSet { get; private set; } = false;

        /// <summary>
        /// Angaben zu den geplanten Arbeiten für eine oder mehrere inspizierte abwassertechnische Anlagen.
        /// </summary>
        public List<Auftrag> Auftraege { get; private set; } = new List<Auftrag>();
        /// <summary>
        /// Auftraege is created by its initializer before this body runs. The other two lists are
        /// created after InitializeAll and replace whatever that call put there.
        /// </summary>
        public Zustandsdatenkollektiv(Datenkollektive parent)
        {
            Parent = parent;

            this.InitializeAll();

            InspizierteAbwassertechnischeAnlagens = new List<InspizierteAbwassertechnischeAnlagen>();
            Films = new List<Film>();
        }

        public Datenkollektive Parent { get; set; }
        /// <summary>
        /// FilmNameManager compares this value with == against zusName, so the match is exact and
        /// case-sensitive, and a null Kennung matches only a null zusName.
        /// </summary>
        public string Kennung 
        {
            get => __Kennung;
            set {
                __Kennung = value;
                // Passed with 5 for Kennung and 100 for Beschreibung, as in Stammdatenkollektiv.
                KennungFormatted = GlobalData.ToString(value, 5, emptyIfDefaultValueOrNull: false);
                KennungIsSet = true;
            }
        }
        public string KennungFormatted { get; private set; }
        public string Beschreibung 
        { 
            get => __Beschreibung;
            set {
                __Beschreibung = value;
                BeschreibungFormatted = GlobalData.ToString(value, 100, emptyIfDefaultValueOrNull: false);
                BeschreibungIsSet = true;
            }
        }
        public string BeschreibungFormatted { get; private set; }

        /// <summary>
        /// Angaben zu den inspizierten abwassertechnischen Anlagen.
        /// </summary>
        public IList<InspizierteAbwassertechnischeAnlagen> InspizierteAbwassertechnischeAnlagens { get; private set; }

        /// <summary>
        /// Angaben zu den Filmen der inspizierten abwassertechnischen Anlagen
        /// </summary>
        public IList<Film> Films { get; private set; }

        public static string KennungPath => "Kennung";
        public static string BeschreibunPath => "Beschreibung";

        /// <summary>
        /// Example: yields Identifikation.AbsolutePath +
        /// "/ns:Datenkollektive/ns:Zustandsdatenkollektiv". Auftrag and Film insert their own
        /// wrapper elements after this path.
        /// </summary>
        public static string AbsolutePath => $"{Datenkollektive.AbsolutePath}/ns:{RelativePath}";
        public static new string RelativePath => $"Zustandsdatenkollektiv";
    }
}
