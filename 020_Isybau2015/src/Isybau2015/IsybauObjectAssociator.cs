/*
 * Pairs master sewage objects with their inspected counterparts by Objektbezeichnung. Refresh
 * rebuilds two dictionaries in which each name holds at most one Kante slot and one Knoten slot.
 * Master objects choose their slot by Objektart (1 Kante, 2 Knoten), and inspected objects by
 * Anlagentyp (1 or 2 Kante, 3 or 4 Knoten). GetAbwasser and GetInspizierte look up the other
 * dictionary under the same name and slot, so they reflect only the last Refresh.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using MyLog;
using System.Runtime.Versioning;

namespace Isybau2015
{
    public class IsybauObjectAssociator
    {
        /// <summary>
        /// Keyed by Objektbezeichnung. A pipe and a node may share a name because they land in
        /// different slots.
        /// </summary>
        private Dictionary<string, IsybauObjects<AbwassertechnischeAnlagen>> mainObjects;
        private Dictionary<string, IsybauObjects<InspizierteAbwassertechnischeAnlagen>> statusObjects;

        public IsybauObjectAssociator()
        {
            mainObjects = new Dictionary<string, IsybauObjects<AbwassertechnischeAnlagen>>();
            statusObjects = new Dictionary<string, IsybauObjects<InspizierteAbwassertechnischeAnlagen>>();
        }

        public void Refresh(IEnumerable<AbwassertechnischeAnlagen> ab, IEnumerable<InspizierteAbwassertechnischeAnlagen> iab)
        {
            // Both maps are cleared first so nothing from an earlier call lingers. A null sequence
            // leaves its map empty.
            mainObjects.Clear();
            statusObjects.Clear();

            bool error = false;

            if (ab != null)
            {
                foreach (AbwassertechnischeAnlagen a in ab)
                {
                    // A null Objektbezeichnung makes the dictionary throw ArgumentNullException.
                    if (!mainObjects.ContainsKey(a.Objektbezeichnung))
                        mainObjects.Add(a.Objektbezeichnung, new IsybauObjects<AbwassertechnischeAnlagen>());


                    IsybauObjects<AbwassertechnischeAnlagen> o = mainObjects[a.Objektbezeichnung];
                    // Any Objektart other than 1 or 2 throws, leaving the maps holding only the
                    // objects processed so far.
                    if (a.Objektart == 1)
                    {
                        if (o.Kante != null)
                        {
                            string s = "Kante abwasser already exist - not possible to add new one: " + o.Kante.Objektbezeichnung;
                            MyTraceSource.Warning(s);
                            error = true;
                        }
                        // On a duplicate a warning is logged, and the later object replaces the
                        // earlier one in the slot.
                        o.Kante = a;
                    }
                    else if (a.Objektart == 2)
                    {
                        if (o.Knoten != null)
                        {
                            string s = "Knoten abwasser already exist - not possible to add new one" + o.Knoten.Objektbezeichnung;
                            MyTraceSource.Warning(s);
                            error = true;
                        }
                        o.Knoten = a;
                    }
                    else
                        throw new NotSupportedException($"Abwasser.objektart {a.Objektart} is invalid for element: {a.Objektbezeichnung} ");
                }
            }
            if (iab != null)
            {
                foreach (InspizierteAbwassertechnischeAnlagen a in iab)
                {

                    if (!statusObjects.ContainsKey(a.Objektbezeichnung))
                        statusObjects.Add(a.Objektbezeichnung, new IsybauObjects<InspizierteAbwassertechnischeAnlagen>());

                    IsybauObjects<InspizierteAbwassertechnischeAnlagen> o = statusObjects[a.Objektbezeichnung];
                    // Anlagentyp 1 or 2 maps to the Kante slot and 3 or 4 to the Knoten slot. Any
                    // other value throws, as in the master loop.
                    if (a.Anlagentyp == 1 || a.Anlagentyp == 2)
                    {
                        if (o.Kante != null)
                        {
                            string s = $"Kante inspizierte already exist (anlagenTyp: {a.Anlagentyp}) - not possible to add new one: {o.Kante.Objektbezeichnung}";
                            MyTraceSource.Warning(s);
                            error = true;
                        }
                        // As with master objects, a duplicate is logged and the last one read
                        // wins.
                        o.Kante = a;
                    }
                    else if (a.Anlagentyp == 3 || a.Anlagentyp == 4)
                    {
                        if (o.Knoten != null)
                        {
                            string s = "Knoten inspizierte already exist (anlagenTyp: " + a.Anlagentyp.ToString() + ") - not possible to add new one: " + o.Knoten.Objektbezeichnung;
                            MyTraceSource.Warning(s);
                            error = true;
                        }
                        o.Knoten = a;
                    }
                    else
                        throw new NotSupportedException("InspizierteAbwasser.objektart is invalid: " + a.Anlagentyp.ToString());
                }
            }
        }

        /// <summary>
        /// For example, an inspected object named "X" with Anlagentyp 3 returns the master Knoten
        /// registered under "X" with Objektart 2. An unknown name, an empty slot or an Anlagentyp
        /// outside 1-4 gives null.
        /// </summary>
        public AbwassertechnischeAnlagen? GetAbwasser(InspizierteAbwassertechnischeAnlagen iab)
        {
            if (mainObjects.ContainsKey(iab.Objektbezeichnung))
            {
                AbwassertechnischeAnlagen? a = null;
                if (iab.Anlagentyp == 1 || iab.Anlagentyp == 2)
                {
                    a = mainObjects[iab.Objektbezeichnung].Kante;
                }
                else if (iab.Anlagentyp == 3 || iab.Anlagentyp == 4)
                {
                    a = mainObjects[iab.Objektbezeichnung].Knoten;
                }
                return a;
            }
            else
                return null;
        }

        /// <summary>
        /// This is the mirror of GetAbwasser: Objektart 1 reads the Kante slot and 2 the Knoten
        /// slot. Other values or unknown names give null.
        /// </summary>
        public InspizierteAbwassertechnischeAnlagen? GetInspizierte(AbwassertechnischeAnlagen a)
        {
            if (statusObjects.ContainsKey(a.Objektbezeichnung))
            {
                InspizierteAbwassertechnischeAnlagen? iab = null;
                if (a.Objektart == 1)
                    iab = statusObjects[a.Objektbezeichnung].Kante;
                else if (a.Objektart == 2)
                    iab = statusObjects[a.Objektbezeichnung].Knoten;

                return iab;
            }
            else
                return null;
        }

        private class IsybauObjects<T>
        {
            public T? Kante;
            public T? Knoten;
        }
    }
}
