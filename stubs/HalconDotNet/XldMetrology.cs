// Stand-in for HALCON's metrology model for lines (HalconDotNet.HOperatorSet): measure rectangles across
// the line find the edges in the image, a RANSAC line fit over the edges gives the instances.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace HalconDotNet
{
    // One line object; a model is the list of its line objects. At most one instance (num_instances 1).
    internal sealed class MetrologyLine
    {
        public double R1, C1, R2, C2, L1, L2, Sigma, Thr, MinScore = 0.7;
        public int NumMeasures = -1, Iterations = -1, Seed = 42;
        public string Transition = "all", Select = "all";
        public readonly List<double[]> Edges = new List<double[]>();      // row, col, amplitude, measure index
        public readonly List<double[]> Instances = new List<double[]>();  // row1, col1, row2, col2, inlier ratio
        public readonly List<Xld> Rects = new List<Xld>();
    }

    public static partial class HOperatorSet
    {
        private static readonly Dictionary<long, List<MetrologyLine>> Models = new Dictionary<long, List<MetrologyLine>>();
        private static long nextModel = 1;

        private static List<MetrologyLine> Model(HTuple handle, string op)
        {
            lock (Models)
                return handle.Length == 1 && (handle.V[0] is IntPtr || handle.V[0] is long) && Models.TryGetValue(handle.L, out var m) ? m
                    : throw new HalconException(op + ": invalid metrology handle");
        }

        // Index 'all': every line object of the model.
        private static List<MetrologyLine> MetrologyObjects(List<MetrologyLine> m, HTuple index, string op)
            => index.Length == 1 && index.V[0] as string == "all" ? m : throw new HalconException(op + ": wrong value of Index");

        public static void CreateMetrologyModel(out HTuple metrologyHandle)
        {
            lock (Models) { Models[nextModel] = new List<MetrologyLine>(); metrologyHandle = new HTuple(new IntPtr(nextModel++)); }
        }

        public static void ClearMetrologyModel(HTuple metrologyHandle)
        {
            Model(metrologyHandle, "clear_metrology_model");
            lock (Models) Models.Remove(metrologyHandle.L);
        }

        // The measures here sample the image they are applied to, so the size is only checked.
        public static void SetMetrologyModelImageSize(HTuple metrologyHandle, HTuple width, HTuple height)
        {
            Model(metrologyHandle, "set_metrology_model_image_size");
            if (width.I < 1 || height.I < 1) throw new HalconException("set_metrology_model_image_size: wrong image size");
        }

        public static void AddMetrologyObjectLineMeasure(HTuple metrologyHandle, HTuple rowBegin, HTuple columnBegin, HTuple rowEnd, HTuple columnEnd, HTuple measureLength1, HTuple measureLength2,
            HTuple measureSigma, HTuple measureThreshold, HTuple genParamName, HTuple genParamValue, out HTuple index)
        {
            var m = Model(metrologyHandle, "add_metrology_object_line_measure");
            if (genParamName.Length + genParamValue.Length > 0) throw new HalconException("add_metrology_object_line_measure: no generic parameters expected");
            var o = new MetrologyLine { R1 = rowBegin.D, C1 = columnBegin.D, R2 = rowEnd.D, C2 = columnEnd.D };
            lock (m) m.Add(o);
            SetParam(o, "measure_length1", measureLength1, "add_metrology_object_line_measure");
            SetParam(o, "measure_length2", measureLength2, "add_metrology_object_line_measure");
            SetParam(o, "measure_sigma", measureSigma, "add_metrology_object_line_measure");
            SetParam(o, "measure_threshold", measureThreshold, "add_metrology_object_line_measure");
            index = m.Count - 1;
        }

        public static void SetMetrologyObjectParam(HTuple metrologyHandle, HTuple index, HTuple genParamName, HTuple genParamValue)
        {
            var m = Model(metrologyHandle, "set_metrology_object_param");
            string[] names = genParamName.SArr;
            if (names.Length != genParamValue.Length) throw new HalconException("set_metrology_object_param: names and values of different length");
            foreach (var o in MetrologyObjects(m, index, "set_metrology_object_param"))
                for (int i = 0; i < names.Length; i++) SetParam(o, names[i], new HTuple(new[] { genParamValue.V[i] }), "set_metrology_object_param");
        }

        // 'measure_transition' 'light_dark': light to dark along the measure; 'measure_select' 'strongest':
        // the edge of largest amplitude; 'iterations' is the number of RANSAC draws; 'rand_seed' may come
        // as a numeric string.
        private static void SetParam(MetrologyLine o, string name, HTuple value, string op)
        {
            object v = value.V[0];
            double Num(double lo, double hi)
            {
                double d = v is string s ? (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double p) ? p : double.NaN) : HTuple.Num(v);
                return d >= lo && d <= hi ? d : throw new HalconException(op + ": wrong value of '" + name + "': " + v);
            }
            string Str(params string[] allowed) => v is string s && allowed.Contains(s) ? s : throw new HalconException(op + ": wrong value of '" + name + "': " + v);
            switch (name)
            {
                case "measure_length1": o.L1 = Num(1, 1e6); break;
                case "measure_length2": o.L2 = Num(0, 1e6); break;
                case "measure_sigma": o.Sigma = Num(0.4, 100); break;
                case "measure_threshold": o.Thr = Num(1e-9, 255); break;
                case "num_measures": o.NumMeasures = (int)Num(1, 1e6); break;
                case "measure_transition": o.Transition = Str("all", "light_dark"); break;
                case "measure_select": o.Select = Str("all", "strongest"); break;
                case "min_score": o.MinScore = Num(0, 1e9); break; // above 1 no instance passes
                case "iterations": o.Iterations = (int)Num(-1, 1e9); break;
                case "rand_seed": o.Seed = (int)Num(0, int.MaxValue); break;
                default: throw new HalconException(op + ": unknown parameter '" + name + "'");
            }
        }

        public static void ApplyMetrologyModel(HObject image, HTuple metrologyHandle)
        {
            var m = Model(metrologyHandle, "apply_metrology_model");
            var img = image.One<Image>("apply_metrology_model");
            foreach (var o in m) Measure(o, img);
        }

        private static double Gray(Image img, double r, double c)
        {
            r = Math.Max(0, Math.Min(img.Height - 1, r)); c = Math.Max(0, Math.Min(img.Width - 1, c));
            int r0 = Math.Min((int)r, img.Height - 2 < 0 ? 0 : img.Height - 2), c0 = Math.Min((int)c, img.Width - 2 < 0 ? 0 : img.Width - 2);
            int r1 = Math.Min(r0 + 1, img.Height - 1), c1 = Math.Min(c0 + 1, img.Width - 1);
            double fr = r - r0, fc = c - c0; var g = img.Ch[0];
            return (1 - fr) * ((1 - fc) * g[r0 * img.Width + c0] + fc * g[r0 * img.Width + c1]) + fr * ((1 - fc) * g[r1 * img.Width + c0] + fc * g[r1 * img.Width + c1]);
        }

        // The measures run perpendicular to the line, from its right to its left side (seen from the begin
        // point): the profile, averaged over 2*L2+1 samples along the line, is smoothed with a Gaussian of
        // Sigma and its derivative's extrema above Thr are the edges (positive: dark to light). Without
        // 'num_measures' the measures are 10 pixels apart.
        private static void Measure(MetrologyLine o, Image img)
        {
            o.Edges.Clear(); o.Instances.Clear(); o.Rects.Clear();
            double dr = o.R2 - o.R1, dc = o.C2 - o.C1, len = Math.Sqrt(dr * dr + dc * dc);
            if (len < 1e-9) return;
            dr /= len; dc /= len;
            double nr = -dc, nc = dr;
            int n = o.NumMeasures > 0 ? o.NumMeasures : Math.Max(1, (int)(len / 10));
            int ext = (int)Math.Ceiling(3 * o.Sigma) + 1, half = (int)Math.Floor(o.L1) + ext, l2 = (int)Math.Round(o.L2);
            var kernel = Enumerable.Range(-ext, 2 * ext + 1).Select(k => Math.Exp(-k * k / (2 * o.Sigma * o.Sigma))).ToArray();
            double ks = kernel.Sum();
            for (int i = 0; i < n; i++)
            {
                double t = len * (i + 0.5) / n, pr = o.R1 + t * dr, pc = o.C1 + t * dc;
                o.Rects.Add(new Xld(
                    new[] { -1, 1, 1, -1, -1 }.Select((s, k) => pr + s * o.L1 * nr + new[] { -1, -1, 1, 1, -1 }[k] * o.L2 * dr).ToArray(),
                    new[] { -1, 1, 1, -1, -1 }.Select((s, k) => pc + s * o.L1 * nc + new[] { -1, -1, 1, 1, -1 }[k] * o.L2 * dc).ToArray()));
                var prof = new double[2 * half + 1];
                for (int s = -half; s <= half; s++)
                {
                    double sum = 0;
                    for (int u = -l2; u <= l2; u++) sum += Gray(img, pr + s * nr + u * dr, pc + s * nc + u * dc);
                    prof[s + half] = sum / (2 * l2 + 1);
                }
                var sm = new double[prof.Length];
                for (int k = 0; k < prof.Length; k++)
                {
                    double sum = 0;
                    for (int j = -ext; j <= ext; j++) sum += kernel[j + ext] * prof[Math.Max(0, Math.Min(prof.Length - 1, k + j))];
                    sm[k] = sum / ks;
                }
                var found = new List<double[]>();
                int lim = (int)Math.Floor(o.L1);
                double D(int k) => (sm[k + 1] - sm[k - 1]) / 2;
                for (int s = -lim; s <= lim; s++)
                {
                    int k = s + half;
                    double d0 = D(k), a = Math.Abs(d0);
                    if (a < o.Thr || a < Math.Abs(D(k - 1)) || a <= Math.Abs(D(k + 1))) continue;
                    double am = Math.Abs(D(k - 1)), ap = Math.Abs(D(k + 1)), den = am - 2 * a + ap;
                    double off = den < 0 ? Math.Max(-0.5, Math.Min(0.5, 0.5 * (am - ap) / den)) : 0;
                    if (o.Transition == "light_dark" && d0 > 0) continue;
                    found.Add(new[] { pr + (s + off) * nr, pc + (s + off) * nc, d0, i });
                }
                if (found.Count == 0) continue;
                if (o.Select == "strongest") o.Edges.Add(found.OrderByDescending(e => Math.Abs(e[2])).First());
                else o.Edges.AddRange(found);
            }
            FitInstance(o, n, dr, dc);
        }

        // RANSAC over the edges (Iterations draws of two edges, seeded), least-squares refit on the inliers
        // (within 3.5 pixels, HALCON's default distance_threshold). Score: share of measures with an inlier;
        // the instance is kept if that is at least min_score.
        private static void FitInstance(MetrologyLine o, int numMeasures, double ldr, double ldc)
        {
            const double distThr = 3.5;
            var rng = new Random(o.Seed);
            int n = o.Edges.Count, iters = o.Iterations > 0 ? o.Iterations : 200;
            if (n < 2) return;
            List<int> best = null;
            for (int it = 0; it < iters; it++)
            {
                int a = rng.Next(n), b = rng.Next(n);
                if (a == b) continue;
                double[] p = o.Edges[a], q = o.Edges[b];
                double er = q[0] - p[0], ec = q[1] - p[1], l = Math.Sqrt(er * er + ec * ec);
                if (l < 1e-9) continue;
                var inl = Enumerable.Range(0, n).Where(k => Math.Abs((o.Edges[k][0] - p[0]) * ec - (o.Edges[k][1] - p[1]) * er) / l <= distThr).ToList();
                if (best == null || inl.Count > best.Count) best = inl;
            }
            if (best == null) return;
            double r0 = 0, c0 = 0, dr = 0, dc = 0;
            for (int pass = 0; pass < 2; pass++)
            {
                if (!XldGeom.FitLine(best.Select(k => o.Edges[k][0]).ToList(), best.Select(k => o.Edges[k][1]).ToList(), null, out r0, out c0, out dr, out dc)) return;
                double rr0 = r0, cc0 = c0, ddr = dr, ddc = dc;
                var again = Enumerable.Range(0, n).Where(k => Math.Abs((o.Edges[k][0] - rr0) * ddc - (o.Edges[k][1] - cc0) * ddr) <= distThr).ToList();
                if (again.Count < 2) break;
                best = again;
            }
            if (best.Select(k => o.Edges[k][3]).Distinct().Count() / (double)numMeasures < o.MinScore) return;
            if (dr * ldr + dc * ldc < 0) { dr = -dr; dc = -dc; }
            double t1 = (o.R1 - r0) * dr + (o.C1 - c0) * dc, t2 = (o.R2 - r0) * dr + (o.C2 - c0) * dc;
            o.Instances.Add(new[] { r0 + t1 * dr, c0 + t1 * dc, r0 + t2 * dr, c0 + t2 * dc, best.Count / (double)n });
        }

        private static IEnumerable<double[]> MetrologyInstances(List<MetrologyLine> m, HTuple index, HTuple instance, string op)
        {
            var objs = MetrologyObjects(m, index, op);
            if (instance.Length == 1 && instance.V[0] is string s)
                return s == "all" ? objs.SelectMany(o => o.Instances) : throw new HalconException(op + ": wrong value of Instance '" + s + "'");
            var idx = instance.V.Select(v => v is long l ? l : throw new HalconException(op + ": wrong type of Instance")).ToList();
            return objs.SelectMany(o => idx.Where(i => i >= 0 && i < o.Instances.Count).Select(i => o.Instances[(int)i]));
        }

        // 'result_type': 'inlier_ratio' (share of the measured edges on the instance line);
        // 'instance_rows'/'instance_cols' (rows/columns of the instance's begin and end point).
        public static void GetMetrologyObjectResult(HTuple metrologyHandle, HTuple index, HTuple instance, HTuple genParamName, HTuple genParamValue, out HTuple parameter)
        {
            const string op = "get_metrology_object_result";
            var m = Model(metrologyHandle, op);
            if (genParamName.S != "result_type") throw new HalconException(op + ": wrong value of GenParamName '" + genParamName.S + "'");
            string t = genParamValue.S;
            Func<double[], IEnumerable<double>> f;
            switch (t)
            {
                case "inlier_ratio": f = i => new[] { i[4] }; break;
                case "instance_rows": f = i => new[] { i[0], i[2] }; break;
                case "instance_cols": f = i => new[] { i[1], i[3] }; break;
                default: throw new HalconException(op + ": wrong value of result_type '" + t + "'");
            }
            parameter = HTuple.Of(MetrologyInstances(m, index, instance, op).SelectMany(f).ToList());
        }

        // The measure rectangles as contours, and all the edges found (transition 'all').
        public static void GetMetrologyObjectMeasures(out HObject contours, HTuple metrologyHandle, HTuple index, HTuple transition, out HTuple row, out HTuple column)
        {
            const string op = "get_metrology_object_measures";
            var objs = MetrologyObjects(Model(metrologyHandle, op), index, op);
            if (transition.S != "all") throw new HalconException(op + ": wrong value of Transition '" + transition.S + "'");
            var edges = objs.SelectMany(o => o.Edges).ToList();
            contours = XldObj(objs.SelectMany(o => o.Rects).ToList());
            row = HTuple.Of(edges.Select(e => e[0])); column = HTuple.Of(edges.Select(e => e[1]));
        }

        // Each instance line as a contour with points at most resolution apart.
        public static void GetMetrologyObjectResultContour(out HObject contour, HTuple metrologyHandle, HTuple index, HTuple instance, HTuple resolution)
        {
            const string op = "get_metrology_object_result_contour";
            double res = resolution.D;
            if (res < 1.192e-7) throw new HalconException(op + ": wrong value of Resolution");
            contour = XldObj(MetrologyInstances(Model(metrologyHandle, op), index, instance, op).Select(i =>
            {
                int k = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(XldGeom.Sq(i[2] - i[0]) + XldGeom.Sq(i[3] - i[1])) / res));
                return new Xld(Enumerable.Range(0, k + 1).Select(j => i[0] + (i[2] - i[0]) * j / k).ToArray(),
                               Enumerable.Range(0, k + 1).Select(j => i[1] + (i[3] - i[1]) * j / k).ToArray());
            }).ToList());
        }
    }
}
