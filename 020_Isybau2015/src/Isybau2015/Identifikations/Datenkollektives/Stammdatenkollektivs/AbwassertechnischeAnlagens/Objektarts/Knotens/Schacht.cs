using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
using System;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens
{
    public partial class Schacht : IKnotenChild
    {
        /// <summary>
        /// Original fetched value of property: "SchachtFunktion".
        /// Funktion des Schachts im Kanalnetz
        /// </summary>
        private int __SchachtFunktion;
        
        /// <summary>
        /// False until SchachtFunktion is assigned, so a stored 0 can be told apart from an unset
        /// field.
        /// </summary>
        public bool SchachtFunktionIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "SchachtFunktion".
        /// Funktion des Schachts im Kanalnetz
        /// </summary>
        public string SchachtFunktionFormatted { get; private set; }
        /// <summary>
        /// ComboBox-formatted value of property: "SchachtFunktion".
        /// Funktion des Schachts im Kanalnetz
        /// </summary>
        public object SchachtFunktionComboBoxValue { get; set; }
        
        /// <summary>
        /// Original fetched value of property: "Schachttiefe".
        /// Tiefe des Schachts von der Oberseite des Schachtdeckels (Ebene der Deckelauflage) bis zur Oberkante der Rohrsohle
        /// </summary>
        private double __Schachttiefe;
        
        /// <summary>
        /// False until Schachttiefe is assigned. An unset 0.0 would fall outside the documented
        /// range of greater than 0.
        /// </summary>
        public bool SchachttiefeIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Schachttiefe".
        /// Tiefe des Schachts von der Oberseite des Schachtdeckels (Ebene der Deckelauflage) bis zur Oberkante der Rohrsohle
        /// </summary>
        public string SchachttiefeFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Einstieghilfe".
        /// Kennzeichnung der Einstieghilfe des Schachts
        /// </summary>
        private bool __Einstieghilfe;
        
        /// <summary>
        /// False until Einstieghilfe is assigned.
        /// </summary>
        public bool EinstieghilfeIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Einstieghilfe".
        /// Kennzeichnung der Einstieghilfe des Schachts
        /// </summary>
        public string EinstieghilfeFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "ArtEinstieghilfe".
        /// Art der Einstiegshilfe nach Kanalbestandsdatenformat
        /// </summary>
        private int __ArtEinstieghilfe;
        
        /// <summary>
        /// False until ArtEinstieghilfe is assigned. Its code 0 is also the default, so this flag
        /// is the only way to tell them apart.
        /// </summary>
        public bool ArtEinstieghilfeIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "ArtEinstieghilfe".
        /// Art der Einstiegshilfe nach Kanalbestandsdatenformat
        /// </summary>
        public string ArtEinstieghilfeFormatted { get; private set; }
        /// <summary>
        /// ComboBox-formatted value of property: "ArtEinstieghilfe".
        /// Art der Einstiegshilfe nach Kanalbestandsdatenformat
        /// </summary>
        public object ArtEinstieghilfeComboBoxValue { get; set; }
        
        /// <summary>
        /// Original fetched value of property: "MaterialSteighilfen".
        /// Material der Steighilfe gemäß Kanalbestandsdatenformat
        /// </summary>
        private int __MaterialSteighilfen;
        
        /// <summary>
        /// False until MaterialSteighilfen is assigned. Its code 0 is also the default, so this
        /// flag is the only way to tell them apart.
        /// </summary>
        public bool MaterialSteighilfenIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "MaterialSteighilfen".
        /// Material der Steighilfe gemäß Kanalbestandsdatenformat
        /// </summary>
        public string MaterialSteighilfenFormatted { get; private set; }
        /// <summary>
        /// ComboBox-formatted value of property: "MaterialSteighilfen".
        /// Material der Steighilfe gemäß Kanalbestandsdatenformat
        /// </summary>
        public object MaterialSteighilfenComboBoxValue { get; set; }
        
        /// <summary>
        /// Original fetched value of property: "Innenschutz".
        /// Zugelassener Innenschutz nach der  entsprechenden DIBt-Nummer (DIN 1986 100)
        /// </summary>
        private string __Innenschutz;
        
        /// <summary>
        /// False until Innenschutz is assigned.
        /// </summary>
        public bool InnenschutzIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Innenschutz".
        /// Zugelassener Innenschutz nach der  entsprechenden DIBt-Nummer (DIN 1986 100)
        /// </summary>
        public string InnenschutzFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "AnzahlAnschluesse".
        /// Angegebene Anzahl der Anschlusspunkte im Schacht. Die Anzahl der kartographisch oder im Anhang angegebenen Rohranschlüsse hierfür sind zu addieren
        /// </summary>
        private int __AnzahlAnschluesse;
        
        /// <summary>
        /// False until AnzahlAnschluesse is assigned. A count of 0 is a valid value.
        /// </summary>
        public bool AnzahlAnschluesseIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "AnzahlAnschluesse".
        /// Angegebene Anzahl der Anschlusspunkte im Schacht. Die Anzahl der kartographisch oder im Anhang angegebenen Rohranschlüsse hierfür sind zu addieren
        /// </summary>
        public string AnzahlAnschluesseFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Uebergabeschacht".
        /// Gibt bei Kanalisationsnetzen an, ob es sich bei diesem Schacht um eien Grundstücksübergabeschacht handelt.
        /// </summary>
        private bool __Uebergabeschacht;
        
        /// <summary>
        /// False until Uebergabeschacht is assigned.
        /// </summary>
        public bool UebergabeschachtIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Uebergabeschacht".
        /// Gibt bei Kanalisationsnetzen an, ob es sich bei diesem Schacht um eien Grundstücksübergabeschacht handelt.
        /// </summary>
        public string UebergabeschachtFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "AnzahlDeckel".
        /// Anzahl der an diesem Schacht vorhandenen Deckel. Diese Anzahl kann ggf. mit der Anzahl der Anschlusspunkte übereinstimmen. Die Angabe 0 bedeutet, dass die Anzahl (noch) nicht bestimmt wurde.
        /// </summary>
        private int __AnzahlDeckel;
        
        /// <summary>
        /// False until AnzahlDeckel is assigned. The value 0 means "not yet determined", which is
        /// different from an unset field.
        /// </summary>
        public bool AnzahlDeckelIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "AnzahlDeckel".
        /// Anzahl der an diesem Schacht vorhandenen Deckel. Diese Anzahl kann ggf. mit der Anzahl der Anschlusspunkte übereinstimmen. Die Angabe 0 bedeutet, dass die Anzahl (noch) nicht bestimmt wurde.
        /// </summary>
        public string AnzahlDeckelFormatted { get; private set; }
        
        /// <summary>
        /// Schacht is created with its owning Knoten, which is fixed as Parent.
        /// </summary>
        public Schacht(Knoten parent)
        {
            this.Parent = parent;
            
            Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }
        
        /// <summary>
        /// Is part of data collection: "Knoten". Parent of: Knoten.
        /// </summary>
        public Knoten Parent { get; private set; }
        
        /// <summary>
        /// Original value from: "SchachtFunktion".
        /// Funktion des Schachts im Kanalnetz\n
        /// Restriction: must be value of: {10, 11, 15, 20, 21, 30, 31}.
        /// </summary>
        public int SchachtFunktion
        {
            get
            {
                return __SchachtFunktion;
            }
            set
            {
                this.__SchachtFunktion = value;
                // Width 2 holds the documented codes from 10 to 31. The combo value is then taken
                // from this text.
                this.SchachtFunktionFormatted = GlobalData.ToString(value, 2, true);
                // Must follow the formatting line; for example, 10 gives the combo value "10".
                this.SchachtFunktionComboBoxValue = SchachtFunktionFormatted.Trim();
                SchachtFunktionIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Schachttiefe".
        /// Tiefe des Schachts von der Oberseite des Schachtdeckels (Ebene der Deckelauflage) bis zur Oberkante der Rohrsohle\n
        /// Restriction: must be greater than 0 and less or equal to 999.99.
        /// </summary>
        public double Schachttiefe
        {
            get
            {
                return __Schachttiefe;
            }
            set
            {
                this.__Schachttiefe = value;
                // Width 5 with 2 decimals. The documented maximum is 999.99.
                this.SchachttiefeFormatted = GlobalData.ToString(value, 5, 2, true);
                SchachttiefeIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Einstieghilfe".
        /// Kennzeichnung der Einstieghilfe des Schachts\n
        /// Restriction: must be value of: {false, true}.
        /// </summary>
        public bool Einstieghilfe
        {
            get
            {
                return __Einstieghilfe;
            }
            set
            {
                this.__Einstieghilfe = value;
                // Formatted through ToIsybauString to follow the exchange format's boolean
                // spelling.
                this.EinstieghilfeFormatted = value.ToIsybauString();
                EinstieghilfeIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "ArtEinstieghilfe".
        /// Art der Einstiegshilfe nach Kanalbestandsdatenformat\n
        /// Restriction: must be value of: {0, 1}.
        /// </summary>
        public int ArtEinstieghilfe
        {
            get
            {
                return __ArtEinstieghilfe;
            }
            set
            {
                this.__ArtEinstieghilfe = value;
                // Width 1 holds both documented codes, 0 and 1.
                this.ArtEinstieghilfeFormatted = GlobalData.ToString(value, 1, true);
                this.ArtEinstieghilfeComboBoxValue = ArtEinstieghilfeFormatted.Trim();
                ArtEinstieghilfeIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "MaterialSteighilfen".
        /// Material der Steighilfe gemäß Kanalbestandsdatenformat\n
        /// Restriction: must be value of: {0, 1, 2, 3}.
        /// </summary>
        public int MaterialSteighilfen
        {
            get
            {
                return __MaterialSteighilfen;
            }
            set
            {
                this.__MaterialSteighilfen = value;
                // Width 1 holds the documented codes 0 to 3.
                this.MaterialSteighilfenFormatted = GlobalData.ToString(value, 1, true);
                this.MaterialSteighilfenComboBoxValue = MaterialSteighilfenFormatted.Trim();
                MaterialSteighilfenIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Innenschutz".
        /// Zugelassener Innenschutz nach der  entsprechenden DIBt-Nummer (DIN 1986 100)\n
        /// Min length: 1.
        /// Max length: 7.
        /// </summary>
        public string Innenschutz
        {
            get
            {
                return __Innenschutz;
            }
            set
            {
                this.__Innenschutz = value;
                // Width 7 matches the documented maximum length of the protection identifier.
                this.InnenschutzFormatted = GlobalData.ToString(value, 7);
                InnenschutzIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "AnzahlAnschluesse".
        /// Angegebene Anzahl der Anschlusspunkte im Schacht. Die Anzahl der kartographisch oder im Anhang angegebenen Rohranschlüsse hierfür sind zu addieren\n
        /// Restriction: must be greater or equal to 0 and less or equal to 99.
        /// </summary>
        public int AnzahlAnschluesse
        {
            get
            {
                return __AnzahlAnschluesse;
            }
            set
            {
                this.__AnzahlAnschluesse = value;
                // Width 2, matching the documented upper bound of 99.
                this.AnzahlAnschluesseFormatted = GlobalData.ToString(value, 2, true);
                AnzahlAnschluesseIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Uebergabeschacht".
        /// Gibt bei Kanalisationsnetzen an, ob es sich bei diesem Schacht um eien Grundstücksübergabeschacht handelt.\n
        /// Restriction: must be value of: {false, true}.
        /// </summary>
        public bool Uebergabeschacht
        {
            get
            {
                return __Uebergabeschacht;
            }
            set
            {
                this.__Uebergabeschacht = value;
                this.UebergabeschachtFormatted = value.ToIsybauString();
                UebergabeschachtIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "AnzahlDeckel".
        /// Anzahl der an diesem Schacht vorhandenen Deckel. Diese Anzahl kann ggf. mit der Anzahl der Anschlusspunkte übereinstimmen. Die Angabe 0 bedeutet, dass die Anzahl (noch) nicht bestimmt wurde.\n
        /// Restriction: must be greater or equal to 0 and less or equal to 99.
        /// </summary>
        public int AnzahlDeckel
        {
            get
            {
                return __AnzahlDeckel;
            }
            set
            {
                this.__AnzahlDeckel = value;
                // Width 2, matching the documented upper bound of 99.
                this.AnzahlDeckelFormatted = GlobalData.ToString(value, 2, true);
                AnzahlDeckelIsSet = true;
            }
        }
        
        /// <summary>
        /// Abdeckung, Aufbau, UntereSchachtzone and Unterteil are not created in the constructor,
        /// so each stays null until it is assigned.
        /// </summary>
        public Abdeckung Abdeckung { get; set; }
        
        public Aufbau Aufbau { get; set; }
        
        public UntereSchachtzone UntereSchachtzone { get; set; }
        
        public Unterteil Unterteil { get; set; }
        
        /// <summary>
        /// Absolute path: "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten/ns:Schacht".
        /// </summary>
        public static string AbsolutePath
        {
            get
            {
                return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten/ns:Schacht";
            }
        }
        
        /// <summary>
        /// Relative path: "Schacht".
        /// </summary>
        public static string RelativePath
        {
            get
            {
                return "Schacht";
            }
        }
        
        /// <summary>
        /// Relative path: "SchachtFunktion".
        /// </summary>
        public static string SchachtFunktionPath
        {
            get
            {
                return "SchachtFunktion";
            }
        }
        
        /// <summary>
        /// Relative path: "Schachttiefe".
        /// </summary>
        public static string SchachttiefePath
        {
            get
            {
                return "Schachttiefe";
            }
        }
        
        /// <summary>
        /// Relative path: "Einstieghilfe".
        /// </summary>
        public static string EinstieghilfePath
        {
            get
            {
                return "Einstieghilfe";
            }
        }
        
        /// <summary>
        /// Relative path: "ArtEinstieghilfe".
        /// </summary>
        public static string ArtEinstieghilfePath
        {
            get
            {
                return "ArtEinstieghilfe";
            }
        }
        
        /// <summary>
        /// Relative path: "MaterialSteighilfen".
        /// </summary>
        public static string MaterialSteighilfenPath
        {
            get
            {
                return "MaterialSteighilfen";
            }
        }
        
        /// <summary>
        /// Relative path: "Innenschutz".
        /// </summary>
        public static string InnenschutzPath
        {
            get
            {
                return "Innenschutz";
            }
        }
        
        /// <summary>
        /// Relative path: "AnzahlAnschluesse".
        /// </summary>
        public static string AnzahlAnschluessePath
        {
            get
            {
                return "AnzahlAnschluesse";
            }
        }
        
        /// <summary>
        /// Relative path: "Uebergabeschacht".
        /// </summary>
        public static string UebergabeschachtPath
        {
            get
            {
                return "Uebergabeschacht";
            }
        }
        
        /// <summary>
        /// Relative path: "AnzahlDeckel".
        /// </summary>
        public static string AnzahlDeckelPath
        {
            get
            {
                return "AnzahlDeckel";
            }
        }
    }
}
