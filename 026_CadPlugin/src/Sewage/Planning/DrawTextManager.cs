/*
 * Creates MText labels, and optionally arrow polylines, for one pipe or one of its shafts in model
 * space, inside the caller's transaction, and returns every entity it creates. The three public
 * entry points first make sure the needed label layers exist. They then wrap the manager's data in
 * a DisplaySelectedData and pass it to one of two builders. CreateShaftLabels stacks text downward
 * from a shaft centre. CreatePipeLabels lays texts out in rows, wraps them to three quarters of
 * the pipe's plan length, aligns them parallel to the pipe, and adds PipeOut and PipeIn labels at
 * the pipe ends. The TextDisplayOrdered lists set which texts appear and in what order.
 */
using CadPlugin.Common;
using CadPlugin.Sewage.Create;
using CadPlugin.Sewage.Create.AdditionalSettings;
using CadPlugin.Sewage.Plannings;
using CadPlugin.Sewage.Plannings.Texts.Pipes;
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Matrix3d = Teigha.Geometry.Matrix3d;
using Point3d = Teigha.Geometry.Point3d;
using Vector2d = Teigha.Geometry.Vector2d;
using Vector3d = Teigha.Geometry.Vector3d;

namespace CadPlugin.Sewage.Planning
{
    internal class DrawTextManager
    {
        /// <summary>
        /// Both label layers are ensured here. The display data comes from
        /// DisplaySelectedData.CreateWithEndShaft, and CreatePipeLabels reads its PipeData. The
        /// returned list is empty when no ordinary pipe text is drawn.
        /// </summary>
        internal static List<Entity> DrawPipeText(Database db, Transaction tr, BlockTableRecord modelSpace, PipeShaftDataManager mgr, TextDisplayOrdered display)
        {
            CADLayerHelper.AddLayerIfDoesntExist(db, CreatePipe.ShaftLabelLayer);
            CADLayerHelper.AddLayerIfDoesntExist(db, CreatePipe.PipeLabelLayer);

            List<Entity> entities = new List<Entity>();
            var displayData = DisplaySelectedData.CreateWithEndShaft(mgr);
            CreatePipeLabels(tr, modelSpace, displayData, display, entities);

            return entities;
        }

        /// <summary>
        /// Only the shaft layer is needed here. The display data carries just the end shaft, so
        /// each text item is checked against that shaft alone.
        /// </summary>
        internal static List<Entity> DrawEndShaftText(Database db, Transaction tr, BlockTableRecord modelSpace, PipeShaftDataManager mgr, TextDisplayOrdered display)
        {
            CADLayerHelper.AddLayerIfDoesntExist(db, CreatePipe.ShaftLabelLayer);

            List<Entity> entities = new List<Entity>();
            var displayData = new DisplaySelectedData()
            {
                ShaftData = mgr.Data.EndShaft,
            };

            // The label centre starts at the pipe's end point. When an end shaft exists, the point
            // is taken in 2D and given the shaft's TerrainHeight, so the labels sit at ground
            // level.
            Point3d center = mgr.Data.EndPoint.ToCADPoint();
            if (mgr.Data.EndShaft != null)
                center = CADGraphicsConverter.FromCADPoint(center).GetAs2d().GetWithHeight(mgr.Data.EndShaft.TerrainHeight).ToCADPoint();

            CreateShaftLabels(tr, modelSpace, displayData, center, display, entities);
            return entities;
        }

        /// <summary>
        /// Mirrors DrawEndShaftText, but uses the start point and start shaft.
        /// </summary>
        internal static List<Entity> DrawStartShaftText(Database db, Transaction tr, BlockTableRecord modelSpace, PipeShaftDataManager mgr, TextDisplayOrdered display)
        {
            CADLayerHelper.AddLayerIfDoesntExist(db, CreatePipe.ShaftLabelLayer);

            List<Entity> entities = new List<Entity>();
            var displayData = new DisplaySelectedData()
            {
                ShaftData = mgr.Data.StartShaft,
            };

            Point3d center = mgr.Data.StartPoint.ToCADPoint();
            if (mgr.Data.StartShaft != null)
                center = CADGraphicsConverter.FromCADPoint(center).GetAs2d().GetWithHeight(mgr.Data.StartShaft.TerrainHeight).ToCADPoint();

            CreateShaftLabels(tr, modelSpace, displayData, center, display, entities);
            return entities;
        }

