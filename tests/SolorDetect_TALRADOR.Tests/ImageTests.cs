using System.Collections.Generic;
using System.Drawing;
using System.IO;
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
    }
}
