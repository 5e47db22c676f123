/*
 * Builds a three-vertex arrow in a polyline: a constant-width tail followed by a head that tapers
 * to zero width. CreateArrow clears the polyline, lays the vertices out along the alignment from a
 * zero origin, reverses them for Against and shifts them to the anchor point. CreateArrowAndAlign
 * measures the unrotated width of an MText, lets CreateArrow start the arrow at the text location,
 * then shifts those vertices beside the text and rewrites them. ArrowParameters holds the lengths,
 * widths and direction that both methods read.
 */
using MyUtilities.Geometry;
using System;
using Teigha.DatabaseServices;
using System.Collections.Generic;

namespace CadPlugin.Common
{
    public static class CADArrowHelper
    {
        /// <summary>
        /// With Right the arrow starts at location, with Left it ends there, and with Middle it is
        /// centred on it. Example: Tail 8, Head 2, alignment (1,0), location (10,0), Middle, Along:
        /// offset -5 gives vertices (5,0), (13,0), (15,0).
        /// </summary>
        public static void CreateArrow(Polyline arrow, Point2d location, Vector2d alignment, ArrowParameters pars, ArrowPositionPoint alignmentPosition)
        {
            //remove all vertices from polyline
            while (arrow.NumberOfVertices > 0)
                arrow.RemoveVertexAt(0);

            //calculate vectors
            Vector2d unitVectorAlignment = alignment.GetUnitVector();
            double totalLength = pars.TailLength + pars.HeadLength;

            //move location based on alignment position
            Vector2d offsetPoint = new Vector2d();
            switch (alignmentPosition)
            {
                case ArrowPositionPoint.Left:
                    offsetPoint = offsetPoint.Add(unitVectorAlignment.Multiply(totalLength).Negate());
                    break;
                case ArrowPositionPoint.Right:
                    break;
                case ArrowPositionPoint.Middle:
                    offsetPoint = offsetPoint.Add(unitVectorAlignment.Multiply(totalLength / 2).Negate());
                    break;
            }
            
            //create list of node points for arrow
            List<Point2d> pointsArrow = new List<Point2d>();
            pointsArrow.Add(new Point2d());
            // For Along the tail covers the first TailLength, so the head fills the last
            // HeadLength.
            pointsArrow.Add(new Point2d().Add(unitVectorAlignment.Multiply(pars.Direction == ArrowDirection.Against ? pars.HeadLength : pars.TailLength)));
            pointsArrow.Add(new Point2d().Add(unitVectorAlignment.Multiply(totalLength)));
            // For Against the middle point is placed at HeadLength before the order is reversed.
            // Widths are assigned by index further down, so vertex 0 always gets TailWidth and
            // vertex 1 always gets HeadWidth.
            if (pars.Direction == ArrowDirection.Against)
                pointsArrow.Reverse();

            //add offset (move to location)
            offsetPoint = offsetPoint.Add(location.GetAsVector());
            // The points were built around a zero origin, so each gets the anchor shift plus the
            // location vector.
            pointsArrow[0] = pointsArrow[0].Add(offsetPoint);
            pointsArrow[1] = pointsArrow[1].Add(offsetPoint);
            pointsArrow[2] = pointsArrow[2].Add(offsetPoint);

            //add points to polyline
            arrow.AddVertexAt(0, CADGraphicsConverter.ToCADPoint(pointsArrow[0]), 0, pars.TailWidth, pars.TailWidth);
            // Start width HeadWidth and end width 0 taper the segment to the last vertex into the
            // head, while vertex 0 draws the tail at constant TailWidth.
            arrow.AddVertexAt(1, CADGraphicsConverter.ToCADPoint(pointsArrow[1]), 0, pars.HeadWidth, 0);
            arrow.AddVertexAt(2, CADGraphicsConverter.ToCADPoint(pointsArrow[2]), 0, 0, 0);
        }

