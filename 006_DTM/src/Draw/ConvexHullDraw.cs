/*
 * Draws the convex outline of a DTM's vertices as a closed polyline on a layer named after the
 * DTM. Draw passes all vertices to ComputeConvexHull, a monotone-chain scan over the points sorted
 * by X. The scan builds an upper and a lower chain with the IsLeft turn test and joins them into
 * one ring. Draw then repeats the first point so the ring closes. Edge flipping and memento
 * storage do nothing for this view, so no state is kept between calls.
 */
using DTM.Save;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Utility;

namespace DTM.Draw
{
    public class ConvexHullDraw : DrawBase
    {
        public override void Draw(DtmObject dtmObject)
        {
            List<Point3d> convexHull = ComputeConvexHull(dtmObject.Vertices.Values.ToArray());
            // ComputeConvexHull returns the ring without repeating its start point; appending the
            // first point again closes the polyline.
            convexHull.Add(convexHull.First());

            Helper.DrawPolyline(convexHull, "123_DGM_Umring_Gelände_" + dtmObject.Name, Teigha.Colors.Color.FromRgb(204, 102, 204));
        }

        public override void FlipEdge(DtmObject dtmObject, Point2d clickPoint, long handle)
        {

        }

        public override void GetMemento(MementoDtmObject memento)
        {

        }

        public override void SetMemento(MementoDtmObject memento)
        {

        }

        private List<Point3d> ComputeConvexHull(Point3d[] inputPoints)
        {
            // Points are sorted only by X, and the two chains run left to right and then back. At
            // least two points are needed, because the first two and the last two entries are read
            // directly.
            Point3d[] sortedPoints = inputPoints.OrderBy(x => x.X).ToArray();
            List<Point3d> upperHull = new List<Point3d>();
            upperHull.Add(sortedPoints[0]);
            upperHull.Add(sortedPoints[1]);

            for (int i = 2; i < sortedPoints.Length; i++)
            {
                upperHull.Add(sortedPoints[i]);
                // Removes the middle of the last three points until they make a right turn (IsLeft
                // < 0), so left turns and collinear points leave the chain. Example: for (0,0),
                // (1,1), (2,0), IsLeft = 1*0 - 2*1 = -2, so (1,1) stays on the upper chain.
                while (upperHull.Count > 2)
                {
                    if(IsLeft(upperHull[upperHull.Count -3], upperHull[upperHull.Count - 2], upperHull[upperHull.Count - 1]) < 0)
                    {
                        break;
                    }
                    upperHull.RemoveAt(upperHull.Count - 2);
                }
            }

            List<Point3d> lowerHull = new List<Point3d>();
            lowerHull.Add(sortedPoints[sortedPoints.Length - 1]);
            lowerHull.Add(sortedPoints[sortedPoints.Length - 2]);

            // Runs the same scan from the right end back to the left, which yields the lower
            // chain.
            for (int i = sortedPoints.Length - 3; i >= 0; i--)
            {
                lowerHull.Add(sortedPoints[i]);
                while (lowerHull.Count > 2)
                {
                    if (IsLeft(lowerHull[lowerHull.Count - 3], lowerHull[lowerHull.Count - 2], lowerHull[lowerHull.Count - 1]) < 0)
                    {
                        break;
                    }
                    lowerHull.RemoveAt(lowerHull.Count - 2);
                }
            }
            // The lower chain starts at the rightmost point and ends at the leftmost one, and both
            // are already in the upper chain, so both are dropped before the chains are joined.
            lowerHull.RemoveAt(lowerHull.Count - 1);
            lowerHull.RemoveAt(0);
            upperHull.AddRange(lowerHull);
            return upperHull;
        }

        /// <summary>
        /// Brute-force variant: for every ordered pair (p1, p2) it adds the segment when no third
        /// point lies strictly left of p1→p2, which costs n³ IsLeft calls.
        /// </summary>
        private List<LineInfo3D> ComputeConvexHullSlow(Point3d[] inputPoints)
        {
            List<LineInfo3D> convexHullLines = new List<LineInfo3D>();
            foreach (var p1 in inputPoints)
            {
                foreach (var p2 in inputPoints)
                {
                    bool allInOneSide = true;
                    foreach (var p3 in inputPoints) 
                    { 
                        if(p3 != p1 && p3 != p2)
                        {
                            if(IsLeft(p1, p2, p3) > 0)  //left
                            {
                                allInOneSide = false;
                            }
                        }
                    }

                    if(allInOneSide)
                        convexHullLines.Add(new LineInfo3D(p1, p2));
                }
            }
            return convexHullLines;
        }

        /// <summary>
        /// Twice the signed area of triangle P0, P1, P2 in the XY plane, with Z ignored: positive
        /// when P2 lies left of the direction P0→P1, negative when right, zero when collinear.
        /// </summary>
        double IsLeft(Point3d P0, Point3d P1, Point3d P2)
        {
            return ((P1.X - P0.X) * (P2.Y - P0.Y) - (P2.X - P0.X) * (P1.Y - P0.Y));
        }
    }
}
