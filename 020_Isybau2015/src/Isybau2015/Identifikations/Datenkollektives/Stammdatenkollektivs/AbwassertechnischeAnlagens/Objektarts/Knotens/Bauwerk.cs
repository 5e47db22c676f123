using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens
{
    public partial class Bauwerk : IKnotenChild
    {
        /// <summary>
        /// Original fetched value of property: "Bauwerkstyp".
        /// Bauwerkstyp gemäß Kanalbestandsdatenformat für das Bauwerk
        /// </summary>
        private int __Bauwerkstyp;
        
        /// <summary>
        /// False until Bauwerkstyp is assigned, so a stored 0 can be told apart from an unset
        /// field.
        /// </summary>
        public bool BauwerkstypIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Bauwerkstyp".
        /// Bauwerkstyp gemäß Kanalbestandsdatenformat für das Bauwerk
        /// </summary>
        public string BauwerkstypFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Hersteller_Typ".
        /// Hersteller und Typusangabe im Freitext (<Hersteller> <Typ> <ggf. weitere Angabe> <Zulassungsnummer> <Jahr> )
        /// </summary>
        private string __Hersteller_Typ;
        
        /// <summary>
        /// False until Hersteller_Typ is assigned.
        /// </summary>
        public bool Hersteller_TypIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Hersteller_Typ".
        /// Hersteller und Typusangabe im Freitext (<Hersteller> <Typ> <ggf. weitere Angabe> <Zulassungsnummer> <Jahr> )
        /// </summary>
        public string Hersteller_TypFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "AdresseHersteller".
        /// Adresse des Bauwerkherstellers
        /// </summary>
        private string __AdresseHersteller;
        
        /// <summary>
        /// False until AdresseHersteller is assigned.
        /// </summary>
        public bool AdresseHerstellerIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "AdresseHersteller".
        /// Adresse des Bauwerkherstellers
        /// </summary>
        public string AdresseHerstellerFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "UFIS_Baunummer".
        /// Bauwerknummer im System des Respondenten
        /// </summary>
        private int __UFIS_Baunummer;
        
        /// <summary>
        /// False until UFIS_Baunummer is assigned.
        /// </summary>
        public bool UFIS_BaunummerIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "UFIS_Baunummer".
        /// Bauwerknummer im System des Respondenten
        /// </summary>
        public string UFIS_BaunummerFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Uebergabebauwerk".
        /// Gibt an, ob das Bauwerk als ein Übergabebauwerk verwendet wird.
        /// </summary>
        private bool __Uebergabebauwerk;
        
        /// <summary>
        /// False until Uebergabebauwerk is assigned.
        /// </summary>
        public bool UebergabebauwerkIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Uebergabebauwerk".
        /// Gibt an, ob das Bauwerk als ein Übergabebauwerk verwendet wird.
        /// </summary>
        public string UebergabebauwerkFormatted { get; private set; }
        
        /// <summary>
        /// Is part of data collection: "Knoten". Parent of: Knoten.
        /// </summary>
        public Knoten Parent { get; private set; }
        
        /// <summary>
        /// Bauwerk is created with its owning Knoten, which is fixed as Parent.
        /// </summary>
        public Bauwerk(Knoten parent)
        {
            this.Parent = parent;
            
            Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }
        
        /// <summary>
        /// Original value from: "Bauwerkstyp".
        /// Bauwerkstyp gemäß Kanalbestandsdatenformat für das Bauwerk\n
        /// Restriction: must be value of: {30, 31, 32, 33, 34, 35, 36, 80, 81, 82, 84}.
        /// </summary>
        public int Bauwerkstyp
        {
            get
            {
                return __Bauwerkstyp;
            }
            set
            {
                this.__Bauwerkstyp = value;
                // Width 2 holds every documented two-digit code, from 30 to 84.
                this.BauwerkstypFormatted = GlobalData.ToString(value, 2, true);
                BauwerkstypIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Hersteller_Typ".
        /// Hersteller und Typusangabe im Freitext (<Hersteller> <Typ> <ggf. weitere Angabe> <Zulassungsnummer> <Jahr> )\n
        /// Min length: 1.
        /// Max length: 60.
        /// </summary>
        public string Hersteller_Typ
        {
            get
            {
                return __Hersteller_Typ;
            }
            set
            {
                this.__Hersteller_Typ = value;
                // Width 60 matches the documented maximum length of the free-text field.
                this.Hersteller_TypFormatted = GlobalData.ToString(value, 60);
                Hersteller_TypIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "AdresseHersteller".
        /// Adresse des Bauwerkherstellers\n
        /// Min length: 1.
        /// Max length: 60.
        /// </summary>
        public string AdresseHersteller
        {
            get
            {
                return __AdresseHersteller;
            }
            set
            {
                this.__AdresseHersteller = value;
                // Width 60 matches the documented maximum length.
                this.AdresseHerstellerFormatted = GlobalData.ToString(value, 60);
                AdresseHerstellerIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "UFIS_Baunummer".
        /// Bauwerknummer im System des Respondenten\n
        /// Restriction: must be greater or equal to 0 and less or equal to 9999999999.
        /// </summary>
        public int UFIS_Baunummer
        {
            get
            {
                return __UFIS_Baunummer;
            }
            set
            {
                this.__UFIS_Baunummer = value;
                // Width 10, matching the 10-digit documented upper bound.
                this.UFIS_BaunummerFormatted = GlobalData.ToString(value, 10, true);
                UFIS_BaunummerIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Uebergabebauwerk".
        /// Gibt an, ob das Bauwerk als ein Übergabebauwerk verwendet wird.\n
        /// Restriction: must be value of: {false, true}.
        /// </summary>
        public bool Uebergabebauwerk
        {
            get
            {
                return __Uebergabebauwerk;
            }
            set
            {
                this.__Uebergabebauwerk = value;
                // Formatted through ToIsybauString, like the other boolean fields.
                this.UebergabebauwerkFormatted = value.ToIsybauString();
                UebergabebauwerkIsSet = true;
            }
        }
        
        /// <summary>
        /// Relative path: "Bauwerkstyp".
        /// </summary>
        public static string BauwerkstypPath
        {
            get
            {
                return "Bauwerkstyp";
            }
        }
        
        /// <summary>
        /// Relative path: "Hersteller_Typ".
        /// </summary>
        public static string Hersteller_TypPath
        {
            get
            {
                return "Hersteller_Typ";
            }
        }
        
        /// <summary>
        /// Relative path: "AdresseHersteller".
        /// </summary>
        public static string AdresseHerstellerPath
        {
            get
            {
                return "AdresseHersteller";
            }
        }
        
        /// <summary>
        /// Relative path: "UFIS_Baunummer".
        /// </summary>
        public static string UFIS_BaunummerPath
        {
            get
            {
                return "UFIS_Baunummer";
            }
        }
        
        /// <summary>
        /// Relative path: "Uebergabebauwerk".
        /// </summary>
        public static string UebergabebauwerkPath
        {
            get
            {
                // The element name is returned exactly as written here, and lookups by this path
                // use this exact text.
                return "Uebergabebauwerk";
            }
        }
        
        /// <summary>
        /// Absolute path: "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten/ns:Bauwerk".
        /// </summary>
        public static string AbsolutePath
        {
            get
            {
                return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten/ns:Bauwerk";
            }
        }
        
        /// <summary>
        /// Relative path: "Bauwerk".
        /// </summary>
        public static string RelativePath
        {
            get
            {
                return "Bauwerk";
            }
        }
    }
}
