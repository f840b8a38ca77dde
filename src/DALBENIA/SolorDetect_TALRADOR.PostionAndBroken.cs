/*
 * Two region checks read their inputs through the ExpGetGlobalVar_ getters and record results
 * through the AT_ helpers. DetectPostion takes a 10-pixel band along the inner edge of the ROI
 * rectangle and thresholds the global image. It fills and splits the result into blobs, keeps the
 * large tall ones, and counts the pieces of them that lie in the band. DetectBroken shrinks the
 * model region, subtracts the actual solar region, and keeps the left-over chips that are large
 * enough in pixels. The pixel limits come from the configured sizes divided by the base scale.
 * Both methods time themselves, record and rethrow Halcon errors, and dispose their iconic objects
 * after the work and again in an outer catch.
 */
#region using
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Runtime.CompilerServices;
using HalconDotNet;
using ClassBase;
using ATAiData;
#endregion

namespace DALBENIA
{
    /// <summary>
    /// 正片版本
    /// </summary>
    public partial class SolorDetect_TALRADOR : ClassBase.ImgProcessBase
    {
        /// <summary>
        /// DebugBase，ROI边缘带检测
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical, MethodImpl(MethodImplOptions.NoInlining)]
        public void DetectPostion(out HTuple hv_IsErrors)
        {
            // Local iconic variables 

            HObject hvFilledImage, hvConnectedImage, hvConnectedRegions, hvSelectRegions;
            HObject hv_SelectedRegions, hvInnerRect, hvOuterRect, hvShapeRegions;

            // Local control variables 

            HTuple hvArea, hvRow, hvColumn;
            // Filled only in the inner catch, from the caught exception.
            HTuple hv_ExpErrInfor = new HTuple();
            HTuple hvExecTime = null;

            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out hvInnerRect);
            // Every iconic variable starts as an empty object, so each Dispose call, both before
            // an operator and in the catch blocks, acts on a valid object even if an exception
            // interrupts before that variable is produced.
            HOperatorSet.GenEmptyObj(out hvOuterRect);
            HOperatorSet.GenEmptyObj(out hvSelectRegions);
            HOperatorSet.GenEmptyObj(out hvConnectedRegions);
            HOperatorSet.GenEmptyObj(out hvFilledImage);
            HOperatorSet.GenEmptyObj(out hvConnectedImage);
            HOperatorSet.GenEmptyObj(out hvShapeRegions);
            HOperatorSet.GenEmptyObj(out hv_SelectedRegions);

            // Assigned up front so the out parameter has a value on every path, including flow
            // that continues past the inner catch; in that case the caller gets this empty tuple.
            hv_IsErrors = new HTuple();

