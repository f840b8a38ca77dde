using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using ClassBase;
using DALBENIA;
using HalconDotNet;
using Xunit;

namespace SolorDetect_TALRADOR.Tests
{
    // The black chain's first steps on pictures of a bright wafer (gray 120) on a black background, and
    // the white chain's position check on a dark wafer on white.
    public class RegionTests
    {
        // Black picture, the wafer, then black cut-outs (breaks, notches) over it.
        private static DALBENIA.SolorDetect_TALRADOR Prepared(int width, int height, Rectangle wafer, params Rectangle[] cuts)
        {
            HObject image = RunTests.Picture(width, height, 0, g =>
            {
                g.FillRectangle(RunTests.Gray(120), wafer);
                foreach (var c in cuts) g.FillRectangle(Brushes.Black, c);
            });
            var p = new DALBENIA.SolorDetect_TALRADOR();
            p.InitDetectList();
            p.InitAlgVar(new AlgVar_TALRADOR { Enable_BlackGroud = true, WhriteBreak_EnableBrokenNewBig = true });
            p.UpdataPare(image, new List<object>());
            return p;
        }

        private static string Roi(DALBENIA.SolorDetect_TALRADOR p)
            => string.Join(",", new[] { "alg_ROI_LeftX", "alg_ROI_LeftY", "alg_ROI_RightX", "alg_ROI_RightY" }
                .Select(f => typeof(DALBENIA.SolorDetect_TALRADOR).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p).ToString()));

        private static bool[] Results(DALBENIA.SolorDetect_TALRADOR p, string group) => p.execResultBoolList.Where(r => r.Label == group).Select(r => r.Result).ToArray();

        [Fact]
        public void BlackGenSeachRoi_TakesTheDarkAreasEnclosingRectangle()
        {
            var p = Prepared(400, 300, new Rectangle(60, 40, 280, 220));
            p.BlackGenSeachRoi();
            Assert.Equal("0,0,299,399", Roi(p));
            // Dark only inside a bright frame: the rectangle of the dark part (rows 40..259, columns 60..339).
            p = Prepared(400, 300, new Rectangle(0, 0, 400, 300), new Rectangle(60, 40, 280, 220));
            p.BlackGenSeachRoi();
            Assert.Equal("40,60,259,339", Roi(p));
            Assert.Equal("", p.testError);
        }

        [Fact]
        public void DetectBlackLargeBreak_FlagsAGapAcrossTheWafersWidth()
        {
            var wafer = new Rectangle(50, 50, 9500, 500);
            var p = Prepared(9600, 600, wafer);
            p.DetectBlackLargeBreak(out HTuple ok);
            Assert.Equal(1, (int)ok);
            Assert.Equal(new[] { true }, Results(p, "oppFAR4"));
            Assert.Empty(p.hObjList);

            // A dark slot from the left edge over 9250 columns: 9160 of them lie inside the box eroded by 90.
            p = Prepared(9600, 600, wafer, new Rectangle(50, 250, 9250, 51));
            p.DetectBlackLargeBreak(out ok);
            Assert.Equal(0, (int)ok);
            Assert.Equal(new[] { false }, Results(p, "oppFAR4"));
            var region = Assert.Single(p.hObjList);
            Assert.Equal("ROI_LargeBreak", region.regionId);
            HOperatorSet.SmallestRectangle1(region.regionHobj, out HTuple r1, out HTuple c1, out HTuple r2, out HTuple c2);
            Assert.Equal("170,60,380,9379", $"{r1},{c1},{r2},{c2}");

            // A short slot stays below the 9000 columns.
            p = Prepared(9600, 600, wafer, new Rectangle(50, 250, 4000, 51));
            p.DetectBlackLargeBreak(out ok);
            Assert.Equal(1, (int)ok);
        }

