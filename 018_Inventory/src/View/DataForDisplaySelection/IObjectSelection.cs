/*
 * Pairs a Selected/All choice with an internal contract that offers two setups, each taking
 * SelectionData and a list of selected object strings.
 */
using System.Collections.Generic;

namespace Inventory.View.DataForDisplaySelection
{
    public enum ChosenObjects
    {
        Selected,
        All
    }

    interface IObjectSelection
    {
        void Initialize(SelectionData data, IList<string> selectedObjects);
        void InitializeGeometryAssignment(SelectionData data, IList<string> selectedObjects);
    }
}
