using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using System;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts
{
    public partial class Kante : IObjektChild
    {
        /// <summary>
        /// Original fetched value of property: "KantenTyp".
        /// Gibt an, ob es sich bei der Kante um einen offenen Graben, eine Rinne, eine Druckleitung, eine Fangleitung oder um eine Abwasserleitung handelt.
        /// </summary>
        private int __KantenTyp;
        
        /// <summary>
        /// False until the KantenTyp setter runs, so an explicit value can be told apart from the
        /// default 0 of the backing field.
        /// </summary>
        public bool KantenTypIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "KantenTyp".
        /// Gibt an, ob es sich bei der Kante um einen offenen Graben, eine Rinne, eine Druckleitung, eine Fangleitung oder um eine Abwasserleitung handelt.
        /// </summary>
        public string KantenTypFormatted { get; private set; }
        /// <summary>
        /// ComboBox-formatted value of property: "KantenTyp".
        /// Gibt an, ob es sich bei der Kante um einen offenen Graben, eine Rinne, eine Druckleitung, eine Fangleitung oder um eine Abwasserleitung handelt.
        /// </summary>
        public object KantenTypComboBoxValue { get; set; }
        
        /// <summary>
        /// Original fetched value of property: "KnotenZulauf".
        /// Kennung des Zulaufknotens der untersuchten Kante
        /// </summary>
        private string __KnotenZulauf;
        
        /// <summary>
        /// False until KnotenZulauf is assigned; the backing field stays null before then.
        /// </summary>
        public bool KnotenZulaufIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "KnotenZulauf".
        /// Kennung des Zulaufknotens der untersuchten Kante
        /// </summary>
        public string KnotenZulaufFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "KnotenZulaufTyp".
        /// Gibt an, ob der Knoten der Zulauf-Seite befahrbar oder nicht befahrbar ist.
        /// </summary>
        private int __KnotenZulaufTyp;
        
        /// <summary>
        /// False until KnotenZulaufTyp is assigned, so a stored 0 can be told apart from an unset
        /// field.
        /// </summary>
        public bool KnotenZulaufTypIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "KnotenZulaufTyp".
        /// Gibt an, ob der Knoten der Zulauf-Seite befahrbar oder nicht befahrbar ist.
        /// </summary>
        public string KnotenZulaufTypFormatted { get; private set; }
        /// <summary>
        /// ComboBox-formatted value of property: "KnotenZulaufTyp".
        /// Gibt an, ob der Knoten der Zulauf-Seite befahrbar oder nicht befahrbar ist.
        /// </summary>
        public object KnotenZulaufTypComboBoxValue { get; set; }
        
        /// <summary>
        /// Original fetched value of property: "KnotenAblauf".
        /// Kennung des Ablaufknotens der untersuchten Kante
        /// </summary>
        private string __KnotenAblauf;
        
        /// <summary>
        /// False until KnotenAblauf is assigned; the backing field stays null before then.
        /// </summary>
        public bool KnotenAblaufIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "KnotenAblauf".
        /// Kennung des Ablaufknotens der untersuchten Kante
        /// </summary>
        public string KnotenAblaufFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "KnotenAblaufTyp".
        /// Gibt an, ob der Knoten der Ablauf-Seite befahrbar oder nicht befahrbar ist.
        /// </summary>
        private int __KnotenAblaufTyp;
        
        /// <summary>
        /// False until KnotenAblaufTyp is assigned, so a stored 0 can be told apart from an unset
        /// field.
        /// </summary>
        public bool KnotenAblaufTypIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "KnotenAblaufTyp".
        /// Gibt an, ob der Knoten der Ablauf-Seite befahrbar oder nicht befahrbar ist.
        /// </summary>
        public string KnotenAblaufTypFormatted { get; private set; }
        /// <summary>
        /// ComboBox-formatted value of property: "KnotenAblaufTyp".
        /// Gibt an, ob der Knoten der Ablauf-Seite befahrbar oder nicht befahrbar ist.
        /// </summary>
        public object KnotenAblaufTypComboBoxValue { get; set; }
        
        /// <summary>
        /// Original fetched value of property: "SohlhoeheZulauf".
        /// Höhe der Rohrsohle am Zulauf-Knoten, Angabe in m über ortsüblicher Kanaldeckelhöhe.
        /// </summary>
        private double __SohlhoeheZulauf;
        
        /// <summary>
        /// False until SohlhoeheZulauf is assigned; an unset height and an explicit 0.0 otherwise
        /// look the same.
        /// </summary>
        public bool SohlhoeheZulaufIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "SohlhoeheZulauf".
        /// Höhe der Rohrsohle am Zulauf-Knoten, Angabe in m über ortsüblicher Kanaldeckelhöhe.
        /// </summary>
        public string SohlhoeheZulaufFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "SohlhoeheAblauf".
        /// Höhe der Rohrsohle am Ablauf-Knoten, Angabe in m über ortsüblicher Kanaldeckelhöhe.
        /// </summary>
        private double __SohlhoeheAblauf;
        
        /// <summary>
        /// False until SohlhoeheAblauf is assigned; an unset height and an explicit 0.0 otherwise
        /// look the same.
        /// </summary>
        public bool SohlhoeheAblaufIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "SohlhoeheAblauf".
        /// Höhe der Rohrsohle am Ablauf-Knoten, Angabe in m über ortsüblicher Kanaldeckelhöhe.
        /// </summary>
        public string SohlhoeheAblaufFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Strang".
        /// Kennung der Fließstrecke bzw. Fließstrecken-Teilstrecke, der die Kante zugeordnet ist.\nInnerhalb einer Fließstrecke muss die Stranglänge zwischen zwei benachbarten Knoten, die die Stranglänge des Zulauf-Knoten angibt, immer kleiner oder gleich der Stranglänge des Ablauf-Knotens sein. Bei Fließstrecken-Teilstrecken muss der Betrag der Stranglänge größer als Null sein.
        /// </summary>
        private string __Strang;
        
        /// <summary>
        /// False until Strang is assigned.
        /// </summary>
        public bool StrangIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Strang".
        /// Kennung der Fließstrecke bzw. Fließstrecken-Teilstrecke, der die Kante zugeordnet ist.\nInnerhalb einer Fließstrecke muss die Stranglänge zwischen zwei benachbarten Knoten, die die Stranglänge des Zulauf-Knoten angibt, immer kleiner oder gleich der Stranglänge des Ablauf-Knotens sein. Bei Fließstrecken-Teilstrecken muss der Betrag der Stranglänge größer als Null sein.
        /// </summary>
        public string StrangFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Laenge".
        /// Horizontalnettolänge der Kante, Angabe in Meter.
        /// </summary>
        private double __Laenge;
        
        /// <summary>
        /// False until Laenge is assigned. An unset 0.0 would fall outside the documented range of
        /// greater than 0.
        /// </summary>
        public bool LaengeIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Laenge".
        /// Horizontalnettolänge der Kante, Angabe in Meter.
        /// </summary>
        public string LaengeFormatted { get; private set; }
        
        /// <summary>
        /// Original fetched value of property: "Material".
        /// Biologisch abbaubare Rohre und Leitungen sind Holz und Rohr. \nSteinzeug ist ein Oberbegriff für: Steinzeug, Steinzeug glasiert, Steinzeug SW, Steinzeug Efficlay \nRohre aus Steinzeug gibt es in unterschiedlichen Ausführungen. Seit dem 1.1.2014 sind ausschließlich die Varianten Steinzeug glasiert, Steinzeug Efficlay und Steinzeug SW zulässig. \nAusnahme: Bestehende Leitungen können mit Steinzeug repariert werden, auch wenn im Bestand beispielsweise Steinzeug SW liegt, obwohl für eine Neuleitung nur Steinzeug glasiert zulässig wäre. \nBei Metallrohren sind folgende Werkstoffe möglich:Grauguss, Stahl, Stahl verzinkt, Edelstahl, \nKopien aus Normen und Verlegevorschrften sind bei Prüfer zu halten\nFür Kunststoffrohre sind folgende Angaben möglich: \nUnverstärktes PVC(-U),\nUnplastifiziertes PVC weich PVC(-U), PVC-U,\nPolyurethane PUR,\nPolyethylen  hochdicht PE-HD, PE, HPD, PE-HD,\nPolyethylen  HD-200, HD200, PE-HD 200,\nPolyethylen  HD-300, HD300, PE-HD 300,  \nPolyethylen extrahart PE 80\nPolyethylen HDPE\nPolypropylen PP,\nPolyamide PA,\nGlasfaserverstärkter Kunststoff GFK,\nGlasgewebeverstärktes Polyestrharz UP,\nGlasfaser-Polyester GFP\nSandwichrohre und Hybridrohre sind Kombinationen aus zwei oder mehreren der genannten Materialien. Kopien aus Normen und Verlegevorschrften sind bei Respondent zu halten\nBeton bzw. Beton bewehrt müssen auch als Materialgüte angegeben werden(beispielsweise Stahlbeton, Stahlbeton gerissen. Eine nähere Unterscheidung für Betonrohre oder Betonelemente wie Betondielen oder Hufeisenelemente ist nicht erforderlich. Hier ist mehrfache Auswahl möglich. \nFaserbeton ist kein Material in diesem Sinne und darf hier nicht angegeben werden.\n
        /// </summary>
        private string __Material;
        
        /// <summary>
        /// False until Material is assigned.
        /// </summary>
        public bool MaterialIsSet { get; private set; } = false;
        /// <summary>
        /// Formatted value of property: "Material".
        /// Biologisch abbaubare Rohre und Leitungen sind Holz und Rohr. \nSteinzeug ist ein Oberbegriff für: Steinzeug, Steinzeug glasiert, Steinzeug SW, Steinzeug Efficlay \nRohre aus Steinzeug gibt es in unterschiedlichen Ausführungen. Seit dem 1.1.2014 sind ausschließlich die Varianten Steinzeug glasiert, Steinzeug Efficlay und Steinzeug SW zulässig. \nAusnahme: Bestehende Leitungen können mit Steinzeug repariert werden, auch wenn im Bestand beispielsweise Steinzeug SW liegt, obwohl für eine Neuleitung nur Steinzeug glasiert zulässig wäre. \nBei Metallrohren sind folgende Werkstoffe möglich:Grauguss, Stahl, Stahl verzinkt, Edelstahl, \nKopien aus Normen und Verlegevorschrften sind bei Prüfer zu halten\nFür Kunststoffrohre sind folgende Angaben möglich: \nUnverstärktes PVC(-U),\nUnplastifiziertes PVC weich PVC(-U), PVC-U,\nPolyurethane PUR,\nPolyethylen  hochdicht PE-HD, PE, HPD, PE-HD,\nPolyethylen  HD-200, HD200, PE-HD 200,\nPolyethylen  HD-300, HD300, PE-HD 300,  \nPolyethylen extrahart PE 80\nPolyethylen HDPE\nPolypropylen PP,\nPolyamide PA,\nGlasfaserverstärkter Kunststoff GFK,\nGlasgewebeverstärktes Polyestrharz UP,\nGlasfaser-Polyester GFP\nSandwichrohre und Hybridrohre sind Kombinationen aus zwei oder mehreren der genannten Materialien. Kopien aus Normen und Verlegevorschrften sind bei Respondent zu halten\nBeton bzw. Beton bewehrt müssen auch als Materialgüte angegeben werden(beispielsweise Stahlbeton, Stahlbeton gerissen. Eine nähere Unterscheidung für Betonrohre oder Betonelemente wie Betondielen oder Hufeisenelemente ist nicht erforderlich. Hier ist mehrfache Auswahl möglich. \nFaserbeton ist kein Material in diesem Sinne und darf hier nicht angegeben werden.\n
        /// </summary>
        public string MaterialFormatted { get; private set; }
        
        /// <summary>
        /// A Kante always belongs to the AbwassertechnischeAnlagen passed in; Parent has a private
        /// setter and is fixed here.
        /// </summary>
        public Kante(AbwassertechnischeAnlagen parent)
        {
            // Parent is assigned before the property initializer runs, so the object already knows
            // its owner when initialization happens.
            this.Parent = parent;
            
            // Initialization goes through PropertiesInitializer, not the setters shown, so the
            // IsSet flags keep their false start values.
            Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }
        
        /// <summary>
        /// Is part of data collection: "Stammdatenkollektiv". Parent of: AbwassertechnischeAnlage.
        /// </summary>
        public AbwassertechnischeAnlagen Parent { get; private set; }
        
        /// <summary>
        /// Original value from: "KantenTyp".
        /// Gibt an, ob es sich bei der Kante um einen offenen Graben, eine Rinne, eine Druckleitung, eine Fangleitung oder um eine Abwasserleitung handelt.\n
        /// Restriction: must be value of: {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15}.
        /// </summary>
        public int KantenTyp
        {
            get
            {
                return __KantenTyp;
            }
            // Each step in this setter uses the one before it. The raw value is stored first, the
            // fixed-width text is built from it, and the combo value is taken from that text.
            set
            {
                this.__KantenTyp = value;
                // Formatted with width 1, the documented codes 10 to 15 have two digits and so
                // need more than the width given here.
                this.KantenTypFormatted = GlobalData.ToString(value, 1, true);
                // The combo value is the trimmed formatted text, for example 5 becomes "5". It
                // must be set after KantenTypFormatted because it reads that property.
                this.KantenTypComboBoxValue = KantenTypFormatted.Trim();
                // The flag is set last, so it reports true only after the raw and formatted values
                // have both been written.
                KantenTypIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "KnotenZulauf".
        /// Kennung des Zulaufknotens der untersuchten Kante\n
        /// Min length: 1.
        /// Max length: 30.
        /// </summary>
        public string KnotenZulauf
        {
            get
            {
                return __KnotenZulauf;
            }
            // Setting null is stored as is, and the flag still becomes true.
            set
            {
                this.__KnotenZulauf = value;
                // Width 30 matches the documented maximum length of the identifier.
                this.KnotenZulaufFormatted = GlobalData.ToString(value, 30);
                KnotenZulaufIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "KnotenZulaufTyp".
        /// Gibt an, ob der Knoten der Zulauf-Seite befahrbar oder nicht befahrbar ist.\n
        /// Restriction: must be value of: {0, 1}.
        /// </summary>
        public int KnotenZulaufTyp
        {
            get
            {
                return __KnotenZulaufTyp;
            }
            set
            {
                this.__KnotenZulaufTyp = value;
                // Width 1 holds both documented codes, 0 and 1.
                this.KnotenZulaufTypFormatted = GlobalData.ToString(value, 1, true);
                // This depends on KnotenZulaufTypFormatted having been set on the line before.
                this.KnotenZulaufTypComboBoxValue = KnotenZulaufTypFormatted.Trim();
                KnotenZulaufTypIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "KnotenAblauf".
        /// Kennung des Ablaufknotens der untersuchten Kante\n
        /// Min length: 1.
        /// Max length: 30.
        /// </summary>
        public string KnotenAblauf
        {
            get
            {
                return __KnotenAblauf;
            }
            set
            {
                this.__KnotenAblauf = value;
                // Width 30 matches the documented maximum length and the width used for
                // KnotenZulauf.
                this.KnotenAblaufFormatted = GlobalData.ToString(value, 30);
                KnotenAblaufIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "KnotenAblaufTyp".
        /// Gibt an, ob der Knoten der Ablauf-Seite befahrbar oder nicht befahrbar ist.\n
        /// Restriction: must be value of: {0, 1}.
        /// </summary>
        public int KnotenAblaufTyp
        {
            get
            {
                return __KnotenAblaufTyp;
            }
            set
            {
                this.__KnotenAblaufTyp = value;
                this.KnotenAblaufTypFormatted = GlobalData.ToString(value, 1, true);
                // This depends on KnotenAblaufTypFormatted having been set on the line before.
                this.KnotenAblaufTypComboBoxValue = KnotenAblaufTypFormatted.Trim();
                KnotenAblaufTypIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "SohlhoeheZulauf".
        /// Höhe der Rohrsohle am Zulauf-Knoten, Angabe in m über ortsüblicher Kanaldeckelhöhe.\n
        /// Restriction: must be greater or equal to -999.99 and less or equal to 9999.99.
        /// </summary>
        public double SohlhoeheZulauf
        {
            get
            {
                return __SohlhoeheZulauf;
            }
            set
            {
                this.__SohlhoeheZulauf = value;
                // Width 7 with 3 decimals. The documented range runs from -999.99 to 9999.99, and
                // the value is in metres.
                this.SohlhoeheZulaufFormatted = GlobalData.ToString(value, 7, 3, true);
                SohlhoeheZulaufIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "SohlhoeheAblauf".
        /// Höhe der Rohrsohle am Ablauf-Knoten, Angabe in m über ortsüblicher Kanaldeckelhöhe.\n
        /// Restriction: must be greater or equal to -999.99 and less or equal to 9999.99.
        /// </summary>
        public double SohlhoeheAblauf
        {
            get
            {
                return __SohlhoeheAblauf;
            }
            set
            {
                this.__SohlhoeheAblauf = value;
                // Same width and decimals as SohlhoeheZulauf, so both ends of the Kante are
                // formatted alike.
                this.SohlhoeheAblaufFormatted = GlobalData.ToString(value, 7, 3, true);
                SohlhoeheAblaufIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Strang".
        /// Kennung der Fließstrecke bzw. Fließstrecken-Teilstrecke, der die Kante zugeordnet ist.\nInnerhalb einer Fließstrecke muss die Stranglänge zwischen zwei benachbarten Knoten, die die Stranglänge des Zulauf-Knoten angibt, immer kleiner oder gleich der Stranglänge des Ablauf-Knotens sein. Bei Fließstrecken-Teilstrecken muss der Betrag der Stranglänge größer als Null sein.\n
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
                // Width 30, the same as Strang on Knoten, so a Kante and its Knoten use the same
                // identifier width.
                this.StrangFormatted = GlobalData.ToString(value, 30);
                StrangIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Laenge".
        /// Horizontalnettolänge der Kante, Angabe in Meter.\n
        /// Restriction: must be greater than 0 and less or equal to 99999.99.
        /// </summary>
        public double Laenge
        {
            get
            {
                return __Laenge;
            }
            set
            {
                this.__Laenge = value;
                // Width 7 with 2 decimals for a length in metres. The documented upper bound is
                // 99999.99.
                this.LaengeFormatted = GlobalData.ToString(value, 7, 2, true);
                LaengeIsSet = true;
            }
        }
        
        /// <summary>
        /// Original value from: "Material".
        /// Biologisch abbaubare Rohre und Leitungen sind Holz und Rohr. \nSteinzeug ist ein Oberbegriff für: Steinzeug, Steinzeug glasiert, Steinzeug SW, Steinzeug Efficlay \nRohre aus Steinzeug gibt es in unterschiedlichen Ausführungen. Seit dem 1.1.2014 sind ausschließlich die Varianten Steinzeug glasiert, Steinzeug Efficlay und Steinzeug SW zulässig. \nAusnahme: Bestehende Leitungen können mit Steinzeug repariert werden, auch wenn im Bestand beispielsweise Steinzeug SW liegt, obwohl für eine Neuleitung nur Steinzeug glasiert zulässig wäre. \nBei Metallrohren sind folgende Werkstoffe möglich:Grauguss, Stahl, Stahl verzinkt, Edelstahl, \nKopien aus Normen und Verlegevorschrften sind bei Prüfer zu halten\nFür Kunststoffrohre sind folgende Angaben möglich: \nUnverstärktes PVC(-U),\nUnplastifiziertes PVC weich PVC(-U), PVC-U,\nPolyurethane PUR,\nPolyethylen  hochdicht PE-HD, PE, HPD, PE-HD,\nPolyethylen  HD-200, HD200, PE-HD 200,\nPolyethylen  HD-300, HD300, PE-HD 300,  \nPolyethylen extrahart PE 80\nPolyethylen HDPE\nPolypropylen PP,\nPolyamide PA,\nGlasfaserverstärkter Kunststoff GFK,\nGlasgewebeverstärktes Polyestrharz UP,\nGlasfaser-Polyester GFP\nSandwichrohre und Hybridrohre sind Kombinationen aus zwei oder mehreren der genannten Materialien. Kopien aus Normen und Verlegevorschrften sind bei Respondent zu halten\nBeton bzw. Beton bewehrt müssen auch als Materialgüte angegeben werden(beispielsweise Stahlbeton, Stahlbeton gerissen. Eine nähere Unterscheidung für Betonrohre oder Betonelemente wie Betondielen oder Hufeisenelemente ist nicht erforderlich. Hier ist mehrfache Auswahl möglich. \nFaserbeton ist kein Material in diesem Sinne und darf hier nicht angegeben werden.\n\n
        /// Min length: 1.
        /// Max length: 4.
        /// </summary>
        public string Material
        {
            get
            {
                return __Material;
            }
            set
            {
                this.__Material = value;
                // Width 4 matches the documented maximum length of the material code.
                this.MaterialFormatted = GlobalData.ToString(value, 4);
                MaterialIsSet = true;
            }
        }
        
        /// <summary>
        /// Profil is not created in the constructor; it stays null until it is assigned.
        /// </summary>
        public Profil Profil { get; set; }
        
        /// <summary>
        /// Holds the selected child element of the Kante; it stays null until it is assigned.
        /// </summary>
        public IKanteChild Auswahlelement { get; set; }
        
        /// <summary>
        /// Relative path: "KantenTyp".
        /// </summary>
        public static string KantenTypPath
        {
            get
            {
                // This and the other *Path names are element names relative to AbsolutePath; they
                // must match the XML element names exactly.
                return "KantenTyp";
            }
        }
        
        /// <summary>
        /// Relative path: "KnotenZulauf".
        /// </summary>
        public static string KnotenZulaufPath
        {
            get
            {
                return "KnotenZulauf";
            }
        }
        
        /// <summary>
        /// Relative path: "KnotenZulaufTyp".
        /// </summary>
        public static string KnotenZulaufTypPath
        {
            get
            {
                return "KnotenZulaufTyp";
            }
        }
        
        /// <summary>
        /// Relative path: "KnotenAblauf".
        /// </summary>
        public static string KnotenAblaufPath
        {
            get
            {
                return "KnotenAblauf";
            }
        }
        
        /// <summary>
        /// Relative path: "KnotenAblaufTyp".
        /// </summary>
        public static string KnotenAblaufTypPath
        {
            get
            {
                return "KnotenAblaufTyp";
            }
        }
        
        /// <summary>
        /// Relative path: "SohlhoeheZulauf".
        /// </summary>
        public static string SohlhoeheZulaufPath
        {
            get
            {
                return "SohlhoeheZulauf";
            }
        }
        
        /// <summary>
        /// Relative path: "SohlhoeheAblauf".
        /// </summary>
        public static string SohlhoeheAblaufPath
        {
            get
            {
                return "SohlhoeheAblauf";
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
        /// Relative path: "Laenge".
        /// </summary>
        public static string LaengePath
        {
            get
            {
                return "Laenge";
            }
        }
        
        /// <summary>
        /// Relative path: "Material".
        /// </summary>
        public static string MaterialPath
        {
            get
            {
                return "Material";
            }
        }
        
        /// <summary>
        /// Absolute path: "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Kante".
        /// </summary>
        public static string AbsolutePath
        {
            get
            {
                // The ns: prefix assumes the XPath context binds "ns" to the exchange-format
                // namespace.
                return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Kante";
            }
        }
        
        /// <summary>
        /// Relative path: "Kante".
        /// </summary>
        public static string RelativePath
        {
            get
            {
                return "Kante";
            }
        }
    }
}
