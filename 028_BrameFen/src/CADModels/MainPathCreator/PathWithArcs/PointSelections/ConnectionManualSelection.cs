/*
 * Lets the user assign point types to the vertices of a 3D polyline through BricsCAD prompts, then
 * passes the result to the loading manager. Both selection classes read the vertex positions in a
 * transaction. When the count equals the rule manager's minimum they assign types automatically.
 * Otherwise they ask whether only LHP or LHP and KMP points are wanted, temporarily change object
 * snap and PDMODE, and loop over picks that toggle a vertex's selection in the rule manager. The
 * rule manager's PointChanged event drives a TempMarker, so on-screen markers follow every select
 * and unselect. The small types at the end carry rule messages, default assignments and point-type
 * change data.
 */
using CadPlugin.Common;
using CadPlugin.Common.CAD;
using MyExceptions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.Colors;
using Teigha.Runtime;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections
{
    /// <summary>
    /// Variant without terrain input. Its markers come from a local TempMarker that is created on
    /// each call and disposed before GetPoints returns.
    /// </summary>
    public class ConnectionManualSelection : PointsSelection
    {
        /// <summary>
        /// The same object as the path manager passed in, seen through its rule-checking interface;
        /// the assigned point types are kept there, not in this class.
        /// </summary>
        public IPointsRuleCheck RuleMgr { get; }
        public ConnectionManualSelection(Document doc, ObjectId polyline3dId, IPathType pathMgr)
            : base(doc, polyline3dId, pathMgr)
        {
            RuleMgr = pathMgr;
        }

        /// <summary>
        /// Returns the processed points, or null when the user cancels at the mode prompt, during
        /// picking or at the final confirmation.
        /// </summary>
        public override IEnumerable<ILoadedPoints> GetPoints()
        {
            List<Point3d> points = new List<Point3d>();
            using (TransactionWrapper tr = doc.StartTransaction())
            {
                var poly = tr.GetObjectRead<Polyline3d>(mainPoly3dId);
                // onPointChanged later places markers at points[e.Index], so this list is indexed
                // by the same vertex index that the rule manager reports.
                points = poly.GetPoints(tr).ToList();
                tr.Commit();
            }
            // With exactly the minimum number of vertices there is nothing to choose: types are
            // assigned automatically and no prompt or marker is shown.
            if (points.Count == RuleMgr.MinimumPointsCount)
            {
                RuleMgr.InitializePoints(points);
                RuleMgr.AutoAssign();
                return loadingMgr.ProcessPoints();
            }
            else
            {
                // Mode prompt: 1 assigns every still-unassigned vertex to LHP without picking;
                // otherwise the user picks LHP vertices and the rest become KMP.
                PromptIntegerOptions pio = new PromptIntegerOptions("Select points: 1 - LHP, 2 - LHP and KMP ");
                pio.Keywords.Add("1");
                pio.Keywords.Add("2");
                pio.Keywords.Default = pio.Keywords[0].DisplayName;
                pio.Keywords.Default = pio.Keywords[1].DisplayName;
                pio.LowerLimit = 0;
                // Keywords.Count is 2 here, so accepted integers run from 0 to 2.
                pio.UpperLimit = pio.Keywords.Count;
                pio.AllowArbitraryInput = false;
                pio.AllowNone = false;
                PromptIntegerResult pir = doc.Editor.GetInteger(pio);
                // A cancelled prompt returns null; otherwise any value other than 1 ends up in
                // the LHP and KMP branch.
                if (pir.Status == PromptStatus.Cancel)
                    return null;
                bool lhpOnlyPossible = (pir.Value == 1);
                // Zooms to the polyline so all of its vertices can be picked.
                CADZoomHelper.ZoomToEntities(doc, new ObjectId[] { mainPoly3dId });

                // Set either by Esc at the final prompt or by a UserCanceledException from
                // SelectPoints; it is checked only after the system variables have been restored.
                bool canceled = false;
                object oldPdmode = null;
                try
                {
                    // Node snap and a changed point display style (PDMODE) are in effect only
                    // while picking; the finally block restores both, even when an exception
                    // escapes.
                    SystemVariables.SaveCurrentOsnap();
                    SystemVariables.SetOsnap(Osnap.Node);
                    oldPdmode = SystemVariables.GetSystemVariable("PDMODE");
                    SystemVariables.SetSystemVariable("PDMODE", 2);
                    SupportedPoint currentPointType = RuleMgr.MainPointType;

                    // Disposing this marker at the end of the using block deletes its block
                    // definition, because it is built with the default deleteAllOnDispose of true.
                    using (TempMarker tempMarker = new TempMarker(doc))
                    {
                        tempMarker.Initialize();
                        // Mirrors rule-manager changes on screen: a new type places or replaces
                        // the marker at that vertex, and a null new type removes it. It is
                        // subscribed before InitializePoints, so any change raised during
                        // initialization is drawn too.
                        Action<PointTypeChangedEventArgs> onPointChanged = e =>
                        {
                            if (e.NewValue.HasValue)
                                tempMarker.ApplyValue(e.Index, points[e.Index], e.NewValue.Value);
                            else
                                tempMarker.Remove(e.Index);
                        };
                        RuleMgr.PointChanged += onPointChanged;

                        var defPoints = RuleMgr.InitializePoints(points);

                        // The tooltip takes its movement source from this monitor; both are
                        // disposed before the handler is detached.
                        using (PointMonitor pm = PointMonitor.Start(doc.Editor))
                        {
                            using (CadPlugin.Common.Tooltip tooltip = CadPlugin.Common.Tooltip.GetTooltip())
                            {
                                try
                                {
                                    tooltip.MovementSource = pm;
                                    tooltip.IsTransparent = false;

                                    string smpPortion = currentPointType.ToString();
                                    if (currentPointType == SupportedPoint.RAP)
                                        smpPortion = " input " + smpPortion;
                                    string tt1 = $"Select {smpPortion} points.\n";
                                    RuleMgr.SetState(PathTypes.PointSelectionState.MainPoint);

                                    // From here on this class picks only LHP points, so the SMP
                                    // vertical-step adjustment in SelectPoints does not run on
                                    // this path.
                                    currentPointType = SupportedPoint.LHP;

                                    if (points.Count != 2)
                                    {
                                        tooltip.SetVisible(true);
                                    }

                                    RuleMgr.SetState(PathTypes.PointSelectionState.LhpPoint);
                                    if (lhpOnlyPossible)
                                    {
                                        // Vertices that still have no type are all made LHP, with
                                        // no picking.
                                        RuleMgr.AssignRemaining(SupportedPoint.LHP);
                                    }
                                    else
                                    {
                                        string tt2 = "Select LHP points. \nUnselected points will be KMP points";
                                        tooltip.DisplayedText = tt2;
                                        // Returns only when the user presses Enter on a state that
                                        // passes validation; Esc or another non-OK status throws
                                        // UserCanceledException, which is caught below.
                                        SelectPoints(tempMarker, tooltip, currentPointType);

                                        RuleMgr.SetState(PathTypes.PointSelectionState.KmpPoint);
                                        // Every vertex still without a type after the LHP picks
                                        // becomes KMP.
                                        RuleMgr.AssignRemaining(SupportedPoint.KMP);
                                    }
                                    tooltip.SetVisible(false);

                                    // Last chance to back out once all types are assigned; Esc
                                    // here discards the result, just like a cancel during picking.
                                    PromptResult pr = doc.Editor.GetString(new PromptStringOptions("Press Enter to continue, Esc to cancel:"));
                                    if (pr.Status == PromptStatus.Cancel)
                                        canceled = true;
                                }
                                catch (UserCanceledException quitCommand)
                                {
                                    // A cancel inside SelectPoints lands here; the tooltip,
                                    // monitor and marker are still disposed by their using blocks.
                                    canceled = true;
                                }
                            }
                        }
                        // Detached before the marker is disposed, so later rule-manager changes no
                        // longer reach it.
                        RuleMgr.PointChanged -= onPointChanged;
                    }
                }
                finally
                {
                    // Restores the snap mode saved above and the PDMODE value read above.
                    SystemVariables.ApplySavedOsnap();
                    SystemVariables.SetSystemVariable("PDMODE", oldPdmode);
                }
                if (canceled)
                    return null;
                // The loading manager works from the assignments now held by the rule manager.
                return loadingMgr.ProcessPoints();
            }
        }

        /// <summary>
        /// Pick loop for one point type. Each click on the polyline toggles the vertex under it,
        /// and Enter runs validation. The loop ends only when CheckCurrentState returns null; any
        /// status other than OK or None throws UserCanceledException.
        /// </summary>
        private void SelectPoints(TempMarker tempMarker, CadPlugin.Common.Tooltip tt, SupportedPoint currentPointType)
        {
            string smpPortion = currentPointType.ToString();
            string promptText = $"Select {smpPortion} points (or press Enter to proceed): ";
            while (true)
            {
                // Focus and the implied selection of the polyline are reset on every pass, so each
                // prompt starts with the polyline preselected.
                doc.SetFocus();
                doc.Editor.WriteMessage(promptText);
                doc.Editor.SetImpliedSelection(new[] { mainPoly3dId });
                PromptPointOptions prPtOpts = new PromptPointOptions($"Select {currentPointType.ToString()} points:");
                prPtOpts.AllowArbitraryInput = false;
                prPtOpts.AllowNone = true;
                PromptPointResult ppr = doc.Editor.GetPoint(prPtOpts);
                // Because AllowNone is true, pressing Enter gives PromptStatus.None, which is the
                // signal to finish.
                if (ppr.Status == PromptStatus.None)
                {
                    // finished
                    var val = RuleMgr.CheckCurrentState();
                    if (val != null)
                    {
                        string text = "Selected points are not valid.\n";
                        for (int i = 0; i < val.Count; i++)
                        {
                            // At most four messages are listed (i = 0 to 3); after the message box
                            // the loop prompts again instead of returning.
                            if (i > 3)
                                break;
                            text += i.ToString() + ": " + val[i].Message + "\n";
                        }
                        MessageBox.Show(text);
                        continue;
                    }
                    else
                        break;
                }
                else if (ppr.Status != PromptStatus.OK)
                    throw new UserCanceledException("");

                using (TransactionWrapper tr = doc.StartTransaction())
                {
                    var mainPoly = tr.GetObjectRead<Polyline3d>(mainPoly3dId);
                    if (mainPoly.IsPointOnPolyline(ppr.Value))
                    {
                        // The integer part of the parameter is the vertex at the start of the
                        // picked segment; for example, parameter 3.6 gives vertex 3.
                        int idx = (int)mainPoly.GetParameterAtPoint(ppr.Value);
                        // Markers exist exactly for the indices the PointChanged handler has
                        // drawn, so an existing marker turns the click into an unselect request.
                        if (!tempMarker.DoesExist(idx))
                        {
                            if (currentPointType == SupportedPoint.SMP)
                            {
                                // For SMP, two consecutive vertices with equal X and Y form a
                                // vertical step, and the pick moves to the later, lower one.
                                // Example: vertex 5 at Z 12 and vertex 6 at Z 9 give idx 6. If
                                // vertex 6 were higher, idx would stay 5 and only a warning would
                                // be logged.
                                if (idx + 1 <= mainPoly.EndParam)
                                {
                                    Point3d p7After = mainPoly.GetPointAtParameter(idx + 1);
                                    Point3d p7Curr = mainPoly.GetPointAtParameter(idx);
                                    if (p7After.X.AreEqual(p7Curr.X) && p7After.Y.AreEqual(p7Curr.Y))
                                    {
                                        // same X & Y, but Z. We have arc point
                                        if (p7After.Z > p7Curr.Z)
                                            MyLog.MyTraceSource.Warning($"Point at index {idx} has invalid SMP");
                                        else
                                            ++idx;
                                    }
                                }
                            }
                            // A rejected pick only prints a message, and the loop continues.
                            if (RuleMgr.CanUserSelectPoint(idx, currentPointType))
                                RuleMgr.SelectIndex(idx, currentPointType);
                            else
                                doc.Editor.WriteMessage("Point can't be selected as " + smpPortion + "!\n");
                        }
                        else
                        {
                            // If the rule manager refuses the unselect, nothing changes and no
                            // message is shown.
                            if (RuleMgr.CanUserUnselectPoint(idx))
                                RuleMgr.UnselectIndex(idx);

                        }
                    }
                    else
                    {
                        doc.Editor.WriteMessage("Point is not on polyline.\n");
                    }
                    // The transaction only reads the polyline; marker changes happen in their own
                    // transactions through the event handler.
                    tr.Commit();
                }
            }
        }
    }

    /// <summary>
    /// One validation finding: a vertex index and a text. ToString gives, for example, "4 -
    /// message".
    /// </summary>
    public class RuleCheckItem
    {
        public int Index { get; set; }
        public string Message { get; set; }
        public RuleCheckItem() { }
        public RuleCheckItem(int index, string message = "")
        {
            Index = index;
            Message = message;
        }
        public override string ToString()
        {
            return $"{Index} - {Message}";
        }
    }
    /// <summary>
    /// Pairs a vertex index with the point type it is given.
    /// </summary>
    public struct DefaultPoint
    {
        public int Index { get; set; }
        public SupportedPoint Point { get; set; }
        public DefaultPoint(int index, SupportedPoint pt)
        {
            Index = index;
            Point = pt;
        }
    }
    /// <summary>
    /// Payload of the rule manager's PointChanged event. A null NewValue means the vertex no longer
    /// has a type, which the handlers above turn into removing its marker.
    /// </summary>
    public struct PointTypeChangedEventArgs
    {
        public int Index { get; set; }
        public SupportedPoint? OldValue { get; set; }
        public SupportedPoint? NewValue { get; set; }
        /// <summary>
        /// The old type comes before the new type in the argument order, and both are optional.
        /// </summary>
        public PointTypeChangedEventArgs(int index, SupportedPoint? oldType = null, SupportedPoint? newType = null)
        {
            Index = index;
            NewValue = newType;
            OldValue = oldType;
        }
    }

    /// <summary>
    /// Variant that can take a terrain polyline. It keeps its marker in the inherited
    /// mainPathMarker field, so markers can stay in the drawing after GetPoints returns.
    /// </summary>
    public class ManualSelection : PointsSelection
    {
        public IPointsRuleCheck RuleMgr { get; }
        public ManualSelection(Document doc, ObjectId polyline3dId, IPathType pathMgr, ObjectId? terrainpl3dId = null)
            : base(doc, polyline3dId, pathMgr, terrainpl3dId)
        {
            RuleMgr = pathMgr;
        }

        /// <summary>
        /// Returns null when the user cancels; other exceptions dispose the marker and are
        /// rethrown.
        /// </summary>
        public override IEnumerable<ILoadedPoints> GetPoints()
        {
            IEnumerable<ILoadedPoints> res = null;
            List<Point3d> points = null;
            List<Point3d> terrainPoints = null;
            // Captures the variable points rather than its current value. It is attached only
            // after the list is filled below, so points[e.Index] refers to the vertices that were
            // read.
            Action<PointTypeChangedEventArgs> onPointChanged = e =>
            {
                if (e.NewValue.HasValue)
                    mainPathMarker.ApplyValue(e.Index, points[e.Index], e.NewValue.Value);
                else
                    mainPathMarker.Remove(e.Index);
            };
            using (TransactionWrapper tr = doc.StartTransaction())
            {
                var poly = tr.GetObjectRead<Polyline3d>(mainPoly3dId);
                points = poly.GetPoints(tr).ToList();
                // terrainPoly3dId keeps its default value when no terrain id was passed to the
                // constructor.
                if (terrainPoly3dId != ObjectId.Null)
                {
                    poly = tr.GetObjectRead<Polyline3d>(terrainPoly3dId);
                    terrainPoints = poly.GetPoints(tr).ToList();
                }

                tr.Commit();
            }
            bool userCanceled = false;
            try
            {
                RuleMgr.PointChanged += onPointChanged;
                // Stored in the base field so that DeleteMarker can remove it after this call.
                mainPathMarker = new TempMarker(doc, true);
                mainPathMarker.Initialize();
                res = getPoints(points, terrainPoints);

            }
            catch (UserCanceledException quitCommand)
            {
                // A cancel is not an error here: res stays null, and that null is returned.
                userCanceled = true;
            }
            catch (System.Exception)
            {
                // Any other failure gets the same cleanup as a cancel and is then rethrown
                // unchanged.
                userCanceled = true;
                throw;
            }
            finally
            {
                RuleMgr.PointChanged -= onPointChanged;
                // The marker is disposed here when ManuallyDeleteMarker is true or the user
                // cancelled; otherwise it stays until the caller calls DeleteMarker.
                if (this.ManuallyDeleteMarker | userCanceled)
                {
                    mainPathMarker.Dispose();
                    mainPathMarker = null;
                }
            }


            return res;
        }

        /// <summary>
        /// InitializePoints runs before the count check, so both the automatic and the interactive
        /// path start from initialized rule state. Unlike ConnectionManualSelection, cancels are
        /// thrown as UserCanceledException for GetPoints to catch.
        /// </summary>
        private IEnumerable<ILoadedPoints> getPoints(List<Point3d> points, List<Point3d> terrainPoints = null)
        {

            RuleMgr.InitializePoints(points);

            if (points.Count == RuleMgr.MinimumPointsCount)
            {
                RuleMgr.AutoAssign();
                // With exactly the minimum count, the terrain points, which may be null, are
                // offered to the rule manager after automatic assignment.
                RuleMgr.TryUseTerrain(terrainPoints);
                return loadingMgr.ProcessPoints();
            }
            else
            {
                PromptIntegerOptions pio = new PromptIntegerOptions("Select points: 1 - LHP, 2 - LHP and KMP ");
                pio.Keywords.Add("1");
                pio.Keywords.Add("2");
                pio.Keywords.Default = pio.Keywords[0].DisplayName;
                pio.Keywords.Default = pio.Keywords[1].DisplayName;
                pio.LowerLimit = 0;
                pio.UpperLimit = pio.Keywords.Count;
                pio.AllowArbitraryInput = false;
                pio.AllowNone = false;
                PromptIntegerResult pir = doc.Editor.GetInteger(pio);
                // A cancel at the mode prompt throws; GetPoints turns it into a null result.
                if (pir.Status == PromptStatus.Cancel)
                    throw new UserCanceledException("");
                bool lhpOnlyPossible = (pir.Value == 1);
                CADZoomHelper.ZoomToEntities(doc, new ObjectId[] { mainPoly3dId });

                bool canceled = false;
                // set things temporarly, so they are restored after canceling
                SystemVariables.SaveCurrentOsnap();
                SystemVariables.SetOsnap(Osnap.Node);
                var oldPdmode = SystemVariables.GetSystemVariable("PDMODE");
                SystemVariables.SetSystemVariable("PDMODE", 2);
                try
                {
                    SupportedPoint currentPointType = RuleMgr.MainPointType;

                    using (PointMonitor pm = PointMonitor.Start(doc.Editor))
                    {
                        using (CadPlugin.Common.Tooltip tooltip = CadPlugin.Common.Tooltip.GetTooltip())
                        {
                            tooltip.MovementSource = pm;
                            tooltip.IsTransparent = false;
                            RuleMgr.SetState(PathTypes.PointSelectionState.MainPoint);
                            // With a terrain polyline, the rule manager may take the SMP points
                            // from it; TerrainPointsUsed then decides whether main-point picking
                            // below is skipped.
                            if (terrainPoints != null)
                            {
                                RuleMgr.TrySetSmpFromDMP(terrainPoints);
                            }
                            try
                            {
                                string smpPortion = currentPointType.ToString();
                                // For RAP, the hint reads " input RAP".
                                if (currentPointType == SupportedPoint.RAP)
                                    smpPortion = " input " + smpPortion;
                                string tt2 = $"Select {smpPortion} points.\n";

                                tooltip.DisplayedText = tt2;
                                if (!RuleMgr.TerrainPointsUsed)
                                {
                                    // Main-point picks use RuleMgr.MainPointType, so the SMP
                                    // vertical-step adjustment in selectPoints applies when that
                                    // type is SMP.
                                    selectPoints(mainPathMarker, tooltip, currentPointType);
                                }
                                // if we have terrain points smp is already set, so we skip smp selection

                                currentPointType = SupportedPoint.LHP;
                                // The tooltip is hidden here and shown again only when LHP picking
                                // follows.
                                tooltip.SetVisible(false);
                                RuleMgr.SetState(PathTypes.PointSelectionState.LhpPoint);
                                if (lhpOnlyPossible)
                                {
                                    // LHP only possible means that we assign all remaining to LHP
                                    RuleMgr.AssignRemaining(SupportedPoint.LHP);
                                }
                                else
                                {
                                    tooltip.SetVisible(true);
                                    tt2 = $"Select LHP points. \nUnselected points will be KMP points";
                                    tooltip.DisplayedText = tt2;
                                    selectPoints(mainPathMarker, tooltip, currentPointType);
                                    RuleMgr.SetState(PathTypes.PointSelectionState.KmpPoint);
                                    // Every vertex still without a type after the LHP picks
                                    // becomes KMP.
                                    RuleMgr.AssignRemaining(SupportedPoint.KMP);
                                    tooltip.SetVisible(false);
                                }

                                // Final confirmation; Esc discards everything assigned so far.
                                PromptResult pr = doc.Editor.GetString(new PromptStringOptions("Press Enter to continue, Esc to cancel:"));
                                if (pr.Status == PromptStatus.Cancel)
                                    canceled = true;
                            }
                            catch (UserCanceledException quitCommand)
                            {
                                // Esc during picking lands here as well, so both kinds of cancel
                                // are rethrown only after the finally block has restored snap and
                                // PDMODE.
                                canceled = true;
                            }
                        }
                    }
                }
                finally
                {
                    SystemVariables.ApplySavedOsnap();
                    SystemVariables.SetSystemVariable("PDMODE", oldPdmode);
                }

                // Thrown after the system variables are restored, so that GetPoints sees the
                // cancel and disposes the marker.
                if (canceled)
                    throw new UserCanceledException("");
                return loadingMgr.ProcessPoints();
            }
        }
        /// <summary>
        /// Same pick loop as ConnectionManualSelection.SelectPoints: clicks toggle vertices, Enter
        /// validates, and a cancel throws UserCanceledException.
        /// </summary>
        private void selectPoints(TempMarker tempMarker, CadPlugin.Common.Tooltip tt, SupportedPoint currentPointType)
        {
            string smpPortion = currentPointType.ToString();
            string promptText = $"Select {smpPortion} points (or press Enter to proceed): ";
            while (true)
            {
                doc.SetFocus();
                doc.Editor.WriteMessage(promptText);
                doc.Editor.SetImpliedSelection(new[] { mainPoly3dId });
                PromptPointOptions prPtOpts = new PromptPointOptions($"Select {currentPointType.ToString()} points:");
                prPtOpts.AllowArbitraryInput = false;
                prPtOpts.AllowNone = true;
                PromptPointResult ppr = doc.Editor.GetPoint(prPtOpts);
                if (ppr.Status == PromptStatus.None)
                {
                    // finished
                    var val = RuleMgr.CheckCurrentState();
                    if (val != null)
                    {
                        string text = "Selected points are not valid.\n";
                        for (int i = 0; i < val.Count; i++)
                        {
                            if (i > 3)
                                break;
                            text += i.ToString() + ": " + val[i].Message + "\n";
                        }
                        MessageBox.Show(text);
                        continue;
                    }
                    else
                        break;
                }
                else if (ppr.Status != PromptStatus.OK)
                    throw new UserCanceledException("");

                using (TransactionWrapper tr = doc.StartTransaction())
                {
                    var mainPoly = tr.GetObjectRead<Polyline3d>(mainPoly3dId);
                    if (mainPoly.IsPointOnPolyline(ppr.Value))
                    {
                        // Truncating the parameter maps a pick to the vertex at the start of the
                        // picked segment.
                        int idx = (int)mainPoly.GetParameterAtPoint(ppr.Value);
                        if (!tempMarker.DoesExist(idx))
                        {
                            if (currentPointType == SupportedPoint.SMP)
                            {
                                // Moves an SMP pick down a vertical step to the next vertex when
                                // that vertex shares X and Y and is not higher.
                                if (idx + 1 <= mainPoly.EndParam)
                                {
                                    Point3d p7After = mainPoly.GetPointAtParameter(idx + 1);
                                    Point3d p7Curr = mainPoly.GetPointAtParameter(idx);
                                    if (p7After.X.AreEqual(p7Curr.X) && p7After.Y.AreEqual(p7Curr.Y))
                                    {
                                        // same X & Y, but Z. We have arc point
                                        if (p7After.Z > p7Curr.Z)
                                            MyLog.MyTraceSource.Warning($"Point at index {idx} has invalid SMP");
                                        else
                                            ++idx;
                                    }
                                }
                            }
                            if (RuleMgr.CanUserSelectPoint(idx, currentPointType))
                                RuleMgr.SelectIndex(idx, currentPointType);
                            else
                                doc.Editor.WriteMessage("Point can't be selected as " + smpPortion + "!\n");
                        }
                        else
                        {
                            // Toggles off an already-marked vertex only if the rule manager allows
                            // it.
                            if (RuleMgr.CanUserUnselectPoint(idx))
                                RuleMgr.UnselectIndex(idx);

                        }
                    }
                    else
                    {
                        doc.Editor.WriteMessage("Point is not on polyline.\n");
                    }
                    tr.Commit();
                }
            }
        }
    }
}
