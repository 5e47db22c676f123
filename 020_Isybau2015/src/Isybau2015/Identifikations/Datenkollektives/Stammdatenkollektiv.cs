/*
 * Models one Stammdatenkollektiv below a Datenkollektive: a Kennung and a Beschreibung, each with
 * a cached formatted string and an IsSet flag, plus lists of Auftrag and AbwassertechnischeAnlagen
 * entries. Its AbsolutePath extends Datenkollektive.AbsolutePath by one step.
 */
using Isybau2015.Formatterz;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Isybau2015;
using MyLog;
using System.Collections.Generic;

namespace Isybau2015.Identifikations.Datenkollektives
{
    public partial class Stammdatenkollektiv
    {
        private string __Kennung;
        private string __Beschreibung;

        public bool KennungIsSet { get; private set; } = false;
        public bool BeschreibungIsSet { get; private set; } = false;

        //Auftragsliste
        public List<Auftrag> Auftrags { get; private set; } = new List<Auftrag>();


        //AbwassertechnischeAnlagenliste
        public List<AbwassertechnischeAnlagen> AbwassertechnischeAnlagen = new List<AbwassertechnischeAnlagen>();

        /// <summary>
        /// Both lists come from initializers, which run before this body, so they already exist
        /// when InitializeAll is called.
        /// </summary>
        public Stammdatenkollektiv(Datenkollektive parent) 
        {
            Parent = parent;

            this.InitializeAll();
        }

        public Datenkollektive Parent { get; set; }
        public string Kennung 
        {
            get => __Kennung;
            set {
                __Kennung = value;
                // Kennung is passed with 5 and Beschreibung with 100 as the length argument, both
                // with emptyIfDefaultValueOrNull: false.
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

        public static string KennungPath => "Kennung";
        public static string BeschreibungPath => "Beschreibung";

        /// <summary>
        /// Example: yields Identifikation.AbsolutePath +
        /// "/ns:Datenkollektive/ns:Stammdatenkollektiv".
        /// </summary>
        public static string AbsolutePath => $"{Datenkollektive.AbsolutePath}/ns:{RelativePath}";
        public static new string RelativePath => $"Stammdatenkollektiv";
    }
}
