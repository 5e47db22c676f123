/*
 * Represents an ordered chain of points, lines and arcs of an Entry, each named by ID together
 * with the side it lies on. Refresh resolves every ID and totals the pieces' own lengths plus the
 * straight gaps that join consecutive pieces, caching the sum returned by GetLenght. Draw walks
 * the same chain, drawing connecting segments and asking each piece to draw itself. Left-side
 * pieces are mirrored in X so both sides share one coordinate frame. GetPoints and
 * GetAbsolutePoints collect raw or mirrored positions, and PolylineData carries the name,
 * level-line number and ID list used to build or edit a polyline.
 */
using Format066Holder;
using Profiler.Drawing;
using Profiler.Enums;
using Profiler.Settings;
using System;
using System.Collections.Generic;

namespace Profiler.Construction
{
    public class Polyline : ConstructionObjectComplex, IPolylineData, IActionData
    {
        /// <summary>
        /// Level-line number taken from PolylineData and exposed as Level.
        /// </summary>
        int terrainLevel;
        /// <summary>
        /// Total length cached by Refresh; the constructor does not compute it, so it stays 0 until
        /// Refresh runs.
        /// </summary>
        double lenght;

        public Polyline(PolylineData data, Entry entry, ID id)
        {
            myEntry = entry;
            name = data.Name;
            // The list reference is shared with data, so removals through RemoveObjectIfUsed also
            // change data.ListOfObjects.
            Objects = data.ListOfObjects;
            terrainLevel = data.LevellineNumber;
            draw = label = true;
            myId = id;
        }

        internal void EditPolyline(PolylineData data)
        {
            Objects = data.ListOfObjects;
            terrainLevel = data.LevellineNumber;
            Refresh();
        }

        /// <summary>
        /// Ordered IDs; each names a point, line or arc and the side it is on.
        /// </summary>
        public List<ID> Objects { get; private set; }

        public override void Refresh()
        {
            // Lookup tries a point first, then a line, then an arc; an ID that resolves to none of
            // them throws.
            lenght = 0;
            Point2D lastPosition = null;
            foreach (ID item in Objects)
            {
                Point p;
                if ((p = myEntry.GetPoint(item.ObjectName, item.ObjectSide)) != null)
                {
                    // The position is copied so that mirroring does not alter the stored point.
                    Point2D pointPosition = new Point2D(p.Position);
                    if (item.ObjectSide == DisplaySide.LEFT)
                        pointPosition.X *= -1;
                    if (lastPosition != null)
                        lenght += lastPosition.DistanceToPoint(pointPosition);
                    lastPosition = pointPosition;
                }
                else
                {
                    Line l;
                    Arc a;
                    if ((l = myEntry.GetLine(item.ObjectName, item.ObjectSide)) != null)
                    {
                        // Example: after an end at (0,0), a right-side line from (3,4) to (6,4)
                        // adds its length 3 plus a gap of 5, and the chain continues from (6,4).
                        lenght += l.GetLenght();
                        var (lasPos, position) = ChainEnds(myEntry.GetPoint(l.StartPoint, l.Side).Position, myEntry.GetPoint(l.EndPoint, l.Side).Position, item.ObjectSide);
                        if (lastPosition != null)
                            lenght += lastPosition.DistanceToPoint(lasPos);
                        lastPosition = position;
                    }
                    else if ((a = myEntry.GetArc(item.ObjectName, item.ObjectSide)) != null)
                    {
                        lenght += a.GetLenght();
                        // After a right-side arc the chain continues from its ArcPoint, which is treated as
                        // the arc's end.
                        var (lasPos, position) = ChainEnds(myEntry.GetPoint(a.StartPoint, a.Side).Position, a.ArcPoint, item.ObjectSide);
                        if (lastPosition != null)
                            lenght += lastPosition.DistanceToPoint(lasPos);
                        lastPosition = position;
                    }
                    else
                        throw new Exception();
                }
            }
        }

