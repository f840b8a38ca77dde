// Stand-in for HALCON's region operators (HalconDotNet.HOperatorSet): segmentation, region
// features, morphology, set operations and region generation on row-run regions (RegionOps.cs).
// Every operator works per input object as HALCON does; empty regions are kept (HALCON's default
// 'store_empty_region'), and an empty region has all features 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        private static List<Region> Regs(HObject o, string op) => o.All<Region>(op).ToList();
        private static HObject RegObj(IEnumerable<Region> r) => new HObject(r.Cast<Iconic>().ToList());
        private static HObject PerRegion(HObject o, string op, Func<Region, Region> f) => RegObj(Regs(o, op).Select(f).ToList());

        // The runs of the pixels of the region (clipped to the image) that satisfy the test.
        private static Region Select(Image img, Region dom, Func<int, bool> test)
        {
            var res = new List<Run>();
            foreach (var r in dom.Clip(img.Width, img.Height).Runs)
            {
                int start = -1, k = r.Row * img.Width;
                for (int c = r.C1; c <= r.C2; c++)
                {
                    if (test(k + c)) { if (start < 0) start = c; }
                    else if (start >= 0) { res.Add(new Run(r.Row, start, c - 1)); start = -1; }
                }
                if (start >= 0) res.Add(new Run(r.Row, start, r.C2));
            }
            return new Region(res.ToArray());
        }

        public static void Threshold(HObject image, out HObject region, HTuple minGray, HTuple maxGray)
        {
            double lo = minGray.D, hi = maxGray.D;
            region = RegObj(image.All<Image>("threshold").Select(i => { var g = i.Ch[0]; return Select(i, i.Domain, k => g[k] >= lo && g[k] <= hi); }).ToList());
        }

        // Pixels where orig - threshold >= offset ('light', the only value passed); one region per image pair.
        public static void DynThreshold(HObject origImage, HObject thresholdImage, out HObject regionDynThresh, HTuple offset, HTuple lightDark)
        {
            // Any other mode throws here, unlike HALCON, which also accepts 'dark', 'equal' and
            // 'not_equal'.
            if (lightDark.S != "light") throw new HalconException("dyn_threshold: wrong value of LightDark '" + lightDark.S + "'");
            double off = offset.D;
            regionDynThresh = RegObj(ImageKit.Pairs(origImage, thresholdImage, "dyn_threshold").Select(p =>
            {
                float[] a = p.Item1.Ch[0], b = p.Item2.Ch[0];
                return Select(p.Item1, p.Item1.Domain.Intersect(p.Item2.Domain), k => a[k] - b[k] >= off);
            }).ToList());
        }

        // Local mean m and deviation d over the mask (mirrored at the border); v = max(scale*d, abs)
        // ('dark', the only value passed): g <= m - v.
        public static void VarThreshold(HObject image, out HObject region, HTuple maskWidth, HTuple maskHeight, HTuple stdDevScale, HTuple absThreshold, HTuple lightDark)
        {
            // Any other mode throws here, unlike HALCON, which also accepts 'light', 'equal' and
            // 'not_equal'.
            if (lightDark.S != "dark") throw new HalconException("var_threshold: wrong value of LightDark '" + lightDark.S + "'");
            int mw = maskWidth.I, mh = maskHeight.I;
            double scale = stdDevScale.D, abs = absThreshold.D;
            if (mw < 1 || mh < 1 || scale < 0) throw new HalconException("var_threshold: wrong mask size or scale");
            region = RegObj(image.All<Image>("var_threshold").Select(img =>
            {
                var g = img.Ch[0];
                var m = BoxMean(g, img.Width, img.Height, mw, mh, false);
                var m2 = BoxMean(g, img.Width, img.Height, mw, mh, true);
                return Select(img, img.Domain, k =>
                {
                    double d = Math.Sqrt(Math.Max(0, m2[k] - m[k] * m[k]));
                    return g[k] - m[k] <= -Math.Max(scale * d, abs);
                });
            }).ToList());
        }

        private static double[] BoxMean(float[] g, int w, int h, int mw, int mh, bool square)
        {
            int Mirror(int i, int n) => n == 1 ? 0 : i < 0 ? Math.Min(-i, n - 1) : i >= n ? Math.Max(2 * n - 2 - i, 0) : i;
            var tmp = new double[w * h]; var res = new double[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    double s = 0;
                    for (int dx = -(mw - 1) / 2; dx <= mw / 2; dx++) { double v = g[y * w + Mirror(x + dx, w)]; s += square ? v * v : v; }
                    tmp[y * w + x] = s / mw;
                }
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    double s = 0;
                    for (int dy = -(mh - 1) / 2; dy <= mh / 2; dy++) s += tmp[Mirror(y + dy, h) * w + x];
                    res[y * w + x] = s / mh;
                }
            return res;
        }

        public static void Connection(HObject region, out HObject connectedRegions)
            => connectedRegions = RegObj(Regs(region, "connection").SelectMany(r => RegionOps.Components(r, true)).ToList());

        /// <summary>
        /// Only these ten shape features are known here; HALCON's select_shape and region_features
        /// accept many more, and those names throw in this stub.
        /// </summary>
        private static readonly string[] ShapeFeatures = { "area", "column", "width", "height", "hor_dist", "convexity", "rectangularity", "outer_radius", "max_area", "max_length1" };

        // 'hor_dist' is the horizontal extent, 'max_area' the area and 'max_length1' the half length of
        // the smallest enclosing rectangle, as the comments at their calls say (GAPS.md §7).
        private static double Feature(Region r, string name)
        {
            if (r.Runs.Length == 0) return 0;
            r.Bounds(out int r1, out int c1, out int r2, out int c2);
            switch (name)
            {
                case "area": case "max_area": return r.Area;
                case "column": RegionOps.Moments(r, out _, out _, out double col, out _, out _, out _); return col;
                case "width": case "hor_dist": return c2 - c1 + 1;
                case "height": return r2 - r1 + 1;
                case "convexity": return r.Area / (double)RegionOps.HullRegion(r).Area;
                case "rectangularity": return RegionOps.Rectangularity(r);
                case "outer_radius": return RegionOps.OuterRadius(r);
                case "max_length1": RegionOps.Rect2(r, out _, out _, out _, out double len1, out _); return len1;
                default: throw new HalconException("wrong shape feature '" + name + "'");
            }
        }

        private static string[] FeatureNames(HTuple features, string op)
        {
            var names = features.SArr;
            if (names.Length == 0) throw new HalconException(op + ": no feature given");
            foreach (var n in names) if (!ShapeFeatures.Contains(n)) throw new HalconException(op + ": wrong shape feature '" + n + "'");
            return names;
        }

        public static void SelectShape(HObject regions, out HObject selectedRegions, HTuple features, HTuple operation, HTuple min, HTuple max)
        {
            var names = FeatureNames(features, "select_shape");
            // Only 'and' is accepted; HALCON also combines the limits with 'or', which throws
            // here.
            if (operation.S != "and") throw new HalconException("select_shape: wrong operation '" + operation.S + "'");
            double[] lo = min.DArr, hi = max.DArr;
            if (lo.Length != names.Length || hi.Length != names.Length) throw new HalconException("select_shape: number of limits differs from the number of features");
            selectedRegions = RegObj(Regs(regions, "select_shape").Where(r =>
                names.Select((n, i) => { double v = Feature(r, n); return v >= lo[i] && v <= hi[i]; }).All(b => b)).ToList());
        }

        // 'max_area': the largest region; 'area' (DetectBlackEmpty): the regions of at least Percent % of the largest area.
        public static void SelectShapeStd(HObject regions, out HObject selectedRegions, HTuple shape, HTuple percent)
        {
            string s = shape.S;
            double p = percent.D;
            if (s != "max_area" && s != "area") throw new HalconException("select_shape_std: wrong shape '" + s + "'");
            var list = Regs(regions, "select_shape_std");
            if (list.Count == 0) { selectedRegions = RegObj(list); return; }
            long max = list.Max(r => r.Area);
            selectedRegions = RegObj(s == "max_area" ? new List<Region> { list.First(r => r.Area == max) } : list.Where(r => r.Area >= p / 100 * max).ToList());
        }

        public static void RegionFeatures(HObject regions, HTuple features, out HTuple value)
        {
            var names = FeatureNames(features, "region_features");
            value = HTuple.Of(Regs(regions, "region_features").SelectMany(r => names.Select(n => Feature(r, n))).ToList());
        }

        // For an image, its domain counts (as HALCON does).
        private static List<Region> RegionsOrDomains(HObject o, string op)
            => o.Items.Select(i => i is Region r ? r : i is Image im ? im.Domain : throw new HalconException(op + ": wrong type of iconic object")).ToList();

        public static void AreaCenter(HObject regions, out HTuple area, out HTuple row, out HTuple column)
        {
            var list = RegionsOrDomains(regions, "area_center");
            var m = list.Select(r => { RegionOps.Moments(r, out double a, out double rr, out double cc, out _, out _, out _); return new[] { a, rr, cc }; }).ToList();
            area = HTuple.Of(m.Select(v => (long)v[0])); row = HTuple.Of(m.Select(v => v[1])); column = HTuple.Of(m.Select(v => v[2]));
        }

        public static void SmallestRectangle1(HObject regions, out HTuple row1, out HTuple column1, out HTuple row2, out HTuple column2)
        {
            var b = Regs(regions, "smallest_rectangle1").Select(r =>
            {
                if (r.Runs.Length == 0) return new long[4];
                r.Bounds(out int r1, out int c1, out int r2, out int c2);
                return new long[] { r1, c1, r2, c2 };
            }).ToList();
            row1 = HTuple.Of(b.Select(v => v[0])); column1 = HTuple.Of(b.Select(v => v[1])); row2 = HTuple.Of(b.Select(v => v[2])); column2 = HTuple.Of(b.Select(v => v[3]));
        }

        public static void SmallestRectangle2(HObject regions, out HTuple row, out HTuple column, out HTuple phi, out HTuple length1, out HTuple length2)
        {
            var b = Regs(regions, "smallest_rectangle2").Select(r =>
            {
                RegionOps.Rect2(r, out double rr, out double cc, out double p, out double l1, out double l2);
                return new[] { rr, cc, p, l1, l2 };
            }).ToList();
            row = HTuple.Of(b.Select(v => v[0])); column = HTuple.Of(b.Select(v => v[1])); phi = HTuple.Of(b.Select(v => v[2]));
            length1 = HTuple.Of(b.Select(v => v[3])); length2 = HTuple.Of(b.Select(v => v[4]));
        }

        // Each region eroded, dilated, opened or closed (f) with a disc of the radius or a width x height rectangle.
        private static HObject ByDisc(HObject region, HTuple radius, string op, Func<Region, Run[], Region> f)
        {
            double r = radius.D;
            if (r < 0.5 || r > 511.5) throw new HalconException(op + ": wrong radius " + r);
            var se = RegionOps.Disc(r);
            return PerRegion(region, op, x => f(x, se));
        }

        private static HObject ByRect(HObject region, HTuple width, HTuple height, string op, Func<Region, Run[], Region> f)
        {
            int w = width.I, h = height.I;
            if (w < 1 || h < 1) throw new HalconException(op + ": wrong rectangle size " + w + "x" + h);
            var se = RegionOps.Rect(w, h);
            return PerRegion(region, op, x => f(x, se));
        }

        public static void ErosionCircle(HObject region, out HObject regionErosion, HTuple radius)
            => regionErosion = ByDisc(region, radius, "erosion_circle", RegionOps.Erode);

        public static void DilationCircle(HObject region, out HObject regionDilation, HTuple radius)
            => regionDilation = ByDisc(region, radius, "dilation_circle", RegionOps.Dilate);

        public static void ErosionRectangle1(HObject region, out HObject regionErosion, HTuple width, HTuple height)
            => regionErosion = ByRect(region, width, height, "erosion_rectangle1", RegionOps.Erode);

        public static void DilationRectangle1(HObject region, out HObject regionDilation, HTuple width, HTuple height)
            => regionDilation = ByRect(region, width, height, "dilation_rectangle1", RegionOps.Dilate);

        public static void OpeningRectangle1(HObject region, out HObject regionOpening, HTuple width, HTuple height)
            => regionOpening = ByRect(region, width, height, "opening_rectangle1", RegionOps.Open);

        public static void ClosingRectangle1(HObject region, out HObject regionClosing, HTuple width, HTuple height)
            => regionClosing = ByRect(region, width, height, "closing_rectangle1", RegionOps.Close);

        // The opening does not depend on the structuring element's position.
        public static void Opening(HObject region, HObject structElement, out HObject regionOpening)
        {
            var s = structElement.One<Region>("opening");
            if (s.Runs.Length == 0) throw new HalconException("opening: empty structuring element");
            s.Bounds(out int r1, out int c1, out int r2, out int c2);
            var se = RegionOps.Shift(s, -(r1 + r2) / 2, -(c1 + c2) / 2).Runs;
            regionOpening = PerRegion(region, "opening", r => RegionOps.Open(r, se));
        }

        public static void FillUp(HObject region, out HObject regionFillUp) => regionFillUp = PerRegion(region, "fill_up", RegionOps.FillUp);

        public static void Union1(HObject region, out HObject regionUnion) => regionUnion = new HObject(RegionOps.Union(Regs(region, "union1")));

        // Each region of the first input combined (f) with the union of the second input's regions.
        private static HObject WithUnion(HObject a, HObject b, string op, Func<Region, Region, Region> f)
        {
            var u = RegionOps.Union(Regs(b, op));
            return PerRegion(a, op, r => f(r, u));
        }

        public static void Union2(HObject region1, HObject region2, out HObject regionUnion)
            => regionUnion = WithUnion(region1, region2, "union2", (r, u) => RegionOps.Union(new[] { r, u }));

        public static void Intersection(HObject region1, HObject region2, out HObject regionIntersection)
            => regionIntersection = WithUnion(region1, region2, "intersection", (r, u) => r.Intersect(u));

        public static void Difference(HObject region, HObject sub, out HObject regionDifference)
            => regionDifference = WithUnion(region, sub, "difference", RegionOps.Subtract);

        // Tuple parameters generate one region per value (one-value tuples are repeated).
        private static HObject Generate(string op, Func<Func<HTuple, double>, Region> gen, params HTuple[] p)
        {
            if (p.Any(t => t.Length == 0)) throw new HalconException(op + ": empty parameter");
            int n = p.Max(t => t.Length);
            if (p.Any(t => t.Length != 1 && t.Length != n)) throw new HalconException(op + ": parameters of different length");
            return RegObj(Enumerable.Range(0, n).Select(i => gen(t => HTuple.Num(t.V[t.Length == 1 ? 0 : i]))).ToList());
        }

        public static void GenRectangle1(out HObject rectangle, HTuple row1, HTuple column1, HTuple row2, HTuple column2)
            => rectangle = Generate("gen_rectangle1", v =>
            {
                double r1 = v(row1), c1 = v(column1), r2 = v(row2), c2 = v(column2);
                if (r2 < r1 || c2 < c1) throw new HalconException("gen_rectangle1: Row2/Column2 smaller than Row1/Column1");
                return Region.Rect((int)Math.Ceiling(r1 - 1e-9), (int)Math.Ceiling(c1 - 1e-9), (int)Math.Floor(r2 + 1e-9), (int)Math.Floor(c2 + 1e-9));
            }, row1, column1, row2, column2);

        public static void GenRectangle2(out HObject rectangle, HTuple row, HTuple column, HTuple phi, HTuple length1, HTuple length2)
            => rectangle = Generate("gen_rectangle2", v =>
            {
                if (v(length1) < 0 || v(length2) < 0) throw new HalconException("gen_rectangle2: negative length");
                return RegionOps.Rect2Region(v(row), v(column), v(phi), v(length1), v(length2));
            }, row, column, phi, length1, length2);

        public static void GenRegionLine(out HObject regionLines, HTuple beginRow, HTuple beginCol, HTuple endRow, HTuple endCol)
            => regionLines = Generate("gen_region_line", v => RegionOps.Line(Rnd(v(beginRow)), Rnd(v(beginCol)), Rnd(v(endRow)), Rnd(v(endCol))), beginRow, beginCol, endRow, endCol);
        private static int Rnd(double v) => (int)Math.Round(v, MidpointRounding.AwayFromZero);

        public static void MoveRegion(HObject region, out HObject regionMoved, HTuple row, HTuple column)
        {
            int dr = Rnd(row.D), dc = Rnd(column.D);
            regionMoved = PerRegion(region, "move_region", r => RegionOps.Shift(r, dr, dc));
        }

        // Pixel (r, c) of the result takes pixel (floor((r + 0.5) / sy), floor((c + 0.5) / sx)).
        public static void ZoomRegion(HObject region, out HObject regionZoom, HTuple scaleWidth, HTuple scaleHeight)
        {
            double sx = scaleWidth.D, sy = scaleHeight.D;
            if (sx <= 0 || sy <= 0) throw new HalconException("zoom_region: wrong scale");
            int Lo(int a, double s) => (int)Math.Ceiling(a * s - 0.5);
            regionZoom = PerRegion(region, "zoom_region", reg => Region.FromRuns(reg.Runs.SelectMany(r =>
                Enumerable.Range(Lo(r.Row, sy), Math.Max(0, Lo(r.Row + 1, sy) - Lo(r.Row, sy))).Select(y => new Run(y, Lo(r.C1, sx), Lo(r.C2 + 1, sx) - 1)))));
        }

        // HALCON's matrix maps (row, col): row' = h0 row + h1 col + h2, col' = h3 row + h4 col + h5;
        // each result pixel takes the region pixel its centre maps back to.
        public static void AffineTransRegion(HObject region, out HObject regionAffineTrans, HTuple homMat2D, HTuple interpolate)
        {
            var h = homMat2D.DArr;
            if (h.Length != 6) throw new HalconException("affine_trans_region: wrong matrix");
            if (interpolate.S != "true") throw new HalconException("affine_trans_region: wrong interpolation '" + interpolate.S + "'");
            double det = h[0] * h[4] - h[1] * h[3];
            if (Math.Abs(det) < 1e-12) throw new HalconException("affine_trans_region: matrix not invertible");
            double i0 = h[4] / det, i1 = -h[1] / det, i3 = -h[3] / det, i4 = h[0] / det;
            regionAffineTrans = PerRegion(region, "affine_trans_region", reg =>
            {
                if (reg.Runs.Length == 0) return reg;
                var rows = new RegionOps.Rows(reg);
                reg.Bounds(out int r1, out int c1, out int r2, out int c2);
                double rmin = double.MaxValue, rmax = double.MinValue, cmin = double.MaxValue, cmax = double.MinValue;
                // The corners of the pixel rectangle (pixel centres + 0.5) mapped, back to pixel coordinates.
                foreach (double R in new[] { r1, r2 + 1 }) foreach (double C in new[] { c1, c2 + 1 })
                {
                    double y = h[0] * R + h[1] * C + h[2] - 0.5, x = h[3] * R + h[4] * C + h[5] - 0.5;
                    rmin = Math.Min(rmin, y); rmax = Math.Max(rmax, y); cmin = Math.Min(cmin, x); cmax = Math.Max(cmax, x);
                }
                var res = new List<Run>();
                for (int y = (int)Math.Floor(rmin); y <= (int)Math.Ceiling(rmax); y++)
                    for (int x = (int)Math.Floor(cmin); x <= (int)Math.Ceiling(cmax); x++)
                    {
                        double ry = y + 0.5 - h[2], rx = x + 0.5 - h[5];
                        int sr = (int)Math.Floor(i0 * ry + i1 * rx), sc = (int)Math.Floor(i3 * ry + i4 * rx);
                        if (rows.Contains(sr, sc)) res.Add(new Run(y, x, x));
                    }
                return Region.FromRuns(res);
            });
        }

        // Cuts each region into equal cells of about width x height (the sizes adapted so the cells
        // fill its enclosing rectangle), row by row; empty parts are left out.
        public static void PartitionRectangle(HObject region, out HObject partitioned, HTuple width, HTuple height)
        {
            double w = width.D, h = height.D;
            if (w < 1 || h < 1) throw new HalconException("partition_rectangle: wrong size");
            partitioned = RegObj(Regs(region, "partition_rectangle").SelectMany(reg =>
            {
                var parts = new List<Region>();
                if (reg.Runs.Length == 0) return parts;
                reg.Bounds(out int r1, out int c1, out int r2, out int c2);
                int nx = Math.Max(1, (int)Math.Round((c2 - c1 + 1) / w)), ny = Math.Max(1, (int)Math.Round((r2 - r1 + 1) / h));
                for (int j = 0; j < ny; j++)
                    for (int i = 0; i < nx; i++)
                    {
                        var cell = Region.Rect(r1 + (r2 - r1 + 1) * j / ny, c1 + (c2 - c1 + 1) * i / nx, r1 + (r2 - r1 + 1) * (j + 1) / ny - 1, c1 + (c2 - c1 + 1) * (i + 1) / nx - 1);
                        var part = reg.Intersect(cell);
                        if (part.Runs.Length > 0) parts.Add(part);
                    }
                return parts;
            }).ToList());
        }

        // 'first_point': by the first pixel (row, then column; or column, then row); 'character': side by
        // side regions (overlapping rows, for 'row') by column, others by row.
        public static void SortRegion(HObject regions, out HObject sortedRegions, HTuple sortMode, HTuple order, HTuple rowOrCol)
        {
            string mode = sortMode.S, ord = order.S, rc = rowOrCol.S;
            // HALCON also has other sort modes, such as 'upper_left' or 'last_point'; those throw
            // here.
            if (mode != "first_point" && mode != "character") throw new HalconException("sort_region: wrong sort mode '" + mode + "'");
            // Only ascending order 'true' is accepted; HALCON also sorts in descending order with
            // 'false', which throws here.
            if (ord != "true") throw new HalconException("sort_region: wrong order '" + ord + "'");
            if (rc != "row" && rc != "column") throw new HalconException("sort_region: wrong RowOrCol '" + rc + "'");
            bool byRow = rc == "row";
            var list = Regs(regions, "sort_region");
            int[] Key(Region r)
            {
                if (r.Runs.Length == 0) return new int[6];
                r.Bounds(out int r1, out int c1, out int r2, out int c2);
                var f = r.Runs[0];
                return byRow ? new[] { f.Row, f.C1, r1, r2, c1, c2 } : new[] { f.C1, f.Row, c1, c2, r1, r2 };
            }
            int Cmp(int[] a, int[] b)
            {
                if (mode == "character") return a[2] <= b[3] && b[2] <= a[3] && a[4] != b[4] ? a[4].CompareTo(b[4]) : a[2].CompareTo(b[2]);
                return a[0] != b[0] ? a[0].CompareTo(b[0]) : a[1].CompareTo(b[1]);
            }
            var keyed = list.Select(r => new { r, k = Key(r) }).ToList();
            // Insertion sort: stable, and safe for the non-transitive 'character' order.
            for (int i = 1; i < keyed.Count; i++)
                for (int j = i; j > 0 && Cmp(keyed[j - 1].k, keyed[j].k) > 0; j--)
                { var t = keyed[j]; keyed[j] = keyed[j - 1]; keyed[j - 1] = t; }
            sortedRegions = RegObj(keyed.Select(x => x.r).ToList());
        }

        // 'outer' (the only type passed): the pixels outside with an 8-neighbour inside.
        public static void Boundary(HObject region, out HObject regionBorder, HTuple boundaryType)
        {
            // HALCON also offers 'inner' and other boundary types; only 'outer' is accepted here.
            if (boundaryType.S != "outer") throw new HalconException("boundary: wrong boundary type '" + boundaryType.S + "'");
            regionBorder = PerRegion(region, "boundary", r => RegionOps.Subtract(RegionOps.Dilate(r, RegionOps.Rect(3, 3)), r));
        }

        public static void Convexity(HObject regions, out HTuple convexity)
            => convexity = HTuple.Of(Regs(regions, "convexity").Select(r => Feature(r, "convexity")).ToList());

        // The gray values (first channel) of the region's pixels inside the image's domain.
        private static List<float> GrayValues(Region r, Image img)
        {
            var g = img.Ch[0]; var res = new List<float>();
            foreach (var run in r.Intersect(img.Domain).Clip(img.Width, img.Height).Runs)
                for (int c = run.C1; c <= run.C2; c++) res.Add(g[run.Row * img.Width + c]);
            return res;
        }
        private static double Mean(List<float> g) => g.Count == 0 ? 0 : g.Average(v => (double)v);

        public static void GrayFeatures(HObject regions, HObject image, HTuple features, out HTuple value)
        {
            var names = features.SArr;
            // Only 'mean' is known; HALCON's other gray features, such as 'deviation' or 'min',
            // throw here.
            foreach (var n in names) if (n != "mean") throw new HalconException("gray_features: wrong feature '" + n + "'");
            var img = image.One<Image>("gray_features");
            value = HTuple.Of(Regs(regions, "gray_features").SelectMany(r => names.Select(n => Mean(GrayValues(r, img)))).ToList());
        }

        public static void Intensity(HObject regions, HObject image, out HTuple mean, out HTuple deviation)
        {
            var img = image.One<Image>("intensity");
            var m = Regs(regions, "intensity").Select(r =>
            {
                var g = GrayValues(r, img);
                double a = Mean(g);
                return new[] { a, g.Count == 0 ? 0 : Math.Sqrt(g.Sum(v => (v - a) * (v - a)) / g.Count) };
            }).ToList();
            mean = HTuple.Of(m.Select(v => v[0])); deviation = HTuple.Of(m.Select(v => v[1]));
        }

        // Percent 0 (the only value passed): the plain minimum and maximum.
        public static void MinMaxGray(HObject regions, HObject image, HTuple percent, out HTuple min, out HTuple max, out HTuple range)
        {
            // Percent must be 0 here; HALCON accepts values up to 50, which cut off that share of
            // the histogram at both ends.
            if (percent.D != 0) throw new HalconException("min_max_gray: wrong percent " + percent.D);
            var img = image.One<Image>("min_max_gray");
            var m = Regs(regions, "min_max_gray").Select(r =>
            {
                var g = GrayValues(r, img);
                if (g.Count == 0) return new double[3];
                float lo = g.Min(), hi = g.Max();
                return new double[] { lo, hi, hi - lo };
            }).ToList();
            min = HTuple.Of(m.Select(v => v[0])); max = HTuple.Of(m.Select(v => v[1])); range = HTuple.Of(m.Select(v => v[2]));
        }
    }
}
