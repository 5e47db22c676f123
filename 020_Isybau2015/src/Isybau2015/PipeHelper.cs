/*
 * Extension helpers for telling pipes apart from other objects and for pairing line damage
 * records. A master object counts as a pipe when its Auswahlelement is a Kante. An inspected
 * object counts as one when its optical inspection chose a Rohrleitung, which also supplies the
 * inspection direction. For RZustand, Streckenschaden "A" marks a start and "B" or "E" an end. The
 * Find methods pair a start and an end that share StreckenschadenLfdNr.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using MyLog;

namespace Isybau2015
{
    public static class PipeHelper
    {
        public static bool IsObjectPipe(this AbwassertechnischeAnlagen o)
        {
            return o.Auswahlelement is Kante;
        }
        public static bool IsObjectPipe(this InspizierteAbwassertechnischeAnlagen o)
        {
            if (o.OptischeInspektion != null && o.OptischeInspektion.Auswahlelement != null && o.OptischeInspektion.Auswahlelement is Rohrleitung)
                return true;

            return false;
        }

        public static string? GetInspektionDirection(this InspizierteAbwassertechnischeAnlagen o)
        {
            if (o.OptischeInspektion != null && o.OptischeInspektion.Auswahlelement != null && o.OptischeInspektion.Auswahlelement is Rohrleitung)
            {
                string r = ((Rohrleitung)o.OptischeInspektion.Auswahlelement).Inspektionsrichtung;
                // Trimming and upper-casing let " o " count as "O". Any other value, including
                // empty, gives null, and a null Inspektionsrichtung throws here.
                r = r.Trim().ToUpper();

                if (r != "O" && r != "U")
                    return null;

                return r;
            }

            return null;
        }


        public static bool IsLineDamage(this RZustand r)
        {
            // Empty formatted text marks an unset Streckenschaden, so no comparison is attempted.
            if (r.StreckenschadenFormatted == "")
                return false;

            return r.IsLineDamageStart() || r.IsLineDamageEnd();
        }

        public static bool IsLineDamageStart(this RZustand r)
        {
            //A
            if (r.StreckenschadenFormatted == "")
                return false;

            // The comparison is exact and case-sensitive, without trimming.
            return r.Streckenschaden == "A";
        }

        public static bool IsLineDamageEnd(this RZustand r)
        {
            if (r.StreckenschadenFormatted == "")
                return false;
            return r.Streckenschaden == "B" || r.Streckenschaden == "E";
        }

        public static RZustand? FindLineDamageStart(RZustand end, IEnumerable<RZustand> collection)
        {
            // Precondition: the argument must itself be an end record, otherwise an exception is
            // thrown.
            if (!end.IsLineDamageEnd())
                throw new IsybauException("Not a line damage!" + end.InspektionsKode, null);

            RZustand? start = null;
            // The first start in enumeration order with the same LfdNr wins; for example, an end
            // with LfdNr 2 pairs with the first "A" record numbered 2. If none matches, the object
            // name three Parent levels up is logged and null is returned.
            foreach (RZustand rz in collection)
            {
                if (rz.IsLineDamageStart())
                {
                    if (end.StreckenschadenLfdNr == rz.StreckenschadenLfdNr)
                    {
                        start = rz;
                        break;
                    }
                }
            }

            if (start == null)
                MyTraceSource.Information("Line damage start not found! Object: " + end.Parent.Parent.Parent.Objektbezeichnung + " with line index: " + end.StreckenschadenLfdNr);

            return start;
        }

        public static RZustand? FindLineDamageEnd(RZustand start, IEnumerable<RZustand> collection)
        {
            // Precondition: the argument must be a start record.
            if (!start.IsLineDamageStart())
                throw new IsybauException("Not a line damage!" + start.InspektionsKode, null);

            RZustand? end = null;
            // This mirrors the start search: the first "B" or "E" record sharing the LfdNr is
            // taken, and null is returned after logging when none is found.
            foreach (RZustand rz in collection)
            {
                if (rz.IsLineDamageEnd())
                {
                    if (start.StreckenschadenLfdNr == rz.StreckenschadenLfdNr)
                    {
                        end = rz;
                        break;
                    }
                }
            }

            if (end == null)
                MyTraceSource.Information("Line damage end not found! Object: " + start.Parent.Parent.Parent.Objektbezeichnung + " with line index: " + start.StreckenschadenLfdNr);

            return end;
        }

        /// <summary>
        /// This is the same number the Find methods use as the pairing key.
        /// </summary>
        public static int GetLineId(this RZustand rz)
        {
            return rz.StreckenschadenLfdNr;
        }
    }
}
