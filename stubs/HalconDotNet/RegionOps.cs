// Region algorithms behind the region operators (HOperatorSet.Region.cs), all on row runs: set
// operations, morphology with run-shaped structuring elements, connected components, hole filling,
// moments, convex hull, smallest enclosing rectangle and circle.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    internal static class RegionOps
    {
        // Runs grouped by row: Start[i]..Start[i+1]-1 are the runs of row R0+i.
        internal sealed class Rows
        {
            public readonly Run[] Runs;
            public readonly int R0, Count;
            public readonly int[] Start;
            public Rows(Region reg)
            {
                Runs = reg.Runs;
                if (Runs.Length == 0) { Start = new[] { 0 }; return; }
                R0 = Runs[0].Row; Count = Runs[Runs.Length - 1].Row - R0 + 1;
                Start = new int[Count + 1];
                int k = 0;
                for (int i = 0; i < Count; i++)
                {
                    Start[i] = k;
                    while (k < Runs.Length && Runs[k].Row == R0 + i) k++;
                }
                Start[Count] = Runs.Length;
            }
            public int From(int row) => row < R0 || row >= R0 + Count ? 0 : Start[row - R0];
            public int To(int row) => row < R0 || row >= R0 + Count ? 0 : Start[row - R0 + 1];
            public bool Contains(int row, int col)
            {
                for (int k = From(row), e = To(row); k < e; k++)
                    if (Runs[k].C1 <= col && col <= Runs[k].C2) return true;
                return false;
            }
        }

        public static Region Union(IEnumerable<Region> regs) => Region.FromRuns(regs.SelectMany(r => r.Runs));

        // a minus b, row by row.
        public static Region Subtract(Region a, Region b)
        {
            var res = new List<Run>(a.Runs.Length);
            var rb = new Rows(b);
            foreach (var run in a.Runs)
            {
                int c = run.C1;
                for (int k = rb.From(run.Row), e = rb.To(run.Row); k < e && c <= run.C2; k++)
                {
                    var s = rb.Runs[k];
                    if (s.C2 < c) continue;
                    if (s.C1 > run.C2) break;
                    if (s.C1 > c) res.Add(new Run(run.Row, c, s.C1 - 1));
                    c = s.C2 + 1;
                }
                if (c <= run.C2) res.Add(new Run(run.Row, c, run.C2));
            }
            return new Region(res.ToArray());
        }

        public static Region Shift(Region a, int dr, int dc) => new Region(a.Runs.Select(r => new Run(r.Row + dr, r.C1 + dc, r.C2 + dc)).ToArray());

        // Structuring elements as runs relative to the reference point.
        public static Run[] Disc(double radius)
        {
            var se = new List<Run>();
            int n = (int)Math.Floor(radius);
            for (int dy = -n; dy <= n; dy++)
            {
                int w = (int)Math.Floor(Math.Sqrt(radius * radius - dy * dy) + 1e-9);
                se.Add(new Run(dy, -w, w));
            }
            return se.ToArray();
        }

        public static Run[] Rect(int width, int height)
        {
            int c1 = -(width - 1) / 2, r1 = -(height - 1) / 2;
            return Enumerable.Range(r1, height).Select(dy => new Run(dy, c1, c1 + width - 1)).ToArray();
        }

        // Minkowski addition: all a + s.
        public static Region Dilate(Region a, Run[] se)
        {
            if (a.Runs.Length == 0 || se.Length == 0) return Region.Empty;
            var rows = new Rows(a);
            int dyMin = se.Min(s => s.Row), dyMax = se.Max(s => s.Row);
            var res = new List<Run>();
            var k1 = new List<int>(); var k2 = new List<int>();
            for (int row = rows.R0 + dyMin; row <= rows.R0 + rows.Count - 1 + dyMax; row++)
            {
                k1.Clear(); k2.Clear();
                foreach (var s in se)
                    for (int k = rows.From(row - s.Row), e = rows.To(row - s.Row); k < e; k++)
                    { k1.Add(rows.Runs[k].C1 + s.C1); k2.Add(rows.Runs[k].C2 + s.C2); }
                if (k1.Count == 0) continue;
                var a1 = k1.ToArray(); var a2 = k2.ToArray();
                Array.Sort(a1, a2);
                int c1 = a1[0], c2 = a2[0];
                for (int i = 1; i < a1.Length; i++)
                {
                    if (a1[i] <= c2 + 1) { if (a2[i] > c2) c2 = a2[i]; continue; }
                    res.Add(new Run(row, c1, c2)); c1 = a1[i]; c2 = a2[i];
                }
                res.Add(new Run(row, c1, c2));
            }
            return new Region(res.ToArray());
        }

        // Minkowski subtraction: all x with x + s inside a for every s.
        public static Region Erode(Region a, Run[] se)
        {
            if (a.Runs.Length == 0 || se.Length == 0) return Region.Empty;
            var rows = new Rows(a);
            int dyMin = se.Min(s => s.Row), dyMax = se.Max(s => s.Row);
            var res = new List<Run>();
            var cur = new List<Run>(); var next = new List<Run>();
            for (int row = rows.R0 - dyMin; row <= rows.R0 + rows.Count - 1 - dyMax; row++)
            {
                // Start from the whole row and keep, per element run, the columns it allows.
                cur.Clear(); cur.Add(new Run(row, int.MinValue, int.MaxValue));
                foreach (var s in se)
                {
                    next.Clear();
                    for (int k = rows.From(row + s.Row), e = rows.To(row + s.Row), j = 0; k < e && j < cur.Count; )
                    {
                        int b1 = rows.Runs[k].C1 - s.C1, b2 = rows.Runs[k].C2 - s.C2;
                        int c1 = Math.Max(b1, cur[j].C1), c2 = Math.Min(b2, cur[j].C2);
                        if (c1 <= c2) next.Add(new Run(row, c1, c2));
                        if (b2 < cur[j].C2) k++; else j++;
                    }
                    var t = cur; cur = next; next = t;
                    if (cur.Count == 0) break;
                }
                res.AddRange(cur);
            }
            return new Region(res.ToArray());
        }

        public static Region Open(Region a, Run[] se) => Dilate(Erode(a, se), se);
        public static Region Close(Region a, Run[] se) => Erode(Dilate(a, se), se);

        // Connected components (8- or 4-neighbourhood), ordered by their first run.
        public static List<Region> Components(Region a, bool eight)
        {
            var runs = a.Runs; int n = runs.Length;
            var parent = Enumerable.Range(0, n).ToArray();
            int Find(int x) { while (parent[x] != x) { parent[x] = parent[parent[x]]; x = parent[x]; } return x; }
            int d = eight ? 1 : 0, prev = 0;
            for (int i = 0; i < n; )
            {
                int row = runs[i].Row, end = i;
                while (end < n && runs[end].Row == row) end++;
                while (prev < i && runs[prev].Row < row - 1) prev++;
                for (int p = prev, q = i; p < i && q < end; )
                {
                    if (runs[p].C1 <= runs[q].C2 + d && runs[q].C1 <= runs[p].C2 + d)
                    {
                        int x = Find(p), y = Find(q);
                        if (x != y) { if (x < y) parent[y] = x; else parent[x] = y; }
                    }
                    if (runs[p].C2 < runs[q].C2) p++; else q++;
                }
                prev = i; i = end;
            }
            var groups = new Dictionary<int, List<Run>>();
            var order = new List<int>();
            for (int i = 0; i < n; i++)
            {
                int root = Find(i);
                if (!groups.TryGetValue(root, out var g)) { groups[root] = g = new List<Run>(); order.Add(root); }
                g.Add(runs[i]);
            }
            return order.Select(r => new Region(groups[r].ToArray())).ToList();
        }

        // Fills the holes: background parts not 4-connected to the outside.
        public static Region FillUp(Region a)
        {
            if (a.Runs.Length == 0) return a;
            a.Bounds(out int r1, out int c1, out int r2, out int c2);
            var frame = Region.Rect(r1 - 1, c1 - 1, r2 + 1, c2 + 1);
            // Components come in the order of their first run: the first holds the frame's top row, the outside.
            var outside = Components(Subtract(frame, a), false)[0];
            return Subtract(Region.Rect(r1, c1, r2, c2), outside);
        }

        // Area, centre and central second moments (row-row, col-col, row-col) per pixel.
        public static void Moments(Region a, out double area, out double row, out double col, out double mrr, out double mcc, out double mrc)
        {
            double n = 0, sr = 0, sc = 0, srr = 0, scc = 0, src = 0;
            foreach (var r in a.Runs)
            {
                double k = r.C2 - r.C1 + 1, s1 = k * (r.C1 + r.C2) / 2.0;
                double s2 = (SumSq(r.C2) - SumSq(r.C1 - 1));
                n += k; sr += k * r.Row; sc += s1; srr += k * (double)r.Row * r.Row; scc += s2; src += r.Row * s1;
            }
            area = n;
            if (n == 0) { row = col = mrr = mcc = mrc = 0; return; }
            row = sr / n; col = sc / n;
            mrr = srr / n - row * row; mcc = scc / n - col * col; mrc = src / n - row * col;
        }
        private static double SumSq(double k) => k * (k + 1) * (2 * k + 1) / 6.0;

        // Orientation of the major axis (HALCON: counter-clockwise from the column axis, -pi/2 < phi <= pi/2).
        public static double Phi(Region a)
        {
            Moments(a, out double n, out _, out _, out double mrr, out double mcc, out double mrc);
            if (n == 0) return 0;
            double phi = 0.5 * Math.Atan2(-2 * mrc, mcc - mrr);
            return phi <= -Math.PI / 2 + 1e-12 ? phi + Math.PI : phi;
        }

        // Convex hull of the pixel centres (row, col), counter-clockwise in (col, row) order.
        public static List<double[]> Hull(Region a)
        {
            var pts = new List<double[]>();
            foreach (var r in a.Runs) { pts.Add(new double[] { r.Row, r.C1 }); if (r.C2 != r.C1) pts.Add(new double[] { r.Row, r.C2 }); }
            pts = pts.OrderBy(p => p[1]).ThenBy(p => p[0]).ToList();
            if (pts.Count < 3) return pts;
            double Cross(double[] o, double[] p, double[] q) => (p[1] - o[1]) * (q[0] - o[0]) - (p[0] - o[0]) * (q[1] - o[1]);
            var h = new List<double[]>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = h.Count;
                foreach (var p in pass == 0 ? pts : Enumerable.Reverse(pts))
                {
                    while (h.Count >= start + 2 && Cross(h[h.Count - 2], h[h.Count - 1], p) <= 0) h.RemoveAt(h.Count - 1);
                    h.Add(p);
                }
                h.RemoveAt(h.Count - 1);
            }
            return h;
        }

        // The convex hull as a region: pixels whose centres lie in the hull polygon.
        public static Region HullRegion(Region a)
        {
            var h = Hull(a);
            if (h.Count < 3) return a;
            var runs = new List<Run>();
            a.Bounds(out int r1, out _, out int r2, out _);
            for (int row = r1; row <= r2; row++)
            {
                double lo = double.MaxValue, hi = double.MinValue;
                for (int i = 0; i < h.Count; i++)
                {
                    var p = h[i]; var q = h[(i + 1) % h.Count];
                    if ((p[0] - row) * (q[0] - row) > 0) continue;
                    if (p[0] == q[0]) { lo = Math.Min(lo, Math.Min(p[1], q[1])); hi = Math.Max(hi, Math.Max(p[1], q[1])); continue; }
                    double c = p[1] + (row - p[0]) * (q[1] - p[1]) / (q[0] - p[0]);
                    lo = Math.Min(lo, c); hi = Math.Max(hi, c);
                }
                if (lo <= hi) runs.Add(new Run(row, (int)Math.Ceiling(lo - 1e-9), (int)Math.Floor(hi + 1e-9)));
            }
            return Region.FromRuns(runs);
        }

        // Smallest enclosing rectangle of any orientation: centre, phi of the longer side, half lengths.
        public static void Rect2(Region a, out double row, out double col, out double phi, out double len1, out double len2)
        {
            row = col = phi = len1 = len2 = 0;
            if (a.Runs.Length == 0) return;
            var h = Hull(a);
            if (h.Count == 1) { row = h[0][0]; col = h[0][1]; return; }
            double best = double.MaxValue;
            for (int i = 0; i < h.Count; i++)
            {
                var p = h[i]; var q = h[(i + 1) % h.Count];
                double dr = q[0] - p[0], dc = q[1] - p[1], l = Math.Sqrt(dr * dr + dc * dc);
                if (l == 0) continue;
                dr /= l; dc /= l;
                double u1 = double.MaxValue, u2 = double.MinValue, v1 = double.MaxValue, v2 = double.MinValue;
                foreach (var t in h)
                {
                    double u = t[0] * dr + t[1] * dc, v = -t[0] * dc + t[1] * dr;
                    u1 = Math.Min(u1, u); u2 = Math.Max(u2, u); v1 = Math.Min(v1, v); v2 = Math.Max(v2, v);
                }
                double area = (u2 - u1) * (v2 - v1);
                if (area >= best - 1e-9) continue;
                best = area;
                double um = (u1 + u2) / 2, vm = (v1 + v2) / 2;
                row = um * dr - vm * dc; col = um * dc + vm * dr;
                double hu = (u2 - u1) / 2, hv = (v2 - v1) / 2;
                // Direction (dr, dc) has length hu; the perpendicular (-dc, dr) has length hv.
                double mr = hu >= hv ? dr : -dc, mc = hu >= hv ? dc : dr;
                len1 = Math.Max(hu, hv); len2 = Math.Min(hu, hv);
                phi = NormPhi(Math.Atan2(-mr, mc));
            }
        }

        private static double NormPhi(double phi)
        {
            while (phi > Math.PI / 2 + 1e-12) phi -= Math.PI;
            while (phi <= -Math.PI / 2 + 1e-12) phi += Math.PI;
            return phi;
        }

        // Radius of the smallest circle around the pixel centres (Welzl, iterative).
        public static double OuterRadius(Region a)
        {
            var p = Hull(a);
            if (p.Count == 0) return 0;
            var rnd = new Random(1);
            p = p.OrderBy(_ => rnd.Next()).ToList();
            double cr = p[0][0], cc = p[0][1], rr = 0;
            bool In(double[] t) => Dist(t[0], t[1], cr, cc) <= rr + 1e-7;
            for (int i = 1; i < p.Count; i++)
            {
                if (In(p[i])) continue;
                cr = p[i][0]; cc = p[i][1]; rr = 0;
                for (int j = 0; j < i; j++)
                {
                    if (In(p[j])) continue;
                    cr = (p[i][0] + p[j][0]) / 2; cc = (p[i][1] + p[j][1]) / 2; rr = Dist(p[i][0], p[i][1], cr, cc);
                    for (int k = 0; k < j; k++)
                        if (!In(p[k])) Circle3(p[i], p[j], p[k], out cr, out cc, out rr);
                }
            }
            return rr;
        }
        private static double Dist(double r1, double c1, double r2, double c2) => Math.Sqrt((r1 - r2) * (r1 - r2) + (c1 - c2) * (c1 - c2));
        private static void Circle3(double[] a, double[] b, double[] c, out double cr, out double cc, out double rr)
        {
            double bx = b[0] - a[0], by = b[1] - a[1], cx = c[0] - a[0], cy = c[1] - a[1];
            double d = 2 * (bx * cy - by * cx);
            double b2 = bx * bx + by * by, c2 = cx * cx + cy * cy;
            cr = a[0] + (cy * b2 - by * c2) / d; cc = a[1] + (bx * c2 - cx * b2) / d;
            rr = Dist(a[0], a[1], cr, cc);
        }

        // Pixels whose centres lie in the rectangle of centre (row, col), orientation phi, half lengths.
        public static Region Rect2Region(double row, double col, double phi, double len1, double len2)
        {
            double cs = Math.Cos(phi), sn = Math.Sin(phi), e = 1e-7;
            double ext = Math.Abs(len1 * sn) + Math.Abs(len2 * cs);
            var runs = new List<Run>();
            for (int r = (int)Math.Ceiling(row - ext - e); r <= (int)Math.Floor(row + ext + e); r++)
            {
                // u = (c-col)cos - (r-row)sin in [-len1, len1], v = (c-col)sin + (r-row)cos in [-len2, len2].
                double dr = r - row, lo = double.MinValue, hi = double.MaxValue;
                Limit(cs, dr * sn, len1, ref lo, ref hi);
                Limit(sn, -dr * cs, len2, ref lo, ref hi);
                if (lo > hi) continue;
                int c1 = (int)Math.Ceiling(col + lo - e), c2 = (int)Math.Floor(col + hi + e);
                if (c1 <= c2) runs.Add(new Run(r, c1, c2));
            }
            return new Region(runs.ToArray());
        }
        // Narrows [lo, hi] to the x with |k*x - m| <= len.
        private static void Limit(double k, double m, double len, ref double lo, ref double hi)
        {
            if (Math.Abs(k) < 1e-12) { if (Math.Abs(m) > len + 1e-7) { lo = 1; hi = 0; } return; }
            double a = (m - len) / k, b = (m + len) / k;
            lo = Math.Max(lo, Math.Min(a, b)); hi = Math.Min(hi, Math.Max(a, b));
        }

        // Digital straight line between two pixels.
        public static Region Line(int r1, int c1, int r2, int c2)
        {
            var runs = new List<Run>();
            int n = Math.Max(Math.Abs(r2 - r1), Math.Abs(c2 - c1));
            for (int i = 0; i <= n; i++)
            {
                double t = n == 0 ? 0 : (double)i / n;
                int c = (int)Math.Round(c1 + t * (c2 - c1), MidpointRounding.AwayFromZero);
                runs.Add(new Run((int)Math.Round(r1 + t * (r2 - r1), MidpointRounding.AwayFromZero), c, c));
            }
            return Region.FromRuns(runs);
        }

        // Rectangularity: 1 - |region xor rectangle of equal moments| / area of that rectangle.
        public static double Rectangularity(Region a)
        {
            Moments(a, out double n, out double row, out double col, out double mrr, out double mcc, out double mrc);
            if (n == 0) return 0;
            double tr = mrr + mcc, det = Math.Sqrt(Math.Max(0, (mcc - mrr) * (mcc - mrr) / 4 + mrc * mrc));
            double l1 = tr / 2 + det, l2 = Math.Max(0, tr / 2 - det);
            // Pixel centres spanning [-L, L] (2L+1 pixels) have the variance L(L+1)/3.
            double L(double v) => (Math.Sqrt(1 + 12 * v) - 1) / 2;
            var rect = Rect2Region(row, col, Phi(a), L(l1), L(l2));
            double inter = a.Intersect(rect).Area, ra = rect.Area;
            if (ra == 0) return 0;
            return Math.Max(0, 1 - (n + ra - 2 * inter) / ra);
        }
    }
}
