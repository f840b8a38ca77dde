/*
 * Locates the solar cell region and checks it for large broken pieces using HALCON region
 * morphology, and reports the results through the AT_ logging and result methods of the base
 * class. Location thresholds the corrected global image and cleans the blobs with a chain of
 * rectangle openings and closings. It then stores the result in the shared glo_SolarRegion
 * variable. DetectLargeBreak works on the raw global image instead: it fits an oriented rectangle
 * around the wafer, shrinks it, and treats large areas inside it that the wafer does not cover as
 * breakage. Both methods dispose every intermediate object they created with GenEmptyObj, on
 * success and on a HalconException, before returning or rethrowing.
 */
using System.Windows.Forms;
using HalconDotNet;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using ClassBase;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        /// <summary>
        /// Builds the solar region from glo_ImageCorrect and publishes it through
        /// ExpSetGlobalVar_glo_SolarRegion, so code that reads glo_SolarRegion sees this result
        /// only after this method has run. It returns nothing and reports success or failure only
        /// through the AT_ result calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public void Location()
        {
            #region 定位

            HObject ho_RegionThr = null, ho_RegionFillUp = null, ho_ConnectedRegions = null;
            HObject ho_SelectedRegions = null, ho_RegionOpening = null, ho_RegionOpening2 = null;
            HObject ho_ConnectedRegions1 = null, ho_SelectedRegions1 = null, ho_RegionClosing = null;
            HObject ho_Regions = null;


            // Local control variables 
            HTuple hv_Area = new HTuple(), hv_Exception = null;
            // Each object starts out empty, so the Dispose before every operator and the cleanup
            // in both handlers always act on a valid object.
            HOperatorSet.GenEmptyObj(out ho_RegionThr);
            HOperatorSet.GenEmptyObj(out ho_RegionFillUp);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions);
            HOperatorSet.GenEmptyObj(out ho_RegionOpening);
            HOperatorSet.GenEmptyObj(out ho_RegionOpening2);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions1);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions1);
            HOperatorSet.GenEmptyObj(out ho_RegionClosing);

            try
            {
                try
                {
                    ho_RegionThr.Dispose();
                    // Keeps pixels whose gray value lies between 0 and the configured location
                    // threshold, so the region comes from the darker part of the corrected image.
                    // Raising the threshold admits brighter pixels.
                    HOperatorSet.Threshold(ExpGetGlobalVar_glo_ImageCorrect(), out ho_RegionThr, 0,
                         ExpGetGlobalVar_alg_Location_Thr());

                    ho_RegionFillUp.Dispose();
                    // Filling holes makes each blob solid, so interior features do not split it
                    // when it is broken into components next.
                    HOperatorSet.FillUp(ho_RegionThr, out ho_RegionFillUp);


                    ho_ConnectedRegions.Dispose();
                    HOperatorSet.Connection(ho_RegionFillUp, out ho_ConnectedRegions);

                    ho_SelectedRegions.Dispose();
                    // Keeps components by the standard shape feature that Get(8002) names, with 70
                    // as its percent parameter.
                    HOperatorSet.SelectShapeStd(ho_ConnectedRegions, out ho_SelectedRegions, StringTable.StringTable.Get(8002), 70);

                    ho_RegionOpening.Dispose();
                    // Opening with a rectangle 1 wide and 20 high deletes every part of the region
                    // that cannot hold a vertical run of 20 pixels. The 20-by-1 opening that
                    // follows does the same for horizontal runs, so thin lines and spurs are
                    // stripped before the region is split again.
                    HOperatorSet.OpeningRectangle1(ho_SelectedRegions, out ho_RegionOpening, 1, 20);
                    ho_RegionOpening2.Dispose();
                    HOperatorSet.OpeningRectangle1(ho_RegionOpening, out ho_RegionOpening2,
                        20, 1);
                    ho_ConnectedRegions1.Dispose();
                    HOperatorSet.Connection(ho_RegionOpening2, out ho_ConnectedRegions1);


                    ho_SelectedRegions1.Dispose();
                    // Selection is repeated after each morphology pass because an opening can
                    // split one blob into pieces. The same feature and parameter 70 are used each
                    // time.
                    HOperatorSet.SelectShapeStd(ho_ConnectedRegions1, out ho_SelectedRegions1,
                         StringTable.StringTable.Get(8002), 70);
                    ho_RegionClosing.Dispose();
                    // The 1-by-25 closing bridges vertical gaps of up to about 25 rows. The
                    // 1-by-50 opening then removes anything shorter than 50 rows, so a stray blob
                    // 40 rows high disappears while the taller cell body remains.
                    HOperatorSet.ClosingRectangle1(ho_SelectedRegions1, out ho_RegionClosing, 1,
                        25);
                    // ho_RegionOpening and ho_ConnectedRegions1 are reused here, so they are
                    // disposed before being overwritten.
                    ho_RegionOpening.Dispose();
                    HOperatorSet.OpeningRectangle1(ho_RegionClosing, out ho_RegionOpening, 1,
                        50);
                    ho_ConnectedRegions1.Dispose();
                    HOperatorSet.Connection(ho_RegionOpening, out ho_ConnectedRegions1);

                    ho_SelectedRegions1.Dispose();
                    HOperatorSet.SelectShapeStd(ho_ConnectedRegions1, out ho_SelectedRegions1,
                         StringTable.StringTable.Get(8002), 70);


                    // A final 2-by-2 closing smooths small notches before the region is published.
                    HOperatorSet.ClosingRectangle1(ho_SelectedRegions1, out ho_Regions, 2, 2);

                    ExpSetGlobalVar_glo_SolarRegion(ho_Regions);

                    // The feature named by Get(8582) is read back from the stored global rather
                    // than from ho_Regions, so the check and the displayed region below both use
                    // the stored value.
                    HOperatorSet.RegionFeatures(ExpGetGlobalVar_glo_SolarRegion(), StringTable.StringTable.Get(8582), out hv_Area);
                    // A value of zero or less counts as a failed location, and a test message and
                    // a false result are recorded. Otherwise a true result and the region itself
                    // are added for display.
                    if ((int)(new HTuple(hv_Area.TupleLessEqual(0))) != 0)
                    {
                        AT_AddTestInfo(StringTable.StringTable.Get(6116), StringTable.StringTable.Get(8594));

                        //通用数据添加
                        AT_AddExecDataValue(StringTable.StringTable.Get(6116), StringTable.StringTable.Get(8622), StringTable.StringTable.Get(8638), StringTable.StringTable.Get(8654), StringTable.StringTable.Get(8594));

                        //添加一个布尔型数据
                        AT_AddExecResultBool(StringTable.StringTable.Get(6116), StringTable.StringTable.Get(8660), 0, StringTable.StringTable.Get(8676));
                    }
                    else
                    {
                        //添加一个布尔型数据
                        AT_AddExecResultBool(StringTable.StringTable.Get(6116), StringTable.StringTable.Get(8660), 1, StringTable.StringTable.Get(8688));

                        AT_AddExecRegion(ExpGetGlobalVar_glo_SolarRegion(), StringTable.StringTable.Get(6116), StringTable.StringTable.Get(8622), StringTable.StringTable.Get(8696), StringTable.StringTable.Get(6758), 0, StringTable.StringTable.Get(8708));
                    }
                }
                catch (HalconException HDevExpDefaultException1)
                {
                    // The exception is converted to an HTuple so it can be logged and attached to
                    // a false result under key Get(7974) before AT_ThrowHalconException is called.
                    // If that call raises a HalconException, the outer handler disposes the
                    // objects and rethrows it.
                    HDevExpDefaultException1.ToHTuple(out hv_Exception);
                    AT_AddErrorInfor(StringTable.StringTable.Get(6116), hv_Exception);
                    AT_AddExecResultBool(StringTable.StringTable.Get(7974), StringTable.StringTable.Get(6116), 0, hv_Exception);
                    AT_ThrowHalconException(StringTable.StringTable.Get(6116), hv_Exception);
                }

                // Normal-path cleanup. The outer catch repeats the same list so the objects are
                // also released when the method fails.
                ho_RegionThr.Dispose();
                ho_RegionFillUp.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionOpening.Dispose();
                ho_RegionOpening2.Dispose();
                ho_ConnectedRegions1.Dispose();
                ho_SelectedRegions1.Dispose();
                ho_RegionClosing.Dispose();
            }
            catch (HalconException HDevExpDefaultException)
            {
                ho_RegionThr.Dispose();
                ho_RegionFillUp.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionOpening.Dispose();
                ho_RegionOpening2.Dispose();
                ho_ConnectedRegions1.Dispose();
                ho_SelectedRegions1.Dispose();
                ho_RegionClosing.Dispose();

                throw HDevExpDefaultException;
            }


            #endregion
        }



        /// <summary>
        /// Reports breakage through hv_isDetectOK. It is 1 when no large uncovered area is found,
        /// including when the wafer region is empty. It is 0 when one is found, and then the
        /// dilated defect region and three boolean results are added for display.
        /// </summary>
        [Description("DebugBase，LargeBroken_大破片检测")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public void DetectLargeBreak(out HTuple hv_isDetectOK)
        {
            #region 大破片检测

            HObject ho_WaferRegion = null, ho_RegionThr = null;
            HObject ho_ConnectedRegions = null, ho_Rectangle = null;
            HObject ho_ErosionCircle = null, ho_RegionDifference = null, ho_ConnectedRegions1 = null;
            HObject ho_SelectedRegions1 = null, ho_RegionDilation = null;

            // Local control variables 

            HTuple hv_Row = new HTuple(), hv_Column = new HTuple();
            HTuple hv_Area = new HTuple(), hv_RectangleRow = new HTuple();
            HTuple hv_RectangleColumn = new HTuple(), hv_Length1 = new HTuple();
            HTuple hv_Length2 = new HTuple(), hv_Phi = new HTuple();
            HTuple hv_Area1 = new HTuple(), hv_Row1 = new HTuple();
            HTuple hv_Column1 = new HTuple(), hv_UsedTime = null;
            HTuple hv_Exception = null;
            HOperatorSet.GenEmptyObj(out ho_WaferRegion);
            HOperatorSet.GenEmptyObj(out ho_RegionThr);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_Rectangle);
            HOperatorSet.GenEmptyObj(out ho_ErosionCircle);
            HOperatorSet.GenEmptyObj(out ho_RegionDifference);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions1);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions1);
            HOperatorSet.GenEmptyObj(out ho_RegionDilation);



            // The out parameter holds an empty tuple until the wafer region has been measured.
            hv_isDetectOK = new HTuple();
            try
            {
                // Timing starts and stops under the same key, Get(8726). The stop call and the log
                // entry of hv_UsedTime are reached only when the inner handler does not leave by
                // an exception.
                AT_CountSecondsStart(StringTable.StringTable.Get(8726));

                try
                {
                    ho_WaferRegion.Dispose();
                    // Unlike Location, this uses the raw glo_Image with fixed gray limits of 5 to
                    // 200, so pixels at 0 to 4 or above 200 are left out of the wafer.
                    HOperatorSet.Threshold(ExpGetGlobalVar_glo_Image(), out ho_WaferRegion, 5, 200);
                    ho_RegionThr.Dispose();
                    HOperatorSet.FillUp(ho_WaferRegion, out ho_RegionThr);

                    ho_ConnectedRegions.Dispose();
                    HOperatorSet.Connection(ho_RegionThr, out ho_ConnectedRegions);
                    // ho_WaferRegion is reused to hold the selected region and must be disposed before
                    // it is reassigned.
                    ho_WaferRegion.Dispose();
                    HOperatorSet.SelectShapeStd(ho_ConnectedRegions, out ho_WaferRegion, StringTable.StringTable.Get(8002), 70);
                    // Only the area is used, to decide whether there is anything to inspect.
                    HOperatorSet.AreaCenter(ho_WaferRegion, out hv_Area, out hv_Row, out hv_Column);

                    // The result defaults to OK before any test, so a wafer region with zero area
                    // leaves it at 1.
                    hv_isDetectOK = 1;
                    if ((int)(new HTuple(hv_Area.TupleGreater(0))) != 0)
                    {
                        // The smallest oriented rectangle around the wafer is used as the outline
                        // an unbroken wafer would fill. For half-lengths of 1000 and 800, eroding
                        // by a circle of radius 90 leaves half-lengths of about 910 and 710.
                        HOperatorSet.SmallestRectangle2(ho_WaferRegion, out hv_RectangleRow,
                            out hv_RectangleColumn, out hv_Length1, out hv_Length2, out hv_Phi);
                        ho_Rectangle.Dispose();
                        HOperatorSet.GenRectangle2(out ho_Rectangle, hv_RectangleRow, hv_RectangleColumn,
                            hv_Length1, hv_Length2, hv_Phi);
                        ho_ErosionCircle.Dispose();
                        // Because of the 90-pixel erosion, material missing only within 90 pixels
                        // of the rectangle edge is ignored.
                        HOperatorSet.ErosionCircle(ho_Rectangle, out ho_ErosionCircle, 90);
                        ho_RegionDifference.Dispose();
                        // Subtracting the wafer leaves the pixels inside the shrunken rectangle
                        // that the wafer does not cover. These are the candidate broken-off areas.
                        HOperatorSet.Difference(ho_ErosionCircle, ho_WaferRegion, out ho_RegionDifference
                            );
                        ho_ConnectedRegions1.Dispose();
                        HOperatorSet.Connection(ho_RegionDifference, out ho_ConnectedRegions1);

                        ho_SelectedRegions1.Dispose();
                        // Keeps components whose feature named by Get(8582), combined with the
                        // operation named by Get(5632), lies between 9000 and 99999999999. For
                        // example, a component measuring 9500 passes and one at 8000 is dropped.
                        HOperatorSet.SelectShape(ho_ConnectedRegions1, out ho_SelectedRegions1,
                            StringTable.StringTable.Get(8582), StringTable.StringTable.Get(5632), 9000, 99999999999);
                        ho_RegionDilation.Dispose();
                        // Dilating with radius 80 grows each kept component outward by up to 80
                        // pixels. This enlarges both what is measured below and the region drawn
                        // as the result.
                        HOperatorSet.DilationCircle(ho_SelectedRegions1, out ho_RegionDilation, 80);
                        HOperatorSet.AreaCenter(ho_RegionDilation, out hv_Area1, out hv_Row1,
                            out hv_Column1);
                        // When at least one component exists, only the first area value is kept,
                        // so the comparison below tests the first component alone.
                        if ((int)(new HTuple((new HTuple(hv_Area1.TupleLength()))
                            .TupleGreater(0))) != 0)
                        {
                            hv_Area1 = hv_Area1.TupleSelect(0);
                        }
                        // A first area above 1 marks the wafer as broken. hv_isDetectOK becomes 0,
                        // and the dilated region plus three boolean results are recorded.
                        if ((int)(new HTuple(hv_Area1.TupleGreater(1))) != 0)
                        {
                            hv_isDetectOK = 0;
                            //添加执行结果框
                            AT_AddExecRegion(ho_RegionDilation, StringTable.StringTable.Get(6418), StringTable.StringTable.Get(8622), StringTable.StringTable.Get(8696), StringTable.StringTable.Get(6748), 0, StringTable.StringTable.Get(6454));
                            //添加一个布尔型数据，及执行结果
                            AT_AddExecResultBool(StringTable.StringTable.Get(6418), StringTable.StringTable.Get(6378), 0, StringTable.StringTable.Get(6454));

                            //添加一个布尔型数据
                            AT_AddExecResultBool(StringTable.StringTable.Get(6418), StringTable.StringTable.Get(6288), 1, StringTable.StringTable.Get(6320));

                            //添加一个布尔型数据
                            AT_AddExecResultBool(StringTable.StringTable.Get(6418), StringTable.StringTable.Get(6332), 1, StringTable.StringTable.Get(5352));
                        }
                    }

                }
                catch (HalconException HDevExpDefaultException1)
                {
                    // This is the same error path as in Location, but it is logged under the
                    // timing key Get(8726).
                    HDevExpDefaultException1.ToHTuple(out hv_Exception);
                    AT_AddErrorInfor(StringTable.StringTable.Get(8726), hv_Exception);
                    AT_AddExecResultBool(StringTable.StringTable.Get(7974), StringTable.StringTable.Get(8726), 0, hv_Exception);
                    AT_ThrowHalconException(StringTable.StringTable.Get(8726), hv_Exception);
                }
                AT_CountSecondsStop(StringTable.StringTable.Get(8726), ref hv_UsedTime);

                //添加日志
                AT_AddTestInfo(StringTable.StringTable.Get(6406), hv_UsedTime);
                ho_WaferRegion.Dispose();
                ho_RegionThr.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_Rectangle.Dispose();
                ho_ErosionCircle.Dispose();
                ho_RegionDifference.Dispose();
                ho_ConnectedRegions1.Dispose();
                ho_SelectedRegions1.Dispose();
                ho_RegionDilation.Dispose();



                return;
            }
            catch (HalconException HDevExpDefaultException)
            {
                ho_WaferRegion.Dispose();
                ho_RegionThr.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_Rectangle.Dispose();
                ho_ErosionCircle.Dispose();
                ho_RegionDifference.Dispose();
                ho_ConnectedRegions1.Dispose();
                ho_SelectedRegions1.Dispose();
                ho_RegionDilation.Dispose();

                throw HDevExpDefaultException;
            }
            #endregion
        }
    }
}
