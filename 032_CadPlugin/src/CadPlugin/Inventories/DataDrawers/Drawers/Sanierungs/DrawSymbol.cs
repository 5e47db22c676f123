/*
 * Builds the small coloured marker that shows a pipe's or shaft's rehabilitation type: a letter
 * inside a square for pipes, or inside a circle for shafts. The marker's colour and letter both
 * come from ArtMassnahmeColors, and when the object has no Sanierung the KeineSanierung value is
 * used. Each part is first built centred on the origin, then moved to the object's centre, then
 * pushed sideways by MoveSymbolFromCenter so it sits clear of the pipe or shaft outline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CadPlugin.Common;
using CadPlugin.Inventories.Pipes;
using CadPlugin.Inventories.Shafts;
using Isybau2015.Isybau2015.Colors;
using MyUtilities.Geometry;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Matrix3d = Teigha.Geometry.Matrix3d;
using Point3d = MyUtilities.Geometry.Point3d;
using Vector3d = MyUtilities.Geometry.Vector3d;

namespace CadPlugin.Inventories.DataDrawers.Drawers.Sanierungs
{
    internal class DrawSymbol
    {
        /// <summary>
        /// Letter height shared by both markers; the frame size of each marker is derived from it.
        /// </summary>
        private static double TextHeight = 0.4;
        private static MText CreateTextOnCenter(TransactionData tr, string content, double textHeight)
        {
            var mText = tr.CreateEntity<MText>();
            mText.Contents = content;
            mText.TextHeight = textHeight;
            mText.Location = new Teigha.Geometry.Point3d(0, 0, 0);

            // The extents are measured while the text sits at the origin, so the rectangle's width
            // and height are the text's own size.
            var bounds = mText.GeometricExtents.ToRectangle();

            // Moving by minus half the width and plus half the height centres the measured box on
            // the origin, given that the box starts at the location and extends right and down.
            mText.TransformBy(Matrix3d.Displacement(new Teigha.Geometry.Vector3d(-bounds.Width / 2, bounds.Height / 2, 0)));

            return mText;
        }

        private static Polyline CreateBoundingSquareOnCenter(TransactionData tr, double side)
        {
            var halfSide = side / 2;

            // The corners run counter-clockwise from the top-left, and closing the polyline adds
            // the fourth side. For example, a side of 0.56 gives corners at ±0.28.
            Point3d[] pts = new Point3d[]
            {
                new Point3d(-halfSide, halfSide, 0),
                new Point3d(-halfSide, -halfSide, 0),
                new Point3d(halfSide, -halfSide, 0),
                new Point3d(halfSide, halfSide, 0),
            };

            var polyline = tr.CreateEntity<Polyline>();
            polyline.AddPoints(
                pts.Select(x => CADGraphicsConverter.ToCADPoint(x.GetAs2d())).ToArray());
            polyline.Closed = true;

            return polyline;
        }

        private static Circle CreateBoundingCircleOnCenter(TransactionData tr, double diameter)
        {
            var circle = tr.CreateEntity<Circle>();
            circle.Diameter = diameter;
            circle.Center = new Teigha.Geometry.Point3d(0, 0, 0);
            return circle;
        }

        private static void MoveSymbolFromCenter(IEnumerable<Entity> entities, double diameter, double symbolWidth, Teigha.Geometry.Vector3d directionVector)
        {
            // Crossing the flattened direction with Z gives the horizontal perpendicular on the
            // right-hand side of that direction. For example, direction (1,0,0) gives (0,-1,0).
            var zPerponDirection = CADGraphicsConverter.FromCADVector(directionVector.GetWithZ(0).CrossProduct(Teigha.Geometry.Vector3d.ZAxis)).GetUnitVector();

            var diag = symbolWidth * Math.Sqrt(2);
            var space = diag * 0.2;

            // The marker is treated as a square whose diagonal is the side times √2, plus a gap of
            // 20% of that diagonal. For a pipe marker of side 0.56, the diagonal is about 0.792
            // and the gap about 0.158, so the offset is about 0.554 plus half the diameter.
            var totalOffset = (diameter / 2) + space + diag / 2;

            var m = Matrix3d.Displacement(CADGraphicsConverter.ToCADVector(zPerponDirection.Multiply(totalOffset)));

            foreach (var i in entities)
                i.TransformBy(m);
        }


        public static IEnumerable<Entity> DrawPipeSymbol(TransactionData tr, Pipe pipe, bool useRadiusOffset, bool is3d = false)
        {
            // A pipe without a Sanierung falls back to KeineSanierung, so a colour and letter are
            // always returned.
            var artMassnahme = pipe.Abwasser.Sanierung?.ArtMassnahme ?? (int)Isybau2015.Constants.ArtMassnahme.KeineSanierung;
            var color = Color.FromColor(ArtMassnahmeColors.GetArtMassnahmeColor(artMassnahme, out char letter));

            // The square leaves a margin of 20% of the text height on each side: 0.4 + 2·0.08 =
            // 0.56.
            var boundingSquareSide = TextHeight + (2 * (TextHeight * 0.2));
            var mText = CreateTextOnCenter(tr, letter.ToString(), TextHeight);

            mText.Color = color;

            var square = CreateBoundingSquareOnCenter(tr, boundingSquareSide);
            
            square.Color = color;

            var ret = new List<Entity>() { mText, square };

            var pipeVector = pipe.StartPoint.GetVectorTo(pipe.EndPoint);
            var middlePipe = pipeVector.Multiply(0.5);
            // This is the horizontal midpoint of the pipe: the start point's XY plus half the pipe
            // vector's XY, with Z forced to zero.
            var v = new Point3d().Add(pipe.StartPoint.GetAsVector().GetWithZ(0).Add(middlePipe.GetWithZ(0)));
            var middleVector = v.GetAsVector();

            var p = CADGraphicsConverter.ToCADVector(middleVector);
            Matrix3d move = Teigha.Geometry.Matrix3d.Displacement(p);

            // In 3D the marker is also lifted to the pipe's mid height, which is the start Z plus
            // half the Z difference. Because both matrices are pure translations, the order in
            // which they are combined does not change the result.
            if (is3d)
            {
                var z = pipe.StartPoint.Z + middlePipe.Z;
                move = move.PreMultiplyBy(Teigha.Geometry.Matrix3d.Displacement(new Teigha.Geometry.Vector3d(0, 0, z)));
            }

            ret.ForEach(x => x.TransformBy(move));


            // Passing the pipe vector keeps the marker on the right side of the flow direction.
            // Passing zero instead of the diameter places it just clear of the pipe's centre line.
            MoveSymbolFromCenter(ret, useRadiusOffset ? pipe.Diameter : 0, boundingSquareSide, CADGraphicsConverter.ToCADVector(pipeVector));

            return ret;
        }

        public static IEnumerable<Entity> DrawShaftSymbol(TransactionData tr, Shaft shaft, bool is3d = false)
        {
            var artMassnahme = shaft.Abwasser.Sanierung?.ArtMassnahme ?? (int)Isybau2015.Constants.ArtMassnahme.KeineSanierung;
            var color = Color.FromColor(ArtMassnahmeColors.GetArtMassnahmeColor(artMassnahme, out char letter));

            // The circle's margin is 30% of the text height per side, giving a diameter of 0.4 +
            // 2·0.12 = 0.64.
            var boundingSquareSide = TextHeight + (2 * (TextHeight * 0.3));
            var mText = CreateTextOnCenter(tr, letter.ToString(), TextHeight);

            mText.Color = color;

            var boundingCircle = CreateBoundingCircleOnCenter(tr, boundingSquareSide);

            boundingCircle.Color = color;

            var midPoint = tr.CreateEntity<Circle>();
            // This second circle draws the shaft outline itself. It is placed separately later on
            // and is never offset with the marker.
            midPoint.Diameter = shaft.Radius * 2 *1;
            midPoint.Color = color;

            var ret = new List<Entity>() { mText, boundingCircle };

            // Only the shaft centre's XY is used here; height is added below when the drawing is
            // 3D.
            var shaftVectorZ = shaft.Center.GetAs2d().GetWithHeight(0).GetAsVector();

            var p = CADGraphicsConverter.ToCADVector(shaftVectorZ);
            Matrix3d move = Teigha.Geometry.Matrix3d.Displacement(p);

            // coverZ stays zero in 2D, so the outline circle lies at Z = 0 unless the drawing is
            // 3D.
            double coverZ = 0;
            if (is3d)
            {
                var z = shaft.Center.Z;
                coverZ = shaft.CoverPoint.Z;
                move = move.PreMultiplyBy(Teigha.Geometry.Matrix3d.Displacement(new Teigha.Geometry.Vector3d(0, 0, z)));
            }

            ret.ForEach(x => x.TransformBy(move));

            // The outline circle is centred on the shaft. In 3D it sits at cover height, while the
            // marker sits at the centre's Z.
            midPoint.Center = new Teigha.Geometry.Point3d(shaft.Center.X, shaft.Center.Y, coverZ);

            // With direction (1,1,0) the perpendicular is (1,-1,0), so the marker always moves
            // diagonally down and to the right. The outline diameter keeps it outside the shaft
            // circle.
            MoveSymbolFromCenter(ret, shaft.Radius * 2, boundingSquareSide, new Teigha.Geometry.Vector3d(1, 1, 0));

            // The outline circle is returned alongside the marker even though it was left out of
            // both moves above.
            return new List<Entity>() { mText, boundingCircle, midPoint };
        }

    }
}
