/*
 * Builds the label for one pipe: four texts for material, diameter in millimetres, slope in per
 * mille and the 2D distance between its shafts, plus a tapered polyline arrow. DrawLabels creates
 * the entities in the transaction's block table record and measures each text's extents. It passes
 * those measurements to calculateTextPositions, which breaks them into rows no wider than 90% of
 * the pipe's 2D length and centres each row on the pipe midpoint. The texts and the arrow are then
 * rotated about the midpoint to follow the pipe while staying readable. TextSizeDefinitions
 * supplies text heights for each drawing scale.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Pipes;
using CadPlugin.Inventories.Shafts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using System.Collections.Generic;
using System.Linq;
using CadPlugin.Inventories.View.SelectDrawingOptionsTypes;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Matrix3d = Teigha.Geometry.Matrix3d;

namespace CadPlugin.Inventories.DataDrawers.Drawers
{
    internal class PipeLabelDrawer
    {
        public static IEnumerable<Entity> DrawLabels(TransactionData data, Pipe pipe,
            double textHeight, bool offsetByPipeDiameter = false, double pipeTotalWidth = 0)
        {
            List<Entity> ents = new List<Entity>();
            // New entities are appended to Btr, so it must be open for write.
            if (!data.Btr.IsWriteEnabled) data.Btr.UpgradeOpen();
            var length = pipe.Length;
            // The cast truncates, so a diameter of 0.2999 m shows as 299.
            var diameterMm = (int)(pipe.Diameter * 1000);
            string material = (pipe.Abwasser.Auswahlelement as Kante)?.Material;
            var dir = pipe.StartPoint.GetVectorTo(pipe.EndPoint);
            var dir2d = dir.GetAs2d();
            // Multiplied by 100 and then by 10, the slope from GetSlope is scaled by 1000 in total
            // before being shown with ‰.
            var angle = Calculations.GetSlope(dir) * 100;
            var permil = angle * 10;
            var center = pipe.StartPoint.Add(dir.Multiply(0.5));

            DBText t1 = data.Tr.CreateEntity<DBText>(data.Btr);
            DBText t2 = data.Tr.CreateEntity<DBText>(data.Btr);
            DBText t3 = data.Tr.CreateEntity<DBText>(data.Btr);
            DBText t4 = data.Tr.CreateEntity<DBText>(data.Btr);
            ents.Add(t1);
            ents.Add(t2);
            ents.Add(t3);
            ents.Add(t4);
            
            // Heights are set before any extents are read, so the fit test and the rectangles
            // below measure text at its final size.
            t1.Height = textHeight;
            t2.Height = textHeight;
            t3.Height = textHeight;
            t4.Height = textHeight;

            if (string.IsNullOrEmpty(material)) material = " ";

            var n1 = material;
            var n2 = diameterMm.ToString();
            var n3 = DoubleHelper.ToStringInvariant(System.Math.Abs(permil), 1, false) + "‰";
            // Beyond ±1e6 the number is replaced by an arrow alone: ↓ for large positive values, ↑
            // for large negative ones.
            if (permil > 1e6) n3 = "↓ ‰";
            else if (permil < -1e6) n3 = "↑ ‰";

            double shaftDistance = 0;
            Shaft startShaft = null, endShaft = null;

            // Unless both shafts are found, the distance stays 0.
            if (pipe.GetStartEndShaft(ref startShaft, ref endShaft))
            {
                shaftDistance = startShaft.Center.GetAs2d().GetVectorTo(endShaft.Center.GetAs2d()).Length;
            }
            var n4 = DoubleHelper.ToStringInvariant(System.Math.Abs(shaftDistance), 2, false) + " ";

            // Horizontal length only, so a steep pipe offers less room for its label than its 3D
            // length.
            var pipeLengthInCad = pipe.StartPoint.GetAs2d().GetVectorTo(pipe.EndPoint.GetAs2d()).Length;
            // adJustment is the arrow length, twice the text height. arrowHeight is the width of
            // the arrowhead's base.
            double adJustment = textHeight * 2;
            double arrowHeight = textHeight / 3;

            var spacingText = n1 + " - ";
            var spacingText2 = n2 + " ";
            var spacingText3 = n3 + " - ";
            var spacingText4 = n4 + " ";
            double spacingText3x = 0;
            // Measuring overwrites t1's text, which is why the real strings are assigned
            // afterwards. If the texts with their separators fit, they are shown with the
            // separators; otherwise the bare values are shown. Both branches use the same spacing.
            if (DoesFitToSingleLine(pipeLengthInCad, 0,t1,  spacingText2, spacingText,
                spacingText3, spacingText4))
            {
                n2 = spacingText2;
                n1 = spacingText;
                n3 = spacingText3;
                n4 = spacingText4;
                spacingText3x = textHeight / 2;
            }
            else
            {
                spacingText3x = textHeight / 2;
            }
            
            t1.TextString = n1;
            t2.TextString = n2;
            t3.TextString = n3;
            t4.TextString = n4;

            // Extents are read only after each TextString is set, so every rectangle matches its
            // final string.
            Rectangle<double> rec1 = t1.GeometricExtents.ToRectangle(),
                rec2 = t2.GeometricExtents.ToRectangle(),
                rec3 = t3.GeometricExtents.ToRectangle(),
                rec4 = t4.GeometricExtents.ToRectangle();

            SingleText s1 = new SingleText(rec1), s2 = new SingleText(rec2),
                s3 = new SingleText(rec3), s4 = new SingleText(rec4);

            Rectangle<double> rec5 = new Rectangle<double>(0, 0, arrowHeight, adJustment * 1.3);
            SingleText s5 = new SingleText(rec5) { IsArrow = true };

            // The order of this list sets the order within rows: diameter, material, distance,
            // slope, then the arrow.
            calculateTextPositions(CADGraphicsConverter.ToCADPoint(center), pipeTotalWidth,
                pipeLengthInCad, offsetByPipeDiameter, adJustment,
                arrowHeight, spacingText3x,
                s2, s1, s4, s3, s5);

            var halfWidth = pipeTotalWidth / 2;
            // These positions are still unrotated and laid out along the local X axis around the
            // midpoint.
            t1.Position = s1.Position;
            t2.Position = s2.Position;
            t3.Position = s3.Position;
            t4.Position = s4.Position;

            var rotAngle = Calculations.GetAngleUserTextAdjustedRad(dir.GetAs2d());
            // True when the direction points into the left half-plane, where unrotated text would
            // read upside down.
            bool shouldFlip = System.Math.Cos(rotAngle) < 0;

            var polyLine = data.Tr.CreateEntity<Polyline>(data.Btr);
            int[] indicies = new int[] { 0, 1, 2 };
            // With every index 0, each vertex is inserted at the front, which reverses their order
            // so the arrowhead points along local -X. Combined with the extra π rotation below,
            // the arrow still points in the rotAngle direction.
            if (shouldFlip) indicies = new int[3];
            polyLine.AddVertexAt(indicies[0], new Teigha.Geometry.Point2d(s5.Position.X, s5.Position.Y), 0, 0, 0);
            // This vertex starts at width arrowHeight and ends at 0, so the segment to the next
            // vertex is the arrowhead. The segment leading into it has zero width.
            polyLine.AddVertexAt(indicies[1], new Teigha.Geometry.Point2d(s5.Position.X + adJustment / 2, s5.Position.Y), 0, arrowHeight, 0);
            polyLine.AddVertexAt(indicies[2], new Teigha.Geometry.Point2d(s5.Position.X + adJustment, s5.Position.Y), 0, 0, 0);
            polyLine.Elevation = center.Z;
            ents.Add(polyLine);

            double angle2 = rotAngle;
            // Normalised into [0, 2π), then turned by π when in the left half so text is never
            // upside down. Example: -2.5 becomes about 3.78, and then about 0.64.
            if (angle2 < 0) angle2 += System.Math.PI * 2;
            if (System.Math.Cos(angle2) < 0) angle2 -= System.Math.PI;
            // Rotates about the Z axis through the pipe midpoint, so the unrotated layout must
            // already be placed around that point.
            Matrix3d ma = Matrix3d.Rotation(angle2, Teigha.Geometry.Vector3d.ZAxis, CADGraphicsConverter.ToCADPoint(center));

            t1.TransformBy(ma);
            t2.TransformBy(ma);
            t3.TransformBy(ma);
            t4.TransformBy(ma);
            polyLine.TransformBy(ma);
            return ents;
        }
        private static bool DoesFitToSingleLine(double pipeWidth, double arrowWidth,
            DBText tester, params string[] textsWithSpacing)
        {
            bool fits = false;
            double width = 0;
            width += arrowWidth;
            foreach (var t in textsWithSpacing)
            {
                tester.TextString = t;
                var rec = tester.GeometricExtents.ToRectangle();
                width += rec.Width;
            }
            if (width < 0.9 * pipeWidth)
                fits = true;
            return fits;
        }
        /// <summary>
        /// Places the first row above the pipe axis and any later rows below it. Positions stay
        /// relative to the origin until the final loop adds center.
        /// </summary>
        private static void calculateTextPositions(Teigha.Geometry.Point3d center, double pipeWidth, double pipeLenght2d,
            bool offsetByPipeDiameter, double arrowWidth, double arrowHeight,
            double spacingBetweenText, params SingleText[] texts)
        {
            var pipeRadius = pipeWidth / 2;
            // When offsetByPipeDiameter is set, the first row also clears half the pipe width. The
            // jump to the rows below always crosses the full width.
            var firstRowSpacing = offsetByPipeDiameter ? pipeRadius : 0;
            double textHorizontalOffset = spacingBetweenText;
            var textVerticalOffset = textHorizontalOffset / 2;
            // check if all fits in one line in length
            List<SingleText> texts2 = texts.ToList();
            List<List<SingleText>> textLines = new List<List<SingleText>>();
            var maxTextWidthInLine = pipeLenght2d * 0.9;
            int idx = 0;
            while (texts2.Any())
            {
                // All remaining texts joined with one gap between each. If they fit, they form the
                // last row.
                double fullWidth = texts2.Sum(x => x.Rectangle.Width + textHorizontalOffset) -
                    textHorizontalOffset;
                bool fitsInOneLine = fullWidth < maxTextWidthInLine;
                if (fitsInOneLine)
                {
                    textLines.Add(texts2.ToList());
                    texts2.Clear();
                    break;
                }
                int lastIdx = 0;
                double usedSpace = 0;
                for (int i = 0; i < texts2.Count; i++)
                {
                    var txt = texts2[i];
                    var width = txt.Rectangle.Width;
                    // Each text is counted with a leading gap, so this sum runs one gap above the
                    // joined width. Because the joined width already failed, some text always
                    // fails here.
                    if (usedSpace + textHorizontalOffset + width < maxTextWidthInLine)
                        usedSpace += textHorizontalOffset + width;
                    else
                    {
                        lastIdx = i;
                        break;
                    }
                }
                // A text wider than the limit on its own becomes a one-item row, so every pass
                // removes at least one text.
                if (lastIdx == 0) lastIdx = 1;
                textLines.Add(texts2.GetRange(0, lastIdx));
                texts2 = texts2.Skip(lastIdx).ToList();
                idx++;
            }

            // Example: textHeight 0.5 gives a gap of 0.25 and a vertical offset of 0.125. With
            // zero pipe width and rows 0.5 high, the first row sits at y = 0.125 and the second at
            // y = -0.625.
            double currentCenterHeight = firstRowSpacing + textVerticalOffset;
            currentCenterHeight += textLines[0].Max(x => x.Rectangle.Height);
            for (var ri = 0; ri < textLines.Count; ri++)
            {
                var row = textLines[ri];
                var maxRowHeight = row.Max(x => x.Rectangle.Height);
                double localRowCenter = currentCenterHeight - maxRowHeight;
                double currentPos = 0;
                for (int ti = 0; ti < row.Count; ti++)
                {
                    var text = row[ti];
                    text.Position = new Teigha.Geometry.Point3d(currentPos, localRowCenter, 0);
                    if (text.IsArrow)
                        text.Position = text.Position.Add(new Teigha.Geometry.Vector3d(0, maxRowHeight/2, 0));
                    currentPos += (text.Rectangle.Width + textHorizontalOffset);
                }
                currentCenterHeight = localRowCenter - textVerticalOffset;
                // After the first row the cursor crosses the whole pipe width plus a further gap,
                // which puts later rows below the axis.
                if (ri == 0) currentCenterHeight -= pipeRadius + pipeRadius + textVerticalOffset;
            }
            var fitsInOneLineForCentering = true;
            var maxRowWidth = textLines.Max(x => x.Sum(y => y.Rectangle.Width) + (x.Count - 1) * textHorizontalOffset);
            // fitsInOneLineForCentering is true, so offsetForArrow is 0 and each row is centred on
            // its own width.
            var offsetForArrow = (fitsInOneLineForCentering ? 0 : (maxRowWidth/2) - (arrowWidth/2));
            if (textLines[0].Count > 1) offsetForArrow = 0;
            foreach (var lineList in textLines)
            {
                double rightDirOffset = 0;
                if (fitsInOneLineForCentering)
                {
                    double fullWidth = lineList.Sum(
                        x => x.Rectangle.Width + textHorizontalOffset) -
                        textHorizontalOffset;
                    // Example: a row 3 units wide starts 1.5 units left of center.X.
                    rightDirOffset = -fullWidth / 2;
                }
                else rightDirOffset = -maxRowWidth / 2;
                // center is added as a vector, moving the layout from the local origin to the pipe
                // midpoint.
                Teigha.Geometry.Vector3d adjust = new Teigha.Geometry.Vector3d(rightDirOffset + offsetForArrow + center.X,
                    center.Y, center.Z);
                foreach (var text in lineList)
                    text.Position = text.Position.Add(adjust);
            }
        }
        /// <summary>
        /// Measured extents of one text or of the arrow, together with its computed position.
        /// </summary>
        private class SingleText
        {
            public Rectangle<double> Rectangle;
            public Teigha.Geometry.Point3d Position;
            public bool IsArrow = false;
            public SingleText(Rectangle<double> rec, Teigha.Geometry.Point3d pt = default)
            {
                Rectangle = rec;
                Position = pt;
            }
        }
    }

    /// <summary>
    /// Text heights for each drawing scale. The default constructor and any scale not listed keep
    /// the initial values.
    /// </summary>
    public class TextSizeDefinitions
    {
        public double ShaftBlockAttributeName = 0.50;
        public double ShaftBlockAttributeNotName = 0.40;
        public double DamageText = 0.40;
        public double PipeTextSize = 0.50;
        public TextSizeDefinitions()
        {

        }
        public TextSizeDefinitions(Scale scale)
        {
            switch (scale)
            {
                case Scale._5000:
                    ShaftBlockAttributeName = 2;
                    ShaftBlockAttributeNotName = 1.9;
                    DamageText = 2;
                    PipeTextSize = 2;
                    break;
                case Scale._1000:
                    ShaftBlockAttributeName = 1.62;
                    ShaftBlockAttributeNotName = 1.52;
                    DamageText = 0.80;
                    PipeTextSize = 1.6;
                    break;
                case Scale._500:
                    ShaftBlockAttributeName = 0.81;
                    ShaftBlockAttributeNotName = 0.72;
                    DamageText = 0.50;
                    PipeTextSize = 0.8;
                    break;
                case Scale._250:
                    ShaftBlockAttributeName = 0.50;
                    ShaftBlockAttributeNotName = 0.45;
                    DamageText = 0.5;
                    PipeTextSize = 0.5;
                    break;
                default:
                    break;
            }
        }
    }
}
