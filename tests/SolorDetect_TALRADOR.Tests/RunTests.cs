using System.Collections.Generic;
using System.Drawing;
using ClassBase;
using DALBENIA;
using HalconDotNet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolorDetect_TALRADOR.Tests
{
    // The host's part of a run: settings bound behind the licence check, one image in, verdicts out.
    public class RunTests
    {
        // A gray picture drawn with System.Drawing, read in as the host reads its images.
        internal static HObject Picture(int width, int height, int background, System.Action<Graphics> draw)
        {
            using (var bmp = new Bitmap(width, height))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    // Gray levels must lie in 0 to 255; Color.FromArgb throws otherwise.
                    g.Clear(Color.FromArgb(background, background, background));
                    draw(g);
                }
                return ImageTests.Read(bmp);
            }
        }

        internal static Brush Gray(int value) => new SolidBrush(Color.FromArgb(value, value, value));

        internal static HObject Wafer(int width, int height, int background, int wafer, Rectangle waferRect)
            => Picture(width, height, background, g => g.FillRectangle(Gray(wafer), waferRect));

        /// <summary>
        /// Init is bypassed because it checks the dongle first; InitAlgVar binds the settings
        /// directly.
        /// </summary>
        internal static DALBENIA.SolorDetect_TALRADOR Run(HObject image, AlgVar_TALRADOR alg)
        {
            var plugin = new DALBENIA.SolorDetect_TALRADOR();
            plugin.InitDetectList();
            plugin.InitAlgVar(alg);
            plugin.UpdataPare(image, new List<object>());
            plugin.TestMain();
            return plugin;
        }

        [Fact]
        public void WhiteRunStopsAtDetectLargeBreakAndRecordsItsError()
        {
            // A dark 280x220 wafer (gray 90) on a light background (240), 60 px in from the left
            // and right and 40 px from top and bottom, so the ROI search has an object to find.
            var plugin = Run(Wafer(400, 300, 240, 90, new Rectangle(60, 40, 280, 220)), new AlgVar_TALRADOR());
            // The run has to get past the search ROI and fail at a later step.
            Assert.DoesNotContain("Err_GenSeachRoi", plugin.testError);
            Assert.NotEqual("", plugin.testError);
            Assert.Contains(plugin.DetectResultList, r => !r.TestResult);
            // Drawing still has to work after a failed run.
            plugin.DrawDisplayImg();
        }

        [Fact]
        public void SettingReachesTheChain_TradionOffSkipsTheChecks()
        {
            var plugin = Run(Wafer(400, 300, 240, 90, new Rectangle(60, 40, 280, 220)), new AlgVar_TALRADOR { Enable_Tradion = false });
            Assert.Equal("", plugin.testError);
            Assert.All(plugin.DetectResultList, r => Assert.True(r.TestResult));
        }

        // With the checks off the output image is a new copy of the input; the one it replaces is released.
        [Fact]
        public void TradionOffReleasesTheEarlierOutputImage()
        {
            var plugin = new DALBENIA.SolorDetect_TALRADOR();
            plugin.InitAlgVar(new AlgVar_TALRADOR { Enable_Tradion = false });
            plugin.UpdataPare(Wafer(400, 300, 240, 90, new Rectangle(60, 40, 280, 220)), new List<object>());
            // Taken before TestMain: afterwards this object has been cleared, so any HALCON call
            // on it throws.
            HObject earlier = plugin.ho_ImageOri;
            plugin.TestMain();
            Assert.Throws<HalconException>(() => HOperatorSet.CountObj(earlier, out HTuple _));
        }
    }
}
namespace SolorDetect_TALRADOR.Tests
{
    // Init checks the dongle first; the stand-in refuses, so Init shows its message and binds nothing.
    public class LicenceTests
    {
        [Fact]
        public void InitIsRefusedByTheDongleAndBindsNothing()
        {
            var plugin = new DALBENIA.SolorDetect_TALRADOR();
            var alg = new AlgVar_TALRADOR();
            string caption = null;
            // Init blocks on a message box. This thread polls every 50 ms for up to 200 tries (10
            // s), records the first open form's caption and closes it so Init can return. Tests
            // run one at a time, so no other test's window is found here.
            var closer = new System.Threading.Thread(() =>
            {
                for (int i = 0; i < 200 && caption == null; i++)
                {
                    System.Threading.Thread.Sleep(50);
                    foreach (System.Windows.Forms.Form box in System.Windows.Forms.Application.OpenForms)
                    {
                        // Invoke runs on the thread that owns the form; break because closing it
                        // changes OpenForms during the loop.
                        box.Invoke(new System.Action(() => { caption = box.Text; box.Close(); }));
                        break;
                    }
                }
            });
            closer.Start();
            plugin.Init(alg);
            closer.Join();
            Assert.Equal("系统提示", caption);
            // algVars is private; reading it shows Init did not bind the object it was given.
            var bound = typeof(DALBENIA.SolorDetect_TALRADOR).GetField("algVars", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(plugin);
            Assert.NotSame(alg, bound);
        }
    }
}
