/*
 * A selection group that sums the areas of closed polylines. GetFilter admits lightweight
 * polylines and old-style polylines only when their flag value marks them as closed.
 * PerformCalculation opens each selected id as a Curve, which both polyline types are, and adds up
 * their Area values. DisplayMessage supplies the matching selection prompt. The filter and the
 * calculation must agree: an id that is not a Curve would not open as one.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Bricscad.EditorInput;

namespace CadPlugin.PositionMaker.Models.CadInterface.SelectionGroups
{
    class AreaGroup : ISelectionGroup
    {
        public SelectionFilter GetFilter()
        {
            // Bit 1 is the DXF closed flag for polylines.
            int closed = 1;
            var filter = new TypedValue[]
            {
                new TypedValue((int)DxfCode.Operator, "<or"),
                    // Select closed polylines
                    new TypedValue((int)DxfCode.Operator, "<and"),
                        new TypedValue((int)DxfCode.Start, "LWPOLYLINE"),
                        new TypedValue((int)DxfCode.LwPolyLineFlags, closed),
                    new TypedValue((int)DxfCode.Operator, "and>"),

                    // Select closed polylines
                    new TypedValue((int)DxfCode.Operator, "<and"),
                        new TypedValue((int)DxfCode.Start, "POLYLINE"),
                        new TypedValue((int)DxfCode.Operator, "<or"),
                            new TypedValue((int)DxfCode.PolylineFlagBits, closed),
                            new TypedValue((int)DxfCode.PolylineFlagBits, closed | 8),
                        new TypedValue((int)DxfCode.Operator, "or>"),
                    new TypedValue((int)DxfCode.Operator, "and>"),
                new TypedValue((int)DxfCode.Operator, "or>"),
            };

            SelectionFilter selectionFilter = new SelectionFilter(filter);

            return selectionFilter;
        }

        public double PerformCalculation(TransactionWrapper tw, IEnumerable<ObjectId> objects)
        {
            double result = 0;

            foreach (ObjectId entityId in objects)
            {
                Curve curve = tw.GetObjectRead<Curve>(entityId);
                // Areas simply add; a 2 by 3 rectangle and a 1 by 1 square give 7.
                result += curve.Area;
            }

            return result;
        }

        public string DisplayMessage => "Select closed Polyline objects for area calculation:";
    }
}
