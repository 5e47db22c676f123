using System.Globalization;

namespace ZustandsDataLoad.Model.Zustandsklassifizierungs.Masterdata
{
    /// <summary>
    /// One classification row of a condition code (DWA-M 149-3): the requirement it rates
    /// (D Dichtheit, S Standsicherheit, B Betriebssicherheit), the characterisations 1 it holds for
    /// ("*" all) and either a fixed class or the lower limits of the first quantification for the
    /// classes 0 to 3 (a smaller value gives class 4).
    /// </summary>
    public class CodeRule
    {
        public char Requirement { get; set; }
        public string Ch1 { get; set; }
        public int? FixedClass { get; set; }
        public double[] Limits { get; set; }

        public bool Matches(string ch1) => Ch1 == "*" || (!string.IsNullOrEmpty(ch1) && Ch1.Contains(ch1[0]));

        /// <summary> Class of this row; null when it needs a quantification that is missing. </summary>
        public int? GetClass(double? q)
        {
            if (FixedClass != null) return FixedClass;
            if (q == null) return null;
            for (int i = 0; i < Limits.Length; i++)
                if (q.Value >= Limits[i]) return i;
            return 4;
        }

        public override string ToString() => $"{Requirement}  Ch1 {Ch1}: " + (FixedClass != null ? $"Klasse {FixedClass}"
            : string.Join(", ", Limits.Select((l, i) => $"Klasse {i} ab {l.ToString(CultureInfo.InvariantCulture)}")) + ", sonst Klasse 4");
    }

    /// <summary>
    /// Main condition codes of pipes (B..) and manholes (D..) of DWA-M 149-2 / ISYBAU 2015, keyed by
    /// the two letters after the first one, with their classification rows.
    /// </summary>
    public static class CodeTable
    {
        // code; description; rows "requirement ch1 class" or "requirement ch1 L:limit0/limit1/limit2/limit3"
        private static readonly string[] table =
        {
            "AA;Verformung;S * L:15/10/7/3;B * L:50/25/15/10",
            "AB;Rissbildung;D A 4;D BC L:3/2/1/0.5;S BC L:5/3/2/1",
            "AC;Bruch/Einsturz;S A 1;D A 1;S BC 0;D BC 0;B C 0",
            "AD;Mauerwerk defekt;S * 1;D * 2",
            "AE;Fehlender Mörtel;D * 2;S * 3",
            "AF;Oberflächenschaden;S * 3;D * 3",
            "AG;Einragender Anschluss;B * L:50/30/20/10",
            "AH;Schadhafter Anschluss;D * 2;S * 3",
            "AI;Einragendes Dichtungsmaterial;B * L:50/30/15/5",
            "AJ;Verschobene Verbindung;D * L:50/25/10/5",
            "AK;Schadhafte Auskleidung;D * 3",
            "AL;Schadhafte Reparatur;D * 3",
            "AM;Schadhafte Schweißnaht;D * 3",
            "AN;Poröse Wand;D * 2",
            "AO;Boden sichtbar;S * 1;D * 1",
            "AP;Hohlraum sichtbar;S * 0;D * 1",
            "BA;Wurzeln;B * L:50/30/10/5;D * 3",
            "BB;Anhaftende Stoffe;B * L:50/30/20/10",
            "BC;Ablagerungen;B * L:50/30/20/10",
            "BD;Eindringen von Bodenmaterial;S * 1;D * 1",
            "BE;Andere Hindernisse;B * L:50/30/20/10",
            "BF;Infiltration;D A 3;D B 2;D C 1;D D 0",
            "BG;Exfiltration;D * 1",
            "BH;Ungeziefer;B * 4",
        };

        public static Dictionary<string, string> Descriptions { get; } = new();
        public static Dictionary<string, List<CodeRule>> Rules { get; } = new();

        static CodeTable()
        {
            foreach (var line in table)
            {
                var parts = line.Split(';');
                Descriptions[parts[0]] = parts[1];
                Rules[parts[0]] = parts.Skip(2).Select(p => p.Split(' ')).Select(p => new CodeRule
                {
                    Requirement = p[0][0],
                    Ch1 = p[1],
                    FixedClass = p[2].StartsWith("L:") ? null : int.Parse(p[2]),
                    Limits = p[2].StartsWith("L:") ? p[2].Substring(2).Split('/').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray() : null,
                }).ToList();
            }
        }

        /// <summary> Table key of an inspection code: "BAB" (pipe) and "DAB" (manhole) give "AB"; null for others. </summary>
        public static string GetKey(string code)
        {
            if (code == null || code.Length != 3 || (code[0] != 'B' && code[0] != 'D')) return null;
            var key = code.Substring(1, 2).ToUpperInvariant();
            return Rules.ContainsKey(key) ? key : null;
        }
    }
}
