/*
 * Keeps one closed red rectangle in the drawing around the selected section's left and right
 * parts, and follows the view model's SelectedSection. The rectangle's id is kept between calls,
 * so the polyline is created once and then rewritten in place. When no section is selected the
 * rectangle is erased and the id reset, so the next selection creates a new one.
 */
using Bricscad.ApplicationServices;
using System;
using System.ComponentModel;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.ViewModels
{
    class SelectedSectionMarker
    {
        /// <summary>
        /// A null id means no rectangle currently exists.
        /// </summary>
        private ObjectId rectangleId;
        private SlopeViewModel model;
        private Document doc;

        public SelectedSectionMarker(SlopeViewModel model, Document doc)
        {
            this.model = model;
            this.doc = doc;
            model.PropertyChanged += Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(model.SelectedSection))
            {
                UpdateCurrent();
            }
        }

        public void Update(SectionViewModel m = null)
        {
            CreateOrUpdate(m);
        }

        public void UpdateCurrent()
        {
            CreateOrUpdate(model.SelectedSection);
        }



        private void CreateOrUpdate(SectionViewModel m)
        {
            using (var tr = doc.StartTransaction(true))
            {
                // Selecting no section erases the rectangle instead of updating it.
                if (m == null)
                {
                    ClearAll(tr);
                    return;
                }

                Polyline pl;
                if (rectangleId.IsNull)
                {
                    pl = tr.CreateEntity<Polyline>();
                    rectangleId = pl.Id;
                }
                else
                {
                    pl = tr.GetObjectWrite<Polyline>(rectangleId);
                }

                UpdatePoints(tr, pl, m);
            }
        }

        private void UpdatePoints(TransactionWrapper tw, Polyline pl, SectionViewModel s)
        {
            // The rectangle is the bounding box that covers the extents of both sides.
            var leftExtents = s.Left.Source.Extents;
            var rightExtents = s.Right.Source.Extents;

            // maxX holds the smaller X and minX the larger one. For example, left X 0..10 and
            // right X 5..20 give maxX = 0 and minX = 20, so the box spans X 0 to 20.
            double maxX = Math.Min(leftExtents.MinPoint.X, rightExtents.MinPoint.X);
            double minY = Math.Min(leftExtents.MinPoint.Y, rightExtents.MinPoint.Y);

            double minX = Math.Max(leftExtents.MaxPoint.X, rightExtents.MaxPoint.X);
            double maxY = Math.Max(leftExtents.MaxPoint.Y, rightExtents.MaxPoint.Y);

            // The corners run counter-clockwise from bottom-left.
            pl.ReplacePoints(new Point2d[] {
                new Point2d(maxX, minY),
                new Point2d(minX, minY),
                new Point2d(minX, maxY),
                new Point2d(maxX, maxY)
            });

            pl.Closed = true;
            pl.Color = Color.FromColor(System.Drawing.Color.Red);
            // The rectangle is placed at the lowest Z of the two sides.
            pl.Elevation = Math.Min(s.Left.Source.MinZ, s.Right.Source.MinZ);
        }



        public void ClearAll()
        {
            using (var tw = doc.StartTransaction(true))
            {
                ClearAll(tw);
            }
        }

        public void ClearAll(TransactionWrapper tw)
        {
            // Does nothing when no rectangle exists.
            if (!rectangleId.IsNull)
            {
                tw.GetObjectWrite<Entity>(rectangleId).Erase();
                rectangleId = Teigha.DatabaseServices.ObjectId.Null;
            }
        }
    }
}
