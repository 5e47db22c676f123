/*
 * Draws a pipe in plan as three polylines: a centre line plus a left and a right line offset by
 * the pipe radius. Update decides from DrawMode whether the double-line form applies, creates or
 * opens the three polylines in one transaction and hands them to refresh, which rebuilds their
 * vertices from the pipe segments. The three ids are held together, and the middle one alone
 * decides whether the pipe counts as drawn.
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
using Vector2d = Teigha.Geometry.Vector2d;

namespace BrameFen.CADModels.Layouts.Layout2ds
{
    internal class PipeDouble2d
    {
        public virtual ObjectId PolylineLeft { get; private set; }
        public virtual ObjectId PolylineRight { get; private set; }
        public virtual ObjectId PolylineMiddle { get; private set; }
        public virtual bool IsDrawn => PolylineMiddle != ObjectId.Null;

        private LayoutHelper helper { get; }
        private int PipeId { get; }
        public PipeDrawMode DrawMode{ get; private set; } 

        public PipeDouble2d(int pipeId, bool drawLabels, LayoutHelper helper)
        {
            PipeId = pipeId;
            this.helper = helper;
        }

        /// <summary>
        /// Anything drawn before is erased first, so adopting ids of polylines already in the
        /// drawing leaves no untracked lines behind.
        /// </summary>
        public void SetExistingEntities(
            ObjectId polylineLeft,
            ObjectId polylineRight,
            ObjectId polylineMiddle)
        {
            DeleteFromDrawing();
            PolylineLeft = polylineLeft;
            PolylineRight = polylineRight;
            PolylineMiddle = polylineMiddle;
        }

        public void DeleteFromDrawing()
        {
            if (!IsDrawn) return;

            helper.Doc.Erase(PolylineLeft, PolylineMiddle, PolylineRight);

            PolylineLeft = ObjectId.Null;
            PolylineRight = ObjectId.Null;
            PolylineMiddle = ObjectId.Null;
        }

        private void refresh(
            Polyline plLeft,
            Polyline plRight,
            Polyline plMiddle,
            Pipe p) 
        {
            // One vertex per segment start carries that segment's bulge, and a closing vertex at
            // the last segment's end gets bulge 0; two segments give three vertices.
            var plVertices = new List<PolylineVertex<Point2d>>();
            PipeSegment seg = null;

            foreach (var s in p.Segments)
            {
                plVertices.Add(new (CADGraphicsConverter.ToCADPoint(s.Start).GetAs2d(), s.Bulge));
                seg = s;
            }
            plVertices.Add(new (CADGraphicsConverter.ToCADPoint(seg.End).GetAs2d(), 0));

            plLeft.Color = helper.GetColor(p);
            plRight.Color = helper.GetColor(p);

            // Both double-line modes draw the side lines at weight 0.50; only DoubleLineAllWidth
            // also gives the centre line a width equal to the diameter, e.g. 0.3 wide for a 0.3
            // diameter.
            if (DrawMode is PipeDrawMode.DoubleLineAllWidth or PipeDrawMode.DoubleLineOuterWidth) 
            {
                plLeft.LineWeight = LineWeight.LineWeight050;
                plRight.LineWeight = LineWeight.LineWeight050;
            }

            if (DrawMode is PipeDrawMode.DoubleLineAllWidth)
            {
                foreach (var pl in plVertices) pl.StartWidth = pl.EndWidth = p.Diameter;
            }

            // The same vertex objects are reused below for the side lines, so the centre line must
            // take its points and widths here, before they are overwritten.
            plMiddle.ReplacePoints(plVertices.ToArray());

            #region double-line

            var plPts = plVertices.Select(x => x.Point).ToArray();

            IList<Point2d> ptsLeft;
            IList<Point2d> ptsRight;

            // Vertical pipes are not offset by the radius: both side lines shift 0.01 in X and
            // their second point rises 0.01 in Y, so points (5, 5) and (5, 5) become (5.01, 5) and
            // (5.01, 5.01) on the left and (4.99, 5) and (4.99, 5.01) on the right.
            if (p.IsVertical())
            {
                ptsLeft = plPts.Select(x => x.Add(new Vector2d(.01, 0))).ToList();
                ptsRight = plPts.Select(x => x.Add(new Vector2d(-.01, 0))).ToList();

                var p1 = ptsLeft[1];
                ptsLeft[1] = new Point2d(p1.X, p1.Y + .01);

                p1 = ptsRight[1];
                ptsRight[1] = new Point2d(p1.X, p1.Y + .01);
            }
            else
            {
                ptsLeft= plPts.CreateOffsetPoints(-p.Radius);
                ptsRight = plPts.CreateOffsetPoints(p.Radius);
            }

            // Widths are zeroed while the left points are written, so the right line, which reuses
            // the same vertices, also gets zero width.
            for (var i = 0; i < plVertices.Count; i++)
            {
                var pt = ptsLeft[i];
                var v = plVertices[i];
                v.Point = pt;
                v.StartWidth = v.EndWidth = 0;
            }
            plLeft.ReplacePoints(plVertices.ToArray());

            for (int i = 0; i < plVertices.Count; i++)
            {
                var pt = ptsRight[i];
                var v = plVertices[i];
                v.Point = pt;
            }
            plRight.ReplacePoints(plVertices.ToArray());
            #endregion
        }

        public void Update(Pipe pipe)
        {
            var db = helper.Doc.Database;

            // Single-line and no-draw modes are not drawn by this class, so the double lines are
            // erased and no transaction is opened.
            switch (DrawMode)
            {
                case PipeDrawMode.None:
                case PipeDrawMode.SingleLine:
                case PipeDrawMode.SingleLineWidth:
                    DeleteFromDrawing();
                    return;
                default: break;
            }

            using TransactionWrapper tw = helper.Doc.StartTransaction();

            Polyline? plLeft = null, plRight = null, plMiddle = null;
            // New polylines start with a placeholder two-point shape that refresh replaces, and
            // each is tagged in XData with the network and pipe ids.
            if (!IsDrawn)
            {
                plLeft = tw.CreateEntity<Polyline>(helper.LayerName);
                plRight = tw.CreateEntity<Polyline>(helper.LayerName);
                plMiddle = tw.CreateEntity<Polyline>(helper.LayerName);
                plLeft.AddPoints(new Point2d(0, 0), new Point2d(1, 1));
                plRight.AddPoints(new Point2d(0, 0), new Point2d(1, 1));
                plMiddle.AddPoints(new Point2d(0, 0), new Point2d(1, 1));

                PolylineLeft = plLeft.ObjectId;
                PolylineMiddle = plMiddle.ObjectId;
                PolylineRight = plRight.ObjectId;

                var data = new NetworkEntityData(helper.NetworkId, PipeId);
                helper.XData.SaveData(tw, plLeft, data);
                helper.XData.SaveData(tw, plRight, data);
                helper.XData.SaveData(tw, plMiddle, data);
            }
            else
            {
                plLeft = tw.GetObjectWrite<Polyline>(PolylineLeft);
                plRight = tw.GetObjectWrite<Polyline>(PolylineRight);
                plMiddle = tw.GetObjectWrite<Polyline>(PolylineMiddle);
            }

            // refresh colours only the side lines; the centre line's colour is set by
            // RefreshColor.
            refresh(plLeft, plRight, plMiddle, pipe);

            tw.Commit();
        }

        public void RefreshColor(Pipe pipe)
        {
            if (!IsDrawn) return;

            using TransactionWrapper tw = helper.Doc.StartTransaction();

            var plLeft = tw.GetObjectWrite<Polyline>(PolylineLeft);
            var plRight = tw.GetObjectWrite<Polyline>(PolylineRight);
            var plMiddle = tw.GetObjectWrite<Polyline>(PolylineMiddle);

            var clr = helper.GetColor(pipe);
            plLeft.Color = clr;
            plRight.Color = clr;
            plMiddle.Color = clr;

            tw.Commit();
        }

        /// <summary>
        /// The mode is stored before drawing, so a later Update(pipe) reuses it; until this is
        /// first called, DrawMode keeps its default value.
        /// </summary>
        public void Update(PipeDrawMode drawMode, Pipe p)
        {
            DrawMode = drawMode;
            Update(p);
        }
    }
}
