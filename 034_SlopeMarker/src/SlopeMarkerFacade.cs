/*
 * Checks that a preselected pair of polylines has the right entity types, then runs the slope
 * dialog as a modal window that can be reopened in a loop. StartGUIFor2d and StartGUIFor3d read
 * both entities in a transaction and throw on a type mismatch. They then hand off to
 * StartWithPolylines, which locks the selection and, for 2d, sets the higher side. Every route
 * ends in the private StartGui. Each pass of its loop builds a fresh view, commands and view
 * model, restoring state from a memento taken when the previous window closed.
 */
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Services;
using SlopeMarker.ViewModels;
using SlopeMarker.Views;
using System;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Application = Bricscad.ApplicationServices.Application;

namespace SlopeMarker
{
    public class SlopeMarkerFacade
    {
        public static void StartGUIFor2d(
            Bricscad.ApplicationServices.Document doc,
            Teigha.DatabaseServices.ObjectId leftPolyline,
            Teigha.DatabaseServices.ObjectId rightPolyline,
            PathSectionSide higher,
            PathConfig config = null)
        {
            using (var tr = doc.StartTransaction())
            {
                var left = tr.GetObjectRead<Teigha.DatabaseServices.Entity>(leftPolyline);
                var right = tr.GetObjectRead<Teigha.DatabaseServices.Entity>(rightPolyline);
                // A 2d pair must be two lightweight Polyline or two Polyline2d entities; one of
                // each is rejected.
                bool isExpected = (left is Polyline && right is Polyline) || (left is Polyline2d && right is Polyline2d);

                if (!isExpected)
                    throw new NotSupportedException("Both polylines must be of same 2d type");
            }

            StartWithPolylines(doc, leftPolyline, rightPolyline, is2d: true, higher, config);
        }

        public static void StartGUIFor3d(
            Bricscad.ApplicationServices.Document doc,
            Teigha.DatabaseServices.ObjectId leftPolyline,
            Teigha.DatabaseServices.ObjectId rightPolyline,
            PathConfig config = null)
        {

            using (var tr = doc.StartTransaction())
            {
                var left = tr.GetObjectRead<Teigha.DatabaseServices.Entity>(leftPolyline);
                var right = tr.GetObjectRead<Teigha.DatabaseServices.Entity>(rightPolyline);
                bool isExpected = left is Polyline3d && right is Polyline3d;

                if (!isExpected)
                    throw new NotSupportedException("Both polylines must be 3d");
            }

            // No higher side is passed, so it stays null; the adjust lambda reads higher.Value
            // only when is2d is true, so this path never dereferences it.
            StartWithPolylines(doc, leftPolyline, rightPolyline, is2d: false, config: config);
        }

        private static void StartWithPolylines(
            Bricscad.ApplicationServices.Document doc,
            Teigha.DatabaseServices.ObjectId leftPolyline,
            Teigha.DatabaseServices.ObjectId rightPolyline,
            bool is2d,
            PathSectionSide? higher = null,
            PathConfig config = null)
        {
            
            StartGui(doc, config,
                    new PreselectedPolylines(
                        leftPolyline,
                        rightPolyline,
                        is2d: is2d),
                    (m) =>
                    {
                        // StartGui sets this flag again afterwards from polylines != null, which
                        // is true on this path, so the locked state holds either way.
                        m.LockSelectedPolyline = true;
                        // PathSectionSide.Left maps to SourceSideElements.Left; any other value
                        // maps to Right.
                        if (is2d)
                            m.HigherPolyline = higher.Value == PathSectionSide.Left ? SourceSideElements.Left : SourceSideElements.Right;
                    });    
        }


        public static void StartGui(
            Bricscad.ApplicationServices.Document doc,
            PathConfig config = null,
            PreselectedPolylines polylines = null)
        {
            // Supplies an empty adjust action, so the model keeps whatever selection and memento
            // gave it.
            StartGui(doc, config, polylines, (m) => { });
        }

        private static void StartGui(
            Bricscad.ApplicationServices.Document doc,
            PathConfig config = null,
            PreselectedPolylines polylines = null,
            Action<SlopeViewModel> adjustModel = null)
        {
            config = config ?? new PathConfig();
            SlopeViewModelMemento memento = null;

            // Each pass shows one window; the loop repeats only when the closed window asked to be
            // reopened.
            while (true)
            {
                // A new window is created every pass because a WPF Window cannot be shown again
                // once it has been closed.
                var view = new SlopeView();

                var commands = new SlopeViewCommands(doc, view);

                var model = new SlopeViewModel(config);
                // Restores the settings captured when the previous window closed, so a reopen
                // keeps the user's state.
                if (memento != null)
                    model.LoadMemento(memento);

                // If selection is declined, the loop ends without ever showing the window.
                bool shouldExecute = commands.InitializeAndOptionallySelectPolylines(model, polylines);
                if (!shouldExecute)
                    break;

                // Runs after selection so its values are set on the model that is actually shown.
                adjustModel?.Invoke(model);
                model.LockSelectedPolyline = polylines != null;
                model.InitializeCommands(commands);

                view.DataContext = model;
                // Blocks until the user closes the window.
                Application.ShowModalWindow(view);

                // The memento is taken on every pass but is only used if the loop goes round
                // again.
                memento = model.CreateMemento();

                if (view.Reopen == false)
                {
                    break;
                }
            }
        }
    }
}
