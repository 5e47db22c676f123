/*
 * Numbered, named level holding a list of points that AddPoint keeps in ascending X order.
 */
using System.Collections.Generic;

namespace Format066Holder
{
    public class Level066
    {
        public Level066(string name, int levelNumber)
            : this(name, levelNumber, new List<Point2D>())
        {
        }

        /// <summary>
        /// The given list is stored as it is, neither copied nor sorted, and AddPoint assumes it is
        /// already in X order.
        /// </summary>
        public Level066(string name, int levelNumber, List<Point2D> points)
        {
            this.Name = name;
            this.LevelNumber = levelNumber;
            this.Points = points;
        }

        public string Name { get; private set; }
        public int LevelNumber { get; private set; }
        public int NumberOfPoints { get { return Points.Count; } }
        public List<Point2D> Points { get; private set; }

        /// <summary>
        /// Inserts after any points with equal X; a point at or beyond the last X, or up to 1e-6
        /// below it, is appended. Example: with X values 1, 3, 5, adding X = 3 passes 1 and 3,
        /// stops at 5 and inserts at index 2.
        /// </summary>
        public void AddPoint(Point2D p)
        {
            int i = 0;
            if (Points.Count == 0)
            {
                Points.Add(p);
                return;
            }
            if (Points[0].X > p.X)
            {
                Points.Insert(0, p);
                return;
            }
            if (Points[Points.Count - 1].X <= p.X + 0.000001)
            {
                Points.Add(p);
                return;
            }
            i = 0;
            foreach (Point2D x in Points)
            {
                if (x.X > p.X)
                {
                    break;
                }
                i++;
            }
            Points.Insert(i, p);
        }

        public void ClearObjects()
        {
            Points.Clear();
        }

        public void AddObjects(List<Point2D> points)
        {
            foreach (Point2D p in points)
                AddPoint(p);
        }

        /// <summary>
        /// The same list as Points, not a copy.
        /// </summary>
        public List<Point2D> GetPoints()
        {
            return Points;
        }

    }
}
