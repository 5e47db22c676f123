/*
 * Keeps a window in step with the parcels the user highlights in a BricsCAD drawing. An overrule
 * attached to every entity raises Highlighted and Unhighlighted events. The handlers resolve the
 * entity to its parcel label MText through extension data and cache one VisibleData group per
 * label in textData. They then recolour or highlight the group's hatch, polyline, lines and texts,
 * and push the parcel number, area and running totals to MainController. Initialize must run
 * before any event arrives, and Dispose detaches the overrule, restores every cached group and
 * disposes the window. Two skip flags make each handler ignore events raised while it is already
 * running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using _draviTix.Models;
using _draviTix.Views.MainViews;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace _draviTix
{
    internal class DisplaySelectionManager : IDisposable
    {
        /// <summary>
        /// Both colours use alpha 170 of 255; HighlightColor is converted to a Teigha colour and
        /// painted onto a group's hatch while it is highlighted.
        /// </summary>
        public static Color HighlightColor = Color.FromArgb(170, Color.AliceBlue);
        public static Color SelectColor = Color.FromArgb(170, Color.IndianRed);

        private Document doc;
        private IHighlightManager highlight;
        private MainController mainController;


        public DisplaySelectionManager(Document doc)
        {
            this.doc = doc;
        }

        public void Initialize()
        {
            // The event handlers and Dispose dereference highlight and mainController, so this
            // method must be called before the overrule can raise events and before Dispose.
            highlight = new ParcelHighlightOverrule();
            highlight.Highlighted += Highlight_Highlighted;
            highlight.Unhighlighted += Highlight_Unhighlighted;

            mainController = new MainController();
            mainController.Show();
            mainController.Closing += () =>
            {
                // Closing the window writes an escape character and a newline to the document's
                // command line.
                doc.Editor.WriteMessage("\x1B\n");
            };

            // Registering against the Entity class routes every entity type through the overrule;
            // Overruling is switched on globally here and off again in Dispose.
            Overrule.AddOverrule(RXObject.GetClass(typeof(Entity)), highlight as Overrule, false);
            Overrule.Overruling = true;
        }

        /// <summary>
        /// One parcel group, keyed in textData by its label MText id. TextId is always set; every
        /// other id may be ObjectId.Null when the label has no link for it.
        /// </summary>
        class VisibleData
        {
            public string Description { get; set; }
            public double Area { get; set; }
            public ObjectId TextId { get; set; }
            public ObjectId TextDescriptionId { get; set; }
            public ObjectId HatchId { get; set; }
            public ObjectId PolylineId { get; set; }
            public ObjectId GuideLineId { get; set; }
            public ObjectId SplitLineId { get; set; }
            public bool IsHighlighted { get; private set; }
            /// <summary>
            /// Original hatch and text colours are captured only on the first Highlight, so each
            /// later Unhighlight restores those first values.
            /// </summary>
            private bool initialized = false;

            private enum HighlightSource
            {
                Hatch,
                Polyline,
                Text
            }
            /// <summary>
            /// Records which member started the highlight; Unhighlight acts only on an event for
            /// that member, so leaving the label while the hatch started the highlight keeps the
            /// group lit.
            /// </summary>
            private HighlightSource initiator;
            private Teigha.Colors.Color HatchColor { get; set; }
            private Teigha.Colors.Color TextColor { get; set; }

            public VisibleData()
            {
            }

            public void Highlight(TransactionWrapper tw, ObjectId objectId)
            {
                // A second entity of an already lit group does nothing here, so the initiator
                // recorded on the first call is kept.
                if (IsHighlighted)
                    return;

                if (!HatchId.IsNull)
                {
                    var hatch = tw.GetObjectWrite<Hatch>(HatchId);
                    if (!initialized)
                        HatchColor = hatch.Color;
                    hatch.Color = Teigha.Colors.Color.FromColor(HighlightColor);
                }
                if (!PolylineId.IsNull)
                {
                    var polyline = tw.GetObjectWrite<Polyline>(PolylineId);
                    polyline.Highlight();
                }
                if (!SplitLineId.IsNull)
                {
                    var line = tw.GetObjectWrite<Line>(SplitLineId);
                    line.Highlight();
                }
                if (!GuideLineId.IsNull)
                {
                    var line = tw.GetObjectWrite<Line>(GuideLineId);
                    line.Highlight();
                }
                // The label is read unconditionally, unlike the optional members above, because
                // TextId is never Null for a cached group.
                var mtext = tw.GetObjectWrite<MText>(TextId);
                if (!initialized)
                    TextColor = mtext.Color;
                mtext.Color = Teigha.Colors.Color.FromColor(Color.Red);
                mtext.ShowBorders = true;

                if (!TextDescriptionId.IsNull)
                {
                    var mtext2 = tw.GetObjectWrite<MText>(TextDescriptionId);
                    // The description text copies the label's colour and border state after they
                    // have been changed, so both texts always look the same.
                    mtext2.Color = mtext.Color;
                    mtext2.ShowBorders = mtext.ShowBorders;
                }

                initialized = true;
                IsHighlighted = true;
                // An id that matches none of these, such as a guide or split line id, leaves
                // initiator at its previous value.
                if (objectId == HatchId)
                    initiator = HighlightSource.Hatch;
                else if (objectId == PolylineId)
                    initiator = HighlightSource.Polyline;
                else if (objectId == TextId || objectId == TextDescriptionId)
                    initiator = HighlightSource.Text;
            }

            public void Unhighlight(TransactionWrapper tw, ObjectId objectId)
            {
                if (!IsHighlighted)
                    return;

                // Example: the hatch started the highlight, so an unhighlight event for the
                // polyline returns here and the group stays lit until the hatch's own event
                // arrives.
                if (initiator == HighlightSource.Hatch && objectId != HatchId)
                    return;
                if (initiator == HighlightSource.Polyline && objectId != PolylineId)
                    return;
                if (initiator == HighlightSource.Text && objectId != TextId && objectId != TextDescriptionId)
                    return;

                if (!HatchId.IsNull)
                {
                    var hatch = tw.GetObjectWrite<Hatch>(HatchId);
                    // The hatch colour captured before highlighting is restored.
                    hatch.Color = HatchColor;
                }
                if (!PolylineId.IsNull)
                {
                    var polyline = tw.GetObjectWrite<Polyline>(PolylineId);
                    polyline.Unhighlight();
                }
                if (!GuideLineId.IsNull)
                {
                    var line = tw.GetObjectWrite<Line>(GuideLineId);
                    line.Unhighlight();
                }
                if (!SplitLineId.IsNull)
                {
                    var line = tw.GetObjectWrite<Line>(SplitLineId);
                    line.Unhighlight();
                }
                var mtext = tw.GetObjectWrite<MText>(TextId);
                // The label colour returns to the captured value, but borders are always switched
                // off whatever they were before.
                mtext.Color = TextColor;
                mtext.ShowBorders = false;

                if (!TextDescriptionId.IsNull)
                {
                    var mtext2 = tw.GetObjectWrite<MText>(TextDescriptionId);
                    mtext2.Color = mtext.Color;
                    mtext2.ShowBorders = mtext.ShowBorders;
                }

                IsHighlighted = false;
            }

            /// <summary>
            /// Opens its own transaction for callers that do not already hold one.
            /// </summary>
            public void Clear(Document doc)
            {
                using (var tw = doc.StartTransaction(true))
                {
                    Clear(tw);
                }
            }

            public void Clear(TransactionWrapper tw)
            {
                // Forcing initiator to Text and passing TextId satisfies the initiator checks, so
                // the group is restored whatever started it; a group that is not lit is left
                // alone.
                initiator = HighlightSource.Text; 
                Unhighlight(tw, TextId);
            }
        }

        /// <summary>
        /// Cache of groups keyed by label MText id; entries are only removed by Reinitialize and
        /// Dispose.
        /// </summary>
        Dictionary<ObjectId, VisibleData> textData = new();
        /// <summary>
        /// Both flags are set while a handler changes entities and are cleared in finally blocks,
        /// so nested events are dropped.
        /// </summary>
        bool skipHighlight = false;
        bool skipUnhighlight = false;

        /// <summary>
        /// Resolves any entity to its label, gathers the linked entities from the label's extension
        /// data and returns the cached or newly created group. It returns null for unlinked
        /// entities and for MText without a text type, and it throws for an unsupported text type.
        /// </summary>
        private VisibleData TryAddTextObject(ObjectId objectId)
        {
            VisibleData data = null;

            using (var tw = doc.StartTransaction(true))
            {
                MText mtext = null, mtextDesc = null;
                Hatch hatch = null;
                Polyline polyline = null;
                Line guideLine = null, splitedLine = null;
                

                var entity = tw.GetObjectRead<Entity>(objectId);

                var paramSelectionSet = SelectionSet.FromObjectIds(new ObjectId[0]);

                ObjectId? paramObject = null;
                // A ParcelNumber text is its own label; a PointDescription text, hatch, polyline
                // or line points to the label under TALNORIO_TextId. Any other entity type leaves
                // paramObject null.
                if (entity is MText temptext)
                {
                    var type = temptext.LoadExtensionString(tw, "TALNORIO_TextType");
                    if (string.IsNullOrEmpty(type))
                    {
                        Debug.WriteLine($"MText is not in NAS.");
                        return null;
                    }
                    if (type == "PointDescription")
                    {
                        paramObject = temptext.LoadFromExtensionDataObjectId(tw, tw.Db, "TALNORIO_TextId");
                    }
                    else if (type == "ParcelNumber")
                    {
                        paramObject = temptext.Id;
                    }
                    else
                    {
                        // Unknown text types throw; the highlight handler catches the exception
                        // and ignores the entity.
                        throw new NotSupportedException($"NAS: TextType ({type ?? "-"}) is not supported!");
                    }
                }
                else if (entity is Hatch hatch0)
                    paramObject = hatch0.LoadFromExtensionDataObjectId(tw, tw.Db, "TALNORIO_TextId");
                else if (entity is Polyline polyline0)
                    paramObject = polyline0.LoadFromExtensionDataObjectId(tw, tw.Db, "TALNORIO_TextId");
                else if (entity is Line line)
                    paramObject = line.LoadFromExtensionDataObjectId(tw, tw.Db, "TALNORIO_TextId");

                // A missing or Null label link ends resolution without caching anything.
                if (paramObject == null || paramObject.Value.IsNull)
                    return null;

                mtext = tw.GetObjectRead<MText>(paramObject.Value);

                // Every link is read from the label: the polyline comes from the TALNORIO_ParcelId
                // key and the hatch from the TALNORIO_PolylineId key.
                paramObject = mtext.LoadFromExtensionDataObjectId(tw, tw.Db, "TALNORIO_TextPointId");
                if (paramObject != null && !paramObject.Value.IsNull)
                {
                    mtextDesc = tw.GetObjectRead<MText>(paramObject.Value);
                }

                paramObject = mtext.LoadFromExtensionDataObjectId(tw, tw.Db, "TALNORIO_ParcelId");
                if (paramObject != null && !paramObject.Value.IsNull)
                {
                    polyline = tw.GetObjectRead<Polyline>(paramObject.Value);
                }

                paramObject = mtext.LoadFromExtensionDataObjectId(tw, tw.Db, "TALNORIO_PolylineId");
                if (paramObject != null && !paramObject.Value.IsNull)
                {
                    hatch = tw.GetObjectRead<Hatch>(paramObject.Value);
                }

                paramObject = mtext.LoadFromExtensionDataObjectId(tw, tw.Db, "TALNORIO_LineGuideId");
                if (paramObject != null && !paramObject.Value.IsNull)
                {
                    guideLine = tw.GetObjectRead<Line>(paramObject.Value);
                }

                paramObject = mtext.LoadFromExtensionDataObjectId(tw, tw.Db, "TALNORIO_LineSplitId");
                if (paramObject != null && !paramObject.Value.IsNull)
                {
                    splitedLine = tw.GetObjectRead<Line>(paramObject.Value);
                }

                // An existing entry is reused as it is, keeping its captured colours and highlight
                // state; its ids are not refreshed from the links just read.
                if (!textData.ContainsKey(mtext.Id))
                {
                    data = new VisibleData();
                    data.TextId = mtext.Id;
                    data.TextDescriptionId = mtextDesc != null ? mtextDesc.Id : ObjectId.Null;
                    data.PolylineId = polyline != null ? polyline.Id : ObjectId.Null;
                    data.HatchId = hatch != null ? hatch.Id : ObjectId.Null;
                    data.GuideLineId = guideLine != null ? guideLine.Id : ObjectId.Null;
                    data.SplitLineId = splitedLine != null ? splitedLine.Id : ObjectId.Null;
                    data.Description = mtext.Contents;
                    // Area uses the hatch area if there is a hatch, otherwise the polyline area,
                    // otherwise 0.
                    data.Area = hatch?.Area ?? (polyline != null ? polyline.Area : 0);
                    textData.Add(mtext.Id, data);
                }
                else
                {
                    data = textData[mtext.Id];
                }
                if (hatch != null)
                {
                    // The caller resets ParcelNumber and Area straight after this method returns,
                    // so these values are only briefly visible.
                    var assetNumberFill = hatch.LoadExtensionString(tw, "TALNORIO_Number");
                    this.mainController.ParcelNumber = assetNumberFill;
                    this.mainController.Area = hatch.Area;
                }
            }            

            return data;
        }

        /// <summary>
        /// Pairs a parcel number and area with its group.
        /// </summary>
        class HighlightedItem
        {
            public string Number { get; set; }
            public double Area { get; set; }
            public VisibleData Data { get; set; }

            public HighlightedItem(string number, double area, VisibleData data)
            {
                Number = number;
                Area = area;
                Data = data;
            }
        }

        List<HighlightedItem> highlightedItems = new();

        /// <summary>
        /// Handles a Highlighted event: it resolves the group, highlights it inside a transaction,
        /// shows the group's number and area, then recomputes the totals.
        /// </summary>
        private void Highlight_Highlighted(HighlightEventArgs e)
        {
            if (skipHighlight)
                return;

            VisibleData data;
            try
            {
                data = TryAddTextObject(e.SourceObjectId);
            }
            catch (System.Exception)
            {
                return;
            }
            if (data == null)
                return;

            this.mainController.ParcelNumber = "";
            this.mainController.Area = 0;
            bool added = false;
            // Resolving the parcel above has its own try block; failures there end the handler.
            using (var tw = doc.StartTransaction(true))
            {
                try
                {
                    // Set before the entities are changed, so any Highlighted event raised during
                    // data.Highlight returns at the top of this handler.
                    skipHighlight = true;
                    data.Highlight(tw, e.SourceObjectId);

                    this.mainController.ParcelNumber = data.Description;
                    this.mainController.Area = data.Area;
                }
                catch (System.Exception)
                {
                    // On failure, the window's single-parcel fields are cleared and the parcel
                    // number is reported on the command line.
                    this.mainController.ParcelNumber = "";
                    this.mainController.Area = 0;
                    doc.Editor.WriteMessage("Error: Unable to highlight Parcel for number '" + data.Description + "'\n");
                }
                finally
                {
                    skipHighlight = false;
                    // Runs in finally, so the totals match the cache even after a failed
                    // highlight.
                    refreshTotals();
                }
            }
        }

        /// <summary>
        /// Example: lit groups "12" with area 100 and "13" with area 50 give AllNumbers "12, 13"
        /// and TotalArea 150; the order follows dictionary enumeration.
        /// </summary>
        private void refreshTotals()
        {
            var parcels = textData.Values.Where(x => x.IsHighlighted).ToList();
            this.mainController.AllNumbers = string.Join(", ", parcels.Select(x => x.Description));
            this.mainController.TotalArea = parcels.Sum(x => x.Area);
        }

        /// <summary>
        /// Handles an Unhighlighted event, which carries only the id of the entity that lost its
        /// highlight.
        /// </summary>
        private void Highlight_Unhighlighted(ObjectId obj)
        {
            if (skipUnhighlight)
                return;
            if (obj.IsNull) return;

            this.mainController.ParcelNumber = "";
            this.mainController.Area = 0;

            // Unhighlight events carry only an id: the label is looked up by key first, then
            // descriptions, polylines and hatches are searched; guide and split lines are not matched.
            var data = textData.ContainsKey(obj) ? textData[obj] : null;
            if (data == null)
            {
                data = textData.Values.FirstOrDefault(x => x.PolylineId == obj || x.HatchId == obj || x.TextDescriptionId == obj);
                if (data == null)
                    return;
            }

            using (var tw = doc.StartTransaction(true))
            {
                // Set before Unhighlight changes the entities, so any Unhighlighted event raised
                // meanwhile returns at the top of this handler.
                skipUnhighlight = true;
                try
                {
                    this.mainController.ParcelNumber = "";
                    this.mainController.Area = 0;
                    data.Unhighlight(tw, obj);
                }
                finally
                {
                    skipUnhighlight = false;
                    refreshTotals();
                }
            }
        }

        /// <summary>
        /// Restores every cached group and empties the cache while the overrule and window stay
        /// active; the next events rebuild entries with freshly captured colours.
        /// </summary>
        public void Reinitialize()
        {
            using (var tw = doc.StartTransaction(true))
            {
                foreach (var data in textData)
                {
                    data.Value.Clear(tw);
                }
                textData.Clear();
            }
        }

        public void Dispose()
        {
            // The overrule is removed and both handlers detached before the groups are restored
            // and the cache emptied, so no event can reach textData during teardown.
            Overrule.RemoveOverrule(RXObject.GetClass(typeof(Entity)), highlight as Overrule);
            Overrule.Overruling = false;
            highlight.Highlighted -= Highlight_Highlighted;
            highlight.Unhighlighted -= Highlight_Unhighlighted;
            using (var tw = doc.StartTransaction(true))
            {
                foreach (var data in textData)
                {
                    data.Value.Clear(tw);
                }
                textData.Clear();
            }
            highlight.Dispose();
            highlight = null;
            mainController.Dispose();
        }
    }
}
