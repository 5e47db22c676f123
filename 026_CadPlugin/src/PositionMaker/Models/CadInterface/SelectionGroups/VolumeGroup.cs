/*
 * A selection group that sums the volumes of 3D solids. Its filter has a single condition, the
 * 3DSOLID entity type. The calculation opens each id as a Solid3d and adds the Volume from its
 * MassProperties.
 */
using Teigha.DatabaseServices;
using Bricscad.EditorInput;
using System.Collections.Generic;

namespace CadPlugin.PositionMaker.Models.CadInterface.SelectionGroups
{
    class VolumeGroup : ISelectionGroup
    {
        public SelectionFilter GetFilter()
        {
            var filter = new TypedValue[]
            {
                new TypedValue((int)DxfCode.Operator, "<and"),
                    new TypedValue((int)DxfCode.Start, "3DSOLID"),
                new TypedValue((int)DxfCode.Operator, "and>"),
            };

            SelectionFilter selectionFilter = new SelectionFilter(filter);

            return selectionFilter;
        }

        public double PerformCalculation(TransactionWrapper tw, IEnumerable<ObjectId> objects)
        {
            double result = 0;

            foreach (ObjectId entityId in objects)
            {
                Solid3d solid = tw.GetObjectRead<Solid3d>(entityId);
                // Volumes add directly; two unit cubes give 2.
                result += solid.MassProperties.Volume;
            }

            return result;
        }

        public string DisplayMessage => "Select 3DSolid objects for volume calculation:";
    }
}
