/*
 * Draws coloured copies of the two selected polylines, one pair of pieces per calculated section,
 * and erases them again. It listens to the view model and redraws whenever CutFillDraw changes.
 * DrawColoredSections first erases the previous pieces, so at most one set exists at a time. The
 * ids of drawn pieces stay in coloredSections until DeleteColoredSections erases them, or until
 * KeepSection drops them and leaves them in the drawing.
 */
using Bricscad.ApplicationServices;
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace SlopeMarker.ViewModels
{
    class CutFillDrawManager
    {
        /// <summary>
        /// Used two ways: GetSectionPoints fills the point fields and Higher, while the entries for
        /// drawn pieces store only the two entity ids and Higher.
        /// </summary>
        private class ColoredSection
        {
            public ObjectId LeftPl { get; set; }
            public ObjectId RightPl { get; set; }
            public PathSectionSide Higher { get; set; }

            public Point3d StartLeft { get; set; }
            public Point3d EndLeft { get; set; }

            public Point3d StartRight { get; set; }
            public Point3d EndRight { get; set; }
        }


        private readonly List<ColoredSection> coloredSections = new List<ColoredSection>();
        private CutFillColorSource colorSource = new CutFillColorSource();

        private Document doc;
        private SlopeViewModel model;

        public CutFillDrawManager(Document doc, SlopeViewModel model)
        {
            this.doc = doc;
            this.model = model;
            this.model.PropertyChanged += Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(model.CutFillDraw))
                DrawColoredSections();
        }

        public void DrawColoredSections()
        {
            DeleteColoredSections();

            // Because old pieces are already erased, returning here leaves nothing drawn when
            // results are missing or the toggle is off.
            if (!model.IsCalculated || !model.CutFillDraw)
                return;

            using (var tr = doc.StartTransaction(true))
            {
                var leftCurve = tr.GetObjectWrite<Curve>(model.SelectedLeft.PolylineId);
                var rightCurve = tr.GetObjectWrite<Curve>(model.SelectedRight.PolylineId);
                var points = GetSectionPoints(leftCurve, rightCurve);

                var splitPoints = new List<Point3d>();

                // The end of every section except the last becomes a split point on the left
                // curve. For example, three sections give two split points and therefore three
                // pieces.
                for (int i = 0; i < points.Count - 1; i++)
                    splitPoints.Add(points[i].EndLeft);


                var leftCurves = new List<Entity>();
                var rightCurves = new List<Entity>();

                // With a single section there are no split points, and the whole curves are copied
                // instead.
                if (splitPoints.Any())
                {
                    // The right curve is split at the matching right end points, so both lists must
                    // come out the same length for the pieces to pair up by index.
                    var sp = new Point3dCollection(splitPoints.ToArray());
                    var leftSplitted = leftCurve.GetSplitCurves(sp);
                    var rightSp = new Point3dCollection(points.Take(points.Count - 1).Select(p => p.EndRight).ToArray());
                    var rightSplitted = rightCurve.GetSplitCurves(rightSp);

                    if (leftSplitted.Count != rightSplitted.Count)
                    {
                        throw new InvalidOperationException("Number of curves is different");
                    }

                    // Appending each piece to model space makes it visible and gives it the id
                    // recorded below.
                    for (int i = 0; i < leftSplitted.Count; i++)
                    {
                        var l = (Entity)leftSplitted[i];
                        var r = (Entity)rightSplitted[i];
                        tr.AppendNewToModelSpace(l);
                        tr.AppendNewToModelSpace(r);
                        leftCurves.Add(l);
                        rightCurves.Add(r);
                    }
                }
                else
                {
                    var l = (Curve)leftCurve.Clone();
                    var r = (Curve)rightCurve.Clone();
                    tr.AppendNewToModelSpace(l);
                    tr.AppendNewToModelSpace(r);
                    leftCurves.Add(l);
                    rightCurves.Add(r);
                }

                // Piece i is coloured with section i's data, so colouring depends on the split
                // pieces coming back in section order.
                for (int i = 0; i < leftCurves.Count; i++)
                {
                    var l = (Curve)leftCurves[i];
                    var r = (Curve)rightCurves[i];

                    // Cut or fill is decided from the configured referent side and the side that
                    // is higher in this section.
                    var type = CutFillService.Get(model.CalculationConfig.ReferentSide, points[i].Higher);

                    var color = CutFillColorSource.GetColor(type);
                    l.Color = color;
                    r.Color = color;
                    // Pieces get a fixed 0.30 mm line weight and the short-line layer from the
                    // calculation config.
                    l.LineWeight = LineWeight.LineWeight030;
                    r.LineWeight = LineWeight.LineWeight030;
                    l.Layer = model.CalculationConfig.LayerShortLine;
                    r.Layer = model.CalculationConfig.LayerShortLine;
                    // The ids are recorded so the next redraw or delete can erase exactly these
                    // pieces.
                    coloredSections.Add(new ColoredSection { LeftPl = l.Id, RightPl = r.Id, Higher = points[i].Higher });
                }
            }
        }

        /// <summary>
        /// Converts each section's start and end stations into points by distance along each curve.
        /// The caller uses only the end points and Higher.
        /// </summary>
        private List<ColoredSection> GetSectionPoints(Curve leftCurve, Curve rightCurve)
        {
            var result = new List<ColoredSection>();

            foreach (var section in model.Sections)
            {
                var cs = new ColoredSection
                {
                    StartLeft = leftCurve.GetPointAtDist(section.Left.StartStation),
                    EndLeft = leftCurve.GetPointAtDist(section.Left.EndStation),
                    StartRight = rightCurve.GetPointAtDist(section.Right.StartStation),
                    EndRight = rightCurve.GetPointAtDist(section.Right.EndStation),
                    Higher = section.Source.HigherPolyline,
                };
                result.Add(cs);
            }

            return result;
        }

        public void DeleteColoredSections()
        {
            // No transaction is opened when nothing has been drawn.
            if (coloredSections.Any())
            {
                using (var tr = doc.StartTransaction(true))
                {
                    foreach (var section in coloredSections)
                    {
                        tr.GetObjectWrite<Entity>(section.LeftPl).Erase();
                        tr.GetObjectWrite<Entity>(section.RightPl).Erase();
                    }
                }
                coloredSections.Clear();
            }
        }

        public void KeepSection()
        {
            // Drops the ids without erasing anything, so the current pieces stay in the drawing
            // and later redraws no longer touch them.
            coloredSections.Clear();
        }
    }
}
