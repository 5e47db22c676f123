/*
 * Presents a Massnahme as editable text. Each string property reads from or writes to the wrapped
 * object, turns numbers into text and back, and clears the matching IsSet flag when a value is
 * blanked (for Sanierungsumfang, also when it cannot be parsed). The constructor also builds a
 * LagedatenFacade and a MaterialkennwerteFacade from the Massnahme's Lagedaten and
 * Materialkennwerte, so one object reaches all three levels. CopyValuesTo walks the same tree: it
 * transfers the flagged fields of this level, then hands the nested objects to the two
 * sub-facades.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmens;
using Inventory.View.Orders.Models;
using System;

namespace Inventory.View.Orders
{
    class MassnahmeFacade
    {
        /// <summary>
        /// Verfahrensbezeichnung
        /// </summary>
        public string Verfahrenbezeichnung
        {
            // Returns the stored text without checking VerfahrensbezeichnungIsSet, so a cleared
            // value reads back as the empty string the setter wrote.
            get { return source.Verfahrensbezeichnung; }
            set
            {
                // Null or empty input stores "" and clears the flag; any other text is stored
                // unchanged.
                if (!String.IsNullOrEmpty(value))
                    source.Verfahrensbezeichnung = value;
                else
                {
                    source.Verfahrensbezeichnung = "";
                    source.VerfahrensbezeichnungIsSet = false;
                }
            }
        }

        /// <summary>
        /// Sanierungsumfang
        /// </summary>
        public string Sanierungsumfang
        {
            // Reads "" while unset, otherwise the integer as text; for example, 250 gives "250".
            get { return source.SanierungsumfangIsSet ? source.Sanierungsumfang.ToString() : ""; }
            set
            {
                // "40" stores 40. Null, "" or "4,5" fail to parse and only clear the flag, which
                // leaves the old number in the field but hidden by the getter.
                if (Int32.TryParse(value, out var ivalue))
                    source.Sanierungsumfang = ivalue;
                else
                    source.SanierungsumfangIsSet = false;
            }
        }

        /// <summary>
        /// Bauwerksteil
        /// </summary>
        public string Bauwerksteil
        {
            get { return source.Bauwerksteil; }
            set
            {
                source.Bauwerksteil = value;
                // The flag follows the input: null or "" is stored as given and marks the field
                // unset.
                source.BauwerksteilIsSet = !String.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Lichte Weite
        /// </summary>
        public string LichteWeite1
        {
            get { return source.LichteWeite1IsSet ? source.LichteWeite1.ToString() : ""; }
            // Unlike Sanierungsumfang, non-numeric text such as "12a" neither stores nor clears,
            // so the previous value and flag stay as they were. Only null or "" clears the flag.
            set
            {
                // Try to parse as integer first
                if (Int32.TryParse(value, out var ivalue))
                    source.LichteWeite1 = ivalue;

                // Reset IsSet if string is empty
                if (String.IsNullOrEmpty(value))
                {
                    source.LichteWeite1IsSet = false;
                }
            }
        }

        /// <summary>
        /// Lichte Weite
        /// </summary>
        public string LichteWeite2
        {
            get { return source.LichteWeite2IsSet ? source.LichteWeite2.ToString() : ""; }
            // Works like LichteWeite1: numbers are stored, empty input clears the flag, and other
            // text is ignored.
            set
            {
                // Try to parse as integer first
                if (Int32.TryParse(value, out var ivalue))
                    source.LichteWeite2 = ivalue;

                // Reset IsSet if string is empty
                if (String.IsNullOrEmpty(value))
                {
                    source.LichteWeite2IsSet = false;
                }
            }
        }

        /// <summary>
        /// Kommentar
        /// </summary>
        public string MassnahmeKommentar
        {
            // Passes the comment through with no flag handling, while CopyValuesTo still decides
            // by KommentarIsSet.
            get { return source.Kommentar; }
            set { source.Kommentar = value; }
        }

        /// <summary>
        /// Profilkennziffer Bauteilform
        /// </summary>
        public string Profilkennziffer
        {
            // Profilkennziffer_Bauteilform is read through ToString and shows as "" while its flag
            // is unset.
            get { return source.Profilkennziffer_BauteilformIsSet ? source.Profilkennziffer_Bauteilform.ToString() : ""; }
            set
            {
                source.Profilkennziffer_Bauteilform = value;
                source.Profilkennziffer_BauteilformIsSet = !String.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Source object
        /// </summary>
        public Massnahme source { get; private set; }

        /// <summary>
        /// Facade for the Lagedaten class
        /// </summary>
        public LagedatenFacade LagedatenFacade { get; private set; }

        /// <summary>
        /// Facade for the Materialkennwerte class
        /// </summary>
        public MaterialkennwerteFacade MaterialFacade { get; private set; }

        /// <summary>
        /// Constructor with class instance
        /// </summary>
        /// <param name="m">Massnahme</param>
        public MassnahmeFacade(Massnahme m)
        {
            // m must not be null, because its Lagedaten and Materialkennwerte are read at once to
            // build the two sub-facades.
            source = m;
            LagedatenFacade = new LagedatenFacade(m.Lagedaten);
            MaterialFacade = new MaterialkennwerteFacade(m.Materialkennwerte);
        }

        /// <summary>
        /// Copies only fields whose IsSet flag is true, so unset fields leave the destination's
        /// values alone. For example, with just Bauwerksteil and LichteWeite1 set, only those two
        /// are overwritten. The sub-facades then fill the destination's Lagedaten and
        /// Materialkennwerte, which must not be null.
        /// </summary>
        public void CopyValuesTo(Massnahme destination)
        {
            if (source.VerfahrensbezeichnungIsSet) destination.Verfahrensbezeichnung = source.Verfahrensbezeichnung;
            if (source.SanierungsumfangIsSet) destination.Sanierungsumfang = source.Sanierungsumfang;
            if (source.BauwerksteilIsSet) destination.Bauwerksteil = source.Bauwerksteil;
            if (source.LichteWeite1IsSet) destination.LichteWeite1 = source.LichteWeite1;
            if (source.LichteWeite2IsSet) destination.LichteWeite2 = source.LichteWeite2;
            if (source.KommentarIsSet) destination.Kommentar = source.Kommentar;
            if (source.Profilkennziffer_BauteilformIsSet) destination.Profilkennziffer_Bauteilform = source.Profilkennziffer_Bauteilform;

            LagedatenFacade.CopyValuesTo(destination.Lagedaten);
            MaterialFacade.CopyValuesTo(destination.Materialkennwerte);
        }
    }
}
