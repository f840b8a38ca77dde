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
    }
}
