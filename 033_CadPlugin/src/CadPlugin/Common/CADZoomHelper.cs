/*
 * Zooms the editor to a box around entities or a point and hands back the view as it was, so a
 * caller can restore it with SetView. DrawingViewState copies just the centre, target, width and
 * height, so it stays usable after the view record it was read from is disposed.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Common
{
    /// <summary>A saved view, to go back to after a temporary zoom.</summary>
    public class DrawingViewState
    {
        internal DrawingViewState(ViewTableRecord view)
        {
            Center = view.CenterPoint;
            Target = view.Target;
            Width = view.Width;
            Height = view.Height;
        }

        public Point2d Center { get; }
        public Point3d Target { get; }
        public double Width { get; }
        public double Height { get; }
    }

    public static class CADZoomHelper
    {
        /// <summary>Zooms to the extents of the entities, enlarged by margin percent; returns the view before.</summary>
        public static DrawingViewState ZoomToEntities(this Editor ed, IEnumerable<Entity> entities, double margin)
        {
            // Null until the first entity, whose extents start the union.
            Extents3d? all = null;
            foreach (var e in entities)
            {
                var ext = e.GeometricExtents;
                if (all == null)
                    all = ext;
                else
                {
                    // Extents3d is a value type, so it is copied out, grown and stored back;
                    // growing all.Value directly would only change a temporary copy.
                    var a = all.Value;
                    a.AddExtents(ext);
                    all = a;
                }
            }
            // With no entities the view is left unchanged and its current state is returned.
            if (all == null)
                return new DrawingViewState(ed.GetCurrentView());
            var min = all.Value.MinPoint;
            var max = all.Value.MaxPoint;
            // A margin of 10 gives 1.1, so extents from (0,0) to (100,50) become a 110 by 55 view
            // centred on (50,25).
            var factor = 1 + margin / 100;
            var center = new MyUtilities.Geometry.Point3d((min.X + max.X) / 2, (min.Y + max.Y) / 2, 0);
            return ZoomTo(ed, center, (max.X - min.X) * factor, (max.Y - min.Y) * factor);
        }

        public static DrawingViewState ZoomToEntities(this Document doc, ObjectId[] ids, double margin = 0)
        {
            using (var tw = doc.StartTransaction())
            {
                // The entities are read into a list inside the transaction, so their extents are
                // taken before it commits.
                var state = ZoomToEntities(doc.Editor, ids.Select(id => tw.GetObjectRead<Entity>(id)).ToList(), margin);
                tw.Commit();
                return state;
            }
        }

        /// <summary>Centres the view on the point with the given size; returns the view before.</summary>
        public static DrawingViewState ZoomTo(this Editor ed, MyUtilities.Geometry.Point3d center, double width, double height)
        {
            using (var view = ed.GetCurrentView())
            {
                var before = new DrawingViewState(view);
                // The target is reset to the origin, so the given centre is not offset by a
                // previous target.
                view.Target = new Point3d();
                view.CenterPoint = new Point2d(center.X, center.Y);
                view.Width = width;
                view.Height = height;
                // Changing the record alone does not move the view; it takes effect only when set
                // back on the editor.
                ed.SetCurrentView(view);
                return before;
            }
        }

        public static void SetView(this Editor ed, DrawingViewState state)
        {
            using (var view = ed.GetCurrentView())
            {
                view.Target = state.Target;
                view.CenterPoint = state.Center;
                view.Width = state.Width;
                view.Height = state.Height;
                ed.SetCurrentView(view);
            }
        }
    }
}
