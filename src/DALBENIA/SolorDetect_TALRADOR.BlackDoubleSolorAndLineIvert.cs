/*
 * Two HALCON checks run on a corrected solar-cell image inside a global solar region, and both
 * record their results through the AT_ reporting calls. The first builds a rotated rectangle
 * around the region and shrinks it by 200 pixels. It compares the mean gray there with a
 * configured threshold and sets its output flag from that. The second builds a fixed-size
 * rectangle at the region's centroid, filters for edges and keeps locally dark pixels. It counts
 * the larger dark pieces, stores a direction flag in a global, and turns the count into a pass or
 * fail using the enable and crosswise settings. On a HalconException, each method disposes its
 * objects, logs the error, records a failed ExecStatus and passes the error on.
 */
using HalconDotNet;
using System.ComponentModel;
using System.Runtime.Remoting.Contexts;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using ATAiData;
using ClassBase;


namespace DALBENIA
{
    #region 算法


    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        /// <summary>
        /// The output starts at 1 and drops to 0 only when the configured gray mean is nonzero and
        /// the measured mean is below it. A threshold of 0 turns the check off, so the result stays
        /// 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        [Description("DebugBase，BlackDoubleSolor_双片")]
        public void DetectBlackDoubleSolor(out HTuple hv_isDetectOK)
        {
            // Local iconic variables 

            HObject ho_blackArea;
            HObject ho_blackArea_erosion;

            // Local control variables 

            HTuple hv_Row;
            HTuple hv_Column;
            HTuple hv_Phi;
            HTuple hv_Length1;
            HTuple hv_Length2;
            HTuple hv_feats;

            // Both objects start empty so that the Dispose calls before each reassignment, and in
            // the catch block, act on a valid object even if an operator throws early.
            HOperatorSet.GenEmptyObj(out ho_blackArea);
            HOperatorSet.GenEmptyObj(out ho_blackArea_erosion);
            // Assigning the out parameter here gives it a value on every path, including the catch
            // path.
            hv_isDetectOK = new HTuple();

            try
            {
                #region Special 

                hv_isDetectOK = 1;
                #endregion 

                // SmallestRectangle2 returns the center, the angle and two half-lengths.
                // GenRectangle2 turns these into a filled rectangle, so the erosion acts on a
                // solid box rather than on the region's own outline.
                HOperatorSet.SmallestRectangle2(ExpGetGlobalVar_glo_SolarRegion(), out hv_Row, out hv_Column,
                    out hv_Phi, out hv_Length1, out hv_Length2);
                ho_blackArea.Dispose();
                HOperatorSet.GenRectangle2(out ho_blackArea, hv_Row, hv_Column, hv_Phi, hv_Length1, hv_Length2);

                ho_blackArea_erosion.Dispose();
                // Eroding by a circle of radius 200 trims about 200 pixels from each side. For
                // example, half-lengths of 1000 and 800 become roughly 800 and 600.
                HOperatorSet.ErosionCircle(ho_blackArea, out ho_blackArea_erosion, 200);

                HOperatorSet.GrayFeatures(ho_blackArea_erosion, ExpGetGlobalVar_glo_ImageCorrect(), "mean", out hv_feats);
                // Example: with a threshold of 50 and a measured mean of 42, both tests hold, so
                // the failure branch runs. With a threshold of 0, the first test is false and
                // nothing is recorded.
                if ((int)((new HTuple(ExpGetGlobalVar_alg_DoubleSolor_GrayMean().TupleNotEqual(0))).TupleAnd(new HTuple(hv_feats.TupleLess(
                    ExpGetGlobalVar_alg_DoubleSolor_GrayMean())))) != 0)
                {
                    // The eroded region is recorded with a failing result under its own key, while
                    // the gray and length entries are recorded as passing.
                    AT_AddExecRegion(ho_blackArea_erosion, "p_blackArea_erosion", "Channel_2", "黑色检测框腐蚀", "矩形框灰度与与黑片背景图对比小于某阈值", 
                        0, "Region1");
                    AT_AddExecResultBool("p_blackArea_erosion", "结果是否满足BOOL", 0, "固定腐蚀区域检测");
                    AT_AddExecResultBool("p_gray_result", "结果是否满足BOOL", 1, "固定腐蚀区域灰度持");
                    AT_AddExecResultBool("p_length_result", "结果是否满足BOOL", 1, "长度是否合格");
                    hv_isDetectOK = 0;
                }

                ho_blackArea.Dispose();
                ho_blackArea_erosion.Dispose();

                return;
            }
            catch (HalconException HDevExpDefaultException)
            {
                ho_blackArea.Dispose();
                ho_blackArea_erosion.Dispose();
                // hv_feats is reused here to hold the exception data as a tuple. That tuple then
                // goes to the error log, to the ExecStatus entry and to the throw call.
                HDevExpDefaultException.ToHTuple(out hv_feats);
                AT_AddErrorInfor("p_blackArea_erosion", hv_feats);
                AT_AddExecResultBool("ExecStatus", "p_blackArea_erosion", 0, hv_feats);
                AT_ThrowHalconException("p_blackArea_erosion", hv_feats);
                return;
            }

        }