            try
            {
                // Paired with AT_CountSecondsStop under the same name further down.
                AT_CountSecondsStart("DetectPostion");
                try
                {
                    hvInnerRect.Dispose();
                    // GenRectangle1 takes row1, column1, row2, column2, so the getters are passed
                    // in that order, each moved 10 pixels inward. For example, corners 100, 50,
                    // 900, 700 give an inner rectangle of 110, 60, 890, 690.
                    HOperatorSet.GenRectangle1(out hvInnerRect, ExpGetGlobalVar_alg_ROI_LeftX() + 10,
                        ExpGetGlobalVar_alg_ROI_LeftY() + 10, ExpGetGlobalVar_alg_ROI_RightX() - 10,
                        ExpGetGlobalVar_alg_ROI_RightY() - 10);
                    hvOuterRect.Dispose();
                    HOperatorSet.GenRectangle1(out hvOuterRect, ExpGetGlobalVar_alg_ROI_LeftX(),
                        ExpGetGlobalVar_alg_ROI_LeftY(), ExpGetGlobalVar_alg_ROI_RightX(),
                        ExpGetGlobalVar_alg_ROI_RightY());
                    hvSelectRegions.Dispose();
                    // Outer minus inner leaves a frame 10 pixels wide just inside the ROI
                    // boundary; this is the only area searched.
                    HOperatorSet.Difference(hvOuterRect, hvInnerRect, out hvSelectRegions);
                    hvConnectedRegions.Dispose();
                    // Keeps pixels with grey values from 20 to 150 inclusive.
                    HOperatorSet.Threshold(ExpGetGlobalVar_glo_Image(), out hvConnectedRegions, 20, 150);
                    hvFilledImage.Dispose();
                    // Filling holes makes enclosed gaps count toward each blob's area before the
                    // size filter.
                    HOperatorSet.FillUp(hvConnectedRegions, out hvFilledImage);
                    hvConnectedImage.Dispose();
                    // Splits the filled region into one region per connected blob so each can be
                    // filtered on its own.
                    HOperatorSet.Connection(hvFilledImage, out hvConnectedImage);

                    //选择筛选出连通本体
                    hvShapeRegions.Dispose();
                    // A blob is kept only if both hold: area from 100000 to 9999999 and height
                    // from 200 to 10000 pixels.
                    HOperatorSet.SelectShape(hvConnectedImage, out hvShapeRegions, new HTuple("area").TupleConcat("height"), "and",
                        new HTuple(100000).TupleConcat(200), new HTuple(9999999).TupleConcat(10000));
                    hv_SelectedRegions.Dispose();
                    // Cuts each kept blob down to the part that lies in the edge frame, giving one
                    // piece per blob.
                    HOperatorSet.Intersection(hvShapeRegions, hvSelectRegions, out hv_SelectedRegions);
                    // A blob that does not reach the band leaves an empty piece; only the pieces
                    // of more than 1000 pixels in the band are kept, whatever their order.
                    {
                        HObject ExpTmpOutVar_0;
                        HOperatorSet.SelectShape(hv_SelectedRegions, out ExpTmpOutVar_0, "area", "and", 1001, 99999999);
                        hv_SelectedRegions.Dispose();
                        hv_SelectedRegions = ExpTmpOutVar_0;
                    }

                    HOperatorSet.AreaCenter(hv_SelectedRegions, out hvArea, out hvRow, out hvColumn);
                    // The out parameter receives the number of such pieces, not a yes/no flag, so
                    // the caller gets 0 when nothing lies in the band.
                    HOperatorSet.CountObj(hv_SelectedRegions, out hv_IsErrors);
                    // Any such piece is a defect and fails the wafer (verdict 0).
                    if (new HTuple(hv_IsErrors.TupleGreater(0)) != 0)
                    {
                        // Shows the offending pieces as a red filled region under the "err-dust"
                        // label.
                        AT_AddExecRegion(hv_SelectedRegions, "DetectPostion", "err-dust", "red", "fill", 1, "defect");
                        AT_AddExecResultBool("DetectPostion", "err-dust", 0, "defect");
                    }
                }
                catch (HalconException toExp)
                {
                    // The exception is converted to a tuple, logged, recorded as a failed
                    // "result-cal" entry, then passed on through AT_ThrowHalconException.
                    toExp.ToHTuple(out hv_ExpErrInfor);
                    AT_AddErrorInfor("DetectPostion", hv_ExpErrInfor);
                    AT_AddExecResultBool("result-cal", "DetectPostion", 0, hv_ExpErrInfor);
                    AT_ThrowHalconException("DetectPostion", hv_ExpErrInfor);
                }

                // Reached when the inner try completes or when the inner catch returns without
                // throwing.
                AT_CountSecondsStop("DetectPostion", ref hvExecTime);
                AT_AddTestInfo("DetectPostion", hvExecTime);
                // Releases all iconic objects on the normal path; the outer catch does the same
                // before rethrowing.
                hvInnerRect.Dispose();
                hvOuterRect.Dispose();
                hvSelectRegions.Dispose();
                hvConnectedRegions.Dispose();
                hvFilledImage.Dispose();
                hvConnectedImage.Dispose();
                hvShapeRegions.Dispose();
                hv_SelectedRegions.Dispose();

            }
            catch (HalconException HDevExpDefaultException)
            {
                // Cleanup for a Halcon exception that escapes the inner block, followed by a
                // rethrow to the caller.
                hvInnerRect.Dispose();
                hvOuterRect.Dispose();
                hvSelectRegions.Dispose();
                hvConnectedRegions.Dispose();
                hvFilledImage.Dispose();
                hvConnectedImage.Dispose();
                hvShapeRegions.Dispose();
                hv_SelectedRegions.Dispose();
                throw HDevExpDefaultException;
            }
        }

        #region 检测
       

        [HandleProcessCorruptedStateExceptions, SecurityCritical, MethodImpl(MethodImplOptions.NoInlining),
         Description("DebugBase，Broken_破片检测")]
        public void DetectBroken()
        {
            // Local iconic variables 

            HObject hvErosionImage, hvImage, hvSelectRegions, hvConnectedRegions, hvConnectedImage, hvUnionRegion,
                hvExpImg;

            // Local control variables 

            HTuple hvDepthPixels, hvWidthPixels, hvArea, hvRow, hvColumn, hvAreaRegion, hvRowRegion, hvColumnRegion, hvValueWidthPixels, hvValueDepthPixels;
            HTuple hvExecTime = null;

            // Initialize local and output iconic variables 

            HOperatorSet.GenEmptyObj(out hvErosionImage);
            HOperatorSet.GenEmptyObj(out hvImage);
            HOperatorSet.GenEmptyObj(out hvConnectedImage);
            HOperatorSet.GenEmptyObj(out hvSelectRegions);
            HOperatorSet.GenEmptyObj(out hvConnectedRegions);
            HOperatorSet.GenEmptyObj(out hvUnionRegion);
            HOperatorSet.GenEmptyObj(out hvExpImg);

            try
            {
                AT_CountSecondsStart("DetectBroken");
                try
                {

                    // When the check is disabled (enable value 0 or less), a pass is recorded
                    // ("broken" = 1), the objects are released and the method returns at once.
                    if (new HTuple(ExpGetGlobalVar_alg_Broken_Enable().TupleLessEqual(0)) != 0)
                    {
                        AT_AddExecResultBool("DetectBroken", "broken", 1, "defect");
                        hvErosionImage.Dispose();
                        hvImage.Dispose();
                        hvConnectedImage.Dispose();
                        hvSelectRegions.Dispose();
                        hvConnectedRegions.Dispose();
                        hvUnionRegion.Dispose();
                        hvExpImg.Dispose();
                        return;
                    }

                    // Converts the configured sizes to pixels; for example a depth of 500 with a
                    // scale of 5 gives 100 pixels.
                    hvDepthPixels = ExpGetGlobalVar_alg_Broken_Depth() / ExpGetGlobalVar_alg_Base_Scale();
                    hvWidthPixels = ExpGetGlobalVar_alg_Broken_Width() / ExpGetGlobalVar_alg_Base_Scale();
                    hvErosionImage.Dispose();
                    // Shrinking the model region by the configured radius means only gaps deeper
                    // than that radius inside the model outline survive the subtraction below.
                    HOperatorSet.ErosionCircle(ExpGetGlobalVar_glo_RegionSolarModel(), out hvErosionImage, ExpGetGlobalVar_alg_Broken_Ero());
                    HOperatorSet.AreaCenter(hvErosionImage, out hvArea, out hvRow, out hvColumn);
                    hvImage.Dispose();
                    HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(), hvErosionImage, out hvImage);
                    hvConnectedImage.Dispose();
                    // Erosion of the model region minus the actual solar region leaves the parts
                    // the model expects but the cell lacks, which are the candidate chips. They are
                    // split into one region per chip, so each is filtered and measured alone.
                    HOperatorSet.Difference(hvErosionImage, ExpGetGlobalVar_glo_SolarRegion(), out hvConnectedImage);
                    {
                        HObject ExpTmpOutVar_0;
                        HOperatorSet.Connection(hvConnectedImage, out ExpTmpOutVar_0);
                        hvConnectedImage.Dispose();
                        hvConnectedImage = ExpTmpOutVar_0;
                    }
                    hvSelectRegions.Dispose();
                    // The area-filtered result is not used further. The shape check below reads
                    // the unfiltered chips.
                    HOperatorSet.SelectShape(hvConnectedImage, out hvSelectRegions, "area", "and", 5, 99999999); // 噪声   
                    // The height limit is the converted width and the width limit is the converted
                    // depth; each upper bound is 99999.
                    hvConnectedRegions.Dispose();
                    // A chip counts when it is at least the width in pixels high and the depth in
                    // pixels wide.
                    HOperatorSet.SelectShape(hvConnectedImage, out hvConnectedRegions, new HTuple("height").TupleConcat("width"), "and",
                        hvWidthPixels.TupleConcat(hvDepthPixels), new HTuple(99999).TupleConcat(99999));
                    hvUnionRegion.Dispose();
                    // Merges all accepted chips into one region so a single area check and a
                    // single display region cover them.
                    HOperatorSet.Union1(hvConnectedRegions, out hvUnionRegion);
                    hvExpImg.Dispose();
                    // Grows the merged region by 2 pixels; this grown region is what is checked
                    // and drawn.
                    HOperatorSet.DilationCircle(hvUnionRegion, out hvExpImg, 2);
                    HOperatorSet.AreaCenter(hvExpImg, out hvAreaRegion, out hvRowRegion, out hvColumnRegion);
                    // With no accepted chips the union is empty, its area is 0, and the else
                    // branch records a pass.
                    if (new HTuple(hvAreaRegion.TupleGreater(0)) != 0)
                    {
                        HOperatorSet.RegionFeatures(hvConnectedRegions, "height", out hvValueWidthPixels);
                        HOperatorSet.RegionFeatures(hvConnectedRegions, "width", out hvValueDepthPixels);
                        // Reports the smallest height and the smallest width among the chips,
                        // converted back by the scale. For example, a minimum height of 40 pixels
                        // with a scale of 5 is reported as 200.
                        AT_AddExecDataValue("DetectBroken", "height", "value", hvValueWidthPixels.TupleMin() * ExpGetGlobalVar_alg_Base_Scale(), "um");
                        AT_AddExecDataValue("DetectBroken", "width", "value", hvValueDepthPixels.TupleMin() * ExpGetGlobalVar_alg_Base_Scale(), "um");
                        // The "broken" flag is 0 when chips are found and 1 when none are.
                        AT_AddExecResultBool("DetectBroken", "broken", 0, "defect");
                        // Displays the grown chip region as a red fill labelled "err-broken".
                        AT_AddExecRegion(hvExpImg, "DetectBroken", "err-broken", "red", "fill", 0, "err-broken");
                    }
                    else
                    {
                        AT_AddExecResultBool("DetectBroken", "broken", 1, "defect");
                    }

                }
                catch (HalconException toExp)
                {
                    // The same error handling as in DetectPostion: log, record a failed
                    // "result-cal" entry, then hand over to AT_ThrowHalconException.
                    toExp.ToHTuple(out HTuple hv_ExpErrInfor);
                    AT_AddErrorInfor("DetectBroken", hv_ExpErrInfor);
                    AT_AddExecResultBool("result-cal", "DetectBroken", 0, hv_ExpErrInfor);
                    AT_ThrowHalconException("DetectBroken", hv_ExpErrInfor);
                }
                
                // Timing is recorded only when the inner block ends without an early return or an
                // escaping exception.
                AT_CountSecondsStop("DetectBroken", ref hvExecTime);
                AT_AddTestInfo("DetectBroken", hvExecTime);
                hvErosionImage.Dispose();
                hvImage.Dispose();
                hvConnectedImage.Dispose();
                hvSelectRegions.Dispose();
                hvConnectedRegions.Dispose();
                hvUnionRegion.Dispose();
                hvExpImg.Dispose();
            }
            catch (HalconException HDevExpDefaultException)
            {
                // Releases every iconic object before the Halcon exception is rethrown.
                hvErosionImage.Dispose();
                hvImage.Dispose();
                hvConnectedImage.Dispose();
                hvSelectRegions.Dispose();
                hvConnectedRegions.Dispose();
                hvUnionRegion.Dispose();
                hvExpImg.Dispose();
                throw HDevExpDefaultException;
            }
        }
        #endregion
    }
}
