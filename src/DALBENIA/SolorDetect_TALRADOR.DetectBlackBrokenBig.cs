/*
 * Checks the global image for large missing or broken areas and reports them through the AT_
 * result and region calls. The method thresholds the image, cleans it with hole filling and
 * rectangle openings, and keeps the largest component. It then bridges that component with very
 * long closings, erodes it slightly and subtracts the component again. Whatever is left forms a
 * pocket inside the closed outline that the component does not cover. If such pockets survive a
 * size filter, they are dilated and reported, and hv_isGoon drops from 1 to 0.
 */
using ATAiData;
using ClassBase;
using HalconDotNet;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows.Forms;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        #region Halcon代码

        /// <summary>
        /// HandleProcessCorruptedStateExceptions lets .NET Framework deliver corrupted-state
        /// exceptions to the catch blocks below instead of ending the process.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] //防止优化
        [Description("DebugBase，BlackBrokenBig_大破片")]
        [HandleProcessCorruptedStateExceptions, SecurityCritical]//脏内存影响
        public void DetectBlackBrokenBig(out HTuple hv_isGoon)
        {

            // Local iconic variables 
            HObject ho_Region = null, ho_RegionFillUp = null, ho_RegionOpening = null;
            HObject ho_RegionOpening2 = null, ho_ConnectedRegions = null;
            HObject ho_SelectedRegions = null, ho_RegionClosing1 = null;
            HObject ho_RegionClosing = null;
            HObject ho_RegionClosingX = null;
            HObject ho_RegionErosion = null, ho_RegionDifference = null;
            HObject ho_ConnectedRegions1 = null, ho_SelectedRegions1 = null;
            HObject ho_RegionDilation = null;

            // Local control variables 
            HTuple hv_Area = new HTuple(), hv_Row = new HTuple();
            HTuple hv_Column = new HTuple(), hv_Exception = null;

            //** halcon变量初始化
            HOperatorSet.GenEmptyObj(out ho_Region);
            HOperatorSet.GenEmptyObj(out ho_RegionFillUp);
            HOperatorSet.GenEmptyObj(out ho_RegionOpening);
            HOperatorSet.GenEmptyObj(out ho_RegionOpening2);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions);
            HOperatorSet.GenEmptyObj(out ho_RegionClosing1);
            HOperatorSet.GenEmptyObj(out ho_RegionClosing);
            HOperatorSet.GenEmptyObj(out ho_RegionClosingX);
            HOperatorSet.GenEmptyObj(out ho_RegionErosion);
            HOperatorSet.GenEmptyObj(out ho_RegionDifference);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions1);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions1);
            HOperatorSet.GenEmptyObj(out ho_RegionDilation);

            // Callers read hv_isGoon as the continue flag: 1 means nothing was found or the check
            // is switched off, and 0 means a fragment was reported.
            hv_isGoon = new HTuple();
            try
            {
                try
                {
                    hv_isGoon = 1;
                    // When the enable switch is 0 or below, the check is skipped and the method
                    // returns with hv_isGoon still 1.
                    if ((int)(new HTuple(ExpGetGlobalVar_alg_EnableBrokenNewBig().TupleLessEqual(0))) != 0)
                    {

                        ho_Region.Dispose();
                        ho_RegionFillUp.Dispose();
                        ho_RegionOpening.Dispose();
                        ho_RegionOpening2.Dispose();
                        ho_ConnectedRegions.Dispose();
                        ho_SelectedRegions.Dispose();
                        ho_RegionClosing1.Dispose();
                        ho_RegionClosing.Dispose();
                        ho_RegionClosingX.Dispose();
                        ho_RegionErosion.Dispose();
                        ho_RegionDifference.Dispose();
                        ho_ConnectedRegions1.Dispose();
                        ho_SelectedRegions1.Dispose();
                        ho_RegionDilation.Dispose();

                        return;
                    }
                    ho_Region.Dispose();
                    // Keeps pixels whose gray value lies between 15 and the location threshold as
                    // the candidate part.
                    HOperatorSet.Threshold(ExpGetGlobalVar_glo_Image(), out ho_Region, 15, ExpGetGlobalVar_alg_Location_Thr());

                    ho_RegionFillUp.Dispose();
                    // Filling holes first means dark spots inside the part are not later mistaken
                    // for missing areas.
                    HOperatorSet.FillUp(ho_Region, out ho_RegionFillUp);

                    ho_RegionOpening.Dispose();
                    // A 1x20 rectangle and then a 20x1 rectangle remove anything shorter than 20
                    // pixels vertically or narrower than 20 pixels horizontally, such as thin
                    // edges and noise.
                    HOperatorSet.OpeningRectangle1(ho_RegionFillUp, out ho_RegionOpening, 1, 20);
                    ho_RegionOpening2.Dispose();
                    HOperatorSet.OpeningRectangle1(ho_RegionOpening, out ho_RegionOpening2, 20, 1);

                    ho_ConnectedRegions.Dispose();
                    HOperatorSet.Connection(ho_RegionOpening2, out ho_ConnectedRegions);

                    ho_SelectedRegions.Dispose();
                    // max_area keeps only the largest connected component, so any other pieces are
                    // dropped here.
                    HOperatorSet.SelectShapeStd(ho_ConnectedRegions, out ho_SelectedRegions, "max_area", 70);

                    ho_RegionClosing1.Dispose();
                    // Closing then opening with the same 1x20 rectangle joins vertical gaps
                    // shorter than 20 pixels without letting the shape grow. The largest component
                    // is then picked again, and the earlier results are disposed before their
                    // variables are reused.
                    HOperatorSet.ClosingRectangle1(ho_SelectedRegions, out ho_RegionClosing1, 1, 20);
                    ho_RegionOpening.Dispose();
                    HOperatorSet.OpeningRectangle1(ho_RegionClosing1, out ho_RegionOpening, 1, 20);
                    ho_ConnectedRegions.Dispose();
                    HOperatorSet.Connection(ho_RegionOpening, out ho_ConnectedRegions);
                    ho_SelectedRegions.Dispose();
                    HOperatorSet.SelectShapeStd(ho_ConnectedRegions, out ho_SelectedRegions, "max_area", 70);

                    ho_RegionClosing.Dispose();
                    // Closing 240x1 and then 1x240 bridges gaps up to 240 pixels in each
                    // direction. A notch cut into the part becomes filled in the closed outline.
                    HOperatorSet.ClosingRectangle1(ho_SelectedRegions, out ho_RegionClosing, 240,
                        1);

                    ho_RegionClosingX.Dispose();
                    HOperatorSet.ClosingRectangle1(ho_RegionClosing, out ho_RegionClosingX, 1, 240);

                    ho_RegionErosion.Dispose();
                    // The radius-3 erosion trims the outline's border, so thin slivers along the
                    // edge fall away in the difference. What remains after subtracting the second
                    // largest-component selection is the set of filled-in pockets.
                    HOperatorSet.ErosionCircle(ho_RegionClosingX, out ho_RegionErosion, 3);
                    ho_RegionDifference.Dispose();
                    HOperatorSet.Difference(ho_RegionErosion, ho_SelectedRegions, out ho_RegionDifference
                        );

                    ho_ConnectedRegions1.Dispose();
                    HOperatorSet.Connection(ho_RegionDifference, out ho_ConnectedRegions1);

                    ho_SelectedRegions1.Dispose();
                    // Keeps pockets whose max_area and max_length1 values both lie in 5 to 999999,
                    // which drops specks smaller than 5.
                    HOperatorSet.SelectShape(ho_ConnectedRegions1, out ho_SelectedRegions1, ((new HTuple("max_area")).TupleConcat(
                        "max_length1")), "and", ((new HTuple(5)).TupleConcat(5)), ((new HTuple(999999)).TupleConcat(
                        999999)));
                    // Only the area is used here; the centre outputs are ignored.
                    HOperatorSet.AreaCenter(ho_SelectedRegions1, out hv_Area, out hv_Row, out hv_Column);

                    // Any area greater than 0 means at least one pocket passed the filter.
                    if ((int)(new HTuple(hv_Area.TupleGreater(0))) != 0)
                    {
                        ho_RegionDilation.Dispose();
                        // A 15-pixel dilation enlarges the pocket so the reported red region is
                        // easy to see. The bool result records the failing judge and sets
                        // hv_isGoon to 0.
                        HOperatorSet.DilationCircle(ho_SelectedRegions1, out ho_RegionDilation, 15);
                        AT_AddExecResultBool("HTW_DiaoPian", "HTW_DiaoPian_Judge", 0, "检测能室内存在碎片");
                        AT_AddExecRegion(ho_RegionDilation, "HTW_DiaoPian", "HTW_DiaoPian_Judge", "排除大范围碎片", "红色", 0,
                            "Rect1");
                        hv_isGoon = 0;

                    }

                    // The eroded outline is output in cyan whenever the pipeline completes,
                    // whether or not a fragment was found.
                    AT_AddExecRegion(ho_RegionErosion, "HTW_DiaoPian", "", "输出区域", "青色", 0, "Rect1");

                }
                catch (HalconException HDevExpDefaultException)
                {
                    // Halcon errors inside the pipeline are converted to a tuple, logged and
                    // recorded as a failing result under the same item name before
                    // AT_ThrowHalconException is called.
                    HDevExpDefaultException.ToHTuple(out hv_Exception);
                    AT_AddErrorInfor("HTW_DiaoPian", hv_Exception);
                    AT_AddExecResultBool("HTW_DiaoPian", "HTW_DiaoPian", 0, hv_Exception);
                    AT_ThrowHalconException("HTW_DiaoPian", hv_Exception);

                }
                // This is the normal exit, and it releases every region, including ones that were
                // never assigned.
                ho_Region.Dispose();
                ho_RegionFillUp.Dispose();
                ho_RegionOpening.Dispose();
                ho_RegionOpening2.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionClosing1.Dispose();
                ho_RegionClosing.Dispose();
                ho_RegionClosingX.Dispose();
                ho_RegionErosion.Dispose();
                ho_RegionDifference.Dispose();
                ho_ConnectedRegions1.Dispose();
                ho_SelectedRegions1.Dispose();
                ho_RegionDilation.Dispose();

                return;
            }
            catch (HalconException HDevExpDefaultException1)
            {
                // If a HalconException escapes the inner handler, all regions are released here
                // before it is rethrown to the caller.
                ho_Region.Dispose();
                ho_RegionFillUp.Dispose();
                ho_RegionOpening.Dispose();
                ho_RegionOpening2.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionClosing1.Dispose();
                ho_RegionClosing.Dispose();
                ho_RegionClosingX.Dispose();
                ho_RegionErosion.Dispose();
                ho_RegionDifference.Dispose();
                ho_ConnectedRegions1.Dispose();
                ho_SelectedRegions1.Dispose();
                ho_RegionDilation.Dispose();

                throw HDevExpDefaultException1;
            }
        }
    }
    #endregion

}