        /// <summary>
        /// Right positions start after the text width, Left positions end before the text, and Top,
        /// Middle and Bottom step across the alignment by 0, half or a full text height. Example:
        /// text at (0,0), height 2, width 10, alignment (1,0), Tail 3, Head 1, RightMiddle, Along:
        /// offset (10.6,-1) gives vertices (10.6,-1), (13.6,-1), (14.6,-1).
        /// </summary>
        public static void CreateArrowAndAlign(Polyline arrow, MText text, Vector2d alignment, ArrowParameters pars, ArrowPositionText alignmentPosition)
        {
            //remove all vertices from polyline
            while (arrow.NumberOfVertices > 0)
                arrow.RemoveVertexAt(0);

            //define arrow parameters
            Vector2d vectorNormalToAlignment = alignment.GetAs3d().CrossProduct(new Vector3d(0, 0, 1)).GetAs2d();
            // Crossing the alignment with +Z turns it clockwise, so alignment (1,0) gives (0,-1)
            // here.
            Vector2d unitVectorTextHeight = vectorNormalToAlignment.GetUnitVector();
            Vector2d unitVectorAlignment = alignment.GetUnitVector();
            double totalLength = pars.TailLength + pars.HeadLength;
            double textHeight = text.TextHeight;
            double textLength = 0;

            //calculate text length
            double textRotation = text.Rotation;
            // Rotation is zeroed while the extents are read, so the X span is the width of the
            // text itself rather than of its rotated box; it is then restored.
            text.Rotation = 0;
            textLength = text.GeometricExtents.MaxPoint.X - text.GeometricExtents.MinPoint.X;
            text.Rotation = textRotation;

            //create arrow
            CreateArrow(arrow, CADGraphicsConverter.FromCADPoint(text.Location).GetAs2d(), alignment, pars, ArrowPositionPoint.Right);
            Vector2d offsetPoint = new Vector2d();
            // Every placement keeps a gap of 0.3 text height from the text: back along the
            // alignment on the left side, forward along it on the right side.
            offsetPoint = offsetPoint.Add(unitVectorAlignment.Multiply(alignmentPosition >= ArrowPositionText.RightTop ? textHeight * 0.3 : -textHeight * 0.3));
            switch (alignmentPosition)
            {
                case ArrowPositionText.LeftTop:
                    offsetPoint = offsetPoint.Add(unitVectorAlignment.Multiply(totalLength).Negate());
                    break;
                case ArrowPositionText.LeftMiddle:
                    offsetPoint = offsetPoint.Add(unitVectorAlignment.Multiply(totalLength).Negate());
                    offsetPoint = offsetPoint.Add(unitVectorTextHeight.Multiply(textHeight / 2));
                    break;
                case ArrowPositionText.LeftBottom:
                    offsetPoint = offsetPoint.Add(unitVectorAlignment.Multiply(totalLength).Negate());
                    offsetPoint = offsetPoint.Add(unitVectorTextHeight.Multiply(textHeight));
                    break;
                case ArrowPositionText.RightTop:
                    offsetPoint = offsetPoint.Add(unitVectorAlignment.Multiply(textLength));
                    break;
                case ArrowPositionText.RightMiddle:
                    offsetPoint = offsetPoint.Add(unitVectorAlignment.Multiply(textLength));
                    offsetPoint = offsetPoint.Add(unitVectorTextHeight.Multiply(textHeight / 2));
                    break;
                case ArrowPositionText.RightBottom:
                    offsetPoint = offsetPoint.Add(unitVectorAlignment.Multiply(textLength));
                    offsetPoint = offsetPoint.Add(unitVectorTextHeight.Multiply(textHeight));
                    break;
            }

            //add offset (move to text aligment position)
            List<Point2d> pointsArrow = new List<Point2d>(3)
            {
                CADGraphicsConverter.FromCADPoint(arrow.GetPoint2dAt(0)),
                CADGraphicsConverter.FromCADPoint(arrow.GetPoint2dAt(1)),
                CADGraphicsConverter.FromCADPoint(arrow.GetPoint2dAt(2))
            };
            pointsArrow[0] = pointsArrow[0].Add(offsetPoint);
            pointsArrow[1] = pointsArrow[1].Add(offsetPoint);
            pointsArrow[2] = pointsArrow[2].Add(offsetPoint);

            //add points to polyline
            while (arrow.NumberOfVertices > 1)
                arrow.RemoveVertexAt(0);
            // One old vertex is kept while the shifted ones are appended after it and is removed
            // last, so the polyline never drops to zero vertices; widths match those set in
            // CreateArrow.
            arrow.AddVertexAt(1, CADGraphicsConverter.ToCADPoint(pointsArrow[0]), 0, pars.TailWidth, pars.TailWidth);
            arrow.AddVertexAt(2, CADGraphicsConverter.ToCADPoint(pointsArrow[1]), 0, pars.HeadWidth, 0);
            arrow.AddVertexAt(3, CADGraphicsConverter.ToCADPoint(pointsArrow[2]), 0, 0, 0);
            arrow.RemoveVertexAt(0);
        }

        /// <summary>
        /// Aligned and OnTheLeftMiddle share the value of LeftMiddle.
        /// </summary>
        public enum ArrowPositionText { LeftTop, LeftMiddle, LeftBottom, RightTop, RightMiddle, RightBottom, Aligned = LeftMiddle, OnTheLeftMiddle = LeftMiddle };
        public enum ArrowPositionPoint { Left, Right, Middle, OnMiddle = Middle };
        /// <summary>
        /// Forward and IntoTheTextFromLeft equal Along; Backwards and IntoTheTextFromRight equal
        /// Against.
        /// </summary>
        public enum ArrowDirection { Along, Against, Forward = Along, Backwards = Against, IntoTheTextFromLeft = Along, IntoTheTextFromRight = Against };
        public class ArrowParameters
        {
            public double TailLength { get; set; }
            public double HeadLength { get; set; }
            public double TailWidth { get; set; }
            public double HeadWidth { get; set; }
            public ArrowDirection Direction { get; set; }

            public ArrowParameters()
            {
                this.Direction = ArrowDirection.Along;
            }
            /// <summary>
            /// Lengths scale referenceLength and widths scale referenceWidth, e.g. reference 10
            /// with scale 0.8 gives TailLength 8. Direction is not set here, so it keeps the enum
            /// default, Along.
            /// </summary>
            public ArrowParameters(double referenceLength, double referenceWidth, double scaleTailLength, double scaleHeadLength, double scaleTailWidth, double scaleHeadWidth)
            {
                this.TailLength = referenceLength * scaleTailLength;
                this.TailWidth = referenceWidth * scaleTailWidth;
                this.HeadLength = referenceLength * scaleHeadLength;
                this.HeadWidth = referenceWidth * scaleHeadWidth;
            }
        }
    }
}
