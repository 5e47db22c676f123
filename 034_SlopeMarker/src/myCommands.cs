/*
 * Registers the plugin's drawing commands and connects editor prompts to the slope-marking,
 * splitting, adjusting and debug-printing services. Most commands first collect entity ids, points
 * or keywords from the editor, then open a transaction with doc.StartTransaction and hand the
 * opened curves to a service or build test geometry inside it. SelectPolylines is the shared
 * two-pick helper: Command_AdjustTest, Command_SlopeMarker and Command_SlopeMarkerNew rely on its
 * ordering of the two ids. Split is the helper behind Command_Break. The static pairIndex lives
 * for the whole session, so PrintPoly numbers its output continuously across runs.
 */
using System;
using System.Linq;
using System.Diagnostics;

using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using LteDb = Teigha.DatabaseServices;
using LteGi = Teigha.GraphicsInterface;
using LteGe = Teigha.Geometry;
using CadPlugin.Common;
using SlopeMarker.Marking.Services;
using SlopeMarker.PolylineReader;
using SlopeMarker.Models;
using SlopeMarker.Marking.Models.Core;
using SlopeMarker.Marking.Models;

using SlopeMarker.Services;
using SlopeMarker.ViewModels.Overrule;
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Services;
using SlopeMarker.Markings.Services.PostProcessors;

namespace SlopeMarker
{
    /// <summary>
    /// Holds the command handlers; commands that need the document either read the doc property or
    /// take the active document into a local of the same name.
    /// </summary>
    class MyCommands
    {
        /// <summary>
        /// Session-wide counter used by PrintPoly as the prompt default and advanced by one after
        /// every completed print, so consecutive runs get 0, 1, 2… unless the user types a value.
        /// </summary>
        static private int pairIndex = 0;
        static private int polylineIndex = 0;

        /// <summary>
        /// Evaluated on each access, so it always returns whichever document is active at that
        /// moment rather than one captured earlier.
        /// </summary>
        Document doc { get => Application.DocumentManager.MdiActiveDocument; }





        [Teigha.Runtime.CommandMethod("Command_AdjustTest")]
        public void Command_AdjustTest()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;

            LteDb.ObjectId polylineId1 = LteDb.ObjectId.Null;
            LteDb.ObjectId polylineId2 = LteDb.ObjectId.Null;

            // Returns early on any cancelled pick; after it succeeds, polylineId1 is the top
            // polyline when both picks were Polyline2d.
            if (!SelectPolylines(doc, ref polylineId1, ref polylineId2)) return;

            AdjustClosedPolylinesService.Adjust(doc, polylineId1, polylineId2);
        }





        /// <summary>
        /// Creates a 10×10 closed square and a 30×30 square around the origin and drags
        /// BreakClosedPolylinesJig with them, so the jig can be tried without selecting anything.
        /// </summary>
        [Teigha.Runtime.CommandMethod("Command_JigTest")]
        public void Command_JigTest()
        {
            // Draws a transient vector from the origin to (2,2,0) with colour index 3 as a visual
            // marker; it is not added to the database.
            doc.Editor.DrawVector(LteGe.Point3d.Origin, new LteGe.Point3d(2, 2, 0),
                3, false);

            // The jig drag runs inside this transaction so the two created polylines are still
            // open while the jig uses them.
            using (var tw = doc.StartTransaction(true))
            {
                var centerLine = tw.CreateEntity<LteDb.Polyline>();
                centerLine.AddPoints(new LteGe.Point2d[]
                {
                    new LteGe.Point2d(-5, -5),
                    new LteGe.Point2d(5, -5),
                    new LteGe.Point2d(5, 5),
                    new LteGe.Point2d(-5,5)
                });
                centerLine.Closed = true;

                var baseLine = tw.CreateEntity<LteDb.Polyline>();
                baseLine.AddPoints(new LteGe.Point2d[] 
                {
                    new LteGe.Point2d(-15, -15),
                    new LteGe.Point2d(15, -15),
                    new LteGe.Point2d(15, 15),
                    new LteGe.Point2d(-15,15)
                });
                


                var jigClip = new BreakClosedPolylinesJig(LteGe.Point3d.Origin, centerLine, baseLine);

                doc.Editor.Drag(jigClip);
            }

        }

