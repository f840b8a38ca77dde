using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DALBENIA;
using HalconDotNet;
using Xunit;

namespace SolorDetect_TALRADOR.Tests
{
    // The AI job on one 672x672 tile: AtvisionAiClass loads the model file (a tiny ONNX model built by
    // TinyOnnx: a 32 px cell's objectness is its brightness, its label follows its colour) and
    // Predictions records what the YOLO scorer finds. AtAiIni stays behind the dongle, so the tests
    // build the class directly.
    [Collection("EnhanceImage window")]
    public class AiTests
    {
        static readonly string ModelPath = Path.GetTempFileName();

        static AiTests() => TinyOnnx.WriteModelFile(ModelPath);

        internal static Bitmap Tile(Color spot, Rectangle at)
        {
            var bmp = new Bitmap(672, 672);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(20, 20, 20));
                using (var b = new SolidBrush(spot)) g.FillRectangle(b, at);
            }
            return bmp;
        }

        [Fact]
        public void BrightSpotIsFoundWithItsLabelPlaceAndScore()
        {
            var ai = new AtvisionAiClass(1, ModelPath, false);
            var alg = new AlgVar_TALRADOR();
            // A reddish spot filling the cell at column 10, row 3: objectness (255+160+160)/765, LI score 1.
            ai.Predictions(Tile(Color.FromArgb(255, 160, 160), new Rectangle(320, 96, 32, 32)), 1, alg);
            Assert.False(ai.ImgIsok);
            var li = ai.atvisionAitypesList.Single(t => !t.Result);
            Assert.Equal("亚裂", li.DetectName);
            var region = Assert.Single(li.NgRegionInfos);   // the 40 px box of the second anchor falls to NMS
            Assert.Equal(new[] { 336.0 + 672, 112, 32, 32 }, new[] { region.Point_X, region.Point_Y, region.Len1, region.Len2 });
            Assert.Equal(575 / 765.0, region.Score, 4);
            Assert.Equal(0.75, Assert.Single(li.ResScore));
            var point = Assert.Single(li.ngPoints);
            Assert.Equal(new[] { 1008.0, 112, 1344, 1344 }, new[] { point.X, point.Y, point.Width, point.Height });

            // A plain tile gives nothing; a score below Score_AISubfissure or a class switched off is not recorded
            // and leaves the tile OK.
            ai.Predictions(Tile(Color.Black, Rectangle.Empty), 1, alg);
            Assert.True(ai.ImgIsok);
            alg.Score_AISubfissure = 0.8;
            ai.Predictions(Tile(Color.FromArgb(255, 160, 160), new Rectangle(320, 96, 32, 32)), 1, alg);
            Assert.True(ai.ImgIsok);
            alg.Score_AISubfissure = 0.4;
            alg.Enable_AISubfissure = false;
            ai.Predictions(Tile(Color.FromArgb(255, 160, 160), new Rectangle(320, 96, 32, 32)), 1, alg);
            Assert.True(ai.ImgIsok);
            Assert.True(ai.atvisionAitypesList.All(t => t.Result && t.NgRegionInfos.Count == 0 && t.ngPoints.Count == 0));
        }

        // The AI pre-check DetectUnregular flags a wafer whose large piece reaches the 10 px band at the
        // picture's border (here it runs off the top and bottom); a wafer inside the picture passes.
        [Fact]
        public void UnregularCheckFlagsAWaferRunningOffThePicture()
        {
            var p = new DALBENIA.SolorDetect_TALRADOR();
            p.InitAlgVar(new AlgVar_TALRADOR { Enable_BlackGroud = true });
            p.DetectUnregular(RunTests.Wafer(600, 400, 0, 130, new Rectangle(100, 0, 400, 400)), out HTuple offPicture);
            p.DetectUnregular(RunTests.Wafer(600, 400, 0, 130, new Rectangle(100, 50, 400, 300)), out HTuple inside);
            Assert.Equal(new[] { 1, 0 }, new[] { (int)offPicture, (int)inside });
        }

        // With Enable_Ai on but no models loaded (AtAiIni stays behind the dongle) the AI pass is skipped,
        // and the image handed to it is released as when the pass runs.
        [Fact]
        public void SkippedAiPassReleasesItsImage()
        {
            var p = new DALBENIA.SolorDetect_TALRADOR();
            var alg = new AlgVar_TALRADOR { Enable_Ai = true };
            p.InitAlgVar(alg);
            HObject image = RunTests.Wafer(100, 100, 0, 130, new Rectangle(20, 20, 60, 60));
            var detect = typeof(DALBENIA.SolorDetect_TALRADOR).GetMethod("AtAiimageDetect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.Null(detect.Invoke(p, new object[] { new AcqImageInfo(image), alg, false }));
            Assert.Throws<HalconException>(() => HOperatorSet.CountObj(image, out HTuple _));
        }

        static byte[] Pixels(Bitmap bmp)
        {
            var data = bmp.LockBits(new Rectangle(Point.Empty, bmp.Size), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            var px = new byte[data.Stride * bmp.Height];
            System.Runtime.InteropServices.Marshal.Copy(data.Scan0, px, 0, px.Length);
            bmp.UnlockBits(data);
            return px;
        }

        // AtAiimageDetect's path for the findings: the tiles' regions (tile offsets added) are magnified 3x
        // about their centres into the 1344x1344 picture, which the merged bitmap gives through
        // Bitmap24ToHObject (which keeps the pixels), and the window picture outlines them.
        [Fact]
        public void FindingsOfTwoTilesAreMagnifiedIntoTheImage()
        {
            var ai = new AtvisionAiClass(0, ModelPath, false);
            var regions = new List<NgRegionInfo>();
            var whole = new Bitmap(1344, 1344, PixelFormat.Format24bppRgb);
            using (var g = Graphics.FromImage(whole))
            {
                g.Clear(Color.FromArgb(20, 20, 20));
                foreach (var (tile, spot, colour) in new[] { (0, new Rectangle(320, 96, 32, 32), Color.FromArgb(255, 160, 160)), (3, new Rectangle(192, 416, 32, 32), Color.FromArgb(40, 255, 60)) })
                {
                    ai.Predictions(Tile(colour, spot), tile, new AlgVar_TALRADOR());
                    regions.AddRange(ai.atvisionAitypesList.SelectMany(t => t.NgRegionInfos));
                    using (var b = new SolidBrush(colour)) g.FillRectangle(b, spot.X + tile % 2 * 672, spot.Y + tile / 2 * 672, 32, 32);
                }
            }
            Assert.Equal(new[] { "亚裂", "破裂" }, regions.Select(r => r.DefectName));
            byte[] before = Pixels(whole);
            var plugin = new DALBENIA.SolorDetect_TALRADOR();
            plugin.Bitmap24ToHObject(whole, out HObject image);
            var aiBase = new AtvisonAiBase();
            aiBase.HObject2Bpp24(image, out Bitmap back);
            Assert.Equal(before, Pixels(back));

            // EnhanceImage opens its (static) window once, at the size of the image it first gets: start and
            // leave it unopened, so that the picture has this image's size and other tests get theirs.
            var window = typeof(DALBENIA.SolorDetect_TALRADOR).GetField("_halHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            window.SetValue(null, null);
            HObject shown;
            try { plugin.EnhanceImage(image, regions, out shown); }
            finally { if (window.GetValue(null) is HTuple h) HOperatorSet.CloseWindow(h); window.SetValue(null, null); }
            aiBase.HObject2Bpp24(image, out Bitmap magnified);
            aiBase.HObject2Bpp24(shown, out Bitmap picture);
            foreach (var (x, y, colour) in new[] { (336, 112, Color.FromArgb(255, 160, 160)), (880, 1104, Color.FromArgb(40, 255, 60)) })
            {
                Assert.Equal(20, back.GetPixel(x + 40, y).G);
                Assert.True(magnified.GetPixel(x + 40, y).R >= colour.R && magnified.GetPixel(x + 40, y).G >= colour.G); // inside the 3x box
                Assert.Equal(back.GetPixel(x + 110, y), magnified.GetPixel(x + 110, y));                                  // beyond it
            }
            // The picture keeps the newest region's outline (the image is redrawn over the earlier ones).
            Assert.Contains(Enumerable.Range(880 + 95, 20), x => picture.GetPixel(x, 1104).ToArgb() == Color.Lime.ToArgb());
        }
    }
}
