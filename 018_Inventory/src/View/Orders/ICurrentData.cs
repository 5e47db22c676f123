/*
 * Read-only access to the current order and to the selected object, damage and Massnahme, each of
 * which may be null, plus the selected id and Massnahme name as strings. The three change events
 * pass no value, so handlers must read the properties again to learn the new selection.
 */
using Inventory.CAD;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs;
using Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using System;

namespace Inventory.View.Orders;

public interface ICurrentData
{
    Auftrag? CurrentOrder { get; }

    SingleObject? SelectedObject { get; }

    IDamageStation? SelectedDamage { get; }

    Massnahme? SelectedMassnahme { get; }

    string SelectedObjectId { get; }

    string SelectedMassnahmeName { get; }

    event Action? SelectedObjectChanged;
    event Action? SelectedDamageChanged;
    event Action? SelectedMassnahmeChanged;
}
