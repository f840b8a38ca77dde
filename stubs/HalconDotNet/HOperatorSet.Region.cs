// Stand-in for HALCON's region operators (HalconDotNet.HOperatorSet).
using System;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        public static void Threshold(HObject image, out HObject objOut, HTuple minGray, HTuple maxGray) => throw new NotSupportedException("Threshold");
        public static void DynThreshold(HObject origImage, HObject thresholdImage, out HObject objOut, HTuple offset, HTuple lightDark) => throw new NotSupportedException("DynThreshold");
        public static void VarThreshold(HObject image, out HObject objOut, HTuple maskWidth, HTuple maskHeight, HTuple stdDevScale, HTuple absThreshold, HTuple lightDark) => throw new NotSupportedException("VarThreshold");
        public static void Connection(HObject region, out HObject objOut) => throw new NotSupportedException("Connection");
        public static void SelectShape(HObject regions, out HObject objOut, HTuple features, HTuple operation, HTuple min, HTuple max) => throw new NotSupportedException("SelectShape");
        public static void SelectShapeStd(HObject regions, out HObject objOut, HTuple shape, HTuple percent) => throw new NotSupportedException("SelectShapeStd");
        public static void RegionFeatures(HObject regions, HTuple features, out HTuple out1) => throw new NotSupportedException("RegionFeatures");
        public static void AreaCenter(HObject regions, out HTuple out1, out HTuple out2, out HTuple out3) => throw new NotSupportedException("AreaCenter");
        public static void SmallestRectangle1(HObject regions, out HTuple out1, out HTuple out2, out HTuple out3, out HTuple out4) => throw new NotSupportedException("SmallestRectangle1");
        public static void SmallestRectangle2(HObject regions, out HTuple out1, out HTuple out2, out HTuple out3, out HTuple out4, out HTuple out5) => throw new NotSupportedException("SmallestRectangle2");
        public static void ErosionCircle(HObject region, out HObject objOut, HTuple radius) => throw new NotSupportedException("ErosionCircle");
        public static void DilationCircle(HObject region, out HObject objOut, HTuple radius) => throw new NotSupportedException("DilationCircle");
        public static void ErosionRectangle1(HObject region, out HObject objOut, HTuple width, HTuple height) => throw new NotSupportedException("ErosionRectangle1");
        public static void DilationRectangle1(HObject region, out HObject objOut, HTuple width, HTuple height) => throw new NotSupportedException("DilationRectangle1");
        public static void OpeningRectangle1(HObject region, out HObject objOut, HTuple width, HTuple height) => throw new NotSupportedException("OpeningRectangle1");
        public static void ClosingRectangle1(HObject region, out HObject objOut, HTuple width, HTuple height) => throw new NotSupportedException("ClosingRectangle1");
        public static void Opening(HObject region, HObject structElement, out HObject objOut) => throw new NotSupportedException("Opening");
        public static void FillUp(HObject region, out HObject objOut) => throw new NotSupportedException("FillUp");
        public static void Union1(HObject region, out HObject objOut) => throw new NotSupportedException("Union1");
        public static void Union2(HObject region1, HObject region2, out HObject objOut) => throw new NotSupportedException("Union2");
        public static void Intersection(HObject region1, HObject region2, out HObject objOut) => throw new NotSupportedException("Intersection");
        public static void Difference(HObject region, HObject sub, out HObject objOut) => throw new NotSupportedException("Difference");
        public static void GenRectangle1(out HObject objOut, HTuple row1, HTuple column1, HTuple row2, HTuple column2) => throw new NotSupportedException("GenRectangle1");
        public static void GenRectangle2(out HObject objOut, HTuple row, HTuple column, HTuple phi, HTuple length1, HTuple length2) => throw new NotSupportedException("GenRectangle2");
        public static void GenRegionLine(out HObject objOut, HTuple beginRow, HTuple beginCol, HTuple endRow, HTuple endCol) => throw new NotSupportedException("GenRegionLine");
        public static void MoveRegion(HObject region, out HObject objOut, HTuple row, HTuple column) => throw new NotSupportedException("MoveRegion");
        public static void ZoomRegion(HObject region, out HObject objOut, HTuple scaleWidth, HTuple scaleHeight) => throw new NotSupportedException("ZoomRegion");
        public static void AffineTransRegion(HObject region, out HObject objOut, HTuple homMat2D, HTuple interpolate) => throw new NotSupportedException("AffineTransRegion");
        public static void PartitionRectangle(HObject region, out HObject objOut, HTuple width, HTuple height) => throw new NotSupportedException("PartitionRectangle");
        public static void SortRegion(HObject regions, out HObject objOut, HTuple sortMode, HTuple order, HTuple rowOrCol) => throw new NotSupportedException("SortRegion");
        public static void Boundary(HObject region, out HObject objOut, HTuple boundaryType) => throw new NotSupportedException("Boundary");
        public static void Convexity(HObject regions, out HTuple out1) => throw new NotSupportedException("Convexity");
        public static void GrayFeatures(HObject regions, HObject image, HTuple features, out HTuple out1) => throw new NotSupportedException("GrayFeatures");
        public static void Intensity(HObject regions, HObject image, out HTuple out1, out HTuple out2) => throw new NotSupportedException("Intensity");
        public static void MinMaxGray(HObject regions, HObject image, HTuple percent, out HTuple out1, out HTuple out2, out HTuple out3) => throw new NotSupportedException("MinMaxGray");
    }
}
