namespace Isybau2015.ReferenceTables.U
{
    // Code lists of the condition data (ISYBAU 2015 reference tables U100, U103 - U112).

    /// <summary>U100 Rohrleitungstyp</summary>
    public class U100 : CodeTable
    {
        /// <summary>
        /// The constructor is private, so Instance is the only object of this table.
        /// </summary>
        public static IReferenceTable Instance { get; } = new U100();
        /// <summary>
        /// The arguments alternate code and text; this table starts at "0", while U103 gives the
        /// same two kinds the codes "1" and "2".
        /// </summary>
        private U100() : base("0", "Haltung", "1", "Leitung") { }
    }

    /// <summary>U103 Anlagentyp</summary>
    public class U103 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new U103();
        private U103() : base("1", "Haltung", "2", "Leitung", "3", "Schacht", "4", "Bauwerk") { }
    }

    /// <summary>U104 Inspektionsrichtung</summary>
    public class U104 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new U104();
        /// <summary>
        /// The codes here are letters, not digits.
        /// </summary>
        private U104() : base("O", "in Fließrichtung", "U", "gegen Fließrichtung") { }
    }

    /// <summary>U105 Bezugspunkt Lage</summary>
    public class U105 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new U105();
        private U105() : base("1", "Schachtmitte", "2", "Rohranfang (Schachtinnenwand)", "3", "Sonstiger Bezugspunkt") { }
    }

    /// <summary>U106 Wetter</summary>
    public class U106 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new U106();
        private U106() : base("1", "kein Niederschlag", "2", "Regen", "3", "Schnee- bzw. Eisschmelze") { }
    }

    /// <summary>U107 Wasserhaltung</summary>
    public class U107 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new U107();
        private U107() : base("1", "keine Maßnahme", "2", "Absperrung", "3", "Überpumpen", "4", "Sonstige Maßnahme") { }
    }

    /// <summary>U108 Inspektionsverfahren</summary>
    public class U108 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new U108();
        /// <summary>
        /// The codes start at "0", as in U100.
        /// </summary>
        private U108() : base("0", "TV-Inspektion", "1", "Begehung", "2", "Spiegelung", "3", "Sonstiges Verfahren") { }
    }

    /// <summary>U109 Inspektionsart</summary>
    public class U109 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new U109();
        private U109() : base("1", "Erstinspektion", "2", "Wiederholungsinspektion", "3", "Abnahmeinspektion", "4", "Inspektion nach Sanierung", "5", "Gewährleistungsinspektion") { }
    }

    /// <summary>U110 Videospeichermedium</summary>
    public class U110 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new U110();
        private U110() : base("1", "VHS", "2", "S-VHS", "3", "CD", "4", "DVD", "5", "Festplatte / digitale Datei", "6", "Sonstiges Medium") { }
    }

    /// <summary>U111 Fotospeichermedium</summary>
    public class U111 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new U111();
        /// <summary>
        /// The same medium has different codes in U110 and U111: a CD is "3" there but "2" here.
        /// </summary>
        private U111() : base("1", "Papierabzug", "2", "CD", "3", "DVD", "4", "Festplatte / digitale Datei", "5", "Sonstiges Medium") { }
    }

    /// <summary>U112 Bewertungsverfahren</summary>
    public class U112 : CodeTable
    {
        public static IReferenceTable Instance { get; } = new U112();
        /// <summary>
        /// Code "1" names the older ISYBAU evaluation method and "2" names DWA-M 149-3, so a stored
        /// "1" is not a DWA class.
        /// </summary>
        private U112() : base("1", "ISYBAU 2001/2006", "2", "DWA-M 149-3", "3", "Sonstiges Verfahren") { }
    }
}
