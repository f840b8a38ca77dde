using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using DALBENIA;
using HalconDotNet;
using Xunit;

namespace SolorDetect_TALRADOR.Tests
{
    // Edges and corners: FindLine's caliper line fit, the black chain's wafer model (BlackGenSolarModel)
    // and the checks on that model: broken edges (DetectBroken), dark spots along the edges (DetectEdgeHideCrack).
    public class ContourTests
    {
        private static HObject Picture(int width, int height, int background, int fill, params Point[][] polygons)
            => RunTests.Picture(width, height, background, g => { foreach (var p in polygons) g.FillPolygon(RunTests.Gray(fill), p); });

        private static double D(HTuple t, int i = 0) => Convert.ToDouble(t[i]);

        // Distance of (r, c) from the line through (r1, c1) and (r2, c2).
        private static double Off(double r, double c, double r1, double c1, double r2, double c2)
            => Math.Abs((r - r1) * (c2 - c1) - (c - c1) * (r2 - r1)) / Math.Sqrt((r2 - r1) * (r2 - r1) + (c2 - c1) * (c2 - c1));

        [Fact]
        public void FindLineReturnsTheStraightEdgeAndIgnoresASpot()
        {
            // Light below the edge from (x 0, y 100) to (x 400, y 140); a light spot sits 15 px above it.
            var image = Picture(400, 300, 30, 200, new[] { new Point(0, 100), new Point(400, 140), new Point(400, 300), new Point(0, 300) },
                new[] { new Point(190, 104), new Point(210, 104), new Point(210, 110), new Point(190, 110) });
            var p = new DALBENIA.SolorDetect_TALRADOR();
            p.FindLine(image, out HObject line, 110, 20, 140, 380, 40, "light_dark", "strongest", 0.9, 20, "size_deviation",
                out HTuple rows, out HTuple cols, out HTuple r1, out HTuple c1, out HTuple r2, out HTuple c2);
            // In HALCON's pixel-centre coordinates the edge runs 0.5 px up and left of the drawn one.
            foreach (var (r, c) in new[] { (D(r1), D(c1)), (D(r2), D(c2)) }) Assert.True(Off(r, c, 99.5, -0.5, 139.5, 399.5) < 0.6);
            Assert.InRange(D(c1), 18, 23);
            Assert.InRange(D(c2), 377, 382);
            Assert.Equal(rows.Length, cols.Length);
            Assert.True(rows.Length > 20);
        }

        private static readonly Point[] Chamfered =
        {
            new Point(250, 150), new Point(950, 150), new Point(1010, 210), new Point(1010, 910),
            new Point(950, 970), new Point(250, 970), new Point(190, 910), new Point(190, 210)
        };

        private static DALBENIA.SolorDetect_TALRADOR BlackChainUpToTheModel(HObject image, AlgVar_TALRADOR alg = null)
        {
            var p = new DALBENIA.SolorDetect_TALRADOR();
            p.InitDetectList();
            p.InitAlgVar(alg ?? new AlgVar_TALRADOR { Enable_BlackGroud = true });
            p.UpdataPare(image, new List<object>());
            p.BlackGenSeachRoi();
            p.BlackImageCorrect();
            p.BlackLocation();
            return p;
        }

        private static T Global<T>(DALBENIA.SolorDetect_TALRADOR p, string name)
            => (T)typeof(DALBENIA.SolorDetect_TALRADOR).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p);

        [Fact]
        public void BlackGenSolarModelFindsTheCornersOfAChamferedWafer()
        {
            var p = BlackChainUpToTheModel(Picture(1200, 1200, 5, 130, Chamfered));
            p.BlackGenSolarModel();
            // Each corner contour is the cut between its two edges. The wafer spans rows 149.5..969.5 and
            // columns 189.5..1009.5 (pixel borders) with 60 px chamfers.
            double[] Cut(string n) { HOperatorSet.GetContourXld(Global<HObject>(p, n), out HTuple r, out HTuple c); return new[] { D(r), D(r, 1), D(c), D(c, 1) }; }
            Assert.All(new[] { Cut("glo_CornerTL"), Cut("glo_CornerTR"), Cut("glo_CornerBR"), Cut("glo_CornerBL") }, k => Assert.InRange(Math.Sqrt((k[0] - k[1]) * (k[0] - k[1]) + (k[2] - k[3]) * (k[2] - k[3])), 80, 87));
            var tl = Cut("glo_CornerTL");
            Assert.True(Off(tl[0], tl[2], 149.5, 249.5, 209.5, 189.5) < 1.5 && Off(tl[1], tl[3], 149.5, 249.5, 209.5, 189.5) < 1.5);
            HOperatorSet.AreaCenter(Global<HObject>(p, "glo_RegionSolarModel"), out HTuple area, out HTuple row, out HTuple col);
            Assert.InRange(D(area), 665200, 665200 + 1800 + 4000);
            Assert.Contains(p.hObjList, e => e.regionItem == "太阳区域");
            Assert.Equal("", p.testError);
        }

