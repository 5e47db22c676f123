/*
 * Traces the outer border of a triangulated surface and draws it as a closed 3D polyline in model
 * space. Triangles come from a polyface mesh or from face entities, and each vertex occurrence
 * gets a unique Id. Vertices that coincide to a thousandth of a unit then share one ForeignId.
 * Edges are counted by their ForeignId pair, and edges used by exactly one triangle form the
 * border, which is chained end to end into ordered points. The steps must run in this order
 * because LineKey copies ForeignId when it is built. MyTriangle also derives a plan bounding box,
 * signed plan area and the volume under the triangle.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Document = Bricscad.ApplicationServices.Document;

namespace DTM.Outline
{
    /// <summary>
    /// Delegates to LineKey's own equality and hash so the counting dictionary matches edges
    /// regardless of direction; a null key never equals anything.
    /// </summary>
    internal class LineKeyEqualityComparer : IEqualityComparer<LineKey>
    {
        public bool Equals(LineKey x, LineKey y)
        {
            if (x == null || y == null) return false;
            var eq = (x.Equals(y));
            return eq;
        }

        public int GetHashCode(LineKey obj)
        {
            return obj.GetHashCode();
        }
    }

    /// <summary>
    /// Identifies a triangle edge by the ForeignIds of its end points, independent of direction:
    /// (3,7) equals (7,3).
    /// </summary>
    public class LineKey : IEquatable<LineKey>
    {
        public int Point0Id { get; }
        public int Point1Id { get; }

        public MyPoint P1 { get; }
        public MyPoint P2 { get; }

        private int hash { get; }
        public LineKey(MyPoint p1, MyPoint p2)
        {
            P1 = p1;
            P2 = p2;
            // The ids are copied here, so a later change to a point's ForeignId does not update an
            // existing key.
            this.Point0Id = p1.ForeignId;
            this.Point1Id = p2.ForeignId;
            // A sum is symmetric, so both directions of an edge hash alike (3+7 = 10). Different
            // edges with the same sum, such as (2,8), are told apart by Equals.
            hash = (Point0Id + Point1Id).GetHashCode();
        }
        public bool Equals(LineKey l)
        {
            if (l == null)
                return false;
            if (this.Point0Id == l.Point0Id && this.Point1Id == l.Point1Id)
                return true;
            else if (this.Point0Id == l.Point1Id && this.Point1Id == l.Point0Id)
                return true;
            else
                return false;
        }
        public override bool Equals(object obj)
        {
            if (obj is LineKey lineObj)
                return Equals(lineObj);
            else
                return false;
        }
        public override int GetHashCode()
        {
            return hash;
        }
    }

    /// <summary>
    /// A 3D point with value equality on coordinates truncated to thousandths; Id and ForeignId are
    /// filled in later by OutlineExtract.
    /// </summary>
    public class MyPoint : IEquatable<MyPoint>
    {
        public int Id { get; set; }
        public int ForeignId { get; set; }
        public Teigha.Geometry.Point3d Point { get; }

        private long compareX { get; }
        private long compareY { get; }
        private long compareZ { get; }

        private int hash { get; }

        public MyPoint(Teigha.Geometry.Point3d p)
        {
            Id = 0;
            ForeignId = 0;
            Point = p;
            // The cast to long truncates toward zero, so X = 1.2341 and X = 1.2349 both give 1234
            // and match, while 1.2349 and 1.2350 give 1234 and 1235 and do not.
            compareX = (long)(p.X * 1000);
            compareY = (long)(p.Y * 1000);
            compareZ = (long)(p.Z * 1000);
            // Z is left out of the hash; points differing only in height share a hash and are
            // separated by Equals, which checks all three values.
            hash = (compareX + compareY).GetHashCode();
        }

        public static implicit operator Teigha.Geometry.Point3d(MyPoint p) => p.Point;
        public static explicit operator MyPoint(Teigha.Geometry.Point3d p) => new MyPoint(p);


        public bool Equals(MyPoint p)
        {
            if (p == null)
                return false;

            if (this.compareX != p.compareX)
                return false;
            if (this.compareY != p.compareY)
                return false;
            if (this.compareZ != p.compareZ)
                return false;

            return true;
        }
        public override bool Equals(object obj)
        {
            if (obj is MyPoint p)
                return Equals(p);
            else
                return false;
        }
        public override int GetHashCode()
        {
            return hash;
        }
    }

    /// <summary>
    /// A triangle with cached plan bounding box, height range, signed plan area and the volume
    /// between its lowest height and its surface.
    /// </summary>
    public class MyTriangle
    {
        private MyPoint _p0;
        private MyPoint _p1;
        private MyPoint _p2;
        public int DtmTriangleId { get; set; }

        public MyPoint P0
        {
            get => _p0;
            private set
            {
                _p0 = value;
                this.refresh();
            }
        }
        public MyPoint P1
        {
            get => _p1;
            private set
            {
                _p1 = value;
                this.refresh();
            }
        }
        public MyPoint P2
        {
            get => _p2;
            private set
            {
                _p2 = value;
                this.refresh();
            }
        }

        public double MinimumHeight { get; private set; }
        public double MaximumHeight { get; private set; }
        public Point2d MinimumPoint { get; private set; }
        public Point2d MaximumPoint { get; private set; }
        public double Volume { get; private set; }
        public double Area2d { get; private set; }
        public MyTriangle(Teigha.Geometry.Point3d p0, Teigha.Geometry.Point3d p1, Teigha.Geometry.Point3d p2)
        {
            // Fields are set directly so refresh runs once; each property setter would otherwise
            // recompute everything after each single vertex.
            this._p0 = (MyPoint)p0;
            this._p1 = (MyPoint)p1;
            this._p2 = (MyPoint)p2;

            this.refresh();
        }

        /// <summary>
        /// Axis-aligned bounding box of the three vertices in the XY plane.
        /// </summary>
        private void refreshPoints()
        {
            var tempPoints = new List<Teigha.Geometry.Point3d>()
            {
                this.P0,
                this.P1,
                this.P2,
            };
            var minP2d_Y = tempPoints.Min(x => x.Y);
            var minP2d_X = tempPoints.Min(x => x.X);
            var maxP2d_Y = tempPoints.Max(x => x.Y);
            var maxP2d_X = tempPoints.Max(x => x.X);
            this.MinimumPoint = new Point2d(minP2d_X, minP2d_Y);
            this.MaximumPoint = new Point2d(maxP2d_X, maxP2d_Y);
        }

        /// <summary>
        /// Recomputes every derived value from the current vertices; called after any vertex
        /// change.
        /// </summary>
        private void refresh()
        {
            this.refreshPoints();
            int _minZIndex = 0;
            var _p0 = (Teigha.Geometry.Point3d)this.P0;
            var _p1 = (Teigha.Geometry.Point3d)this.P1;
            var _p2 = (Teigha.Geometry.Point3d)this.P2;

            double minZ = _p0.Z;
            // Strict comparison keeps the earliest index on ties, so with equal heights the lowest
            // vertex defaults to P0.
            if (_p1.Z < minZ)
            {
                minZ = _p1.Z;
                _minZIndex = 1;
            }
            if (_p2.Z < minZ)
            {
                minZ = _p2.Z;
                _minZIndex = 2;
            }

            this.MinimumHeight = minZ;

            double maxZ = _p0.Z;
            int maxZIndex = 0;
            if (_p1.Z > maxZ)
            {
                maxZ = _p1.Z;
                maxZIndex = 1;
            }
            if (_p2.Z > maxZ)
            {
                maxZ = _p2.Z;
                maxZIndex = 2;
            }

            this.MaximumHeight = maxZ;

            // to calculate volume

            var A2beforeValue = _p0.X * (_p1.Y - _p2.Y);
            var B2beforeValue = _p1.X * (_p2.Y - _p0.Y);
            var C2beforeValue = _p2.X * (_p0.Y - _p1.Y);
            // Shoelace formula, which is signed: (0,0),(2,0),(0,2) gives 0.5*(0+4+0) = 2, and the
            // reverse winding gives -2, so Volume carries the same sign.
            var area2d = 0.5 * (A2beforeValue + B2beforeValue + C2beforeValue);
            this.Area2d = area2d;

            // Both indices stay 0 only when no vertex is lower or higher than P0, that is, a level
            // triangle, which encloses no volume above its lowest height.
            if (_minZIndex == maxZIndex)
            {
                this.Volume = 0.0;
            }
            else
            {
                Teigha.Geometry.Point3d variableHeightPoint;
                var sample = new bool[3] { false, false, false };
                // Marking the lowest and highest vertices leaves the third one unmarked, which is
                // the vertex with the intermediate height.
                sample[_minZIndex] = true;
                sample[maxZIndex] = true;
                if (!sample[0])
                    variableHeightPoint = (Teigha.Geometry.Point3d)this.P0;
                else if (!sample[1])
                    variableHeightPoint = (Teigha.Geometry.Point3d)this.P1;
                else if (!sample[2])
                    variableHeightPoint = (Teigha.Geometry.Point3d)this.P2;
                else
                    throw new NotSupportedException("Variable point not found!");

                var diffHeight = this.MaximumHeight - this.MinimumHeight;
                var cuboidVolume = area2d * diffHeight; // lower cuboid up to variable plane
                // Fraction of the height range at the intermediate vertex: 0 at the lowest height,
                // 1 at the highest.
                var percentToFillAnotherPrism = ((variableHeightPoint.Z - this.MinimumHeight) / diffHeight);
                if (percentToFillAnotherPrism < 0 || percentToFillAnotherPrism > 1)
                    throw new NotSupportedException("Height must be between min and max!");

                // Volume above the plane z = MinimumHeight is area times the mean vertex height
                // over that plane: (0 + t*diff + diff)/3. For (0,0,0),(2,0,1),(0,2,3): area 2,
                // diff 3, t = 1/3, giving 2*3*(4/3)/3 = 8/3, the same as 2*(0+1+3)/3.
                var volumeUpPrismVertix =
                  cuboidVolume * (1 + percentToFillAnotherPrism) / 3.0; // volume from variable plane to up

                this.Volume = volumeUpPrismVertix; // summary volume under surface
            }
        }

        /// <summary>
        /// Extends Volume down to a reference plane at or below the lowest vertex by adding a
        /// straight prism. For example, MinimumHeight 5, z 2 and Area2d 2 add 2*3 = 6.
        /// </summary>
        public double GetVolumeFromZ(double z)
        {
            if (z > this.MinimumHeight)
                throw new NotSupportedException("height must be under minimum height!");
            var diff = this.MinimumHeight - z;
            var cuboidVolume = this.Area2d * diff;

            return this.Volume + cuboidVolume;
        }
    }

    /// <summary>
    /// Thrown when the border edges cannot be chained into one continuous line.
    /// </summary>
    class OutlineCalculationException : Exception
    {
        public OutlineCalculationException(string message) : base(message) { }
    }

    internal class OutlineExtract
    {
        /// <summary>
        /// Reads the mesh's triangles in their own transaction before the outline is drawn in a
        /// second one.
        /// </summary>
        public static void Process(Document doc, ObjectId meshId)
        {
            var meshTriangles = PolyfaceMeshTriangleExtract.Process(doc, meshId);
            Process(doc, meshTriangles);
        }

        public static void Process(Document doc, IEnumerable<ObjectId> facesIds)
        {
            var meshTriangles = PolyfaceMeshTriangleExtract.Process(doc, facesIds);
            Process(doc, meshTriangles);
        }

        /// <summary>
        /// Expects triangles whose Id and ForeignId are still unset; both are overwritten here.
        /// </summary>
        public static void Process(Document doc, List<MyTriangle> triangles)
        {
            // -> 1) assign point ids
            AssignPointIds(triangles);

            // MatchPoints copies Ids into ForeignIds, so it must follow AssignPointIds.
            MatchPoints(triangles);

            // LineKey reads ForeignIds when it is built, so edges can only be keyed after
            // matching.
            var lines = GetUniqueLines(triangles);

            var orderedPoints = ExtractOrderedPoints(lines);

            Database db = doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable? blockTable = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                // Model space is opened for write because the outline polyline is appended to it.
                BlockTableRecord? model = tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Teigha.Geometry.Point3dCollection points = new Teigha.Geometry.Point3dCollection(
                    orderedPoints.Select(x => x.Point).ToArray()
                );

                // The polyline is created closed, so a segment is drawn from the last point back to
                // the first.
                Teigha.DatabaseServices.Polyline3d polyline3D = new Teigha.DatabaseServices.Polyline3d(Teigha.DatabaseServices.Poly3dType.SimplePoly, points, true);

                model.AppendEntity(polyline3D);
                tr.AddNewlyCreatedDBObject(polyline3D, true);

                tr.Commit();
            }
        }

        /// <summary>
        /// Chains the border edges into one point sequence, growing a chain from either end. Each
        /// pass takes the first remaining edge that shares a ForeignId with the chain's start or
        /// end and removes it. The input list is consumed, and an empty list makes First throw.
        /// </summary>
        private static List<MyPoint> ExtractOrderedPoints(List<LineKey> lines)
        {
            var finalOrder = new List<MyPoint>();
            var first = lines.First();
            var p0 = first.P1;
            var p1 = first.P2;
            finalOrder.Add(p0);
            finalOrder.Add(p1);
            lines.Remove(first);

            // The loop stops with one edge left. For square A-B-C-D with border edges AB, BC, CD
            // and DA, the chain becomes A,B then A,B,C then A,B,C,D, and the leftover DA is the
            // closing segment the closed polyline draws.
            while (lines.Count > 1)
            {
                bool found = false;
                // this line is detemining neighbour line
                for (int i = 0; i < lines.Count; i++)
                {
                    var line = lines[i];

                    var currA = line.P1;
                    var currB = line.P2;

                    // The swaps orient the edge so that, when it touches the chain start, currA is
                    // its far end, and when it touches the chain end, currB is its far end.
                    var eqToStartA = p0.ForeignId == currB.ForeignId;
                    if (!eqToStartA)
                    {
                        eqToStartA = p0.ForeignId == currA.ForeignId;
                        if (eqToStartA)
                        {
                            // swap values
                            var temp = currA;
                            currA = currB;
                            currB = temp;
                        }
                    }

                    var eqToStartB = p1.ForeignId == currA.ForeignId;
                    if (!eqToStartB)
                    {
                        eqToStartB = p1.ForeignId == currB.ForeignId;
                        if (eqToStartB)
                        {
                            var temp = currA;
                            currA = currB;
                            currB = temp;
                        }
                    }

                    // A match at the start takes precedence over one at the end.
                    if (eqToStartA)
                    {
                        finalOrder.Insert(0, currA);
                        p0 = currA;
                    }
                    else if (eqToStartB)
                    {
                        finalOrder.Add(currB);
                        p1 = currB;
                    }

                    if (eqToStartA || eqToStartB)
                    {
                        lines.Remove(line);
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    throw new OutlineCalculationException("Unable to calculate border outline.");
                }
            }
            return finalOrder;
        }

        /// <summary>
        /// Numbers every vertex occurrence across the whole list, so triangle k gets Ids 3k, 3k+1
        /// and 3k+2, even where occurrences share a position.
        /// </summary>
        private static void AssignPointIds(IList<MyTriangle> triangles)
        {
            int i = 0;
            foreach (var triangle in triangles)
            {
                triangle.P0.Id = i++;
                triangle.P1.Id = i++;
                triangle.P2.Id = i++;
            }
        }

        /// <summary>
        /// The first occurrence of a position keeps its own Id as ForeignId, and every later
        /// coincident occurrence copies it. A corner with Id 1 in triangle 0 and Id 6 in triangle 2
        /// gives both ForeignId 1.
        /// </summary>
        private static void MatchPoints(IList<MyTriangle> triangles)
        {
            // Keys use MyPoint value equality, so lookups match coordinates to the thousandth
            // rather than object identity.
            var pDictionary = new Dictionary<MyPoint, Tuple<MyPoint, MyTriangle>>();

            foreach (var triangle in triangles)
            {
                var points = new MyPoint[] { triangle.P0, triangle.P1, triangle.P2 };
                foreach (var p in points)
                {
                    if (pDictionary.TryGetValue(p, out Tuple<MyPoint, MyTriangle> pMatch))
                    {
                        p.ForeignId = pMatch.Item1.Id;
                    }
                    else
                    {
                        pDictionary[p] = new Tuple<MyPoint, MyTriangle>(p, triangle);
                        p.ForeignId = p.Id;
                    }
                }
            }
        }

        /// <summary>
        /// Counts each edge over all triangles by direction-free key. An edge shared by two
        /// triangles is interior; one with count 1 lies on the border.
        /// </summary>
        private static List<LineKey> GetUniqueLines(IList<MyTriangle> triangles)
        {
            var LineCounter = new Dictionary<LineKey, int>(new LineKeyEqualityComparer());
            foreach (var triangle in triangles)
            {
                // The created key keeps the MyPoint objects, so chaining can later return actual
                // points rather than only ids.
                var lineCreator = (MyPoint p0, MyPoint p1) =>
                {
                    var lineKey = new LineKey(p0, p1);
                    return lineKey;

                };
                var lines = new LineKey[] { lineCreator(triangle.P0, triangle.P1), lineCreator(triangle.P1, triangle.P2), lineCreator(triangle.P2, triangle.P0) };
                foreach (var line in lines)
                {
                    if (LineCounter.ContainsKey(line))
                        LineCounter[line]++;
                    else
                        LineCounter[line] = 1;
                }
            }

            // Only edges with a count of exactly 1 are kept as border edges.
            var uniqueLines = LineCounter.Where(x => x.Value == 1).Select(x => x.Key).ToList();
            return uniqueLines;
        }
    }
}
