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
        private static string Pick(HTuple t, string op, params string[] allowed) => allowed.Contains(t.S) ? t.S : throw Unknown(t, op);
        private static HalconException Unknown(HTuple t, string op) => new HalconException(op + ": wrong value '" + t.S + "'");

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

        // 'sum_sqrt' (the only type passed) of the Sobel filters A = [1 2 1; 0 0 0; -1 -2 -1] (rows) and
        // B = [1 0 -1; 2 0 -2; 1 0 -1] (columns), each / 4.
        public static void SobelAmp(HObject image, out HObject objOut, HTuple filterType, HTuple size)
        {
            Pick(filterType, "sobel_amp", "sum_sqrt");
            if (size.I != 3) throw new HalconException("sobel_amp: mask size " + size.I + " not supported");
            var d = new[] { 1.0, 0, -1 }; var s = new[] { 0.25, 0.5, 0.25 };
            objOut = new HObject(Arg<Image>(image, "sobel_amp").Select(i => (Iconic)Filter(i, i.Type, (p, r1, c1, r2, c2) =>
            {
                var a = Sep(p, i.Width, i.Height, r1, c1, r2, c2, s, d);
                var b = Sep(p, i.Width, i.Height, r1, c1, r2, c2, d, s);
                for (int k = 0; k < a.Length; k++) a[k] = (float)Math.Sqrt(a[k] * a[k] + b[k] * b[k]);
                return a;
            })));
        }

        // Every call passes a hidden component (GAPS.md §5), rejected as an unknown value: no component is implemented.
        public static void DerivateGauss(HObject image, out HObject objOut, HTuple sigma, HTuple component) => throw Unknown(component, "derivate_gauss");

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

        private static string Interp(HTuple t, string op) => Pick(t, op, "constant");

        // The full image scaled to the new size ('constant': bilinear after smoothing where it shrinks); the
        // domain is ignored and the result has a full domain.
        private static Image Zoom(Image i, int w, int h)
        {
            double sy = (double)h / i.Height, sx = (double)w / i.Width;
            var src = Smoothed(i.WithDomain(Region.Rect(0, 0, i.Height - 1, i.Width - 1)), sy, sx);
            return Warp(src, w, h, (y, x) => ((y + 0.5) / sy - 0.5, (x + 0.5) / sx - 0.5), false);
        }

        public static void ZoomImageSize(HObject image, out HObject objOut, HTuple width, HTuple height, HTuple interpolation)
        {
            int w = width.I, h = height.I;
            Interp(interpolation, "zoom_image_size");
            if (w < 1 || h < 1) throw new HalconException("zoom_image_size: wrong size");
            objOut = new HObject(Arg<Image>(image, "zoom_image_size").Select(i => (Iconic)Zoom(i, w, h)));
        }

        public static void ZoomImageFactor(HObject image, out HObject objOut, HTuple scaleWidth, HTuple scaleHeight, HTuple interpolation)
        {
            double fw = scaleWidth.D, fh = scaleHeight.D;
            Interp(interpolation, "zoom_image_factor");
            objOut = new HObject(Arg<Image>(image, "zoom_image_factor").Select(i =>
            {
                int w = (int)Math.Round(i.Width * fw), h = (int)Math.Round(i.Height * fh);
                if (w < 1 || h < 1) throw new HalconException("zoom_image_factor: wrong scale");
                return (Iconic)Zoom(i, w, h);
            }));
        }

        // Counter-clockwise by phi degrees about the image centre; 90 and 270 exchange width and height.
        public static void RotateImage(HObject image, out HObject objOut, HTuple phi, HTuple interpolation)
        {
            double a = phi.D * Math.PI / 180;
            Interp(interpolation, "rotate_image");
            double cs = Math.Round(Math.Cos(a), 12), sn = Math.Round(Math.Sin(a), 12);
            bool swap = Math.Abs(cs) < 1e-12;
            objOut = new HObject(Arg<Image>(image, "rotate_image").Select(i =>
            {
                int w = swap ? i.Height : i.Width, h = swap ? i.Width : i.Height;
                double cy = (i.Height - 1) / 2.0, cx = (i.Width - 1) / 2.0, oy = (h - 1) / 2.0, ox = (w - 1) / 2.0;
                return (Iconic)Warp(i, w, h, (y, x) => (cy + cs * (y - oy) + sn * (x - ox), cx - sn * (y - oy) + cs * (x - ox)));
            }));
        }

        // homMat2D [a b c; d e f] maps (row, column) = pixel centres + 0.5 (HALCON's convention for images);
        // the result keeps the input's size ('false', the only value passed).
        public static void AffineTransImage(HObject image, out HObject objOut, HTuple homMat2D, HTuple interpolation, HTuple adaptImageSize)
        {
            var t = homMat2D.DArr;
            if (t.Length != 6) throw new HalconException("affine_trans_image: wrong matrix");
            Interp(interpolation, "affine_trans_image");
            Pick(adaptImageSize, "affine_trans_image", "false");
            double det = t[0] * t[4] - t[1] * t[3];
            if (Math.Abs(det) < 1e-12) throw new HalconException("affine_trans_image: matrix not invertible");
            objOut = new HObject(Arg<Image>(image, "affine_trans_image").Select(i =>
                (Iconic)Warp(Smoothed(i, Math.Sqrt(t[0] * t[0] + t[3] * t[3]), Math.Sqrt(t[1] * t[1] + t[4] * t[4])), i.Width, i.Height, (y, x) =>
                {
                    double u = y + 0.5 - t[2], v = x + 0.5 - t[5];
                    return ((t[4] * u - t[1] * v) / det - 0.5, (-t[3] * u + t[0] * v) / det - 0.5);
                })));
        }

        // Every call passes hidden values (GAPS.md §5), rejected as unknown: no mode is implemented.
        public static void ProjectiveTransImage(HObject image, out HObject objOut, HTuple homMat2D, HTuple interpolation, HTuple adaptImageSize, HTuple transformDomain)
            => throw Unknown(interpolation, "projective_trans_image");

        public static void HomMat2dIdentity(out HTuple out1) => out1 = HTuple.Of(new[] { 1.0, 0, 0, 0, 1, 0 });

        // Scaling by sx (rows) and sy (columns) about the fixed point (px, py), applied after homMat2D.
        public static void HomMat2dScale(HTuple homMat2D, HTuple sx, HTuple sy, HTuple px, HTuple py, out HTuple out1)
        {
            var t = homMat2D.DArr;
            if (t.Length != 6) throw new HalconException("hom_mat2d_scale: wrong matrix");
            double a = sx.D, b = sy.D, p = px.D, q = py.D;
            out1 = HTuple.Of(new[] { a * t[0], a * t[1], a * t[2] + p - a * p, b * t[3], b * t[4], b * t[5] + q - b * q });
        }

        // Every call passes a hidden method (GAPS.md §5), rejected as an unknown value: no method is implemented.
        public static void HomVectorToProjHomMat2d(HTuple px, HTuple py, HTuple pw, HTuple qx, HTuple qy, HTuple qw, HTuple method, out HTuple out1)
            => throw Unknown(method, "hom_vector_to_proj_hom_mat2d");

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

        // 'argb' (the only format passed) is the 32-bit ARGB word of Windows bitmaps (Format32bppArgb), which lies
        // in memory as b, g, r, a: one byte image 4 times as wide; rowBytes 'match' gives rows without padding.
        public static void InterleaveChannels(HObject multichannelImage, out HObject objOut, HTuple pixelFormat, HTuple rowBytes, HTuple alpha)
        {
            const string op = "interleave_channels";
            Pick(pixelFormat, op, "argb"); Pick(rowBytes, op, "match");
            float al = Image.ToType("byte", alpha.D);
            objOut = new HObject(Arg<Image>(multichannelImage, op).Select(i =>
            {
                if (i.Type != "byte" || i.Ch.Length != 3) throw new HalconException(op + ": a byte image of 3 channels is expected");
                var res = Image.Create(4 * i.Width, i.Height, "byte", 1);
                var d = res.Ch[0];
                for (int p = 0; p < i.Width * i.Height; p++)
                {
                    d[4 * p] = i.Ch[2][p]; d[4 * p + 1] = i.Ch[1][p]; d[4 * p + 2] = i.Ch[0][p]; d[4 * p + 3] = al;
                }
                return (Iconic)res;
            }));
        }

        // Reads 'bgr' pixels (the only format passed: 3 bytes, rows not padded) from memory into a three-channel
        // byte image of the full original size (alignment, image part and bit shift 0, bits per channel -1: the
        // values passed).
        public static void GenImageInterleaved(out HObject objOut, HTuple pixelPointer, HTuple colorFormat, HTuple originalWidth, HTuple originalHeight, HTuple alignment, HTuple type, HTuple imageWidth, HTuple imageHeight, HTuple startRow, HTuple startColumn, HTuple bitsPerChannel, HTuple bitShift)
        {
            const string op = "gen_image_interleaved";
            Pick(colorFormat, op, "bgr"); Pick(type, op, "byte");
            if (new[] { alignment, imageWidth, imageHeight, startRow, startColumn, bitShift }.Any(t => t.I != 0) || bitsPerChannel.I != -1)
                throw new HalconException(op + ": wrong alignment, image part or bits per channel");
            int w = originalWidth.I, h = originalHeight.I;
            if (w < 1 || h < 1) throw new HalconException(op + ": wrong image size");
            IntPtr ptr = pixelPointer;
            if (ptr == IntPtr.Zero) throw new HalconException(op + ": null pixel pointer");
            var img = Image.Create(w, h, "byte", 3);
            var row = new byte[w * 3];
            for (int y = 0; y < h; y++)
            {
                Marshal.Copy(ptr + y * row.Length, row, 0, row.Length);
                for (int x = 0; x < w; x++)
                {
                    img.Ch[0][y * w + x] = row[3 * x + 2]; img.Ch[1][y * w + x] = row[3 * x + 1]; img.Ch[2][y * w + x] = row[3 * x];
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
