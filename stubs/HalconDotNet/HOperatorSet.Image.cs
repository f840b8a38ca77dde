// Stand-in for HALCON's image operators (HalconDotNet.HOperatorSet). Filters compute on the input's
// domain (pixels outside it are 0 in the result, whose domain is the input's), read across the image
// border by mirroring, and keep the pixel type (byte values rounded and clipped to 0..255).
using System;
using System.Linq;
using System.Runtime.InteropServices;
using static HalconDotNet.ImageKit;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        // A string parameter that must be one of the listed values (hidden and unknown values throw).
        private static string Pick(HTuple t, string op, params string[] allowed)
        {
            string s = t.S;
            if (!allowed.Contains(s)) throw new HalconException(op + ": wrong value '" + s + "'");
            return s;
        }

        private static int Mask(HTuple t, string op)
        {
            int m = t.I;
            if (m < 1) throw new HalconException(op + ": wrong mask size " + m);
            return m | 1; // even sizes use the next odd size
        }

        public static void MeanImage(HObject image, out HObject objOut, HTuple maskWidth, HTuple maskHeight)
        {
            int mw = Mask(maskWidth, "mean_image"), mh = Mask(maskHeight, "mean_image");
            objOut = new HObject(Arg<Image>(image, "mean_image").Select(i =>
                (Iconic)Filter(i, i.Type, (s, r1, c1, r2, c2) => Box(s, i.Width, i.Height, r1, c1, r2, c2, mw, mh))));
        }

        // res = round((orig - mean) * factor) + orig
        public static void Emphasize(HObject image, out HObject objOut, HTuple maskWidth, HTuple maskHeight, HTuple factor)
        {
            int mw = Mask(maskWidth, "emphasize"), mh = Mask(maskHeight, "emphasize");
            double f = factor.D;
            objOut = new HObject(Arg<Image>(image, "emphasize").Select(i => (Iconic)Filter(i, i.Type, (s, r1, c1, r2, c2) =>
            {
                var m = Box(s, i.Width, i.Height, r1, c1, r2, c2, mw, mh);
                for (int k = 0; k < m.Length; k++) m[k] = (float)(Math.Round((s[k] - m[k]) * f) + s[k]);
                return m;
            })));
        }

        public static void ScaleImage(HObject image, out HObject objOut, HTuple mult, HTuple add)
        {
            double m = mult.D, a = add.D;
            objOut = new HObject(Arg<Image>(image, "scale_image").Select(i => (Iconic)Point(i, i.Type, i.Domain, (k, p) => i.Ch[k][p] * m + a)));
        }

        // Stretches the domain's gray range (min..max over all channels) to 0..255.
        public static void ScaleImageMax(HObject image, out HObject objOut)
        {
            objOut = new HObject(Arg<Image>(image, "scale_image_max").Select(i =>
            {
                double lo = double.MaxValue, hi = double.MinValue;
                foreach (var ch in i.Ch) foreach (var r in i.Domain.Runs)
                        for (int p = r.Row * i.Width + r.C1, e = p + r.C2 - r.C1; p <= e; p++) { lo = Math.Min(lo, ch[p]); hi = Math.Max(hi, ch[p]); }
                double m = hi > lo ? 255.0 / (hi - lo) : 1, a = hi > lo ? -m * lo : 0;
                return (Iconic)Point(i, i.Type, i.Domain, (k, p) => Math.Max(0, Math.Min(255, i.Ch[k][p] * m + a)));
            }));
        }

        private static HObject Arith(HObject a, HObject b, string op, Func<double, double, double> f)
            => new HObject(Pairs(a, b, op).Select(p =>
            {
                if (p.Item1.Type != p.Item2.Type) throw new HalconException(op + ": images of different pixel type");
                return (Iconic)Point(p.Item1, p.Item1.Type, p.Item1.Domain.Intersect(p.Item2.Domain), (k, i) => f(p.Item1.Ch[k][i], p.Item2.Ch[k][i]));
            }));

        public static void SubImage(HObject imageMinuend, HObject imageSubtrahend, out HObject objOut, HTuple mult, HTuple add)
        {
            double m = mult.D, a = add.D;
            objOut = Arith(imageMinuend, imageSubtrahend, "sub_image", (x, y) => (x - y) * m + a);
        }

        public static void AddImage(HObject image1, HObject image2, out HObject objOut, HTuple mult, HTuple add)
        {
            double m = mult.D, a = add.D;
            objOut = Arith(image1, image2, "add_image", (x, y) => (x + y) * m + a);
        }

        // Sobel with A = [1 2 1; 0 0 0; -1 -2 -1] (rows) and B = [1 0 -1; 2 0 -2; 1 0 -1] (columns), each / 4.
        public static void SobelAmp(HObject image, out HObject objOut, HTuple filterType, HTuple size)
        {
            string t = Pick(filterType, "sobel_amp", "sum_sqrt", "sum_abs", "x", "y");
            if (size.I != 3) throw new HalconException("sobel_amp: mask size " + size.I + " not supported");
            var d = new[] { 1.0, 0, -1 }; var s = new[] { 0.25, 0.5, 0.25 };
            objOut = new HObject(Arg<Image>(image, "sobel_amp").Select(i =>
            {
                string type = i.Type == "byte" && (t == "x" || t == "y") ? "int2" : i.Type;
                return (Iconic)Filter(i, type, (p, r1, c1, r2, c2) =>
                {
                    var a = Sep(p, i.Width, i.Height, r1, c1, r2, c2, s, d);
                    var b = Sep(p, i.Width, i.Height, r1, c1, r2, c2, d, s);
                    for (int k = 0; k < a.Length; k++)
                        a[k] = t == "sum_sqrt" ? (float)Math.Sqrt(a[k] * a[k] + b[k] * b[k]) : t == "sum_abs" ? Math.Abs(a[k]) + Math.Abs(b[k]) : t == "x" ? b[k] : a[k];
                    return a;
                });
            }));
        }

        // Derivatives of the image smoothed by a Gaussian of the given sigma; the result is 'real'.
        public static void DerivateGauss(HObject image, out HObject objOut, HTuple sigma, HTuple component)
        {
            double sg = sigma.D;
            string c = Pick(component, "derivate_gauss", "none", "x", "y", "gradient", "xx", "yy", "xy", "laplace");
            if (sg <= 0) throw new HalconException("derivate_gauss: wrong sigma " + sg);
            int h = (int)Math.Ceiling(3 * sg);
            double[] K(int order) => Enumerable.Range(-h, 2 * h + 1).Select(u =>
            {
                double g = Math.Exp(-u * u / (2 * sg * sg)) / (Math.Sqrt(2 * Math.PI) * sg);
                return order == 0 ? g : order == 1 ? u / (sg * sg) * g : (u * u / (sg * sg) - 1) / (sg * sg) * g;
            }).ToArray(); // correlation weights: derivative at the centre
            double[] g0 = K(0), g1 = K(1), g2 = K(2);
            objOut = new HObject(Arg<Image>(image, "derivate_gauss").Select(i => (Iconic)Filter(i, "real", (p, r1, c1, r2, c2) =>
            {
                float[] F(double[] kx, double[] ky) => Sep(p, i.Width, i.Height, r1, c1, r2, c2, kx, ky);
                switch (c)
                {
                    case "none": return F(g0, g0);
                    case "x": return F(g1, g0);
                    case "y": return F(g0, g1);
                    case "xx": return F(g2, g0);
                    case "yy": return F(g0, g2);
                    case "xy": return F(g1, g1);
                    case "laplace": { var a = F(g2, g0); var b = F(g0, g2); for (int k = 0; k < a.Length; k++) a[k] += b[k]; return a; }
                    default: { var a = F(g1, g0); var b = F(g0, g1); for (int k = 0; k < a.Length; k++) a[k] = (float)Math.Sqrt(a[k] * a[k] + b[k] * b[k]); return a; }
                }
            })));
        }

        // Erosion then dilation (opening) or dilation then erosion (closing) with a gray structuring element;
        // the first step covers the domain's rectangle widened by the element.
        private static Image GrayMorph(Image i, Image se, bool open)
        {
            int ey = se.Height, ex = se.Width;
            return Filter(i, i.Type, (p, r1, c1, r2, c2) =>
            {
                int a1 = Math.Max(0, r1 - ey), b1 = Math.Max(0, c1 - ex), a2 = Math.Min(i.Height - 1, r2 + ey), b2 = Math.Min(i.Width - 1, c2 + ex);
                var first = Morph(p, i.Width, i.Height, a1, b1, a2, b2, se, !open, i.Type);
                return Morph(first, i.Width, i.Height, r1, c1, r2, c2, se, open, i.Type);
            });
        }

        private static Image SE(HObject se, string op)
        {
            var s = se.One<Image>(op);
            if (s.Domain.Runs.Length == 0) throw new HalconException(op + ": empty structuring element");
            return s;
        }

        public static void GrayOpening(HObject image, HObject SE, out HObject objOut)
        {
            var se = HOperatorSet.SE(SE, "gray_opening");
            objOut = new HObject(Arg<Image>(image, "gray_opening").Select(i => (Iconic)GrayMorph(i, se, true)));
        }

        // closing - image
        public static void GrayBothat(HObject image, HObject SE, out HObject objOut)
        {
            var se = HOperatorSet.SE(SE, "gray_bothat");
            objOut = new HObject(Arg<Image>(image, "gray_bothat").Select(i =>
            {
                var c = GrayMorph(i, se, false);
                return (Iconic)Point(i, i.Type, i.Domain, (k, p) => c.Ch[k][p] - i.Ch[k][p]);
            }));
        }

        // Flat dilation: the maximum over a maskHeight x maskWidth rectangle.
        public static void GrayDilationRect(HObject image, out HObject objOut, HTuple maskHeight, HTuple maskWidth)
        {
            int mh = maskHeight.I, mw = maskWidth.I;
            if (mh < 1 || mw < 1) throw new HalconException("gray_dilation_rect: wrong mask size");
            objOut = new HObject(Arg<Image>(image, "gray_dilation_rect").Select(i =>
                (Iconic)Filter(i, i.Type, (p, r1, c1, r2, c2) => MaxRect(p, i.Width, i.Height, r1, c1, r2, c2, mw, mh))));
        }

        // The destination with the source's gray values painted in on the source's domain; domain of the destination.
        public static void PaintGray(HObject imageSource, HObject imageDestination, out HObject objOut)
            => objOut = new HObject(Pairs(imageDestination, imageSource, "paint_gray").Select(p =>
            {
                var (d, s) = p;
                var res = new Image(d.Width, d.Height, d.Type, d.Ch.Select(c => (float[])c.Clone()).ToArray(), d.Domain);
                Paint(s, res);
                return (Iconic)res;
            }));

        private static void Paint(Image s, Image d)
        {
            for (int k = 0; k < d.Ch.Length; k++)
                foreach (var r in s.Domain.Runs)
                    for (int p = r.Row * d.Width + r.C1, e = p + r.C2 - r.C1; p <= e; p++) d.Ch[k][p] = Image.ToType(d.Type, s.Ch[k][p]);
        }

        // Writes into the destination's pixels in place (images sharing its pixels see the change, as in HALCON).
        public static void OverpaintGray(HObject imageDestination, HObject imageSource)
        {
            foreach (var (d, s) in Pairs(imageDestination, imageSource, "overpaint_gray")) Paint(s, d);
        }

        public static void SetGrayval(HObject image, HTuple row, HTuple column, HTuple grayval)
        {
            var im = image.One<Image>("set_grayval");
            double[] r = row.DArr, c = column.DArr, g = grayval.DArr;
            if (r.Length != c.Length || (g.Length != 1 && g.Length != r.Length)) throw new HalconException("set_grayval: parameters of different length");
            for (int k = 0; k < r.Length; k++)
            {
                int y = (int)r[k], x = (int)c[k];
                if (y < 0 || x < 0 || y >= im.Height || x >= im.Width) throw new HalconException("set_grayval: point outside the image");
                im.Ch[0][y * im.Width + x] = Image.ToType(im.Type, g[g.Length == 1 ? 0 : k]);
            }
        }

        private static string Interp(HTuple t, string op) => Pick(t, op, "nearest_neighbor", "bilinear", "constant", "weighted");

        // The full image scaled to the new size (the domain is ignored; the result has a full domain).
        private static Image Zoom(Image i, int w, int h, string mode)
        {
            double sy = (double)h / i.Height, sx = (double)w / i.Width;
            var src = mode == "constant" || mode == "weighted" ? Smoothed(i.WithDomain(Region.Rect(0, 0, i.Height - 1, i.Width - 1)), sy, sx) : i;
            return Warp(src.WithDomain(Region.Rect(0, 0, i.Height - 1, i.Width - 1)), w, h, (y, x) => ((y + 0.5) / sy - 0.5, (x + 0.5) / sx - 0.5), mode == "nearest_neighbor", false);
        }

        public static void ZoomImageSize(HObject image, out HObject objOut, HTuple width, HTuple height, HTuple interpolation)
        {
            int w = width.I, h = height.I;
            string m = Interp(interpolation, "zoom_image_size");
            if (w < 1 || h < 1) throw new HalconException("zoom_image_size: wrong size");
            objOut = new HObject(Arg<Image>(image, "zoom_image_size").Select(i => (Iconic)Zoom(i, w, h, m)));
        }

        public static void ZoomImageFactor(HObject image, out HObject objOut, HTuple scaleWidth, HTuple scaleHeight, HTuple interpolation)
        {
            double fw = scaleWidth.D, fh = scaleHeight.D;
            string m = Interp(interpolation, "zoom_image_factor");
            objOut = new HObject(Arg<Image>(image, "zoom_image_factor").Select(i =>
            {
                int w = (int)Math.Round(i.Width * fw), h = (int)Math.Round(i.Height * fh);
                if (w < 1 || h < 1) throw new HalconException("zoom_image_factor: wrong scale");
                return (Iconic)Zoom(i, w, h, m);
            }));
        }

        // Counter-clockwise by phi degrees about the image centre; 90 and 270 exchange width and height.
        public static void RotateImage(HObject image, out HObject objOut, HTuple phi, HTuple interpolation)
        {
            double a = phi.D * Math.PI / 180;
            string m = Interp(interpolation, "rotate_image");
            double cs = Math.Round(Math.Cos(a), 12), sn = Math.Round(Math.Sin(a), 12);
            bool swap = Math.Abs(cs) < 1e-12;
            objOut = new HObject(Arg<Image>(image, "rotate_image").Select(i =>
            {
                int w = swap ? i.Height : i.Width, h = swap ? i.Width : i.Height;
                double cy = (i.Height - 1) / 2.0, cx = (i.Width - 1) / 2.0, oy = (h - 1) / 2.0, ox = (w - 1) / 2.0;
                return (Iconic)Warp(i, w, h, (y, x) => (cy + cs * (y - oy) + sn * (x - ox), cx - sn * (y - oy) + cs * (x - ox)), m == "nearest_neighbor");
            }));
        }

        // homMat2D [a b c; d e f] maps (row, column) = pixel centres + 0.5 (HALCON's convention for images).
        public static void AffineTransImage(HObject image, out HObject objOut, HTuple homMat2D, HTuple interpolation, HTuple adaptImageSize)
        {
            var t = homMat2D.DArr;
            if (t.Length != 6) throw new HalconException("affine_trans_image: wrong matrix");
            string m = Interp(interpolation, "affine_trans_image");
            bool adapt = Pick(adaptImageSize, "affine_trans_image", "true", "false") == "true";
            double det = t[0] * t[4] - t[1] * t[3];
            if (Math.Abs(det) < 1e-12) throw new HalconException("affine_trans_image: matrix not invertible");
            objOut = new HObject(Arg<Image>(image, "affine_trans_image").Select(i =>
            {
                Size(i, (y, x) => (t[0] * y + t[1] * x + t[2], t[3] * y + t[4] * x + t[5], 1.0), adapt, out int w, out int h);
                var src = m == "constant" || m == "weighted" ? Smoothed(i, Math.Sqrt(t[0] * t[0] + t[3] * t[3]), Math.Sqrt(t[1] * t[1] + t[4] * t[4])) : i;
                return (Iconic)Warp(src, w, h, (y, x) =>
                {
                    double u = y + 0.5 - t[2], v = x + 0.5 - t[5];
                    return ((t[4] * u - t[1] * v) / det - 0.5, (-t[3] * u + t[0] * v) / det - 0.5);
                }, m == "nearest_neighbor");
            }));
        }

        // The output size: the input's, or (adapted) enough to hold the transformed corners.
        private static void Size(Image i, Func<double, double, (double, double, double)> f, bool adapt, out int w, out int h)
        {
            w = i.Width; h = i.Height;
            if (!adapt) return;
            double my = 0, mx = 0;
            foreach (var (y, x) in new[] { (0.0, 0.0), (i.Height, 0.0), (0.0, i.Width), ((double)i.Height, (double)i.Width) })
            {
                var (a, b, c) = f(y, x);
                my = Math.Max(my, a / c); mx = Math.Max(mx, b / c);
            }
            h = Math.Max(1, (int)Math.Ceiling(my)); w = Math.Max(1, (int)Math.Ceiling(mx));
        }

        public static void ProjectiveTransImage(HObject image, out HObject objOut, HTuple homMat2D, HTuple interpolation, HTuple adaptImageSize, HTuple transformDomain)
        {
            var t = homMat2D.DArr;
            if (t.Length != 9) throw new HalconException("projective_trans_image: wrong matrix");
            string m = Pick(interpolation, "projective_trans_image", "nearest_neighbor", "bilinear");
            bool adapt = Pick(adaptImageSize, "projective_trans_image", "true", "false") == "true";
            bool dom = Pick(transformDomain, "projective_trans_image", "true", "false") == "true";
            var n = Inverse3(t);
            objOut = new HObject(Arg<Image>(image, "projective_trans_image").Select(i =>
            {
                Size(i, (y, x) => (t[0] * y + t[1] * x + t[2], t[3] * y + t[4] * x + t[5], t[6] * y + t[7] * x + t[8]), adapt, out int w, out int h);
                var src = dom ? i : i.WithDomain(Region.Rect(0, 0, i.Height - 1, i.Width - 1));
                var res = Warp(src, w, h, (y, x) =>
                {
                    double u = y + 0.5, v = x + 0.5, q = n[6] * u + n[7] * v + n[8];
                    return ((n[0] * u + n[1] * v + n[2]) / q - 0.5, (n[3] * u + n[4] * v + n[5]) / q - 0.5);
                }, m == "nearest_neighbor", dom);
                return (Iconic)res;
            }));
        }

        private static double[] Inverse3(double[] a)
        {
            double det = a[0] * (a[4] * a[8] - a[5] * a[7]) - a[1] * (a[3] * a[8] - a[5] * a[6]) + a[2] * (a[3] * a[7] - a[4] * a[6]);
            if (Math.Abs(det) < 1e-15) throw new HalconException("projective_trans_image: matrix not invertible");
            return new[] { a[4] * a[8] - a[5] * a[7], a[2] * a[7] - a[1] * a[8], a[1] * a[5] - a[2] * a[4],
                           a[5] * a[6] - a[3] * a[8], a[0] * a[8] - a[2] * a[6], a[2] * a[3] - a[0] * a[5],
                           a[3] * a[7] - a[4] * a[6], a[1] * a[6] - a[0] * a[7], a[0] * a[4] - a[1] * a[3] }.Select(v => v / det).ToArray();
        }

        public static void HomMat2dIdentity(out HTuple out1) => out1 = HTuple.Of(new[] { 1.0, 0, 0, 0, 1, 0 });

        // Scaling by sx (rows) and sy (columns) about the fixed point (px, py), applied after homMat2D.
        public static void HomMat2dScale(HTuple homMat2D, HTuple sx, HTuple sy, HTuple px, HTuple py, out HTuple out1)
        {
            var t = homMat2D.DArr;
            if (t.Length != 6) throw new HalconException("hom_mat2d_scale: wrong matrix");
            double a = sx.D, b = sy.D, p = px.D, q = py.D;
            out1 = HTuple.Of(new[] { a * t[0], a * t[1], a * t[2] + p - a * p, b * t[3], b * t[4], b * t[5] + q - b * q });
        }

        // The projective matrix H with q ~ H p from point correspondences (DLT, least squares with h33 = 1;
        // 'normalized_dlt' first centres and scales both point sets).
        public static void HomVectorToProjHomMat2d(HTuple px, HTuple py, HTuple pw, HTuple qx, HTuple qy, HTuple qw, HTuple method, out HTuple out1)
        {
            string m = Pick(method, "hom_vector_to_proj_hom_mat2d", "normalized_dlt", "dlt");
            double[] a = px.DArr, b = py.DArr, c = pw.DArr, d = qx.DArr, e = qy.DArr, f = qw.DArr;
            int n = a.Length;
            if (n < 4 || new[] { b, c, d, e, f }.Any(v => v.Length != n)) throw new HalconException("hom_vector_to_proj_hom_mat2d: wrong number of points");
            double[] P(double[] x, double[] w) => x.Select((v, k) => v / w[k]).ToArray();
            double[] x1 = P(a, c), y1 = P(b, c), x2 = P(d, f), y2 = P(e, f);
            double[] Norm(double[] x, double[] y)
            {
                if (m == "dlt") return new[] { 1.0, 0, 0, 0, 1, 0, 0, 0, 1 };
                double mx = x.Average(), my = y.Average(), s = Math.Sqrt(2) / Math.Max(1e-12, x.Select((v, k) => Math.Sqrt((v - mx) * (v - mx) + (y[k] - my) * (y[k] - my))).Average());
                return new[] { s, 0, -s * mx, 0, s, -s * my, 0, 0, 1 };
            }
            double[] T1 = Norm(x1, y1), T2 = Norm(x2, y2);
            var A = new double[8, 9];
            for (int k = 0; k < n; k++)
            {
                double u = T1[0] * x1[k] + T1[2], v = T1[4] * y1[k] + T1[5], U = T2[0] * x2[k] + T2[2], V = T2[4] * y2[k] + T2[5];
                var r1 = new[] { u, v, 1, 0, 0, 0, -U * u, -U * v, U };
                var r2 = new[] { 0, 0, 0, u, v, 1, -V * u, -V * v, V };
                foreach (var r in new[] { r1, r2 }) // normal equations of the 8 unknowns
                    for (int i = 0; i < 8; i++) { for (int j = 0; j < 8; j++) A[i, j] += r[i] * r[j]; A[i, 8] += r[i] * r[8]; }
            }
            var h = Solve(A).Concat(new[] { 1.0 }).ToArray();
            // H = T2^-1 * Hn * T1
            var T2i = Inverse3(T2);
            var res = Mul3(Mul3(T2i, h), T1);
            out1 = HTuple.Of(res.Select(v => v / res[8]));
        }

        private static double[] Mul3(double[] a, double[] b)
        {
            var r = new double[9];
            for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) for (int k = 0; k < 3; k++) r[i * 3 + j] += a[i * 3 + k] * b[k * 3 + j];
            return r;
        }

        // Gaussian elimination with partial pivoting of an 8 x 9 augmented system.
        private static double[] Solve(double[,] A)
        {
            for (int c = 0; c < 8; c++)
            {
                int p = Enumerable.Range(c, 8 - c).OrderByDescending(r => Math.Abs(A[r, c])).First();
                if (Math.Abs(A[p, c]) < 1e-12) throw new HalconException("hom_vector_to_proj_hom_mat2d: points in degenerate position");
                for (int j = 0; j < 9; j++) { var t = A[c, j]; A[c, j] = A[p, j]; A[p, j] = t; }
                for (int r = 0; r < 8; r++)
                    if (r != c) { double f = A[r, c] / A[c, c]; for (int j = c; j < 9; j++) A[r, j] -= f * A[c, j]; }
            }
            return Enumerable.Range(0, 8).Select(r => A[r, 8] / A[r, r]).ToArray();
        }

        public static void Compose3(HObject image1, HObject image2, HObject image3, out HObject objOut)
        {
            var a = Arg<Image>(image1, "compose3"); var b = Arg<Image>(image2, "compose3"); var c = Arg<Image>(image3, "compose3");
            if (a.Length != b.Length || a.Length != c.Length) throw new HalconException("compose3: different number of input objects");
            objOut = new HObject(a.Select((x, k) =>
            {
                var parts = new[] { x, b[k], c[k] };
                if (parts.Any(p => p.Width != x.Width || p.Height != x.Height || p.Type != x.Type || p.Ch.Length != 1))
                    throw new HalconException("compose3: input images differ in size, type or channels");
                return (Iconic)new Image(x.Width, x.Height, x.Type, parts.Select(p => (float[])p.Ch[0].Clone()).ToArray(), x.Domain.Intersect(b[k].Domain).Intersect(c[k].Domain));
            }));
        }

        // Byte order in memory of each interleaved format: index into (a, r, g, b). 'argb' is the 32-bit
        // ARGB word of Windows bitmaps (Format32bppArgb), which lies in memory as b, g, r, a.
        private static readonly (string name, int[] order)[] Formats =
        {
            ("argb", new[] { 3, 2, 1, 0 }), ("rgb", new[] { 1, 2, 3 }), ("bgr", new[] { 3, 2, 1 }),
        };

        // One byte image of 4 (or 3) bytes per pixel per row; rowBytes 'match' gives rows without padding.
        public static void InterleaveChannels(HObject multichannelImage, out HObject objOut, HTuple pixelFormat, HTuple rowBytes, HTuple alpha)
        {
            var order = Formats.FirstOrDefault(f => f.name == pixelFormat.S).order ?? throw new HalconException("interleave_channels: wrong pixel format '" + pixelFormat.S + "'");
            double al = alpha.D;
            objOut = new HObject(Arg<Image>(multichannelImage, "interleave_channels").Select(i =>
            {
                if (i.Type != "byte" || i.Ch.Length < 3) throw new HalconException("interleave_channels: a byte image of 3 or 4 channels is expected");
                int bw = i.Width * order.Length;
                int w = rowBytes.Length == 1 && rowBytes.V[0] is string s ? (s == "match" ? bw : throw new HalconException("interleave_channels: wrong row bytes '" + s + "'")) : rowBytes.I;
                if (w < bw) throw new HalconException("interleave_channels: row bytes too small");
                var res = Image.Create(w, i.Height, "byte", 1);
                for (int y = 0; y < i.Height; y++)
                    for (int x = 0; x < i.Width; x++)
                        for (int k = 0; k < order.Length; k++)
                        {
                            int c = order[k], p = y * i.Width + x;
                            res.Ch[0][y * w + x * order.Length + k] = c == 0 ? (i.Ch.Length > 3 ? i.Ch[3][p] : Image.ToType("byte", al)) : i.Ch[c - 1][p];
                        }
                return (Iconic)res;
            }));
        }

        // Reads interleaved 8-bit pixels from memory into a three-channel byte image.
        public static void GenImageInterleaved(out HObject objOut, HTuple pixelPointer, HTuple colorFormat, HTuple originalWidth, HTuple originalHeight, HTuple alignment, HTuple type, HTuple imageWidth, HTuple imageHeight, HTuple startRow, HTuple startColumn, HTuple bitsPerChannel, HTuple bitShift)
        {
            const string op = "gen_image_interleaved";
            // offsets of r, g, b within a pixel, and the bytes per pixel
            string f = Pick(colorFormat, op, "rgb", "bgr", "rgbx", "bgrx", "xrgb", "xbgr");
            int bpp = f.Length, o = f[0] == 'x' ? 1 : 0;
            int ro = o + f.Replace("x", "").IndexOf('r'), go = o + f.Replace("x", "").IndexOf('g'), bo = o + f.Replace("x", "").IndexOf('b');
            Pick(type, op, "byte");
            int ow = originalWidth.I, oh = originalHeight.I, al = alignment.I, bits = bitsPerChannel.I, shift = bitShift.I;
            if (bits != -1 && bits != 8 || shift != 0) throw new HalconException(op + ": wrong bits per channel or bit shift");
            int w = imageWidth.I == 0 ? ow : imageWidth.I, h = imageHeight.I == 0 ? oh : imageHeight.I, r0 = startRow.I, c0 = startColumn.I;
            if (ow < 1 || oh < 1 || al < 0 || w < 1 || h < 1 || r0 < 0 || c0 < 0 || r0 + h > oh || c0 + w > ow) throw new HalconException(op + ": wrong image size");
            IntPtr ptr = pixelPointer;
            if (ptr == IntPtr.Zero) throw new HalconException(op + ": null pixel pointer");
            int stride = ow * bpp;
            if (al > 1) stride = (stride + al - 1) / al * al;
            var img = Image.Create(w, h, "byte", 3);
            var row = new byte[w * bpp];
            for (int y = 0; y < h; y++)
            {
                Marshal.Copy(ptr + (r0 + y) * stride + c0 * bpp, row, 0, row.Length);
                for (int x = 0; x < w; x++)
                {
                    img.Ch[0][y * w + x] = row[x * bpp + ro]; img.Ch[1][y * w + x] = row[x * bpp + go]; img.Ch[2][y * w + x] = row[x * bpp + bo];
                }
            }
            objOut = new HObject(img);
        }

        // A pointer to the first channel's pixels; it stays valid while the image lives.
        public static void GetImagePointer1(HObject image, out HTuple out1, out HTuple out2, out HTuple out3, out HTuple out4)
        {
            var i = image.One<Image>("get_image_pointer1");
            out1 = new HTuple(Pointer(i)); out2 = i.Type; out3 = i.Width; out4 = i.Height;
        }
    }
}
