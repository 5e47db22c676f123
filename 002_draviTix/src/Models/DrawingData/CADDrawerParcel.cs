/*
 * Draws one parcel inside a transaction. DrawHatch builds the boundary polyline from the source
 * segments and tries to hatch it, and DrawPrecisionBlock passes the source to a precision block
 * drawer. DrawText places the parcel number, an optional description below a dividing line, and a
 * guide line running from the boundary to the label. DrawText reads the polyline and hatch fields
 * that DrawHatch sets, so DrawHatch must run first on the same instance. Entity ids go back onto
 * the CADParcel, the entities are linked to each other through extension data, and the new
 * entities are added to the caller's collection.
 */
using SharedUtilities.Geometry.PointCheck;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using _draviTix.Models.Drawing.Drawers;
using _draviTix.CADHelpers;
using _draviTix.Models.DrawingData.Drawers;

namespace _draviTix.Models.DrawingData
{
    internal class CADDrawerParcel
    {
        private TransactionWrapper tw;
        private ItemDefinition definition;
        private ItemDefinition definitionText;
        private ItemDefinition guide;
        private CADParcel parcel;

        private Polyline polyline;
        private Hatch hatch;
        /// <summary>
        /// textDescription and splitLine are built outside the transaction and appended only when a
        /// description exists. Otherwise they are disposed and left null.
        /// </summary>
        private MText textNumber;
        private MText textDescription;
        private Line splitLine;
        private Line guideLine;

        public bool DoesTextExist { get; private set; }

        public CADDrawerParcel(TransactionWrapper tw, ItemDefinition definition, ItemDefinition definitionText, ItemDefinition guide, CADParcel parcel)
        {
            this.tw = tw;
            this.definition = definition;
            this.definitionText = definitionText;
            this.guide = guide;
            this.parcel = parcel;
        }

        public void DrawHatch(CreatedEntitiesCollection collection)
        {
            definition.VerifyLayerExists(tw.Doc);
            hatch = tw.CreateEntity<Hatch>();
            polyline = PolylineDrawer.Create(tw, definition.LayerName, definition.Color, parcel.Source.Segments);
            parcel.PolylinedId = polyline.Id;
            // An empty hatch is created first and passed to TryCreateHatch, which returns a hatch
            // to use or null when the boundary cannot be hatched.
            hatch = HatchHelper.TryCreateHatch(tw, polyline.Id, definition.HatchColor, hatch);
            if (hatch != null)
            {
                hatch.Layer = this.definition.LayerNameHatch;
                parcel.HatchId = hatch.Id;
                XDataHelper.SaveNASId(hatch, tw, parcel.Source);
            }
            else
            {
                // On failure the boundary is still kept. With the separation option on, it is
                // moved to the invalid-polyline layer so it stands apart from valid outlines.
                if (MyCommands.SeparateInvalidPolylines)
                {
                    definition.VerifyPolylineErrorLayerExists(tw.Doc);
                    polyline.Layer = definition.LayerNameInvalidPolyline;
                }
                if (MyCommands.WriteLog) MyLog.MyTraceSource.Warning($"Invalid points for parcel. '{parcel.Id}'");
            }
            collection.Add(polyline);
            collection.Add(hatch);

            XDataHelper.SaveNASId(polyline, tw, parcel.Source);
        }

        public void DrawPrecisionBlock(PrecisionBlockDrawer precision, CreatedEntitiesCollection created)
        {
            precision.DrawBlock(parcel.Source, created);
        }

