using System.Drawing;
using System.IO;
using System.Linq;
using DALBENIA;
using Xunit;

namespace SolorDetect_TALRADOR.Tests
{
    // The AI job on one 672x672 tile: AtvisionAiClass loads the model file (a tiny ONNX model built by
    // TinyOnnx: a 32 px cell's objectness is its brightness, its label follows its colour) and
    // Predicthions records what the YOLO scorer finds. AtAiIni stays behind the dongle, so the tests
    // build the class directly.
    public class AiTests
    {
        static readonly string ModelPath = Path.Combine(Path.GetTempPath(), "tiny_model_000002.onnx");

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
            ai.Predicthions(Tile(Color.FromArgb(255, 160, 160), new Rectangle(320, 96, 32, 32)), 1, alg);
            Assert.False(ai.ImgIsok);
            var li = ai.atvisionAitypesList.Single(t => !t.Result);
            Assert.Equal("亚裂", li.DetectName);
            var region = Assert.Single(li.NgRegionInfos);   // the 40 px box of the second anchor falls to NMS
            Assert.Equal(new[] { 336.0 + 672, 112, 32, 32 }, new[] { region.Point_X, region.Point_Y, region.Len1, region.Len2 });
            Assert.Equal(575 / 765.0, region.Score, 4);
            Assert.Equal(0.75, Assert.Single(li.ResScore));
            var point = Assert.Single(li.ngPoints);
            Assert.Equal(new[] { 1008.0, 112, 1344, 1344 }, new[] { point.X, point.Y, point.Width, point.Height });

            // A plain tile gives nothing; a score below Score_AISubfissure or a class switched off is not recorded.
            ai.Predicthions(Tile(Color.Black, Rectangle.Empty), 1, alg);
            Assert.True(ai.ImgIsok);
            alg.Score_AISubfissure = 0.8;
            ai.Predicthions(Tile(Color.FromArgb(255, 160, 160), new Rectangle(320, 96, 32, 32)), 1, alg);
            alg.Score_AISubfissure = 0.4;
            alg.Enable_AISubfissure = false;
            ai.Predicthions(Tile(Color.FromArgb(255, 160, 160), new Rectangle(320, 96, 32, 32)), 1, alg);
            Assert.True(ai.atvisionAitypesList.All(t => t.Result && t.NgRegionInfos.Count == 0 && t.ngPoints.Count == 0));
        }
    }
}
