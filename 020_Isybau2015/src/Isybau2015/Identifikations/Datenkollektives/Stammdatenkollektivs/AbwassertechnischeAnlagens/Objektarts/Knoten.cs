using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using System;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts
{
    public partial class Knoten : IObjektChild
    {
        /// <summary>
        /// Original fetched value of property: "KnotenTyp".
        /// Gibt die Wurzel aller Objektart-Hierarchien an.
        /// </summary>
        private int __KnotenTyp;
        
        /// <summary>
        /// False until KnotenTyp is assigned, so a stored 0 can be told apart from an unset field.
        /// </summary>
        public bool KnotenTypIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "KnotenTyp".
        /// Gibt die Wurzel aller Objektart-Hierarchien an.
        /// </summary>
        public string KnotenTypFormatted { get; private set; }
        /// <summary>
        /// ComboBox-formatted value of property: "KnotenTyp".
        /// Gibt die Wurzel aller Objektart-Hierarchien an.
        /// </summary>
        public object KnotenTypComboBoxValue { get; set; }
        
        /// <summary>
        /// Original fetched value of property: "Strang".
        /// Kennung der Fließstrecke bzw. Fließstrecken-Teilstrecke, der der Knoten zugeordnet ist.\nInnerhalb einer Fließstrecke muss die Stranglänge zwischen zwei benachbarten Knoten, die die Stranglänge des Zulauf-Knoten angibt, immer kleiner oder gleich der Stranglänge des Ablauf-Knotens sein. Bei Fließstrecken-Teilstrecken muss der Betrag der Stranglänge größer als Null sein.
        /// </summary>
        private string __Strang;
        
        /// <summary>
        /// False until Strang is assigned.
        /// </summary>
        public bool StrangIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Strang".
        /// Kennung der Fließstrecke bzw. Fließstrecken-Teilstrecke, der der Knoten zugeordnet ist.\nInnerhalb einer Fließstrecke muss die Stranglänge zwischen zwei benachbarten Knoten, die die Stranglänge des Zulauf-Knoten angibt, immer kleiner oder gleich der Stranglänge des Ablauf-Knotens sein. Bei Fließstrecken-Teilstrecken muss der Betrag der Stranglänge größer als Null sein.
        /// </summary>
        public string StrangFormatted { get; private set; }
        
        /// <summary>
        /// A Knoten always belongs to the AbwassertechnischeAnlagen passed in; Parent cannot be
        /// changed later.
        /// </summary>
        public Knoten(AbwassertechnischeAnlagen parent)
        {
            this.Parent = parent;
            
            // Runs after Parent is assigned. The IsSet flags are not set by this call.
            Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }
        
        /// <summary>
        /// Is part of data collection: "Stammdatenkollektiv". Parent of: AbwassertechnischeAnlage.
        /// </summary>
        public AbwassertechnischeAnlagen Parent { get; private set; }
        
        /// <summary>
        /// Original value from: "KnotenTyp".
        /// Gibt die Wurzel aller Objektart-Hierarchien an.\n
        /// Restriction: must be value of: {61, 62}.
        /// </summary>
        public int KnotenTyp
        {
            get
            {
                return __KnotenTyp;
            }
            // The raw value is stored, then formatted, then trimmed into the combo value, and the
            // flag is set last.
            set
            {
                this.__KnotenTyp = value;
                // Width 1, while the documented codes 61 and 62 each have two digits.
                this.KnotenTypFormatted = GlobalData.ToString(value, 1, true);
                // Read from KnotenTypFormatted, so this line must stay after the formatting line.
                this.KnotenTypComboBoxValue = KnotenTypFormatted.Trim();
                KnotenTypIsSet = true;
            }
        }
        
        /// <summary>
        /// Selection element - select one of the following properties:
        /// Anschlusspunkt, Bauwerk, Schacht
        /// </summary>
        public IKnotenChild Auswahlelement { get; set; }
        
        /// <summary>
        /// Original value from: "Strang".
        /// Kennung der Fließstrecke bzw. Fließstrecken-Teilstrecke, der der Knoten zugeordnet ist.\nInnerhalb einer Fließstrecke muss die Stranglänge zwischen zwei benachbarten Knoten, die die Stranglänge des Zulauf-Knoten angibt, immer kleiner oder gleich der Stranglänge des Ablauf-Knotens sein. Bei Fließstrecken-Teilstrecken muss der Betrag der Stranglänge größer als Null sein.\n
        /// Min length: 1.
        /// Max length: 30.
        /// </summary>
        public string Strang
        {
            get
            {
                return __Strang;
            }
            set
            {
                this.__Strang = value;
                // Width 30, matching Strang on Kante.
                this.StrangFormatted = GlobalData.ToString(value, 30);
                StrangIsSet = true;
            }
        }
        
        /// <summary>
        /// Relative path: "KnotenTyp".
        /// </summary>
        public static string KnotenTypPath
        {
            get
            {
                return "KnotenTyp";
            }
        }
        
        /// <summary>
        /// Relative path: "Strang".
        /// </summary>
        public static string StrangPath
        {
            get
            {
                return "Strang";
            }
        }
        
        /// <summary>
        /// Absolute path: "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten".
        /// </summary>
        public static string AbsolutePath
        {
            get
            {
                // The ns: prefix must be bound to the format namespace by whoever evaluates this
                // path.
                return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten";
            }
        }
        
        /// <summary>
        /// Relative path: "Knoten".
        /// </summary>
        public static string RelativePath
        {
            get
            {
                return "Knoten";
            }
        }
    }
}