        /// <summary>
        /// The direction flag and the verdict both come from the same count of dark pieces. The
        /// direction global is written before the enable check, so it changes even when detection
        /// is turned off.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [Description("DebugBase，BlackLineIvert_线痕")]
        [SecurityCritical]
        public void DetectBlackLineIvert()
        {
            // Local iconic variables 

            HObject ho_blackArea1;
            HObject ho_blackArea1_erosion;
            HObject ho_blackArea1_RI;
            HObject ho_ImageEmphasize, ho_ImageSobelAmp, ho_ImageByte;
            HObject ho_ImageScaled, ho_ImageMean, ho_RegionDark;
            HObject ho_blackAreaLinvert, ho_blackAreaLinvert_Connect;
            HObject ho_SelectedRegions2;

            // Local control variables 

            HTuple hv_Direction = new HTuple();
            HTuple hv_area1_r;
            HTuple hv_area1_c;
            HTuple hv_area1;
            HTuple hv_Number;
            HTuple hv_ExceptionArg1 = null;

            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out ho_blackArea1);
            HOperatorSet.GenEmptyObj(out ho_blackArea1_erosion);
            HOperatorSet.GenEmptyObj(out ho_blackArea1_RI);
            HOperatorSet.GenEmptyObj(out ho_ImageEmphasize);
            HOperatorSet.GenEmptyObj(out ho_ImageSobelAmp);
            HOperatorSet.GenEmptyObj(out ho_ImageByte);
            HOperatorSet.GenEmptyObj(out ho_ImageScaled);
            HOperatorSet.GenEmptyObj(out ho_ImageMean);
            HOperatorSet.GenEmptyObj(out ho_RegionDark);
            HOperatorSet.GenEmptyObj(out ho_blackAreaLinvert);
            HOperatorSet.GenEmptyObj(out ho_blackAreaLinvert_Connect);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions2);


            try
            {
                //*区域计算
                HOperatorSet.AreaCenter(ExpGetGlobalVar_glo_SolarRegion(), out hv_area1, out hv_area1_r,
                    out hv_area1_c);
                ho_blackArea1.Dispose();
                // The rectangle is centered on the region's centroid at angle 0, with half-lengths
                // 500 and 520, so it is about 1001 by 1041 pixels whatever the region's size. The
                // region's area is returned but not used.
                HOperatorSet.GenRectangle2(out ho_blackArea1, hv_area1_r, hv_area1_c, 0, 500, 520);
                ho_blackArea1_erosion.Dispose();
                // The image is reduced to the full rectangle, but only pixels inside the rectangle
                // shrunk by 5 pixels are counted later. This keeps filter responses along the
                // domain border out of the count.
                HOperatorSet.ErosionCircle(ho_blackArea1, out ho_blackArea1_erosion, 5);
                ho_blackArea1_RI.Dispose();
                HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(), ho_blackArea1, out ho_blackArea1_RI
                    );
                // The display calls act only when an HDevelop window stack is open; otherwise they
                // do nothing.
                if (HDevWindowStack.IsOpen())
                    HOperatorSet.ClearWindow(HDevWindowStack.GetActive());
                if (HDevWindowStack.IsOpen())
                    HOperatorSet.DispObj(ho_blackArea1_RI, HDevWindowStack.GetActive());
                ho_ImageEmphasize.Dispose();
                // Emphasize strengthens line marks, but the comment on the call notes it also picks
                // up interference from the reference. The 5x5 mask and factor 2 set how strong that
                // effect is.
                HOperatorSet.Emphasize(ho_blackArea1_RI, out ho_ImageEmphasize, 5, 5, 2);//线痕优化,增强检测线痕易受基准影响产生干扰
                ho_ImageSobelAmp.Dispose();
                // The Sobel amplitude with a 3x3 mask turns line marks into bright edge responses
                // before they are converted to byte.
                HOperatorSet.SobelAmp(ho_ImageEmphasize, out ho_ImageSobelAmp, "sum_sqrt", 3);
                ho_ImageByte.Dispose();
                HOperatorSet.ConvertImageType(ho_ImageSobelAmp, out ho_ImageByte, "byte");
                ho_ImageScaled.Dispose();
                // Multiplying by 10 stretches weak edges, and the byte range caps the result. For
                // example, 20 becomes 200 and anything from 26 upward saturates at 255.
                HOperatorSet.ScaleImage(ho_ImageByte, out ho_ImageScaled, 10, 0);
                ho_ImageMean.Dispose();
                HOperatorSet.MeanImage(ho_ImageScaled, out ho_ImageMean, 3, 3);
                ho_RegionDark.Dispose();
                // A pixel is kept when it is at least max(0.2 × local deviation, 10) below the
                // mean of its 5-wide, 1-high window. Example: with a mean of 120 and a deviation
                // of 30, the margin is max(6, 10) = 10, so values of 110 or less are kept.
                HOperatorSet.VarThreshold(ho_ImageMean, out ho_RegionDark, 5, 1, 0.2, 10, "dark");
                //*交集计算
                ho_blackAreaLinvert.Dispose();
                HOperatorSet.Intersection(ho_RegionDark, ho_blackArea1_erosion, out ho_blackAreaLinvert);
                ho_blackAreaLinvert_Connect.Dispose();
                HOperatorSet.Connection(ho_blackAreaLinvert, out ho_blackAreaLinvert_Connect);
                ho_SelectedRegions2.Dispose();
                // Pieces smaller than 20 pixels are dropped as specks before counting.
                HOperatorSet.SelectShape(ho_blackAreaLinvert_Connect, out ho_SelectedRegions2, "area", "and", 20, 99999);
                HOperatorSet.CountObj(ho_SelectedRegions2, out hv_Number);
                // Four or more pieces give direction 1, reported as horizontal. Zero to three
                // pieces give direction 0, reported as vertical.
                if ((int)(new HTuple(hv_Number.TupleGreater(3))) != 0)
                {
                    hv_Direction = 1;
                    ExpSetGlobalVar_alg_LineIvert_Direction(hv_Direction);
                    AT_AddExecDataValue("p_blackArea_linvert", "线痕长度", "LineLength", "水平", "方向");
                }
                else
                {
                    hv_Direction = 0;
                    ExpSetGlobalVar_alg_LineIvert_Direction(hv_Direction);
                    AT_AddExecDataValue("p_blackArea_linvert", "线痕长度", "LineLength", "竖直", "方向");
                }
                // When detection is disabled, a passing result is recorded and every object is
                // disposed before the early return. The direction has already been stored by then.
                if ((int)(new HTuple(ExpGetGlobalVar_alg_LineIvert_Enable().TupleLessEqual(0))) != 0)
                {
                    AT_AddExecResultBool("p_blackArea_linvert", "结果是否满足BOOL", 1, "是否开启线痕检测");
                    ho_blackArea1.Dispose();
                    ho_blackArea1_erosion.Dispose();
                    ho_blackArea1_RI.Dispose();
                    ho_ImageEmphasize.Dispose();
                    ho_ImageSobelAmp.Dispose();
                    ho_ImageByte.Dispose();
                    ho_ImageScaled.Dispose();
                    ho_ImageMean.Dispose();
                    ho_RegionDark.Dispose();
                    ho_blackAreaLinvert.Dispose();
                    ho_blackAreaLinvert_Connect.Dispose();
                    ho_SelectedRegions2.Dispose();

                    return;
                }
                // In crosswise mode, many marks (more than three) fail and few (three or fewer)
                // pass. In the other branch the verdicts are reversed: few marks fail and many pass.
                if ((int)(ExpGetGlobalVar_alg_LineIvert_IsCrosswise()) != 0)
                {
                    //*倾斜型高度检测
                    if ((int)(new HTuple(hv_Number.TupleGreater(3))) != 0)
                    {
                        // The outer tests together cover every count, so a verdict is always
                        // recorded. In every branch the same two regions are attached, and only
                        // the boolean differs.
                        AT_AddExecResultBool("p_blackArea_linvert", "结果是否满足BOOL", 0, "线痕检测");
                        // Channel_2 receives the whole dark-threshold result, which is not clipped
                        // to the rectangle. Channel_1 receives only the counted pieces.
                        AT_AddExecRegion(ho_RegionDark, "p_blackArea_linvert", "Channel_2", "线痕检测区域",
                            "倾斜型个数", 0, "Region1");
                        AT_AddExecRegion(ho_SelectedRegions2, "p_blackArea_linvert", "Channel_1", "灰度均值检测区域",
                            "倾斜型", 0, "Region1");
                    }
                    else if ((int)(new HTuple(hv_Number.TupleLessEqual(3))) != 0)
                    {
                        AT_AddExecResultBool("p_blackArea_linvert", "结果是否满足BOOL", 1, "线痕检测");
                        AT_AddExecRegion(ho_RegionDark, "p_blackArea_linvert", "Channel_2", "线痕检测区域",
                            "倾斜型个数", 0, "Region1");
                        AT_AddExecRegion(ho_SelectedRegions2, "p_blackArea_linvert", "Channel_1", "灰度均值检测区域",
                            "倾斜型", 0, "Region1");
                    }
                }
                else if ((int)(new HTuple(hv_Number.TupleLessEqual(3))) != 0)
                {
                    AT_AddExecResultBool("p_blackArea_linvert", "结果是否满足BOOL", 0, "线痕检测");
                    AT_AddExecRegion(ho_RegionDark, "p_blackArea_linvert", "Channel_2", "线痕检测区域",
                        "倾斜型个数", 0, "Region1");
                    AT_AddExecRegion(ho_SelectedRegions2, "p_blackArea_linvert", "Channel_1", "灰度均值检测区域",
                        "倾斜型", 0, "Region1");
                }
                else if ((int)(new HTuple(hv_Number.TupleGreater(3))) != 0)
                {
                    AT_AddExecResultBool("p_blackArea_linvert", "结果是否满足BOOL", 1, "线痕检测");
                    AT_AddExecRegion(ho_RegionDark, "p_blackArea_linvert", "Channel_2", "线痕检测区域",
                        "倾斜型个数", 0, "Region1");
                    AT_AddExecRegion(ho_SelectedRegions2, "p_blackArea_linvert", "Channel_1", "灰度均值检测区域",
                        "倾斜型", 0, "Region1");
                }

                // Each of the twelve iconic objects is released on the normal exit path, as it is
                // on the early-return and exception paths.
                ho_blackArea1.Dispose();
                ho_blackArea1_erosion.Dispose();
                ho_blackArea1_RI.Dispose();
                ho_ImageEmphasize.Dispose();
                ho_ImageSobelAmp.Dispose();
                ho_ImageByte.Dispose();
                ho_ImageScaled.Dispose();
                ho_ImageMean.Dispose();
                ho_RegionDark.Dispose();
                ho_blackAreaLinvert.Dispose();
                ho_blackAreaLinvert_Connect.Dispose();
                ho_SelectedRegions2.Dispose();

                return;
            }
            catch (HalconException HDevExpDefaultException)
            {
                ho_blackArea1.Dispose();
                ho_blackArea1_erosion.Dispose();
                ho_blackArea1_RI.Dispose();
                ho_ImageEmphasize.Dispose();
                ho_ImageSobelAmp.Dispose();
                ho_ImageByte.Dispose();
                ho_ImageScaled.Dispose();
                ho_ImageMean.Dispose();
                ho_RegionDark.Dispose();
                ho_blackAreaLinvert.Dispose();
                ho_blackAreaLinvert_Connect.Dispose();
                ho_SelectedRegions2.Dispose();

                // The exception is converted to a tuple, which is used for the error entry, for a
                // failed ExecStatus result and for the throw call, in that order.
                HDevExpDefaultException.ToHTuple(out hv_ExceptionArg1);
                AT_AddErrorInfor("p_blackArea_linvert", hv_ExceptionArg1);
                AT_AddExecResultBool("ExecStatus", "p_blackArea_linvert", 0, hv_ExceptionArg1);
                AT_ThrowHalconException("p_blackArea_linvert", hv_ExceptionArg1);
                return;
            }

        }
    }

    #endregion
}
