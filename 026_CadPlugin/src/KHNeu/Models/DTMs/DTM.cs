/*
 * Holds a terrain model as a grid of sections and finds the triangle under a point. Initialize
 * passes the triangles to DTMSectionsSplit, which builds the grid. GetTriangle then picks the
 * section containing the point and asks that section for its triangle. Sections stays null until
 * Initialize has run, so lookups need it first.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using MyUtilities.Geometry;
using System.Collections.Generic;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using SharedUtilities.CAD;

namespace CadPlugin.KHNeu.Models.DTMs
{
    public class DTM
    {
        internal DTMSection[,] Sections { get; private set; }

        private readonly List<Triangle> triangles = new();

        public DTM()
        {
            Triangle.ResetId();
        }

        #region Private helpers

        /// <summary>
        /// Walks the grid over its declared bounds, x outer and y inner, and returns the first
        /// section whose edge-inclusive boundary holds p. A point on an edge shared by two sections
        /// goes to the one met first. Returns null when no section holds p.
        /// </summary>
        internal DTMSection FindSection(Point3d p)
        {
            var n = Sections;
            for (var x = n.GetLowerBound(0); x <= n.GetUpperBound(0); x++)
            {
                for (var y = n.GetLowerBound(1); y <= n.GetUpperBound(1); y++)
                {
                    var s = n[x, y];
                    if (s.IsInside(p))
                    {
                        return s;
                    }
                }
            }

            return null;
        }

        #endregion

        #region Public methods

        public Triangle GetTriangle(Point3d p)
        {
            var s = FindSection(p);
            if (s == null)
            {
                return null;
            }

            var t = s.FindTriangle(p);
            return t;
        }

        public void Initialize(Document doc, IEnumerable<Triangle> triangles)
        {
            Sections = DTMSectionsSplit.GetSections(doc, triangles);
        }
        #endregion
    }
}
