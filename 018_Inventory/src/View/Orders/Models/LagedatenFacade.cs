/*
 * Exposes a Lagedaten instance as text: two stations as doubles, a documentation direction and a
 * comment as strings, and two positions as Int32. Getters return "" while the matching IsSet flag
 * is false, except the comment, which is returned as stored. Numeric setters store a value only
 * when it parses, and clear the flag only on null or empty input, so other text leaves both field
 * and flag untouched. CopyValuesTo pushes the flagged fields onto another Lagedaten.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmens;
using System;

namespace Inventory.View.Orders.Models
{
    internal class LagedatenFacade
    {
        public string LagedatenStationierungAnfang
        {
            get {
                // A set station is formatted with ToStringInvariant(2), the same call the position
                // grid uses for quantities.
                var isSet = source.StationierungAnfangIsSet;
                if (isSet)
                    return source.StationierungAnfang.ToStringInvariant(2);
                else
                    return "";
            }
            set
            {
                // Parsing goes through DoubleHelper.TryParseDoubleInvariant. A failed parse of
                // non-empty text changes nothing, and only null or "" clears
                // StationierungAnfangIsSet.
                if (DoubleHelper.TryParseDoubleInvariant(value, out var dvalue))
                    source.StationierungAnfang = dvalue;
                if (String.IsNullOrEmpty(value))
                    source.StationierungAnfangIsSet = false;
            }
        }

        public string LagedatenStationierungEnde
        {
            get {
                var isSet = source.StationierungEndeIsSet;
                if (isSet)
                    return source.StationierungEnde.ToStringInvariant(2);
                else
                    return "";
            }
            set
            {
                // Follows the same rules as the start station.
                if (DoubleHelper.TryParseDoubleInvariant(value, out var dvalue))
                    source.StationierungEnde = dvalue;
                if (String.IsNullOrEmpty(value))
                    source.StationierungEndeIsSet = false;
            }
        }

        public string LagedatenDokumentationrichtung
        {
            get {
                if (source.DokumentationsrichtungIsSet)
                    return source.Dokumentationsrichtung;
                else
                    return "";
            }
            set
            {
                // Non-empty text is stored; empty input clears the flag and keeps the old text.
                if (!String.IsNullOrEmpty(value))
                    source.Dokumentationsrichtung = value;
                else
                    source.DokumentationsrichtungIsSet = false;
            }
        }

        public string LagedatenPositionVon
        {
            get
            {
                var isSet = source.PositionVonIsSet;
                if (isSet)
                    return source.PositionVon.ToString();
                else
                    return "";
            }
            set
            {
                // "5" stores 5, "" clears the flag, and "5.5" fails to parse and is ignored.
                if (Int32.TryParse(value, out var ivalue))
                    source.PositionVon = ivalue;

                if (String.IsNullOrEmpty(value))
                    source.PositionVonIsSet = false;
            }
        }

        public string LagedatenPositionBis
        {
            get
            {
                var isSet = source.PositionBisIsSet;
                if (isSet)
                    return source.PositionBis.ToString();
                else
                    return "";
            }
            set
            {
                // Parsed like PositionVon.
                if (Int32.TryParse(value, out var ivalue))
                    source.PositionBis = ivalue;

                if (String.IsNullOrEmpty(value))
                    source.PositionBisIsSet = false;
            }
        }

        public string LagedatenKommentar
        {
            // Returned without a flag check, so a cleared comment reads back as the null or "" the
            // setter stored.
            get { return source.Kommentar; }
            set
            {
                source.Kommentar = value;
                if (String.IsNullOrEmpty(value))
                    source.KommentarIsSet = false;
            }
        }


        /// <summary>
        /// Source instance
        /// </summary>
        public Lagedaten source
        {
            get;
            private set;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="src"></param>
        public LagedatenFacade(Lagedaten src)
        {
            source = src;
        }

        /// <summary>
        /// Copy the values to another object
        /// </summary>
        /// <param name="destination"></param>
        public void CopyValuesTo(Lagedaten destination)
        {
            // Only flagged fields are copied. For example, if just PositionVon and PositionBis are
            // set, the destination's stations, direction and comment stay as they were.
            // destination must not be null.
            if (source.StationierungAnfangIsSet) destination.StationierungAnfang = source.StationierungAnfang;
            if (source.StationierungEndeIsSet) destination.StationierungEnde = source.StationierungEnde;
            if (source.DokumentationsrichtungIsSet) destination.Dokumentationsrichtung = source.Dokumentationsrichtung;
            if (source.PositionVonIsSet) destination.PositionVon = source.PositionVon;
            if (source.PositionBisIsSet) destination.PositionBis = source.PositionBis;
            if (source.KommentarIsSet) destination.Kommentar = source.Kommentar;
        }
    }
}
