/*
 * Runs a gated chain of detection steps on the global image and publishes ho_ImageOri, plus a
 * timing report in timeTradSignal. TestTradionWhite times each step with one Stopwatch and stops
 * the chain at the first step whose result fails its check. It then copies glo_ImageCorrect into
 * ho_ImageOri, or copies the raw image when the chain is disabled or the copy has no positive
 * area. GenSeachRoi must run before ImageCorrect, because ImageCorrect reads the ROI corners that
 * GenSeachRoi stores. ImageCorrect levels and rescales the image and stores the result in
 * glo_ImageCorrect. Both helpers log HALCON errors, record a failed result and dispose their
 * temporaries before the exception leaves them.
 */
using ClassBase;
using HalconDotNet;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        /// <summary>
        /// Runs the steps in a fixed order, nesting each step inside the check of the one before
        /// it. The first failed check skips every later step, but the image hand-off and the report
        /// still run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        [Description("激光隐裂")]
        public void TestTradionWhite()
        {
            // Each timing string stays empty unless its step is reached, so skipped steps show as
            // blank values in the report.
            string roiTime = string.Empty;
            string bigBreakTime = string.Empty;
            string emptyTime = string.Empty;
            string positionTime = string.Empty;
            string c5BreakTime = string.Empty;
            string c1BreakTime = string.Empty;
            string correctTime = string.Empty;
            string doubleSolarTime = string.Empty;
            string lineInvertTime = string.Empty;
            string modelTime = string.Empty;
            string brokenTime = string.Empty;
            string edgeChipTime = string.Empty;
            string brokenNewTime = string.Empty;
            try
            {
                // One stopwatch is shared by all steps: each step is bracketed by Restart and
                // Stop, and ElapsedMilliseconds is read in between.
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Restart();
                if (algVars.Enable_Tradion)
                {
                    HTuple result = 1;
                    HTuple positionResult = 1;
                    HTuple doubleResult = 1;
                    // Comes first because ImageCorrect, further down the chain, builds its ROI
                    // from the corner globals set here.
                    GenSeachRoi();
                    stopwatch.Stop();
                    roiTime = stopwatch.ElapsedMilliseconds.ToString();
                    stopwatch.Restart();
                    DetectLargeBreak(out result);
                    stopwatch.Stop();
                    bigBreakTime = stopwatch.ElapsedMilliseconds.ToString();
                    // Results are HTuples compared with 1; a value below 1 ends the chain at this
                    // point.
                    if (result >= 1)
                    {
                        stopwatch.Restart();
                        DetectEmpty(out result);
                        stopwatch.Stop();
                        emptyTime = stopwatch.ElapsedMilliseconds.ToString();
                        if (result >= 1)
                        {
                            stopwatch.Restart();
                            DetectPostion(out positionResult);
                            stopwatch.Stop();
                            positionTime = stopwatch.ElapsedMilliseconds.ToString();
                            // The chain goes on only when positionResult is not positive (zero or
                            // negative); a positive value stops it here.
                            if (!(positionResult > 0))
                            {
                                stopwatch.Restart();
                                // DetectLargeBreak runs a second time at this point. Its time goes
                                // to c5BreakTime, while the first call's time went to
                                // bigBreakTime.
                                DetectLargeBreak(out result);
                                stopwatch.Stop();
                                c5BreakTime = stopwatch.ElapsedMilliseconds.ToString();
                                if (result >= 1)
                                {
                                    stopwatch.Restart();
                                    DetectBrokenBig(out result);
                                    stopwatch.Stop();
                                    c1BreakTime = stopwatch.ElapsedMilliseconds.ToString();
                                    if (result >= 1)
                                    {
                                        stopwatch.Restart();
                                        // ImageCorrect writes glo_ImageCorrect before Location
                                        // runs. The time of both calls is reported as one value.
                                        ImageCorrect();
                                        Location();
                                        stopwatch.Stop();
                                        correctTime = stopwatch.ElapsedMilliseconds.ToString();
                                        stopwatch.Restart();
                                        DetectDoubleSolor(out doubleResult);
                                        stopwatch.Stop();
                                        doubleSolarTime = stopwatch.ElapsedMilliseconds.ToString();
                                        // Unlike the other checks, which accept any value of at
                                        // least 1, this one needs doubleResult to be exactly 1.
                                        if (doubleResult == 1)
                                        {
                                            stopwatch.Restart();
                                            // The stopwatch runs even when the step is disabled,
                                            // so a disabled step reports a time near zero rather
                                            // than a blank.
                                            if (algVars.LineIvert_Enable)
                                            {
                                                DetectLineIvert();
                                            }
                                            stopwatch.Stop();
                                            lineInvertTime = stopwatch.ElapsedMilliseconds.ToString();
                                            if (result >= 1)
                                            {
                                                stopwatch.Restart();
                                                // The model is built before DetectBroken runs and is
                                                // timed separately from it.
                                                GenSolarModel();
                                                stopwatch.Stop();
                                                modelTime = stopwatch.ElapsedMilliseconds.ToString();
                                                stopwatch.Restart();
                                                DetectBroken();
                                                stopwatch.Stop();
                                                brokenTime = stopwatch.ElapsedMilliseconds.ToString();
                                                stopwatch.Restart();
                                                // Edge-chip detection and BrokenNew are each
                                                // switched on by their own flag, as the line-invert
                                                // step is.
                                                if (algVars.EdgeChip_Enable)
                                                {
                                                    DetectEdgeChip();
                                                }
                                                stopwatch.Stop();
                                                edgeChipTime = stopwatch.ElapsedMilliseconds.ToString();
                                                stopwatch.Restart();
                                                if (algVars.WhriteBreak_EnableBrokenNew)
                                                {
                                                    BrokenNew();
                                                }
                                                stopwatch.Stop();
                                                brokenNewTime = stopwatch.ElapsedMilliseconds.ToString();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Runs whenever Enable_Tradion is set, however far the chain got. Within this
                    // method, glo_ImageCorrect is set only when the chain reached ImageCorrect.
                    // The old object is disposed before the reference is replaced, and CopyObj(1,
                    // -1) copies every object in the tuple.
                    ho_ImageOri?.Dispose();
                    ho_ImageOri = glo_ImageCorrect.CopyObj(1, -1);
                }
                else
                {
                    // With the chain disabled, ho_ImageOri becomes a copy of the uncorrected
                    // image.
                    ho_ImageOri?.Dispose();
                    ho_ImageOri = glo_Image.CopyObj(1, -1);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the finally block still builds the
                // report and checks ho_ImageOri.
                testError = testError + "循环整体测试出错:" + ex.Message + ";";
                LogUtil.LogError("循环整体测试耗时信息:" + testError);
            }
            finally
            {
                // The report is built in finally, so it is set even after an exception; steps that
                // were not reached appear with empty times.
                string timeInfoFirst = "检查维度:" + roiTime + ";\r\nC5大崩缺:" + bigBreakTime + ";\r\n检查异物:" + emptyTime + ";\r\n检查定位:" + positionTime + ";\r\n";
                string timeInfoSecond = "C5崩缺:" + c5BreakTime + ";\r\nC1崩缺:" + c1BreakTime + ";\r\n纠偏耗时:" + correctTime + ";\r\n";
                string timeInfoThird = "纠偏判断:" + doubleSolarTime + ";\r\n切线反转:" + lineInvertTime + ";\r\n建模:" + modelTime + ";\r\n检查碎片:" + brokenTime + ";\r\n崩边:" + edgeChipTime + ";\r\n二次检测耗时:" + brokenNewTime;
                timeTradSignal = timeInfoFirst + timeInfoSecond + timeInfoThird;
                // area starts at 0, so when ho_ImageOri is invalid and AreaCenter is skipped, the
                // area test below also selects the fallback.
                HTuple area = 0;
                HTuple row;
                HTuple column;
                // AreaCenter runs only on a valid ho_ImageOri, so an unset or empty object cannot
                // make it throw out of the finally block.
                if (HalconUtil.IsHObjValid(ho_ImageOri))
                {
                    HOperatorSet.AreaCenter(ho_ImageOri, out area, out row, out column);
                }
                // Falls back to a copy of the source image when the object is invalid or its area
                // is not positive.
                if (!HalconUtil.IsHObjValid(ho_ImageOri) || !(area > 0))
                {
                    ho_ImageOri?.Dispose();
                    ho_ImageOri = glo_Image.CopyObj(1, -1);
                }
            }
        }

        /// <summary>
        /// Finds the bounding box of the extreme-grey pixels in the global image and stores its
        /// corners as the ROI globals that ImageCorrect reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public void GenSeachRoi()
        {
            HObject region = null;
            HObject roiRectangle = null;
            HTuple roiRow1 = new HTuple();
            HTuple roiColumn1 = new HTuple();
            HTuple roiRow2 = new HTuple();
            HTuple roiColumn2 = new HTuple();
            // The empty objects give the Dispose calls below something valid to release before
            // each operator overwrites the reference through its out parameter.
            HOperatorSet.GenEmptyObj(out region);
            HOperatorSet.GenEmptyObj(out roiRectangle);
            try
            {
                try
                {
                    // Disposing before Threshold releases the current object; without this, the
                    // out parameter would drop the reference without releasing it.
                    region.Dispose();
                    // Enable_BlackGroud picks the very dark band 0–10; otherwise the very bright
                    // band 240–255 is taken. Threshold returns all such pixels as one region.
                    if (algVars.Enable_BlackGroud)
                    {
                        HOperatorSet.Threshold(ExpGetGlobalVar_glo_Image(), out region, 0, 10);
                    }
                    else
                    {
                        HOperatorSet.Threshold(ExpGetGlobalVar_glo_Image(), out region, 240, 255);
                    }
                    // SmallestRectangle1 gives the axis-parallel box around that whole region as
                    // (row1, column1) to (row2, column2).
                    HOperatorSet.SmallestRectangle1(region, out roiRow1, out roiColumn1, out roiRow2, out roiColumn2);

                    // The row values go to the LeftX/RightX setters and the column values to the
                    // LeftY/RightY setters. ImageCorrect passes the getters back into
                    // GenRectangle1 in the same order, so the box is rebuilt unchanged.
                    ExpSetGlobalVar_alg_ROI_LeftX(roiRow1);
                    ExpSetGlobalVar_alg_ROI_LeftY(roiColumn1);
                    ExpSetGlobalVar_alg_ROI_RightX(roiRow2);
                    ExpSetGlobalVar_alg_ROI_RightY(roiColumn2);
                    roiRectangle.Dispose();
                    HOperatorSet.GenRectangle1(out roiRectangle, ExpGetGlobalVar_alg_ROI_LeftX(), ExpGetGlobalVar_alg_ROI_LeftY(), ExpGetGlobalVar_alg_ROI_RightX(), ExpGetGlobalVar_alg_ROI_RightY());
                }
                catch (HalconException ex)
                {
                    HTuple errorTuple;
                    ex.ToHTuple(out errorTuple);
                    // The error is added to the error list, and a result of 0 is recorded under
                    // "Err_GenSeachRoi" before the error is passed to AT_ThrowHalconException.
                    AT_AddErrorInfor("Err_GenSeachRoi", errorTuple);
                    AT_AddExecResultBool("curr_cam_idx", "Err_GenSeachRoi", 0, errorTuple);
                    AT_ThrowHalconException("Err_GenSeachRoi", errorTuple);
                }
                region.Dispose();
                roiRectangle.Dispose();
            }
            catch (HalconException ex2)
            {
                // If a HalconException leaves the inner block, both temporaries are disposed here
                // before it is rethrown, as on the normal path.
                region.Dispose();
                roiRectangle.Dispose();
                throw ex2;
            }
        }

        /// <summary>
        /// Levels the tilted object and rescales it vertically, then stores the result in
        /// glo_ImageCorrect. It needs the ROI globals from GenSeachRoi.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public void ImageCorrect()
        {
            HObject correctedImage = null;
            HObject roiRectangle = null;
            HObject thresholdRegion = null;
            HObject roiRegion = null;
            HObject filledRegion = null;
            HObject connectedRegions = null;
            HObject maxRegion = null;
            HObject closedRegion = null;
            HObject closedConnected = null;
            HObject closedMaxRegion = null;
            HObject boundary = null;
            HObject upperLine = null;
            HObject lowerLine = null;
            HObject upperCross = null;
            HObject lowerCross = null;
            HObject upperCrossConnected = null;
            HObject lowerCrossConnected = null;
            HObject rotatedImage = null;
            HObject rotatedRegion = null;
            HObject rotatedFilled = null;
            HObject rotatedConnected = null;
            HObject rotatedMax = null;
            HObject openedVertical = null;
            HObject openedBoth = null;
            HObject openedConnected = null;
            HObject openedMax = null;
            HObject closedVertical = null;
            HObject zoomedImage = null;
            HObject zoomedRoi = null;
            HObject reducedImage = null;
            HTuple boundaryArea = new HTuple();
            HTuple boundaryRow = new HTuple();
            HTuple boundaryColumn = new HTuple();
            HTuple upperArea = new HTuple();
            HTuple upperRow = new HTuple();
            HTuple upperColumn = new HTuple();
            HTuple lowerArea = new HTuple();
            HTuple lowerRow = new HTuple();
            HTuple lowerColumn = new HTuple();
            HTuple orientation = new HTuple();
            HTuple angle = new HTuple();
            HTuple rotatedWidth = new HTuple();
            HTuple rotatedHeight = new HTuple();
            HTuple rectRow = new HTuple();
            HTuple rectColumn = new HTuple();
            HTuple rectPhi = new HTuple();
            HTuple rectLength1 = new HTuple();
            HTuple rectLength2 = new HTuple();
            HTuple scale = new HTuple();
            HTuple reducedWidth = new HTuple();
            HTuple reducedHeight = new HTuple();
            HOperatorSet.GenEmptyObj(out roiRectangle);
            HOperatorSet.GenEmptyObj(out thresholdRegion);
            HOperatorSet.GenEmptyObj(out roiRegion);
            HOperatorSet.GenEmptyObj(out filledRegion);
            HOperatorSet.GenEmptyObj(out connectedRegions);
            HOperatorSet.GenEmptyObj(out maxRegion);
            HOperatorSet.GenEmptyObj(out closedRegion);
            HOperatorSet.GenEmptyObj(out closedConnected);
            HOperatorSet.GenEmptyObj(out closedMaxRegion);
            HOperatorSet.GenEmptyObj(out boundary);
            HOperatorSet.GenEmptyObj(out upperLine);
            HOperatorSet.GenEmptyObj(out lowerLine);
            HOperatorSet.GenEmptyObj(out upperCross);
            HOperatorSet.GenEmptyObj(out lowerCross);
            HOperatorSet.GenEmptyObj(out upperCrossConnected);
            HOperatorSet.GenEmptyObj(out lowerCrossConnected);
            HOperatorSet.GenEmptyObj(out rotatedImage);
            HOperatorSet.GenEmptyObj(out rotatedRegion);
            HOperatorSet.GenEmptyObj(out rotatedFilled);
            HOperatorSet.GenEmptyObj(out rotatedConnected);
            HOperatorSet.GenEmptyObj(out rotatedMax);
            HOperatorSet.GenEmptyObj(out openedVertical);
            HOperatorSet.GenEmptyObj(out openedBoth);
            HOperatorSet.GenEmptyObj(out openedConnected);
            HOperatorSet.GenEmptyObj(out openedMax);
            HOperatorSet.GenEmptyObj(out closedVertical);
            HOperatorSet.GenEmptyObj(out zoomedImage);
            HOperatorSet.GenEmptyObj(out zoomedRoi);
            HOperatorSet.GenEmptyObj(out reducedImage);
            try
            {
                try
                {
                    roiRectangle.Dispose();
                    HOperatorSet.GenRectangle1(out roiRectangle, ExpGetGlobalVar_alg_ROI_LeftX(), ExpGetGlobalVar_alg_ROI_LeftY(), ExpGetGlobalVar_alg_ROI_RightX(), ExpGetGlobalVar_alg_ROI_RightY());
                    thresholdRegion.Dispose();
                    // The grey band runs from alg_Correct_Thr to alg_Location_Thr; only the part
                    // inside the ROI rectangle is kept next.
                    HOperatorSet.Threshold(ExpGetGlobalVar_glo_Image(), out thresholdRegion, ExpGetGlobalVar_alg_Correct_Thr(), ExpGetGlobalVar_alg_Location_Thr());
                    roiRegion.Dispose();
                    HOperatorSet.Intersection(thresholdRegion, roiRectangle, out roiRegion);
                    filledRegion.Dispose();
                    HOperatorSet.FillUp(roiRegion, out filledRegion);
                    connectedRegions.Dispose();
                    HOperatorSet.Connection(filledRegion, out connectedRegions);
                    maxRegion.Dispose();
                    // After FillUp closes holes and Connection splits the region into blobs,
                    // "max_area" keeps just the largest blob.
                    HOperatorSet.SelectShapeStd(connectedRegions, out maxRegion, "max_area", 70);
                    closedRegion.Dispose();
                    // A closing with a 200-wide, 50-high rectangle bridges horizontal gaps; the
                    // largest blob is then selected again.
                    HOperatorSet.ClosingRectangle1(maxRegion, out closedRegion, 200, 50);
                    closedConnected.Dispose();
                    HOperatorSet.Connection(closedRegion, out closedConnected);
                    closedMaxRegion.Dispose();
                    HOperatorSet.SelectShapeStd(closedConnected, out closedMaxRegion, "max_area", 70);
                    boundary.Dispose();
                    // The outer boundary is a thin contour, so the vertical lines below cross it
                    // only at the object's edges.
                    HOperatorSet.Boundary(closedMaxRegion, out boundary, "outer");
                    HOperatorSet.AreaCenter(boundary, out boundaryArea, out boundaryRow, out boundaryColumn);
                    upperLine.Dispose();
                    // Builds two vertical segments from row 0 to row 1500, 200 columns either side
                    // of the contour's centre column. For a centre column of 1000, the segments
                    // lie at columns 800 and 1200.
                    HOperatorSet.GenRegionLine(out upperLine, 0, boundaryColumn - 200, 1500, boundaryColumn - 200);
                    lowerLine.Dispose();
                    HOperatorSet.GenRegionLine(out lowerLine, 0, boundaryColumn + 200, 1500, boundaryColumn + 200);
                    upperCross.Dispose();
                    HOperatorSet.Intersection(upperLine, boundary, out upperCross);
                    lowerCross.Dispose();
                    HOperatorSet.Intersection(lowerLine, boundary, out lowerCross);
                    upperCrossConnected.Dispose();
                    // Each crossing is split into pieces; the centre of the first piece on each
                    // line gives one point of the line whose slope is measured.
                    HOperatorSet.Connection(upperCross, out upperCrossConnected);
                    lowerCrossConnected.Dispose();
                    HOperatorSet.Connection(lowerCross, out lowerCrossConnected);
                    HOperatorSet.AreaCenter(upperCrossConnected, out upperArea, out upperRow, out upperColumn);
                    HOperatorSet.AreaCenter(lowerCrossConnected, out lowerArea, out lowerRow, out lowerColumn);
                    // LineOrientation returns the angle of the line through the two points in
                    // radians. It is negated and converted to degrees so that RotateImage turns
                    // the image back by that tilt.
                    HOperatorSet.LineOrientation(upperRow.TupleSelect(0), upperColumn.TupleSelect(0), lowerRow.TupleSelect(0), lowerColumn.TupleSelect(0), out orientation);
                    angle = 0 - orientation;
                    rotatedImage.Dispose();
                    // "constant" fills the pixels that the rotation uncovers with a constant
                    // value.
                    HOperatorSet.RotateImage(ExpGetGlobalVar_glo_Image(), out rotatedImage, angle.TupleDeg(), "constant");
                    rotatedRegion.Dispose();
                    // Thresholding repeats on the rotated image over the whole frame, because the
                    // ROI rectangle does not follow the rotation.
                    HOperatorSet.Threshold(rotatedImage, out rotatedRegion, ExpGetGlobalVar_alg_Correct_Thr(), ExpGetGlobalVar_alg_Location_Thr());
                    rotatedFilled.Dispose();
                    HOperatorSet.FillUp(rotatedRegion, out rotatedFilled);
                    rotatedConnected.Dispose();
                    HOperatorSet.Connection(rotatedFilled, out rotatedConnected);
                    rotatedMax.Dispose();
                    HOperatorSet.SelectShapeStd(rotatedConnected, out rotatedMax, "max_area", 70);
                    openedVertical.Dispose();
                    // Opening with a 1-wide, 20-high rectangle and then a 20-wide, 1-high
                    // rectangle removes strips thinner than 20 pixels in either direction.
                    HOperatorSet.OpeningRectangle1(rotatedMax, out openedVertical, 1, 20);
                    openedBoth.Dispose();
                    HOperatorSet.OpeningRectangle1(openedVertical, out openedBoth, 20, 1);
                    openedConnected.Dispose();
                    HOperatorSet.Connection(openedBoth, out openedConnected);
                    openedMax.Dispose();
                    HOperatorSet.SelectShapeStd(openedConnected, out openedMax, "max_area", 70);
                    closedVertical.Dispose();
                    // A 1×25 closing joins vertical gaps. The 1×330 opening then keeps only parts
                    // at least 330 rows tall, and the largest of these is kept.
                    HOperatorSet.ClosingRectangle1(openedMax, out closedVertical, 1, 25);
                    openedVertical.Dispose();
                    HOperatorSet.OpeningRectangle1(closedVertical, out openedVertical, 1, 330);
                    openedConnected.Dispose();
                    HOperatorSet.Connection(openedVertical, out openedConnected);
                    openedMax.Dispose();
                    HOperatorSet.SelectShapeStd(openedConnected, out openedMax, "max_area", 70);
                    rotatedRegion.Dispose();
                    HOperatorSet.ClosingRectangle1(openedMax, out rotatedRegion, 50, 50);
                    HOperatorSet.GetImageSize(rotatedImage, out rotatedWidth, out rotatedHeight);
                    // SmallestRectangle2 gives the angle phi and two half-lengths, and Length1
                    // lies along phi.
                    HOperatorSet.SmallestRectangle2(rotatedRegion, out rectRow, out rectColumn, out rectPhi, out rectLength1, out rectLength2);
                    // Chooses the factor that makes the height times scale match the width. With
                    // half-lengths 600 and 400 and phi near 0, the box is 1200 wide and 800 high,
                    // so scale is 1.5. With phi near 90°, the box is 800 wide and 1200 high, so
                    // scale is 400/600, about 0.67.
                    if (new HTuple(rectPhi.TupleAbs().TupleDeg().TupleLess(85)) != 0)
                    {
                        scale = rectLength1 / rectLength2;
                    }
                    else
                    {
                        scale = rectLength2 / rectLength1;
                    }
                    zoomedImage.Dispose();
                    // ZoomImageFactor with width factor 1 and height factor scale changes only the
                    // image height.
                    HOperatorSet.ZoomImageFactor(rotatedImage, out zoomedImage, 1, scale, "constant");
                    zoomedRoi.Dispose();
                    // The ROI rectangle is zoomed by the same factors so that it stays aligned
                    // with the zoomed image.
                    HOperatorSet.ZoomRegion(roiRectangle, out zoomedRoi, 1, scale);
                    reducedImage.Dispose();
                    HOperatorSet.ReduceDomain(zoomedImage, zoomedRoi, out reducedImage);
                    HOperatorSet.GetImageSize(reducedImage, out reducedWidth, out reducedHeight);
                    // Crops from the origin, using the rotated image's width and the zoomed
                    // image's height. GetImageSize reports the full image size, not the size of
                    // the reduced domain.
                    HOperatorSet.CropPart(reducedImage, out correctedImage, 0, 0, rotatedWidth, reducedHeight);
                    // glo_ImageCorrect is what TestTradionWhite copies into ho_ImageOri at the end
                    // of the chain.
                    ExpSetGlobalVar_glo_ImageCorrect(correctedImage);
                }
                catch (HalconException ex)
                {
                    HTuple errorTuple;
                    ex.ToHTuple(out errorTuple);
                    AT_AddErrorInfor("Err_ImageCorrect", errorTuple);
                    AT_AddExecResultBool("curr_cam_idx", "Err_ImageCorrect", 0, errorTuple);
                    // Follows the same error path as GenSeachRoi, under the key
                    // "Err_ImageCorrect".
                    AT_ThrowHalconException("Err_ImageCorrect", errorTuple);
                }
                roiRectangle.Dispose();
                thresholdRegion.Dispose();
                roiRegion.Dispose();
                filledRegion.Dispose();
                connectedRegions.Dispose();
                maxRegion.Dispose();
                closedRegion.Dispose();
                closedConnected.Dispose();
                closedMaxRegion.Dispose();
                boundary.Dispose();
                upperLine.Dispose();
                lowerLine.Dispose();
                upperCross.Dispose();
                lowerCross.Dispose();
                upperCrossConnected.Dispose();
                lowerCrossConnected.Dispose();
                rotatedImage.Dispose();
                rotatedRegion.Dispose();
                rotatedFilled.Dispose();
                rotatedConnected.Dispose();
                rotatedMax.Dispose();
                openedVertical.Dispose();
                openedBoth.Dispose();
                openedConnected.Dispose();
                openedMax.Dispose();
                closedVertical.Dispose();
                zoomedImage.Dispose();
                zoomedRoi.Dispose();
                reducedImage.Dispose();
            }
            catch (HalconException ex2)
            {
                // On a HalconException every temporary is disposed here, as on the normal path,
                // and the exception is then rethrown to TestTradionWhite. There it is logged
                // without stopping the report.
                roiRectangle.Dispose();
                thresholdRegion.Dispose();
                roiRegion.Dispose();
                filledRegion.Dispose();
                connectedRegions.Dispose();
                maxRegion.Dispose();
                closedRegion.Dispose();
                closedConnected.Dispose();
                closedMaxRegion.Dispose();
                boundary.Dispose();
                upperLine.Dispose();
                lowerLine.Dispose();
                upperCross.Dispose();
                lowerCross.Dispose();
                upperCrossConnected.Dispose();
                lowerCrossConnected.Dispose();
                rotatedImage.Dispose();
                rotatedRegion.Dispose();
                rotatedFilled.Dispose();
                rotatedConnected.Dispose();
                rotatedMax.Dispose();
                openedVertical.Dispose();
                openedBoth.Dispose();
                openedConnected.Dispose();
                openedMax.Dispose();
                closedVertical.Dispose();
                zoomedImage.Dispose();
                zoomedRoi.Dispose();
                reducedImage.Dispose();
                throw ex2;
            }
        }
    }
}
