using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens
{
    public partial class Anschlusspunkt : IKnotenChild
    {
        /// <summary>
        /// Original fetched value of property: "Punktkennung".
        /// Die Punktkennung kennzeichnet den Anschlusspunkt eindeutig anhand seiner Laufnummer und seiner Position (im Uhrzeigersinn) in der Schachtwand.
        /// </summary>
        private string __Punktkennung;
        
        /// <summary>
        /// False until Punktkennung is assigned.
        /// </summary>
        public bool PunktkennungIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Punktkennung".
        /// Die Punktkennung kennzeichnet den Anschlusspunkt eindeutig anhand seiner Laufnummer und seiner Position (im Uhrzeigersinn) in der Schachtwand.
        /// </summary>
        public string PunktkennungFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Uebergabepunkt".
        /// Gibt an, ob der Anschlusspunkt als ein Übergabebauwerk verwendet wird.
        /// </summary>
        private bool __Uebergabepunkt;
        
        /// <summary>
        /// False until Uebergabepunkt is assigned, so an explicit false can be told apart from the
        /// default.
        /// </summary>
        public bool UebergabepunktIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Uebergabepunkt".
        /// Gibt an, ob der Anschlusspunkt als ein Übergabebauwerk verwendet wird.
        /// </summary>
        public string UebergabepunktFormatted { get; private set; }
        
        /// <summary>
        /// Is part of data collection: "Knoten". Parent of: Knoten.
        /// </summary>
        public Knoten Parent { get; private set; }
        
        /// <summary>
        /// Anschlusspunkt is created with its owning Knoten, which is fixed as Parent.
        /// </summary>
        public Anschlusspunkt(Knoten parent)
        {
            this.Parent = parent;
            
            Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }
        
        /// <summary>
        /// Original value from: "Punktkennung".
        /// Die Punktkennung kennzeichnet den Anschlusspunkt eindeutig anhand seiner Laufnummer und seiner Position (im Uhrzeigersinn) in der Schachtwand.\n
        /// Min length: 1.
        /// Max length: 2.
        /// </summary>
        public string Punktkennung
        {
            get
            {
                return __Punktkennung;
            }
            set
            {
                this.__Punktkennung = value;
                // Width 2 matches the documented maximum length of the point identifier.
                this.PunktkennungFormatted = GlobalData.ToString(value, 2);
                PunktkennungIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Uebergabepunkt".
        /// Gibt an, ob der Anschlusspunkt als ein Übergabebauwerk verwendet wird.\n
        /// Restriction: must be value of: {false, true}.
        /// </summary>
        public bool Uebergabepunkt
        {
            get
            {
                return __Uebergabepunkt;
            }
            set
            {
                this.__Uebergabepunkt = value;
                // Boolean values are written with the ToIsybauString extension, not bool.ToString,
                // so the text follows the exchange format's spelling.
                this.UebergabepunktFormatted = value.ToIsybauString();
                UebergabepunktIsSet = true;
            }
        }
        
        /// <summary>
        /// Absolute path: "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten/ns:Anschlusspunkt".
        /// </summary>
        public static string AbsolutePath
        {
            get
            {
                return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten/ns:Anschlusspunkt";
            }
        }
        
        /// <summary>
        /// Relative path: "Anschlusspunkt".
        /// </summary>
        public static string RelativePath
        {
            get
            {
                return "Anschlusspunkt";
            }
        }
        
        /// <summary>
        /// Relative path: "Punktkennung".
        /// </summary>
        public static string PunktkennungPath
        {
            get
            {
                return "Punktkennung";
            }
        }
        
        /// <summary>
        /// Relative path: "Uebergabepunkt".
        /// </summary>
        public static string UebergabepunktPath
        {
            get
            {
                return "Uebergabepunkt";
            }
        }
    }
}
