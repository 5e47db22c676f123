/*
 * Internal selection view that is given object and Zus string arrays and the current Zus, and
 * raises ObjectsSelectionController Selection or SelectionObjects values.
 */
using System;

namespace Inventory.View.StatusDataControl.DamageCalculatorManagers.DataSelection
{
    interface IObjectSelection
    {
        event Action<ObjectsSelectionController.Selection> UserSelected;
        event Action<ObjectsSelectionController.SelectionObjects> UserSelectedObjects;

        string[] Objects { set; }
        string CurrentZus { set; }
        string[] AllZus { set; }
    }
}
