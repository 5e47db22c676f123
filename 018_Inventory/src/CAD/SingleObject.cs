/*
 * Holds one sewer-system record together with the inspection records found for it. UpdateAbwasser
 * replaces the record, clears both inspection fields and, depending on Objektart, searches the
 * condition data collections of the record's Identifikation. It looks for inspections that have
 * the same Objektbezeichnung.
 */
using InspizierteAbwassertechnischeAnlagens = Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
#region

using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;

#endregion

namespace Inventory.CAD
{
    public class SingleObject
    {
        public AbwassertechnischeAnlagen Abwasser { get; set; }

        public InspizierteAbwassertechnischeAnlagen Inspizierte { get; set; }
        public InspizierteAbwassertechnischeAnlagen PipeInspizierteUpstream { get; set; }

        /// <summary>
        /// A null Abwasser counts as neither a pipe nor a shaft.
        /// </summary>
        public bool IsObjectPipe => (Abwasser?.Objektart ?? 0) == 1;
        public bool IsObjectShaft => (Abwasser?.Objektart ?? 0) == 2;

        /// <summary>
        /// ab must not be null, and an Objektart other than 1 or 2 leaves both inspection fields
        /// null.
        /// </summary>
        public void UpdateAbwasser(AbwassertechnischeAnlagen ab, bool updateStatus = true)
        {
            Abwasser = ab;
            Inspizierte = null;
            PipeInspizierteUpstream = null;

            switch (ab.Objektart)
            {
                case 1:
                    UpdatePipeStatus();
                    break;
                case 2:
                    UpdateShaftStatus();
                    break;
            }
        }

        private void UpdatePipeStatus()
        {
            // Three Parent steps lead from the record to the Identifikation that owns all data
            // collections.
            var ident = Abwasser.Parent.Parent.Parent;
            // Collections are walked from the last index down, so a match in a later collection
            // wins over one in an earlier collection.
            for (var dkIndex = ident.Datenkollektive.Zustandsdatenkollektiv.Count - 1; dkIndex >= 0; dkIndex--)
            {
                var zdk = ident.Datenkollektive.Zustandsdatenkollektiv[dkIndex];
                foreach (var ins in zdk.InspizierteAbwassertechnischeAnlagens)
                {
                    switch (ins.Anlagentyp)
                    {
                        case 3:
                        // Inspections of Anlagentyp 3 and 4 are skipped for pipes.
                        case 4: continue;
                    }

                    if (ins.Objektbezeichnung == Abwasser.Objektbezeichnung)
                    {
                        // Direction "O" fills Inspizierte. Any other direction, including the
                        // empty string used when there is no Rohrleitung, fills
                        // PipeInspizierteUpstream, and ?? keeps the first match for each.
                        var insDirection = (ins?.OptischeInspektion?.Auswahlelement as InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung)?.Inspektionsrichtung ?? "";
                        if (insDirection == "O")
                            Inspizierte = Inspizierte ?? ins;
                        else
                            PipeInspizierteUpstream = PipeInspizierteUpstream ?? ins;

                        // Stops once both fields are filled; otherwise the whole search runs and
                        // either field may stay null.
                        if (Inspizierte != null && PipeInspizierteUpstream != null)
                            return;
                    }
                }
            }
        }

        private void UpdateShaftStatus()
        {
            var ident = Abwasser.Parent.Parent.Parent;
            for (var dkIndex = ident.Datenkollektive.Zustandsdatenkollektiv.Count - 1; dkIndex >= 0; dkIndex--)
            {
                var zdk = ident.Datenkollektive.Zustandsdatenkollektiv[dkIndex];
                foreach (var ins in zdk.InspizierteAbwassertechnischeAnlagens)
                {
                    switch (ins.Anlagentyp)
                    {
                        // For shafts, Anlagentyp 1 and 2 are skipped, and the first matching
                        // inspection is taken at once.
                        case 1:
                        case 2: continue;
                    }
                    if (ins.Objektbezeichnung == Abwasser.Objektbezeichnung)
                    {
                        Inspizierte = ins;
                        return;
                    }
                }
            }
        }
    }
}
