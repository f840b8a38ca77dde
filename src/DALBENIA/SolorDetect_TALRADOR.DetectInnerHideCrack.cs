/*
 * Searches the image from ExpGetGlobalVar_glo_ImageCorrect for thin dark diagonal streaks inside
 * an eroded copy of glo_SolarRegion, and reports them through the AT_Add* result calls. A Gaussian
 * derivative is contrast-stretched and emphasized, and two 5x5 diagonal line structuring elements
 * pick out dark lines by gray bottom-hat. Gray opening then keeps the responses that run along
 * those diagonals. A two-pass threshold, whose second offset depends on the region count of the
 * first pass, yields the crack regions. Inputs and parameters come from global variables through
 * the Exp accessors, and alg_InnerHide_Ero is written just before it is read. Each HObject is
 * created empty up front and disposed on the early return, the normal return and the
 * HalconException path.
 */
using ClassBase;
using HalconDotNet;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows.Forms;
using ATAiData;

namespace DALBENIA
{
    /// <summary>
    /// 硅材料检测算法
    /// </summary>
    public partial class SolorDetect_TALRADOR : ClassBase.ImgProcessBase
    {
        /// <summary>
        /// DebugBase，InnerHideCrack_内部隐裂
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        [Description("DebugBase，InnerHideCrack_内部隐裂")]
        public void DetectInnerHideCrack()
        {
            //Halcon变量
            HObject ho_ImageMean = null;
            HObject ho_ImageMean1 = null, ho_ImageMean2, ho_ImageSub;
            HObject ho_BinImg, ho_DarkRegion;
            HObject ho_ImageMean3, ho_ImageMean4, ho_ImageSub1;
            HObject ho_ImageSub2, ho_BinImg1, ho_InnerCrackRegion;
            HObject ho_InnerCrack;
            HObject ho_RegionErosion, ho_ImageScaled, ho_ImageSmooth, ho_ImageEmphasize;
            HObject ho_ImageReduced, ho_SEDiag, ho_SEAntiDiag, ho_BotHatAntiDiag;
            HObject ho_BotHatDiag, ho_ImageAdd, ho_OpeningDiag, ho_OpeningAntiDiag;
            HObject ho_ImageCombined, ho_ConnectedRegions, ho_SelectedRegions, ho_ConnectedCracks;

            // Local control variables 

            HTuple hv_Ero = new HTuple(), hv_AppConfg = new HTuple();
            HTuple hv_Length = new HTuple(), hv_Index = new HTuple();
            HTuple hv_Index1 = new HTuple();
            HTuple hv_Min = new HTuple(), hv_Max = new HTuple();
            HTuple hv_Range = new HTuple();
            HTuple hv_GrayMean = new HTuple(), hv_Deviation = new HTuple();
            HTuple hv_Area = new HTuple(), hv_Row = new HTuple();
            HTuple hv_Column = new HTuple(), hv_Exception = new HTuple();


            //变量初始化
            HOperatorSet.GenEmptyObj(out ho_ImageMean);
            // Each object starts out empty, so the unconditional Dispose calls in each exit path
            // act on a real instance even when the first operator throws.
            HOperatorSet.GenEmptyObj(out ho_ImageMean1);
            HOperatorSet.GenEmptyObj(out ho_ImageMean2);
            HOperatorSet.GenEmptyObj(out ho_ImageSub);
            HOperatorSet.GenEmptyObj(out ho_BinImg);
            HOperatorSet.GenEmptyObj(out ho_DarkRegion);
            HOperatorSet.GenEmptyObj(out ho_ImageMean3);
            HOperatorSet.GenEmptyObj(out ho_ImageMean4);
            HOperatorSet.GenEmptyObj(out ho_ImageSub1);
            HOperatorSet.GenEmptyObj(out ho_ImageSub2);
            HOperatorSet.GenEmptyObj(out ho_BinImg1);
            HOperatorSet.GenEmptyObj(out ho_InnerCrackRegion);
            HOperatorSet.GenEmptyObj(out ho_InnerCrack);
            HOperatorSet.GenEmptyObj(out ho_RegionErosion);
            HOperatorSet.GenEmptyObj(out ho_ImageScaled);
            HOperatorSet.GenEmptyObj(out ho_ImageSmooth);
            HOperatorSet.GenEmptyObj(out ho_ImageEmphasize);
            HOperatorSet.GenEmptyObj(out ho_ImageReduced);
            HOperatorSet.GenEmptyObj(out ho_SEDiag);
            HOperatorSet.GenEmptyObj(out ho_SEAntiDiag);
            HOperatorSet.GenEmptyObj(out ho_BotHatAntiDiag);
            HOperatorSet.GenEmptyObj(out ho_BotHatDiag);
            HOperatorSet.GenEmptyObj(out ho_ImageAdd);
            HOperatorSet.GenEmptyObj(out ho_OpeningDiag);
            HOperatorSet.GenEmptyObj(out ho_OpeningAntiDiag);
            HOperatorSet.GenEmptyObj(out ho_ImageCombined);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions);
            HOperatorSet.GenEmptyObj(out ho_ConnectedCracks);
            try
            {
                // When alg_InnerHide_Enable is 0 or negative, no image operator runs: a result
                // flag of 1 is recorded and the objects are released before returning.
                if ((int)(new HTuple(ExpGetGlobalVar_alg_InnerHide_Enable().TupleLessEqual(
                    0))) != 0)
                {
                    AT_AddExecResultBool(StringTable.StringTable.Get(6604), StringTable.StringTable.Get(8660), 1, StringTable.StringTable.Get(6648));
                    ho_ImageMean.Dispose();
                    ho_ImageMean1.Dispose();
                    ho_ImageMean2.Dispose();
                    ho_ImageSub.Dispose();
                    ho_BinImg.Dispose();
                    ho_DarkRegion.Dispose();
                    ho_ImageMean3.Dispose();
                    ho_ImageMean4.Dispose();
                    ho_ImageSub1.Dispose();
                    ho_ImageSub2.Dispose();
                    ho_BinImg1.Dispose();
                    ho_InnerCrackRegion.Dispose();
                    ho_InnerCrack.Dispose();
                    ho_RegionErosion.Dispose();
                    ho_ImageScaled.Dispose();
                    ho_ImageSmooth.Dispose();
                    ho_ImageEmphasize.Dispose();
                    ho_ImageReduced.Dispose();
                    ho_SEDiag.Dispose();
                    ho_SEAntiDiag.Dispose();
                    ho_BotHatAntiDiag.Dispose();
                    ho_BotHatDiag.Dispose();
                    ho_ImageAdd.Dispose();
                    ho_OpeningDiag.Dispose();
                    ho_OpeningAntiDiag.Dispose();
                    ho_ImageCombined.Dispose();
                    ho_ConnectedRegions.Dispose();
                    ho_SelectedRegions.Dispose();
                    ho_ConnectedCracks.Dispose();

                    return;
                }
                // Each output is disposed right before the operator that rebinds it, because the
                // operator hands back a newly allocated object and the old one would otherwise
                // stay alive.
                ho_ImageMean.Dispose();
                HOperatorSet.MeanImage(ExpGetGlobalVar_glo_ImageCorrect(), out ho_ImageMean, 2,
                    2);
                ho_ImageMean2.Dispose();
                HOperatorSet.MeanImage(ExpGetGlobalVar_glo_ImageCorrect(), out ho_ImageMean2, 
                    9, 9);
                ho_ImageMean1.Dispose();
                HOperatorSet.MeanImage(ExpGetGlobalVar_glo_ImageCorrect(), out ho_ImageMean1, 
                    60, 60);
                ho_ImageSub.Dispose();
                // SubImage computes (Mean9 - Mean60) * 6 + 0, so with the threshold at 50 a pixel
                // enters BinImg when its 9x9 mean is at least 50/6 ≈ 8.3 above its 60x60 mean; for
                // example, means of 110 and 100 give 60, which passes.
                HOperatorSet.SubImage(ho_ImageMean2, ho_ImageMean1, out ho_ImageSub, 6, 0);
                ho_BinImg.Dispose();
                HOperatorSet.Threshold(ho_ImageSub, out ho_BinImg, 50, 255);
                {
                    // The temporary is needed because input and output are the same variable: the
                    // old region is disposed only after the dilation has read it, and the radius
                    // comes from alg_InnerHide_Dil.
                    HObject ExpTmpOutVar_0;
                    HOperatorSet.DilationCircle(ho_BinImg, out ExpTmpOutVar_0, ExpGetGlobalVar_alg_InnerHide_Dil());
                    ho_BinImg.Dispose();
                    ho_BinImg = ExpTmpOutVar_0;
                }
                ho_ImageMean4.Dispose();
                HOperatorSet.MeanImage(ExpGetGlobalVar_glo_ImageCorrect(), out ho_ImageMean4, 
                    9, 9);
                ho_ImageMean3.Dispose();
                HOperatorSet.MeanImage(ExpGetGlobalVar_glo_ImageCorrect(), out ho_ImageMean3, 
                    30, 30);
                ho_ImageSub1.Dispose();
                // The operands are reversed here, (Mean30 - Mean9) * 6, so threshold 140 selects
                // spots at least 140/6 ≈ 23.3 gray levels darker than their 30x30 surroundings,
                // and the result is widened by a fixed radius of 15.
                HOperatorSet.SubImage(ho_ImageMean3, ho_ImageMean4, out ho_ImageSub1,
                    6, 0);
                ho_DarkRegion.Dispose();
                HOperatorSet.Threshold(ho_ImageSub1, out ho_DarkRegion, 140, 255);
                {
                    HObject ExpTmpOutVar_0;
                    HOperatorSet.DilationCircle(ho_DarkRegion, out ExpTmpOutVar_0, 15);
                    ho_DarkRegion.Dispose();
                    ho_DarkRegion = ExpTmpOutVar_0;
                }
                // The erosion radius is written to the global alg_InnerHide_Ero and read back on
                // the next call, so any earlier value of that global is replaced by 20 once this
                // point runs.
                hv_Ero = 20;
                ExpSetGlobalVar_alg_InnerHide_Ero(hv_Ero);
                ho_RegionErosion.Dispose();
                // Eroding glo_SolarRegion by a 20-pixel circle pulls the search area in from the
                // region border, and ReduceDomain below limits the filtering to this smaller area.
                HOperatorSet.ErosionCircle(ExpGetGlobalVar_glo_SolarRegion(), out ho_RegionErosion,
                    ExpGetGlobalVar_alg_InnerHide_Ero());
                ho_ImageSub2.Dispose();
                // Enhancement chain: a Gaussian derivative with sigma 3 (component taken from the
                // string table), stretched by ScaleImageMax, smoothed with a 7x7 mean, then
                // Emphasize with an 11x11 mask and factor 19, which adds 19 times the local
                // deviation from the mean back onto each pixel.
                HOperatorSet.DerivateGauss(ExpGetGlobalVar_glo_ImageCorrect(), out ho_ImageSub2, 3, StringTable.StringTable.Get(9246)); 
                ho_ImageScaled.Dispose();
                HOperatorSet.ScaleImageMax(ho_ImageSub2, out ho_ImageScaled);
                ho_ImageSmooth.Dispose();
                HOperatorSet.MeanImage(ho_ImageScaled, out ho_ImageSmooth, 7, 7);
                ho_ImageEmphasize.Dispose();
                HOperatorSet.Emphasize(ho_ImageSmooth, out ho_ImageEmphasize, 11, 11, 19);
                ho_ImageReduced.Dispose();
                // After ReduceDomain the bottom-hat and the later steps compute only inside the
                // eroded region.
                HOperatorSet.ReduceDomain(ho_ImageEmphasize, ho_RegionErosion, out ho_ImageReduced);
                // AppConfg first serves as the structuring-element size (5 x 5). Further down it is
                // reused as the threshold offset.
                hv_AppConfg = 5;
                ho_SEDiag.Dispose();
                // The loop runs Index from 0 to 4 inclusive and sets (Index, Index) to 255, which
                // draws the main diagonal from top-left to bottom-right of the 5x5 element.
                HOperatorSet.GenImageConst(out ho_SEDiag, StringTable.StringTable.Get(7370), hv_AppConfg, hv_AppConfg);
                HTuple end_val90 = hv_AppConfg - 1;
                HTuple step_val90 = 1;
                for (hv_Index = 0; hv_Index.Continue(end_val90, step_val90); hv_Index = hv_Index.TupleAdd(step_val90))
                {
                    HOperatorSet.SetGrayval(ho_SEDiag, hv_Index, hv_Index, 255);
                }
                ho_SEAntiDiag.Dispose();
                HOperatorSet.GenImageConst(out ho_SEAntiDiag, StringTable.StringTable.Get(7370), hv_AppConfg, hv_AppConfg);
                HTuple end_val95 = hv_AppConfg - 1;
                HTuple step_val95 = 1;
                for (hv_Index1 = 0; hv_Index1.Continue(end_val95, step_val95); hv_Index1 = hv_Index1.TupleAdd(step_val95))
                {
                    // Column (AppConfg - 1) - Index mirrors the first element: for Index 0 to 4 it
                    // sets (0,4), (1,3), (2,2), (3,1) and (4,0), which is the anti-diagonal.
                    HOperatorSet.SetGrayval(ho_SEAntiDiag, hv_Index1,(hv_AppConfg - 1) - hv_Index1, 255);
                }
                ho_BotHatAntiDiag.Dispose();
                // Gray bottom-hat is the closing minus the image, so it responds to dark
                // structures that the closing along this diagonal fills in.
                HOperatorSet.GrayBothat(ho_ImageReduced, ho_SEAntiDiag, out ho_BotHatAntiDiag);
                ho_ImageSub1.Dispose();
                HOperatorSet.ScaleImageMax(ho_BotHatAntiDiag, out ho_ImageSub1);
                ho_BinImg1.Dispose();
                HOperatorSet.Threshold(ho_ImageSub1, out ho_BinImg1, 109, 255);
                ho_BotHatDiag.Dispose();
                HOperatorSet.GrayBothat(ho_ImageReduced, ho_SEDiag, out ho_BotHatDiag);
                ho_ImageAdd.Dispose();
                // Both bottom-hats are added as (Diag + AntiDiag) * 1 + 5, so either crack
                // orientation contributes, and ScaleImageMax rescales the sum before the two
                // means.
                HOperatorSet.AddImage(ho_BotHatDiag, ho_BotHatAntiDiag, out ho_ImageAdd, 1, 5);
                ho_ImageSub1.Dispose();
                HOperatorSet.ScaleImageMax(ho_ImageAdd, out ho_ImageSub1);
                ho_ImageMean4.Dispose();
                HOperatorSet.MeanImage(ho_ImageSub1, out ho_ImageMean4, 5, 5);
                ho_ImageMean3.Dispose();
                HOperatorSet.MeanImage(ho_ImageSub1, out ho_ImageMean3, 3, 3);
                ho_ImageCombined.Dispose();
                // The 5x5 and 3x3 means are averaged and lowered by 20, as (Mean5 + Mean3) * 0.5 -
                // 20; means of 100 and 120 give 90.
                HOperatorSet.AddImage(ho_ImageMean4, ho_ImageMean3, out ho_ImageCombined, 0.5, -20);
                ho_OpeningDiag.Dispose();
                // Opening with each line element keeps bright responses that extend along that
                // diagonal and removes isolated points. The two openings are summed and lowered by
                // 15, so values of 40 and 30 give 55.
                HOperatorSet.GrayOpening(ho_ImageCombined, ho_SEDiag, out ho_OpeningDiag);
                ho_OpeningAntiDiag.Dispose();
                HOperatorSet.GrayOpening(ho_ImageCombined, ho_SEAntiDiag, out ho_OpeningAntiDiag);
                ho_ImageCombined.Dispose();
                HOperatorSet.AddImage(ho_OpeningDiag, ho_OpeningAntiDiag, out ho_ImageCombined, 1, -15);
                ho_InnerCrack.Dispose();
                // The first-pass threshold of 30 to 255 gives a candidate region that is used only
                // to count pieces and to measure the mean gray value for the second pass.
                HOperatorSet.Threshold(ho_ImageCombined, out ho_InnerCrack, 30, 255);
                ho_ConnectedRegions.Dispose();
                HOperatorSet.Connection(ho_InnerCrack, out ho_ConnectedRegions);
                ho_SelectedRegions.Dispose();
                // The candidates are split into connected components and filtered by the shape
                // feature named in the string table, with bounds 30 to 99999, and CountObj gives
                // their number.
                HOperatorSet.SelectShape(ho_ConnectedRegions, out ho_SelectedRegions, StringTable.StringTable.Get(8582), StringTable.StringTable.Get(5632), 30, 99999);
                HOperatorSet.CountObj(ho_SelectedRegions, out hv_Length);
                // The count picks the second-pass offset: up to 5 regions give 10, 6 to 10 give
                // 15, 11 to 20 give 20, and more give 30. For instance, 12 regions give 20, and
                // zero regions fall into the first branch with 10.
                hv_AppConfg = 30;
                if ((int)(new HTuple(hv_Length.TupleLessEqual(5))) != 0)
                {
                    hv_AppConfg = 10;
                }
                else if ((int)(new HTuple(hv_Length.TupleLessEqual(10))) != 0)
                {
                    hv_AppConfg = 15;
                }
                else if ((int)(new HTuple(hv_Length.TupleLessEqual(20))) != 0)
                {
                    hv_AppConfg = 20;
                }
                // Intensity averages ImageCombined over the whole first-pass region, and the
                // second threshold starts that far above the average: a mean of 60 with offset 20
                // keeps gray values from 80 to 255.
                HOperatorSet.Intensity(ho_InnerCrack, ho_ImageCombined, out hv_GrayMean, out hv_Deviation);
                ho_InnerCrack.Dispose();
                HOperatorSet.Threshold(ho_ImageCombined, out ho_InnerCrack, hv_GrayMean + hv_AppConfg, 255);

                ho_ConnectedCracks.Dispose();
                HOperatorSet.Connection(ho_InnerCrack, out ho_ConnectedCracks);
                ho_BinImg1.Dispose();
                // The second-pass pieces are filtered with the same feature but a lower bound of
                // 20. AreaCenter gives their area, and a 10-pixel circular dilation builds the
                // wider InnerCrackRegion that is reported alongside them.
                HOperatorSet.SelectShape(ho_ConnectedCracks, out ho_BinImg1, StringTable.StringTable.Get(8582), StringTable.StringTable.Get(5632), 20, 99999);
                HOperatorSet.AreaCenter(ho_BinImg1, out hv_Area, out hv_Row, out hv_Column);
                ho_InnerCrackRegion.Dispose();
                HOperatorSet.DilationCircle(ho_BinImg1, out ho_InnerCrackRegion, 10);

                HOperatorSet.MinMaxGray(ho_InnerCrackRegion, ho_ImageMean2, 0, out hv_Min,
                    out hv_Max, out hv_Range);
                HOperatorSet.MinMaxGray(ho_InnerCrackRegion, ho_ImageMean, 0, out hv_Min,
                    out hv_Max, out hv_Range);
                // When the AreaCenter area compares greater than 0, flag 0 is recorded together
                // with the selected crack regions and their dilated surroundings. Otherwise only
                // flag 1 is recorded, the same flag the disabled path writes.
                if ((int)(new HTuple(hv_Area.TupleGreater(0))) != 0)
                {
                    AT_AddExecResultBool(StringTable.StringTable.Get(6604), StringTable.StringTable.Get(9256), 0, StringTable.StringTable.Get(6648));
                    AT_AddExecRegion(ho_BinImg1, StringTable.StringTable.Get(6604), StringTable.StringTable.Get(9256), StringTable.StringTable.Get(8560), StringTable.StringTable.Get(6748), 0, StringTable.StringTable.Get(9272));
                    AT_AddExecRegion(ho_InnerCrackRegion, StringTable.StringTable.Get(6604), StringTable.StringTable.Get(8622), StringTable.StringTable.Get(8696), StringTable.StringTable.Get(6748), 0, StringTable.StringTable.Get(9288));
                }
                else
                {
                    AT_AddExecResultBool(StringTable.StringTable.Get(6604), StringTable.StringTable.Get(9256), 1, StringTable.StringTable.Get(6648));
                }

                ho_ImageMean.Dispose();
                ho_ImageMean1.Dispose();
                ho_ImageMean2.Dispose();
                ho_ImageSub.Dispose();
                ho_BinImg.Dispose();
                ho_DarkRegion.Dispose();
                ho_ImageMean3.Dispose();
                ho_ImageMean4.Dispose();
                ho_ImageSub1.Dispose();
                ho_ImageSub2.Dispose();
                ho_BinImg1.Dispose();
                ho_InnerCrackRegion.Dispose();
                ho_InnerCrack.Dispose();
                ho_RegionErosion.Dispose();
                ho_ImageScaled.Dispose();
                ho_ImageSmooth.Dispose();
                ho_ImageEmphasize.Dispose();
                ho_ImageReduced.Dispose();
                ho_SEDiag.Dispose();
                ho_SEAntiDiag.Dispose();
                ho_BotHatAntiDiag.Dispose();
                ho_BotHatDiag.Dispose();
                ho_ImageAdd.Dispose();
                ho_OpeningDiag.Dispose();
                ho_OpeningAntiDiag.Dispose();
                ho_ImageCombined.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_ConnectedCracks.Dispose();

                return;
            }
            catch (HalconException HDevExpDefaultException1)
            {
                // Only HalconException is caught. Its objects are disposed first, then the
                // exception tuple is logged through AT_AddErrorInfor, recorded as flag 0 with the
                // tuple as the message argument, and passed to AT_ThrowHalconException.
                ho_ImageMean.Dispose();
                ho_ImageMean1.Dispose();
                ho_ImageMean2.Dispose();
                ho_ImageSub.Dispose();
                ho_BinImg.Dispose();
                ho_DarkRegion.Dispose();
                ho_ImageMean3.Dispose();
                ho_ImageMean4.Dispose();
                ho_ImageSub1.Dispose();
                ho_ImageSub2.Dispose();
                ho_BinImg1.Dispose();
                ho_InnerCrackRegion.Dispose();
                ho_InnerCrack.Dispose();
                ho_RegionErosion.Dispose();
                ho_ImageScaled.Dispose();
                ho_ImageSmooth.Dispose();
                ho_ImageEmphasize.Dispose();
                ho_ImageReduced.Dispose();
                ho_SEDiag.Dispose();
                ho_SEAntiDiag.Dispose();
                ho_BotHatAntiDiag.Dispose();
                ho_BotHatDiag.Dispose();
                ho_ImageAdd.Dispose();
                ho_OpeningDiag.Dispose();
                ho_OpeningAntiDiag.Dispose();
                ho_ImageCombined.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_ConnectedCracks.Dispose();

                HDevExpDefaultException1.ToHTuple(out hv_Exception);
                AT_AddErrorInfor(StringTable.StringTable.Get(6604), hv_Exception);
                AT_AddExecResultBool(StringTable.StringTable.Get(7974), StringTable.StringTable.Get(6604), 0, hv_Exception);
                AT_ThrowHalconException(StringTable.StringTable.Get(6604), hv_Exception);
            }
        }
    }
}
