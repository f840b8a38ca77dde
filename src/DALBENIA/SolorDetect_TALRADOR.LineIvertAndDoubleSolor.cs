/*
 * Runs two HALCON checks on a solar-cell image and region that are shared through the
 * ExpGetGlobalVar accessors, so both must be set before either method runs. DetectLineIvert crops
 * a fixed rectangle around the region's centroid and builds a strengthened edge-amplitude image.
 * It then thresholds that image locally, clips the result and counts the pieces that remain. That
 * count sets a direction value and a pass/fail result under the key "film". DetectDoubleSolor
 * takes a gray feature inside a shrunken bounding rectangle of the region and fails when it falls
 * below a configured limit, reporting under "rectangle" and through an out flag.
 */
using System.Windows.Forms;
using System.ComponentModel;
using ClassBase;
using ATvision_AI;
using HalconDotNet;
using ATAiData;
using System.IO.Ports;
using System.Timers;
using System.Security.Cryptography;
using Microsoft.ML.OnnxRuntime;
using Microsoft.ML.OnnxRuntime.Tensors;
using System.Runtime.ExceptionServices;
using System.Security;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        #region 线痕检测
        /// <summary>
        /// These attributes let catch blocks in this method see corrupted-state exceptions under
        /// .NET Framework.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        [DescriptionAttribute("DebugBase，LineIvert_线痕检测")]
        public void DetectLineIvert()
        {
            // Every HObject is created empty below, so each Dispose before an operator and each
            // cleanup Dispose is valid on any path, even when an exception comes before the object
            // is filled.
            HObject ho_Rectangle1 = null, ho_Rectangle2 = null;
            HObject ho_ImageReduced = null, ho_ImageSobelAmp = null;
            HObject ho_ImageEmphasize = null, ho_SelectedRegions = null;
            HObject ho_ImgConvert = null, ho_ImgScale = null, ho_ImageMean = null;
            HObject ho_RegionHot = null, ho_ConnectedRegions = null, ho_PlaneRegion = null;

            // Local control variables 
            HTuple hv_Direction = new HTuple(), hv_Row_1 = new HTuple();
            HTuple hv_Column_1 = new HTuple(), hv_Area_1 = new HTuple();
            HTuple hv_Number = new HTuple(), hv_Exception = new HTuple();




            HOperatorSet.GenEmptyObj(out ho_Rectangle1);
            HOperatorSet.GenEmptyObj(out ho_Rectangle2);
            HOperatorSet.GenEmptyObj(out ho_ImageReduced);
            HOperatorSet.GenEmptyObj(out ho_ImageSobelAmp);
            HOperatorSet.GenEmptyObj(out ho_ImageEmphasize);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions);
            HOperatorSet.GenEmptyObj(out ho_ImgConvert);
            HOperatorSet.GenEmptyObj(out ho_ImgScale);
            HOperatorSet.GenEmptyObj(out ho_ImageMean);
            HOperatorSet.GenEmptyObj(out ho_RegionHot);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_PlaneRegion);

            // The outer try only disposes and rethrows HALCON errors that escape the inner
            // handler; the inner handler first records the error under "film".
            try
            {
                try
                {
                    #region 检测算法
                    //粗定位
                    HOperatorSet.AreaCenter(ExpGetGlobalVar_glo_SolarRegion(), out hv_Area_1, out hv_Row_1, out hv_Column_1);
                    // Each Dispose frees the previous object before the operator's out parameter
                    // replaces the reference.
                    ho_Rectangle1.Dispose();
                    // Axis-aligned rectangle (angle 0) with half-lengths 500 and 520, so 1000 by
                    // 1040 pixels centred on the region's centroid; its size does not follow the
                    // region's extent.
                    HOperatorSet.GenRectangle2(out ho_Rectangle1, hv_Row_1, hv_Column_1, 0, 500, 520);

                    ho_Rectangle2.Dispose();
                    // Shrinks the rectangle by a 5-pixel radius; only hot pixels inside this
                    // smaller copy are counted later, so responses within about 5 pixels of the
                    // crop edge drop out.
                    HOperatorSet.ErosionCircle(ho_Rectangle1, out ho_Rectangle2, 5);
                    #region 设相机曝光时间，分辨率后，检测缺陷
                    ho_ImageReduced.Dispose();
                    // All filtering below is limited to the domain of Rectangle1.
                    HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(), ho_Rectangle1,
                        out ho_ImageReduced);
                    ho_ImageEmphasize.Dispose();
                    // Uses a 5 by 5 mask and factor 2, which strengthens fine detail before the
                    // gradient is taken.
                    HOperatorSet.Emphasize(ho_ImageReduced, out ho_ImageEmphasize, 5, 5, 2);//高通处理（低通处理的倒数）
                    ho_ImageSobelAmp.Dispose();
                    // Edge amplitude with a 3-pixel mask; the filter type is the string
                    // GlobalVar.T returns.
                    HOperatorSet.SobelAmp(ho_ImageEmphasize, out ho_ImageSobelAmp,
                                GlobalVar.T("c29iZWw="), 3);

                    #endregion
                    #region //转换图像类型
                    ho_ImgConvert.Dispose();
                    // Converts to the type GlobalVar.T names, multiplies every value by 10 with
                    // offset 0, then smooths with a 3 by 3 mean; because both steps are linear,
                    // the floor of 10 in the threshold below matches a difference of 1 in the
                    // unscaled amplitude.
                    HOperatorSet.ConvertImageType(ho_ImageSobelAmp, out ho_ImgConvert,
                        GlobalVar.T("cmVhbA=="));
                    ho_ImgScale.Dispose();
                    HOperatorSet.ScaleImage(ho_ImgConvert, out ho_ImgScale, 10, 0);
                    ho_ImageMean.Dispose();
                    HOperatorSet.MeanImage(ho_ImgScale, out ho_ImageMean, 3, 3);
                    ho_RegionHot.Dispose();

                    // Local threshold over a window 5 wide and 1 high: a pixel is kept when it
                    // differs from the window mean by at least the larger of 0.2 times the
                    // window's standard deviation and 10, in the direction GlobalVar.T names. For
                    // example, a deviation of 30 gives max(6, 10) = 10, and a deviation of 80
                    // gives 16.
                    HOperatorSet.VarThreshold(ho_ImageMean, out ho_RegionHot, 5, 1, 0.2,
                        10, GlobalVar.T("ZGFyaw=="));
                    //把热点区域与粗定位的区域求交  
                    ho_PlaneRegion.Dispose();
                    // RegionHot itself stays unclipped and is what gets drawn later; only this
                    // intersection is split and counted.
                    HOperatorSet.Intersection(ho_RegionHot, ho_Rectangle2, out ho_PlaneRegion);
                    ho_ConnectedRegions.Dispose();
                    // Splits the clipped region into connected pieces and keeps those whose
                    // GlobalVar.T-named feature lies between 20 and 99999.
                    HOperatorSet.Connection(ho_PlaneRegion, out ho_ConnectedRegions);
                    ho_SelectedRegions.Dispose();
                    HOperatorSet.SelectShape(ho_ConnectedRegions, out ho_SelectedRegions, GlobalVar.T("Y29sdW1u"), GlobalVar.T("YW5k"), 20, 99999);
                    HOperatorSet.CountObj(ho_SelectedRegions, out hv_Number);

                    // The kept-piece count sets the direction: 4 or more pieces give 1 and 3 or
                    // fewer give 0. It is stored in the global and also recorded as a data value
                    // under "film".
                    if ((int)(new HTuple(hv_Number.TupleGreater(3))) != 0)
                    {
                        hv_Direction = 1;
                        ExpSetGlobalVar_alg_LineIvert_Direction(hv_Direction);
                        this.AT_AddExecDataValue(new HTuple("film"), GlobalVar.glo_T("alg_LineIvert_Direction"),
                            GlobalVar.glo_T("5pa55ZCR"), GlobalVar.glo_T("6KGl54Ot5pa55ZCR"), GlobalVar.glo_T("Jw=="));

                    }
                    else
                    {
                        hv_Direction = 0;
                        ExpSetGlobalVar_alg_LineIvert_Direction(hv_Direction);
                        this.AT_AddExecDataValue(new HTuple("film"), GlobalVar.glo_T("alg_LineIvert_Direction"),
                            GlobalVar.glo_T("5pa55ZCR"), GlobalVar.glo_T("57q15ZCR"), GlobalVar.glo_T("Jw=="));

                    }
                    #region 横竖向线痕判定
                    // The crosswise setting flips the verdict. When it is set, more than three
                    // pieces fails (0) and three or fewer passes (1). When it is clear, three or
                    // fewer fails and more than three passes.
                    if ((int)ExpGetGlobalVar_alg_LineIvert_IsCrosswise() != 0)
                    {
                        // CountObj yields one integer, so exactly one of the two tests holds. Both
                        // branches draw the same two regions and differ only in the 0 or 1 result
                        // flag.
                        if ((int)(new HTuple(hv_Number.TupleGreater(3))) != 0)
                        {
                            this.AT_AddExecResultBool(new HTuple("film"), GlobalVar.glo_T("R2VuZXJhbA=="), 0, GlobalVar.glo_T("TkctMTUzMTg2MjQ0NTk3NTI2OA=="));

                            this.AT_AddExecRegion(ho_RegionHot, new HTuple("film"), GlobalVar.glo_T("ZmlsbA=="), GlobalVar.glo_T("RGV0ZWN0ZWRSZWdpb24="), GlobalVar.glo_T("ZGRvZ1NvZnRGaWx0ZXIxLnBhcmEuY29sb3I="), 0, GlobalVar.glo_T("T2JqLjI5MThfNTI0MTgz"));
                            this.AT_AddExecRegion(ho_SelectedRegions, new HTuple("film"), GlobalVar.glo_T("ZmlsbA=="), GlobalVar.glo_T("RGV0ZWN0ZWRSZWdpb24="), GlobalVar.glo_T("ZGRvZ1NvZnRGaWx0ZXIxLnBhcmEuY29sb3I="), 0, GlobalVar.glo_T("T2JqLjE4OF8xMjU1MTUxNTI="));
                        }
                        else if ((int)(new HTuple(hv_Number.TupleLessEqual(3))) != 0)
                        {
                            this.AT_AddExecResultBool(new HTuple("film"), GlobalVar.glo_T("R2VuZXJhbA=="), 1, GlobalVar.glo_T("TkctMTUzMTg2MjQ0NTk3NTI2OA=="));

                            this.AT_AddExecRegion(ho_RegionHot, new HTuple("film"), GlobalVar.glo_T("ZmlsbA=="), GlobalVar.glo_T("RGV0ZWN0ZWRSZWdpb24="), GlobalVar.glo_T("ZGRvZ1NvZnRGaWx0ZXIxLnBhcmEuY29sb3I="), 0, GlobalVar.glo_T("T2JqLjI5MThfNTI0MTgz"));
                            this.AT_AddExecRegion(ho_SelectedRegions, new HTuple("film"), GlobalVar.glo_T("ZmlsbA=="), GlobalVar.glo_T("RGV0ZWN0ZWRSZWdpb24="), GlobalVar.glo_T("ZGRvZ1NvZnRGaWx0ZXIxLnBhcmEuY29sb3I="), 0, GlobalVar.glo_T("T2JqLjE4OF8xMjU1MTUxNTI="));
                        }
                    }
                    else
                    {
                        // For example, with the setting clear, 2 pieces take this branch and
                        // record 0, while 6 pieces take the next one and record 1.
                        if ((int)(new HTuple(hv_Number.TupleLessEqual(3))) != 0)
                        {
                            this.AT_AddExecResultBool(new HTuple("film"), GlobalVar.glo_T("R2VuZXJhbA=="), 0, GlobalVar.glo_T("TkctMTUzMTg2MjQ0NTk3NTI2OA=="));

                            this.AT_AddExecRegion(ho_RegionHot, new HTuple("film"), GlobalVar.glo_T("ZmlsbA=="), GlobalVar.glo_T("RGV0ZWN0ZWRSZWdpb24="), GlobalVar.glo_T("ZGRvZ1NvZnRGaWx0ZXIxLnBhcmEuY29sb3I="), 0, GlobalVar.glo_T("T2JqLjI5MThfNTI0MTgz"));
                            this.AT_AddExecRegion(ho_SelectedRegions, new HTuple("film"), GlobalVar.glo_T("ZmlsbA=="), GlobalVar.glo_T("RGV0ZWN0ZWRSZWdpb24="), GlobalVar.glo_T("ZGRvZ1NvZnRGaWx0ZXIxLnBhcmEuY29sb3I="), 0, GlobalVar.glo_T("T2JqLjE4OF8xMjU1MTUxNTI="));
                        }
                        else if ((int)(new HTuple(hv_Number.TupleGreater(3))) != 0)
                        {
                            this.AT_AddExecResultBool(new HTuple("film"), GlobalVar.glo_T("R2VuZXJhbA=="), 1, GlobalVar.glo_T("TkctMTUzMTg2MjQ0NTk3NTI2OA=="));

                            this.AT_AddExecRegion(ho_RegionHot, new HTuple("film"), GlobalVar.glo_T("ZmlsbA=="), GlobalVar.glo_T("RGV0ZWN0ZWRSZWdpb24="), GlobalVar.glo_T("ZGRvZ1NvZnRGaWx0ZXIxLnBhcmEuY29sb3I="), 0, GlobalVar.glo_T("T2JqLjI5MThfNTI0MTgz"));
                            this.AT_AddExecRegion(ho_SelectedRegions, new HTuple("film"), GlobalVar.glo_T("ZmlsbA=="), GlobalVar.glo_T("RGV0ZWN0ZWRSZWdpb24="), GlobalVar.glo_T("ZGRvZ1NvZnRGaWx0ZXIxLnBhcmEuY29sb3I="), 0, GlobalVar.glo_T("T2JqLjE4OF8xMjU1MTUxNTI="));
                        }
                    }
                    #endregion
                    #endregion
                    #endregion
                }
                catch (HalconException HDevExpDefaultException1)
                {
                    // Converts the HALCON error to a tuple, logs it and records a 0 result before
                    // handing it to AT_ThrowHalconException.
                    HDevExpDefaultException1.ToHTuple(out hv_Exception);
                    this.AT_AddErrorInfor(new HTuple("film"), hv_Exception);
                    this.AT_AddExecResultBool(GlobalVar.glo_T("R2VuZXJhbA=="), new HTuple("film"), 0, hv_Exception);
                    this.AT_ThrowHalconException(new HTuple("film"), hv_Exception);
                }
                // Cleanup on the normal path; it is also reached after the inner catch if
                // AT_ThrowHalconException returns.
                ho_Rectangle1.Dispose();
                ho_Rectangle2.Dispose();
                ho_ImageReduced.Dispose();
                ho_ImageSobelAmp.Dispose();
                ho_ImageEmphasize.Dispose();
                ho_SelectedRegions.Dispose();
                ho_ImgConvert.Dispose();
                ho_ImgScale.Dispose();
                ho_ImageMean.Dispose();
                ho_RegionHot.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_PlaneRegion.Dispose();

                return;
            }
            catch (HalconException HDevExpDefaultException1)
            {
                // Frees every HObject before rethrowing a HALCON error that left the inner block.
                ho_Rectangle1.Dispose();
                ho_Rectangle2.Dispose();
                ho_ImageReduced.Dispose();
                ho_ImageSobelAmp.Dispose();
                ho_ImageEmphasize.Dispose();
                ho_SelectedRegions.Dispose();
                ho_ImgConvert.Dispose();
                ho_ImgScale.Dispose();
                ho_ImageMean.Dispose();
                ho_RegionHot.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_PlaneRegion.Dispose();

                throw HDevExpDefaultException1;
            }
        }
        #endregion

        #region 双片检测
        /// <summary>
        /// Same corrupted-state attributes as DetectLineIvert.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        [DescriptionAttribute("DebugBase，DoubleSolor_双片检测")]
        public void DetectDoubleSolor(out HTuple hv_isDetectOK)
        {
            HObject ho_Rectangle1 = null, ho_Rectangle2 = null;

            // Local control variables 
            HTuple hv_Row1 = new HTuple(), hv_Column1 = new HTuple();
            HTuple hv_Phi = new HTuple(), hv_Length1 = new HTuple();
            HTuple hv_Length2 = new HTuple(), hv_Grayval = new HTuple();
            HTuple hv_Exception = new HTuple();
            HTuple hv_UsedTime = new HTuple();


            // Both rectangles start empty so that the Dispose calls on every path are valid.
            HOperatorSet.GenEmptyObj(out ho_Rectangle1);
            HOperatorSet.GenEmptyObj(out ho_Rectangle2);
            // The out flag starts as an empty tuple and is set to 1 before any HALCON call, so it
            // stays 1 unless the gray check below sets it to 0.
            hv_isDetectOK = new HTuple(); //初始化
            try
            {
                // Starts a timer keyed "rectangle"; it is stopped after the inner block, and the
                // elapsed time is reported through AT_AddTestInfo.
                this.AT_CountSecondsStart(new HTuple("rectangle"));
                #region 算法主体内容
                try
                {
                    //算法主体 初始化
                    hv_isDetectOK = 1;

                    //检测算法
                    HOperatorSet.SmallestRectangle2(ExpGetGlobalVar_glo_SolarRegion(), out hv_Row1, out hv_Column1, out hv_Phi, out hv_Length1, out hv_Length2);
                    ho_Rectangle1.Dispose();
                    // Rebuilds the region's smallest rotated bounding rectangle as a region.
                    // Erosion with radius 200 pulls each side in by 200 pixels; for example,
                    // half-lengths 800 and 600 become 600 and 400, so the measurement stays well
                    // inside the cell edges.
                    HOperatorSet.GenRectangle2(out ho_Rectangle1, hv_Row1, hv_Column1, hv_Phi, hv_Length1, hv_Length2);
                    ho_Rectangle2.Dispose();
                    HOperatorSet.ErosionCircle(ho_Rectangle1, out ho_Rectangle2, 200);

                    // Reads the gray feature named by GlobalVar.T from the corrected image inside
                    // the shrunken rectangle.
                    HOperatorSet.GrayFeatures(ho_Rectangle2, ExpGetGlobalVar_glo_ImageCorrect(), GlobalVar.T("bWVhbg=="), out hv_Grayval);

                    //判定条件
                    if ((int)(new HTuple(ExpGetGlobalVar_alg_DoubleSolor_GrayMean().TupleNotEqual(0)).TupleAnd(new HTuple(hv_Grayval.TupleLess(ExpGetGlobalVar_alg_DoubleSolor_GrayMean())))) != 0)
                    {
                        // Reached only when the configured limit is nonzero and the measured value
                        // is below it; a limit of 0 turns the check off. For example, with a limit
                        // of 90, a value of 70 fails here and 95 passes.
                        this.AT_AddExecRegion(ho_Rectangle2, new HTuple("rectangle"), GlobalVar.glo_T("ZmlsbA=="), GlobalVar.glo_T("cmVjdDI="), GlobalVar.glo_T("ZGRvZ1NvZnRGaWx0ZXIxLnBhcmEuY29sb3I="), 0, GlobalVar.glo_T("T2JqLjQ5MTdfMTMy"));

                        this.AT_AddExecResultBool(new HTuple("rectangle"), GlobalVar.glo_T("R2VuZXJhbA=="), 0, GlobalVar.glo_T("TkctMTU0ODc1MjMzODI1MTUzODk="));

                        this.AT_AddExecResultBool(new HTuple("rectangle"), GlobalVar.glo_T("ZGVmZWN0"), 1, GlobalVar.glo_T("TkctMTU0ODc1MjMzOTk3MTU3MjI="));

                        this.AT_AddExecResultBool(new HTuple("rectangle"), GlobalVar.glo_T("cHJlcHJvY2Vzcw=="), 1, GlobalVar.glo_T("TkctMTU0ODc1MjM0MTY2MTU3MjQ="));

                        // Callers read this 0 as a failed check; every other outcome of the inner
                        // block leaves it at 1.
                        hv_isDetectOK = 0;
                    }
                }

                catch (HalconException HDevExpDefaultException1)
                {
                    // Logs the HALCON error and records a 0 result under "rectangle"; the out flag
                    // is not changed here.
                    HDevExpDefaultException1.ToHTuple(out hv_Exception);
                    this.AT_AddErrorInfor(new HTuple("rectangle"), hv_Exception);
                    this.AT_AddExecResultBool(new HTuple("rectangle"), GlobalVar.glo_T("R2VuZXJhbA=="), 0, hv_Exception);
                    this.AT_ThrowHalconException(new HTuple("rectangle"), hv_Exception);
                }
                #endregion

                // This point is reached only if the inner block finishes or its catch returns, so
                // an escaping error skips the timing report.
                this.AT_CountSecondsStop(new HTuple("rectangle"), ref hv_UsedTime);
                this.AT_AddTestInfo(GlobalVar.glo_T("ZGVmZWN0MlRpbWU="), hv_UsedTime);
                ho_Rectangle1.Dispose();
                ho_Rectangle2.Dispose();

                return;
            }
            catch (HalconException HDevExpDefaultException1)
            {
                // Frees both rectangles before rethrowing a HALCON error that left the inner
                // block.
                ho_Rectangle1.Dispose();
                ho_Rectangle2.Dispose();

                throw HDevExpDefaultException1;
            }
        }
        #endregion
    }
}
