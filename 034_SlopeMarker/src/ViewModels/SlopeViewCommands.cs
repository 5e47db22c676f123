/*
 * Carries out the slope view's commands against the drawing on behalf of SlopeViewModel.
 * InitializeAndOptionallySelectPolylines must run first, because it stores the model and creates
 * the marker and cut/fill helpers that later calls use. The chosen polylines are cloned, and only
 * the clones' ids go to the model, so calculation, deletion and projection act on the copies. A
 * calculation produces a Path that is stored in the model. Clearing disposes that Path, removes
 * the markers and colored sections and resets the model's sections; applying keeps the result
 * before clearing.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using System;
using SlopeMarker.ViewModels.SlopeViews;
using SlopeMarker.Markings.Services;
using SlopeMarker.Services;
using SlopeMarker.ViewModels.AdjustPolylines;
using SlopeMarker.Views;
using System.Linq;
using System.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.ViewModels
{
    class SlopeViewCommands
    {
        private Document doc;
        private SlopeViewModel? model;
        private SelectedSectionMarker? selectionMarker;
        private SelectedSectionHighlight? highlightMarker;
        private CutFillDrawManager? cutFillDrawManager;
        private ISlopeViewNavigation viewNavigation;

        public SlopeViewCommands(Document doc, ISlopeViewNavigation viewNavigation)
        {
            this.doc = doc;
            this.viewNavigation = viewNavigation;
        }

        private void AssignModel(SlopeViewModel model)
        {
            this.model = model;
            highlightMarker = new SelectedSectionHighlight(model, doc);
            selectionMarker = new SelectedSectionMarker(model, doc);
            cutFillDrawManager = new CutFillDrawManager(doc, model);
        }

        /// <summary>
        /// Both curves are cloned and appended to model space in one transaction. The returned ids
        /// belong to the new copies, not to the source curves.
        /// </summary>
        private static (ObjectId left, ObjectId right) Clone(Document doc, ObjectId id1, ObjectId id2)
        {
            using var t = doc.StartTransaction(true);
            var left = t.GetObjectWrite<Curve>(id1, false);
            var right = t.GetObjectWrite<Curve>(id2, false);

            Curve poly1 = (Curve)left.Clone();
            Curve poly2 = (Curve)right.Clone();


            t.AppendNewToModelSpace(poly1);
            t.AppendNewToModelSpace(poly2);

            return (poly1.Id, poly2.Id);
        }

        /// <summary>
        /// Returns false when the user cancels the interactive selection, and the model has been
        /// assigned even then. A non-null polylines argument skips the prompt.
        /// </summary>
        public bool InitializeAndOptionallySelectPolylines(SlopeViewModel model, PreselectedPolylines? polylines = null)
        {
            AssignModel(model);
            if (polylines is null)
            {
                var service = new SelectPolylinesService();
                bool selected = service.SelectLeftRight(doc);
                if (!selected)
                {
                    return false;
                }
                polylines = new PreselectedPolylines(service.LeftPolyline.Id, service.RightPolyline.Id, true, service.Is2d);
            }

            // Earlier working copies and sections are removed before new copies are made, since
            // DeleteSelected erases whatever ids the model holds at this point.
            DeleteSelected();
            ClearCalculation();

            var (left, right) = Clone(doc, polylines.Left, polylines.Right);
            if (polylines.ShouldAdjustByUser)
            {
                // The dialog may swap or replace the ids, so both are passed by reference.
                AdjustPolylines(doc, ref left, ref right);
            }

            double leftLength;
            double rightLength;
            using (var t = doc.StartTransaction(true))
			{
                var lp = t.GetObjectRead<Curve>(left, false);
                // The distance at the end parameter is the full length of each curve.
                leftLength = lp.GetDistanceAtParameter(lp.EndParam);

                var rp = t.GetObjectRead<Curve>(right, false);
                rightLength = rp.GetDistanceAtParameter(rp.EndParam);
			}

            model.SetSelectedPolylines(new SelectedPolylineModel() { Length = leftLength, PolylineId = left }, new SelectedPolylineModel() { Length = rightLength, PolylineId = right }, polylines.Is2d);
            return true;
        }

        public void ExecuteSelectPolylines()
        {
            DeleteSelected();
            ClearCalculation();
            // The old copies are deleted before navigating, so none are left behind when selection
            // restarts.
            viewNavigation.CloseAndOpen(); 
        }

        public void ExecuteFocusPolyline(SelectedPolylineModel p)
        {
            doc.Editor.SetImpliedSelection(new[] { p.PolylineId });
            CADZoomHelper.ZoomToEntities(doc, new[] { p.PolylineId }, 5);
        }

        public void ExecuteCalculate()
        {
            // Sections from a previous run are cleared first. HigherPolyline is optional, so its
            // side is passed as null when none is chosen.
            ClearCalculation();
            var path = MainService.Draw(doc, model.SelectedLeft.PolylineId, model.SelectedRight.PolylineId, model.CalculationConfig, model.DrawFrom.Side, model.HigherPolyline?.Side, null, model.DrawOnHeight0);
            model.SetPath(path);
            cutFillDrawManager?.DrawColoredSections();
        }

        public void ExecuteToggleSectionSide(SectionViewModel m)
        {
            var currentSide = m.Source.CreatedEntities.CalculatedFrom;
            // Flips the side value between 0 and 1: 0 becomes 1 and 1 becomes 0. Only this section
            // is redrawn, and then its DrawnFrom label is refreshed.
            var newSide = ((int)currentSide + 1) % 2;
            MainService.RedrawSection(doc, m.Source, model.CalculationConfig, (Markings.Models.PathSectionSide)newSide, null, false);
            m.Refresh();
        }

        public void ExecuteFocusSection(SectionViewModel m)
        {
            FocusSection(m);
        }
        public void ExecuteSectionChanged()
        {
            // A change of the selected row moves the view only when auto focus is on.
            if(!model.AutoFocus) 
                return;
            var s = model.SelectedSection;
            FocusSection(s);
        }

        private void FocusSection(SectionViewModel s)
        {
            // Nothing is zoomed or marked for a null section.
            if (s is null)
            {
                return;
            }
            
            var l = s.Left.Source;
            var le = l.Extents;

            var r = s.Right.Source;
            var re = r.Extents;

            // The view covers the union of both sides' extents. For example, left X 0..10 and
            // right X 4..20 give minX 0 and maxX 20, so center X is 10 and width is 20, padded by
            // 20% to 24.
            double minX = Math.Min(le.MinPoint.X, re.MinPoint.X);
            double minY = Math.Min(le.MinPoint.Y, re.MinPoint.Y);
            double maxX = Math.Max(le.MaxPoint.X, re.MaxPoint.X);
            double maxY = Math.Max(le.MaxPoint.Y, re.MaxPoint.Y);

            var center = new Point2d((maxX + minX) / 2, (maxY + minY) / 2);

            double width = maxX - minX;
            double height = maxY - minY;

            double ratio = 0.2;
            width = width * (1 + ratio); //some padding
            height = height * (1 + ratio); //some padding

            CadPlugin.Common.CADZoomHelper.ZoomTo(doc.Editor, CADGraphicsConverter.FromCADPoint(center.To3d(0)), width, height);

            //call after zoom so selection marker editor's UCS is set to the right one
            selectionMarker?.Update(s);
            highlightMarker?.Update(s);
        }
        public void ExecuteClearSections()
        {
            ClearCalculation();
        }
        public void ExecuteClose()
        {
            // The user is asked only when there is a calculated result; answering Yes keeps it
            // through ExecuteApply.
            if(model.IsCalculated)
			{
                var result = MessageBox.Show("Keep calculated sections?", "", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    ExecuteApply();
                }
            }

            selectionMarker?.ClearAll();
            highlightMarker?.ClearAll();
            ClearCalculation();
            // After an apply the model no longer holds selected polylines, so DeleteSelected
            // erases nothing and the copies stay in the drawing. Otherwise the working copies are
            // erased.
            DeleteSelected();
        }

        public void ExecuteApply()
        {
            if (model.Source != null)
            {
                using (var t = doc.StartTransaction(true))
                {
                    using (model.Source!.TransactionMediator.GetToken(t))
                    {
                        model.Source!.Dispose(true);
                    }
                }
            }

            // Projection runs before ClearSelectedPolylines because it reads the selected ids.
            if(model.DrawOnHeight0)
			{
                ExecuteProject2d(); //project 2d in top view
			}

            ClearCalculation();
            model.ClearSelectedPolylines();
        }

        private void DeleteSelected()
        {
            // Erases the two working copies whose ids the model holds and clears them from the
            // model, then regenerates the display.
            if (model.ArePolylinesSelected)
            {
                using (var t = doc.StartTransaction(false))
                {
                    var left = t.GetObjectWrite<Entity>(model.SelectedLeft.PolylineId, false);
                    var right = t.GetObjectWrite<Entity>(model.SelectedRight.PolylineId, false);
                    left.Erase();
                    right.Erase();
                    t.Commit();
                }
                model.ClearSelectedPolylines();
                doc.Editor.Regen();
            }
        }

        public void ClearCalculation()
        {
            // When there are no sections nothing is disposed, but SetPath still runs, so Source is
            // reset to null.
            if (model.IsCalculated)
            {
                using (var t = doc.StartTransaction(true))
                {
                    using (model.Source!.TransactionMediator.GetToken(t))
                    {
                        model.Source.Dispose(false);

                        //clear selection markers from screen. Must do before transaction dispose so underlying elements exist
                        selectionMarker?.ClearAll(t);
                        highlightMarker?.ClearAll(t);
                    }
                }
                cutFillDrawManager?.DeleteColoredSections();
            }
            model.SetPath();
        }

        private void ExecuteProject2d()
        {
            // Projection needs the selected ids; without them nothing is created.
            if(!model.ArePolylinesSelected) return;

            var db = doc.Database;
            // The target layer is ensured before the transaction that creates entities on it. Both
            // curves are read as Polyline3d and copied as 2D polylines whose points keep only X
            // and Y.
            db.AddLayerIfDoesntExist(model.CalculationConfig.LayerShortLine);
            using (var t = doc.StartTransaction(true))
            {
                var left = t.GetObjectRead<Polyline3d>(model.SelectedLeft.PolylineId, false);
                var right = t.GetObjectRead<Polyline3d>(model.SelectedRight.PolylineId, false);

                var l = t.CreateEntity<Polyline>(model.CalculationConfig.LayerShortLine);
                l.AddPoints(left.GetPoints(t).Select(x => x.To2d()));

                var r = t.CreateEntity<Polyline>(model.CalculationConfig.LayerShortLine);
                r.AddPoints(right.GetPoints(t).Select(x => x.To2d()));
            }
        }

        public void ExecuteAdjustView()
        {
            // Keeps the editor in a prompt that accepts any input or Enter, so the user can change
            // the view meanwhile; the answer is discarded.
            var o = new PromptKeywordOptions("Adjust view. Press Esc or Enter when done");
            o.AllowArbitraryInput = true;
            o.AllowNone = true;
            doc.Editor.GetKeywords(o);
        }

        private void AdjustPolylines(Document doc, ref ObjectId leftId, ref ObjectId rightId)
        {
            var source = SlopeView.AdjustPolylinesSource.Create(doc, leftId, rightId);
            var vm = new AdjustPolylinesViewModel(source, doc);
            var view = new AdjustPolylinesView(vm);
            // The window is modal, so the ids are read back only after the user closes it.
            Bricscad.ApplicationServices.Application.ShowModalWindow(view);

            leftId = source.LeftId;
            rightId = source.RightId;
        }
    }
}
