/*
 * Draws and replaces a single blue closed polyline that marks one terrain triangle in a document.
 * The shared Instance stores the document given to StartHighlight and the ObjectId of the current
 * polyline. Each draw erases the previous polyline before creating a new one, so at most one
 * highlight exists at a time. The session returned by StartHighlight calls StopHighlight when
 * disposed. StopHighlight erases the polyline and unsubscribes from DTMManager.Instance's
 * triangle-change event, which TrackCurrentTriangle subscribes to.
 */
using Bricscad.ApplicationServices;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.KHNeu.Models.DTMs
{
    public partial class DTMTriangleHighlight
    {
        /// <summary>
        /// ObjectId of the highlight polyline currently drawn. It is reset to ObjectId.Null once
        /// that polyline has been erased.
        /// </summary>
        ObjectId id;
        Document doc;

        DTMTriangleHighlight() { }

        /// <summary>
        /// Clears any earlier highlight and event subscription before storing the new document.
        /// StartHighlight must run before any Draw call, because the Draw overloads open their
        /// transaction on the stored doc.
        /// </summary>
        public IHighlightSession StartHighlight(Document doc)
        {
            StopHighlight();
            this.doc = doc;
            return new MyHighlightSession();
        }

        public void StopHighlight()
        {
            if (!id.IsNull)
            {
                doc.Erase(id);
                id = ObjectId.Null;
            }

            DTMManager.Instance.CurrentTriangleChanged -= Instance_CurrentTriangleChanged;
        }

        /// <summary>
        /// Reads the face's points, turns them into a Triangle and draws it. Only the first three
        /// points are used, because Triangle.SetPoints takes elements 0, 1 and 2.
        /// </summary>
        public void Draw(ObjectId faceId)
        {
            using (var tw = doc.StartTransaction())
            {
                var face = tw.GetObjectRead<Face>(faceId);

                var pts = CadPlugin.Common.CADFaceHelper.GetPoints(face)
                        .GetPoints()
                        .Select(x => x.FromCADPoint());

                var t = new Triangle();
                t.SetPoints(pts);
                draw(tw, t);
                tw.Commit();
            }
        }

        public void Draw(Triangle t)
        {
            using (var tw = doc.StartTransaction())
            {
                draw(tw, t);
                tw.Commit();
            }
        }

        void draw(TransactionWrapper tw, Triangle t)
        {
            // The IsErased check avoids erasing again an entity that has already been removed.
            if (!id.IsNull && !id.IsErased)
                tw.GetObjectWrite<Entity>(id).Erase();

            var pl = tw.CreateEntity<Polyline>();
            // The new id is stored right away, so the next draw or StopHighlight erases this
            // polyline.
            id = pl.Id;
            pl.Closed = true;
            pl.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.Blue);

            pl.AddPoints(t.GetPoints().Select(x => new CadPlugin.Common.PolylineVertex<Point2d>(x.GetAs2d().ToCADPoint(), 0.1, 0.1)));
        }

        public void TrackCurrentTriangle(DTMManager mgr)
        {
            mgr.CurrentTriangleChanged += Instance_CurrentTriangleChanged;
        }

        private void Instance_CurrentTriangleChanged(Triangle obj)
        {
            using (var tw = doc.StartTransaction())
            {
                draw(tw, obj);
                tw.Commit();
            }

            // Regenerates the editor so the replaced highlight appears on screen right after the
            // current triangle changes.
            doc.Editor.Regen();
        }

        /// <summary>
        /// The constructor is private, so this is the only instance, and the session's Dispose acts
        /// on it.
        /// </summary>
        public static DTMTriangleHighlight Instance { get; } = new DTMTriangleHighlight();

        class MyHighlightSession : IHighlightSession
        {
            public void Dispose()
            {
                Instance.StopHighlight();
            }
        }
    }
}
