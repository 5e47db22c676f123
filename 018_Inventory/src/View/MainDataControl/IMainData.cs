/*
 * Main data contract that loads an Identifikation, starts column selection, and reads back either
 * the first or all selected AbwassertechnischeAnlagen.
 */
using System.Collections.Generic;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;

namespace Inventory.View.MainDataControl;

public interface IMainData
{
    void LoadData(Isybau2015.Identifikation id);
    void StartColumnSelectionObjects();
    AbwassertechnischeAnlagen GetFirstSelectedMainObject();
    IEnumerable<AbwassertechnischeAnlagen> GetAllSelectedMainObjects();
}
