// Stand-in for TriangleNet, the customised Triangle.NET that 006_DTM was built with (not served):
// only what 006 calls. Mesh.Triangulate computes a real constrained Delaunay triangulation (incremental
// Lawson insertion, segments recovered by edge flips, crossing segments split at their crossing point).
// As in Triangle, with Behavior.Convex or without segments the whole convex hull is kept; otherwise the
// triangles outside the segments are carved away. Vertices keep their input index as id and their Z;
// points repeated at the same X,Y are triangulated once (the first one). Edges yields the DTM edge type.
using System;
using System.Collections.Generic;
using System.Linq;
using TriangleNet.Data;
using TriangleNet.Geometry;

namespace TriangleNet
{
    public enum TriangulationAlgorithm { Dwyer, Incremental, SweepLine }

    public class Behavior
    {
        public bool Convex { get; set; }
        /// <summary>
        /// This stub stores Algorithm but never reads it: Triangulate always inserts points
        /// incrementally, whereas Triangle.NET runs the chosen algorithm, Dwyer's divide and
        /// conquer by default.
        /// </summary>
        public TriangulationAlgorithm Algorithm { get; set; } = TriangulationAlgorithm.Dwyer;
    }

    public class Mesh
    {
        public Behavior Behavior { get; } = new Behavior();
        public Dictionary<int, Vertex> VerticesDictionary { get; } = new Dictionary<int, Vertex>();
        public Dictionary<int, Triangle> TrianglesDictonary { get; } = new Dictionary<int, Triangle>();

        /// <summary>Every edge of the triangulation once.</summary>
        public IEnumerable<DTM.EdgeDtm> Edges
        {
            get
            {
                var seen = new HashSet<long>();
                foreach (var t in TrianglesDictonary.Values)
                    foreach (var (a, b) in new[] { (t.P0, t.P1), (t.P1, t.P2), (t.P2, t.P0) })
                        if (seen.Add(Key(Math.Min(a, b), Math.Max(a, b))))
                            yield return new DTM.EdgeDtm(VerticesDictionary[a].ToPoint(), VerticesDictionary[b].ToPoint(), a, b);
            }
        }

        // working state: coordinates (local, centred), triangles (CCW), directed edge -> triangle
        readonly List<double> x = new List<double>(), y = new List<double>(), z = new List<double>();
        readonly List<int[]> tris = new List<int[]>();
        readonly Dictionary<long, int> edgeTri = new Dictionary<long, int>();
        readonly HashSet<long> constrained = new HashSet<long>(), segments = new HashSet<long>();
        double cx, cy;
        int last;

        static long Key(int a, int b) => ((long)a << 32) | (uint)b;
        static long Undirected(int a, int b) => a < b ? Key(a, b) : Key(b, a);

        /// <summary>
        /// Orient and InCircle are plain floating-point determinants here, with InCircle using a
        /// relative 1e-10 tolerance. Triangle.NET uses Shewchuk's adaptive exact predicates
        /// instead, so near-degenerate input can be decided differently, for example with
        /// cocircular points or points almost on an edge.
        /// </summary>
        double Orient(int a, int b, int c) => (x[b] - x[a]) * (y[c] - y[a]) - (y[b] - y[a]) * (x[c] - x[a]);

        bool InCircle(int a, int b, int c, int d)
        {
            double adx = x[a] - x[d], ady = y[a] - y[d], bdx = x[b] - x[d], bdy = y[b] - y[d], cdx = x[c] - x[d], cdy = y[c] - y[d];
            double det = (adx * adx + ady * ady) * (bdx * cdy - cdx * bdy) - (bdx * bdx + bdy * bdy) * (adx * cdy - cdx * ady)
                + (cdx * cdx + cdy * cdy) * (adx * bdy - bdx * ady);
            double m = new[] { adx, ady, bdx, bdy, cdx, cdy }.Max(Math.Abs);
            return det > 1e-10 * m * m * m * m;
        }

        int AddTri(int a, int b, int c)
        {
            int t = tris.Count;
            tris.Add(new[] { a, b, c });
            edgeTri[Key(a, b)] = t; edgeTri[Key(b, c)] = t; edgeTri[Key(c, a)] = t;
            return last = t;
        }

        void RemoveTri(int t)
        {
            var v = tris[t];
            for (int i = 0; i < 3; i++) edgeTri.Remove(Key(v[i], v[(i + 1) % 3]));
            tris[t] = null;
        }

