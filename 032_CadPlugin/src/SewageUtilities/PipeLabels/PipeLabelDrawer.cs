/*
 * Creates or refreshes a pipe label in model space: one DBText per item from pipe.GetText() plus a
 * polyline arrow. Entity ids kept in LabelObjects are reused by index, missing ones are created
 * and surplus texts erased. Items are measured, split into lines that fit 90% of the pipe's
 * horizontal length and laid out around the origin, then moved to the label midpoint and rotated
 * to the pipe direction. DrawLabel starts from an empty LabelObjects and returns the ids;
 * UpdateLabels rewrites the entities tracked in the one it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CadPlugin.Common;
using Teigha.Geometry;
using MyUtilities.Helpers;
using Teigha.DatabaseServices;
using Bricscad.Windows;
using Teigha.GraphicsInterface;
using SharedUtilities;
using System.Windows;
using MyLog;

namespace SewageUtilities.PipeLabels
{
    public class PipeLabelDrawer
    {
        /// <summary>
        /// Ids inside obj are replaced whenever an entity cannot be opened and is recreated, so obj
        /// holds the current ids afterwards.
        /// </summary>
        public static void UpdateLabels(TransactionWrapper tw, PipeData pd, LabelObjects obj)
        {
 
            drawLabelInternal(tw, pd, obj);
        }

        /// <summary>
        /// Returns the arrow id first, when set, followed by the text ids in item order.
        /// </summary>
        public static IEnumerable<ObjectId> DrawLabel(TransactionWrapper tw, PipeData pipe)
        {
            var objects = new List<ObjectId>();

            var data = new LabelObjects(Array.Empty<ObjectId>(), ObjectId.Null);
            drawLabelInternal(tw, pipe, data);

            if (!data.Arrow.IsNull)
                objects.Add(data.Arrow);
            foreach (var item in data.Texts)
            {
                objects.Add(item);
            }

            return objects;
        }


        private static void drawLabelInternal(TransactionWrapper tw, PipeData pipe, LabelObjects data)
        {
            var currentTextIndex = 0;
            // Each call serves the next index, reusing the tracked text when it opens for write
            // and creating one otherwise, then resets layer and rotation so the layout starts
            // unrotated.
            Func<DBText> getText = () =>
            {
                var dbt = data.GetText(tw, currentTextIndex); //Create
                dbt ??= data.CreateText(tw, currentTextIndex); //Create
                dbt.Layer = pipe.Layer;
                dbt.Rotation = 0;

                currentTextIndex++;
                return dbt;
            };

            var textEntities = new List<Entity>();

            //Prepare
            if (!tw.ModelSpace.IsWriteEnabled)
                tw.ModelSpace.UpgradeOpen();

            Vector3d pipeTempDir = pipe.StartPoint.GetVectorTo(pipe.EndPoint);
            MyUtilities.Geometry.Vector3d pipeDir = new MyUtilities.Geometry.Vector3d(pipeTempDir.X, pipeTempDir.Y, pipeTempDir.Z);
            MyUtilities.Geometry.Vector2d pipeDir2d = pipeDir.GetAs2d();

            // A zero horizontal length is replaced by 0.001 so the slope ratio below never divides
            // by zero.
            var horRun = pipe.Length2d;
            if (horRun.AreEqual(0))
                horRun = 0.001;

            var dE = pipeDir.Z;
            var tangens = dE / horRun;
            var tangensPermille = tangens * 100;
            var tangensPercent = tangensPermille * 10;

            // The label is centred on the middle of the label path, parameter 0.5.
            var midPinpoint = CADGraphicsConverter.FromCADPoint(pipe.LabelPosition.PositionFromParameter(0.5));

            var pipeWidth = pipe.Diameter;

            // The layer must exist before the texts are assigned to it.
            CADLayerHelper.AddLayerIfDoesntExist(tw.ModelSpace.Database, pipe.Layer);

            Func<string, DBText> getTextEntity = (s) =>
            {
                var dbText = getText(); //Create / Modify
                dbText.TextString = s;
                textEntities.Add(dbText);
                return dbText;
            };

            //Add text entities
            var texts = pipe.GetText().ToList();
            // Each item's currently selected text becomes one DBText in item order, so indexes in
            // texts and textEntities match.
            foreach (var item in texts)
            {
                getTextEntity(item.SelectedText);
            }
            // Texts beyond the current item count, left from an earlier label with more items, are
            // erased and their ids dropped.
            data.RemoveTextsFrom(tw, texts.Count);

            //Set text height
            var textHeight = LabelTextScaleConverter.GetTextSize(pipe.Scale);
            // Height must be set before the SingleLabelItems are built, since they measure each
            // text's geometric extents.
            textEntities.ForEach(x => ((DBText)x).Height = textHeight);
            //calculate layout

            var distanceBetweenText = textHeight / 2;
            var arrowIsVisible = false;
            // The horizontal pipe length is the available line width; the layout uses 90% of it,
            // so a 10 unit pipe allows lines up to 9 units wide.
            var arrowWidth = pipeDir2d.Length;
            var arrowHeight = textHeight * 2;

            var arrowBaseLength = textHeight / 3;

            var labelTexts = new List<SingleLabelItem>();

            for (var i = 0; i < textEntities.Count; i++)
            {
                var textEntity = (DBText)textEntities[i];
                var textEntity2 = textEntity;
                var txt = texts[i];
                SingleLabelItem slit = new SingleLabelItem(textEntity2, txt);
                labelTexts.Add(slit);
            }

            // The arrow joins the layout as a bare rectangle: with text height 0.3 it is 0.2 wide
            // and 0.78 high (2 × 0.3 × 1.3).
            var arrowRect = new MyUtilities.Geometry.Rectangle<double>(0, 0, arrowBaseLength * 2, arrowHeight * (arrowIsVisible ? 1 : 1.3));
            var arrowLabel = new SingleLabelItem(arrowRect) { IsArrow = true };


            // The arrow rectangle is appended last, so it follows the final text item. arrowWidth,
            // the horizontal pipe length, arrives as the line width limit, and all positions come
            // out in an unrotated frame centred at the midpoint.
            calculateTextPositions(new Point3d(midPinpoint.X, midPinpoint.Y, midPinpoint.Z),
                pipeWidth,
                arrowWidth,
                true,
                arrowHeight,
                arrowBaseLength,
                distanceBetweenText,
                [.. labelTexts, arrowLabel]);

            var pipeCrossSection = pipeWidth / 2.0;

            // labelTexts holds only the text items, in the same order as textEntities, so
            // positions copy across by index.
            for (var i = 0; i < textEntities.Count; i++)
            {
                ((DBText)textEntities[i]).Position = labelTexts[i].Position;
            }

            // arrowNegateY sets the arrow's point order: true when the pipe direction faces the
            // left half, where the label is turned by π below, and inverted again for a rising
            // pipe (positive Z).
            var arrowAngle = Calculations.GetAngleUserTextAdjustedRad(pipeDir.GetAs2d());
            var arrowNegateY = Math.Cos(arrowAngle) < 0;
            if (pipeDir.Z > 0)
                arrowNegateY = !arrowNegateY;

            var arrow = data.GetArrow(tw, true);
            arrow.Layer = pipe.Layer;

            var pos = arrowLabel.Position;
            var arrowPoints = new PolylineVertex<Point2d>[]
            {
                new PolylineVertex<Point2d>(new Point2d(pos.X, pos.Y)),
                new PolylineVertex<Point2d>(new Point2d(pos.X + arrowHeight / 2.0, pos.Y), arrowBaseLength),
                new PolylineVertex<Point2d>(new Point2d(pos.X + arrowHeight, pos.Y)),
            };
            if (arrowNegateY)
                arrowPoints = arrowPoints.Reverse().ToArray();

            arrow.ReplacePoints(arrowPoints);
            // The polyline is planar, so its height comes from Elevation, set to the midpoint Z.
            arrow.Elevation = midPinpoint.Z;

            //rotate and move finale

            var angle = arrowAngle;
            if (angle < 0)
                angle += 2 * Math.PI;

            if (Math.Cos(angle) < 0)
                angle -= Math.PI;


            var rotation = Matrix3d.Rotation(angle, Vector3d.ZAxis, new Point3d(midPinpoint.X, midPinpoint.Y, midPinpoint.Z));
            // Texts and arrow are rotated about the midpoint around Z, turning the layout frame
            // into the pipe's direction.
            textEntities.ForEach(x => x.TransformBy(rotation));
            arrow.TransformBy(rotation);
            // Disposing the items also disposes their DBText objects; the layout data is not used
            // after this.
            labelTexts.ForEach(x => x.Dispose());

        }


        /// <summary>
        /// Check, if the text values are possible for drawing in existing pipe length
        /// </summary>
        /// <returns></returns>
        private static bool DoesFitToSingleLine(double pipeWidth, double arrowWidth, DBText tester, params string[] textsWithSpacing)
        {
            // Total width is arrowWidth plus the extents width of each string, measured on tester,
            // whose TextString is overwritten; it fits when below 90% of pipeWidth.
            var result = false;

            var width = 0.0;
            width += arrowWidth;

            foreach (var item in textsWithSpacing)
            {
                tester.TextString = item;
                var rectText = tester.GeometricExtents.ToRectangle();
                width += rectText.Width;
            }

            if (width < 0.9 * pipeWidth)
                result = true;

            return result;
        }

        /// <summary>
        /// Splits the label items into lines fitting the pipe length and positions them around the center
        /// </summary>
        private static void calculateTextPositions(Point3d center, double pipeWidth, double pipeLenght2d, bool offsetByPipeDiameter, double arrowWidth, double arrowHeight, double spacingBetweenText, params SingleLabelItem[] texts)
        {
            // Items are placed relative to the origin with x along the pipe and y across it.
            // pipeOffset keeps the first line clear of the pipe's upper half.
            var halfPipeWidth = pipeWidth / 2.0;
            var pipeOffset = offsetByPipeDiameter ? halfPipeWidth : 0;
            var textHorizontalOffset = spacingBetweenText;
            var halfSpacing = textHorizontalOffset / 2.0;

            var remaining = texts.ToList();
            var lines = new List<List<SingleLabelItem>>();
            var maxLineWidth = pipeLenght2d * 0.9;

            //Split into lines
            while (remaining.Any())
            {
                // The width of n items is their widths plus n - 1 gaps; if all remaining items
                // fit, they form the last line.
                var totalWidth = remaining.Sum(x => x.Rectangle.Width + textHorizontalOffset) - textHorizontalOffset;
                if (totalWidth < maxLineWidth)
                {
                    lines.Add(remaining.ToList());
                    remaining.Clear();
                }
                else
                {
                    // Otherwise items are walked until one would overflow; a break goes before it
                    // only when the previous item allows one, and that item switches to its short
                    // text. Example: widths 2, 3, 4, gap 0.5, limit 6: the running width reaches
                    // 2.5, then 6 (not over), then 10.5 overflows, so items 0 and 1 form a line.
                    var breakIndex = 0;
                    var currentWidth = 0.0;
                    for (var i = 0; i < remaining.Count; i++)
                    {
                        var itemWidth = remaining[i].Rectangle.Width;
                        if (currentWidth + textHorizontalOffset + itemWidth > maxLineWidth)
                        {
                            // The arrow has no Text and so always allows a break after it.
                            var canBreak = i >= 1 && (remaining[i - 1].Text?.AllowLineBreak ?? true);
                            if (canBreak)
                            {
                                remaining[i - 1].SetBreakOnItem();
                                breakIndex = i;
                                break;
                            }
                        }
                        currentWidth += textHorizontalOffset + itemWidth;
                    }
                    // When no break was allowed, the line takes just the first item, so each pass
                    // removes at least one item and the loop ends.
                    if (breakIndex == 0)
                        breakIndex = 1;
                    lines.Add(remaining.GetRange(0, breakIndex));
                    remaining = remaining.Skip(breakIndex).ToList();
                }
            }

            //Vertical layout
            var currentY = pipeOffset + halfSpacing;
            currentY += lines[0].Max(x => x.Rectangle.Height);
            for (var lineIndex = 0; lineIndex < lines.Count; lineIndex++)
            {
                var line = lines[lineIndex];
                var lineHeight = line.Max(x => x.Rectangle.Height);
                var lineY = currentY - lineHeight;
                var posX = 0.0;
                for (var i = 0; i < line.Count; i++)
                {
                    var item = line[i];
                    item.Position = new Point3d(posX, lineY, 0);
                    if (item.IsArrow)
                        item.Position = item.Position.Add(new Vector3d(item.Rectangle.Width * 0.2, lineHeight / 2.0, 0));
                    posX += item.Rectangle.Width + textHorizontalOffset;
                }
                currentY = lineY - halfSpacing;
                if (lineIndex == 0)
                    currentY -= halfPipeWidth + halfPipeWidth + halfSpacing;
            }

            //Horizontal alignment
            var centerEachLine = true;
            var maxWidth = lines.Max(x => x.Sum(y => y.Rectangle.Width + textHorizontalOffset) - textHorizontalOffset);
            var alignOffset = centerEachLine ? 0 : maxWidth / 2.0;
            foreach (var line in lines)
            {
                double startX;
                if (centerEachLine)
                {
                    var lineWidth = line.Sum(x => x.Rectangle.Width + textHorizontalOffset) - textHorizontalOffset;
                    startX = -lineWidth / 2.0;
                }
                else
                    startX = -maxWidth / 2.0;

                // center.Y is added to the layout y, while Z becomes center.Z because layout Z is
                // 0.
                var move = new Vector3d(startX + alignOffset + center.X, center.Y, center.Z);
                foreach (var item in line)
                    item.Position = item.Position.Add(move);
            }
        }

        /// <summary>
        /// A layout item: either a text entity with its SingleText, measured from its extents, or a
        /// fixed rectangle such as the arrow, which has no Text.
        /// </summary>
        private class SingleLabelItem : IDisposable
        {
            public Point3d Position;
            public MyUtilities.Geometry.Rectangle<double> Rectangle { get; private set; }
            public SingleText Text { get; private set; }
            private DBText textEntity { get; set; }
            public bool IsTextEntity { get; private set; }
            public bool IsArrow = false;

            public SingleLabelItem(MyUtilities.Geometry.Rectangle<double> rec, Point3d pt = default)
            {
                Rectangle = rec;
                this.Position = pt;
                this.IsTextEntity = false;
            }

            public SingleLabelItem(DBText dbText, SingleText t, Point3d pt = default)
            {
                Position = pt;
                Text = t;
                textEntity = dbText;
                IsTextEntity = textEntity != null;
                RefreshRectangle();
            }

            /// <summary>
            /// Swaps to the short text, writes it to the entity and remeasures so the line split
            /// sees the new width; does nothing for rectangle-only items.
            /// </summary>
            public void SetBreakOnItem()
            {
                if (textEntity != null)
                {
                    Text.UseShorterText();
                    textEntity.TextString = Text.SelectedText;
                    RefreshRectangle();
                }
            }

            private void RefreshRectangle()
            {
                if (!IsTextEntity)
                    return;

                var newRect = new MyUtilities.Geometry.Rectangle<double>();

                // Blank text yields no useful extents, so a temporary "|" is measured and the
                // original string restored, giving blank items a text-sized rectangle.
                var emptyWorkaround = "";
                var isEmpty = string.IsNullOrEmpty(textEntity.TextString?.Trim());
                if (isEmpty)
                {
                    emptyWorkaround = textEntity.TextString;
                    textEntity.TextString = "|";             //Workaround for rectangle computation
                }
                var extents = textEntity.GeometricExtents;

                if (isEmpty)
                {
                    textEntity.TextString = emptyWorkaround;
                }

                newRect.X = extents.MinPoint.X;
                newRect.Y = extents.MinPoint.Y;
                newRect.Width = extents.MaxPoint.X - extents.MinPoint.X;
                newRect.Height = extents.MaxPoint.Y - extents.MinPoint.Y;

                Rectangle = newRect;
            }

            public void Dispose()
            {
                textEntity?.Dispose();
            }
        }

        /// <summary>
        /// Tracks the entity ids forming one label: texts by item index and the arrow polyline.
        /// Entries are reused across updates and replaced when an id no longer opens.
        /// </summary>
        public class LabelObjects
        {

            public IEnumerable<ObjectId> Texts => _texts;
            public ObjectId Arrow { get; protected set; } = ObjectId.Null;
            private List<ObjectId> _texts = new List<ObjectId>();


            public LabelObjects() { }

            public LabelObjects(IEnumerable<ObjectId> texts, ObjectId arrowPl)
            {
                _texts.AddRange(texts);
                this.Arrow = arrowPl;
            }

            /// <summary>
            /// Returns null for an index past the list or when the id cannot be opened for write as
            /// a DBText, which the caller answers by creating one.
            /// </summary>
            public DBText GetText(TransactionWrapper tw, int index)
            {
                if (_texts.Count <= index)
                    return null;
                try
                {
                    var txt = tw.GetObjectWrite<DBText>(_texts[index]);
                    return txt;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Erases any openable text at the index, creates a new DBText and stores its id there;
            /// an index past the end appends, so indexes are expected in ascending order without
            /// gaps.
            /// </summary>
            public DBText CreateText(TransactionWrapper tw, int index)
            {
                GetText(tw, index)?.Erase();

                var txt = tw.CreateEntity<DBText>();

                if (_texts.Count <= index)
                    _texts.Add(txt.Id);
                else
                    _texts[index] = txt.Id;

                return txt;
            }

            /// <summary>
            /// Erases the text entities from index on and drops their ids from the list.
            /// </summary>
            public void RemoveTextsFrom(TransactionWrapper tw, int index)
            {
                // Erases each openable text from index on; ids that fail to open are dropped
                // without erasing. Example: with 5 tracked, index 3 erases and drops ids 3 and 4.
                for (var i = index; i < _texts.Count; i++)
                    GetText(tw, i)?.Erase();
                if (index < _texts.Count)
                    _texts.RemoveRange(index, _texts.Count - index);
            }

            /// <summary>
            /// A null id always creates a new polyline; an id that fails to open yields null when
            /// createIfInvalid is false and a new polyline otherwise.
            /// </summary>
            public Polyline GetArrow(TransactionWrapper tw, bool createIfInvalid = true)
            {
                if (!Arrow.IsNull)
                {
                    try
                    {
                        var poly = tw.GetObjectWrite<Polyline>(Arrow);
                        return poly;
                    }
                    catch
                    {
                        if (!createIfInvalid)
                            return null;
                    }
                }

                var arrow = tw.CreateEntity<Polyline>();
                Arrow = arrow.Id;

                return arrow;
            }

            ///<summary>
            ///Delete all label entities
            ///</summary>

            public void DeleteAll(TransactionWrapper tw)
            {
                // Each erase is tried separately so one stale id does not stop the rest; the
                // stored ids are kept afterwards.
                foreach (var item in Texts)
                {
                    try
                    {
                        if (!item.IsNull)
                            tw.GetObjectWrite<Entity>(item).Erase();
                    }
                    catch { }
                }

                try
                {
                    if (!Arrow.IsNull)
                        tw.GetObjectWrite<Entity>(Arrow).Erase();
                }
                catch { }
            }


        }
    }


}
