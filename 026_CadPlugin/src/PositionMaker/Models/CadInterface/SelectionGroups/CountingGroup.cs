/*
 * A selection group that counts selected points and circles. Its filter accepts either entity
 * type, and the calculation ignores the transaction and returns the number of selected ids as a
 * double.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Bricscad.EditorInput;
using System.Linq;

namespace CadPlugin.PositionMaker.Models.CadInterface.SelectionGroups
{
    class CountingGroup : ISelectionGroup
    {
        public SelectionFilter GetFilter()
        {
            var filter = new TypedValue[]
            {
                new TypedValue((int)DxfCode.Operator, "<or"),
                    new TypedValue((int)DxfCode.Start, "POINT"),
                    new TypedValue((int)DxfCode.Start, "CIRCLE"),
                new TypedValue((int)DxfCode.Operator, "or>"),
            };

            SelectionFilter selectionFilter = new SelectionFilter(filter);

            return selectionFilter;
        }

        public double PerformCalculation(TransactionWrapper tw, IEnumerable<ObjectId> objects)
        {
            // Counts the ids without opening them; an empty selection gives 0.
            int result = objects.Count();

            return result;
        }

        public string DisplayMessage => "Select Point and Circle objects for counting:";
    }
}
