/*
 * A straight construction line between two named points of an entry on one display side. Refresh
 * resolves both names through the entry, stores the length and slope angle, and orders the two
 * ends by X for Draw, DrawLabel and GetPoints. The cached end positions change only when Refresh
 * runs, which the constructor and EditLine both do.
 */
using Format066Holder;
using Profiler.Drawing;
using Profiler.Enums;
using Profiler.Settings;

namespace Profiler.Construction
{
    public class Line : ConstructionObjectSimple, ILineData
    {
        string endPoint;
        Point2D startPosition, endPosition;

        Angle angle;

        public Line(LineData data, Entry entry, ID id)
        {
            myEntry = entry;
            name = data.Name;  
            startPoint = data.StartPoint;
            endPoint = data.EndPoint;
            side = data.Side;
            draw = label = true;
            myId = id;

            Refresh();
        }

        /// <summary>
        /// Only the end names change here, while the name and side stay as they were.
        /// </summary>
        public void EditLine(LineData data)
        {
            startPoint = data.StartPoint;
            endPoint = data.EndPoint;
            Refresh();
        }

        public override void Refresh()
        {
            Point2D myPoint = myEntry.GetPoint(startPoint, side).Position;
            Point2D point = myEntry.GetPoint(EndPoint, side).Position;

            double angleInRad = 0;
            double length = 0;

            // The angle and length are measured from the start point toward the end point, before
            // the ends are swapped below.
            myPoint.SlopeToPoint(point, ref angleInRad, ref length);
            base.ObjectLenght = length;

            angle = Angle.CreateFromRadians(angleInRad);

            // The end with the smaller X goes first, and with equal X the given order stays.
            if (myPoint.X > point.X)
            {
                startPosition = point;
                endPosition = myPoint;
            }
            else
            {
                startPosition = myPoint;
                endPosition = point;
            }
        }

        public override void Draw(IDrawer drawer)
        {
            if (draw)
                Draw(drawer, AppSettings.Line);
        }

        public override void DrawLabel(IDrawer drawer)
        {
            if (!label)
                return;

            // The label sits at the midpoint of the two ends.
            double x = startPosition.X + endPosition.X;
            x /= 2;

            double y = startPosition.Y + endPosition.Y;
            y /= 2;

            drawer.DrawString(x, y, name, AppSettings.Line, side);
        }

        public void Draw(IDrawer drawer, IStyle style)
        {
            drawer.DrawLine(startPosition.X, startPosition.Y, endPosition.X, endPosition.Y, style, side);
        }

        public override double GetLenght() => ObjectLenght;

        public string Name => name;
        public DisplaySide Side => side;
        public string StartPoint => startPoint;
        public string EndPoint => endPoint;

        public double Lenght => ObjectLenght;
        public Angle LineSlope => angle;

        public bool Drawed => draw;
        public bool Label => label;

        public ID MyId => myId;

        public override List<Point2D> GetPoints() => new List<Point2D>() { startPosition, endPosition };

        internal void SetDrawAndLabel(bool draw, bool label)
        {
            this.draw = draw;
            this.label = label;
        }

        /// <summary>
        /// This matches by name only and does not compare sides.
        /// </summary>
        internal bool UsesPoint(string name)
        {
            if (startPoint == name || endPoint == name)
                return true;
            else return false;
        }

        internal void Delete()
        {
            // The line is taken out of any polylines before it is removed from the entry.
            myEntry.RemoveObjectFromPolylines(myId);
            myEntry.RemoveLine(myId);
        }
    }

    public class LineData : IActionData
    {
        public virtual string Name { get; set; }

        public virtual DisplaySide Side { get; set; }

        public virtual string StartPoint { get; set; }
        public virtual string EndPoint { get; set; }
    }
}
