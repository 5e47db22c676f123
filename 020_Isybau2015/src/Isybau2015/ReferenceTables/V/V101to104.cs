namespace Isybau2015.ReferenceTables.V
{
    // Code lists of the geometry data (ISYBAU 2015 reference tables V101 - V104).

    /// <summary>V101 GeoObjektart (same codes as enum V101_GeoObjektart)</summary>
    public class V101 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new V101();
        /// <summary>
        /// The codes run from "1" to "42" without gaps, and the summary ties them to enum
        /// V101_GeoObjektart, so a code added here belongs in the enum too.
        /// </summary>
        private V101() : base("1", "Schacht Rund", "2", "Schacht Eckig", "3", "Sonderschacht", "4", "Haltung", "5", "Leitung", "6", "Drainageleitung", "7", "Druckleitung", "8", "Anschlusspunkt", "9", "Anschlusspunkt Allgemein", "10", "Gebäudeanschluss", "11", "Regenfallrohr", "12", "Anschlusspunkt Strassenablauf", "13", "Zu Ablauf Entwässerungsrinne", "14", "Sonderbauwerk Speichereinrichtung", "15", "Sonderbauwerk Trennund Aufbereitungsanlage", "16", "Sonderbauwerk Kläranlage", "17", "Sonderbauwerk Auslaufbauwerk", "18", "Sonderbauwerk Pumpe", "19", "Sonderbauwerk Wehr Und Überlauf", "20", "Sonderbauwerk Drossel", "21", "Sonderbauwerk Schieber", "22", "Absperrschieber Druckleitung", "23", "Versickerungsflache", "24", "Versickerungsanlage Mit Oberirdischer Speicherung", "25", "Versickerungsteich", "26", "Versickerungsanlage Mit Unterirdischer Speicherung", "27", "Versickerungsrohr", "28", "Versickerungsschacht", "29", "Zisterne Regenwassernutzungsanlage", "30", "Entwässerungsrinne", "31", "Breitflachiger Zu Oder Überlauf Regenwasser", "32", "Gerinne", "33", "Zu Ablauf Versickerungsanlage", "34", "Rohrende Verschlossen", "35", "Entwässerungspunkt Im Gebäude", "36", "Bodenablauf", "37", "Zulauf Gerinne", "38", "Dränage Anfang", "39", "Gerinnepunkt", "40", "Sonderbauwerk Pumpwerk", "41", "Sonderbauwerk Rechen", "42", "Sonderbauwerk Sieb") { }
    }

    /// <summary>V102 GeoObjekttyp</summary>
    public class V102 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new V102();
        /// <summary>
        /// Single-letter codes: "P" for point, "L" for line, "F" for area.
        /// </summary>
        private V102() : base("P", "Punkt", "L", "Linie", "F", "Fläche") { }
    }

    /// <summary>V103 Lagegenauigkeitsklasse</summary>
    public class V103 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new V103();
        /// <summary>
        /// Classes A to C are upper bounds that widen from 3 to 50 cm; D is open-ended.
        /// </summary>
        private V103() : base("A", "Lagegenauigkeit bis +/- 3 cm", "B", "Lagegenauigkeit bis +/- 10 cm", "C", "Lagegenauigkeit bis +/- 50 cm", "D", "Lagegenauigkeit schlechter als +/- 50 cm") { }
    }

    /// <summary>V104 Höhengenauigkeitsklasse</summary>
    public class V104 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new V104();
        /// <summary>
        /// Same letters as V103 but tighter limits: "B" means +/- 3 cm here and +/- 10 cm in V103.
        /// </summary>
        private V104() : base("A", "Höhengenauigkeit bis +/- 1 cm", "B", "Höhengenauigkeit bis +/- 3 cm", "C", "Höhengenauigkeit bis +/- 10 cm", "D", "Höhengenauigkeit schlechter als +/- 10 cm") { }
    }
}
