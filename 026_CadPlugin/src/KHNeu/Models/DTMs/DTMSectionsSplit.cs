/*
 * Splits a set of terrain triangles into a grid of rectangular sections and attaches to each
 * section the triangles that touch it. The grid is sized from the triangles' XY bounding box, cut
 * into cells of SectionWidth by SectionHeight, with the last cell on each axis stretched or
 * shortened to fit. A parallel bounding-box pass collects candidate triangles per cell into
 * SectionTemp wrappers. A sequential pass inside a document transaction then checks each candidate
 * exactly, using scratch polylines, and fills DTMSection.Triangles. Only the DTMSection matrix is
 * returned; the wrappers and their candidate lists are discarded.
 */
using Bricscad.ApplicationServices;

using MyUtilities.Geometry;
using MyUtilities.Helpers;

using Teigha.DatabaseServices;
using Teigha.Geometry;

using Point2d = MyUtilities.Geometry.Point2d;
using Point3d = MyUtilities.Geometry.Point3d;

namespace CadPlugin.KHNeu.Models.DTMs
{
    public class DTMSectionsSplit
    {
        /// <summary>
        /// The returned matrix is indexed [row, column], with rows running along Y and columns
        /// along X. For an empty input the bounding box is (0,0)-(0,0), so the result is a single
        /// zero-sized section with no triangles.
        /// </summary>
        public static DTMSection[,] GetSections(Document doc, IEnumerable<Triangle> triangles)
        {
            getMinMax(triangles, out Point2d min, out Point2d max);
            var sections = createMatrix(min, max);

            int rowCount = sections.GetLength(0);
            int columnCount = sections.GetLength(1);
            // Each wrapper shares its DTMSection with the result matrix, so the triangles the
            // final stage adds to wrapper.Section show up in the returned array.
            var sections2 = new SectionTemp[rowCount, columnCount];

            for (int i = 0; i < rowCount; i++)
                for (int j = 0; j < columnCount; j++)
                    sections2[i, j] = new(i, j, sections[i, j]);

            // The order is required: the final stage only examines triangles that stage 1 put in
            // each wrapper's Triangles list, and it skips cells whose list is empty.
            filterStage1(sections2, triangles);
            filterStage3_Final(doc, sections2);
            return sections;
        }

        /// <summary>
        /// These are static, so every call in the process uses the same cell size. They must be
        /// positive, because createSections only leaves its loop once the covered length reaches
        /// the total.
        /// </summary>
        public static double SectionWidth { get; set; } = 10;
        public static double SectionHeight { get; set; } = 10;

        /// <summary>
        /// Per-cell working state that pairs a grid position with its section and the rough
        /// candidate list built by filterStage1.
        /// </summary>
        class SectionTemp
        {
            public int RowIndex { get; }
            public int ColumnIndex { get; }
            public DTMSection Section { get; }
            public List<Triangle> Triangles { get; set; } = [];

            public SectionTemp(int rowIndex, int columnIndex, DTMSection section)
            {
                RowIndex = rowIndex;
                ColumnIndex = columnIndex;
                Section = section;
            }

            public void AddTriangle(Triangle t)
            {
                // Adds under a lock on the section object, so calls on the same cell from
                // different tasks cannot modify the list at the same time.
                lock (Section)
                    Triangles.Add(t);
            }
        }

        /// <summary>
        /// Row i takes its height from the Y split and column j takes its width from the X split,
        /// so every cell in a row has the same height and every cell in a column has the same
        /// width.
        /// </summary>
        private static DTMSection[,] createMatrix(Point2d min, Point2d max)
        {
            var horSegments = getSectionsAlongX(max, min);
            var verSegments = getSectionsAlongY(max, min);

            var matrix = new DTMSection[verSegments.Count, horSegments.Count];

            double startY = min.Y;

            for (int i = 0; i < verSegments.Count; i++)
            {
                var height = verSegments[i];
                double startX = min.X;

                // startY is advanced before the row is built, so a boundary's Y is the top edge of
                // its cell. For example, with min.Y = 0 and heights [10, 5], row 0 gets Y = 10 and
                // row 1 gets Y = 15.
                startY += height;

                for (int j = 0; j < horSegments.Count; j++)
                {
                    var width = horSegments[j];
                    var section = new DTMSection();
                    section.Boundary = new(startX, startY, height, width);
                    matrix[i, j] = section;
                    startX += width;
                }
            }

            return matrix;
        }

