using System;

namespace DTM
{
    /// <summary>
    /// Triangle–triangle intersection with the intersection segment (after Möller's public-domain
    /// "A Fast Triangle-Triangle Intersection Test"): each triangle is cut by the plane of the other,
    /// the two cuts lie on the line common to both planes, and their overlap is the segment.
    /// Distances below EPSILON count as zero. Coplanar triangles set coplanar = 1 and give no segment.
    /// </summary>
    public class MollerTriToTriIntersection
    {
        const double EPSILON = 0.000001;

        static double[] Sub(double[] a, double[] b) => new[] { a[0] - b[0], a[1] - b[1], a[2] - b[2] };
        static double[] Cross(double[] a, double[] b) => new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        static double Dot(double[] a, double[] b) => a[0] * b[0] + a[1] * b[1] + a[2] * b[2];

        /// <returns>1 when the triangles intersect, 0 otherwise.</returns>
        public int tri_tri_intersect_with_isectline(double[] V0, double[] V1, double[] V2, double[] U0, double[] U1, double[] U2,
            ref int coplanar, double[] isectpt1, double[] isectpt2, ref bool isIntersecting)
        {
            isIntersecting = false;
            coplanar = 0;
            double[] n1 = Cross(Sub(V1, V0), Sub(V2, V0)), n2 = Cross(Sub(U1, U0), Sub(U2, U0));
            double[] du = Distances(n1, V0, U0, U1, U2), dv = Distances(n2, U0, V0, V1, V2);
            if (SameSide(du) || SameSide(dv)) return 0;
            if (du[0] == 0 && du[1] == 0 && du[2] == 0)
            {
                coplanar = 1;
                return CoplanarTriTri(n1, V0, V1, V2, U0, U1, U2) ? 1 : 0;
            }
            double[] direction = Cross(n1, n2);
            var a = Cut(new[] { V0, V1, V2 }, dv, direction);
            var b = Cut(new[] { U0, U1, U2 }, du, direction);
            if (a == null || b == null) return 0;
            var from = a.Item1 > b.Item1 ? a.Item3 : b.Item3;
            var to = a.Item2 < b.Item2 ? a.Item4 : b.Item4;
            if (Math.Max(a.Item1, b.Item1) > Math.Min(a.Item2, b.Item2)) return 0;
            Array.Copy(from, isectpt1, 3);
            Array.Copy(to, isectpt2, 3);
            isIntersecting = true;
            return 1;
        }

        static double[] Distances(double[] n, double[] p, params double[][] q)
        {
            double d = -Dot(n, p);
            var r = new double[3];
            for (int i = 0; i < 3; i++)
            {
                r[i] = Dot(n, q[i]) + d;
                if (Math.Abs(r[i]) < EPSILON) r[i] = 0;
            }
            return r;
        }

        static bool SameSide(double[] d) => (d[0] > 0 && d[1] > 0 && d[2] > 0) || (d[0] < 0 && d[1] < 0 && d[2] < 0);

        /// <summary>The part of triangle t on the other plane: (start, end) as parameters along direction and as points.</summary>
        static Tuple<double, double, double[], double[]> Cut(double[][] t, double[] d, double[] direction)
        {
            var points = new System.Collections.Generic.List<double[]>();
            for (int i = 0; i < 3; i++)
            {
                int j = (i + 1) % 3;
                if (d[i] == 0) points.Add(t[i]);
                if (d[i] * d[j] < 0)
                {
                    double s = d[i] / (d[i] - d[j]);
                    points.Add(new[] { t[i][0] + s * (t[j][0] - t[i][0]), t[i][1] + s * (t[j][1] - t[i][1]), t[i][2] + s * (t[j][2] - t[i][2]) });
                }
            }
            if (points.Count == 0) return null;
            double[] min = points[0], max = points[0];
            foreach (var p in points)
            {
                if (Dot(p, direction) < Dot(min, direction)) min = p;
                if (Dot(p, direction) > Dot(max, direction)) max = p;
            }
            return Tuple.Create(Dot(min, direction), Dot(max, direction), min, max);
        }

        /// <summary>Coplanar case: an edge of one crosses an edge of the other, or one holds a vertex of the other (projected on the plane where the normal is largest).</summary>
        static bool CoplanarTriTri(double[] n, double[] V0, double[] V1, double[] V2, double[] U0, double[] U1, double[] U2)
        {
            int i0 = 0, i1 = 1;
            double ax = Math.Abs(n[0]), ay = Math.Abs(n[1]), az = Math.Abs(n[2]);
            if (ax > ay && ax > az) { i0 = 1; i1 = 2; }
            else if (ay > az) { i0 = 0; i1 = 2; }
            var v = new[] { V0, V1, V2 };
            var u = new[] { U0, U1, U2 };
            double Orient(double[] a, double[] b, double[] c) => (b[i0] - a[i0]) * (c[i1] - a[i1]) - (b[i1] - a[i1]) * (c[i0] - a[i0]);
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    double[] a = v[i], b = v[(i + 1) % 3], c = u[j], e = u[(j + 1) % 3];
                    if (Orient(a, b, c) * Orient(a, b, e) <= 0 && Orient(c, e, a) * Orient(c, e, b) <= 0) return true;
                }
            bool Inside(double[][] t, double[] p)
            {
                double s0 = Orient(t[0], t[1], p), s1 = Orient(t[1], t[2], p), s2 = Orient(t[2], t[0], p);
                return (s0 >= 0 && s1 >= 0 && s2 >= 0) || (s0 <= 0 && s1 <= 0 && s2 <= 0);
            }
            return Inside(u, V0) || Inside(v, U0);
        }
    }
}