        public void DrawText(CreatedEntitiesCollection collection, PointLocationCheck pointCheck, bool debug = false)
        {
            string first = null, second = null; MyUtilities.Geometry.Point3d? middlePoint = null;
            // first receives the parcel number and second an optional description. A false result
            // skips all labelling.
            var success = this.parcel.Source.GetNumber(ref first, ref second, ref middlePoint);
            if(success == false) return;
            // Without a given position, the label goes 1.5 units from the boundary's start toward
            // its mid-length point. For a start of (0,0) and a mid-length point of (0,10), it
            // lands near (0,1.5) in plan.
            if(middlePoint == null)
            {
                Teigha.Geometry.Point3d p = polyline.GetPointAtDist(polyline.Length / 2);
                Teigha.Geometry.Point3d firstSegment = polyline.GetPointAtDist(0);
                var h = firstSegment.GetVectorTo(p).To2d().GetNormal();
                middlePoint = CADGraphicsConverter.FromCADPoint(firstSegment.Add(h.To3d(0.1) * 1.5));
            }

            middlePoint = middlePoint.Value.Add(new MyUtilities.Geometry.Vector3d(0, 0, 0.1));
            definitionText.VerifyLayerExists(tw.Doc);
            guide.VerifyLayerExists(tw.Doc);

            var height = 1.0;
            this.textNumber = tw.CreateEntity<MText>(this.definitionText.LayerName);
            this.textNumber.Color = Teigha.Colors.Color.FromColor(this.definitionText.HatchColor);
            this.textNumber.TextHeight = height;
            var number = first;
            textNumber.Contents = number + (debug ? (":" + this.parcel.Id) : "");
            this.textNumber.Location = CADGraphicsConverter.ToCADPoint(middlePoint.Value);

            var textNumberBounds = textNumber.GeometricExtents;

            var description = second;
            bool hasDescription = !string.IsNullOrEmpty(description);
            // Created with new rather than through the transaction, so the description stays out
            // of the database until it is known to be non-empty.
            this.textDescription = new MText();
            this.textDescription.Color = this.textNumber.Color;
            this.textDescription.TextHeight = height;
            this.textDescription.Contents = description ?? "";
            // This first position, 1.6 text heights below the number, is replaced by
            // AlignBottomText, which centres the description under the number.
            this.textDescription.Location = CADGraphicsConverter.ToCADPoint(middlePoint.Value).Add(new Teigha.Geometry.Vector3d(0, (-textNumber.TextHeight) * 1.6, 0));

            this.splitLine = new Line();
            this.splitLine.Color = textNumber.Color;
            // The split line is positioned even without a description because the guide line's end
            // snaps to one of its ends.
            AlignBottomText(textNumber, textDescription, splitLine);
            // The guide line first runs from the start of the first boundary segment to the
            // number's location, and then both ends are adjusted. It is created in the transaction
            // and kept whether or not there is a description.
            this.guideLine = tw.CreateEntity<Line>(guide.LayerName);
            this.guideLine.StartPoint = CADGraphicsConverter.ToCADPoint(this.parcel.Source.Segments[0].Start);
            this.guideLine.EndPoint = textNumber.Location;
            this.guideLine.Color = textNumber.Color;
            AlignGuideLineEnd(splitLine, guideLine);
            AlignGuideLineStart(pointCheck, polyline, guideLine);

            if (hasDescription)
            {
                tw.AppendNewToModelSpace(this.textDescription);
                tw.AppendNewToModelSpace(this.splitLine);
            }
            else
            {
                // Without a description these objects were never appended, so they are disposed
                // and nulled. The null filter below then drops them, and NamePointId becomes
                // ObjectId.Null.
                this.textDescription.Dispose();
                this.splitLine.Dispose();
                this.textDescription = null;
                this.splitLine = null;
            }

            this.parcel.NameId = textNumber.Id;
            this.parcel.NamePointId = this.textDescription?.Id ?? ObjectId.Null;

            var parcel = polyline;
            XDataHelper.SaveNASId(textNumber, tw, this.parcel.Source);
            textNumber.SaveExtensionDataString(tw, "TALNORIO_TextType", "ParcelNumber");
            textNumber.SaveExtensionDataString(tw, "TALNORIO_Number", first);
            textNumber.SaveExtensionDataObjectId(tw, parcel.Id, "TALNORIO_ParcelId");
            // Links between the number and the description, guide line and split line are written
            // only when a description exists.
            if (hasDescription)
            {
                textNumber.SaveExtensionDataObjectId(tw, this.textDescription.Id, "TALNORIO_TextPointId");
                textNumber.SaveExtensionDataObjectId(tw, this.guideLine.Id, "TALNORIO_LineGuideId");
                textNumber.SaveExtensionDataObjectId(tw, this.splitLine.Id, "TALNORIO_LineSplitId");
                XDataHelper.SaveNASId(textDescription, tw, this.parcel.Source);
                textDescription.SaveExtensionDataString(tw, "TALNORIO_TextType", "PointDescription");
                textDescription.SaveExtensionDataObjectId(tw, this.textNumber.Id, "TALNORIO_TextId");
                this.guideLine.SaveExtensionDataObjectId(tw, this.textNumber.Id, "TALNORIO_TextId");
                this.splitLine.SaveExtensionDataObjectId(tw, this.textNumber.Id, "TALNORIO_TextId");
            }
            // The boundary always gets a link to the number text, with or without a description or
            // hatch.
            parcel.SaveExtensionDataObjectId(tw, textNumber.Id, "TALNORIO_TextId");
            if (hatch != null)
            {
                textNumber.SaveExtensionDataObjectId(tw, hatch.Id, "TALNORIO_PolylineId");
                hatch.SaveExtensionDataObjectId(tw, this.textNumber.Id, "TALNORIO_TextId");
                hatch.SaveExtensionDataString(tw, "TALNORIO_Number", first);
            }

            // Nulls from a missing description, split line or hatch are filtered out. The boundary
            // is tagged separately because DrawHatch has already added it to the collection.
            var items = new Teigha.DatabaseServices.Entity[] { textNumber, textDescription, hatch, splitLine, guideLine }.Where(x => x != null).ToArray();
            parcel.SaveExtensionDataString(tw, "NAStype", "Parcel (AX_Flurstueck)");
            foreach(var item in items)
            {
                item.SaveExtensionDataString(tw, "NAStype", "Parcel (AX_Flurstueck)");
                collection.Add(item);
            }
        }

