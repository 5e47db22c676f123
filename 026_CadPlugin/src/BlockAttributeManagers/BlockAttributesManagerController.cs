using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Application = Bricscad.ApplicationServices.Application;

namespace CadPlugin.BlockAttributeManagers
{
    /// <summary>
    /// Shows the block attribute manager and writes what it returns into the drawing: visibility and
    /// decimals (when a cell was edited) and the order of the attributes (when rows were moved), to the
    /// selected references or, with "Alle", to every reference of the block in model space.
    /// </summary>
    public static class BlockAttributesManagerController
    {
        public static void Start(Document doc)
        {
            var view = new BlockAttributeManagerView(doc);
            var data = view.data;
            if (Application.ShowModalDialog(view) != DialogResult.OK || data.selectedBlocks == null)
                return;

            using var tw = doc.StartTransaction();
            IEnumerable<ObjectId> ids = data.selectedBlocks;
            if (data.ApplyToAll)
                ids = tw.ModelSpace.Cast<ObjectId>().Where(id => tw.GetObjectRead<BlockReference>(id)?.Name == data.BlockName).ToList();

            var visibleMask = data.AttributeData.ToDictionary(x => x.Key, x => x.Value.Visible);
            foreach (var id in ids)
            {
                var br = tw.GetObjectRead<BlockReference>(id);
                if (data.HasDataChanged)
                {
                    view.ApplyAttributeVisibility(tw, br, visibleMask);
                    foreach (ObjectId attId in br.AttributeCollection)
                    {
                        var att = tw.GetObjectWrite<AttributeReference>(attId);
                        if (data.AttributeData.TryGetValue(att.Tag, out var ad))
                            att.TextString = ad.AdjustAttributeContent(att.TextString);
                    }
                }
                if (data.HasOrderChanged)
                    ApplyOrder(tw, br, data);
            }
            tw.Commit();
        }

        /// <summary>
        /// The attributes' places, top to bottom in the block's own frame, are handed out again in the
        /// order of the dialog's rows.
        /// </summary>
        static void ApplyOrder(TransactionWrapper tw, BlockReference br, BlockAttributeManagerView.Data data)
        {
            var toBlock = Matrix3d.Rotation(-br.Rotation, Vector3d.ZAxis, br.Position);
            var atts = br.AttributeCollection.Cast<ObjectId>().Select(id => tw.GetObjectWrite<AttributeReference>(id))
                .Where(a => data.AttributeData.ContainsKey(a.Tag)).ToList();
            var places = atts.OrderByDescending(a => a.Position.TransformBy(toBlock).Y)
                .Select(a => (a.Position, a.AlignmentPoint)).ToList();
            foreach (var att in atts)
            {
                var place = places[data.AttributeData[att.Tag].Index];
                att.Position = place.Position;
                att.AlignmentPoint = place.AlignmentPoint;
            }
        }
    }
}
