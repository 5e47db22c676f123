/*
 * Wraps an arc shape for drawing and lookup. Its geometry lives in an IArcParameter, either
 * angle-based or depth-based, which holds point offsets relative to a start point. The start point
 * itself is looked up by name and side through the entry. Refresh places the parameter at the
 * current start point and then copies back the end point, interpolated points and length; the
 * constructor and EditArc both finish by calling it. ArcAngleParameters and ArcDepthParameters
 * both begin their interpolated points one step past the start point, so drawing, labelling and
 * GetPoints add the start point from the entry.
 */
using System;
using System.Collections.Generic;
using Profiler;
using Profiler.Drawing;
using Profiler.Settings;
using Format066Holder;
using Profiler.Select;
using Profiler.Enums;

namespace Profiler.Construction
{
    public class Arc : ConstructionObjectSimple, IArcData, IActionData
    {
        private int numberOfPoints;

        public Arc(ArcData data, Entry entry, ID id)
        {
            myEntry = entry;
            name = data.Name;
            startPoint = data.FromPoint;
            prefix = data.Prefix;
            side = data.Side;
            numberOfPoints = data.NumberOfPoints;
            ArcParameter = data.Parameter;
            draw = label = true;
            myId = id;

            // Runs last so that the parameter's points sit at the start point before any bounds or
            // drawing use them. For ArcDepthParameters this is the first time the points are
            // placed at all.
            Refresh();
        }

        /// <summary>
        /// The bounds come from the parameter's MinPoint and MaxPoint, which its Refresh recomputes
        /// over the interpolated points only.
        /// </summary>
        internal double MinX
        {
            get
            {
                return ArcParameter.MinPoint.X;
            }
        }

        internal double MinY
        {
            get
            {
                return ArcParameter.MinPoint.Y;
            }
        }

        internal double MaxX
        {
            get
            {
                return ArcParameter.MaxPoint.X;
            }
        }

        internal double MaxY
        {
            get
            {
                return ArcParameter.MaxPoint.Y;
            }
        }

        /// <summary>
        /// Keeps the name, side and start point. numberOfPoints is only stored for the
        /// NumberOfPoints getter; the actual point list comes from the new parameter object.
        /// </summary>
        public void EditArc(ArcData data)
        {
            numberOfPoints = data.NumberOfPoints;
            ArcParameter = data.Parameter;
            Refresh();
        }

        #region IArc2 Members
        public List<Point2D> InterpolatedPoints { get; private set; }

        public IArcParameter ArcParameter { get; private set; }

        public virtual Point2D ArcPoint { get; private set; }

        public override void Refresh()
        {
            // The parameter must be placed first, because the end point, point list and length
            // read below all come from it.
            ArcParameter.Refresh(myEntry.GetPoint(startPoint, side).Position);
            ArcPoint = ArcParameter.EndPoint;
            InterpolatedPoints = ArcParameter.InterpolatedPoints;
            ObjectLenght = ArcParameter.ArcLenght;
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public string Prefix
        {
            get
            {
                return prefix;
            }
        }

        public int NumberOfPoints
        {
            get
            {
                return numberOfPoints;
            }
        }

        public DisplaySide Side
        {
            get
            {
                return side;
            }
        }

        public string StartPoint
        {
            get
            {
                return startPoint;
            }
        }

        public bool Drawed
        {
            get
            {
                return draw;
            }
        }

        public bool Label
        {
            get
            {
                return label;
            }
        }

        public double Lenght
        {
            get
            {
                return ObjectLenght;
            }
        }

        /// <summary>
        /// Flattens the parameter into an array. Angle arcs give [radius, start degrees, end
        /// degrees, 1 for convex or -1 otherwise]; depth arcs give [chord length, depth]. Any other
        /// parameter type throws.
        /// </summary>
        public double[] Parameters
        {
            get
            {
                double[] result = null;

                if (ArcParameter is ArcAngleParameters)
                {
                    ArcAngleParameters parameters = (ArcAngleParameters)ArcParameter;
                    result = new double[4];
                    result[0] = parameters.Radius;
                    result[1] = parameters.StartAngle.Degrees;
                    result[2] = parameters.EndAngle.Degrees;
                    result[3] = parameters.TypeOfArc == ArcType.CONVEX ? 1 : -1;
                }
                else if (ArcParameter is ArcDepthParameters)
                {
                    ArcDepthParameters parameters = (ArcDepthParameters)ArcParameter;
                    result = new double[2];
                    result[0] = parameters.Lenght;
                    result[1] = parameters.Depth;
                }
                else
                    throw new Exception();

                return result;
            }
        }
        #endregion

        public override double GetLenght()
        {
            return ObjectLenght;
        }

        public ID MyId { get { return myId; } }

        public override void Draw(IDrawer drawer)
        {
            if (draw)
                Draw(drawer, AppSettings.Arc);
        }

        public override void DrawLabel(IDrawer drawer)
        {
            if (!label) return;

            double x = 0, y = 0;
            // num counts the polyline's vertices, the start point included. With an odd num the
            // middle vertex is used: 4 interpolated points give num 5 and first 1, and
            // InterpolatedPoints[1] is vertex 2 of 0..4. With an even num the midpoint of the
            // middle segment is used: 3 points give num 4 and the midpoint of vertices 1 and 2.
            // With 1 point, first is 0 and the start point serves as p1.
            int num = InterpolatedPoints.Count + 1;

            int first = num / 2 - 1;

            bool isEven = false;

            if (num % 2 == 0) isEven = true;

            if (!isEven)
            {
                Point2D p1 = InterpolatedPoints[first];
                x = p1.X;
                y = p1.Y;
            }
            else
            {
                Point2D p1 = first == 0 ? myEntry.GetPoint(startPoint, side).Position : InterpolatedPoints[first - 1];
                Point2D p2 = InterpolatedPoints[first];
                x = (p1.X + p2.X) / 2;
                y = (p1.Y + p2.Y) / 2;
            }

            drawer.DrawString(x, y, name, AppSettings.Arc, side);
        }

        /// <summary>
        /// Draws consecutive segments from the start point through each interpolated point, so n
        /// points give n segments. Draw(IDrawer) calls this with AppSettings.Arc only when the draw
        /// flag is set.
        /// </summary>
        public void Draw(IDrawer drawer, IStyle style)
        {
            Point2D current = myEntry.GetPoint(startPoint, side).Position;
            foreach (var item in InterpolatedPoints)
            {
                drawer.DrawLine(current.X, current.Y, item.X, item.Y, style, side);
                current = item;
            }
        }
        /// <summary>
        /// Returns a new list holding the start point followed by the interpolated points, sized
        /// exactly to that count.
        /// </summary>
        public override List<Point2D> GetPoints()
        {
            List<Point2D> result = new List<Point2D>(InterpolatedPoints.Count + 1);
            result.Add(myEntry.GetPoint(startPoint, side).Position);
            result.AddRange(InterpolatedPoints);
            return result;
        }
        internal void SetDrawAndLabel(bool draw, bool label)
        {
            this.draw = draw;
            this.label = label;
        }
        /// <summary>
        /// Removes the arc from the polylines that refer to it before removing the arc itself from
        /// the entry.
        /// </summary>
        internal void Delete()
        {
            myEntry.RemoveObjectFromPolylines(myId);
            myEntry.RemoveArc(myId);
        }
    }
}
