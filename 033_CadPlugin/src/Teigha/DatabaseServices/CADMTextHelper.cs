/*
 * Places MText objects along a direction. A single text, or a run of texts laid end to end, is
 * positioned against an anchor point by an alignment option, rotated to the direction's angle and,
 * if asked, flipped so it never reads upside down. The run overload adds up padded widths, shifts
 * the start by the alignment, then gives each text its running X offset for the shared placement
 * routine. That routine builds one transform from a local frame at the origin. A further helper
 * returns a single line of an MText's contents.
 */
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Matrix3d = Teigha.Geometry.Matrix3d;
using Point3d = Teigha.Geometry.Point3d;
using Vector3d = Teigha.Geometry.Vector3d;

namespace Teigha.DatabaseServices
{
    public static class CADMTextHelper
    {
        /// <summary>
        /// GetTextInLine replaces exactly this upper-cased form of the line break code with a
        /// newline before splitting.
        /// </summary>
        public static readonly String NewlineCharacter = MText.LineBreak.ToUpper();

        /// <summary>
        /// Options for AlignWithVector. The defaults are top-left anchoring, no TextDelta, no
        /// flipping and a flip about the text centre.
        /// </summary>
        public class MTextParameters
        {
            public TextAlignment TextAlignment { get; set; }
            public double TextDelta { get; set; }
            public bool RotateToKeepHorizont { get; set; }
            public HorizontRotation RotationType { get; set; }

            public MTextParameters()
            {
                TextAlignment = TextAlignment.TopLeft;
                TextDelta = 0;
                RotateToKeepHorizont = false;
                RotationType = HorizontRotation.TextCenterPoint;
            }
        }

        /// <summary>
        /// Only two distinct values exist, and every later name equals TextCenterPoint, so
        /// comparisons treat them all as that option.
        /// </summary>
        public enum HorizontRotation
        {
            TextCenterPoint,
            TextMiddlePointOnLine,
            // Names the sewer planning labels use: a 180° turn about the text centre.
            None = TextCenterPoint,
            TotalyReverse = TextCenterPoint,
            ParallelToTangent = TextCenterPoint,
            AntiParallelToTangent = TextCenterPoint
        }

        /// <summary>
        /// MiddleLeft has the same value as LeftMiddle, and the switches handle it through the
        /// LeftMiddle case.
        /// </summary>
        public enum TextAlignment
        {
            TopLeft,
            TopRight,
            BottomRight,
            BottomLeft,
            TopMiddle,
            RightMiddle,
            BottomMiddle,
            LeftMiddle,
            MiddleCenter,
            MiddleLeft = LeftMiddle
        }

        public static void AlignWithVector(this IEnumerable<MText> texts, Point2d position, Vector2d direction, MTextParameters parameters)
        {
            // Align alone would be faster - will not work with mucltiple
            Func<TextAlignment, double, double, double> calcAlignment = (alignment, width, desiredDelta) =>
            {
                // Turns a text's running offset into its X shift. Right alignments add the text's
                // padded width and middle ones add half of it, which balances the width or half
                // width that the placement routine's anchor vector subtracts for those alignments.
                double delta = 0d;

                switch (alignment)
                {
                    case TextAlignment.TopLeft:
                    case TextAlignment.BottomLeft:
                    case TextAlignment.LeftMiddle:
                        delta = desiredDelta;
                        break;
                    case TextAlignment.TopRight:
                    case TextAlignment.BottomRight:
                    case TextAlignment.RightMiddle:
                        delta = desiredDelta + width;
                        break;
                    // Deltas e.g. for differently sized font
                    case TextAlignment.TopMiddle:
                    case TextAlignment.BottomMiddle:
                    case TextAlignment.MiddleCenter:
                        delta = desiredDelta + (width / 2);
                        break;

                }

                return delta;
            };

            // Measures the width of the text's current extents plus half its height, which gives
            // spacing between neighbours; e.g. extents 10 wide and 2 high give 11. The measurement
            // is taken before placement resets the rotation.
            Func<MText, double> widthWithPadding = (t) =>
            {
                var w = t.GeometricExtents.MaxPoint.X - t.GeometricExtents.MinPoint.X;
                var h = t.GeometricExtents.MaxPoint.Y - t.GeometricExtents.MinPoint.Y;

                return w + h * 0.5;
            };

            var totalWidths = texts.Sum(x => widthWithPadding(x));

            double delta = 0d;

            // Sets the run's start offset: zero for left, the whole padded width for right and
            // half of it for middle. It is negated below, so with widths 11, 5 and 4 and
            // MiddleCenter the texts get offsets -10, 1 and 6.
            switch (parameters.TextAlignment)
            {
                case TextAlignment.TopLeft:
                case TextAlignment.BottomLeft:
                case TextAlignment.LeftMiddle:
                    delta = 0;
                    break;
                case TextAlignment.TopRight:
                case TextAlignment.BottomRight:
                case TextAlignment.RightMiddle:
                    delta = totalWidths;
                    break;
                // Deltas e.g. for differently sized font
                case TextAlignment.TopMiddle:
                case TextAlignment.BottomMiddle:
                case TextAlignment.MiddleCenter:
                    delta = (totalWidths / 2);
                    break;

            }

            delta = -delta;
            // Each text gets the current offset, which then grows by that text's padded width, so
            // the texts follow in enumeration order along the direction.
            foreach (var t in texts)
            {
                var w = widthWithPadding(t);

                var deltaX = calcAlignment(parameters.TextAlignment, w, delta);
                AlignWithVectorInternal(t, position, direction, parameters, deltaX);
                delta += w;
            }
        }

