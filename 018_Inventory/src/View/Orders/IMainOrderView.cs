/*
 * Order editing view. It receives an Auftrag and a BindingSource through Initialize and is filled
 * through setters with Massnahmen, objects, Bauwerksteil string pairs and pipe or shaft stations.
 * It reports user actions back through events and exposes the nested positions control as
 * Positions.
 */
using Inventory.CAD;
using Inventory.Positions;
using Inventory.View.Orders.SanierungPositionsControls;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs;
using Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Inventory.View.Orders
{
    internal interface IMainOrderView
    {
        ISanierungPositionsControl Positions { get; }

        Auftrag? CurrentOrder { get; }

        /// <summary>
        /// Settable, unlike CurrentOrder, so the current Massnahme can be chosen through the
        /// interface as well as read.
        /// </summary>
        Massnahme? SelectedMassnahme { get; set; }

        event Action AddMassnahme;
        event Action DeleteMassnahme;

        event Action EditOrder;
        /// <summary>
        /// Passes all objects to remove in one call, so a multi-selection arrives as a single
        /// event.
        /// </summary>
        event Action<IEnumerable<SingleObject>> RemoveObjectsFromOrder;

        event Action EditMaterial;

        event Action OpenKodeTable;

        event Action LoadPositionsFile;
        event Action StartDamageCalculator;

        /// <summary>
        /// These selection events carry the newly chosen item, unlike the parameterless events on
        /// ICurrentData.
        /// </summary>
        event Action<SingleObject> SelectedObjectChanged;

        event Action<IDamageStation> SelectedDamageChanged;

        event Action<Massnahme> SelectedMassnahmeChanged;
        event Action<ObjectPropertyChangedEventArgs> ObjectPropertyChanged;

        /// <summary>
        /// Запрос начала и конца качества лотка
        /// </summary>
        event Action<StationRangeEventArgs> StationRangeNeeded;

        event Action<RenovationScopeEventArgs> RenovationScopeChanged;

        void Initialize(Auftrag currentOrde, BindingSource selectedMassnahmeBindingr);

        void OrderMainDataUpdated();

        void SetMassnahmen(IEnumerable<Massnahme> data);
        void ClearMassnahmeData();
        void SetMassnahmeDataEnabledState(bool isSelected);
        void SetObjects(IEnumerable<SingleObject> objects);
        void SetBauwerksTeilItems(IEnumerable<Tuple<string, string>> items);
        /// <summary>
        /// Pipes and shafts need separate station setters because their owner and station types
        /// differ: a Rohrleitung comes with RZustand entries, a Knoten with KZustand entries.
        /// </summary>
        void SetPipeStations(Rohrleitung rohr, IEnumerable<RZustand> stations);
        void SetShaftStations(Knoten knot, IEnumerable<KZustand> stations);
        void ClearStations();

        /// <summary>
        /// Returns a StationData, so callers get one type back whichever station setter filled the
        /// view.
        /// </summary>
        StationData GetSelectedStation();

        void SetCodeDescription(string desc);
    }

    /// <summary>
    /// ArtMassnahme (0) is the only editable property listed.
    /// </summary>
    public enum ObjectEditableProperties
    {
        ArtMassnahme = 0,
    }
}
