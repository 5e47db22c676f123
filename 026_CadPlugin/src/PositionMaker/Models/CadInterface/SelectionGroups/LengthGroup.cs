/*
 * A selection group that sums the lengths of lines and open polylines. GetFilter accepts every
 * LINE, lightweight polylines whose flag value is 0, and old-style polylines whose flag value is 0
 * or 8. Value 8 is the DXF 3D polyline bit with the closed bit clear, so open 2D and open 3D
 * polylines are both accepted. PerformCalculation opens each id as a Curve and adds its length.
 * DisplayMessage supplies the prompt.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Bricscad.EditorInput;

namespace CadPlugin.PositionMaker.Models.CadInterface.SelectionGroups
{
    class LengthGroup : ISelectionGroup
    {
        public SelectionFilter GetFilter()
        {
            // With open equal to 0, open | 8 evaluates to 8, the 3D flag alone.
            int open = 0;
            var filter = new TypedValue[]
            {
                new TypedValue((int)DxfCode.Operator, "<or"),
                    new TypedValue((int)DxfCode.Start, "LINE"),
                    
                    // Select open polylines (closed bit=0)
                    new TypedValue((int)DxfCode.Operator, "<and"),
                        new TypedValue((int)DxfCode.Start, "LWPOLYLINE"),
                        new TypedValue((int)DxfCode.LwPolyLineFlags, open),
                    new TypedValue((int)DxfCode.Operator, "and>"),
                        
                    // Select open polylines
                    new TypedValue((int)DxfCode.Operator, "<and"),
                        new TypedValue((int)DxfCode.Start, "POLYLINE"),
                        new TypedValue((int)DxfCode.Operator, "<or"),
                            new TypedValue((int)DxfCode.PolylineFlagBits, open),
                            new TypedValue((int)DxfCode.PolylineFlagBits, open | 8),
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
                // The distance at the end parameter is the curve's full length measured from its
                // start; a line from (0,0) to (3,4) adds 5.
                result += curve.GetDistanceAtParameter(curve.EndParam);
            }

            return result;
        }

        public string DisplayMessage => "Select Line and Polyline objects for length calculation:";
    }
}