        /// <summary>
        /// The first line is placed below the centre by the shaft radius, or by 1 unit when there
        /// is no shaft. Each drawn text moves the next one down by 1.5 times its own size. For
        /// example, with radius 0.5 and sizes 0.2 then 0.3, the lines sit at Y −0.5 and −0.8, and a
        /// third line would sit at −1.25.
        /// </summary>
        private static void CreateShaftLabels(Transaction tr, BlockTableRecord modelSpace, DisplaySelectedData displayData, Point3d center, TextDisplayOrdered display, List<Entity> entities)
        {
            Point3d point = center;
            double textPosition = displayData.ShaftData != null ? -displayData.ShaftData.Radius : -1;
            foreach (var tds in display.ShaftDisplayOrder)
            {
                // Items whose text does not exist for this data, or that are not marked
                // DrawAsFinal, take no line and do not move the position.
                if (!tds.TextExists(displayData))
                    continue;

                if (!tds.DrawAsFinal)
                    continue;

                string text = tds.GetText(displayData);
                MText mt = new MText();
                modelSpace.AppendEntityCurrentLayer(mt);
                tr.AddNewlyCreatedDBObject(mt, true);
                mt.Layer = CreatePipe.ShaftLabelLayer;
                mt.Color = Teigha.Colors.Color.FromColor(tds.TextColor);
                mt.TextHeight = tds.TextSize;
                mt.Location = point.Add(new Vector3d(0, textPosition, 0));
                mt.Contents = text;

                textPosition -= tds.TextSize * 1.5;

                entities.Add(mt);
            }
        }

