/*
 * Exposes the fields of an Auftrag as strings plus one DateTime, reading and writing the wrapped
 * instance directly. Each text getter returns "" while its IsSet flag is false, so callers see a
 * blank field and an unset field the same way. Setters store non-empty text and parse
 * Auftragskennung and Auftragsart as Int32. On empty or unparseable input they only clear the
 * flag, which leaves the old value in place but hidden. Auftragsdatum has no flag handling and
 * passes straight through.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using System;

namespace Inventory.View.Orders.Models
{
    class AuftragFacade
    {
        /// <summary>
        /// Auftragsbezeichnung
        /// </summary>
        public string Auftragsbezeichnung
        {
            get { 
                // The flag, not the stored value, decides what is shown: an unset field reads as
                // "" even while text is still held.
                if (source.AuftragsbezeichnungIsSet)
                    return source.Auftragsbezeichnung;
                else
                    return "";
            }
            set
            {
                // Null or "" clears the flag without overwriting the previous text; anything else
                // is stored as given.
                if (!String.IsNullOrEmpty(value))
                    source.Auftragsbezeichnung = value;
                else
                    source.AuftragsbezeichnungIsSet = false;
            }
        }

        /// <summary>
        /// Auftragsnummer
        /// </summary>
        public string Auftragsnummer
        {
            get
            { 
                if (source.AuftragsnummerIsSet)
                    return source.Auftragsnummer;
                else
                    return "";
            }
            set
            {

                // Follows the same rule as Auftragsbezeichnung: empty input only marks the number
                // unset.
                if (!String.IsNullOrEmpty(value))
                    source.Auftragsnummer = value;
                else
                    source.AuftragsnummerIsSet = false;
            }
        }

        /// <summary>
        /// Auftragskennung
        /// </summary>
        public string Auftragskennung
        {
            get
            {
                // An unset id reads as ""; a set one is shown in default integer form, so 17
                // becomes "17".
                if (source.AuftragskennungIsSet)
                    return source.Auftragskennung.ToString();
                else
                    return "";
            }
            set
            {
                // "17" stores 17. "", null or "A7" fail Int32.TryParse and only clear the flag.
                if (Int32.TryParse(value, out var ivalue))
                    source.Auftragskennung = ivalue;
                else
                    source.AuftragskennungIsSet = false;
            }
        }

        /// <summary>
        /// Auftragsdatum
        /// </summary>
        public DateTime Auftragsdatum
        {
            get { 
                // The date is read and written with no IsSet check, so the getter returns whatever
                // the Auftrag holds.
                return source.Auftragsdatum; 
            }
            set {
                source.Auftragsdatum = value;
            }
        }

        /// <summary>
        /// Auftragsart
        /// </summary>
        public string Auftragsart
        {
            get
            {
                if (source.AuftragsartIsSet)
                    return source.Auftragsart.ToString();
                else
                    return "";
            }
            set
            {
                // Parsed like Auftragskennung: "3" stores 3, and anything Int32.TryParse rejects
                // clears the flag.
                if (Int32.TryParse(value, out var ivalue))
                    source.Auftragsart = ivalue; 
                else
                    source.AuftragsartIsSet = false;
            }
        }

        /// <summary>
        /// Auftragnehmer
        /// </summary>
        public string Auftragnehmer
        {
            get { 
                if (source.AuftragnehmerIsSet)
                    return source.Auftragnehmer;
                else 
                    return "";
            }
            set
            {
                // Auftragnehmer, Bauueberwachung, Qualitaetsueberwachung and Objektbetreuung all
                // follow the text rule: store non-empty input, otherwise clear the flag and keep
                // the old text.
                if (!String.IsNullOrEmpty(value))
                    source.Auftragnehmer = value;
                else 
                    source.AuftragnehmerIsSet = false;
            }
        }

        /// <summary>
        /// Bauüberwachung
        /// </summary>
        public string Bauueberwachung
        {
            get
            {
                if (source.BauueberwachungIsSet)
                    return source.Bauueberwachung;
                else
                    return "";
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                    source.Bauueberwachung = value;
                else
                    source.BauueberwachungIsSet = false;
            }
        }

        /// <summary>
        /// Qualitätsüberwachung
        /// </summary>
        public string Qualitaetsueberwachung
        {
            get
            {
                if (source.QualitaetsueberwachungIsSet)
                    return source.Qualitaetsueberwachung;
                else
                    return "";
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                    source.Qualitaetsueberwachung = value;
                else
                    source.QualitaetsueberwachungIsSet = false;
            }
        }

        /// <summary>
        /// Objektbetreuung
        /// </summary>
        public string Objektbetreuung
        {
            get
            {
                if (source.ObjektbetreuungIsSet)
                    return source.Objektbetreuung;
                else
                    return "";
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                    source.Objektbetreuung = value;
                else
                    source.ObjektbetreuungIsSet = false;
            }
        }
        /// <summary>
        /// Original instance
        /// </summary>
        public Auftrag source
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="src"></param>
        public AuftragFacade(Auftrag src)
        {
            // Every property works on src, so a null src fails on the first property access, not
            // here.
            source = src;
        }
    }
}
