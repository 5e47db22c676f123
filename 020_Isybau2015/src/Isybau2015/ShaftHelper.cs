/*
 * Extension helpers that classify Isybau objects and condition records. Two overloads of
 * IsObjectShaft test whether a master-data object or an inspected object carries a Knoten
 * selection element. The line-damage helpers read a KZustand's Streckenschaden marker: "A" opens a
 * line damage, and "B" or "E" closes it. StreckenschadenLfdNr pairs a start with its end, and
 * FindLineDamageStart and FindLineDamageEnd use it to find the partner record in a collection.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten;
using System;
using System.Collections.Generic;

namespace Isybau2015
{
    public static class ShaftHelper
    {
        public static bool IsObjectShaft(this AbwassertechnischeAnlagen o)
        {
            if (o.Auswahlelement is global::Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten) return true;
            return false;
        }

        public static bool IsObjectShaft(this InspizierteAbwassertechnischeAnlagen o)
        {
            if (o.OptischeInspektion != null && o.OptischeInspektion.Auswahlelement != null &&
                o.OptischeInspektion.Auswahlelement is global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten)
                return true;
            return false;
        }

        /// <summary>
        /// A record whose formatted marker is empty never counts as a line damage, whatever
        /// Streckenschaden holds.
        /// </summary>
        public static bool IsLineDamage(this KZustand r)
        {
            if (r.StreckenschadenFormatted == "") return false;
            return r.IsLineDamageStart() || r.IsLineDamageEnd();
        }

        public static bool IsLineDamageStart(this KZustand r)
        {
            if (r.StreckenschadenFormatted == "") return false;
            return (r.Streckenschaden == "A");
        }

        public static bool IsLineDamageEnd(this KZustand r)
        {
            if (r.StreckenschadenFormatted == "") return false;
            return (r.Streckenschaden == "B" || r.Streckenschaden == "E");
        }

        /// <summary>
        /// Throws IsybauException if end is not an end marker. Otherwise it returns the first start
        /// record with the same StreckenschadenLfdNr. For example, with the collection A#1, A#3,
        /// B#3 and end B#3, it returns A#3. When nothing matches it logs and returns null, so
        /// callers must check for null.
        /// </summary>
        public static KZustand FindLineDamageStart(KZustand end, IEnumerable<KZustand> collection)
        {
            if (!end.IsLineDamageEnd()) throw new IsybauException("Not a line damage!" + end.InspektionsKode);
            KZustand start = null;
            foreach (var item in collection)
            {
                if (item.IsLineDamageStart())
                {
                    if (end.StreckenschadenLfdNr == item.StreckenschadenLfdNr)
                    {
                        start = item;
                        break;
                    }
                }
            }
            // Walks three Parent levels up from the record to reach the object whose
            // Objektbezeichnung is logged.
            if (start == null) MyLog.MyTraceSource.Information("Line damage start not found! Object: " + end.Parent.Parent.Parent.Objektbezeichnung +" with line index: "+end.StreckenschadenLfdNr);
            return start;
        }

        /// <summary>
        /// Mirrors FindLineDamageStart: it requires a start marker and returns the first end record
        /// (B or E) with the same StreckenschadenLfdNr, or null after logging.
        /// </summary>
        public static KZustand FindLineDamageEnd(KZustand start, IEnumerable<KZustand> collection)
        {
            if (!start.IsLineDamageStart()) throw new IsybauException("Not a line damage!" + start.InspektionsKode);
            KZustand end = null;
            foreach (var item in collection)
            {
                if (item.IsLineDamageEnd())
                {
                    if (start.StreckenschadenLfdNr == item.StreckenschadenLfdNr)
                    {
                        end = item;
                        break;
                    }
                }
            }
            if (end == null) MyLog.MyTraceSource.Information("Line damage end not found! Object: " + start.Parent.Parent.Parent.Objektbezeichnung + " with line index: " + start.StreckenschadenLfdNr);

            return end;
        }

        public static int GetLineId(this KZustand kz)
        {
            return kz.StreckenschadenLfdNr;
        }
    }
}