        // Chamfers 100 px along the top and bottom edges and 30 px down the sides (CornerLenH 100,
        // CornerLenV 30): the bottom corners, too, are searched along their own chamfers, whose side
        // ends lie at row 939.5.
        [Fact]
        public void BlackGenSolarModelTakesTheSideChamferLengthAtTheBottomCorners()
        {
            Point[] wafer = { new Point(290, 150), new Point(910, 150), new Point(1010, 180), new Point(1010, 940),
                new Point(910, 970), new Point(290, 970), new Point(190, 940), new Point(190, 180) };
            var p = BlackChainUpToTheModel(Picture(1200, 1200, 5, 130, wafer), new AlgVar_TALRADOR { Enable_BlackGroud = true, Broken_CornerLenH = 100, Broken_CornerLenV = 30 });
            p.BlackGenSolarModel();
            foreach (var n in new[] { "glo_CornerBL", "glo_CornerBR" })
            {
                HOperatorSet.GetContourXld(Global<HObject>(p, n), out HTuple r, out HTuple c);
                Assert.InRange(D(r, 1), 937.5, 941.5);
            }
        }

        // DetectBroken on the model: with Broken_Width 7.2 um (40 px at 0.18 um/px) and Broken_Depth
        // 0.9 um (5 px), a chip 60 rows high and 15 px deep in the left side fails the wafer; two chips
        // 30 rows high, 300 rows apart, do not.
        [Fact]
        public void DetectBrokenMeasuresEachChipAlongTheModel()
        {
            DALBENIA.SolorDetect_TALRADOR Broken(params (int row, int high)[] chips)
            {
                var image = RunTests.Picture(1200, 1200, 5, g =>
                {
                    g.FillPolygon(RunTests.Gray(130), Chamfered);
                    foreach (var c in chips) g.FillRectangle(RunTests.Gray(5), 190, c.row, 15, c.high);
                });
                var b = BlackChainUpToTheModel(image, new AlgVar_TALRADOR { Enable_BlackGroud = true, Broken_Width = 7.2, Broken_Depth = 0.9 });
                b.BlackGenSolarModel();
                b.DetectBroken();
                return b;
            }
            bool Passes(DALBENIA.SolorDetect_TALRADOR b) => Assert.Single(b.execResultBoolList, v => v.Label == "DetectBroken").Result;
            var p = Broken((400, 60));
            Assert.False(Passes(p));
            Assert.Contains(p.execDataValueList, v => v.Name == "width" && Math.Abs(Convert.ToDouble(v.Value[0]) - 12 * 0.18) < 0.2);
            Assert.True(Passes(Broken((400, 30), (700, 30))));
            Assert.True(Passes(Broken()));
            Assert.Equal("", p.testError);
        }

        // DetectEdgeHideCrack near the model's top edge: a 3 x 3 px spot of gray 5, 25 rows into the
        // wafer (gray 130), is about 106 levels darker than its row, 319 in the tripled difference.
        [Fact]
        public void DetectEdgeHideCrackFindsADarkSpotNearTheTopEdge()
        {
            // One channel, as the cameras give it: the picture's gray values in an 8-bit gray bitmap.
            var rgb = new Bitmap(1200, 1200);
            var bmp = new Bitmap(1200, 1200, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
            using (var g = Graphics.FromImage(rgb))
            {
                g.Clear(Color.FromArgb(5, 5, 5));
                g.FillPolygon(RunTests.Gray(130), Chamfered);
                g.FillRectangle(RunTests.Gray(5), 600, 175, 3, 3);
            }
            var palette = bmp.Palette;
            for (int i = 0; i < 256; i++) palette.Entries[i] = Color.FromArgb(i, i, i);
            bmp.Palette = palette;
            var px = bmp.LockBits(new Rectangle(0, 0, 1200, 1200), System.Drawing.Imaging.ImageLockMode.WriteOnly, bmp.PixelFormat);
            for (int y = 0; y < 1200; y++)
                for (int x = 0; x < 1200; x++) System.Runtime.InteropServices.Marshal.WriteByte(px.Scan0, y * px.Stride + x, rgb.GetPixel(x, y).R);
            bmp.UnlockBits(px);
            var p = BlackChainUpToTheModel(ImageTests.Read(bmp));
            p.BlackGenSolarModel();
            p.DetectEdgeHideCrack();
            Assert.False(Assert.Single(p.execResultBoolList, v => v.Label == "DetectEdgeHideCrack").Result);
            Assert.Equal("", p.testError);
        }

        [Fact]
        public void BlackGenSolarModelWithoutARightEdgeRecordsAndThrowsItsError()
        {
            // A wedge broken out of the right side leaves no vertical piece there.
            var broken = Chamfered.Take(2).Concat(new[] { new Point(1010, 210), new Point(800, 560) }).Concat(Chamfered.Skip(3)).ToArray();
            var p = BlackChainUpToTheModel(Picture(1200, 1200, 5, 130, broken));
            Assert.Throws<HalconException>(() => p.BlackGenSolarModel());
            Assert.Contains("m465_find_corner_TL_stander_1", p.testError);
            Assert.Contains(p.execResultBoolList, v => v.Label == "execRunMark" && v.Name == "m465_find_corner_TL_stander_1" && !v.Result);
            Assert.DoesNotContain(p.hObjList, e => e.regionItem == "太阳区域");
        }
    }
}
