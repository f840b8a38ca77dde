using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using ClassBase;
using DALBENIA;
using HalconDotNet;
using Xunit;

namespace SolorDetect_TALRADOR.Tests
{
    // The routines built on image filters, interleaving and geometric transforms, on images made here.
    public class ImageTests
    {
        internal static HObject Read(Bitmap bmp)
        {
            string path = Path.GetTempFileName() + ".png";
            bmp.Save(path);
            HOperatorSet.ReadImage(out HObject image, path);
            File.Delete(path);
            return image;
        }

        // The AI tiles reach the models through HObject2Bpp24 (interleave 'argb', image pointer, Bitmap).
        [Fact]
        public void HObject2Bpp24KeepsEveryPixel()
        {
            using (var bmp = new Bitmap(67, 41))
            {
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++) bmp.SetPixel(x, y, Color.FromArgb(x * 3, y * 6, (x * y) % 256));
                new AtvisonAiBase().HObject2Bpp24(Read(bmp), out Bitmap res);
                Assert.Equal(System.Drawing.Imaging.PixelFormat.Format24bppRgb, res.PixelFormat);
                Assert.Equal(bmp.Size, res.Size);
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++) Assert.Equal(bmp.GetPixel(x, y).ToArgb(), res.GetPixel(x, y).ToArgb());
            }
        }

        internal static double Mean(HObject image, int r1, int c1, int r2, int c2)
        {
            HOperatorSet.GenRectangle1(out HObject rect, r1, c1, r2, c2);
            HOperatorSet.GrayFeatures(rect, image, "mean", out HTuple mean);
            return System.Convert.ToDouble(mean[0]);
        }

        // EnhanceImage magnifies each AI defect box 3x about its centre into the image itself (affine
        // transform, emphasize, overpaint in place) and hands back the window picture with the outline.
        [Fact]
        public void EnhanceImageMagnifiesTheDefectBoxInPlace()
        {
            HObject image;
            using (var bmp = new Bitmap(300, 200))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(200, 200, 200));
                g.FillRectangle(Brushes.Black, 147, 97, 6, 6); // rows and columns 97..102
                image = Read(bmp);
            }
            var plugin = new DALBENIA.SolorDetect_TALRADOR();
            plugin.EnhanceImage(image, new List<NgRegionInfo>(), out HObject same);
            Assert.Same(image, same);
            Assert.Equal(200, Mean(image, 105, 155, 108, 158));

            plugin.EnhanceImage(image, new List<NgRegionInfo> { new NgRegionInfo("LI", 150, 100, 10, 10, 0.9f) }, out HObject shown);
            Assert.True(Mean(image, 105, 155, 108, 158) < 60);  // the dark square now reaches 3 x 3 px further out
            Assert.Equal(200, Mean(image, 140, 150, 150, 160)); // outside the magnified box: untouched
            HOperatorSet.GetImageSize(shown, out HTuple w, out HTuple h);
            Assert.Equal(new[] { 300, 200 }, new[] { w.I, h.I });
            Assert.True(Mean(shown, 105, 155, 108, 158) < 60);
        }

        // The black chain from the levelling on: BlackImageCorrect turns a wafer tilted by 2 degrees level
        // (rotate_image, zoom_image_factor), BlackLocation finds it, DetectBlackDoubleSolor compares its
        // gray mean with DoubleSolor_GrayMean, and DetectBlackLineIvert counts saw marks on the filtered
        // image (emphasize, sobel_amp, convert, scale_image, mean_image, var_threshold).
        [Theory]
        [InlineData(120, 0, true, true)]   // clean wafer: passes both
        [InlineData(120, 10, true, false)] // ten dark vertical saw marks: line check fails
        [InlineData(80, 0, false, true)]   // wafer darker than the setting (100): double wafer
        [InlineData(120, 1, true, true, true, 10)]   // one wide saw mark, three edge pieces: few, crosswise passes
        [InlineData(120, 1, true, false, false, 10)] // the same lengthwise: few pieces fail
        public void BlackChainLevelsTheWaferAndFindsDoubleWafersAndSawMarks(int gray, int marks, bool single, bool noMarks, bool crosswise = true, int markWidth = 3)
        {
            HObject image;
            using (var bmp = new Bitmap(1500, 1500))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(5, 5, 5));
                g.TranslateTransform(750, 750); g.RotateTransform(2); g.TranslateTransform(-750, -750);
                g.FillRectangle(new SolidBrush(Color.FromArgb(gray, gray, gray)), 150, 150, 1200, 1200);
                for (int i = 0; i < marks; i++) g.FillRectangle(new SolidBrush(Color.FromArgb(gray - 20, gray - 20, gray - 20)), 300 + i * 60, 150, markWidth, 1200);
                image = Read(bmp);
            }
            var p = new DALBENIA.SolorDetect_TALRADOR();
            p.InitDetectList();
            p.InitAlgVar(new AlgVar_TALRADOR { DoubleSolor_GrayMean = 100, LineIvert_IsCrosswise = crosswise });
            p.UpdataPare(image, new List<object>());
            p.BlackGenSeachRoi();
            p.BlackImageCorrect();
            p.BlackLocation();
            p.DetectBlackDoubleSolor(out HTuple ok);
            Assert.Equal("", p.testError);
            Assert.Contains(p.execResultBoolList, r => r.Label == SolorDetect.strAlgName && r.Result);
            HOperatorSet.SmallestRectangle2(p.hObjList[0].regionHobj, out _, out _, out HTuple phi, out HTuple l1, out HTuple l2);
            Assert.Equal(0.0, System.Convert.ToDouble(phi[0]), 2); // levelled
            Assert.InRange(System.Convert.ToDouble(l1[0]), 595, 605);
            Assert.Equal(single ? 1 : 0, ok.I);
            Assert.Equal(single, !p.execResultBoolList.Any(r => r.Label == "p_blackArea_erosion" && !r.Result));
            if (!single) return; // the chain stops here
            p.DetectBlackLineIvert();
            Assert.Equal(noMarks, p.execResultBoolList.Single(r => r.Label == "p_blackArea_linvert").Result);
            Assert.Equal(marks > 3 ? "水平" : "竖直", p.execDataValueList.Single(d => d.Group == "p_blackArea_linvert").Value.ToString());
        }
    }
}