        /// <summary>
        /// Centres the bottom text under the top text and places a horizontal split line between
        /// them, with a gap of 30% of the top text's extent height. For a top text 1 high and 4
        /// wide at (10,20), the bottom text is middle-centre aligned at (12,18.7). The line runs at
        /// y = 20 - 1 - 0.15 = 18.85, halfway through the gap. It starts at the smaller X of the
        /// two locations and is as long as the wider text.
        /// </summary>
        private static void AlignBottomText(MText top, MText bottom, Line splitLine)
        {
            var topBounds = top.GeometricExtents;
            double heightTop = topBounds.MaxPoint.Y - topBounds.MinPoint.Y;
            double widthTop = topBounds.MaxPoint.X - topBounds.MinPoint.X;
            double gap = heightTop * 0.3;

            var newPoint = top.Location.Add(new Teigha.Geometry.Vector3d(widthTop / 2, -(heightTop + gap), 0));
            CADMTextHelper.AlignWithVector(bottom, CADGraphicsConverter.FromCADPoint(newPoint.To2d()), MyUtilities.Geometry.Vector2d.XAxis, new CADMTextHelper.MTextParameters() { TextAlignment = CADMTextHelper.TextAlignment.MiddleCenter });

            var botomBounds = bottom.GeometricExtents;
            double widthBottom = botomBounds.MaxPoint.X - botomBounds.MinPoint.X;

            double x = (double)System.Math.Min(top.Location.X, bottom.Location.X);
            double width = (double)System.Math.Max(widthTop, widthBottom);
            var lineStart = new Teigha.Geometry.Point2d(x, top.Location.Y - heightTop - gap / 2);
            var lineEnd = lineStart.Add(new Teigha.Geometry.Vector2d(width, 0));

            splitLine.StartPoint = lineStart.To3d();
            splitLine.EndPoint = lineEnd.To3d();
        }

        /// <summary>
        /// Sets the guide line's end to whichever split-line end is nearer the guide line's start
        /// point; a tie goes to the split line's end point.
        /// </summary>
        private static void AlignGuideLineEnd(Line horizontalLine, Line guideLine)
        {
            var p = guideLine.StartPoint.FromCADPoint();
            var distToStart = p.GetDistanceTo(horizontalLine.StartPoint);
            var distToFinish = p.GetDistanceTo(horizontalLine.EndPoint);
            if (distToStart < distToFinish)
            {
                guideLine.EndPoint = horizontalLine.StartPoint;
            }
            else
            {
                guideLine.EndPoint = horizontalLine.EndPoint;
            }
        }

        /// <summary>
        /// Moves the guide line's start to the boundary point closest to its end, offset by the
        /// check's test-to-closest direction. The offset is negated when the guide line's end lies
        /// inside the boundary.
        /// </summary>
        private static void AlignGuideLineStart(PointLocationCheck pointCheck, Polyline source, Line guideLine)
        {
            var check = pointCheck.CheckIsInside(source, guideLine.EndPoint);
            double direction = 1;
            if (check.IsInside)
            {
                direction = -1;
            }

            var nextPoint = check.ClosestPoint.Add(check.TestToClosestDirection * direction);
            guideLine.StartPoint = nextPoint;
        }
    }
}
