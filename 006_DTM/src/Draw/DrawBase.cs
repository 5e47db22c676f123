/*
 * Defines the operations every DTM renderer provides (draw, flip an edge, save and restore drawing
 * state) and the triangle-edge helpers the renderers share for flipping. A flip calls these
 * helpers in order. GetEdgeByPoint picks the edge near the click, DoesTriangleContainsEdge finds
 * the triangles that use it, GetNewEdge builds the opposite diagonal from GetDifferentPoint, and
 * ChangeTrianglePoints rewrites each triangle. Triangles and edges are matched by vertex index
 * only, in either direction, and the helpers edit the triangle objects in place.
 */
using DTM.DTM;
using DTM.Save;
using System;
using Teigha.Geometry;
using Utility;

namespace DTM.Draw
{
    public abstract class DrawBase
    {
        // --- ÖFFENTLICHE ABSTRAKTE METHODEN ---
        public abstract void Draw(DtmObject dtmObject);

        public abstract void FlipEdge(DtmObject dtmObject, Point2d clickPoint, long handle);

        /// <summary>
        /// GetMemento writes the renderer's drawing state, such as entity handles, into the memento
        /// and SetMemento reads it back, so both must use the same memento fields.
        /// </summary>
        public abstract void GetMemento(MementoDtmObject memento);

        public abstract void SetMemento(MementoDtmObject memento);

