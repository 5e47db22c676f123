using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using ZustandsDataLoad.Model.Helpers;
using ZustandsDataLoad.Model.Zustandsklassifizierungs.Masterdata;
using RohrKlassifizierung = Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klassifizierung;
using KnotenKlassifizierung = Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung;

namespace ZustandsDataLoad.Model.Zustandsklassifizierungs.Processes
{
    /// <summary>
    /// Classification of inspection findings after DWA-M 149-3 with the rows of <see cref="CodeTable"/>.
    /// </summary>
    public static class ClassificationManager
    {
        /// <summary> Classes of one finding; null for a code the table does not classify. </summary>
        public static DamageClasses Classify(string code, string ch1, double? quantification)
        {
            var key = CodeTable.GetKey(code);
            // A code the table does not know gives null, not empty classes.
            if (key == null) return null;
            var ret = new DamageClasses();
            // Only rules whose Charakterisierung 1 matches; a rule that gives no class for this
            // quantification is skipped.
            foreach (var rule in CodeTable.Rules[key].Where(r => r.Matches(ch1)))
            {
                var c = rule.GetClass(quantification);
                if (c == null) continue;
                switch (rule.Requirement)
                {
                    // Per requirement the lowest class of all matching rules wins: rules giving 3
                    // and 1 for D leave Dichtheit 1. A requirement with no rule stays null, and
                    // other requirement letters are ignored.
                    case 'D': ret.Dichtheit = Math.Min(ret.Dichtheit ?? 5, c.Value); break;
                    case 'S': ret.Standsicherheit = Math.Min(ret.Standsicherheit ?? 5, c.Value); break;
                    case 'B': ret.Betriebssicherheit = Math.Min(ret.Betriebssicherheit ?? 5, c.Value); break;
                }
            }
            // Non-null even when no rule applied; all three classes are then null.
            return ret;
        }

        public static string GetCodeDescription(InspizierteAbwassertechnischeAnlagen iab, string code, string ch1, string ch2)
        {
            var key = CodeTable.GetKey(code);
            if (key == null) return "";
            var text = $"{code}: {CodeTable.Descriptions[key]}";
            // With Charakterisierung 1 set, code "X", ch1 "A" and ch2 "B" give "X: <description>
            // (AB)".
            return string.IsNullOrEmpty(ch1) ? text : $"{text} ({ch1}{ch2})";
        }

        /// <summary>
        /// Classifies every finding of the object, writes the classes (vorläufig and endgültig, automatic)
        /// into each finding and the governing class and damage into the object's Bewertung. Returns the
        /// governing class, null when no finding could be classified.
        /// </summary>
        public static int? ClassifyObject(InspizierteAbwassertechnischeAnlagen iab)
        {
            var element = iab?.OptischeInspektion?.Auswahlelement;
            // Pipe and manhole findings share member names but no common type, hence dynamic; any
            // other element gives null.
            IEnumerable<dynamic> findings = (element as Rohrleitung)?.RZustands ?? (IEnumerable<dynamic>)(element as Knoten)?.KZustands;
            if (findings == null) return null;
            int? governing = null;
            string governingCode = null;
            foreach (var z in findings)
            {
                // Explicit casts bind the call to Classify's parameter types instead of resolving
                // it at run time.
                DamageClasses cl = Classify((string)z.InspektionsKode, (string)z.Charakterisierung1, QuantificationHelper.ToNumber((object)z.Auswahlelement1Numerisch));
                if (cl == null) continue;
                // A classification is only created when missing; an existing one keeps its other
                // values.
                if (z.Klassifizierung == null)
                {
                    dynamic k = z is Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand
                        ? new RohrKlassifizierung(z) : new KnotenKlassifizierung(z);
                    z.Klassifizierung = k;
                }
                Write(z.Klassifizierung, cl);
                // The lowest Max over all findings governs; on a tie the first finding keeps it,
                // so Max 3 then 2 then 2 gives 2 with the second finding's code.
                if (governing == null || cl.Max < governing)
                {
                    governing = cl.Max;
                    governingCode = z.InspektionsKode;
                }
            }
            if (governing == null) return null;
            // The Bewertung is created on first classification and then reused.
            dynamic bew = element is Rohrleitung r ? r.Bewertung ??= new Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung(r)
                : (element as Knoten).Bewertung ??= new Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Bewertung((Knoten)element);
            bew.KlasseAutomatisch = governing.Value;
            bew.MassgebenderSchaden = governingCode;
            bew.Bewertungsdatum = DateTime.Today;
            return governing;
        }

        private static void Write(dynamic k, DamageClasses cl)
        {
            // Only requirements with a class are written; parts already present for the others
            // keep their values.
            if (cl.Dichtheit != null)
            {
                k.Dichtheit ??= Create(k, "Dichtheit");
                k.Dichtheit.SKDvAuto = cl.Dichtheit.Value;
                // The same class goes into the vorläufig and the endgültig automatic value.
                k.Dichtheit.SKDeAuto = cl.Dichtheit.Value;
            }
            if (cl.Standsicherheit != null)
            {
                k.Standsicherheit ??= Create(k, "Standsicherheit");
                k.Standsicherheit.SKSvAuto = cl.Standsicherheit.Value;
                k.Standsicherheit.SKSeAuto = cl.Standsicherheit.Value;
            }
            if (cl.Betriebssicherheit != null)
            {
                k.Betriebssicherheit ??= Create(k, "Betriebssicherheit");
                k.Betriebssicherheit.SKBvAuto = cl.Betriebssicherheit.Value;
                k.Betriebssicherheit.SKBeAuto = cl.Betriebssicherheit.Value;
            }
            k.MaxSKeAuto = cl.Max;
        }

        /// <summary> New requirement part (Dichtheit, ...) of the pipe or manhole classification k. </summary>
        private static object Create(object k, string property) =>
            Activator.CreateInstance(k.GetType().GetProperty(property).PropertyType, k);
    }
}
