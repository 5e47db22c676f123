/*
 * Draws a pipe as one polyline through its segment points, used only in the SingleLine and
 * SingleLineWidth modes. Update checks the mode, creates or opens the polyline in a transaction
 * and lets refresh rebuild its vertices, colour and line weight; any other mode erases it.
 */
using _TALNORIOAttributes;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using MyUtilities.Geometry;
using BrameFen.CADModels.Labels;
using BrameFen.SewageElements;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Database = Teigha.DatabaseServices.Database;
using Point2d = Teigha.Geometry.Point2d;

namespace BrameFen.CADModels.Layouts.Layout2ds
{
    internal class PipeSingle2d
    {
        private bool DrawLabels { get; set; }
        public virtual ObjectId Polyline { get; private set; }
        public virtual bool IsDrawn => Polyline != ObjectId.Null;

        private LayoutHelper helper { get; }
        private int PipeId { get; }

        /// <summary>
        /// Starts at None, so Update(pipe) erases rather than draws until a mode is set through
        /// Update(drawMode, p).
        /// </summary>
        private PipeDrawMode DrawMode { get; set; } = PipeDrawMode.None;

        public PipeSingle2d(int pipeId, bool drawLabels, LayoutHelper helper)
        {
            DrawLabels = drawLabels;
            PipeId = pipeId;
            this.helper = helper;
        }

        /// <summary>
        /// Any polyline already held is erased before the given id is adopted.
        /// </summary>
        public void FromExistingEntities(ObjectId polylineId)
        {
            DeleteFromDrawing();
            Polyline = polylineId;
        }

        public void DeleteFromDrawing()
        {
            if (!IsDrawn) return;

            helper.Doc.Erase(Polyline);

            Polyline = ObjectId.Null;
        }

        private void refresh(Polyline pl, Pipe p)
        {
            // Segment starts with their bulges, plus a final vertex at the last segment's end with
            // bulge 0, as in PipeDouble2d.
            var plVertices = new List<PolylineVertex<Point2d>>();
            PipeSegment seg = null;
            foreach (var s in p.Segments)
            {
                plVertices.Add(new(CADGraphicsConverter.ToCADPoint(s.Start).GetAs2d(), s.Bulge));
                seg = s;
            }
            plVertices.Add(new(CADGraphicsConverter.ToCADPoint(seg.End).GetAs2d(), 0));

            pl.Color = helper.GetColor(p);
            // The weight is set back to the default in plain mode, since an existing polyline
            // would otherwise keep 0.50 after leaving SingleLineWidth.
            if (DrawMode == PipeDrawMode.SingleLineWidth) pl.LineWeight = LineWeight.LineWeight050;
            else pl.LineWeight = LineWeight.ByLineWeightDefault;

            pl.ReplacePoints(plVertices.ToArray());
        }

        public void Update(Pipe pipe)
        {
            switch (DrawMode)
            {
                case PipeDrawMode.SingleLine:
                case PipeDrawMode.SingleLineWidth:
                    break;
                default:
                    DeleteFromDrawing();
                    return;
            }

            using TransactionWrapper tw = helper.Doc.StartTransaction();

            Polyline? pl = null;
            if (Polyline == ObjectId.Null)
            {
                // A new polyline gets a placeholder two-point shape that refresh replaces, and
                // XData with the network and pipe ids.
                pl = tw.CreateEntity<Polyline>(helper.LayerName);
                pl.AddPoints(new Point2d(0, 0), new Point2d(1, 1));

                var data = new NetworkEntityData(helper.NetworkId, PipeId);
                helper.XData.SaveData(tw, pl, data);
            }
            else pl = tw.GetObjectWrite<Polyline>(Polyline);

            refresh(pl, pipe);
            Polyline = pl.ObjectId;

            tw.Commit();
        }

        public void RefreshColor(Pipe pipe)
        {
            if (!IsDrawn) return;

            using TransactionWrapper tw = helper.Doc.StartTransaction();

            var pl = tw.GetObjectWrite<Polyline>(Polyline);

            pl.Color = helper.GetColor(pipe);

            tw.Commit();
        }

        /// <summary>
        /// Stores the mode first, so the plain Update draws or erases for it.
        /// </summary>
        public void Update(PipeDrawMode drawMode, Pipe p)
        {
            DrawMode = drawMode;
            Update(p);
        }
    }
}
