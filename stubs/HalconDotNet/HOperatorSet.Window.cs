// Stand-in for HALCON's window and file operators (HalconDotNet.HOperatorSet). Windows are 'buffer'
// windows only: off-screen pictures (WindowPicture) that DumpWindowImage returns as an image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        private static readonly Dictionary<long, WindowPicture> Windows = new Dictionary<long, WindowPicture>();
        private static long nextWindow = 100000;

        private static WindowPicture Win(HTuple handle, string op)
        {
            lock (Windows)
                return handle != null && handle.Length == 1 && HTuple.IsNum(handle.V[0]) && Windows.TryGetValue(handle.L, out var w)
                    ? w : throw new HalconException(op + ": invalid window handle");
        }

        public static void OpenWindow(HTuple row, HTuple column, HTuple width, HTuple height, HTuple fatherWindow, HTuple mode, HTuple machine, out HTuple windowHandle)
        {
            // HALCON also opens 'visible' and 'invisible' windows; only 'buffer' is accepted here.
            if (mode.S != "buffer") throw new HalconException("open_window: only 'buffer' windows can be opened here, not '" + mode.S + "'");
            int w = width.I, h = height.I;
            if (w < 1 || h < 1) throw new HalconException("open_window: wrong window size " + w + "x" + h);
            lock (Windows) { Windows[++nextWindow] = new WindowPicture(w, h); windowHandle = new HTuple(nextWindow); }
        }

        public static void CloseWindow(HTuple windowHandle)
        {
            var w = Win(windowHandle, "close_window");
            lock (Windows) Windows.Remove(windowHandle.L);
            w.Dispose();
        }

        public static void SetPart(HTuple windowHandle, HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            var w = Win(windowHandle, "set_part");
            double r1 = row1.D, c1 = column1.D, r2 = row2.D, c2 = column2.D;
            if (r2 < r1 || c2 < c1) throw new HalconException("set_part: wrong part " + r1 + "," + c1 + "," + r2 + "," + c2);
            w.R1 = r1; w.C1 = c1; w.R2 = r2; w.C2 = c2;
        }

        public static void SetFont(HTuple windowHandle, HTuple font)
        {
            var w = Win(windowHandle, "set_font");
            var f = WindowPicture.ParseFont(font.S);
            w.Font.Dispose();
            w.Font = f;
        }

        // One or more colour names; an empty tuple or an unknown name throws.
        private static Color[] Colors(HTuple color, string op)
            => color.Length > 0 ? color.SArr.Select(c => WindowPicture.ParseColor(op, c)).ToArray() : throw new HalconException(op + ": no colour");

        public static void SetColor(HTuple windowHandle, HTuple color) => Win(windowHandle, "set_color").Colors = Colors(color, "set_color");

        private static readonly string[] ColoredNames = { "red", "green", "blue", "cyan", "magenta", "yellow", "dim gray", "gray", "light gray", "medium slate blue", "coral", "slate blue" };

        // 12 colours, given in turn to the objects that one DispObj shows.
        public static void SetColored(HTuple windowHandle, HTuple numberOfColors)
        {
            var w = Win(windowHandle, "set_colored");
            // HALCON also accepts 3 and 6 colours; only 12 is accepted here.
            if (numberOfColors.I != 12) throw new HalconException("set_colored: wrong number of colours " + numberOfColors.I);
            w.Colors = ColoredNames.Select(c => WindowPicture.ParseColor("set_colored", c)).ToArray();
        }

        public static void SetDraw(HTuple windowHandle, HTuple mode)
        {
            var w = Win(windowHandle, "set_draw");
            if (mode.S != "margin" && mode.S != "fill") throw new HalconException("set_draw: wrong mode '" + mode.S + "'");
            w.Fill = mode.S == "fill";
        }

        public static void SetLineWidth(HTuple windowHandle, HTuple width)
        {
            var w = Win(windowHandle, "set_line_width");
            double lw = width.D;
            if (lw < 1 || lw > 2000) throw new HalconException("set_line_width: wrong line width " + lw);
            w.LineWidth = lw;
        }

        public static void ClearWindow(HTuple windowHandle) => Win(windowHandle, "clear_window").Clear();

        // Images are shown scaled to the part; regions and contours in the current colour(s), in turn.
        public static void DispObj(HObject objectVal, HTuple windowHandle)
        {
            var w = Win(windowHandle, "disp_obj");
            int k = 0;
            foreach (var o in objectVal.Items)
            {
                if (o is Image img) { w.DrawImage(img); continue; }
                var col = w.Colors[k++ % w.Colors.Length];
                if (o is Region reg) w.DrawRegion(reg, col);
                else if (o is Xld xld) w.DrawContour(xld, col);
            }
        }

        // HALCON's disp_text without its box (generic parameter 'box' 'false', the only one the code
        // passes): the lines of text (tuple elements, '\n' splits further) at row, column of the window
        // or of the image; colours in turn per line.
        public static void DispText(HTuple windowHandle, HTuple @string, HTuple coordSystem, HTuple row, HTuple column, HTuple color, HTuple genParamName, HTuple genParamValue)
        {
            var w = Win(windowHandle, "disp_text");
            string cs = coordSystem.S;
            if (cs != "window" && cs != "image") throw new HalconException("disp_text: wrong coordinate system '" + cs + "'");
            // Any other generic parameter throws here, unlike HALCON, which accepts several more.
            if (genParamName.Length != 1 || genParamName.V[0] as string != "box" || genParamValue.Length != 1 || genParamValue.V[0] as string != "false")
                throw new HalconException("disp_text: only the generic parameter 'box' 'false' is supported");
            var lines = @string.SArr.SelectMany(s => s.Split('\n')).ToArray();
            double r = row.D, c0 = column.D;
            double x = cs == "image" ? w.X(c0) - w.Sx / 2 : c0, y = cs == "image" ? w.Y(r) - w.Sy / 2 : r;
            w.DrawText(lines, x, y, Colors(color, "disp_text"));
        }

        public static void DumpWindowImage(out HObject image, HTuple windowHandle)
            => image = new HObject(Win(windowHandle, "dump_window_image").Dump());

        private static string WithExtension(string name, string ext) => Path.HasExtension(name) ? name : name + "." + ext;

        // Writes a byte image (1 or 3 channels) as 'png'; pixels outside the domain get fillColor. '.png'
        // is added when the name has no extension.
        public static void WriteImage(HObject image, HTuple format, HTuple fillColor, HTuple fileName)
        {
            var img = image.One<Image>("write_image");
            // Only 'png' is written; HALCON's other formats, such as 'tiff' or 'bmp', throw here.
            if (format.S != "png") throw new HalconException("write_image: unknown format '" + format.S + "'");
            if (img.Type != "byte") throw new HalconException("write_image: 'png' needs a byte image, not " + img.Type);
            int fill = fillColor.I, wd = img.Width, ht = img.Height;
            var inDomain = new bool[wd * ht];
            foreach (var run in img.Domain.Runs) for (int c = run.C1; c <= run.C2; c++) inDomain[run.Row * wd + c] = true;
            float[] rc = img.Ch[0], gc = img.Ch.Length >= 3 ? img.Ch[1] : rc, bc = img.Ch.Length >= 3 ? img.Ch[2] : rc;
            var px = new int[wd * ht];
            for (int k = 0; k < px.Length; k++)
                px[k] = inDomain[k] ? unchecked((int)0xFF000000) | (int)rc[k] << 16 | (int)gc[k] << 8 | (int)bc[k] : unchecked((int)0xFF000000) | (fill & 255) * 0x010101;
            using (var bmp = new Bitmap(wd, ht, PixelFormat.Format24bppRgb))
            {
                var data = bmp.LockBits(new Rectangle(0, 0, wd, ht), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                for (int y = 0; y < ht; y++) global::System.Runtime.InteropServices.Marshal.Copy(px, y * wd, data.Scan0 + y * data.Stride, wd);
                bmp.UnlockBits(data);
                try { bmp.Save(WithExtension(fileName.S, "png"), ImageFormat.Png); }
                catch (Exception e) { throw new HalconException("write_image: cannot write '" + fileName.S + "': " + e.Message); }
            }
        }

        // Plain-text file of the objects: one line per region (runs), image (size, type, domain runs,
        // pixel values per channel) or contour (points). '.hobj' is added when the name has no extension.
        public static void WriteObject(HObject objectVal, HTuple fileName)
        {
            // This text layout is not HALCON's binary .hobj format.
            var sb = new StringBuilder("HOBJ ").Append(objectVal.Items.Count).Append('\n');
            Func<IEnumerable<double>, string> nums = v => string.Join(" ", v.Select(d => d.ToString("R", CultureInfo.InvariantCulture)));
            Func<Region, string> runs = r => r.Runs.Length + (r.Runs.Length > 0 ? " " : "") + string.Join(" ", r.Runs.Select(u => u.Row + " " + u.C1 + " " + u.C2));
            foreach (var o in objectVal.Items)
            {
                if (o is Region reg) sb.Append("region ").Append(runs(reg));
                else if (o is Image img)
                {
                    sb.Append("image ").Append(img.Width).Append(' ').Append(img.Height).Append(' ').Append(img.Type).Append(' ').Append(img.Ch.Length).Append(' ').Append(runs(img.Domain));
                    foreach (var ch in img.Ch) sb.Append(' ').Append(nums(ch.Select(v => (double)v)));
                }
                else if (o is Xld x) sb.Append("xld ").Append(x.Count).Append(' ').Append(nums(x.Rows.Concat(x.Cols)));
                sb.Append('\n');
            }
            WriteFile("write_object", WithExtension(fileName.S, "hobj"), sb.ToString());
        }

        // Plain-text file of the tuple: one value per line, typed L (integer), D (real), S (string), H (handle).
        public static void WriteTuple(HTuple tuple, HTuple fileName)
        {
            var sb = new StringBuilder("TUPLE ").Append(tuple.Length).Append('\n');
            foreach (var o in tuple.V)
                sb.Append(o is long l ? "L " + l : o is double d ? "D " + d.ToString("R", CultureInfo.InvariantCulture)
                    : o is string s ? "S " + s.Replace("\\", "\\\\").Replace("\n", "\\n") : "H " + ((IntPtr)o).ToInt64()).Append('\n');
            WriteFile("write_tuple", fileName.S, sb.ToString());
        }

        private static void WriteFile(string op, string name, string text)
        {
            try { File.WriteAllText(name, text, new UTF8Encoding(false)); }
            catch (Exception e) { throw new HalconException(op + ": cannot write '" + name + "': " + e.Message); }
        }
    }
}
