/*
 * Joins curves into one chain of points, with each handler starting from its own curve's vertices.
 * The caller runs rounds: IterationStart, then IsNextToEndPoint followed by AddNext, or
 * IsPreviousToStartPoint followed by AddPrevious, against other handlers, then IterationEnd. An
 * end that gains nothing in a round is marked single and never matches again. Completed becomes
 * true after a round in which neither end grew.
 */
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CadPlugin
{
    public class VerticesHandler
    {
        private bool startPointSingle;
        private bool endPointSingle;

        private bool startPointChanged;
        private bool endPointChanged;

        private bool invertedNext;
        private bool invertedPrevious;

        public List<Point3d> Points { get; private set; }

        public VerticesHandler(Curve c)
        {
            Points = new List<Point3d>();

            // For curves other than lines, points are taken at every whole parameter from 0 up to
            // the truncated EndParam; a polyline with EndParam 3 gives 4 points.
            int a = (int)c.EndParam;

            if (c is Line)
            {
                Points.Add(c.StartPoint);
                Points.Add(c.EndPoint);
            }
            else
            {
                for (int k = 0; k <= a; k++)
                    Points.Add(c.GetPointAtParameter(k));
            }

            startPointSingle = false;
            endPointSingle = false;
        }

        public Point3d StartPoint { get { return Points[0]; } }

        public Point3d EndPoint { get { return Points[Points.Count - 1]; } }

        public void IterationStart()
        {
            startPointChanged = false;
            endPointChanged = false;
        }

        public void IterationEnd()
        {
            if (!startPointChanged && !endPointChanged)
                Completed = true;
            else
                Completed = false;

            if (!startPointChanged)
                startPointSingle = true;

            if (!endPointChanged)
                endPointSingle = true;
        }

        /// <summary>
        /// A match against either end of v records whether v must be reversed, which AddNext relies
        /// on, so AddNext must follow a true result for the same v.
        /// </summary>
        public bool IsNextToEndPoint(VerticesHandler v)
        {
            if (endPointSingle)
                return false;
            if (EndPoint.IsEqualTo(v.StartPoint))
            {
                invertedNext = false;
                return true;
            }
            else if (EndPoint.IsEqualTo(v.EndPoint))
            {
                invertedNext = true;
                return true;
            }
            else
                return false;
        }

        public bool IsPreviousToStartPoint(VerticesHandler v)
        {
            if (startPointSingle)
                return false;


            if (StartPoint.IsEqualTo(v.StartPoint))
            {
                invertedPrevious = false;
                return true;
            }
            else if (StartPoint.IsEqualTo(v.EndPoint))
            {
                invertedPrevious = true;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Every point of v is appended, the shared one included; with invertedNext, v is walked
        /// backwards so that its matching end comes first.
        /// </summary>
        public void AddNext(VerticesHandler v)
        {
            int a = v.Points.Count;

            if (!invertedNext)
            {
                for (int k = 0; k < a; k++)
                    Points.Add(v.Points[k]);
            }
            else
            {
                for (int k = a - 1; k >= 0; k--)
                    Points.Add(v.Points[k]);
            }

            endPointChanged = true;
        }

        /// <summary>
        /// Inserting each point at index 0 reverses the walk order: with this [P,Q] and v [P,R],
        /// not inverted, the list becomes [R,P,P,Q].
        /// </summary>
        public void AddPrevious(VerticesHandler v)
        {
            int a = v.Points.Count;

            if (!invertedPrevious)
            {
                for (int k = 0; k < a; k++)
                    Points.Insert(0, v.Points[k]);
            }
            else
            {
                for (int k = a - 1; k >= 0; k--)
                    Points.Insert(0, v.Points[k]);
            }

            startPointChanged = true;
        }

        public bool Completed
        {
            get;
            private set;
        }
    }
}
