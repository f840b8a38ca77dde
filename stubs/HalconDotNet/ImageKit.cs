// Helpers of the image operators (HOperatorSet.Image.cs): mirrored border access, filters computed over
// a domain's enclosing rectangle, sampling for the geometric transforms, and the pixel buffers that
// get_image_pointer1 hands out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HalconDotNet
{
    internal static class ImageKit
    {
        // Index mirrored at the image border, as HALCON's filters do: -1 -> 0, n -> n-1.
        public static int M(int i, int n)
        {
            if (n == 1) return 0;
            while (i < 0 || i >= n) i = i < 0 ? -i - 1 : 2 * n - i - 1;
            return i;
        }

        public static T[] Arg<T>(HObject o, string op) where T : Iconic => o.All<T>(op).ToArray();

        // Pairs the objects of two inputs (HALCON: same number of objects, or one for all).
        public static IEnumerable<(Image, Image)> Pairs(HObject a, HObject b, string op)
        {
            var x = Arg<Image>(a, op); var y = Arg<Image>(b, op);
            if (x.Length != y.Length && y.Length != 1) throw new HalconException(op + ": different number of input objects");
            for (int i = 0; i < x.Length; i++)
            {
                var q = y[y.Length == 1 ? 0 : i];
                if (x[i].Width != q.Width || x[i].Height != q.Height) throw new HalconException(op + ": images of different size");
                if (x[i].Ch.Length != q.Ch.Length) throw new HalconException(op + ": different number of channels");
                yield return (x[i], q);
            }
        }

        // An image of like's size with the given planes; pixels outside the domain are 0.
        public static Image Masked(Image like, string type, Region dom, float[][] planes)
        {
            var res = Image.Create(like.Width, like.Height, type, planes.Length);
            for (int k = 0; k < planes.Length; k++)
                foreach (var r in dom.Runs) Array.Copy(planes[k], r.Row * like.Width + r.C1, res.Ch[k], r.Row * like.Width + r.C1, r.C2 - r.C1 + 1);
            res.Domain = dom;
            return res;
        }

        // Applies f to every domain pixel (index), channel by channel, into a new image of the type.
        public static Image Point(Image im, string type, Region dom, Func<int, int, double> f)
        {
            var res = Image.Create(im.Width, im.Height, type, im.Ch.Length);
            for (int k = 0; k < im.Ch.Length; k++)
                foreach (var r in dom.Runs)
                    for (int i = r.Row * im.Width + r.C1, e = i + r.C2 - r.C1; i <= e; i++) res.Ch[k][i] = Image.ToType(type, f(k, i));
            res.Domain = dom;
            return res;
        }

        // Runs a plane filter on every channel over the domain's enclosing rectangle; result type and domain as given.
        public static Image Filter(Image im, string type, Func<float[], int, int, int, int, float[]> f)
        {
            if (im.Domain.Runs.Length == 0) return Image.Create(im.Width, im.Height, type, im.Ch.Length).WithDomain(im.Domain);
            im.Domain.Bounds(out int r1, out int c1, out int r2, out int c2);
            var planes = im.Ch.Select(ch => f(ch, r1, c1, r2, c2)).ToArray();
            foreach (var p in planes) for (int i = 0; i < p.Length; i++) p[i] = Image.ToType(type, p[i]);
            return Masked(im, type, im.Domain, planes);
        }

        // Mean over an mw x mh box (odd sizes) with running sums, for rows r1..r2 and columns c1..c2.
        public static float[] Box(float[] s, int W, int H, int r1, int c1, int r2, int c2, int mw, int mh)
        {
            int hw = mw / 2, hh = mh / 2, bw = c2 - c1 + 1, rows = r2 - r1 + 1 + 2 * hh;
            var tmp = new double[rows * bw];
            for (int i = 0; i < rows; i++)
            {
                int y = M(r1 - hh + i, H) * W;
                double sum = 0;
                for (int x = c1 - hw; x <= c1 + hw; x++) sum += s[y + M(x, W)];
                for (int x = c1; ; x++)
                {
                    tmp[i * bw + x - c1] = sum;
                    if (x == c2) break;
                    sum += s[y + M(x + hw + 1, W)] - s[y + M(x - hw, W)];
                }
            }
            var res = new float[W * H];
            double n = (double)mw * mh;
            for (int x = 0; x < bw; x++)
            {
                double sum = 0;
                for (int i = 0; i < mh; i++) sum += tmp[i * bw + x];
                for (int y = r1; ; y++)
                {
                    res[y * W + c1 + x] = (float)(sum / n);
                    if (y == r2) break;
                    int i0 = y - r1;
                    sum += tmp[(i0 + mh) * bw + x] - tmp[i0 * bw + x];
                }
            }
            return res;
        }

        // Separable correlation with kernels kx (along a row) and ky (along a column).
        public static float[] Sep(float[] s, int W, int H, int r1, int c1, int r2, int c2, double[] kx, double[] ky)
        {
            int hx = kx.Length / 2, hy = ky.Length / 2, bw = c2 - c1 + 1, rows = r2 - r1 + 1 + 2 * hy;
            var tmp = new double[rows * bw];
            var cx = Enumerable.Range(c1 - hx, bw + 2 * hx).Select(x => M(x, W)).ToArray();
            for (int i = 0; i < rows; i++)
            {
                int y = M(r1 - hy + i, H) * W;
                for (int x = 0; x < bw; x++)
                {
                    double a = 0;
                    for (int k = 0; k < kx.Length; k++) a += kx[k] * s[y + cx[x + k]];
                    tmp[i * bw + x] = a;
                }
            }
            var res = new float[W * H];
            for (int y = r1; y <= r2; y++)
                for (int x = 0; x < bw; x++)
                {
                    double a = 0;
                    for (int k = 0; k < ky.Length; k++) a += ky[k] * tmp[(y - r1 + k) * bw + x];
                    res[y * W + c1 + x] = (float)a;
                }
            return res;
        }

        // Gray erosion (min of f(p+z) - se(z)) or dilation (max of f(p-z) + se(z)) over the structuring
        // element's domain, its reference point at its centre; values kept in the pixel type.
        public static float[] Morph(float[] s, int W, int H, int r1, int c1, int r2, int c2, Image se, bool dilate, string type)
        {
            var res = new float[W * H];
            int cr = (se.Height - 1) / 2, cc = (se.Width - 1) / 2;
            var el = se.Domain.Runs.SelectMany(r => Enumerable.Range(r.C1, r.C2 - r.C1 + 1)
                .Select(c => (dr: r.Row - cr, dc: c - cc, v: se.Ch[0][r.Row * se.Width + c]))).ToArray();
            for (int y = r1; y <= r2; y++)
                for (int x = c1; x <= c2; x++)
                {
                    double a = dilate ? double.MinValue : double.MaxValue;
                    foreach (var e in el)
                        a = dilate ? Math.Max(a, s[M(y - e.dr, H) * W + M(x - e.dc, W)] + e.v)
                                   : Math.Min(a, s[M(y + e.dr, H) * W + M(x + e.dc, W)] - e.v);
                    res[y * W + x] = Image.ToType(type, a);
                }
            return res;
        }

        // Flat dilation: the maximum over an mw x mh rectangle, a row pass then a column pass.
        public static float[] MaxRect(float[] s, int W, int H, int r1, int c1, int r2, int c2, int mw, int mh)
        {
            int hw = mw / 2, hh = mh / 2, bw = c2 - c1 + 1, rows = r2 - r1 + mh;
            var cx = Enumerable.Range(c1 - hw, bw + mw - 1).Select(x => M(x, W)).ToArray();
            var tmp = new float[rows * bw];
            for (int i = 0; i < rows; i++)
            {
                int y = M(r1 - hh + i, H) * W;
                for (int x = 0; x < bw; x++)
                {
                    float a = float.MinValue;
                    for (int k = 0; k < mw; k++) a = Math.Max(a, s[y + cx[x + k]]);
                    tmp[i * bw + x] = a;
                }
            }
            var res = new float[W * H];
            for (int y = r1; y <= r2; y++)
                for (int x = 0; x < bw; x++)
                {
                    float a = float.MinValue;
                    for (int k = 0; k < mh; k++) a = Math.Max(a, tmp[(y - r1 + k) * bw + x]);
                    res[y * W + c1 + x] = a;
                }
            return res;
        }

        // Bilinear value at a sub-pixel position inside the image (border pixels repeated outwards).
        private static float Bilinear(float[] p, int W, int H, double y, double x)
        {
            int y0 = (int)Math.Floor(y), x0 = (int)Math.Floor(x);
            double fy = y - y0, fx = x - x0;
            int ya = Math.Max(0, y0), yb = Math.Min(H - 1, y0 + 1), xa = Math.Max(0, x0), xb = Math.Min(W - 1, x0 + 1);
            return (float)((1 - fy) * ((1 - fx) * p[ya * W + xa] + fx * p[ya * W + xb]) + fy * ((1 - fx) * p[yb * W + xa] + fx * p[yb * W + xb]));
        }

        // Maps every pixel of a W2 x H2 result back into the image (inv: result position -> source position,
        // pixel centres) and samples it bilinearly; the result domain holds the pixels whose source lies in
        // the input domain (or, without keepDomain, the whole result).
        public static Image Warp(Image im, int W2, int H2, Func<double, double, (double y, double x)> inv, bool keepDomain = true)
        {
            var inDom = new bool[im.Width * im.Height];
            foreach (var r in im.Domain.Runs) for (int c = r.C1; c <= r.C2; c++) inDom[r.Row * im.Width + c] = true;
            var res = Image.Create(W2, H2, im.Type, im.Ch.Length);
            var runs = new List<Run>();
            for (int y = 0; y < H2; y++)
                for (int x = 0, start = -1; x <= W2; x++)
                {
                    bool inside = false;
                    double sy = 0, sx = 0;
                    if (x < W2)
                    {
                        (sy, sx) = inv(y, x);
                        inside = sy >= -0.5 && sx >= -0.5 && sy <= im.Height - 0.5 && sx <= im.Width - 0.5
                            && inDom[Math.Min(im.Height - 1, (int)Math.Round(sy)) * im.Width + Math.Min(im.Width - 1, (int)Math.Round(sx))];
                    }
                    if (inside && start < 0) start = x;
                    if (!inside && start >= 0) { runs.Add(new Run(y, start, x - 1)); start = -1; }
                    if (!inside) continue;
                    for (int k = 0; k < im.Ch.Length; k++) res.Ch[k][y * W2 + x] = Image.ToType(im.Type, Bilinear(im.Ch[k], im.Width, im.Height, sy, sx));
                }
            res.Domain = keepDomain ? new Region(runs.ToArray()) : Region.Rect(0, 0, H2 - 1, W2 - 1);
            return res;
        }

        // 'constant' interpolation: bilinear, after a mean filter of about 1/scale where the image shrinks.
        public static Image Smoothed(Image im, double sy, double sx)
        {
            int mh = sy < 1 ? Odd(1 / sy) : 1, mw = sx < 1 ? Odd(1 / sx) : 1;
            if (mh == 1 && mw == 1) return im;
            return new Image(im.Width, im.Height, im.Type, im.Ch.Select(ch => Box(ch, im.Width, im.Height, 0, 0, im.Height - 1, im.Width - 1, mw, mh)).ToArray(), im.Domain);
        }
        public static int Odd(double v) { int n = Math.Max(1, (int)Math.Round(v)); return n | 1; }

        // Pixel buffers handed out by get_image_pointer1: one per image, freed when the image is collected.
        private sealed class Buffer
        {
            public IntPtr P;
            ~Buffer() { Marshal.FreeHGlobal(P); }
        }
        private static readonly ConditionalWeakTable<Image, Buffer> Buffers = new ConditionalWeakTable<Image, Buffer>();

        // Writes the first channel of a byte image (the only type the code asks for) into the image's buffer
        // and returns it.
        public static IntPtr Pointer(Image im)
        {
            if (im.Type != "byte") throw new HalconException("get_image_pointer1: image type '" + im.Type + "' not supported");
            var buf = Buffers.GetValue(im, i => new Buffer { P = Marshal.AllocHGlobal(i.Width * i.Height) });
            Marshal.Copy(im.Ch[0].Select(v => (byte)v).ToArray(), 0, buf.P, im.Width * im.Height);
            return buf.P;
        }
    }
}
