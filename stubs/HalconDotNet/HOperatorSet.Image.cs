// Stand-in for HALCON's image operators (HalconDotNet.HOperatorSet).
using System;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        public static void MeanImage(HObject image, out HObject objOut, HTuple maskWidth, HTuple maskHeight) => throw new NotSupportedException("MeanImage");
        public static void Emphasize(HObject image, out HObject objOut, HTuple maskWidth, HTuple maskHeight, HTuple factor) => throw new NotSupportedException("Emphasize");
        public static void ScaleImage(HObject image, out HObject objOut, HTuple mult, HTuple add) => throw new NotSupportedException("ScaleImage");
        public static void ScaleImageMax(HObject image, out HObject objOut) => throw new NotSupportedException("ScaleImageMax");
        public static void SubImage(HObject imageMinuend, HObject imageSubtrahend, out HObject objOut, HTuple mult, HTuple add) => throw new NotSupportedException("SubImage");
        public static void AddImage(HObject image1, HObject image2, out HObject objOut, HTuple mult, HTuple add) => throw new NotSupportedException("AddImage");
        public static void SobelAmp(HObject image, out HObject objOut, HTuple filterType, HTuple size) => throw new NotSupportedException("SobelAmp");
        public static void DerivateGauss(HObject image, out HObject objOut, HTuple sigma, HTuple component) => throw new NotSupportedException("DerivateGauss");
        public static void GrayOpening(HObject image, HObject SE, out HObject objOut) => throw new NotSupportedException("GrayOpening");
        public static void GrayBothat(HObject image, HObject SE, out HObject objOut) => throw new NotSupportedException("GrayBothat");
        public static void GrayDilationRect(HObject image, out HObject objOut, HTuple maskHeight, HTuple maskWidth) => throw new NotSupportedException("GrayDilationRect");
        public static void PaintGray(HObject imageSource, HObject imageDestination, out HObject objOut) => throw new NotSupportedException("PaintGray");
        public static void OverpaintGray(HObject imageDestination, HObject imageSource) => throw new NotSupportedException("OverpaintGray");
        public static void SetGrayval(HObject image, HTuple row, HTuple column, HTuple grayval) => throw new NotSupportedException("SetGrayval");
        public static void ZoomImageSize(HObject image, out HObject objOut, HTuple width, HTuple height, HTuple interpolation) => throw new NotSupportedException("ZoomImageSize");
        public static void ZoomImageFactor(HObject image, out HObject objOut, HTuple scaleWidth, HTuple scaleHeight, HTuple interpolation) => throw new NotSupportedException("ZoomImageFactor");
        public static void RotateImage(HObject image, out HObject objOut, HTuple phi, HTuple interpolation) => throw new NotSupportedException("RotateImage");
        public static void AffineTransImage(HObject image, out HObject objOut, HTuple homMat2D, HTuple interpolation, HTuple adaptImageSize) => throw new NotSupportedException("AffineTransImage");
        public static void ProjectiveTransImage(HObject image, out HObject objOut, HTuple homMat2D, HTuple interpolation, HTuple adaptImageSize, HTuple transformDomain) => throw new NotSupportedException("ProjectiveTransImage");
        public static void HomMat2dIdentity(out HTuple out1) => throw new NotSupportedException("HomMat2dIdentity");
        public static void HomMat2dScale(HTuple homMat2D, HTuple sx, HTuple sy, HTuple px, HTuple py, out HTuple out1) => throw new NotSupportedException("HomMat2dScale");
        public static void HomVectorToProjHomMat2d(HTuple px, HTuple py, HTuple pw, HTuple qx, HTuple qy, HTuple qw, HTuple method, out HTuple out1) => throw new NotSupportedException("HomVectorToProjHomMat2d");
        public static void Compose3(HObject image1, HObject image2, HObject image3, out HObject objOut) => throw new NotSupportedException("Compose3");
        public static void InterleaveChannels(HObject multichannelImage, out HObject objOut, HTuple pixelFormat, HTuple rowBytes, HTuple alpha) => throw new NotSupportedException("InterleaveChannels");
        public static void GenImageInterleaved(out HObject objOut, HTuple pixelPointer, HTuple colorFormat, HTuple originalWidth, HTuple originalHeight, HTuple alignment, HTuple type, HTuple imageWidth, HTuple imageHeight, HTuple startRow, HTuple startColumn, HTuple bitsPerChannel, HTuple bitShift) => throw new NotSupportedException("GenImageInterleaved");
        public static void GetImagePointer1(HObject image, out HTuple out1, out HTuple out2, out HTuple out3, out HTuple out4) => throw new NotSupportedException("GetImagePointer1");
    }
}