        static int Third(int[] v, int a, int b) => v.First(i => i != a && i != b);

        public void Triangulate(InputGeometry input)
        {
            var points = input.Points;
            cx = points.Count > 0 ? points.Average(p => p.X) : 0;
            cy = points.Count > 0 ? points.Average(p => p.Y) : 0;
            var ids = new List<int>();
            var first = new Dictionary<(double, double), int>();
            var map = new int[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                var p = points[i];
                if (first.TryGetValue((p.X, p.Y), out map[i])) continue;
                first[(p.X, p.Y)] = map[i] = i;
                ids.Add(i);
            }
            int n = points.Count;
            for (int i = 0; i < n; i++) { x.Add(points[i].X - cx); y.Add(points[i].Y - cy); z.Add(points[i].Z); }
            var hull = Hull(ids);
            if (hull.Count < 3) return;

            double d = Math.Max(ids.Max(i => Math.Abs(x[i])) + ids.Max(i => Math.Abs(y[i])), 1) * 1000;
            int s0 = x.Count;
            x.Add(-3 * d); y.Add(-3 * d); x.Add(3 * d); y.Add(-3 * d); x.Add(0); y.Add(3 * d);
            AddTri(s0, s0 + 1, s0 + 2);
            foreach (var i in ids) InsertPoint(i);
            for (int i = 0; i < hull.Count; i++) InsertSegment(hull[i], hull[(i + 1) % hull.Count], false);
            foreach (var s in input.Segments)
                if (map[s.P0] != map[s.P1]) InsertSegment(map[s.P0], map[s.P1], true);

            for (int t = 0; t < tris.Count; t++)
                if (tris[t] != null && tris[t].Any(v => v >= s0 && v < s0 + 3)) RemoveTri(t);
            if (!Behavior.Convex && input.Segments.Count > 0) Carve();

            for (int i = 0; i < x.Count; i++)
                if (i < s0 ? map[i] == i : i >= s0 + 3)
                    VerticesDictionary[i] = new Vertex(i, x[i] + cx, y[i] + cy, z[i]);
            int id = 0;
            foreach (var v in tris.Where(v => v != null))
                TrianglesDictonary[id] = new Triangle(id++, v[0], v[1], v[2]);
            var used = new HashSet<int>(TrianglesDictonary.Values.SelectMany(t => new[] { t.P0, t.P1, t.P2 }));
            foreach (var k in VerticesDictionary.Keys.Where(k => !used.Contains(k)).ToList()) VerticesDictionary.Remove(k);
        }

        /// <summary>Convex hull (counter-clockwise, collinear points left out).</summary>
        List<int> Hull(List<int> ids)
        {
            var s = ids.OrderBy(i => x[i]).ThenBy(i => y[i]).ToList();
            if (s.Count < 3) return s;
            var h = new List<int>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = h.Count;
                foreach (var p in s)
                {
                    while (h.Count >= start + 2 && Orient(h[h.Count - 2], h[h.Count - 1], p) <= 0) h.RemoveAt(h.Count - 1);
                    h.Add(p);
                }
                h.RemoveAt(h.Count - 1);
                s.Reverse();
            }
            return h;
        }

        int Locate(int p)
        {
            int t = last < tris.Count && tris[last] != null ? last : tris.FindIndex(v => v != null);
            for (int steps = 0; steps < tris.Count * 3 + 10; steps++)
            {
                var v = tris[t];
                int next = -1;
                for (int i = 0; i < 3 && next < 0; i++)
                    if (Orient(v[i], v[(i + 1) % 3], p) < 0 && edgeTri.TryGetValue(Key(v[(i + 1) % 3], v[i]), out int nb)) next = nb;
                if (next < 0) return t;
                t = next;
            }
            return tris.FindIndex(v => v != null && Enumerable.Range(0, 3).All(i => Orient(v[i], v[(i + 1) % 3], p) >= 0));
        }

