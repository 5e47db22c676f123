using Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using System;
using System.Collections.Generic;

namespace Inventory.View.Orders
{
    /// <summary> Event Argumente bei Auswahl der Abschnittsnummern </summary>
    public class StationRangeEventArgs
    {
        /// <summary>
        /// Left null until set by whoever raises the event; nothing here guarantees a non-null
        /// sequence, so readers should check before enumerating.
        /// </summary>
        public IEnumerable<IDamageStation> SelectedStations { get; set; }
        /// <summary>
        /// Nullable so an unset bound stays distinct from position zero; this class never checks
        /// PositionFrom against PositionTo.
        /// </summary>
        public int? PositionFrom { get; set; }
        public int? PositionTo { get; set; }
        /// <summary>
        /// Nullable station values let a missing start or end differ from a stretch beginning at
        /// 0.0 m.
        /// </summary>
        public double? StartStation { get; set; }
        public double? EndStation { get; set; }
    }

    /// <summary>
    /// Event Argumente bei der Anlage des Sanierungsumfangs
    /// </summary>
    public class RenovationScopeEventArgs
    {

        /// <summary>
        /// Sanierungsumfang als string
        /// </summary>
        public string Scope { get; set; }

	    /// <summary>
	    /// Bereich der TV-Kamera im Bild (in m) sofern gesetzt.
	    ///  wird als Null übergeben wenn kein Bereich markiert wurde
	    /// </summary>
	    public StationRangeEventArgs Range { get; set; } = null;


    }
}