        /// <summary>
        /// A first pass places each ordinary text on one line along X from the origin and measures
        /// the total width. If that width is over the limit, a second pass wraps the texts into
        /// rows. The rows are then placed beside the pipe, followed by the optional arrows and the
        /// end labels.
        /// </summary>
        private static void CreatePipeLabels(Transaction tr, BlockTableRecord modelSpace, DisplaySelectedData displayData, TextDisplayOrdered display, List<Entity> entities)
        {
            var pipe = displayData.PipeData;
            // The array is indexed by display position. Slots for skipped items, and for PipeOut
            // and PipeIn items, stay null, and the later loops skip them.
            var tuples = new Tuple<TextDisplaySingle, MText>[display.PipeDisplayOrder.Count];

            // Length is measured in plan (XY) only. A pipe from (0,0) to (8,6) gives length 10, so
            // the row width limit is 7.5.
            MyUtilities.Geometry.Vector3d testVector = pipe.StartPoint.GetVectorTo(pipe.EndPoint);
            double pipeLength = new Vector2d(testVector.X, testVector.Y).Length;
            double maxLength = 0.75 * pipeLength;
            double runningPosition = 0;
            double runningLength = 0;
            double originalSize = 0;
            TextDisplaySingle pipeOutText = null;
            TextDisplaySingle pipeInText = null;

            int count = 0;
            for (int i = 0; i < display.PipeDisplayOrder.Count; i++)
            {
                var tds = display.PipeDisplayOrder[i];

                if (!tds.TextExists(displayData))
                    continue;

                // PipeOut and PipeIn items are only remembered here and are drawn at the end
                // beside the pipe ends. Their DrawAsFinal check is also deferred to that point.
                if (tds is PipeOut)
                {
                    pipeOutText = tds;
                    continue;
                }

                if (tds is PipeIn)
                {
                    pipeInText = tds;
                    continue;
                }

                if (!tds.DrawAsFinal)
                    continue;

                MText mt = new MText();
                modelSpace.AppendEntityCurrentLayer(mt);
                tr.AddNewlyCreatedDBObject(mt, true);
                mt.Layer = CreatePipe.PipeLabelLayer;
                mt.Color = Teigha.Colors.Color.FromColor(tds.TextColor);
                mt.TextHeight = tds.TextSize;
                mt.Contents = tds.GetText(displayData);
                mt.Location = new Point3d(runningPosition, 0, 0);
                entities.Add(mt);
                count++;
                tuples[i] = new Tuple<TextDisplaySingle, MText>(tds, mt);
                // runningLength holds the tallest text size seen so far, which becomes
                // originalSize.
                if (tds.TextSize > runningLength)
                    runningLength = tds.TextSize;

                // The gap after each text equals its own TextSize, and the width comes from the
                // text's geometric extents. For example, widths 2 and 3 with size 0.5 put the
                // texts at X 0 and 2.5, and the total ends at 6.
                runningPosition += (mt.GeometricExtents.MaxPoint.X - mt.GeometricExtents.MinPoint.X) + tds.TextSize;
            }

            // With no ordinary text drawn, the method stops here. No arrows and no PipeOut or
            // PipeIn labels are created.
            if (count == 0)
                return;

            originalSize = runningLength;

            List<List<MText>> rows = new List<List<MText>>();

            // Wrapping starts again from X 0 and uses the same gap rule as the first pass.
            if (runningPosition > maxLength)
            {
                runningPosition = 0;
                runningLength = 0;
                double yPosition = 0;
                var row = new List<MText>();
                for (int i = 0; i < tuples.Length; i++)
                {
                    var tuple = tuples[i];
                    if (tuple == null)
                        continue;

                    var mt = tuple.Item2;
                    var tds = tuple.Item1;

                    double currentLength = (mt.GeometricExtents.MaxPoint.X - mt.GeometricExtents.MinPoint.X);
                    // A row only breaks when it already holds a text, so a text wider than the
                    // limit gets a row to itself rather than leaving an empty row.
                    if (row.Count > 0 && runningPosition + currentLength > maxLength)
                    {
                        // At the first break, originalSize shrinks to the tallest text of the
                        // first row only.
                        if (rows.Count == 0)
                        {
                            originalSize = runningLength;
                        }

                        // The next row drops by 1.3 times the tallest size in the finished row.
                        // For example, with limit 7.5 and widths 4, 3 and 2 at size 0.5, the first
                        // two fit (4.5 + 3 = 7.5 is not over the limit). The third starts a new
                        // row at Y −0.65.
                        yPosition -= runningLength * 1.3;
                        runningPosition = 0;
                        runningLength = 0;
                        rows.Add(row);
                        row = new List<MText>();
                    }

                    row.Add(mt);
                    mt.Location = new Point3d(runningPosition, yPosition, 0);
                    runningPosition += currentLength + tds.TextSize;
                    if (tds.TextSize > runningLength)
                        runningLength = tds.TextSize;

                }

                if (row.Count > 0)
                    rows.Add(row);
            }
            else
            {
                // With no wrapping, all drawn texts form one row in display order.
                rows.Add(tuples.Where(x => x != null).Select(x => x.Item2).ToList());
            }

            // Each first-row text moves down by originalSize minus its own height. With
            // originalSize 0.5, a 0.3 text drops by 0.2.
            if (rows.Count > 0 && rows[0].Count > 0)
            {
                foreach (var text in rows[0])
                {
                    Matrix3d mat = Matrix3d.Displacement(new Vector3d(0, -(originalSize - text.TextHeight), 0));
                    text.TransformBy(mat);
                }
            }

            #region Posunuti textu podle osy potrubi
            MyUtilities.Geometry.Vector3d mainVector = new MyUtilities.Geometry.Vector3d(1, 0, 0);
            // The angle is the pipe direction in XY against the X axis, in degrees. A pipe
            // pointing leftward (beyond ±90) is folded by 180, so 135 becomes −45. The flag then
            // reverses the arrow directions below.
            var angle = mainVector.GetAngleDegXY(pipe.StartPoint.GetVectorTo(pipe.EndPoint));
            bool intersection = angle < -90 || 90 < angle;
            if (intersection)
            {
                angle = angle > 0 ? angle - 180 : angle + 180;
            }

            // Rows sit off the pipe axis by half the diameter plus a tenth of originalSize. For
            // example, diameter 0.3 and originalSize 0.5 give 0.2.
            double textShiftValue = pipe.Diameter / 2 + 0.1 * originalSize;
            CADMTextHelper.MTextParameters textParameters = new CADMTextHelper.MTextParameters
            {
                TextDelta = textShiftValue,
                RotateToKeepHorizont = true,
                RotationType = CADMTextHelper.HorizontRotation.TotalyReverse,
                TextAlignment = CADMTextHelper.TextAlignment.MiddleLeft,
            };

            bool first = true;
            textParameters.TextAlignment = CADMTextHelper.TextAlignment.MiddleLeft;
            // Every row is aligned at the pipe midpoint along the pipe direction. The first row
            // uses MiddleLeft at the base offset, and later rows use BottomLeft. The offset grows
            // by each row's tallest height plus the base offset, with the base offset added once
            // more after the first row. For example, with base 0.2 and row heights 0.5 and 0.4,
            // the offsets are 0.2, then 0.9, and a third row would get 1.5.
            foreach (var row in rows)
            {
                MyUtilities.Geometry.Vector3d vector = pipe.StartPoint.GetVectorTo(pipe.EndPoint);
                MyUtilities.Geometry.Point3d point = pipe.StartPoint.Add(vector.GetUnitVector().Multiply(vector.Length / 2));
                row.AlignWithVector(point.GetAs2d(), vector.GetAs2d(), textParameters);
                textParameters.TextAlignment = CADMTextHelper.TextAlignment.BottomLeft;

                double maxRowSize = row.Max(x => x.TextHeight);
                if (first) textParameters.TextDelta = textShiftValue + maxRowSize + textShiftValue;
                else textParameters.TextDelta += maxRowSize + textShiftValue;
                first = false;
            }
            #endregion

            #region Kresleni sipek
            // The arrow direction follows the pipe in plan and is negated for leftward pipes,
            // matching the Backwards direction chosen below.
            MyUtilities.Geometry.Vector3d pipeLabelVector = testVector;
            if (intersection) pipeLabelVector = pipeLabelVector.Negate();
            if (AdditionalSettings.Instance.DrawArrowInText)
            {
                // The text arrow is sized from originalSize (3 times for its height). It is placed
                // against the first text of the first row, which always exists once count is above
                // zero.
                double arrowHeight = originalSize * 3;
                CADArrowHelper.ArrowParameters arrowParameters = new CADArrowHelper.ArrowParameters(arrowHeight, originalSize * 0.9, 0.5, 0.5, 0.2, 1);
                CADArrowHelper.ArrowPositionText context = CADArrowHelper.ArrowPositionText.Aligned;
                arrowParameters.Direction = intersection ? CADArrowHelper.ArrowDirection.Backwards : CADArrowHelper.ArrowDirection.Forward;
                Polyline pline = new Polyline();
                pline.Color = Teigha.Colors.Color.FromColor(AdditionalSettings.Instance.ArrowColor);
                pline.Layer = CreatePipe.PipeLabelLayer;
                modelSpace.AppendEntityCurrentLayer(pline);
                tr.AddNewlyCreatedDBObject(pline, true);
                entities.Add(pline);

                CADArrowHelper.CreateArrowAndAlign(pline, rows[0][0], pipeLabelVector.GetAs2d(), arrowParameters, context);
            }

            if (AdditionalSettings.Instance.DrawArrowOnPipe)
            {
                Polyline pline = new Polyline();
                modelSpace.AppendEntityCurrentLayer(pline);
                tr.AddNewlyCreatedDBObject(pline, true);
                entities.Add(pline);

                pline.Color = Teigha.Colors.Color.FromColor(AdditionalSettings.Instance.ArrowColor);
                pline.Layer = CreatePipe.PipeLabelLayer;

                // The pipe arrow is sized from the pipe diameter instead of the text and is placed
                // in the middle of the pipe run.
                double arrowHeight = pipe.Diameter;
                CADArrowHelper.ArrowParameters arrowParameters = new CADArrowHelper.ArrowParameters(arrowHeight * 3, arrowHeight * 0.8, 0.5, 0.5, 0.2, 1);
                arrowParameters.Direction = intersection ? CADArrowHelper.ArrowDirection.Backwards : CADArrowHelper.ArrowDirection.Forward;

                MyUtilities.Geometry.Vector2d shiftVector = testVector.GetAs2d().GetUnitVector().Multiply(testVector.Length / 2);
                CADArrowHelper.CreateArrow(pline, pipe.StartPoint.GetAs2d().Add(shiftVector), pipeLabelVector.GetAs2d(), arrowParameters, CADArrowHelper.ArrowPositionPoint.Middle);
            }
            #endregion

            #region PipeOut

            // The PipeOut label is aligned at the pipe start with TopLeft alignment and an offset
            // of half its height. Its Z is then reset to the start point's Z.
            if (pipeOutText != null && pipeOutText.DrawAsFinal)
            {
                MText pipeOutMT = new MText();
                modelSpace.AppendEntityCurrentLayer(pipeOutMT);
                tr.AddNewlyCreatedDBObject(pipeOutMT, true);

                entities.Add(pipeOutMT);
                pipeOutMT.TextHeight = pipeOutText.TextSize;
                pipeOutMT.Color = Teigha.Colors.Color.FromColor(pipeOutText.TextColor);
                pipeOutMT.Layer = CreatePipe.PipeLabelLayer;
                pipeOutMT.Contents = pipeOutText.GetText(displayData);

                CADMTextHelper.MTextParameters pipeOutParameters = new CADMTextHelper.MTextParameters();
                pipeOutParameters.RotateToKeepHorizont = true;
                pipeOutParameters.RotationType = CADMTextHelper.HorizontRotation.None;
                pipeOutParameters.TextAlignment = CADMTextHelper.TextAlignment.TopLeft;
                pipeOutParameters.TextDelta = pipeOutMT.TextHeight / 2;
                pipeOutMT.AlignWithVector(pipe.StartPoint.GetAs2d(), (pipe.StartPoint.GetVectorTo(pipe.EndPoint)).GetAs2d(), pipeOutParameters);
                pipeOutMT.Location = new Point3d(pipeOutMT.Location.X, pipeOutMT.Location.Y, pipe.StartPoint.Z);
            }

            // The PipeIn label is placed at the pipe end with TopRight alignment and fully
            // reversed rotation. Its Z is set to the end point's Z.
            if (pipeInText != null && pipeInText.DrawAsFinal)
            {
                MText pipeInMT = new MText();
                modelSpace.AppendEntityCurrentLayer(pipeInMT);
                tr.AddNewlyCreatedDBObject(pipeInMT, true);
                entities.Add(pipeInMT);

                pipeInMT.TextHeight = pipeInText.TextSize;
                pipeInMT.Color = Teigha.Colors.Color.FromColor(pipeInText.TextColor);
                pipeInMT.Layer = CreatePipe.PipeLabelLayer;
                pipeInMT.Contents = pipeInText.GetText(displayData);

                CADMTextHelper.MTextParameters pipeInParameters = new CADMTextHelper.MTextParameters();
                pipeInParameters.RotateToKeepHorizont = true;
                pipeInParameters.RotationType = CADMTextHelper.HorizontRotation.TotalyReverse;
                pipeInParameters.TextAlignment = CADMTextHelper.TextAlignment.TopRight;
                pipeInParameters.TextDelta = pipeInMT.TextHeight / 2;
                pipeInMT.AlignWithVector(pipe.EndPoint.GetAs2d(), (pipe.StartPoint.GetVectorTo(pipe.EndPoint)).GetAs2d(), pipeInParameters);
                pipeInMT.Location = new Point3d(pipeInMT.Location.X, pipeInMT.Location.Y, pipe.EndPoint.Z);
            }
            #endregion
        }
    }
}