        // --- GESCHÜTZTE METHODEN ---
        protected bool DoesTriangleContainsEdge(TriangleDtm triangle, EdgeDtm edge)
        {
            // Tests the three sides P0-P1, P1-P2 and P2-P0 first in the edge's direction and then
            // reversed, so an edge stored either way round matches.
            if (triangle.P0 == edge.P1 && triangle.P1 == edge.P2)
            {
                return true;
            }
            else if (triangle.P1 == edge.P1 && triangle.P2 == edge.P2)
            {
                return true;
            }
            else if (triangle.P2 == edge.P1 && triangle.P0 == edge.P2)
            {
                return true;
            }
            else if (triangle.P0 == edge.P2 && triangle.P1 == edge.P1)
            {
                return true;
            }
            else if (triangle.P1 == edge.P2 && triangle.P2 == edge.P1)
            {
                return true;
            }
            else if (triangle.P2 == edge.P2 && triangle.P0 == edge.P1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the flipped diagonal, which joins the vertex of triangle1 that is not on edge
        /// with the matching vertex of triangle2. For example, triangles (A,B,C) and (B,A,D)
        /// sharing A-B give C-D. Both triangles must contain edge, or GetDifferentPoint throws.
        /// </summary>
        protected EdgeDtm GetNewEdge(TriangleDtm triangle1, TriangleDtm triangle2, EdgeDtm edge, DtmObject dtmObject)
        {
            int p1 = GetDifferentPoint(triangle1, edge);
            int p2 = GetDifferentPoint(triangle2, edge);

            EdgeDtm newEdge = new EdgeDtm(dtmObject.Vertices[p1], dtmObject.Vertices[p2], p1, p2);
            return newEdge;
        }

        // Find which point in the triangle is the not identical (with other triangle)
        protected int GetDifferentPoint(TriangleDtm triangle, EdgeDtm edge)
        {
            // Uses the same six side checks as DoesTriangleContainsEdge and returns the corner
            // left over; an edge that is not a side of the triangle reaches the exception.
            if (triangle.P0 == edge.P1 && triangle.P1 == edge.P2)
            {
                return triangle.P2;
            }
            else if (triangle.P1 == edge.P1 && triangle.P2 == edge.P2)
            {
                return triangle.P0;
            }
            else if (triangle.P2 == edge.P1 && triangle.P0 == edge.P2)
            {
                return triangle.P1;
            }
            else if (triangle.P0 == edge.P2 && triangle.P1 == edge.P1)
            {
                return triangle.P2;
            }
            else if (triangle.P1 == edge.P2 && triangle.P2 == edge.P1)
            {
                return triangle.P0;
            }
            else if (triangle.P2 == edge.P2 && triangle.P0 == edge.P1)
            {
                return triangle.P1;
            }
            throw new Exception("Bad triangle!");
        }

        /// <summary>
        /// Turns one triangle around edge into a triangle around newEdge by overwriting two corner
        /// slots, both index and coordinates, with newEdge's ends. first chooses which end of the
        /// old edge the triangle keeps, so the two calls must pass opposite values. Example: with
        /// edge A-B and newEdge C-D, (A,B,C) with true becomes (A,C,D), and (B,A,D) with false
        /// becomes (B,C,D).
        /// </summary>
        protected void ChangeTrianglePoints(TriangleDtm triangle, EdgeDtm edge, EdgeDtm newEdge, bool first)
        {
            if (triangle.P0 == edge.P1 && triangle.P1 == edge.P2)
            {
                if (first)
                {
                    triangle.P1 = newEdge.P1;
                    triangle.P2 = newEdge.P2;
                    triangle.Point1 = newEdge.Point1;
                    triangle.Point2 = newEdge.Point2;
                }
                else
                {
                    triangle.P0 = newEdge.P1;
                    triangle.P2 = newEdge.P2;
                    triangle.Point0 = newEdge.Point1;
                    triangle.Point2 = newEdge.Point2;
                }
            }
            else if (triangle.P1 == edge.P1 && triangle.P2 == edge.P2)
            {
                if (first)
                {
                    triangle.P0 = newEdge.P1;
                    triangle.P2 = newEdge.P2;
                    triangle.Point0 = newEdge.Point1;
                    triangle.Point2 = newEdge.Point2;
                }
                else
                {
                    triangle.P0 = newEdge.P1;
                    triangle.P1 = newEdge.P2;
                    triangle.Point0 = newEdge.Point1;
                    triangle.Point1 = newEdge.Point2;
                }
            }
            else if (triangle.P2 == edge.P1 && triangle.P0 == edge.P2)
            {
                if (first)
                {
                    triangle.P0 = newEdge.P1;
                    triangle.P1 = newEdge.P2;
                    triangle.Point0 = newEdge.Point1;
                    triangle.Point1 = newEdge.Point2;
                }
                else
                {
                    triangle.P1 = newEdge.P1;
                    triangle.P2 = newEdge.P2;
                    triangle.Point1 = newEdge.Point1;
                    triangle.Point2 = newEdge.Point2;
                }
            }
            else if (triangle.P0 == edge.P2 && triangle.P1 == edge.P1)
            {
                if (!first)
                {
                    triangle.P1 = newEdge.P1;
                    triangle.P2 = newEdge.P2;
                    triangle.Point1 = newEdge.Point1;
                    triangle.Point2 = newEdge.Point2;
                }
                else
                {
                    triangle.P0 = newEdge.P1;
                    triangle.P2 = newEdge.P2;
                    triangle.Point0 = newEdge.Point1;
                    triangle.Point2 = newEdge.Point2;
                }
            }
            else if (triangle.P1 == edge.P2 && triangle.P2 == edge.P1)
            {
                if (!first)
                {
                    triangle.P0 = newEdge.P1;
                    triangle.P2 = newEdge.P2;
                    triangle.Point0 = newEdge.Point1;
                    triangle.Point2 = newEdge.Point2;
                }
                else
                {
                    triangle.P0 = newEdge.P1;
                    triangle.P1 = newEdge.P2;
                    triangle.Point0 = newEdge.Point1;
                    triangle.Point1 = newEdge.Point2;
                }
            }
            else if (triangle.P2 == edge.P2 && triangle.P0 == edge.P1)
            {
                if (!first)
                {
                    triangle.P0 = newEdge.P1;
                    triangle.P1 = newEdge.P2;
                    triangle.Point0 = newEdge.Point1;
                    triangle.Point1 = newEdge.Point2;
                }
                else
                {
                    triangle.P1 = newEdge.P1;
                    triangle.P2 = newEdge.P2;
                    triangle.Point1 = newEdge.Point1;
                    triangle.Point2 = newEdge.Point2;
                }
            }
            else
                throw new Exception("Bad triangle!");
        }

        protected int GetEdgeByPoint(DtmObject dtmObject, Point2d clickPoint)
        {
            // Returns the first edge in array order whose distance to the click is below about one
            // drawing unit, which need not be the nearest one; if no edge is that close, the
            // method throws.
            double minDistance = 1.000001;
            for (int i = 0; i < dtmObject.EdgesArray.Length; i++)
            {
                if (Helper.DistanceFromPointToLineSegment(dtmObject.EdgesArray[i].Point1.ToPoint2d_Em(), dtmObject.EdgesArray[i].Point2.ToPoint2d_Em(), clickPoint) < minDistance)
                {
                    return i;
                }
            }
            throw new Exception("Did not find selected edge!");
        }
    }
}
