using System.Drawing;
using System.Linq;
using DALBENIA;
using HalconDotNet;
using Xunit;

namespace SolorDetect_TALRADOR.Tests
{
    // The whole black-background chain through TestMain, down to DetectBlackBroken.
    public class BlackChainTests
    {
        // A 1200 px wafer with 60 px chamfers on a black 1600 px picture, as the camera sees it.
        private static readonly Point[] Wafer =
        {
            new Point(260, 200), new Point(1340, 200), new Point(1400, 260), new Point(1400, 1340),
            new Point(1340, 1400), new Point(260, 1400), new Point(200, 1340), new Point(200, 260)
        };

        private static DALBENIA.SolorDetect_TALRADOR Inspect(Point[] wafer, Rectangle hole = default)
        {
            HObject image = RunTests.Picture(1600, 1600, 5, g => { g.FillPolygon(RunTests.Gray(130), wafer); g.FillRectangle(RunTests.Gray(5), hole); });
            return RunTests.Run(image, new AlgVar_TALRADOR { Enable_BlackGroud = true });
        }

        private static bool Verdict(DALBENIA.SolorDetect_TALRADOR p, string item) => p.DetectResultList.Single(r => r.TestItemName == item).TestResult;

        [Fact]
        public void GoodWaferPassesAndBrokenPiecesFail()
        {
            var good = Inspect(Wafer);
            Assert.Equal("", good.testError);
            Assert.All(good.DetectResultList, r => Assert.True(r.TestResult, r.TestItemName));
            Assert.True(Verdict(good, "DetectBlackBroken"));

            // A corner broken off: the fitted model still holds it, the wafer does not.
            var corner = Inspect(Wafer.Take(3).Concat(new[] { new Point(1400, 1100), new Point(1100, 1400) }).Concat(Wafer.Skip(5)).ToArray());
            Assert.False(Verdict(corner, "DetectBlackBroken"));
            Assert.Contains(corner.HObjectList, r => r.regionName == "DetectBlackBroken");

            // A piece missing inside the wafer shows the black background through it.
            var hole = Inspect(Wafer, new Rectangle(700, 650, 40, 70));
            Assert.False(Verdict(hole, "DetectBlackBroken"));
        }
    }
}
