using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ClassBase;
using DALBENIA;
using HalconDotNet;
using Xunit;

namespace SolorDetect_TALRADOR.Tests
{
    // The result picture DrawDisplayImg composes in a buffer window, and the verdicts it shows.
    public class DisplayTests
    {
        // A gray wafer on a black background; `notch` (background colour) cut into it.
        private static HObject BlackWafer(int width, int height, Rectangle wafer, Rectangle notch)
            => RunTests.Picture(width, height, 0, g => { g.FillRectangle(RunTests.Gray(100), wafer); g.FillRectangle(Brushes.Black, notch); });

        // The picture as the example writes it, read back.
        private static Bitmap Picture(HObject picture)
        {
            string path = Path.GetTempFileName();
            HOperatorSet.WriteImage(picture, "png", 0, path + ".png");
            using (var file = new Bitmap(path + ".png"))
            {
                var copy = new Bitmap(file);
                File.Delete(path + ".png");
                File.Delete(path);
                return copy;
            }
        }

        private static int Count(Bitmap bmp, Rectangle area, Color c)
        {
            int n = 0;
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                    if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb()) n++;
            return n;
        }

        private static readonly Color ForestGreen = Color.FromArgb(0x22, 0x8b, 0x22);

        // A black-background run on a wafer with a notch across nearly its whole width: the large-break
        // check fails and records the gap in red; the half-size picture shows it there, the wafer gray,
        // and no "合格" (a failed run's text holds only display names, and this item has none).
        [Fact]
        public void FailedRunPictureShowsTheRecordedRegionInItsColour()
        {
            var alg = new AlgVar_TALRADOR { Enable_BlackGroud = true };
            var p = RunTests.Run(BlackWafer(9400, 400, new Rectangle(20, 20, 9360, 360), new Rectangle(200, 20, 9100, 130)), alg);
            Assert.Contains(p.DetectResultList, r => !r.TestResult && r.TestItemDataList.Contains("Is_Goon"));
            var region = p.HObjectList.Find(e => e.regionName == "oppFAR4");
            Assert.NotNull(region);
            using (var pic = Picture(p.DrawDisplayImg()))
            {
                Assert.Equal(new Size(4700, 200), pic.Size);
                Assert.True(Count(pic, new Rectangle(2350, 0, 1, 100), Color.Red) >= 2);   // the gap's outline
                Assert.Equal(Color.Black.ToArgb(), pic.GetPixel(2350, 40).ToArgb());  // inside it the image shows
                Assert.Equal(Color.FromArgb(100, 100, 100).ToArgb(), pic.GetPixel(2350, 170).ToArgb()); // wafer below it
                Assert.Equal(0, Count(pic, new Rectangle(25, 0, 200, 60), ForestGreen));
            }
        }

        // The passing branch of the same check on an intact wafer: every verdict passes, and the
        // picture carries "合格" in forest green at the top left.
        [Fact]
        public void PassedRunPictureShowsTheVerdictTextInGreen()
        {
            var p = new DALBENIA.SolorDetect_TALRADOR();
            p.InitDetectList();
            p.InitAlgVar(new AlgVar_TALRADOR { Enable_BlackGroud = true });
            HObject image = BlackWafer(600, 400, new Rectangle(100, 80, 400, 240), Rectangle.Empty);
            p.UpdataPare(image.CopyObj(1, -1), new List<object>());
            p.BlackGenSeachRoi();
            p.DetectBlackLargeBreak(out HTuple ok);
            Assert.Equal(1, (int)ok);
            p.GetTestResult(new List<ResultAnalysis>());
            Assert.Contains(p.DetectResultList, r => r.TestItemName == "oppFAR4");
            Assert.All(p.DetectResultList, r => Assert.True(r.TestResult));
            p.ho_ImageOri = image; // what TestTradionBlack leaves to draw on when its chain stops
            using (var pic = Picture(p.DrawDisplayImg()))
            {
                Assert.Equal(new Size(300, 200), pic.Size);
                Assert.True(Count(pic, new Rectangle(50, 0, 100, 45), ForestGreen) > 20);
                Assert.Equal(Color.FromArgb(100, 100, 100).ToArgb(), pic.GetPixel(150, 100).ToArgb());
            }
        }

        // InitDetectList gives the host its 16 classes; a failed item is labelled in dark red with
        // its display name only when its name is one of them, and a result that passed beside it
        // does not turn the verdict into "合格".
        [Fact]
        public void FailedItemIsLabelledOnlyWhenItsNameIsAListedClass()
        {
            int Label(string item)
            {
                var p = new DALBENIA.SolorDetect_TALRADOR();
                p.InitDetectList();
                Assert.Equal(16, p.DetectClassesList.Count);
                p.InitAlgVar(new AlgVar_TALRADOR());
                HObject image = BlackWafer(600, 400, new Rectangle(100, 80, 400, 240), Rectangle.Empty);
                p.UpdataPare(image.CopyObj(1, -1), new List<object>());
                p.AT_AddExecResultBool("oppFAR4", "Is_Goon", 1, "");
                p.AT_AddExecResultBool("DetectPostion", item, 0, "");
                p.GetTestResult(new List<ResultAnalysis>());
                p.ho_ImageOri = image;
                using (var pic = Picture(p.DrawDisplayImg()))
                {
                    Assert.Equal(0, Count(pic, new Rectangle(50, 0, 200, 45), ForestGreen));
                    return Count(pic, new Rectangle(50, 0, 200, 45), Color.FromArgb(0x8b, 0, 0));
                }
            }
            Assert.True(Label("Location") > 20);
            Assert.Equal(0, Label("NotAClass"));
        }
    }
}
