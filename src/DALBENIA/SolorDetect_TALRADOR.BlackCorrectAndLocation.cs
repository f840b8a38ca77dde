/*
 * Straightens and rescales a grey image, then segments the largest region inside a grey-value band
 * and records whether it was found. BlackImageCorrect reads glo_Image, levels it using the border
 * of its largest thresholded region, and stretches or shrinks the rows so that region's bounding
 * rectangle becomes square. It stores the result as glo_ImageCorrect. BlackLocation reads that
 * image, so it must run after BlackImageCorrect; it stores its region as glo_SolarRegion and
 * reports pass or fail. Both methods log HALCON errors through the AT_ helpers and dispose their
 * intermediate objects.
 */
using System.Runtime.ExceptionServices;
using System.Security;

using ClassBase;
using HalconDotNet;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        /// <summary>
        /// Derives the tilt from where two vertical lines, 400 columns apart, cross the outline of
        /// the largest region in the ROI. It rotates the image by that tilt, finds the region
        /// again, and scales the rows by the aspect ratio of its bounding rectangle. Every iconic
        /// temporary is created empty first, so each Dispose call before an operator and in both
        /// cleanup lists is valid even when an earlier step failed.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public void BlackImageCorrect()
        {
            HObject ho_glo_ImageCorrect = null, ho_ImageReduced;
            HObject ho_RegionFillUp, ho_RegionIntersection, ho_RegionFilled, ho_RegionClosing;
            HObject ho_ConnectedRegions, ho_SelectedRegions, ho_RegionBorder;
            HObject ho_LineLeft, ho_LineRight, ho_RectangleTop;
            HObject ho_RectangleBottom, ho_IntersectionTop, ho_IntersectionBottom;
            HObject ho_ImageRotate;
            HObject ho_RegionRotated, ho_Regions1, ho_RegionFillUp1;
            HObject ho_RegionOpening1, ho_ConnectedRegions3, ho_SelectedRegions2;
            HObject ho_RegionClosing2, ho_RegionOpening2;
            HObject ho_ConnectedRegions4, ho_SelectedRegions3, ho_RegionClosing3;
            HObject ho_ImageZoom, ho_ZoomedROI, ho_CalibROI;
            HTuple hv_D1 = new HTuple(), hv_L1 = new HTuple();
            HTuple hv_BorderCol = new HTuple(), hv_Area1 = new HTuple();
            HTuple hv_Row1 = new HTuple(), hv_Area2 = new HTuple();
            HTuple hv_Row2 = new HTuple(), hv_D2 = new HTuple();
            HTuple hv_L2 = new HTuple(), hv_Phi2 = new HTuple();
            HTuple hv_Phi = new HTuple(), hv_Width = new HTuple();
            HTuple hv_Height = new HTuple(), hv_ZoomFactor = new HTuple();
            HTuple hv_TempRow = new HTuple(), hv_TempCol = new HTuple();
            // Receives the error tuple of a caught HalconException so that it can be passed to the
            // AT_ logging helpers.
            HTuple ExpTmpLocalVar_ErrorTemp = null;

            HOperatorSet.GenEmptyObj(out ho_ImageReduced);
            HOperatorSet.GenEmptyObj(out ho_RegionFillUp);
            HOperatorSet.GenEmptyObj(out ho_RegionIntersection);
            HOperatorSet.GenEmptyObj(out ho_RegionFilled);
            HOperatorSet.GenEmptyObj(out ho_RegionClosing);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions);
            HOperatorSet.GenEmptyObj(out ho_RegionBorder);
            HOperatorSet.GenEmptyObj(out ho_LineLeft);
            HOperatorSet.GenEmptyObj(out ho_LineRight);
            HOperatorSet.GenEmptyObj(out ho_RectangleTop);
            HOperatorSet.GenEmptyObj(out ho_RectangleBottom);
            HOperatorSet.GenEmptyObj(out ho_IntersectionTop);
            HOperatorSet.GenEmptyObj(out ho_IntersectionBottom);
            HOperatorSet.GenEmptyObj(out ho_ImageRotate);
            HOperatorSet.GenEmptyObj(out ho_RegionRotated);
            HOperatorSet.GenEmptyObj(out ho_Regions1);
            HOperatorSet.GenEmptyObj(out ho_RegionFillUp1);
            HOperatorSet.GenEmptyObj(out ho_RegionOpening1);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions3);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions2);
            HOperatorSet.GenEmptyObj(out ho_RegionClosing2);
            HOperatorSet.GenEmptyObj(out ho_RegionOpening2);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions4);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions3);
            HOperatorSet.GenEmptyObj(out ho_RegionClosing3);
            HOperatorSet.GenEmptyObj(out ho_ImageZoom);
            HOperatorSet.GenEmptyObj(out ho_ZoomedROI);
            HOperatorSet.GenEmptyObj(out ho_CalibROI);
            try
            {
                try
                {
                    ho_CalibROI.Dispose();
                    // Arguments go to row1, column1, row2, column2 in that order, so the LeftX and
                    // LeftY getters supply the top-left row and column.
                    HOperatorSet.GenRectangle1(out ho_CalibROI, ExpGetGlobalVar_alg_ROI_LeftX()
                    , ExpGetGlobalVar_alg_ROI_LeftY(), ExpGetGlobalVar_alg_ROI_RightX(),
                    ExpGetGlobalVar_alg_ROI_RightY());
                    ho_RegionFillUp.Dispose();
                    // Keeps the pixels whose grey values lie between Correct_Thr and Location_Thr
                    // inclusive. If Correct_Thr is larger, the region is empty.
                    HOperatorSet.Threshold(ExpGetGlobalVar_glo_Image(), out ho_RegionFillUp, ExpGetGlobalVar_alg_Correct_Thr(),
                    ExpGetGlobalVar_alg_Location_Thr());
                    ho_RegionIntersection.Dispose();
                    HOperatorSet.Intersection(ho_RegionFillUp, ho_CalibROI, out ho_RegionIntersection);
                    ho_RegionFilled.Dispose();
                    HOperatorSet.FillUp(ho_RegionIntersection, out ho_RegionFilled);
                    ho_RegionClosing.Dispose();
                    // Merges pieces separated by gaps up to about 200 columns wide and 50 rows
                    // high into one body before the largest connected piece is chosen.
                    HOperatorSet.ClosingRectangle1(ho_RegionFilled, out ho_RegionClosing, 200, 50);
                    ho_ConnectedRegions.Dispose();
                    HOperatorSet.Connection(ho_RegionClosing, out ho_ConnectedRegions);
                    ho_SelectedRegions.Dispose();
                    HOperatorSet.SelectShapeStd(ho_ConnectedRegions, out ho_SelectedRegions, "max_area",
                    70);
                    ho_RegionBorder.Dispose();
                    // Only the outer contour of the chosen region is kept, so the lines below
                    // cross it at its edges and not through its interior.
                    HOperatorSet.Boundary(ho_SelectedRegions, out ho_RegionBorder, "outer");
                    // Only the centre column is used here. hv_D1 and hv_L1 are overwritten later.
                    HOperatorSet.AreaCenter(ho_RegionBorder, out hv_D1, out hv_L1, out hv_BorderCol);
                    ho_LineLeft.Dispose();
                    // These two vertical lines run over rows 0 to 1500, 200 columns to the left and
                    // right of the border's centre column.
                    HOperatorSet.GenRegionLine(out ho_LineLeft, 0, hv_BorderCol - 200, 1500, hv_BorderCol - 200);
                    //上边直线
                    ho_LineRight.Dispose();
                    HOperatorSet.GenRegionLine(out ho_LineRight, 0, hv_BorderCol + 200, 1500, hv_BorderCol + 200);
                    //下边直线
                    ho_RectangleTop.Dispose();
                    // Each result holds just the pixels where a vertical line crosses the contour,
                    // usually one small piece at the top edge and one at the bottom.
                    HOperatorSet.Intersection(ho_LineLeft, ho_RegionBorder, out ho_RectangleTop);
                    ho_RectangleBottom.Dispose();
                    HOperatorSet.Intersection(ho_LineRight, ho_RegionBorder, out ho_RectangleBottom);
                    ho_IntersectionTop.Dispose();
                    // Splitting the crossings into separate pieces lets AreaCenter return one row
                    // and one column per crossing.
                    HOperatorSet.Connection(ho_RectangleTop, out ho_IntersectionTop);
                    ho_IntersectionBottom.Dispose();
                    HOperatorSet.Connection(ho_RectangleBottom, out ho_IntersectionBottom);
                    HOperatorSet.AreaCenter(ho_IntersectionTop, out hv_Area1, out hv_Row1,
                        out hv_D1);
                    HOperatorSet.AreaCenter(ho_IntersectionBottom, out hv_Area2, out hv_Row2,
                        out hv_D2);
                    // hv_Row1 and hv_D1 hold the row and column of the first crossing piece. The
                    // angle is measured between the first piece on the left line and the first
                    // piece on the right line. TupleSelect(0) raises a HalconException if a line
                    // never meets the border, and that exception reaches the logging catch below.
                    HOperatorSet.LineOrientation(hv_Row1.TupleSelect(0), hv_D1.TupleSelect(
                        0), hv_Row2.TupleSelect(0), hv_D2.TupleSelect(0), out hv_Phi2);
                    // LineOrientation returns radians in (-pi/2, pi/2], with rows growing
                    // downward. For example, points at (row 500, col 300) and (row 510, col 700)
                    // give about -0.025 rad. Negating this gives +1.43 degrees, and the
                    // counter-clockwise rotation raises the right side so the edge becomes level.
                    hv_Phi = 0 - hv_Phi2;
                    ho_ImageRotate.Dispose();
                    // RotateImage expects degrees, hence TupleDeg. "constant" selects the
                    // interpolation mode.
                    HOperatorSet.RotateImage(ExpGetGlobalVar_glo_Image(), out ho_ImageRotate, hv_Phi.TupleDeg()
                    , "constant");
                    ho_RegionRotated.Dispose();
                    // The segmentation is repeated on the rotated image because the earlier
                    // regions are still in unrotated coordinates.
                    HOperatorSet.Threshold(ho_ImageRotate, out ho_RegionRotated,
                        ExpGetGlobalVar_alg_Correct_Thr(), ExpGetGlobalVar_alg_Location_Thr());
                    ho_Regions1.Dispose();
                    // A 1x20 opening drops every part narrower than 20 rows vertically. FillUp
                    // then closes holes, and the 20x1 opening drops parts narrower than 20
                    // columns.
                    HOperatorSet.OpeningRectangle1(ho_RegionRotated, out ho_Regions1, 1, 20);
                    ho_RegionFillUp1.Dispose();
                    HOperatorSet.FillUp(ho_Regions1, out ho_RegionFillUp1);
                    ho_RegionOpening1.Dispose();
                    HOperatorSet.OpeningRectangle1(ho_RegionFillUp1, out ho_RegionOpening1, 20, 1);
                    ho_ConnectedRegions3.Dispose();
                    HOperatorSet.Connection(ho_RegionOpening1, out ho_ConnectedRegions3);
                    ho_SelectedRegions2.Dispose();
                    HOperatorSet.SelectShapeStd(ho_ConnectedRegions3, out ho_SelectedRegions2, "max_area",
                        70);
                    ho_RegionClosing2.Dispose();
                    // Bridges vertical gaps of up to 25 rows. The 1x330 opening that follows then
                    // keeps only parts at least 330 rows tall.
                    HOperatorSet.ClosingRectangle1(ho_SelectedRegions2, out ho_RegionClosing2, 1, 25);
                    ho_RegionOpening2.Dispose();
                    HOperatorSet.OpeningRectangle1(ho_RegionClosing2, out ho_RegionOpening2, 1, 330);
                    ho_ConnectedRegions4.Dispose();
                    HOperatorSet.Connection(ho_RegionOpening2, out ho_ConnectedRegions4);
                    ho_SelectedRegions3.Dispose();
                    HOperatorSet.SelectShapeStd(ho_ConnectedRegions4, out ho_SelectedRegions3, "max_area",
                        70);
                    ho_RegionClosing3.Dispose();
                    HOperatorSet.ClosingRectangle1(ho_SelectedRegions3, out ho_RegionClosing3, 50, 50);
                    // Width and Height are not read before GetImageSize overwrites them further
                    // down.
                    HOperatorSet.GetImageSize(ho_ImageRotate, out hv_Width, out hv_Height);
                    // Length1 lands in hv_L1 and Length2 in hv_D1, both half side lengths of the
                    // rectangle. hv_Phi is reused here for the rectangle orientation.
                    HOperatorSet.SmallestRectangle2(ho_RegionClosing3, out hv_TempRow, out hv_TempCol,
                        out hv_Phi, out hv_L1, out hv_D1);
                    // Under 85 degrees the rectangle counts as lying along the columns, so Length1
                    // is its horizontal half side. At 85 degrees or more it counts as upright.
                    if ((int)(new HTuple(((hv_Phi.TupleAbs()).TupleDeg()).TupleLess(85))) != 0)
                    {
                        // For example, Length1 600 and Length2 400 at 2 degrees give a factor of
                        // 1.5. An 800-row height becomes 1200, matching the 1200-column width.
                        hv_ZoomFactor = hv_L1 / hv_D1;
                    }
                    else
                    {
                        // For example, Length1 600 at 90 degrees with Length2 400 gives about
                        // 0.667. A 1200-row height becomes 800, matching the 800-column width.
                        hv_ZoomFactor = hv_D1 / hv_L1;
                    }
                    ho_ImageZoom.Dispose();
                    // Only rows are scaled: the width factor is 1 and the height factor is
                    // hv_ZoomFactor.
                    HOperatorSet.ZoomImageFactor(ho_ImageRotate, out ho_ImageZoom, 1, hv_ZoomFactor,
                        "constant");
                    ho_ZoomedROI.Dispose();
                    // The ROI is scaled by the same factors so that it lines up with the zoomed
                    // image rows.
                    HOperatorSet.ZoomRegion(ho_CalibROI, out ho_ZoomedROI, 1, hv_ZoomFactor);

                    ho_ImageReduced.Dispose();
                    HOperatorSet.ReduceDomain(ho_ImageZoom, ho_ZoomedROI, out ho_ImageReduced);
                    HOperatorSet.GetImageSize(ho_ImageReduced, out hv_Width, out hv_Height);

                    // GetImageSize gives the full image size and not the domain size, so the crop
                    // starts at the origin and spans the whole zoomed image.
                    HOperatorSet.CropPart(ho_ImageReduced, out ho_glo_ImageCorrect, 0, 0, hv_Width,
                            hv_Height);
                    // BlackLocation reads this stored image. ho_glo_ImageCorrect is not in either
                    // dispose list.
                    ExpSetGlobalVar_glo_ImageCorrect(ho_glo_ImageCorrect);

                }
                catch (HalconException HDevExpDefaultException)
                {
                    // Converts the exception to a tuple. The error is then logged and the
                    // execution result is recorded as 0 before AT_ThrowHalconException is called.
                    HDevExpDefaultException.ToHTuple(out ExpTmpLocalVar_ErrorTemp);
                    AT_AddErrorInfor(SolorDetect.strAlgName, ExpTmpLocalVar_ErrorTemp);
                    AT_AddExecResultBool(SolorDetect.strExecResultFlag, SolorDetect.strAlgName, 0, ExpTmpLocalVar_ErrorTemp);
                    AT_ThrowHalconException(SolorDetect.strAlgName, ExpTmpLocalVar_ErrorTemp);
                }
                // These disposals run when the pipeline completes or when the inner catch returns
                // without throwing.
                ho_ImageReduced.Dispose();
                ho_RegionFillUp.Dispose();
                ho_RegionIntersection.Dispose();
                ho_RegionFilled.Dispose();
                ho_RegionClosing.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionBorder.Dispose();
                ho_LineLeft.Dispose();
                ho_LineRight.Dispose();
                ho_RectangleTop.Dispose();
                ho_RectangleBottom.Dispose();
                ho_IntersectionTop.Dispose();
                ho_IntersectionBottom.Dispose();
                ho_ImageRotate.Dispose();
                ho_RegionRotated.Dispose();
                ho_Regions1.Dispose();
                ho_RegionFillUp1.Dispose();
                ho_RegionOpening1.Dispose();
                ho_ConnectedRegions3.Dispose();
                ho_SelectedRegions2.Dispose();
                ho_RegionClosing2.Dispose();
                ho_RegionOpening2.Dispose();
                ho_ConnectedRegions4.Dispose();
                ho_SelectedRegions3.Dispose();
                ho_RegionClosing3.Dispose();
                ho_ImageZoom.Dispose();
                ho_ZoomedROI.Dispose();
                ho_CalibROI.Dispose();
            }
            catch (HalconException HDevExpDefaultException)
            {
                ho_ImageReduced.Dispose();
                ho_RegionFillUp.Dispose();
                ho_RegionIntersection.Dispose();
                ho_RegionFilled.Dispose();
                ho_RegionClosing.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionBorder.Dispose();
                ho_LineLeft.Dispose();
                ho_LineRight.Dispose();
                ho_RectangleTop.Dispose();
                ho_RectangleBottom.Dispose();
                ho_IntersectionTop.Dispose();
                ho_IntersectionBottom.Dispose();
                ho_ImageRotate.Dispose();
                ho_RegionRotated.Dispose();
                ho_Regions1.Dispose();
                ho_RegionFillUp1.Dispose();
                ho_RegionOpening1.Dispose();
                ho_ConnectedRegions3.Dispose();
                ho_SelectedRegions2.Dispose();
                ho_RegionClosing2.Dispose();
                ho_RegionOpening2.Dispose();
                ho_ConnectedRegions4.Dispose();
                ho_SelectedRegions3.Dispose();
                ho_RegionClosing3.Dispose();
                ho_ImageZoom.Dispose();
                ho_ZoomedROI.Dispose();
                ho_CalibROI.Dispose();
                // If a HalconException reaches here, including one raised by
                // AT_ThrowHalconException, the same temporaries are disposed and the exception is
                // thrown again to the caller.
                throw HDevExpDefaultException;
            }
            // No value is returned; results are passed only through the global setter and the AT_
            // helpers.
            return;
        }

        /// <summary>
        /// Segments the dark band in glo_ImageCorrect with the same opening, filling and selection
        /// steps used for the correction, but with a 50-row height filter instead of 330. It stores
        /// the final region as glo_SolarRegion, then records a defect when its area is not positive
        /// and an OK result with the region otherwise.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public void BlackLocation()
        {
            HObject ho_RegionDynThresh;
            HObject ho_RegionOpening, ho_RegionFillUp, ho_RegionOpening1;
            HObject ho_ConnectedRegions1, ho_SelectedRegions1, ho_RegionClosing1;
            HObject ho_RegionOpening2, ho_RegionOpening3 = null, ho_ConnectedRegions2;
            HObject ho_SelectedRegions2;
            HTuple hv_Area = new HTuple();

            HOperatorSet.GenEmptyObj(out ho_RegionDynThresh);
            HOperatorSet.GenEmptyObj(out ho_RegionOpening);
            HOperatorSet.GenEmptyObj(out ho_RegionFillUp);
            HOperatorSet.GenEmptyObj(out ho_RegionOpening1);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions1);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions1);
            HOperatorSet.GenEmptyObj(out ho_RegionClosing1);
            HOperatorSet.GenEmptyObj(out ho_RegionOpening2);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions2);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions2);
            try
            {
                try
                {
                    //提取黑色P区域
                    ho_RegionDynThresh.Dispose();
                    // TupleMin2 caps the lower bound at Location_Thr so it never exceeds the upper
                    // bound. For example, BlackThrMin 80 and Location_Thr 60 give the band 60 to
                    // 60.
                    HOperatorSet.Threshold(ExpGetGlobalVar_glo_ImageCorrect(), out ho_RegionDynThresh,
                        ExpGetGlobalVar_alg_Location_BlackThrMin().TupleMin2(ExpGetGlobalVar_alg_Location_Thr()), ExpGetGlobalVar_alg_Location_Thr());
                    ho_RegionOpening.Dispose();
                    // The 1x20 and 20x1 openings around FillUp remove parts under 20 rows tall or
                    // under 20 columns wide, while FillUp closes the holes left between them.
                    HOperatorSet.OpeningRectangle1(ho_RegionDynThresh, out ho_RegionOpening, 1, 20);
                    ho_RegionFillUp.Dispose();
                    HOperatorSet.FillUp(ho_RegionOpening, out ho_RegionFillUp);
                    ho_RegionOpening1.Dispose();
                    HOperatorSet.OpeningRectangle1(ho_RegionFillUp, out ho_RegionOpening1, 20, 1);
                    ho_ConnectedRegions1.Dispose();
                    HOperatorSet.Connection(ho_RegionOpening1, out ho_ConnectedRegions1);
                    ho_SelectedRegions1.Dispose();
                    HOperatorSet.SelectShapeStd(ho_ConnectedRegions1, out ho_SelectedRegions1, "max_area",
                        70);
                    ho_RegionClosing1.Dispose();
                    HOperatorSet.ClosingRectangle1(ho_SelectedRegions1, out ho_RegionClosing1, 1, 25);
                    ho_RegionOpening2.Dispose();
                    // Keeps only parts at least 50 rows tall after the 1x25 closing has bridged
                    // short vertical gaps.
                    HOperatorSet.OpeningRectangle1(ho_RegionClosing1, out ho_RegionOpening2, 1, 50);

                    ho_ConnectedRegions2.Dispose();
                    HOperatorSet.Connection(ho_RegionOpening2, out ho_ConnectedRegions2);
                    ho_SelectedRegions2.Dispose();
                    HOperatorSet.SelectShapeStd(ho_ConnectedRegions2, out ho_SelectedRegions2, "max_area",
                        70);
                    // ho_RegionOpening3 is not in the dispose lists; the region is handed to the
                    // global setter on the next line.
                    HOperatorSet.ClosingRectangle1(ho_SelectedRegions2, out ho_RegionOpening3, 2, 2);
                    ExpSetGlobalVar_glo_SolarRegion(ho_RegionOpening3);
                    // The area is read back through the global getter, so the check applies to the
                    // region that was actually stored.
                    HOperatorSet.RegionFeatures(ExpGetGlobalVar_glo_SolarRegion(), "area", out hv_Area);
                    // An area of 0 or less means no region survived the filters, and the method
                    // takes the defect path.
                    if ((int)(new HTuple(hv_Area.TupleLessEqual(0))) != 0)
                    {
                        // The defect path records the test info, a position entry with the literal
                        // values "X" and "Y", and a judge result of 0, all under
                        // strLocation1Defect.
                        AT_AddTestInfo(SolorDetect.strAlgName, SolorDetect.strLocation1Defect);
                        AT_AddExecDataValue(SolorDetect.strAlgName, SolorDetect.strPositionFlag, "X", "Y", SolorDetect.strLocation1Defect);
                        AT_AddExecResultBool(SolorDetect.strAlgName, SolorDetect.strJudgeResultFlag, 0, SolorDetect.strLocation1Defect);
                    }
                    else
                    {
                        // Records a judge result of 1, then passes the stored region with display
                        // arguments for the position entry.
                        AT_AddExecResultBool(SolorDetect.strAlgName, SolorDetect.strJudgeResultFlag, 1, SolorDetect.strShapdeInfoOK);
                        AT_AddExecRegion(ExpGetGlobalVar_glo_SolarRegion(), SolorDetect.strAlgName,
                                     SolorDetect.strPositionFlag, SolorDetect.strDataValue, "关键指标", 0, "红色");
                    }
                }
                catch (HalconException HDevExpDefaultException)
                {
                    // The error tuple is declared inside the catch here, unlike BlackImageCorrect,
                    // and the same log-then-throw sequence follows.
                    HTuple ExpTmpLocalVar_ErrorTemp = null;
                    HDevExpDefaultException.ToHTuple(out ExpTmpLocalVar_ErrorTemp);
                    AT_AddErrorInfor(SolorDetect.strAlgName, ExpTmpLocalVar_ErrorTemp);
                    AT_AddExecResultBool(SolorDetect.strExecResultFlag, SolorDetect.strAlgName, 0, ExpTmpLocalVar_ErrorTemp);
                    AT_ThrowHalconException(SolorDetect.strAlgName, ExpTmpLocalVar_ErrorTemp);
                }
                // ho_RegionOpening3 is left out of both lists because it is the object stored in
                // glo_SolarRegion.
                ho_RegionDynThresh.Dispose();
                ho_RegionOpening.Dispose();
                ho_RegionFillUp.Dispose();
                ho_RegionOpening1.Dispose();
                ho_ConnectedRegions1.Dispose();
                ho_SelectedRegions1.Dispose();
                ho_RegionClosing1.Dispose();
                ho_RegionOpening2.Dispose();
                ho_ConnectedRegions2.Dispose();
                ho_SelectedRegions2.Dispose();
            }
            catch (HalconException HDevExpDefaultException)
            {
                ho_RegionDynThresh.Dispose();
                ho_RegionOpening.Dispose();
                ho_RegionFillUp.Dispose();
                ho_RegionOpening1.Dispose();
                ho_ConnectedRegions1.Dispose();
                ho_SelectedRegions1.Dispose();
                ho_RegionClosing1.Dispose();
                ho_RegionOpening2.Dispose();
                ho_ConnectedRegions2.Dispose();
                ho_SelectedRegions2.Dispose();
                // Rethrows after disposing the temporaries, so callers see any HalconException
                // that AT_ThrowHalconException raises.
                throw HDevExpDefaultException;
            }
            return;
        }
    }
}
