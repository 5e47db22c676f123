/*
 * Draws labelled circle-and-cross markers at polyline vertices through a block that each instance
 * defines once. Initialize must run before ApplyValue, because references are inserted from that
 * block. ApplyValue then inserts or replaces one reference per vertex index, and Remove erases it.
 * The index-to-reference map lets callers ask which vertices are marked, and Dispose deletes the
 * block definition when deletion was enabled.
 */
using CadPlugin.Common;
using Bricscad.ApplicationServices;
using MyUtilities.Geometry;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using System;
using System.Collections.Generic;
using Point3d = Teigha.Geometry.Point3d;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections
{
    public class TempMarker : IDisposable
    {
        /// <summary>
        /// Tag of the block's single attribute; each reference sets it to the point type name.
        /// </summary>
        private const string attributeName = "NAME";
        private bool deleteEntitiesOnDispose;
        /// <summary>
        /// A static counter gives each instance its own Id and therefore its own block name; for
        /// example, the third instance uses TempMarker123_2.
        /// </summary>
        static int index = 0;
        private ObjectId blockRecordId;
        private string blockName
        {
            get => "TempMarker123_" + Id.ToString();
        }
        /// <summary>
        /// Maps vertex index to block reference id, the only record here of which markers are
        /// drawn.
        /// </summary>
        Dictionary<int, ObjectId> blockRefs = new Dictionary<int, ObjectId>();
        int Id = index++;
        Document doc;
        public string LayerName { get; set; }
        /// <summary>
        /// Creates new TempMarker
        /// </summary>
        /// <param name="deleteAllOnDispose">Marker block definition is deleted on disposing.</param>
        public TempMarker(Document doc, bool deleteAllOnDispose = true)
        {
            this.doc = doc;
            deleteEntitiesOnDispose = deleteAllOnDispose;
        }
        public void Initialize()
        {
            using (TransactionWrapper tr = doc.StartTransaction())
            {
                // If the name already exists, nothing is created and blockRecordId stays unset.
                if (CADBlockHelper.DoesBlockNameExist(tr, blockName))
                    return;
                tr.BlockTable.UpgradeOpen();
                tr.ModelSpace.UpgradeOpen();
                // The circle is 0.1 in diameter, while the crossing lines reach 0.1 from the
                // centre on each axis, so the cross extends beyond the circle.
                double size = 0.1;
                Circle circle = new Circle();
                circle.Center = new Point3d();
                circle.Diameter = size;

                Line l1 = new Line();
                l1.StartPoint = new Point3d(-size, size, 0);
                l1.EndPoint = new Point3d(size, -size, 0);
                Line l2 = new Line();
                l2.StartPoint = new Point3d(-size, -size, 0);
                l2.EndPoint = new Point3d(size, size, 0);

                MText mtext = new MText();
                mtext.Contents = attributeName;
                mtext.Location = new Point3d(size * 0.6, size, 0);
                Rectangle<double> view = doc.Editor.GetViewRectangle();
                // The label height is 2.5% of the current view height, fixed when the block is
                // defined; for example, a view 40 units tall gives a height of 1.
                double height = view.Height * 0.025;
                mtext.TextHeight = height;
                blockRecordId = CADBlockHelper.CreateNewBlockWithAttributes(tr, blockName, new Entity[] { circle, l1, l2 }, new[] { mtext }); mtext.Dispose();
                tr.Commit();
            }
        }
        public double TextHeight { get; set; } = 0.2;
        public bool DoesExist(int index) => blockRefs.ContainsKey(index);

        public void ApplyValue(int index, Point3d position, SupportedPoint pointType)
        {
            using (TransactionWrapper tr = doc.StartTransaction())
            {
                // Any existing reference at this index is erased first, so each index has at most
                // one marker.
                if (DoesExist(index))
                    Remove(index);
                tr.ModelSpace.UpgradeOpen();

                BlockReference br = CADBlockHelper.CreateBlockReference(tr, tr.BlockTable, tr.MS, blockName, position, new Dictionary<string, string>() 
                    { [attributeName] = pointType.ToString() });
                // With no LayerName set, the reference stays on whatever layer it was created on.
                if (!string.IsNullOrEmpty(LayerName))
                {
                    CADLayerHelper.AddLayerIfDoesntExist(doc.Database, LayerName);
                    br.Layer = LayerName;
                }

                blockRefs[index] = br.ObjectId;

                tr.Commit();
            }
        }
        public void Remove(int index)
        {
            if (!DoesExist(index))
                return;
            // Erased through the document rather than through a transaction; dropping the map
            // entry makes DoesExist return false.
            doc.Erase(blockRefs[index]);
            blockRefs.Remove(index);
        }
        public void Dispose()
        {
            // With deletion disabled, the block and its references remain in the drawing.
            if (!deleteEntitiesOnDispose) return;
            using (TransactionWrapper tr = doc.StartTransaction())
            {
                CADBlockHelper.DeleteBlock(tr, blockName);
                tr.Commit();
            }
        }
    }
}
