using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts
{
    public partial class Aufbau
    {
        /// <summary>
        /// Original fetched value of property: "Aufbauform".
        /// Form des Schachtaufbaues gemäß Kanalbestandsdatenformat.
        /// </summary>
        private string __Aufbauform;
        
        /// <summary>
        /// False until Aufbauform is assigned.
        /// </summary>
        public bool AufbauformIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Aufbauform".
        /// Form des Schachtaufbaues gemäß Kanalbestandsdatenformat.
        /// </summary>
        public string AufbauformFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Abdeckplatte".
        /// Gibt an, ob im Schacht eine Abdeckplatte aus Beton (Dicke nach DIN EN 1917 bzw.1976 bzw. 1916) vorhanden ist.
        /// </summary>
        private bool __Abdeckplatte;
        
        /// <summary>
        /// False until Abdeckplatte is assigned.
        /// </summary>
        public bool AbdeckplatteIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Abdeckplatte".
        /// Gibt an, ob im Schacht eine Abdeckplatte aus Beton (Dicke nach DIN EN 1917 bzw.1976 bzw. 1916) vorhanden ist.
        /// </summary>
        public string AbdeckplatteFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Konus".
        /// Gibt an ob im Schacht ein Konuselement (DIN 1986-100) vorhanden ist.
        /// </summary>
        private bool __Konus;
        
        /// <summary>
        /// False until Konus is assigned.
        /// </summary>
        public bool KonusIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Konus".
        /// Gibt an ob im Schacht ein Konuselement (DIN 1986-100) vorhanden ist.
        /// </summary>
        public string KonusFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "LaengeAufbau".
        /// Länge der x-Achse des Schachtaufbau bzw. größte Längsausdehnung siehe <Aufbauform>
        /// </summary>
        private double __LaengeAufbau;
        
        /// <summary>
        /// False until LaengeAufbau is assigned. An unset 0.0 would fall outside the documented
        /// range of greater than 0.
        /// </summary>
        public bool LaengeAufbauIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "LaengeAufbau".
        /// Länge der x-Achse des Schachtaufbau bzw. größte Längsausdehnung siehe <Aufbauform>
        /// </summary>
        public string LaengeAufbauFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "BreiteAufbau".
        /// Breite der y-Achse des Schachtaufbaus bzw. größte Breitenausdehnung siehe <Aufbauform>
        /// </summary>
        private double __BreiteAufbau;
        
        /// <summary>
        /// False until BreiteAufbau is assigned.
        /// </summary>
        public bool BreiteAufbauIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "BreiteAufbau".
        /// Breite der y-Achse des Schachtaufbaus bzw. größte Breitenausdehnung siehe <Aufbauform>
        /// </summary>
        public string BreiteAufbauFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "HoeheAufbau".
        /// Höhe des Schachtaufbaus bzw. größte Höhenausdehnung siehe <Aufbauform>
        /// </summary>
        private double __HoeheAufbau;
        
        /// <summary>
        /// False until HoeheAufbau is assigned.
        /// </summary>
        public bool HoeheAufbauIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "HoeheAufbau".
        /// Höhe des Schachtaufbaus bzw. größte Höhenausdehnung siehe <Aufbauform>
        /// </summary>
        public string HoeheAufbauFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "MaterialAufbau".
        /// Baustoff des Aufbaus, Wandstärke größer 4 mm
        /// </summary>
        private string __MaterialAufbau;
        
        /// <summary>
        /// False until MaterialAufbau is assigned.
        /// </summary>
        public bool MaterialAufbauIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "MaterialAufbau".
        /// Baustoff des Aufbaus, Wandstärke größer 4 mm
        /// </summary>
        public string MaterialAufbauFormatted { get; private set; }
        
        /// <summary>
        /// Is part of data collection: "Schacht". Parent of: Schacht.
        /// </summary>
        public Schacht Parent { get; private set; }
        
        /// <summary>
        /// Aufbau is created with its owning Schacht, which is fixed as Parent.
        /// </summary>
        public Aufbau(Schacht parent)
        {
            this.Parent = parent;
            
            Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }
        
        /// <summary>
        /// Original value from: "Aufbauform".
        /// Form des Schachtaufbaues gemäß Kanalbestandsdatenformat.\n
        /// Restriction: must be value of: {0, 1, 2, 3}.
        /// </summary>
        public string Aufbauform
        {
            get
            {
                return __Aufbauform;
            }
            set
            {
                this.__Aufbauform = value;
                // Stored and formatted as text of width 1, which holds the documented single-digit
                // codes 0 to 3.
                this.AufbauformFormatted = GlobalData.ToString(value, 1);
                AufbauformIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Abdeckplatte".
        /// Gibt an, ob im Schacht eine Abdeckplatte aus Beton (Dicke nach DIN EN 1917 bzw.1976 bzw. 1916) vorhanden ist.\n
        /// Restriction: must be value of: {false, true}.
        /// </summary>
        public bool Abdeckplatte
        {
            get
            {
                return __Abdeckplatte;
            }
            set
            {
                this.__Abdeckplatte = value;
                // Formatted through ToIsybauString to follow the exchange format's boolean
                // spelling.
                this.AbdeckplatteFormatted = value.ToIsybauString();
                AbdeckplatteIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Konus".
        /// Gibt an ob im Schacht ein Konuselement (DIN 1986-100) vorhanden ist.\n
        /// Restriction: must be value of: {false, true}.
        /// </summary>
        public bool Konus
        {
            get
            {
                return __Konus;
            }
            set
            {
                this.__Konus = value;
                this.KonusFormatted = value.ToIsybauString();
                KonusIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "LaengeAufbau".
        /// Länge der x-Achse des Schachtaufbau bzw. größte Längsausdehnung siehe <Aufbauform>\n
        /// Restriction: must be greater than 0 and less or equal to 9999.99.
        /// </summary>
        public double LaengeAufbau
        {
            get
            {
                return __LaengeAufbau;
            }
            set
            {
                this.__LaengeAufbau = value;
                // Width 4 with 2 decimals. LaengeAufbau, BreiteAufbau and HoeheAufbau all share
                // this format.
                this.LaengeAufbauFormatted = GlobalData.ToString(value, 4, 2, true);
                LaengeAufbauIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "BreiteAufbau".
        /// Breite der y-Achse des Schachtaufbaus bzw. größte Breitenausdehnung siehe <Aufbauform>\n
        /// Restriction: must be greater than 0 and less or equal to 9999.99.
        /// </summary>
        public double BreiteAufbau
        {
            get
            {
                return __BreiteAufbau;
            }
            set
            {
                this.__BreiteAufbau = value;
                this.BreiteAufbauFormatted = GlobalData.ToString(value, 4, 2, true);
                BreiteAufbauIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "HoeheAufbau".
        /// Höhe des Schachtaufbaus bzw. größte Höhenausdehnung siehe <Aufbauform>\n
        /// Restriction: must be greater than 0 and less or equal to 9999.99.
        /// </summary>
        public double HoeheAufbau
        {
            get
            {
                return __HoeheAufbau;
            }
            set
            {
                this.__HoeheAufbau = value;
                this.HoeheAufbauFormatted = GlobalData.ToString(value, 4, 2, true);
                HoeheAufbauIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "MaterialAufbau".
        /// Baustoff des Aufbaus, Wandstärke größer 4 mm\n
        /// Min length: 1.
        /// Max length: 4.
        /// </summary>
        public string MaterialAufbau
        {
            get
            {
                return __MaterialAufbau;
            }
            set
            {
                this.__MaterialAufbau = value;
                // Width 4 matches the documented maximum length of the material code.
                this.MaterialAufbauFormatted = GlobalData.ToString(value, 4);
                MaterialAufbauIsSet = true;
            }
        }
        
        /// <summary>
        /// Relative path: "Aufbauform".
        /// </summary>
        public static string AufbauformPath
        {
            get
            {
                return "Aufbauform";
            }
        }
        
        /// <summary>
        /// Relative path: "Abdeckplatte".
        /// </summary>
        public static string AbdeckplattePath
        {
            get
            {
                return "Abdeckplatte";
            }
        }
        
        /// <summary>
        /// Relative path: "Konus".
        /// </summary>
        public static string KonusPath
        {
            get
            {
                return "Konus";
            }
        }
        
        /// <summary>
        /// Relative path: "LaengeAufbau".
        /// </summary>
        public static string LaengeAufbauPath
        {
            get
            {
                return "LaengeAufbau";
            }
        }
        
        /// <summary>
        /// Relative path: "BreiteAufbau".
        /// </summary>
        public static string BreiteAufbauPath
        {
            get
            {
                return "BreiteAufbau";
            }
        }
        
        /// <summary>
        /// Relative path: "HoeheAufbau".
        /// </summary>
        public static string HoeheAufbauPath
        {
            get
            {
                return "HoeheAufbau";
            }
        }
        
        /// <summary>
        /// Relative path: "MaterialAufbau".
        /// </summary>
        public static string MaterialAufbauPath
        {
            get
            {
                return "MaterialAufbau";
            }
        }
        
        /// <summary>
        /// Absolute path: "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten/ns:Schacht/ns:Aufbau".
        /// </summary>
        public static string AbsolutePath
        {
            get
            {
                return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten/ns:Schacht/ns:Aufbau";
            }
        }
        
        /// <summary>
        /// Relative path: "Aufbau".
        /// </summary>
        public static string RelativePath
        {
            get
            {
                return "Aufbau";
            }
        }
    }
}
