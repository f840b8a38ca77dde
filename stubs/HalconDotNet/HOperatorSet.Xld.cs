// Stand-in for HALCON's XLD contour, line and metrology operators (HalconDotNet.HOperatorSet).
using System;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        public static void AddMetrologyObjectLineMeasure(HTuple metrologyHandle, HTuple rowBegin, HTuple columnBegin, HTuple rowEnd, HTuple columnEnd, HTuple measureLength1, HTuple measureLength2, HTuple measureSigma, HTuple measureThreshold, HTuple genParamName, HTuple genParamValue, out HTuple out1) => throw new NotSupportedException("AddMetrologyObjectLineMeasure");
        public static void ApplyMetrologyModel(HObject image, HTuple metrologyHandle) => throw new NotSupportedException("ApplyMetrologyModel");
        public static void ClearMetrologyModel(HTuple metrologyHandle) => throw new NotSupportedException("ClearMetrologyModel");
        public static void ClipEndPointsContoursXld(HObject contours, out HObject objOut, HTuple mode, HTuple length) => throw new NotSupportedException("ClipEndPointsContoursXld");
        public static void CloseContoursXld(HObject contours, out HObject objOut) => throw new NotSupportedException("CloseContoursXld");
        public static void CreateMetrologyModel(out HTuple out1) => throw new NotSupportedException("CreateMetrologyModel");
        public static void FitLineContourXld(HObject contours, HTuple algorithm, HTuple maxNumPoints, HTuple clippingEndPoints, HTuple iterations, HTuple clippingFactor, out HTuple out1, out HTuple out2, out HTuple out3, out HTuple out4, out HTuple out5, out HTuple out6, out HTuple out7) => throw new NotSupportedException("FitLineContourXld");
        public static void GenCircleContourXld(out HObject objOut, HTuple row, HTuple column, HTuple radius, HTuple startPhi, HTuple endPhi, HTuple pointOrder, HTuple resolution) => throw new NotSupportedException("GenCircleContourXld");
        public static void GenContourPolygonXld(out HObject objOut, HTuple row, HTuple col) => throw new NotSupportedException("GenContourPolygonXld");
        public static void GenContourRegionXld(HObject regions, out HObject objOut, HTuple mode) => throw new NotSupportedException("GenContourRegionXld");
        public static void GenCrossContourXld(out HObject objOut, HTuple row, HTuple col, HTuple size, HTuple angle) => throw new NotSupportedException("GenCrossContourXld");
        public static void GenRegionContourXld(HObject contour, out HObject objOut, HTuple mode) => throw new NotSupportedException("GenRegionContourXld");
        public static void GetContourXld(HObject contour, out HTuple out1, out HTuple out2) => throw new NotSupportedException("GetContourXld");
        public static void GetMetrologyObjectMeasures(out HObject objOut, HTuple metrologyHandle, HTuple index, HTuple transition, out HTuple out1, out HTuple out2) => throw new NotSupportedException("GetMetrologyObjectMeasures");
        public static void GetMetrologyObjectResult(HTuple metrologyHandle, HTuple index, HTuple instance, HTuple genParamName, HTuple genParamValue, out HTuple out1) => throw new NotSupportedException("GetMetrologyObjectResult");
        public static void GetMetrologyObjectResultContour(out HObject objOut, HTuple metrologyHandle, HTuple index, HTuple instance, HTuple resolution) => throw new NotSupportedException("GetMetrologyObjectResultContour");
        public static void IntersectionCircleContourXld(HObject contour, HTuple circleRow, HTuple circleColumn, HTuple circleRadius, HTuple circleStartPhi, HTuple circleEndPhi, HTuple circlePointOrder, out HTuple out1, out HTuple out2) => throw new NotSupportedException("IntersectionCircleContourXld");
        public static void IntersectionLines(HTuple line1Row1, HTuple line1Column1, HTuple line1Row2, HTuple line1Column2, HTuple line2Row1, HTuple line2Column1, HTuple line2Row2, HTuple line2Column2, out HTuple out1, out HTuple out2, out HTuple out3) => throw new NotSupportedException("IntersectionLines");
        public static void LengthXld(HObject XLD, out HTuple out1) => throw new NotSupportedException("LengthXld");
        public static void LineOrientation(HTuple rowBegin, HTuple colBegin, HTuple rowEnd, HTuple colEnd, out HTuple out1) => throw new NotSupportedException("LineOrientation");
        public static void SegmentContoursXld(HObject contours, out HObject objOut, HTuple mode, HTuple smoothCont, HTuple maxLineDist1, HTuple maxLineDist2) => throw new NotSupportedException("SegmentContoursXld");
        public static void SelectShapeXld(HObject XLD, out HObject objOut, HTuple features, HTuple operation, HTuple min, HTuple max) => throw new NotSupportedException("SelectShapeXld");
        public static void SetMetrologyModelImageSize(HTuple metrologyHandle, HTuple width, HTuple height) => throw new NotSupportedException("SetMetrologyModelImageSize");
        public static void SetMetrologyObjectParam(HTuple metrologyHandle, HTuple index, HTuple genParamName, HTuple genParamValue) => throw new NotSupportedException("SetMetrologyObjectParam");
        public static void SmoothContoursXld(HObject contours, out HObject objOut, HTuple numRegrPoints) => throw new NotSupportedException("SmoothContoursXld");
        public static void UnionAdjacentContoursXld(HObject contours, out HObject objOut, HTuple maxDistAbs, HTuple maxDistRel, HTuple mode) => throw new NotSupportedException("UnionAdjacentContoursXld");
        public static void UnionCollinearContoursXld(HObject contours, out HObject objOut, HTuple maxDistAbs, HTuple maxDistRel, HTuple maxShift, HTuple maxAngle, HTuple mode) => throw new NotSupportedException("UnionCollinearContoursXld");
    }
}
