/*
 * Status data contract that starts column selection for objects, pipe stations or shaft stations,
 * loads an Identifikation, and returns one or all selected InspizierteAbwassertechnischeAnlagen.
 */
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using System.Collections.Generic;

namespace Inventory.View.StatusDataControl
{
    public interface IStatusData
    {
        void StartColumnSelectionObjects();
        void StartColumnSelectionStationsPipes();
        void StartColumnSelectionStationsShafts();

        void LoadData(Isybau2015.Identifikation id);

        InspizierteAbwassertechnischeAnlagen GetSelectedStatus();
        IEnumerable<InspizierteAbwassertechnischeAnlagen> GetSelectedStatuses();
    }
}
