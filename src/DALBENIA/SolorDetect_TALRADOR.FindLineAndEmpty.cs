/*
 * Finds a straight edge and checks for an empty slot, using HALCON. FindLine places calipers along
 * a given segment with a metrology model and collects the edge points they find. It takes its line
 * from the metrology result with the highest inlier ratio, or, if no instance is found, from a
 * robust fit of the collected points by pts_to_best_line. DetectEmpty works separately on the
 * global image and ROI: it measures how much of the ROI is near-white and flags the slot as empty
 * when that share exceeds 0.8.
 */
using System.Windows.Forms;
using System.ComponentModel;
using HalconDotNet;
using ATvision_AI;
using ClassBase;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        #region -----空片

        /// <summary>
        /// 单线测量
        /// </summary>
        public void FindLine(HObject ho_Image, out HObject ho_Line, HTuple hv_RowStart,
            HTuple hv_ColStart, HTuple hv_RowEnd, HTuple hv_ColEnd, HTuple hv_Height, HTuple hv_Polarity,
            HTuple hv_Select, HTuple hv_Threshold, HTuple hv_PiontNum, HTuple hv_Priority,
            out HTuple hv_Rows, out HTuple hv_Cols, out HTuple hv_Row1, out HTuple hv_Col1,
            out HTuple hv_Row2, out HTuple hv_Col2)
        {
            // Local iconic variables 

            HObject ho_Line2, ho_Border = null, ho_Arc;
            // Local control variables 

            HTuple hv_MetrologyHandle = new HTuple(), hv_Width = new HTuple();
            HTuple hv_Height1 = new HTuple(), hv_Index = new HTuple();
            HTuple hv_NumPoints = new HTuple();
            HTuple hv_InlierRatio = new HTuple(), hv_InstanceRows = new HTuple();
            HTuple hv_InstanceCols = new HTuple();
            HTuple hv_index1 = new HTuple(), hv_index2 = new HTuple();
            // Initialize local and output iconic variables 

            HOperatorSet.GenEmptyObj(out ho_Line);
            // Each iconic output starts as an empty object, so the Dispose calls before later
            // reassignments and at the end are always valid.
            HOperatorSet.GenEmptyObj(out ho_Border);
            HOperatorSet.GenEmptyObj(out ho_Arc);
            HOperatorSet.GenEmptyObj(out ho_Line2);
            /*
            : 算子功能：基于卡尺量测获取目标点。
            * 和find_line 算子相比，该算子可获得一个支持点数更多的集合，因此在计算直线时更稳定可靠
            */
            //generate calipers along the first region
            HOperatorSet.CreateMetrologyModel(out hv_MetrologyHandle);
            // The model is given the image size so it can prepare its calipers for this resolution
            // before it is applied.
            HOperatorSet.GetImageSize(ho_Image, out hv_Width, out hv_Height1);
            HOperatorSet.SetMetrologyModelImageSize(hv_MetrologyHandle, hv_Width, hv_Height1);



            // The caliper size, sigma and threshold passed here are replaced by the
            // SetMetrologyObjectParam calls that follow, which apply to "all" objects.
            HOperatorSet.AddMetrologyObjectLineMeasure(hv_MetrologyHandle, hv_RowStart,
                hv_ColStart, hv_RowEnd, hv_ColEnd, 3, 3, 1, 10, new HTuple(),
                new HTuple(), out hv_Index);
            // measure_length1 is half the caliper length across the line, so hv_Height = 20
            // searches 20 pixels on each side of the segment.
            HOperatorSet.SetMetrologyObjectParam(hv_MetrologyHandle, "all", "measure_length1",
                hv_Height);
            HOperatorSet.SetMetrologyObjectParam(hv_MetrologyHandle, "all", "measure_sigma",
                1);
            // hv_PiontNum sets how many calipers are spread along the segment, which is the most
            // edge points one run can return.
            HOperatorSet.SetMetrologyObjectParam(hv_MetrologyHandle, "all", "num_measures",
                hv_PiontNum);
            HOperatorSet.SetMetrologyObjectParam(hv_MetrologyHandle, "all", "measure_threshold",
                1);

            HOperatorSet.SetMetrologyObjectParam(hv_MetrologyHandle, "all", "min_score",
                hv_Threshold);
            HOperatorSet.SetMetrologyObjectParam(hv_MetrologyHandle, "all", "measure_select",
                hv_Select);
            HOperatorSet.SetMetrologyObjectParam(hv_MetrologyHandle, "all", "measure_transition",
                hv_Polarity);
            // A fixed RANSAC seed gives the same fit on every run for the same image and settings.
            HOperatorSet.SetMetrologyObjectParam(hv_MetrologyHandle, "all", "rand_seed",
                "42");
            HOperatorSet.SetMetrologyObjectParam(hv_MetrologyHandle, "all", "min_score",
                0.6);
            HOperatorSet.SetMetrologyObjectParam(hv_MetrologyHandle, "all", "iterations",
                40);

            HOperatorSet.ApplyMetrologyModel(ho_Image, hv_MetrologyHandle);
            ho_Border.Dispose();
            // hv_Rows and hv_Cols receive every edge point the calipers found, and the caliper
            // regions go to ho_Border.
            HOperatorSet.GetMetrologyObjectMeasures(out ho_Border, hv_MetrologyHandle,
                "all", "all", out hv_Rows, out hv_Cols);

            ho_Line2.Dispose();
            HOperatorSet.GenCrossContourXld(out ho_Line2, hv_Rows, hv_Cols, 8, 0);
            ho_Line.Dispose();
            // This first robust fit of the raw points yields a line and endpoints even if the
            // metrology step gives no instance; later steps may replace them.
            pts_to_best_line(out ho_Line, hv_Rows, hv_Cols, 4, out hv_Row1,
                out hv_Col1, out hv_Row2, out hv_Col2);
            //全部测量点


            //Results of last operations are searched for false positives
            HOperatorSet.GetMetrologyObjectResult(hv_MetrologyHandle, "all", "all",
                "result_type", "inlier_ratio", out hv_InlierRatio);
            HOperatorSet.GetMetrologyObjectResult(hv_MetrologyHandle, "all", "all",
                "result_type", "instance_rows", out hv_InstanceRows);
            HOperatorSet.GetMetrologyObjectResult(hv_MetrologyHandle, "all", "all",
                "result_type", "instance_cols", out hv_InstanceCols);
            // The sort is ascending, so the last index refers to the instance with the highest
            // inlier ratio; ratios [0.7, 0.9] give index1 = [0, 1] and index2 = 1.
            HOperatorSet.TupleSortIndex(hv_InlierRatio, out hv_index1);
            hv_index2 = (new HTuple(hv_index1.TupleLength())) - 1;
            // With no instances, index2 is -1 and ho_Line keeps the fit from pts_to_best_line.
            if ((int)(new HTuple(hv_index2.TupleGreaterEqual(0))) != 0)
            {
                ho_Line.Dispose();
                HOperatorSet.GetMetrologyObjectResultContour(out ho_Line, hv_MetrologyHandle,
                    "all", hv_index1.TupleSelect(hv_index2), 1.5);
            }
            //好的拟合


            if ((int)(new HTuple((new HTuple(hv_InstanceRows.TupleLength())).TupleNotEqual(
                0))) != 0)
            {
                // In this branch hv_Rows and hv_Cols are overwritten with the points of the chosen
                // result contour, and its first and last points become the endpoints.
                HOperatorSet.GetContourXld(ho_Line, out hv_Rows, out hv_Cols);
                hv_Row1 = hv_Rows.TupleSelect(0);
                hv_Col1 = hv_Cols.TupleSelect(0);
                HOperatorSet.TupleLength(hv_Rows, out hv_NumPoints);
                hv_Row2 = hv_Rows.TupleSelect(hv_NumPoints - 1);
                hv_Col2 = hv_Cols.TupleSelect(hv_NumPoints - 1);
            }
            //如果找不到合适的直线，则计算较强的目标点的最小二乘直线。中间的点
            else
            {
                ho_Line.Dispose();
                // Fallback with the raw caliper points; fewer than 4 points give an empty line and
                // zero endpoints.
                pts_to_best_line(out ho_Line, hv_Rows, hv_Cols, 4, out hv_Row1,
                    out hv_Col1, out hv_Row2, out hv_Col2);
            }

            // The handle is freed only here, so an exception in an earlier operator leaves it
            // allocated.
            HOperatorSet.ClearMetrologyModel(hv_MetrologyHandle);

            ho_Border.Dispose();
            ho_Arc.Dispose();
            ho_Line2.Dispose();

            return;
        }

        /// <summary>
        ///用最小二乘方法拟合直线
        /// </summary>
        public void pts_to_best_line(out HObject ho_Line, HTuple hv_Rows, HTuple hv_Cols,
            HTuple hv_ActiveNum, out HTuple hv_Row1, out HTuple hv_Column1, out HTuple hv_Row2,
            out HTuple hv_Column2)
        {
            // Local iconic variables 

            HObject ho_Contour = null;


            // Local control variables 

            HTuple hv_Number = new HTuple(), hv_Nx = new HTuple();
            // hv_Dist holds the fit's distance output; it is empty when the fit gives no line.
            HTuple hv_Ny = new HTuple(), hv_Dist = new HTuple(), hv_Length = new HTuple();

            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out ho_Line);
            HOperatorSet.GenEmptyObj(out ho_Contour);
            //       已知轮廓点Rows和Cols的坐标
            //       通过拟合提取到最佳的轮廓线
            //       返回最佳的两点值:Row1, Column1, Row2, Column2
            hv_Row1 = 0;
            // The endpoints default to zero and are returned unchanged when there are too few
            // points to fit.
            hv_Column1 = 0;
            hv_Row2 = 0;
            hv_Column2 = 0;
            ho_Line.Dispose();
            // ho_Line is rebuilt as an empty object so callers get a valid, empty line when no fit
            // happens.
            HOperatorSet.GenEmptyObj(out ho_Line);
            HOperatorSet.TupleLength(hv_Cols, out hv_Number);
            // The fit runs only with at least hv_ActiveNum points and hv_ActiveNum above 1; for
            // example, 3 points with hv_ActiveNum = 4 skip the fit.
            if ((int)((new HTuple(hv_Number.TupleGreaterEqual(hv_ActiveNum))).TupleAnd(
                new HTuple(hv_ActiveNum.TupleGreater(1)))) != 0)
            {
                ho_Contour.Dispose();
                HOperatorSet.GenContourPolygonXld(out ho_Contour, hv_Rows, hv_Cols);
                // A Tukey fit lowers the weight of outlier points over 5 iterations with clipping
                // factor 2; -1 uses all points and 0 clips none at the ends.
                HOperatorSet.FitLineContourXld(ho_Contour, "tukey", -1, 0, 5, 2, out hv_Row1,
                    out hv_Column1, out hv_Row2, out hv_Column2, out hv_Nx, out hv_Ny, out hv_Dist);
                HOperatorSet.TupleLength(hv_Dist, out hv_Length);
                // An empty result means no line was fitted, so the method returns with ho_Line
                // still empty.
                if ((int)(new HTuple(hv_Length.TupleLess(1))) != 0)
                {
                    ho_Contour.Dispose();

                    return;
                }
                ho_Line.Dispose();
                // The line is a two-point polygon joining the fitted endpoints.
                HOperatorSet.GenContourPolygonXld(out ho_Line, hv_Row1.TupleConcat(hv_Row2),
                    hv_Column1.TupleConcat(hv_Column2));
            }
            ho_Contour.Dispose();

            return;
        }

        /// <summary>
        /// 空片检测，无片亮度高
        /// </summary>
        [Description("DebugBase，Empty_空片")]
        public void DetectEmpty(out HTuple hv_IsGoon)
        {
            // Local iconic variables 

            HObject ho_Rectangle, ho_ImageReduced, ho_Region, ho_ValiRegion;


            // Local control variables 

            HTuple hv_Area = new HTuple(), hv_Row = new HTuple();
            HTuple hv_Column = new HTuple(), hv_Area1 = new HTuple();
            HTuple hv_Row1 = new HTuple(), hv_Column1 = new HTuple();
            HTuple hv_Ratio = new HTuple(), hv_RatioMax = new HTuple();
            HTuple hv_ErrInfo = null, hv_TestTime = null;
            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out ho_Rectangle);
            HOperatorSet.GenEmptyObj(out ho_ImageReduced);
            HOperatorSet.GenEmptyObj(out ho_Region);
            HOperatorSet.GenEmptyObj(out ho_ValiRegion);
            hv_IsGoon = new HTuple();

            try
            {
                //函数开始统计时间
                try
                {
                    // IsGoon starts at 1 so processing continues unless the brightness test sets
                    // it to 0.
                    hv_IsGoon = 1;
                    AT_CountSecondsStart("DebugBase，Empty_空片");

                    ho_Rectangle.Dispose();
                    HOperatorSet.GenRectangle1(out ho_Rectangle, ExpGetGlobalVar_alg_ROI_LeftX(),
                        ExpGetGlobalVar_alg_ROI_LeftY(), ExpGetGlobalVar_alg_ROI_RightX(), ExpGetGlobalVar_alg_ROI_RightY());
                    ho_ImageReduced.Dispose();
                    HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_Image(), ho_Rectangle, out ho_ImageReduced);
                    ho_Region.Dispose();
                    // Pixels from 230 to 255 count as bright, since an empty slot shows a high
                    // gray level.
                    HOperatorSet.Threshold(ho_ImageReduced, out ho_Region, 230, 255);
                    AT_AddExecRegion(ho_Region, "DebugBase，Empty_空片", "", "red", 1, "fill", 1);
                    HOperatorSet.AreaCenter(ho_Region, out hv_Area, out hv_Row, out hv_Column);

                    ho_ValiRegion.Dispose();
                    // The reduced image's domain is the ROI rectangle, so hv_Area1 is the ROI area
                    // used as the denominator.
                    HOperatorSet.GetDomain(ho_ImageReduced, out ho_ValiRegion);
                    HOperatorSet.AreaCenter(ho_ValiRegion, out hv_Area1, out hv_Row1, out hv_Column1);

                    // Both areas are multiplied by 1.0 because HALCON divides two integers as
                    // integers, which would give 0 for any partial share.
                    HOperatorSet.TupleDiv(hv_Area * 1.0, hv_Area1 * 1.0, out hv_Ratio);
                    hv_RatioMax = 0.8;

                    // For example, 450000 bright pixels in a 500000-pixel ROI give 0.9 > 0.8, so
                    // the slot is reported empty and IsGoon becomes 0.
                    if ((int)(new HTuple(hv_Ratio.TupleGreater(hv_RatioMax))) != 0)
                    {
                        AT_AddExecResultBool("空片漏检", "当前亮度值超过设定阈值", 1, "");
                        hv_IsGoon = 0;
                    }
                    if ((int)(new HTuple(hv_IsGoon.TupleEqual(0))) != 0)
                    {
                        // With an empty slot, the four other inspection results are also set to 1.
                        AT_AddExecResultBool("划痕过杀", "", 1, "");
                        AT_AddExecResultBool("缺角过杀", "", 1, "");
                        AT_AddExecResultBool("缺孔过杀", "", 1, "");
                        AT_AddExecResultBool("开关槽宽度", "", 1, "");
                    }
                }
                catch (HalconException HDevExpDefaultException1)
                {
                    // A HALCON error is logged and recorded as a 0 result for the empty check,
                    // then passed on through AT_ThrowHalconException.
                    HDevExpDefaultException1.ToHTuple(out hv_ErrInfo);
                    AT_AddErrorInfor("DebugBase，Empty_空片", hv_ErrInfo);
                    AT_AddExecResultBool("空片漏检", hv_ErrInfo, 0, hv_ErrInfo);
                    AT_ThrowHalconException("DebugBase，Empty_空片", hv_ErrInfo);
                }
                //函数结束统计时间
                AT_CountSecondsStop("DebugBase，Empty_空片", ref hv_TestTime);
                AT_AddTestInfo("DebugBase，Empty_空片", hv_TestTime);
                ho_Rectangle.Dispose();
                ho_ImageReduced.Dispose();
                ho_Region.Dispose();
                ho_ValiRegion.Dispose();

                return;
            }
            catch (HalconException HDevExpDefaultException)
            {
                // On an error from the outer block, the region objects are disposed before the
                // exception is rethrown.
                ho_Rectangle.Dispose();
                ho_ImageReduced.Dispose();
                ho_Region.Dispose();
                ho_ValiRegion.Dispose();

                throw HDevExpDefaultException;
            }
        }

        #endregion
    }
}