        [Teigha.Runtime.CommandMethod("Command_Break")]
        public void Command_Break()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;

            // Any of the three polyline classes, including derived classes, may be picked as the
            // curve to split.
            var polySelOptions = new PromptEntityOptions("Select polyline to cut");
            polySelOptions.SetRejectMessage("Not a polyline");
            polySelOptions.AddAllowedClass(typeof(LteDb.Polyline), true);
            polySelOptions.AddAllowedClass(typeof(LteDb.Polyline2d), true);
            polySelOptions.AddAllowedClass(typeof(LteDb.Polyline3d), true);

            var polySelResult = doc.Editor.GetEntity(polySelOptions);
            if (polySelResult.Status != Bricscad.EditorInput.PromptStatus.OK) return;

            LteGe.Point3d splitPoint;

            var promptPointOptions = new PromptPointOptions("Get point on polyline");
            var promptPointResult = doc.Editor.GetPoint(promptPointOptions);

            if (promptPointResult.Status != Bricscad.EditorInput.PromptStatus.OK) return;
            splitPoint = promptPointResult.Value;

            using (var tw = doc.StartTransaction(true))
            {
                // Opened for write because Split reads it as the source of the split pieces.
                var polyline = tw.GetObjectWrite<LteDb.Curve>(polySelResult.ObjectId);

                try
                {
                    // GetDistAtPoint serves only as an on-curve test: it throws for a point off
                    // the curve, and the catch turns that into a message and an early return.
                    polyline.GetDistAtPoint(splitPoint);
                }
                catch
                {
                    doc.Editor.WriteMessage("Point not on polyline!");
                    return;
                }

                // Reached only once the point is known to lie on the curve, which is the
                // precondition Split relies on.
                Split<LteDb.Curve>(ref splitPoint, tw, ref polyline);
            }
        }

        [Teigha.Runtime.CommandMethod("Command_GUI")]
        public void Command_GUI()
        {
            SlopeMarkerFacade.StartGui(doc);
        }

        [Teigha.Runtime.CommandMethod("Command_GUIFor")]
        public void Command_GUIFor()
        {
            // Ids are captured inside the transaction so the GUI can be started after the
            // transaction has been disposed.
            LteDb.ObjectId lId, rId;

            using (var tw = doc.StartTransaction(true))
            {
                // Two short two-point test polylines: a vertical one from (0,0) to (0,5) and a
                // slanted one from (1,-1) to (2,6).
                var pol1 = tw.CreateEntity<LteDb.Polyline>();
                pol1.AddPoints(new LteGe.Point2d[]
                {
                    new LteGe.Point2d(0,0),
                    new LteGe.Point2d(0,5)
                });
                lId = pol1.Id;

                var pol2 = tw.CreateEntity<LteDb.Polyline>();
                pol2.AddPoints(new LteGe.Point2d[]
                {
                    new LteGe.Point2d(1,-1),
                    new LteGe.Point2d(2,6)
                });
                rId = pol2.Id;
            }

            // The first created polyline is passed as the left id and the second as the right,
            // with the left side selected.
            SlopeMarkerFacade.StartGUIFor2d(doc, lId, rId, PathSectionSide.Left);

        }

        [Teigha.Runtime.CommandMethod("SlopeMarkerMain")]
        public void SlopeMarkerMain()
        {
            // The shared post-calculation chain is reset before a single message printer with
            // argument 0.2 is added, and only then does MainService draw.
            PostCalculationService.Current.ClearChain();
            PostCalculationService.Current.Chain.Add(new PostMessagePrint(doc, 0.2));
            MainService.Draw(doc);
        }


        [Teigha.Runtime.CommandMethod("Command_SlopeMarker")]
        public void Command_SlopeMarker()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;


            LteDb.ObjectId polylineId1 = LteDb.ObjectId.Null;
            LteDb.ObjectId polylineId2 = LteDb.ObjectId.Null;

            if (!SelectPolylines(doc, ref polylineId1, ref polylineId2)) return;

            // Fixed spacing of one drawing unit between marks.
            double markSpacing = 1;
            using (var tw = doc.StartTransaction(true))
            {
                var polyline = tw.GetObjectRead<LteDb.Curve>(polylineId1, false);
                var polyline2 = tw.GetObjectRead<LteDb.Curve>(polylineId2, false);

                HeightComparer comparer;

                // Two Polyline3d compare their heights; in every other case the first pick counts
                // as the higher one.
                if (polyline is LteDb.Polyline3d pl3d && polyline2 is LteDb.Polyline3d pl1d)
                {
                    comparer = new HeightComparer();
                }
                else
                {
                    comparer = new HeightComparer2d(polyline);
                }

                
                // A fresh MarkGroupManager is created on every run, so no group state carries over
                // from earlier runs of this command.
                MarkerServiceOLD.Process(tw, polyline, polyline2, markSpacing, comparer, new MarkGroupManager());
            }
        }

        [Teigha.Runtime.CommandMethod("Command_SlopeMarkerNew")]
        public void Command_SlopeMarkerNew()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;


            LteDb.ObjectId polylineId1 = LteDb.ObjectId.Null;
            LteDb.ObjectId polylineId2 = LteDb.ObjectId.Null;

            if (!SelectPolylines(doc, ref polylineId1, ref polylineId2)) return;

            // Arbitrary input is off, so only the two keywords or a cancel can come back.
            var keyOpts = new PromptKeywordOptions("Select source polyline: ");
            keyOpts.AllowArbitraryInput = false;
            keyOpts.Keywords.Add("left");
            keyOpts.Keywords.Add("right");

            var keyResult = doc.Editor.GetKeywords(keyOpts);
            if (keyResult.Status != Bricscad.EditorInput.PromptStatus.OK) return;

            ISideManager sideManager;
            // The keyword decides which selected id becomes the source: "left" uses the first
            // selection and "right" the second.
            if (keyResult.StringResult == "left")
                sideManager = new SlopeMarker.Marking.Models.Core.LeftSideManager(polylineId1);
            else
                sideManager = new SlopeMarker.Marking.Models.Core.LeftSideManager(polylineId2);

            // Marks are generated with a step of 1.
            var config = new MarkConfiguration()
            {
                Step = 1
            };

            using (var tw = doc.StartTransaction(true))
            {
                var polyline = tw.GetObjectRead<LteDb.Curve>(polylineId1, false);
                var polyline2 = tw.GetObjectRead<LteDb.Curve>(polylineId2, false);


                // The type checks run in the order 3D, 2D, lightweight; a mixed pair, such as a
                // Polyline3d with a Polyline, reaches the final else and only prints a message.
                if (polyline is LteDb.Polyline3d pl3d1 && polyline2 is LteDb.Polyline3d pl3d2)
                {
                    var catchLine = pl3d1;
                    var baseLine = pl3d2;

                    // Compares elevations 0.01 along each curve and swaps so catchLine is the
                    // higher one; e.g. a first pick at Z=1 and a second at Z=3 makes the second
                    // the catch line.
                    if (catchLine.GetPointAtDist(0.01).Z < baseLine.GetPointAtDist(0.01).Z)
                    {
                        var temp = catchLine;
                        catchLine = baseLine;
                        baseLine = temp;
                    }

                    MarkerService.Execute(tw, catchLine, baseLine, config, sideManager);
                }
                else if (polyline is LteDb.Polyline2d pl2d1 && polyline2 is LteDb.Polyline2d pl2d2)
                {
                    MarkerService.Execute(tw, pl2d1, pl2d2, config, sideManager);
                }
                else if (polyline is LteDb.Polyline pl1 && polyline2 is LteDb.Polyline pl2)
                {
                    MarkerService.Execute(tw, pl1, pl2, config, sideManager);
                }
                else
                {
                    doc.Editor.WriteMessage("Objects must be of same type!\n");
                }                
            }
        }



        [Teigha.Runtime.CommandMethod("Command_SlopeMarkerDefault")]
        public void Command_SlopeMarkerDefault()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;

            // Load, Draw and Process all receive the same markGroupManager, so their order
            // matters: data is loaded into it, then drawn, then processed for slope marks.
            var sampleService = new SampleProcessorService(doc);

            doc.Editor.WriteMessage("Loading data from resources.\n");

            // Algorithm points are enabled for indexes 0 through 4 before any sample data is
            // loaded.
            var markGroupManager = new MarkGroupManager().AddAlorithmPointsForIndexes(new int[] { 0, 1, 2, 3, 4 });
            markGroupManager.ApplyToDraw = true;
            markGroupManager.ShortLineAction = new ShortLineAction(markGroupManager);

            sampleService.Load(markGroupManager);

            doc.Editor.WriteMessage("Drawing data.\n");

            sampleService.Draw(markGroupManager);
            // Zooming to extents after drawing and before processing keeps the loaded sample
            // visible while marks are added.
            Bricscad.ApplicationServices.CADEditorExtensions.ZoomExtents(doc.Editor);

            doc.Editor.WriteMessage("Process and display SlopeMarks.\n");

            sampleService.Process(markGroupManager);

            doc.Editor.WriteMessage("Done.\n");
        }


        /// <summary>
        /// Collects two polyline ids in pick order and returns false as soon as any prompt is not
        /// OK, leaving the ref ids partly set.
        /// </summary>
        private bool SelectPolylines(Document doc, ref LteDb.ObjectId polylineId1, ref LteDb.ObjectId polylineId2)
        {
            var plineSelOptions = new PromptEntityOptions("Select Left polyline:");
            plineSelOptions.SetRejectMessage("Not a polyline!");
            plineSelOptions.AddAllowedClass(typeof(LteDb.Polyline), true);
            plineSelOptions.AddAllowedClass(typeof(LteDb.Polyline2d), true);
            plineSelOptions.AddAllowedClass(typeof(LteDb.Polyline3d), true);

            var plineResult = doc.Editor.GetEntity(plineSelOptions);
            if (plineResult.Status != Bricscad.EditorInput.PromptStatus.OK) return false;
            polylineId1 = plineResult.ObjectId;

            // The same options object is reused for the second pick, so the allowed classes and
            // reject message carry over.
            plineSelOptions.Message = "Select Right polyline:";

            plineResult = doc.Editor.GetEntity(plineSelOptions);
            if (plineResult.Status != Bricscad.EditorInput.PromptStatus.OK) return false;
            polylineId2 = plineResult.ObjectId;

            // Set only when both picks are Polyline2d, and in that case an extra "top" pick
            // follows.
            var is3dLines = false;
            using (var tw = doc.StartTransaction(true))
            {
                var polyline1 = tw.GetObjectRead<LteDb.Entity>(polylineId1);
                var polyline2 = tw.GetObjectRead<LteDb.Entity>(polylineId2);

                if (polyline1 is LteDb.Polyline2d && polyline2 is LteDb.Polyline2d)                
                    is3dLines = true;
            }

            if (is3dLines)
            {
                plineSelOptions.Message = "Select top polyline:";
                // Polyline3d is removed from the allowed classes before the top pick is asked for.
                plineSelOptions.RemoveAllowedClass(typeof(LteDb.Polyline3d));

                plineResult = doc.Editor.GetEntity(plineSelOptions);
                if (plineResult.Status != Bricscad.EditorInput.PromptStatus.OK) return false;

                // If the top pick is not the first selection, the ids are swapped so polylineId1
                // ends up holding the other pick.
                if (plineResult.ObjectId != polylineId1)
                {
                    var temp = polylineId1;
                    polylineId1 = polylineId2;
                    polylineId2 = temp;
                }
            }

            return true;
        }


        /// <summary>
        /// Prints a text description of one polyline or a pair, tagged with pairIndex, to the
        /// command line and the clipboard.
        /// </summary>
        [Teigha.Runtime.CommandMethod("PrintPoly")]
        public void PrintPoly()
        {
            Editor edtr = doc.Editor;
            var options = new PromptEntityOptions("Select polyline 1:\n");

            options.AllowNone = false;
            options.SetRejectMessage("Not a polyline!");
            options.AddAllowedClass(typeof(LteDb.Polyline), true);
            options.AddAllowedClass(typeof(LteDb.Polyline2d), true);
            options.AddAllowedClass(typeof(LteDb.Polyline3d), true);

            var selOne = doc.Editor.GetEntity(options);

            if (selOne.Status != Bricscad.EditorInput.PromptStatus.OK) return;

            var plyId1 = selOne.ObjectId;

            options.Message = "Select polyline 2 (Enter to skip):/n";
            // Allowing None lets Enter skip the second polyline; only OK or None continue past the
            // next check.
            options.AllowNone = true;

            selOne = doc.Editor.GetEntity(options);

            if (selOne.Status != Bricscad.EditorInput.PromptStatus.OK &&
                selOne.Status != Bricscad.EditorInput.PromptStatus.None) return;


            // A nullable id records whether a second polyline was picked and selects between the
            // pair and single-polyline formats below.
            var plyId2 = selOne.Status == Bricscad.EditorInput.PromptStatus.OK ? selOne.ObjectId : (LteDb.ObjectId?)null;

            var promptInteger = new PromptIntegerOptions("Pair index (in single group): ");
            // Offers the current counter as the default, so pressing Enter (status None) keeps it
            // unchanged.
            promptInteger.DefaultValue = pairIndex;
            promptInteger.AllowNone = true;

            var intResult = doc.Editor.GetInteger(promptInteger);
            if (intResult.Status != Bricscad.EditorInput.PromptStatus.OK &&
                intResult.Status != Bricscad.EditorInput.PromptStatus.None) return;

            if (intResult.Status == Bricscad.EditorInput.PromptStatus.OK)
                pairIndex = intResult.Value;



            using (var tw = doc.StartTransaction(true))
            {
                var ent1 = tw.GetObjectRead<LteDb.Curve>(plyId1);
                var human = "";

                if (plyId2.HasValue)
                {
                    var ent2 = tw.GetObjectRead<LteDb.Curve>(plyId2.Value);
                    human = PrintPolylineJson.GetPolylinePairString(tw, pairIndex, ent1, ent2);
                }
                else
                {
                    human = PrintPolylineJson.GetSinglePolylineString(tw, pairIndex, ent1);
                }

                edtr.WriteMessage(human);
                // The clipboard copy comes after the command-line print, so the text is already
                // shown even if copying throws.
                CopyToClipboard(human);
                edtr.WriteMessage("Copied to clipboard.\n");

            }

            // Advanced only after a successful print, so a cancelled run does not consume an
            // index.
            pairIndex += 1;
            edtr.WriteMessage("Done.\n");
        }

        /// <summary>WPF clipboard on its own, so the text is printed where WPF is missing.</summary>
        static void CopyToClipboard(string text) => System.Windows.Clipboard.SetText(text);

        [Teigha.Runtime.CommandMethod("Intersection3d")]
        public void Intersection3d()
        {
            var options = new PromptEntityOptions("Select polyline3d 1:\n");

            options.AllowNone = false;
            options.SetRejectMessage("Not a polyline 3d!");
            options.AddAllowedClass(typeof(LteDb.Polyline3d), true);

            var selOne = doc.Editor.GetEntity(options);

            if (selOne.Status != Bricscad.EditorInput.PromptStatus.OK) return;

            var plyId1 = selOne.ObjectId;

            options.Message = "Select polyline3d 2:/n";
            options.AllowNone = true;

            selOne = doc.Editor.GetEntity(options);

            if (selOne.Status != Bricscad.EditorInput.PromptStatus.OK) return;

            var plyId2 = selOne.ObjectId;


            using (var tw = doc.StartTransaction(true))
            {
                var polyline1 = tw.GetObjectRead<LteDb.Curve>(plyId1);                
                var polyline2 = tw.GetObjectRead<LteDb.Curve>(plyId2);

                var intersectionCollection = new LteGe.Point3dCollection();
                // Computes the intersection points of the two picked 3D polylines where both
                // curves actually meet, without extending either.
                polyline1.IntersectWith(polyline2, LteDb.Intersect.OnBothOperands, intersectionCollection, IntPtr.Zero, IntPtr.Zero);
            }
        }


        [Teigha.Runtime.CommandMethod("Intersection3dLines")]
        public void Intersection3dLines()
        {
            Editor edtr = doc.Editor;
            // An input of 0 builds two default test polylines; any other integer switches to
            // picking two Polyline3d entities.
            var options = new PromptIntegerOptions("0 for default, 1 for select");

            var r = edtr.GetInteger(options);
            if (r.Status != Bricscad.EditorInput.PromptStatus.OK) return;

            LteDb.ObjectId plyId1, plyId2;
            plyId1 = plyId2 = LteDb.ObjectId.Null;

            if (r.Value == 0)
            {
                using (var tw = doc.StartTransaction(true))
                {
                    // Default data: a straight rising 3D line from (0,0,1) to (12,0,10) and a flat
                    // V-shaped polyline at Z=0 through (0,-2), (5,-6) and (10,-2).
                    var pol1 = tw.CreateEntity<LteDb.Polyline3d>();
                    pol1.AddPoints(new LteGe.Point3d[]
                    {
                        new LteGe.Point3d(0,0,1),
                        new LteGe.Point3d(12,0,10)                    
                    });
                    plyId1 = pol1.Id;

                    pol1 = tw.CreateEntity<LteDb.Polyline3d>();
                    pol1.AddPoints(new LteGe.Point3d[]
                    {
                        new LteGe.Point3d(0,-2,0),
                        new LteGe.Point3d(5,-6,0),
                        new LteGe.Point3d(10,-2,0)
                    });
                    plyId2 = pol1.Id;
                }
                // Zooms to both polylines with a margin argument of 5 after the creating
                // transaction has closed.
                CADZoomHelper.ZoomToEntities(doc, new LteDb.ObjectId[] { plyId1, plyId2 }, 5);
            }
            else
            {
                var plineSelOptions = new PromptEntityOptions("Select polyline3d 1:\n");
                plineSelOptions.AllowNone = false;
                plineSelOptions.SetRejectMessage("Not a polyline 3d!");
                plineSelOptions.AddAllowedClass(typeof(LteDb.Polyline3d), true);

                var selOne = doc.Editor.GetEntity(plineSelOptions);

                if (selOne.Status != Bricscad.EditorInput.PromptStatus.OK) return;
                plyId1 = selOne.ObjectId;

                plineSelOptions.Message = "Select polyline3d 2:/n";
                plineSelOptions.AllowNone = true;

                selOne = doc.Editor.GetEntity(plineSelOptions);
                if (selOne.Status != Bricscad.EditorInput.PromptStatus.OK) return;
                plyId2 = selOne.ObjectId;
            }

            using (var tw = doc.StartTransaction(true))
            {
                var polyline1 = tw.GetObjectRead<LteDb.Curve>(plyId1);
                var polyline2 = tw.GetObjectRead<LteDb.Curve>(plyId2);

                var stepDistance = 0.0;
                // Samples the first polyline every 1 unit from distance 0 while the distance stays
                // below its length; for the default data the length is √(12²+9²)=15, so distances
                // 0 to 14 give 15 samples.
                var stepSize = 1.0;

                var polyLength = polyline1.GetDistanceAtParameter(polyline1.EndParam);

                // A single Line is created once and reused as the probe for every sample by moving
                // its endpoints.
                var line = tw.CreateEntity<LteDb.Line>();


                var origin = polyline1.StartPoint;
                // The chord from start to end point is flattened to the XY plane, so the probe
                // direction ignores elevation.
                var line3d = origin.GetVectorTo(polyline1.EndPoint).GetWithZ(0);
                // Rotating the flattened chord by -90° about Z gives its right-hand perpendicular
                // as a unit vector; for the default data (12,0,0) becomes (0,-1,0), pointing
                // toward the V-shaped polyline.
                var lineDir = line3d.RotateBy(-Math.PI/2, LteGe.Vector3d.ZAxis).GetNormal();

                while (stepDistance < polyLength)
                {
                    var intersectionCollection = new LteGe.Point3dCollection();
                    // Intersections are computed as seen in the XY plane, so curves at different
                    // heights can still meet.
                    var plane = new LteGe.Plane(new LteGe.Point3d(), LteGe.Vector3d.ZAxis);

                    line.StartPoint = polyline1.GetPointAtDist(stepDistance);
                    // The probe is one unit long; ExtendArgument below extends it as needed, so
                    // its length does not limit where hits are found.
                    line.EndPoint = line.StartPoint.Add(lineDir);

                    polyline2.IntersectWith(line,
                        LteDb.Intersect.ExtendArgument,
                        plane,
                        intersectionCollection,
                        IntPtr.Zero, IntPtr.Zero);

                    if (intersectionCollection.Count > 0)
                    {
                        foreach (LteGe.Point3d intersection in intersectionCollection)
                        {
                            // Each hit is shown by a new Line from the sample point on the first
                            // polyline to the intersection point.
                            var look = tw.CreateEntity<LteDb.Line>();
                            look.StartPoint = polyline1.GetPointAtDist(stepDistance);
                            look.EndPoint = intersection;
                        }
                    }                                                      

                    // A fixed step means a sample falling exactly at the full length is never
                    // taken, since the loop stops when the distance reaches the length.
                    stepDistance += stepSize;
                }                
            }
        }








        /// <summary>
        /// Splits a curve at specified point. 
        /// Assumes curve was checked to be on that point using <see cref="LteDb.Curve.GetDistAtPoint(LteGe.Point3d)"/>.
        /// </summary>
        /// <param name="splitPoint">Point to break at.</param>
        /// <param name="tw">Transaction wrapper to append new curves to.</param>
        /// <param name="polyline">Curve to break.</param>
        private static void Split<T>(ref LteGe.Point3d splitPoint, TransactionWrapper tw, ref LteDb.Curve polyline) where T : LteDb.Curve
        {
            // Splits the curve at the single given point; the resulting pieces are new curves not
            // yet in the database.
            var splits = polyline.GetSplitCurves(new LteGe.Point3dCollection(new LteGe.Point3d[] { splitPoint }));
            var curveList = splits.Cast<LteDb.Curve>().ToList();

            // A closed curve has a start and end that meet, so the split pieces are joined back
            // into the first piece to give one curve opened at the split point.
            if (polyline.Closed)
            {
                var skipList = curveList.Skip(1).ToArray();

                // Joins every piece after the first into curveList[0].
                curveList[0].JoinEntities(skipList);

                // Only the joined first piece is added to model space; the other pieces have been
                // merged into it and are disposed.
                tw.AppendNewToModelSpace(curveList[0]);
                curveList.Skip(1).ToList().ForEach(x => x.Dispose());
            }
            else
            {
                // For an open curve every piece is added to model space as its own entity.
                curveList.ForEach(x => tw.AppendNewToModelSpace(x));
            }
        }        
    }
}