        public override void Draw(IDrawer drawer)
        {
            if (!draw)
                return;

            Point2D lastPosition = null;
            foreach (ID item in Objects)
            {
                Point p;
                Line line;
                Arc arc;
                Point2D position;
                // Draw tries an arc first, then a point, then a line, whereas Refresh tries a
                // point first, so an ID that resolves to more than one kind is treated differently
                // here.
                if ((arc = myEntry.GetArc(item.ObjectName, item.ObjectSide)) != null)
                {
                    // For a left-side arc the pair comes back swapped, so the connector runs to
                    // the mirrored ArcPoint and arcPoint then holds the mirrored start point,
                    // where the chain continues.
                    var (point, arcPoint) = ChainEnds(myEntry.GetPoint(arc.StartPoint, arc.Side).Position, arc.ArcPoint, item.ObjectSide);
                    if (lastPosition != null)
                        drawer.DrawLine(lastPosition.X, lastPosition.Y, point.X, point.Y, AppSettings.Polyline);
                    arc.Draw(drawer, AppSettings.Polyline);
                    lastPosition = arcPoint;
                }
                else if ((p = myEntry.GetPoint(item.ObjectName, item.ObjectSide)) != null)
                {
                    position = new Point2D(p.Position);
                    if (item.ObjectSide == DisplaySide.LEFT)
                        position.X *= -1;

                    // Each point gets a marker at its mirrored position; the connector from the
                    // previous piece is drawn only when one exists.
                    drawer.DrawPoint(position.X, position.Y, AppSettings.Polyline);
                    if (lastPosition != null)
                    {
                        drawer.DrawLine(lastPosition.X, lastPosition.Y, position.X, position.Y, AppSettings.Polyline);
                        p.Draw(drawer, AppSettings.Polyline);
                    }
                    lastPosition = position;
                }
                else if ((line = myEntry.GetLine(item.ObjectName, item.ObjectSide)) != null)
                {
                    var (start, end) = ChainEnds(myEntry.GetPoint(line.StartPoint, line.Side).Position, myEntry.GetPoint(line.EndPoint, line.Side).Position, item.ObjectSide);

                    if (lastPosition != null)
                        drawer.DrawLine(lastPosition.X, lastPosition.Y, start.X, start.Y, AppSettings.Polyline);
                    // The line and arc draw themselves; the mirrored coordinates computed here
                    // only place the connectors.
                    line.Draw(drawer, AppSettings.Polyline);
                    lastPosition = end;
                }
                else
                    throw new Exception();
            }
        }

        /// <summary>
        /// A piece's start and end as the chain runs through it. A left-side piece is mirrored in X;
        /// mirroring reverses its direction, so start and end are swapped to keep the connector
        /// joining the nearer end (the chain joins a mirrored line at its right end and leaves from its left).
        /// </summary>
        private static (Point2D start, Point2D end) ChainEnds(Point2D start, Point2D end, DisplaySide side)
        {
            // Copies keep the caller's positions unchanged when X is negated.
            start = new Point2D(start);
            end = new Point2D(end);
            if (side != DisplaySide.LEFT)
                return (start, end);
            start.X *= -1;
            end.X *= -1;
            return (end, start);
        }

        public override void DrawLabel(IDrawer drawer)
        {
            // A polyline draws no label.
            return;
        }

        public override double GetLenght() { return lenght; }

        #region IPolylineData interface implementation
        public string Name { get { return name; } }
        public int Level { get { return terrainLevel; } }
        public bool Drawed { get { return draw; } }
        public bool Label { get { return label; } }
        public ID MyId { get { return myId; } }
        #endregion

        public List<Point2D> GetPoints()
        {
            // Positions are returned as GetPositionsOfObject gives them, with no mirroring or
            // reordering.
            List<Point2D> result = new List<Point2D>();

            foreach (ID id in Objects)
                foreach (Point2D point in myEntry.GetPositionsOfObject(id))
                {
                    result.Add(point);
                }

            return result;
        }

        public List<Point2D> GetAbsolutePoints()
        {
            List<Point2D> result = new List<Point2D>();

            foreach (ID id in Objects)
            {
                int side = id.ObjectSide == DisplaySide.LEFT ? -1 : 1;
                List<Point2D> points = myEntry.GetPositionsOfObject(id);
                if (side == -1)
                {
                    // Left-side positions are sorted by X in descending order before negation, so
                    // after mirroring they run in ascending X: X values 1 and 3 become 3, 1 and
                    // then -3, -1. Scaling by 10000 and truncating to int treats differences below
                    // 0.0001 as equal.
                    points.Sort(delegate (Point2D i1, Point2D i2)
                    {
                        return (int)(10000 * (i2.X - i1.X));
                    });
                }
                // Right-side positions keep the order GetPositionsOfObject gives them.
                foreach (Point2D point in points)
                    result.Add(new Point2D(side * point.X, point.Y));
            }

            return result;
        }

        internal void SetDrawAndLabel(bool draw, bool label)
        {
            this.draw = draw;
            this.label = label;
        }

        internal void RemoveObjectIfUsed(ID id)
        {
            bool contains = false;

            // Remove also uses Equals and removes only the first match, so duplicate IDs leave
            // later copies; the cached length is not refreshed here.
            foreach (ID item in Objects)
                if (item.Equals(id))
                {
                    contains = true;
                    break;
                }

            if (!contains) return;

            Objects.Remove(id);
        }

        internal void Delete()
        {
            // The Entry removes this polyline by its ID.
            myEntry.RemovePolyline(myId);
        }
    }

    /// <summary>
    /// Input for creating or editing a polyline: a name, the level-line number and the ordered
    /// piece IDs.
    /// </summary>
    public class PolylineData : IActionData
    {
        public virtual string Name { get; set; }
        public virtual int LevellineNumber { get; set; }
        public virtual List<ID> ListOfObjects { get; set; }
    }
}