        [Fact]
        public void DetectBlackEmpty_StopsOnAPictureWithoutWafer()
        {
            var p = Prepared(400, 300, new Rectangle(60, 40, 280, 220));
            p.DetectBlackEmpty(out HTuple goOn);
            Assert.Equal(1, (int)goOn);
            Assert.Empty(p.execResultBoolList);
            HOperatorSet.AreaCenter(Assert.Single(p.hObjList).regionHobj, out HTuple area, out _, out _);
            Assert.Equal(400 * 300 - 280 * 220, (int)area);

            p = Prepared(400, 300, Rectangle.Empty);
            p.DetectBlackEmpty(out goOn);
            Assert.Equal(0, (int)goOn);
            Assert.Equal(new[] { "zp_empty", "下4m侧RX除渣", "下3m侧RX除渣", "下1m侧RX除渣", "下2m侧RX除渣" }, p.execResultBoolList.Select(r => r.Label));
        }

        // A large wafer piece reaching the 10-pixel border band stops the chain and is shown.
        [Fact]
        public void DetectBlackPosition_StopsWhenTheWaferReachesTheBorder()
        {
            var p = Prepared(400, 400, new Rectangle(0, 0, 400, 400));
            p.DetectBlackPosition(out HTuple goOn);
            Assert.Equal(0, (int)goOn);
            Assert.Equal(new[] { true }, Results(p, "zp_black"));
            Assert.Contains(p.hObjList, r => r.regionName == "zp_black");

            p = Prepared(400, 400, new Rectangle(40, 40, 320, 320));
            p.DetectBlackPosition(out goOn);
            Assert.Equal(1, (int)goOn);
            Assert.Empty(p.execResultBoolList);
        }

        // White chain: a wafer clear of the 10-pixel band along the ROI passes on; of two large blobs,
        // the second reaching 4000 pixels into the band fails the wafer though the first has only 800.
        [Fact]
        public void DetectPostion_FailsOnlyAWaferReachingTheBand()
        {
            DALBENIA.SolorDetect_TALRADOR White(params Rectangle[] blobs)
            {
                var w = new DALBENIA.SolorDetect_TALRADOR();
                w.InitDetectList();
                w.InitAlgVar(new AlgVar_TALRADOR());
                w.UpdataPare(RunTests.Picture(1000, 700, 240, g => { foreach (var b in blobs) g.FillRectangle(RunTests.Gray(90), b); }), new List<object>());
                w.GenSeachRoi();
                return w;
            }
            var p = White(new Rectangle(100, 100, 500, 400));
            p.DetectPostion(out HTuple errors);
            Assert.Equal(0, (int)errors);
            Assert.Empty(p.execResultBoolList);

            p = White(new Rectangle(8, 50, 392, 400), new Rectangle(500, 100, 500, 400));
            p.DetectPostion(out errors);
            Assert.Equal(1, (int)errors);
            Assert.Equal(new[] { false }, Results(p, "DetectPostion"));
            Assert.Equal("", p.testError);
        }

        // In the chain it runs before BlackImageCorrect, on the image as taken, and finds a notch
        // bitten out of the wafer's edge.
        [Fact]
        public void DetectBlackBrokenBig_FindsANotchBeforeTheLevelling()
        {
            var wafer = new Rectangle(150, 150, 500, 500);
            var p = Prepared(800, 800, wafer, new Rectangle(350, 150, 100, 60));
            p.DetectBlackBrokenBig(out HTuple goOn);
            Assert.Equal(0, (int)goOn);
            Assert.Equal(new[] { false }, Results(p, "HTW_DiaoPian"));
            HOperatorSet.AreaCenter(p.hObjList.First(r => r.regionDisName == "排除大范围碎片").regionHobj, out HTuple area, out HTuple row, out HTuple col);
            Assert.InRange(System.Convert.ToDouble(col[0]), 395, 405);

            p = Prepared(800, 800, wafer);
            p.DetectBlackBrokenBig(out goOn);
            Assert.Equal(1, (int)goOn);
            Assert.Empty(Results(p, "HTW_DiaoPian"));
        }
    }
}