        void InsertPoint(int p)
        {
            int t = Locate(p);
            var v = tris[t];
            for (int i = 0; i < 3; i++)
            {
                int a = v[i], b = v[(i + 1) % 3], c = v[(i + 2) % 3];
                if (Orient(a, b, p) != 0 || !edgeTri.TryGetValue(Key(b, a), out int t2)) continue;
                // on the edge a-b: split both triangles
                int d = Third(tris[t2], a, b);
                RemoveTri(t); RemoveTri(t2);
                AddTri(a, p, c); AddTri(p, b, c); AddTri(b, p, d); AddTri(p, a, d);
                long k = Undirected(a, b);
                if (constrained.Remove(k))
                {
                    constrained.Add(Undirected(a, p)); constrained.Add(Undirected(p, b));
                    if (segments.Remove(k)) { segments.Add(Undirected(a, p)); segments.Add(Undirected(p, b)); }
                }
                Legalize(c, a, p); Legalize(b, c, p); Legalize(d, b, p); Legalize(a, d, p);
                return;
            }
            RemoveTri(t);
            AddTri(v[0], v[1], p); AddTri(v[1], v[2], p); AddTri(v[2], v[0], p);
            Legalize(v[0], v[1], p); Legalize(v[1], v[2], p); Legalize(v[2], v[0], p);
        }

        /// <summary>Triangle (a,b,p): flips a-b while the point beyond it lies in the circumcircle.</summary>
        void Legalize(int a, int b, int p)
        {
            if (constrained.Contains(Undirected(a, b)) || !edgeTri.TryGetValue(Key(b, a), out int t2)) return;
            int d = Third(tris[t2], a, b);
            if (!InCircle(a, b, p, d)) return;
            Flip(a, b);
            Legalize(a, d, p); Legalize(d, b, p);
        }

        /// <summary>Replaces the diagonal a-b of its two triangles by the other diagonal; returns it.</summary>
        (int, int) Flip(int a, int b)
        {
            int t1 = edgeTri[Key(a, b)], t2 = edgeTri[Key(b, a)];
            int c = Third(tris[t1], a, b), d = Third(tris[t2], a, b);
            RemoveTri(t1); RemoveTri(t2);
            AddTri(a, d, c); AddTri(d, b, c);
            return (c, d);
        }

        bool Crosses(int a, int b, int c, int d) =>
            c != a && c != b && d != a && d != b && Math.Sign(Orient(a, b, c)) * Math.Sign(Orient(a, b, d)) < 0 && Math.Sign(Orient(c, d, a)) * Math.Sign(Orient(c, d, b)) < 0;

        bool Between(int a, int b, int u) => Orient(a, b, u) == 0 && (x[u] - x[a]) * (x[b] - x[a]) + (y[u] - y[a]) * (y[b] - y[a]) > 0
            && (x[u] - x[a]) * (x[u] - x[a]) + (y[u] - y[a]) * (y[u] - y[a]) < (x[b] - x[a]) * (x[b] - x[a]) + (y[b] - y[a]) * (y[b] - y[a]);

