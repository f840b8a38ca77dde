// Stand-in for HALCON's XLD contour and line operators (HalconDotNet.HOperatorSet); the metrology model
// is in XldMetrology.cs, geometry helpers in XldGeom.cs. Angles follow HALCON: counter-clockwise from
// the column axis, rows pointing down.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        private static List<Xld> Xlds(HObject o, string op) => o.All<Xld>(op).ToList();
        private static HObject XldObj(IEnumerable<Xld> x) => new HObject(x.Cast<Iconic>().ToList());

        private static double[] Vals(HTuple t, int n, string op, string name)
        {
            var d = t.DArr;
            if (d.Length == n) return d;
            if (d.Length == 1) return Enumerable.Repeat(d[0], n).ToArray();
            throw new HalconException(op + ": wrong number of values of " + name);
        }

        public static void GenContourPolygonXld(out HObject contour, HTuple row, HTuple col)
        {
            if (row.Length != col.Length) throw new HalconException("gen_contour_polygon_xld: rows and columns of different length");
            contour = new HObject(new Xld(row.DArr, col.DArr));
        }

        // One cross per point: two bars of length size through it, turned by angle.
        public static void GenCrossContourXld(out HObject cross, HTuple row, HTuple col, HTuple size, HTuple angle)
        {
            if (row.Length != col.Length) throw new HalconException("gen_cross_contour_xld: rows and columns of different length");
            int n = row.Length;
            double[] r = row.DArr, c = col.DArr, s = Vals(size, n, "gen_cross_contour_xld", "Size"), a = Vals(angle, n, "gen_cross_contour_xld", "Angle");
            cross = XldObj(Enumerable.Range(0, n).Select(i =>
            {
                double h = s[i] / 2, cs = Math.Cos(a[i]) * h, sn = Math.Sin(a[i]) * h;
                return new Xld(new[] { r[i] + sn, r[i] - sn, r[i], r[i] - cs, r[i] + cs },
                               new[] { c[i] - cs, c[i] + cs, c[i], c[i] - sn, c[i] + sn });
            }).ToList());
        }

        // Circle arc counter-clockwise ('positive') from startPhi to endPhi; neighbouring points at most
        // resolution apart; closed for a full circle.
        public static void GenCircleContourXld(out HObject contCircle, HTuple row, HTuple column, HTuple radius, HTuple startPhi, HTuple endPhi, HTuple pointOrder, HTuple resolution)
        {
            // Only 'positive' is accepted in this stub. HALCON's gen_circle_contour_xld also takes
            // 'negative' and then generates the arc clockwise.
            if (pointOrder.S != "positive") throw new HalconException("gen_circle_contour_xld: wrong value of PointOrder '" + pointOrder.S + "'");
            double res = resolution.D, p1 = startPhi.D, p2 = endPhi.D;
            if (res <= 0) throw new HalconException("gen_circle_contour_xld: wrong value of Resolution");
            int n = row.Length;
            double[] r = row.DArr, c = Vals(column, n, "gen_circle_contour_xld", "Column"), rad = Vals(radius, n, "gen_circle_contour_xld", "Radius");
            contCircle = XldObj(Enumerable.Range(0, n).Select(i =>
            {
                double span = p2 - p1;
                span -= 2 * Math.PI * Math.Floor(span / (2 * Math.PI));
                bool full = Math.Abs(p2 - p1) >= 2 * Math.PI - 1e-4;
                if (full) span = 2 * Math.PI;
                int k = Math.Max(2, (int)Math.Ceiling(Math.Abs(span) * rad[i] / res));
                var rs = new double[k + 1]; var cs = new double[k + 1];
                for (int j = 0; j <= k; j++)
                {
                    double phi = p1 + span * j / k;
                    rs[j] = r[i] - rad[i] * Math.Sin(phi); cs[j] = c[i] + rad[i] * Math.Cos(phi);
                }
                if (full) { rs[k] = rs[0]; cs[k] = cs[0]; }
                return new Xld(rs, cs);
            }).ToList());
        }

        // 'border': the outer border of every connected piece of every region, along the pixel edges.
        public static void GenContourRegionXld(HObject regions, out HObject contours, HTuple mode)
        {
            // Only 'border' is accepted in this stub. HALCON's gen_contour_region_xld also offers
            // 'border_holes', which adds the borders of holes, and 'center', which runs through
            // pixel centres.
            if (mode.S != "border") throw new HalconException("gen_contour_region_xld: wrong value of Mode '" + mode.S + "'");
            contours = XldObj(regions.All<Region>("gen_contour_region_xld").SelectMany(XldGeom.Borders).ToList());
        }

        // One region per contour: 'margin' the pixels of the polyline, 'filled' also its inside.
        public static void GenRegionContourXld(HObject contour, out HObject region, HTuple mode)
        {
            string m = mode.S;
            if (m != "filled" && m != "margin") throw new HalconException("gen_region_contour_xld: wrong value of Mode '" + m + "'");
            region = new HObject(Xlds(contour, "gen_region_contour_xld").Select(x => (Iconic)XldGeom.ToRegion(x, m == "filled")).ToList());
        }

        public static void GetContourXld(HObject contour, out HTuple row, out HTuple col)
        {
            var list = Xlds(contour, "get_contour_xld");
            if (list.Count != 1) throw new HalconException("get_contour_xld: " + list.Count + " contours where one is expected");
            row = HTuple.Of(list[0].Rows); col = HTuple.Of(list[0].Cols);
        }

        public static void LengthXld(HObject XLD, out HTuple length) => length = HTuple.Of(Xlds(XLD, "length_xld").Select(XldGeom.Length));

        // Features: 'contour_length' (the length along the contour), 'orientation_line' (the orientation
        // of the line through the first and last point, ]-pi/2, pi/2]), and 'row2', 'column2' (the
        // largest row and column of the points).
        private static readonly string[] XldFeatures = { "contour_length", "orientation_line", "row2", "column2" };

        private static double XldFeature(Xld x, string f)
        {
            int n = x.Count;
            if (n == 0) return 0;
            switch (f)
            {
                case "contour_length": return XldGeom.Length(x);
                case "orientation_line": return n < 2 ? 0 : XldGeom.LineAngle(x.Rows[0], x.Cols[0], x.Rows[n - 1], x.Cols[n - 1]);
                case "row2": return x.Rows.Max();
                default: return x.Cols.Max(); // "column2"
            }
        }

        public static void SelectShapeXld(HObject XLD, out HObject selectedXLD, HTuple features, HTuple operation, HTuple min, HTuple max)
        {
            string[] f = features.SArr;
            string op = operation.S;
            if (op != "and" && op != "or") throw new HalconException("select_shape_xld: wrong value of Operation '" + op + "'");
            if (f.Length == 0) throw new HalconException("select_shape_xld: no feature");
            double[] lo = Vals(min, f.Length, "select_shape_xld", "Min"), hi = Vals(max, f.Length, "select_shape_xld", "Max");
            var list = Xlds(XLD, "select_shape_xld");
            // This stub computes only the four features in XldFeatures and throws on any other
            // name. HALCON's select_shape_xld knows many more, such as 'area' or 'circularity'.
            foreach (string name in f)
                if (!XldFeatures.Contains(name)) throw new HalconException("select_shape_xld: unknown feature '" + name + "'");
            selectedXLD = XldObj(list.Where(x =>
            {
                var ok = f.Select((name, i) => { double v = XldFeature(x, name); return v >= lo[i] && v <= hi[i]; });
                return op == "and" ? ok.All(b => b) : ok.Any(b => b);
            }).ToList());
        }

        // Every point is moved onto the regression line through the numRegrPoints points around it.
        public static void SmoothContoursXld(HObject contours, out HObject smoothedContours, HTuple numRegrPoints)
        {
            int n = numRegrPoints.I;
            if (n < 3) throw new HalconException("smooth_contours_xld: wrong value of NumRegrPoints");
            smoothedContours = XldObj(Xlds(contours, "smooth_contours_xld").Select(x => Smooth(x, n)).ToList());
        }

        private static Xld Smooth(Xld x, int n)
        {
            bool closed = x.Closed;
            int m = closed ? x.Count - 1 : x.Count, h = n / 2;
            if (m < 3) return x;
            var rs = new double[x.Count]; var cs = new double[x.Count];
            var wr = new List<double>(); var wc = new List<double>();
            for (int i = 0; i < m; i++)
            {
                wr.Clear(); wc.Clear();
                for (int k = i - h; k <= i + h; k++)
                {
                    int j = closed ? ((k % m) + m) % m : k;
                    if (j < 0 || j >= m) continue;
                    wr.Add(x.Rows[j]); wc.Add(x.Cols[j]);
                }
                if (XldGeom.FitLine(wr, wc, null, out double r0, out double c0, out double dr, out double dc))
                {
                    double t = (x.Rows[i] - r0) * dr + (x.Cols[i] - c0) * dc;
                    rs[i] = r0 + t * dr; cs[i] = c0 + t * dc;
                }
                else { rs[i] = x.Rows[i]; cs[i] = x.Cols[i]; }
            }
            if (closed) { rs[m] = rs[0]; cs[m] = cs[0]; }
            return new Xld(rs, cs);
        }

        // 'lines_circles': the contour, smoothed with smoothCont points, is split into straight pieces
        // (polygon approximation with maxLineDist1, refined with maxLineDist2 on the unsmoothed points);
        // neighbouring pieces whose points lie on one circle within maxLineDist2 form an arc. The pieces
        // keep the input points, neighbouring pieces share their end point.
        public static void SegmentContoursXld(HObject contours, out HObject contoursSplit, HTuple mode, HTuple smoothCont, HTuple maxLineDist1, HTuple maxLineDist2)
        {
            // Only 'lines_circles' is accepted in this stub. HALCON's segment_contours_xld also
            // offers 'lines' and 'lines_ellipses'. The pieces here carry no 'cont_approx'
            // attribute, whereas HALCON marks each piece as a line or an arc through that
            // attribute.
            if (mode.S != "lines_circles") throw new HalconException("segment_contours_xld: wrong value of Mode '" + mode.S + "'");
            int sm = smoothCont.I;
            double d1 = maxLineDist1.D, d2 = maxLineDist2.D;
            var res = new List<Xld>();
            foreach (var x in Xlds(contours, "segment_contours_xld"))
            {
                if (x.Count < 3) { res.Add(x); continue; }
                var s = sm >= 3 ? Smooth(x, sm) : x;
                var cuts = new SortedSet<int> { 0, x.Count - 1 };
                if (x.Closed)
                {
                    int far = 0; double best = -1;
                    for (int i = 0; i < x.Count; i++) { double d = XldGeom.Sq(x.Rows[i] - x.Rows[0]) + XldGeom.Sq(x.Cols[i] - x.Cols[0]); if (d > best) { best = d; far = i; } }
                    cuts.Add(far);
                }
                foreach (var src in new[] { s, x })
                {
                    var ends = cuts.ToList();
                    for (int i = 0; i + 1 < ends.Count; i++) Split(src, ends[i], ends[i + 1], src == s ? d1 : d2, cuts);
                }
                var idx = cuts.ToList();
                var pieces = new List<(int a, int b)>();
                for (int i = 0; i + 1 < idx.Count; i++)
                {
                    if (pieces.Count > 0 && OnCircle(x, pieces[pieces.Count - 1].a, idx[i + 1], d2))
                        pieces[pieces.Count - 1] = (pieces[pieces.Count - 1].a, idx[i + 1]);
                    else pieces.Add((idx[i], idx[i + 1]));
                }
                res.AddRange(pieces.Select(p => XldGeom.Part(x, p.a, p.b)));
            }
            contoursSplit = XldObj(res);
        }

        // Douglas-Peucker: adds the split points that keep every point within tol of its chord.
        private static void Split(Xld x, int a, int b, double tol, SortedSet<int> cuts)
        {
            if (b - a < 2) return;
            double dr = x.Rows[b] - x.Rows[a], dc = x.Cols[b] - x.Cols[a], len = Math.Sqrt(dr * dr + dc * dc);
            int far = -1; double best = tol;
            for (int i = a + 1; i < b; i++)
            {
                double er = x.Rows[i] - x.Rows[a], ec = x.Cols[i] - x.Cols[a];
                double d = len < 1e-12 ? Math.Sqrt(er * er + ec * ec) : Math.Abs(er * dc - ec * dr) / len;
                if (d > best) { best = d; far = i; }
            }
            if (far < 0) return;
            cuts.Add(far);
            Split(x, a, far, tol, cuts); Split(x, far, b, tol, cuts);
        }

        // True if the points a..b lie within tol of their best circle (algebraic fit), which bends noticeably.
        private static bool OnCircle(Xld x, int a, int b, double tol)
        {
            int n = b - a + 1;
            if (n < 5) return false;
            double mr = 0, mc = 0;
            for (int i = a; i <= b; i++) { mr += x.Rows[i]; mc += x.Cols[i]; }
            mr /= n; mc /= n;
            double suu = 0, svv = 0, suv = 0, suuu = 0, svvv = 0, suvv = 0, svuu = 0;
            for (int i = a; i <= b; i++)
            {
                double u = x.Cols[i] - mc, v = x.Rows[i] - mr;
                suu += u * u; svv += v * v; suv += u * v; suuu += u * u * u; svvv += v * v * v; suvv += u * v * v; svuu += v * u * u;
            }
            double det = suu * svv - suv * suv;
            if (Math.Abs(det) < 1e-9) return false;
            double bu = 0.5 * (suuu + suvv), bv = 0.5 * (svvv + svuu);
            double uc = (bu * svv - bv * suv) / det, vc = (bv * suu - bu * suv) / det;
            double rad = Math.Sqrt(uc * uc + vc * vc + (suu + svv) / n);
            double chord = Math.Sqrt(XldGeom.Sq(x.Rows[b] - x.Rows[a]) + XldGeom.Sq(x.Cols[b] - x.Cols[a]));
            if (rad > 10 * chord) return false; // practically straight: stays a line
            for (int i = a; i <= b; i++)
                if (Math.Abs(Math.Sqrt(XldGeom.Sq(x.Cols[i] - mc - uc) + XldGeom.Sq(x.Rows[i] - mr - vc)) - rad) > tol) return false;
            return true;
        }

        private static void CheckAttrMode(HTuple mode, string op)
        {
            // Only 'attr_keep' is accepted in this stub. HALCON's union operators also take
            // 'attr_forget'. This stub's contours carry no attributes, so nothing is kept in
            // either case.
            if (mode.S != "attr_keep") throw new HalconException(op + ": wrong value of Mode '" + mode.S + "'");
        }

        // Joins contours lying on one line: the shorter one's end points lie within maxShift of the longer
        // one's regression line, the gap along that line is at most maxDistAbs and maxDistRel times the
        // longer one's length, and the lines differ by at most maxAngle. Closest pairs are joined first.
        public static void UnionCollinearContoursXld(HObject contours, out HObject unionContours, HTuple maxDistAbs, HTuple maxDistRel, HTuple maxShift, HTuple maxAngle, HTuple mode)
        {
            CheckAttrMode(mode, "union_collinear_contours_xld");
            double dAbs = maxDistAbs.D, dRel = maxDistRel.D, shift = maxShift.D, ang = maxAngle.D;
            var list = Xlds(contours, "union_collinear_contours_xld");
            while (true)
            {
                int bi = -1, bj = -1; double bestGap = double.MaxValue; Xld joined = null;
                for (int i = 0; i < list.Count; i++)
                    for (int j = 0; j < list.Count; j++)
                    {
                        Xld a = list[i], b = list[j];
                        if (i == j || a.Count < 2 || b.Count < 2) continue;
                        double la = XldGeom.Length(a), lb = XldGeom.Length(b);
                        if (la < lb || (la == lb && i > j)) continue; // a is the reference (longer) one
                        if (!XldGeom.FitLine(a.Rows, a.Cols, null, out double r0, out double c0, out double dr, out double dc)) continue;
                        if (!XldGeom.FitLine(b.Rows, b.Cols, null, out _, out _, out double er, out double ec)) continue;
                        if (Math.Acos(Math.Min(1, Math.Abs(dr * er + dc * ec))) > ang) continue;
                        double T(Xld x, int k) => (x.Rows[k] - r0) * dr + (x.Cols[k] - c0) * dc;
                        double D(Xld x, int k) => Math.Abs((x.Rows[k] - r0) * dc - (x.Cols[k] - c0) * dr);
                        if (D(b, 0) > shift || D(b, b.Count - 1) > shift) continue;
                        double amin = Math.Min(T(a, 0), T(a, a.Count - 1)), amax = Math.Max(T(a, 0), T(a, a.Count - 1));
                        double bmin = Math.Min(T(b, 0), T(b, b.Count - 1)), bmax = Math.Max(T(b, 0), T(b, b.Count - 1));
                        double gap = Math.Max(bmin - amax, amin - bmax);
                        if (gap < -1 || gap > dAbs || gap > dRel * la || gap >= bestGap) continue;
                        var fa = T(a, 0) <= T(a, a.Count - 1) ? a : XldGeom.Reverse(a);
                        var fb = T(b, 0) <= T(b, b.Count - 1) ? b : XldGeom.Reverse(b);
                        bestGap = gap; bi = i; bj = j;
                        joined = bmin >= amax - 1 ? XldGeom.Join(fa, fb) : XldGeom.Join(fb, fa);
                    }
                if (bi < 0) break;
                list[Math.Min(bi, bj)] = joined; list.RemoveAt(Math.Max(bi, bj));
            }
            unionContours = XldObj(list);
        }

        // Joins contours whose end points are at most maxDistAbs apart, and at most maxDistRel times the
        // longer contour's length; the closest end points are joined first.
        public static void UnionAdjacentContoursXld(HObject contours, out HObject unionContours, HTuple maxDistAbs, HTuple maxDistRel, HTuple mode)
        {
            CheckAttrMode(mode, "union_adjacent_contours_xld");
            double dAbs = maxDistAbs.D, dRel = maxDistRel.D;
            var list = Xlds(contours, "union_adjacent_contours_xld").Where(x => x.Count > 0).ToList();
            while (true)
            {
                int bi = -1, bj = -1, be = 0; double best = double.MaxValue;
                for (int i = 0; i < list.Count; i++)
                    for (int j = i + 1; j < list.Count; j++)
                    {
                        Xld a = list[i], b = list[j];
                        double lmax = Math.Max(XldGeom.Length(a), XldGeom.Length(b));
                        for (int e = 0; e < 4; e++) // end of a (first/last) x end of b
                        {
                            int ka = (e & 2) != 0 ? a.Count - 1 : 0, kb = (e & 1) != 0 ? b.Count - 1 : 0;
                            double d = Math.Sqrt(XldGeom.Sq(a.Rows[ka] - b.Rows[kb]) + XldGeom.Sq(a.Cols[ka] - b.Cols[kb]));
                            if (d <= dAbs && d <= dRel * lmax && d < best) { best = d; bi = i; bj = j; be = e; }
                        }
                    }
                if (bi < 0) break;
                Xld p = list[bi], q = list[bj];
                Xld first = (be & 2) != 0 ? p : XldGeom.Reverse(p), second = (be & 1) != 0 ? XldGeom.Reverse(q) : q;
                list[bi] = XldGeom.Join(first, second); list.RemoveAt(bj);
            }
            unionContours = XldObj(list);
        }

        // 'all' (per its call site: trims both ends) removes that length along the contour at each end;
        // a contour not longer than twice that is emptied.
        public static void ClipEndPointsContoursXld(HObject contours, out HObject clippedContours, HTuple mode, HTuple length)
        {
            if (mode.S != "all") throw new HalconException("clip_end_points_contours_xld: wrong value of Mode '" + mode.S + "'");
            double len = length.D;
            if (len < 0) throw new HalconException("clip_end_points_contours_xld: wrong value of Length");
            clippedContours = XldObj(Xlds(contours, "clip_end_points_contours_xld").Select(x => XldGeom.Length(x) <= 2 * len ? new Xld(new double[0], new double[0])
                : XldGeom.Reverse(ClipStart(XldGeom.Reverse(ClipStart(x, len)), len))).ToList());
        }

        private static Xld ClipStart(Xld x, double len)
        {
            double acc = 0;
            for (int i = 1; i < x.Count; i++)
            {
                double seg = Math.Sqrt(XldGeom.Sq(x.Rows[i] - x.Rows[i - 1]) + XldGeom.Sq(x.Cols[i] - x.Cols[i - 1]));
                if (acc + seg >= len && seg > 0)
                {
                    double t = (len - acc) / seg;
                    var part = XldGeom.Part(x, i, x.Count - 1);
                    var start = new Xld(new[] { x.Rows[i - 1] + t * (x.Rows[i] - x.Rows[i - 1]) }, new[] { x.Cols[i - 1] + t * (x.Cols[i] - x.Cols[i - 1]) });
                    return XldGeom.Join(start, part);
                }
                acc += seg;
            }
            return new Xld(new double[0], new double[0]);
        }

        public static void CloseContoursXld(HObject contours, out HObject closedContours)
            => closedContours = XldObj(Xlds(contours, "close_contours_xld").Select(x => x.Count < 2 || x.Closed ? x
                : new Xld(x.Rows.Concat(new[] { x.Rows[0] }).ToArray(), x.Cols.Concat(new[] { x.Cols[0] }).ToArray())).ToList());

        // 'tukey': least-squares line, then `iterations` reweightings with Tukey's biweight, the clipping
        // distance being clippingFactor times the robust spread (median |d| / 0.6745). All points are used
        // (maxNumPoints -1) but clippingEndPoints at each end. Begin/end are the first and last used points
        // projected onto the line; the line is Nr*r + Nc*c = Dist.
        public static void FitLineContourXld(HObject contours, HTuple algorithm, HTuple maxNumPoints, HTuple clippingEndPoints, HTuple iterations, HTuple clippingFactor,
            out HTuple rowBegin, out HTuple colBegin, out HTuple rowEnd, out HTuple colEnd, out HTuple nr, out HTuple nc, out HTuple dist)
        {
            // Only 'tukey' is accepted in this stub. HALCON's fit_line_contour_xld also offers
            // 'regression', 'huber', 'drop' and 'gauss'.
            if (algorithm.S != "tukey") throw new HalconException("fit_line_contour_xld: wrong value of Algorithm '" + algorithm.S + "'");
            int clip = clippingEndPoints.I, iter = iterations.I;
            double factor = clippingFactor.D;
            // This stub rejects any MaxNumPoints other than -1, while HALCON accepts a positive
            // count and fits a subset of that size.
            if (maxNumPoints.I != -1 || clip < 0 || iter < 0 || factor <= 0) throw new HalconException("fit_line_contour_xld: wrong parameter value");
            var rb = new List<double>(); var cb = new List<double>(); var re = new List<double>(); var ce = new List<double>();
            var nrs = new List<double>(); var ncs = new List<double>(); var ds = new List<double>();
            foreach (var x in Xlds(contours, "fit_line_contour_xld"))
            {
                int n = x.Count - 2 * clip;
                if (n < 2) continue;
                var rs = x.Rows.Skip(clip).Take(n).ToList(); var cs = x.Cols.Skip(clip).Take(n).ToList();
                var w = Enumerable.Repeat(1.0, rs.Count).ToArray();
                if (!XldGeom.FitLine(rs, cs, w, out double r0, out double c0, out double dr, out double dc)) continue;
                for (int it = 0; it < iter; it++)
                {
                    var d = rs.Select((r, i) => Math.Abs((r - r0) * dc - (cs[i] - c0) * dr)).ToArray();
                    var sorted = d.OrderBy(v => v).ToArray();
                    double sigma = sorted[sorted.Length / 2] / 0.6745, tau = Math.Max(factor * sigma, 1e-6);
                    for (int i = 0; i < w.Length; i++)
                        w[i] = d[i] <= tau ? XldGeom.Sq(1 - XldGeom.Sq(d[i] / tau)) : 0;
                    if (!XldGeom.FitLine(rs, cs, w, out double r1, out double c1, out double dr1, out double dc1)) break;
                    r0 = r1; c0 = c1; dr = dr1; dc = dc1;
                }
                double t0 = (rs[0] - r0) * dr + (cs[0] - c0) * dc, t1 = (rs[rs.Count - 1] - r0) * dr + (cs[cs.Count - 1] - c0) * dc;
                rb.Add(r0 + t0 * dr); cb.Add(c0 + t0 * dc); re.Add(r0 + t1 * dr); ce.Add(c0 + t1 * dc);
                double a = -dc, b = dr, dd = a * r0 + b * c0; // unit normal
                if (dd < 0) { a = -a; b = -b; dd = -dd; }
                nrs.Add(a); ncs.Add(b); ds.Add(dd);
            }
            rowBegin = HTuple.Of(rb); colBegin = HTuple.Of(cb); rowEnd = HTuple.Of(re); colEnd = HTuple.Of(ce);
            nr = HTuple.Of(nrs); nc = HTuple.Of(ncs); dist = HTuple.Of(ds);
        }

        // Crossing of the two (unbounded) lines; parallel lines give no point, isOverlapping 1 when they coincide.
        public static void IntersectionLines(HTuple line1Row1, HTuple line1Column1, HTuple line1Row2, HTuple line1Column2, HTuple line2Row1, HTuple line2Column1, HTuple line2Row2, HTuple line2Column2,
            out HTuple row, out HTuple column, out HTuple isOverlapping)
        {
            double a1 = line1Row1.D, b1 = line1Column1.D, a2 = line1Row2.D, b2 = line1Column2.D, p1 = line2Row1.D, q1 = line2Column1.D, p2 = line2Row2.D, q2 = line2Column2.D;
            double dr1 = a2 - a1, dc1 = b2 - b1, dr2 = p2 - p1, dc2 = q2 - q1, det = dr1 * dc2 - dc1 * dr2;
            row = new HTuple(); column = new HTuple();
            if (Math.Abs(det) <= 1e-12 * Math.Max(1, (dr1 * dr1 + dc1 * dc1) * (dr2 * dr2 + dc2 * dc2)))
            {
                bool deg = dr1 * dr1 + dc1 * dc1 == 0 || dr2 * dr2 + dc2 * dc2 == 0;
                isOverlapping = !deg && Math.Abs((p1 - a1) * dc1 - (q1 - b1) * dr1) <= 1e-9 * Math.Max(1, Math.Abs(dr1) + Math.Abs(dc1)) ? 1 : 0;
                return;
            }
            double t = ((p1 - a1) * dc2 - (q1 - b1) * dr2) / det;
            row = a1 + t * dr1; column = b1 + t * dc1; isOverlapping = 0;
        }

        // Points where the contour cuts the circle arc from circleStartPhi counter-clockwise ('positive') to
        // circleEndPhi, in contour order.
        public static void IntersectionCircleContourXld(HObject contour, HTuple circleRow, HTuple circleColumn, HTuple circleRadius, HTuple circleStartPhi, HTuple circleEndPhi, HTuple circlePointOrder, out HTuple row, out HTuple column)
        {
            // Only 'positive' is accepted in this stub. HALCON's intersection_circle_contour_xld
            // also takes 'negative' and then runs the arc clockwise from start to end angle.
            if (circlePointOrder.S != "positive") throw new HalconException("intersection_circle_contour_xld: wrong value of CirclePointOrder '" + circlePointOrder.S + "'");
            double p1 = circleStartPhi.D, p2 = circleEndPhi.D, rad = circleRadius.D;
            if (rad <= 0) throw new HalconException("intersection_circle_contour_xld: wrong value of CircleRadius");
            var rs = new List<double>(); var cs = new List<double>();
            foreach (var x in Xlds(contour, "intersection_circle_contour_xld")) XldGeom.CutCircle(x, circleRow.D, circleColumn.D, rad, p1, p2, rs, cs);
            row = HTuple.Of(rs); column = HTuple.Of(cs);
        }

        public static void LineOrientation(HTuple rowBegin, HTuple colBegin, HTuple rowEnd, HTuple colEnd, out HTuple phi)
        {
            int n = rowBegin.Length;
            double[] r1 = rowBegin.DArr, c1 = Vals(colBegin, n, "line_orientation", "ColBegin"), r2 = Vals(rowEnd, n, "line_orientation", "RowEnd"), c2 = Vals(colEnd, n, "line_orientation", "ColEnd");
            phi = HTuple.Of(Enumerable.Range(0, n).Select(i => XldGeom.LineAngle(r1[i], c1[i], r2[i], c2[i])));
        }
    }
}