        /// <summary>
        /// Places a single text with no running offset, so its anchor point lands on position.
        /// </summary>
        public static void AlignWithVector(this MText text, Point2d position, Vector2d direction, MTextParameters parameters)
        {
            AlignWithVectorInternal(text, position, direction, parameters, 0);
        }

        /// <summary>
        /// Works in a local frame. The text is reset to rotation 0 and located so the chosen anchor
        /// sits at (deltaX, 0). One matrix then optionally flips it, rotates it by the direction's
        /// angle about the origin and moves it to position.
        /// </summary>
        static void AlignWithVectorInternal(MText text, Point2d position, Vector2d direction, MTextParameters parameters, double deltaX)
        {
            var xAxis = new Vector2d(1d, 0);

            // Only angles beyond ±90 degrees cause a flip, so a direction at 135° is flipped while
            // one at 45° is not.
            var degAngle = xAxis.GetAngleDeg(direction);
            var angle = MyUtilities.Helpers.Calculations.DegreesToRadians(degAngle);

            // Rotate test
            bool needsRotation = false;
            if (parameters.RotateToKeepHorizont)
            {
                if (degAngle > 90 || degAngle < -90)
                    needsRotation = true;
            }

            // Rotation is reset before the extents are measured, so the width and height are those
            // of the unrotated text.
            text.Rotation = 0;
            var bounds = text.GeometricExtents;
            var width = bounds.MaxPoint.X - bounds.MinPoint.X;
            var height = bounds.MaxPoint.Y - bounds.MinPoint.Y;

            var vec = GetTextAlignmentVector(width, height, parameters.TextDelta, parameters.TextAlignment);

            // The location is the negated anchor vector plus the X offset; e.g. TopRight with
            // width 8, zero TextDelta and zero deltaX gives (-8, 0).
            text.Location = (vec.Negate().Add(new Vector2d(deltaX, 0)).GetAsPoint().GetAsPoint3d()).ToCADPoint();

            // Starts as the identity transform, a displacement by the zero vector; each
            // PreMultiplyBy step then applies after the ones before it.
            var matrix = Matrix3d.Displacement(default(Vector3d));

            // Rotate for an angle if text is going from 270 -> 90 (to keep text horizontal)
            if (needsRotation)
            {
                // For TextMiddlePointOnLine, the location's Y becomes height minus Y before the
                // flip; e.g. a TopLeft text at Y 0 with height 2 moves to Y 2.
                if (parameters.RotationType == HorizontRotation.TextMiddlePointOnLine)
                {
                    var tempLocation = text.Location;
                    text.Location = new Point3d(tempLocation.X, -tempLocation.Y + height, tempLocation.Z);
                }

                // The pivot sits deltaX to the left of the text's centre. The half-turn therefore
                // shifts the text back along X by twice deltaX, which mirrors the offsets of a run
                // and reverses its order.
                var centerRotation = new Point3d(text.Location.X + width / 2 - deltaX, text.Location.Y - height / 2, text.Location.Z);
                matrix = matrix.PreMultiplyBy(Matrix3d.Rotation(Math.PI, Vector3d.ZAxis, centerRotation));
            }

            matrix = matrix.PreMultiplyBy(Matrix3d.Rotation(angle, Vector3d.ZAxis, new Point3d()));
            matrix = matrix.PreMultiplyBy(Matrix3d.Displacement(position.GetAsPoint3d().GetAsVector().ToCADVector()));

            text.TransformBy(matrix);
        }

        /// <summary>
        /// Returns the vector from the text's location to the requested anchor in the unrotated
        /// box, with X running 0..width and Y running 0..-height. TextDelta puts top anchors that
        /// far above the top edge and bottom anchors that far below the bottom edge, so the text
        /// sits that far from the line; middle-row anchors ignore it.
        /// </summary>
        static Vector2d GetTextAlignmentVector(double width, double height, double delta, TextAlignment align)
        {
            var halfW = width / 2;
            var halfH = height / 2;

            var v = new Vector2d();
            double deltaAlign = 0;

            switch (align)
            {
                case TextAlignment.TopLeft:
                    deltaAlign = delta;
                    break;
                case TextAlignment.TopRight:
                    v = new Vector2d(width, 0);
                    deltaAlign = delta;
                    break;
                case TextAlignment.BottomRight:
                    v = new Vector2d(width, -height);
                    deltaAlign = -delta;
                    break;
                case TextAlignment.BottomLeft:
                    v = new Vector2d(0, -height);
                    deltaAlign = -delta;
                    break;
                // Deltas e.g. for differently sized font
                case TextAlignment.TopMiddle:
                    v = new Vector2d(halfW, 0);
                    deltaAlign = delta;
                    break;
                case TextAlignment.RightMiddle:
                    v = new Vector2d(width, -halfH);
                    break;
                case TextAlignment.BottomMiddle:
                    v = new Vector2d(halfW, -height);
                    deltaAlign = -delta;
                    break;
                case TextAlignment.LeftMiddle:
                    v = new Vector2d(0, -halfH);
                    break;
                case TextAlignment.MiddleCenter:
                    v = new Vector2d(halfW, -halfH);
                    break;
            }

            v = v.Add(new Vector2d(0, deltaAlign));

            return v;
        }


        /// <summary>
        /// Returns the zero-based line of the contents. An index out of range gives null, empty
        /// contents give one empty line, and formatting codes other than the line break stay in the
        /// text.
        /// </summary>
        public static string GetTextInLine(this MText t, int lineIndex)
        {
            string result = null;
            var text = t.Contents.Replace(CADMTextHelper.NewlineCharacter, "\n");
            var lines = text.Split(new[] { '\n' }, StringSplitOptions.None);

            if (lineIndex >= 0 && lineIndex < lines.Length)
                result = lines[lineIndex];

            return result;
        }
    }

}