        void InsertSegment(int a, int b, bool isInput)
        {
            if (a == b) return;
            if (edgeTri.ContainsKey(Key(a, b)) || edgeTri.ContainsKey(Key(b, a)))
            {
                constrained.Add(Undirected(a, b));
                if (isInput) segments.Add(Undirected(a, b));
                return;
            }
            // the triangle at a through which the segment leaves, or a vertex lying on the segment
            int u = -1, v = -1;
            foreach (var t in tris.Where(t => t != null && t.Contains(a)))
            {
                int i = Array.IndexOf(t, a), p = t[(i + 1) % 3], q = t[(i + 2) % 3];
                foreach (var w in new[] { p, q })
                    if (Between(a, b, w)) { InsertSegment(a, w, isInput); InsertSegment(w, b, isInput); return; }
                if (Orient(a, p, b) > 0 && Orient(a, q, b) < 0) { u = p; v = q; break; }
            }
            if (u < 0) return;
            var crossed = new List<(int, int)>();
            while (true)
            {
                if (constrained.Contains(Undirected(u, v)))
                {
                    // crossing segments: split both at the crossing point (Z taken along the existing one)
                    double den = (x[b] - x[a]) * (y[v] - y[u]) - (y[b] - y[a]) * (x[v] - x[u]);
                    double s = ((x[u] - x[a]) * (y[b] - y[a]) - (y[u] - y[a]) * (x[b] - x[a])) / den;
                    int sp = x.Count;
                    x.Add(x[u] + s * (x[v] - x[u])); y.Add(y[u] + s * (y[v] - y[u])); z.Add(z[u] + s * (z[v] - z[u]));
                    InsertPoint(sp);
                    InsertSegment(a, sp, isInput); InsertSegment(sp, b, isInput);
                    return;
                }
                crossed.Add((u, v));
                int w = Third(tris[edgeTri[Key(v, u)]], u, v);
                if (w == b) break;
                if (Between(a, b, w)) { InsertSegment(a, w, isInput); InsertSegment(w, b, isInput); return; }
                if (Orient(a, b, w) > 0) v = w; else u = w;
            }
            var queue = new Queue<(int, int)>(crossed);
            var created = new List<(int, int)>();
            int guard = 0;
            while (queue.Count > 0 && guard++ < 100000)
            {
                var (p, q) = queue.Dequeue();
                if (!edgeTri.ContainsKey(Key(p, q)) || !edgeTri.ContainsKey(Key(q, p))) continue;
                int c = Third(tris[edgeTri[Key(p, q)]], p, q), d = Third(tris[edgeTri[Key(q, p)]], p, q);
                if (Math.Sign(Orient(c, d, p)) * Math.Sign(Orient(c, d, q)) >= 0) { queue.Enqueue((p, q)); continue; }
                var e = Flip(p, q);
                if (Crosses(a, b, e.Item1, e.Item2)) queue.Enqueue(e); else created.Add(e);
            }
            constrained.Add(Undirected(a, b));
            if (isInput) segments.Add(Undirected(a, b));
            for (bool changed = true; changed;)
            {
                changed = false;
                for (int i = 0; i < created.Count; i++)
                {
                    var (p, q) = created[i];
                    if (constrained.Contains(Undirected(p, q)) || !edgeTri.TryGetValue(Key(p, q), out int t1) || !edgeTri.TryGetValue(Key(q, p), out int t2)) continue;
                    int c = Third(tris[t1], p, q), d = Third(tris[t2], p, q);
                    if (InCircle(p, q, c, d) && Math.Sign(Orient(c, d, p)) * Math.Sign(Orient(c, d, q)) < 0) { created[i] = Flip(p, q); changed = true; }
                }
            }
        }

        /// <summary>Removes the triangles reachable from the hull without crossing a segment.</summary>
        void Carve()
        {
            var stack = new Stack<int>();
            for (int t = 0; t < tris.Count; t++)
            {
                var v = tris[t];
                if (v == null) continue;
                for (int i = 0; i < 3; i++)
                    if (!edgeTri.ContainsKey(Key(v[(i + 1) % 3], v[i])) && !segments.Contains(Undirected(v[i], v[(i + 1) % 3]))) { stack.Push(t); break; }
            }
            var dead = new HashSet<int>();
            while (stack.Count > 0)
            {
                int t = stack.Pop();
                if (!dead.Add(t)) continue;
                var v = tris[t];
                for (int i = 0; i < 3; i++)
                    if (!segments.Contains(Undirected(v[i], v[(i + 1) % 3])) && edgeTri.TryGetValue(Key(v[(i + 1) % 3], v[i]), out int nb)) stack.Push(nb);
            }
            foreach (var t in dead) RemoveTri(t);
        }
    }
}

namespace TriangleNet.Data
{
    public class Vertex
    {
        public Vertex(int id, double x, double y, double z) { ID = id; X = x; Y = y; Z = z; }
        public int ID { get; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        internal Teigha.Geometry.Point3d ToPoint() => new Teigha.Geometry.Point3d(X, Y, Z);
    }

    /// <summary>A triangle by the ids of its vertices, counter-clockwise.</summary>
    public class Triangle
    {
        public Triangle(int id, int p0, int p1, int p2) { ID = id; P0 = p0; P1 = p1; P2 = p2; }
        public int ID { get; }
        public int P0 { get; }
        public int P1 { get; }
        public int P2 { get; }
    }
}

namespace TriangleNet.Geometry
{
    public class Edge
    {
        public Edge(int p0, int p1) { P0 = p0; P1 = p1; }
        public int P0 { get; }
        public int P1 { get; }
    }

    public class InputGeometry
    {
        internal readonly List<(double X, double Y, double Z)> Points;
        internal readonly List<Edge> Segments = new List<Edge>();
        public InputGeometry(int capacity) { Points = new List<(double, double, double)>(capacity); }
        public int Count => Points.Count;
        public void AddPoint(double x, double y, double z) => Points.Add((x, y, z));
        public void AddSegment(int p0, int p1) => Segments.Add(new Edge(p0, p1));
    }
}
