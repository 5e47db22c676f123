using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
using System;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts
{
    public partial class Abdeckung
    {
        /// <summary>
        /// Original fetched value of property: "Deckelform".
        /// Form des Schachtdeckels gemäß Kanalbestandsdatenformat
        /// </summary>
        private string __Deckelform;
        
        /// <summary>
        /// False until Deckelform is assigned.
        /// </summary>
        public bool DeckelformIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Deckelform".
        /// Form des Schachtdeckels gemäß Kanalbestandsdatenformat
        /// </summary>
        public string DeckelformFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Deckeltyp".
        /// Deckeltyp des Schachts gemäß Kanalbestandsdatenformat
        /// </summary>
        private int __Deckeltyp;
        
        /// <summary>
        /// False until Deckeltyp is assigned, so a stored 0 can be told apart from an unset field.
        /// </summary>
        public bool DeckeltypIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Deckeltyp".
        /// Deckeltyp des Schachts gemäß Kanalbestandsdatenformat
        /// </summary>
        public string DeckeltypFormatted { get; private set; }
        /// <summary>
        /// ComboBox-formatted value of property: "Deckeltyp".
        /// Deckeltyp des Schachts gemäß Kanalbestandsdatenformat
        /// </summary>
        public object DeckeltypComboBoxValue { get; set; }
        
        /// <summary>
        /// Original fetched value of property: "LaengeDeckel".
        /// Deckellänge in X-Richtung
        /// </summary>
        private double __LaengeDeckel;
        
        /// <summary>
        /// False until LaengeDeckel is assigned. An unset 0.0 would fall outside the documented
        /// range of greater than 0.
        /// </summary>
        public bool LaengeDeckelIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "LaengeDeckel".
        /// Deckellänge in X-Richtung
        /// </summary>
        public string LaengeDeckelFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "BreiteDeckel".
        /// Deckelbreite in Y-Richtung
        /// </summary>
        private double __BreiteDeckel;
        
        /// <summary>
        /// False until BreiteDeckel is assigned. An unset 0.0 would fall outside the documented
        /// range of greater than 0.
        /// </summary>
        public bool BreiteDeckelIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "BreiteDeckel".
        /// Deckelbreite in Y-Richtung
        /// </summary>
        public string BreiteDeckelFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Abdeckungsklasse".
        /// Einstufung nach DIN EN 124-11
        /// </summary>
        private string __Abdeckungsklasse;
        
        /// <summary>
        /// False until Abdeckungsklasse is assigned.
        /// </summary>
        public bool AbdeckungsklasseIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Abdeckungsklasse".
        /// Einstufung nach DIN EN 124-11
        /// </summary>
        public string AbdeckungsklasseFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "MaterialAbdeckung".
        /// Material des Deckels nach den in DIN EN 124-6 angegebenen Werkstoffen
        /// </summary>
        private string __MaterialAbdeckung;
        
        /// <summary>
        /// False until MaterialAbdeckung is assigned.
        /// </summary>
        public bool MaterialAbdeckungIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "MaterialAbdeckung".
        /// Material des Deckels nach den in DIN EN 124-6 angegebenen Werkstoffen
        /// </summary>
        public string MaterialAbdeckungFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "AnzahlAuflageringe".
        /// Anzahl der vorhandenen  Auflageringe, 0 bedeutet das keine Auflageringe vorhanden sind.
        /// </summary>
        private int __AnzahlAuflageringe;
        
        /// <summary>
        /// False until AnzahlAuflageringe is assigned. A count of 0 is a valid value and means no
        /// rings.
        /// </summary>
        public bool AnzahlAuflageringeIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "AnzahlAuflageringe".
        /// Anzahl der vorhandenen  Auflageringe, 0 bedeutet das keine Auflageringe vorhanden sind.
        /// </summary>
        public string AnzahlAuflageringeFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "HoeheAuflageringe".
        /// Gesamthöhe aller vorhandenen Auflageringe.
        /// </summary>
        private int __HoeheAuflageringe;
        
        /// <summary>
        /// False until HoeheAuflageringe is assigned.
        /// </summary>
        public bool HoeheAuflageringeIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "HoeheAuflageringe".
        /// Gesamthöhe aller vorhandenen Auflageringe.
        /// </summary>
        public string HoeheAuflageringeFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Schmutzfaenger".
        /// Gibt an, ob der Deckel mit einem Schmutzfänger versehen ist.
        /// </summary>
        private bool __Schmutzfaenger;
        
        /// <summary>
        /// False until Schmutzfaenger is assigned.
        /// </summary>
        public bool SchmutzfaengerIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Schmutzfaenger".
        /// Gibt an, ob der Deckel mit einem Schmutzfänger versehen ist.
        /// </summary>
        public string SchmutzfaengerFormatted { get; private set; }
        
        /// <summary>
        /// Is part of data collection: "Schacht". Parent of: Schacht.
        /// </summary>
        public Schacht Parent { get; private set; }
        
        /// <summary>
        /// Abdeckung is created with its owning Schacht, which is fixed as Parent.
        /// </summary>
        public Abdeckung(Schacht parent)
        {
            this.Parent = parent;
            
            Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }
        
        /// <summary>
        /// Original value from: "Deckelform".
        /// Form des Schachtdeckels gemäß Kanalbestandsdatenformat\n
        /// Min length: 1.
        /// Max length: 2.
        /// </summary>
        public string Deckelform
        {
            get
            {
                return __Deckelform;
            }
            set
            {
                this.__Deckelform = value;
                // Width 2 matches the documented maximum length of the cover form code.
                this.DeckelformFormatted = GlobalData.ToString(value, 2);
                DeckelformIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Deckeltyp".
        /// Deckeltyp des Schachts gemäß Kanalbestandsdatenformat\n
        /// Restriction: must be value of: {1, 2, 3}.
        /// </summary>
        public int Deckeltyp
        {
            get
            {
                return __Deckeltyp;
            }
            set
            {
                this.__Deckeltyp = value;
                // Width 1 holds the documented codes 1 to 3. The combo value is then taken from
                // this text.
                this.DeckeltypFormatted = GlobalData.ToString(value, 1, true);
                // Must follow the formatting line because it reads DeckeltypFormatted.
                this.DeckeltypComboBoxValue = DeckeltypFormatted.Trim();
                DeckeltypIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "LaengeDeckel".
        /// Deckellänge in X-Richtung\n
        /// Restriction: must be greater than 0 and less or equal to 9999.99.
        /// </summary>
        public double LaengeDeckel
        {
            get
            {
                return __LaengeDeckel;
            }
            set
            {
                this.__LaengeDeckel = value;
                // Width 4 with 2 decimals. The documented upper bound is 9999.99.
                this.LaengeDeckelFormatted = GlobalData.ToString(value, 4, 2, true);
                LaengeDeckelIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "BreiteDeckel".
        /// Deckelbreite in Y-Richtung\n
        /// Restriction: must be greater than 0 and less or equal to 9999.99.
        /// </summary>
        public double BreiteDeckel
        {
            get
            {
                return __BreiteDeckel;
            }
            set
            {
                this.__BreiteDeckel = value;
                // Uses the same width and decimals as LaengeDeckel, so both cover dimensions are
                // formatted alike.
                this.BreiteDeckelFormatted = GlobalData.ToString(value, 4, 2, true);
                BreiteDeckelIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Abdeckungsklasse".
        /// Einstufung nach DIN EN 124-11\n
        /// Min length: 1.
        /// Max length: 1.
        /// </summary>
        public string Abdeckungsklasse
        {
            get
            {
                return __Abdeckungsklasse;
            }
            set
            {
                this.__Abdeckungsklasse = value;
                // Width 1 matches the documented length of exactly one character.
                this.AbdeckungsklasseFormatted = GlobalData.ToString(value, 1);
                AbdeckungsklasseIsSet = true;
            }
        }

        /// <summary>
        /// Original value from: "MaterialAbdeckung".
        /// Material des Deckels nach den in DIN EN 124-6 angegebenen Werkstoffen\n
        /// Min length: 1.
        /// Max length: 4.
        /// </summary>
        public string MaterialAbdeckung
        {
            get
            {
                return __MaterialAbdeckung;
            }
            set
            {
                this.__MaterialAbdeckung = value;
                // Width 4 matches the documented maximum length of the material code.
                this.MaterialAbdeckungFormatted = GlobalData.ToString(value, 4);
                MaterialAbdeckungIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "AnzahlAuflageringe".
        /// Anzahl der vorhandenen  Auflageringe, 0 bedeutet das keine Auflageringe vorhanden sind.\n
        /// Restriction: must be greater or equal to 0 and less or equal to 99.
        /// </summary>
        public int AnzahlAuflageringe
        {
            get
            {
                return __AnzahlAuflageringe;
            }
            set
            {
                this.__AnzahlAuflageringe = value;
                // Width 2, matching the documented upper bound of 99.
                this.AnzahlAuflageringeFormatted = GlobalData.ToString(value, 2, true);
                AnzahlAuflageringeIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "HoeheAuflageringe".
        /// Gesamthöhe aller vorhandenen Auflageringe.\n
        /// Restriction: must be greater or equal to 0 and less or equal to 99 .
        /// </summary>
        public int HoeheAuflageringe
        {
            get
            {
                return __HoeheAuflageringe;
            }
            set
            {
                this.__HoeheAuflageringe = value;
                // Width 2, matching the documented upper bound of 99.
                this.HoeheAuflageringeFormatted = GlobalData.ToString(value, 2, true);
                HoeheAuflageringeIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Schmutzfaenger".
        /// Gibt an, ob der Deckel mit einem Schmutzfänger versehen ist.\n
        /// Restriction: must be value of: {false, true}.
        /// </summary>
        public bool Schmutzfaenger
        {
            get
            {
                return __Schmutzfaenger;
            }
            set
            {
                this.__Schmutzfaenger = value;
                // Formatted through ToIsybauString to follow the exchange format's boolean
                // spelling.
                this.SchmutzfaengerFormatted = value.ToIsybauString();
                SchmutzfaengerIsSet = true;
            }
        }
        
        /// <summary>
        /// Relative path: "Deckelform".
        /// </summary>
        public static string DeckelformPath
        {
            get
            {
                return "Deckelform";
            }
        }
        
        /// <summary>
        /// Relative path: "Deckeltyp".
        /// </summary>
        public static string DeckeltypPath
        {
            get
            {
                return "Deckeltyp";
            }
        }
        
        /// <summary>
        /// Relative path: "LaengeDeckel".
        /// </summary>
        public static string LaengeDeckelPath
        {
            get
            {
                return "LaengeDeckel";
            }
        }
        
        /// <summary>
        /// Relative path: "BreiteDeckel".
        /// </summary>
        public static string BreiteDeckelPath
        {
            get
            {
                return "BreiteDeckel";
            }
        }
        
        /// <summary>
        /// Relative path: "Abdeckungsklasse".
        /// </summary>
        public static string AbdeckungsklassePath
        {
            get
            {
                return "Abdeckungsklasse";
            }
        }
        
        /// <summary>
        /// Relative path: "MaterialAbdeckung".
        /// </summary>
        public static string MaterialAbdeckungPath
        {
            get
            {
                return "MaterialAbdeckung";
            }
        }
        
        /// <summary>
        /// Relative path: "AnzahlAuflageringe".
        /// </summary>
        public static string AnzahlAuflageringePath
        {
            get
            {
                return "AnzahlAuflageringe";
            }
        }
        
        /// <summary>
        /// Relative path: "HoeheAuflageringe".
        /// </summary>
        public static string HoeheAuflageringePath
        {
            get
            {
                return "HoeheAuflageringe";
            }
        }
        
        /// <summary>
        /// Relative path: "Schmutzfaenger".
        /// </summary>
        public static string SchmutzfaengerPath
        {
            get
            {
                return "Schmutzfaenger";
            }
        }
        
        /// <summary>
        /// Absolute path: "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten/ns:Schacht/ns:Abdeckung".
        /// </summary>
        public static string AbsolutePath
        {
            get
            {
                return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten/ns:Schacht/ns:Abdeckung";
            }
        }
        
        /// <summary>
        /// Relative path: "Abdeckung".
        /// </summary>
        public static string RelativePath
        {
            get
            {
                return "Abdeckung";
            }
        }
    }
}