        /// <summary>
        /// Scans every vertex of every triangle. If the sequence is empty, both outputs stay at
        /// (0,0).
        /// </summary>
        private static void getMinMax(IEnumerable<Triangle> triangles, out Point2d min, out Point2d max)
        {
            double maxY = 0, minY = 0, maxX = 0, minX = 0;
            var firstTriangle = triangles.FirstOrDefault();
            if (firstTriangle != null)
            {
                // The extremes are seeded from the first triangle's P1 instead of zero, so a box
                // lying entirely in negative or entirely in positive coordinates is measured
                // correctly.
                maxX = minX = firstTriangle.P1.X;
                maxY = minY = firstTriangle.P1.Y;

                void doComparison(Point3d p)
                {
                    if (p.X < minX) minX = p.X;
                    if (p.X > maxX) maxX = p.X;
                    if (p.Y < minY) minY = p.Y;
                    if (p.Y > maxY) maxY = p.Y;
                }

                foreach (var trngl in triangles)
                {
                    doComparison(trngl.P1);
                    doComparison(trngl.P2);
                    doComparison(trngl.P3);
                }
            }

            min = new(minX, minY);
            max = new(maxX, maxY);
        }

        private static List<double> getSectionsAlongX(Point2d max, Point2d min)
        {
            double sectionWidth = SectionWidth;
            double totalLength = max.X - min.X;
            var result = createSections(sectionWidth, totalLength);
            return result;
        }

        private static List<double> getSectionsAlongY(Point2d max, Point2d min)
        {
            double sectionHeight = SectionHeight;
            double totalLength = max.Y - min.Y;
            var result = createSections(sectionHeight, totalLength);
            return result;
        }

        /// <summary>
        /// Cuts totalLength into full steps of sectionWidth plus one final piece. With width 10, a
        /// length of 25 gives [10, 10, 5]. A length of 23 leaves a remainder of 3, and since 0.3 is
        /// less than half a step it is merged into the previous piece, giving [10, 13]. A length of
        /// 20 gives [10, 10].
        /// </summary>
        private static List<double> createSections(double sectionWidth, double totalLength)
        {
            var sectionWidths = new List<double>();
            double covered = 0;

            while (covered + sectionWidth < totalLength)
            {
                double width = sectionWidth;
                sectionWidths.Add(width);
                covered += width;
            }

            // Handle the last section
            double lastWidth = totalLength - sectionWidths.Sum();
            // The Count > 0 check covers extents no larger than one step: there the list is still
            // empty, so the whole length becomes the only entry. A length of 4 gives [4], and a
            // length of 0 gives [0].
            if (lastWidth / sectionWidth < 0.5 && sectionWidths.Count > 0)
            {
                int index = sectionWidths.Count - 1;
                sectionWidths[index] += lastWidth;
            }
            else
                sectionWidths.Add(lastWidth);

            return sectionWidths;
        }

        /// <summary>
        /// A coarse pass that compares each triangle's cached MinX/MaxX/MinY/MaxY with each cell's
        /// extents. One task is started per row, and each task loops over every triangle for every
        /// column of its row. The result may include extra triangles; filterStage3_Final keeps only
        /// those that pass its exact test.
        /// </summary>
        private static void filterStage1(SectionTemp[,] sections, IEnumerable<Triangle> triangles)
        {
            int rows = sections.GetLength(0);
            int columns = sections.GetLength(1);
            var rowTasks = new Task[rows];

            for (int i = 0; i < rows; i++)
            {
                // The row index is passed as the task state rather than captured from the loop.
                // Since i is one variable shared by every iteration, a closure capturing it could
                // see a later value once the task actually runs.
                var t1 = new Task(index =>
                {
                    int rowIndex = (int)index;

                    for (int j = 0; j < columns; j++)
                    {
                        var section = sections[rowIndex, j];
                        var sect = section.Section;
                        var bounds = sect.Boundary;

                        var sectMinX = bounds.X;
                        var sectMaxX = bounds.X + bounds.Width;
                        // Boundary.Y is the top edge, as set in createMatrix, so the cell's
                        // vertical extent is [Y - Height, Y].
                        var sectMinY = bounds.Y - bounds.Height;
                        var sectMaxY = bounds.Y;

                        foreach (var trngl in triangles)
                        {
                            bool contains = true;
                            // A triangle starts as contained and is marked not contained if its
                            // bounding box lies entirely to one side of the cell on either axis.
                            // The edge-inside checks below can then set it back to contained.
                            if (trngl.MaxX < sectMinX) contains = false;
                            if (sectMaxX < trngl.MinX) contains = false;

                            if (trngl.MaxY < sectMinY) contains = false;
                            if (sectMaxY < trngl.MinY) contains = false;

                            if (sectMinX < trngl.MinX && trngl.MinX < sectMaxX) contains = true; // left edge of triangle is inside
                            if (sectMinX < trngl.MaxX && trngl.MaxX < sectMaxX) contains = true; // right edge of triangle is inside

                            if (sectMinY < trngl.MinY && trngl.MinY < sectMaxY) contains = true; // bottom edge of triangle is inside
                            if (sectMinY < trngl.MaxY && trngl.MaxY < sectMaxY) contains = true; // top edge of triangle is inside

                            if (!contains)
                            {
                                if (trngl.MinX < sectMinX && sectMaxX < trngl.MaxX) contains = true; // triangle is "spawning" from left to right
                                if (trngl.MinY < sectMinY && sectMaxY < trngl.MaxY) contains = true; // triangle is "spawning" from top to bottom
                            }

                            if (contains)
                                section.AddTriangle(trngl);
                        }
                    }
                }, i);

                rowTasks[i] = t1;
                t1.Start();
            }

            // Blocks until every row task has finished, so no candidate list is still being filled
            // when the final stage reads it.
            Task.WaitAll(rowTasks);
        }

