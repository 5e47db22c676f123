/*
 * Builds MText labels and optional arrow polylines for one shaft or one pipe inside the caller's
 * transaction, and returns every created entity so the caller can track and erase them later.
 * Shaft labels are stacked downward beside the shaft. Pipe labels are first laid out in a row at
 * the origin so their widths can be measured. If they are wider than three quarters of the pipe's
 * horizontal length, they are wrapped into lines, and each line is then aligned beside the pipe
 * midpoint through CADMTextHelper. Settings.Instance decides which texts are drawn, with what size
 * and color, and whether arrows are drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using CadPlugin.KHNeu.Models.Datas;
using CadPlugin.KHNeu.Models.TextDisplay.PipeTexts;
using CadPlugin.KHNeu.Views.KHNeuModels;
using MyUtilities.Helpers;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.Geometry;

namespace CadPlugin.KHNeu.Models.TextDisplay {
	class TextDrawer {
		private const string ShaftTextLayer = "123_KHNeu_Schacht_Texte";
		private const string PipeTextLayer = "123_KHNeu_Haltung_Texte";

		internal static List<Entity> DrawPipeText(TransactionWrapper tw, TextDisplaySourceData data) {
			Database db = tw.Database;
			db.AddLayerIfDoesntExist(ShaftTextLayer);
			db.AddLayerIfDoesntExist(PipeTextLayer);

			List<Entity> entities = new List<Entity>();

			CreatePipeLabels(tw, data, entities);

			return entities;
		}

		internal static List<Entity> DrawShaftText(TransactionWrapper tw, TextDisplaySourceData data) {
			Database db = tw.Database;
			db.AddLayerIfDoesntExist(ShaftTextLayer);

			List<Entity> entities = new List<Entity>();

			// A shaft that is not drawn yields an empty list, which callers still turn into an
			// empty id list.
			if (!data.Shaft2Data.IsDrawn) {
				return entities;
			}

			// The anchor is the shaft center raised to HeightDMP and moved right by 1.5 radii; for
			// example, radius 1 puts it 1.5 units to the right.
			Point3d center = data.Shaft2Data.Center.GetWithHeight(data.Shaft2Data.HeightDMP).ToCADPoint(); ;
			center = center.Add(new Vector3d(data.Shaft2Data.Radius * 1.5, 0, 0));
			CreateShaftLabels(tw, data, center, entities);

			return entities;
		}

		private static void CreateShaftLabels(TransactionWrapper tw, TextDisplaySourceData data, Point3d center, List<Entity> entities) {
			Settings settings = Settings.Instance;

			Point3d changingCenter = center;
			// The first label sits one radius above the anchor, and each later one drops by 1.5
			// times its own text size; with radius 1 and size 0.5, the labels land at offsets 1.0,
			// 0.25 and -0.5.
			double height = data.Shaft2Data.Radius;
			foreach (var kvp in settings.ShaftTexts.Where(x => x.DrawAsFinal)) {
				if (!kvp.TextExists(data)) {
					continue;
				}

				if (!kvp.DrawAsFinal) {
					continue;
				}

				string value = kvp.GetText(data);
				MText entity = tw.CreateEntity<MText>(ShaftTextLayer);
				entity.Layer = ShaftTextLayer;
				entity.Color = Color.FromColor(kvp.TextColor);
				entity.TextHeight = kvp.TextSize;
				entity.Location = changingCenter.Add(new Vector3d(0, height, 0));
				entity.Contents = value;

				height -= kvp.TextSize * 1.5;
				entities.Add(entity);
			}
		}

		private static void CreatePipeLabels(TransactionWrapper tw, TextDisplaySourceData data, List<Entity> entities) {
			Settings settings = Settings.Instance;

			var drawn = settings.PipeTexts.Where(x => x.DrawAsFinal).ToList();

			PipeData pipe = data.PipeData;

			// Indexed like drawn, so skipped texts leave null slots; the later passes skip nulls
			// but keep the configured order.
			Tuple<SingleDisplayedText, MText>[] created = new Tuple<SingleDisplayedText, MText>[drawn.Count];
			
			MyUtilities.Geometry.Vector3d vector = pipe.Point1.GetVectorTo(pipe.Point2);
			double slope = vector.GetSlope();
			bool isNegativeSlope = slope < 0;
			double vectorLength = new Vector2d(vector.X, vector.Y).Length;
			// Wrapping limit; for example, a pipe that is 20 long in XY allows lines up to 15
			// wide.
			double maximumTextLength = vectorLength * 0.75;

			// currentX is the running row width, and currentY is the tallest text size seen so
			// far.
			double currentX = 0;  double currentY = 0;
			SingleDisplayedText po = null, pii = null;

			int count = 0;
			for (int i = 0; i < drawn.Count; i++) {
				SingleDisplayedText kvp = drawn[i];
				if (!kvp.TextExists(data)) {
					continue;
				}
				// Pipe-out and pipe-in texts stay out of the row and are placed at the pipe ends
				// later; if several match, the last one wins.
				if (kvp.Options is PipeOut) {
					po = kvp;
					continue;
				} else if (kvp.Options is PipeIn) {
					pii = kvp;
					continue;
				}

				if (!kvp.DrawAsFinal) {
					continue;
				}

				MText entity = tw.CreateEntity<MText>(PipeTextLayer);
				entity.Layer = PipeTextLayer;
				entity.Color = Color.FromColor(kvp.TextColor);
				entity.TextHeight = kvp.TextSize;
				entity.Contents = kvp.GetText(data);
				// Each text is placed temporarily on the x axis so its GeometricExtents can be
				// measured; the gap after it equals its text size, so a text 3 wide with size 0.5
				// moves the next one to x = 3.5.
				entity.Location = new Point3d(currentX, 0, 0);
				entities.Add(entity);

				count++;
				created[i] = new Tuple<SingleDisplayedText, MText>(kvp, entity);

				if (kvp.TextSize > currentY) {
					currentY = kvp.TextSize;
				}
				currentX += entity.GeometricExtents.MaxPoint.X - entity.GeometricExtents.MinPoint.X + kvp.TextSize;
			}

			// With no row text at all, the method returns here, so arrows and the pipe-in and
			// pipe-out texts are not drawn either.
			if (count == 0) {
				return;
			}
			// These hold the first line's tallest size and width; they size the arrow and the text
			// offset, and are overwritten at the first wrap.
			double finalWidthElevation = currentY;
			double finalWidthAllTexts = currentX;

			List<List<MText>> levels = new List<List<MText>>();
			// A line breaks when it already holds text and the next width would pass the limit,
			// and each new line starts 1.3 times the previous line's tallest size lower. With a
			// limit of 15 and widths 8, 6 and 4 at size 0.5, the first two texts share a line (8.5
			// + 6 = 14.5), while the third starts a new line because 15 + 4 > 15.
			if (currentX > maximumTextLength) {
				currentX = 0;
				currentY = 0;
				double currentHeight = 0;
				List<MText> currentLevel = new List<MText>();
				for (int i = 0; i < created.Length; i++) {
					Tuple<SingleDisplayedText, MText> kvp = created[i];
					if (kvp == null) {
						continue;
					}
					MText text = kvp.Item2;
					SingleDisplayedText options = kvp.Item1;
					double thisTextWidth = text.GeometricExtents.MaxPoint.X - text.GeometricExtents.MinPoint.X;

					// The Count check puts a single text that is wider than the limit on a line by
					// itself rather than looping.
					if (currentLevel.Count > 0 && currentX + thisTextWidth > maximumTextLength) {
						if (levels.Count == 0) {
							finalWidthElevation = currentY;
							finalWidthAllTexts = currentX;
						}
						currentHeight -= currentY * 1.3;
						currentX = 0;
						currentY = 0;
						levels.Add(currentLevel);
						currentLevel = new List<MText>();
					}
					currentLevel.Add(text);
					text.Location = new Point3d(currentX, currentHeight, 0);
					currentX += thisTextWidth + options.TextSize;
					if (options.TextSize > currentY) {
						currentY = options.TextSize;
					}
				}
				if (currentLevel.Count > 0)
					levels.Add(currentLevel);
			} else {
				levels.Add(created.Where(x => x != null).Select(x => x.Item2).ToList());
			}

			// Each first-line text is lowered by how much shorter it is than the tallest one; with
			// a tallest size of 0.5, a text of size 0.3 moves down 0.2.
			if (levels.Count > 0 && levels[0].Count > 0) {
				foreach (var t in levels[0]) {
					var m = Matrix3d.Displacement(new Vector3d(0, -(finalWidthElevation - t.TextHeight), 0));
					t.TransformBy(m);
				}
			}
			double tangentAngle = new MyUtilities.Geometry.Vector3d(1, 0, 0).GetAngleDegXY(vector);
			// The pipe counts as reversed when its XY direction points left of the y axis, that
			// is, at more than 90° either way from +x; the arrow directions below depend on this.
			bool rotatedBy180 = tangentAngle < -90 || 90 < tangentAngle;

			double widthDisplacement = (vectorLength / 2) - (finalWidthAllTexts / 2);

			if (rotatedBy180) {
				if (tangentAngle > 0)
					tangentAngle -= 180;
				else
					tangentAngle += 180;
				widthDisplacement = (-vectorLength / 2) - (finalWidthAllTexts / 2);

			}

			// The text gap from the pipe axis is the pipe radius plus 10% of the first line's
			// height.
			double textOffsetDirect = pipe.Radius + 0.1 * finalWidthElevation;
			CADMTextHelper.MTextParameters parameters = new CADMTextHelper.MTextParameters {
				TextDelta = textOffsetDirect,
				RotateToKeepHorizont = true,
				RotationType = CADMTextHelper.HorizontRotation.AntiParallelToTangent,
				TextAlignment = CADMTextHelper.TextAlignment.TopLeft
			};

			bool first = true;
			parameters.TextAlignment = CADMTextHelper.TextAlignment.TopLeft;
			// Every line is aligned to the pipe midpoint. The first uses TopLeft at the base
			// offset, and later lines use MiddleLeft, stepping out by their tallest size plus the
			// offset. With an offset of 0.6 and a first line of size 0.5, the second line sits at
			// 0.6 + 0.5 + 0.6 = 1.7.
			foreach (var level in levels) {

				var alignTo = pipe.Point1.Add(vector.GetUnitVector().Multiply(vector.Length / 2));
				CADMTextHelper.AlignWithVector(level, alignTo.GetAs2d(), vector.GetAs2d(), parameters);
				parameters.TextAlignment = CADMTextHelper.TextAlignment.MiddleLeft;
				var mc = level.Max(x => x.TextHeight);
				if (first) {
					parameters.TextDelta = textOffsetDirect + mc + textOffsetDirect;
				} else {
					parameters.TextDelta += mc + textOffsetDirect;
				}
				first = false;
			}
			MyUtilities.Geometry.Vector3d arrowVectorDirect = vector;
			if (rotatedBy180)
				arrowVectorDirect = arrowVectorDirect.Negate();

			if (settings.DrawArrowInText) {
				// The text arrow is sized from the first line's height: 3 times as long and 0.9
				// times as wide.
				CADArrowHelper.ArrowParameters p = new CADArrowHelper.ArrowParameters(finalWidthElevation * 3, finalWidthElevation * 0.9, 0.5, 0.5, 0.2, 1);
				CADArrowHelper.ArrowPositionText position = CADArrowHelper.ArrowPositionText.OnTheLeftMiddle;
				p.Direction = rotatedBy180 ? CADArrowHelper.ArrowDirection.IntoTheTextFromRight
					: CADArrowHelper.ArrowDirection.IntoTheTextFromLeft;

				// A negative slope swaps the entry side once more, so a reversed pipe with
				// negative slope ends up entering from the left again.
				if (isNegativeSlope) {
					p.Direction = p.Direction == CADArrowHelper.ArrowDirection.IntoTheTextFromLeft ?
						CADArrowHelper.ArrowDirection.IntoTheTextFromRight :
						CADArrowHelper.ArrowDirection.IntoTheTextFromLeft;
				}

				Polyline polyline = tw.CreateEntity<Polyline>(PipeTextLayer);
				polyline.Color = Color.FromColor(settings.ArrowColor);
				entities.Add(polyline);
				MyUtilities.Geometry.Vector2d toMove = arrowVectorDirect.GetAs2d();
				// The arrow attaches to the first text of the first line.
				CADArrowHelper.CreateArrowAndAlign(
					polyline, levels[0][0], toMove, p, position);
			}

			if (settings.DrawArrowOnPipe) {
				Polyline polyline = tw.CreateEntity<Polyline>(PipeTextLayer);
				entities.Add(polyline);
				polyline.Color = Color.FromColor(settings.ArrowColor);
				var diameter = pipe.Diameter;
				// The arrow on the pipe is sized from the pipe diameter and centered on the pipe's
				// XY midpoint.
				var parameters1 = new CADArrowHelper.ArrowParameters(diameter * 3, diameter * 0.8, 0.5, 0.5, 0.2, 1);
				parameters1.Direction = rotatedBy180 ? CADArrowHelper.ArrowDirection.IntoTheTextFromRight
					: CADArrowHelper.ArrowDirection.IntoTheTextFromLeft;

				if (isNegativeSlope) {
					parameters1.Direction = parameters1.Direction == CADArrowHelper.ArrowDirection.IntoTheTextFromLeft ?
						CADArrowHelper.ArrowDirection.IntoTheTextFromRight :
						CADArrowHelper.ArrowDirection.IntoTheTextFromLeft;
				}
				var vector2 = vector.GetAs2d().GetUnitVector().Multiply(vector.Length / 2);
				CADArrowHelper.CreateArrow(
					polyline, pipe.Point1.GetAs2d().Add(vector2), arrowVectorDirect.GetAs2d(), parameters1, CADArrowHelper.ArrowPositionPoint.OnMiddle);
			}

			// The pipe-out text sits at Point1, bottom-left aligned, parallel to the pipe and half
			// its height off the axis. Alignment works in 2D, so Z is then reset to Point1's
			// elevation.
			if (po != null) {
				if (po.DrawAsFinal) {
					MText textPo = tw.CreateEntity<MText>(PipeTextLayer);
					entities.Add(textPo);
					textPo.TextHeight = po.TextSize;
					textPo.Color = Color.FromColor(po.TextColor);
					textPo.Contents = po.GetText(data);

					var help1 = new CADMTextHelper.MTextParameters();
					help1.RotateToKeepHorizont = true;
					help1.RotationType = CADMTextHelper.HorizontRotation.ParallelToTangent;
					help1.TextAlignment = CADMTextHelper.TextAlignment.BottomLeft;
					help1.TextDelta = textPo.TextHeight / 2;
					CADMTextHelper.AlignWithVector(textPo, pipe.Point1.GetAs2d(), vector.GetAs2d(), help1);

					textPo.Location = new Point3d(textPo.Location.X, textPo.Location.Y, pipe.Point1.Z);
				}
			}

			// The pipe-in text mirrors this at Point2, bottom-right aligned and antiparallel,
			// taking Point2's elevation.
			if (pii != null) {
				if (pii.DrawAsFinal) {
					MText textPi = tw.CreateEntity<MText>(PipeTextLayer);
					entities.Add(textPi);
					textPi.TextHeight = pii.TextSize;
					textPi.Color = Color.FromColor(pii.TextColor);
					textPi.Contents = pii.GetText(data);

					var help1 = new CADMTextHelper.MTextParameters();
					help1.RotateToKeepHorizont = true;
					help1.RotationType = CADMTextHelper.HorizontRotation.AntiParallelToTangent;
					help1.TextAlignment = CADMTextHelper.TextAlignment.BottomRight;
					help1.TextDelta = textPi.TextHeight / 2;
					CADMTextHelper.AlignWithVector(textPi, pipe.Point2.GetAs2d(), vector.GetAs2d(), help1);

					textPi.Location = new Point3d(textPi.Location.X, textPi.Location.Y, pipe.Point2.Z);
				}
			}
		}
	}
}