        /// <summary>
        /// Erase previous sections that don't actually contain any point inside
        /// </summary>
        [Obsolete("Bad condition used in this stage")]
        private static void filterStage2(SectionTemp[,] sections)
        {
            int rows = sections.GetLength(0);
            int columns = sections.GetLength(1);
            var rowTasks = new Task[rows];

            for (int i = 0; i < rows; i++)
            {
                var t1 = new Task(index =>
                {
                    int rowIndex = (int)index;

                    for (int j = 0; j < columns; j++)
                    {
                        SectionTemp section = sections[rowIndex, j];
                        DTMSection sect = section.Section;

                        for (int k = 0; k < section.Triangles.Count; k++)
                        {
                            var t = section.Triangles[k];
                            throw new InvalidOperationException("Not good because triangle point doens't need to be inside of section");
                        }

                        section.Triangles = section.Triangles.Where(x => x != null).ToList();
                    }
                }, i);

                rowTasks[i] = t1;
                t1.Start();
            }

            Task.WaitAll(rowTasks);
        }

        /// <summary>
        /// Keeps a candidate if one of three tests passes. First, its P1 is inside the cell.
        /// Second, its outline crosses the cell rectangle. Third, the cell's bottom-left corner
        /// lies inside the triangle. Together these cover a triangle within the cell, edges that
        /// cross, and a cell enclosed by a large triangle. Accepted triangles go into
        /// DTMSection.Triangles.
        /// </summary>
        private static void filterStage3_Final(Document doc, SectionTemp[,] tempSections)
        {
            using (var tw = doc.StartTransaction(true))
            {
                // Two closed polylines are created once and reused as scratch geometry for every
                // cell and every triangle: pl1 holds the cell rectangle and pl2 holds the triangle
                // outline.
                var pl1 = tw.CreateEntity<Polyline>();
                pl1.Closed = true;
                var pl2 = tw.CreateEntity<Polyline>();
                pl2.Closed = true;

                var intersectionPoints = new Point3dCollection();

                int rows = tempSections.GetLength(0);
                int columns = tempSections.GetLength(1);

                for (int i = 0; i < rows; ++i)
                {
                    for (int j = 0; j < columns; ++j)
                    {
                        var sqr = tempSections[i, j];
                        var sect = sqr.Section;

                        if (!sqr.Triangles.Any())
                            continue;

                        var bounds = sect.Boundary;
                        // The corners are listed top-left, top-right, bottom-right, bottom-left,
                        // going downward from Boundary.Y, which is the top edge.
                        pl1.ReplacePoints(
                        [
                            new Teigha.Geometry.Point2d(bounds.X, bounds.Y),
                            new Teigha.Geometry.Point2d(bounds.X + bounds.Width, bounds.Y),
                            new Teigha.Geometry.Point2d(bounds.X + bounds.Width, bounds.Y - bounds.Height),
                            new Teigha.Geometry.Point2d(bounds.X, bounds.Y - bounds.Height)
                        ]);

                        foreach (var trngl in sqr.Triangles)
                        {
                            bool correctInSection = false;

                            if (sect.IsInside(trngl.P1))
                                correctInSection = true;
                            else
                            {
                                // lame switch approach
                                intersectionPoints.Clear();

                                pl2.ReplacePoints(trngl.GetPoints().Select(x => x.ToCADPoint().To2d()));
                                // OnBothOperands counts only points that lie on both the rectangle
                                // and the triangle outline, not on their extensions.
                                pl1.IntersectWith(pl2, Teigha.DatabaseServices.Intersect.OnBothOperands, intersectionPoints, IntPtr.Zero, IntPtr.Zero);

                                if (intersectionPoints.Count > 0)
                                    correctInSection = true;
                                else
                                {
                                    // Reached when P1 is outside the cell and no edges cross. In
                                    // that case the triangle is either disjoint from the cell or
                                    // encloses it completely, and testing one cell corner is
                                    // enough to tell which.
                                    bool containsCompletely = trngl.IsPointInside(sect.Boundary.GetBottomLeft().GetAsPoint3d());
                                    if (containsCompletely)
                                        correctInSection = true;
                                }
                            }

                            if (correctInSection)
                                sect.Triangles.Add(trngl);
                        }
                    }
                }

                // Removes the two scratch polylines after all cells have been processed.
                pl1.Erase();
                pl2.Erase();
            }
        }
    }
}
