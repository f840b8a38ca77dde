/*
 * Looks for small dark spots along the top and bottom lines of the cell, inside a border strip of
 * the solar region, and records a result value together with any defect regions.
 * DetectEdgeHideCrack reads the corrected image, the solar region, the two line contours and its
 * parameters through the ExpGetGlobalVar_ accessors, and reports only through the AT_Add methods.
 * The strip is cut out of the image and pasted into a real-valued buffer. Each pixel is then
 * compared with the mean of its row neighbours, and dark connected spots of a suitable area are
 * kept. A disabled setting skips all of this, and every HALCON object is created empty first and
 * released on each exit path.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using HalconDotNet;
using ClassBase;

namespace DALBENIA
{
    /// <summary>
    /// SolorDetect_ZPYL相关图像处理类
    /// </summary>
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        /// <summary>
        /// 断栅、隐裂、崩边检测相关操作
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining), Description("DebugBase，EdgeHideCrack_边缘隐裂")]
        [SecurityCritical, HandleProcessCorruptedStateExceptions]
        public void DetectEdgeHideCrack()
        {
            // Local iconic variables 

            HObject ho_SelectedRegions0 = null, ho_CloseRegion = null;
            HObject ho_soBufferImage0 = null, ho_soShowRegion0 = null;
            HObject ho_soSolarRegionThick = null, ho_soDifferenceRegion = null;
            HObject ho_ImageReduced = null, ho_ImgEmphasize = null, ho_ImgEnphasize = null;
            HObject ho_Region = null, ho_ConnectedRegions = null, ho_RegionUnion = null;
            HObject ho_RegionDilation = null, ho_ResultRegion = null, ho_ModifyImage = null;
            HObject ho_RegionClosingTamp = null, ho_ImageMean = null, ho_ImageMeanTwo = null;
            HObject ho_ImageSub = null, ho_ThresholdRegion = null, ho_RegionIntersection = null;
            HObject ho_ConnectedRegions2 = null, ho_ImagColorStretch = null;
            HObject ho_SolarRegion_relisable = null, ho_ImpurityRegion = null;

            // Local control variables 

            HTuple hv_Exception = new HTuple();

            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions0);
            // As with SelectedRegions0 above, every iconic variable starts as an empty object, so
            // each Dispose call below is valid at whatever step the method returns or fails.
            HOperatorSet.GenEmptyObj(out ho_CloseRegion);
            HOperatorSet.GenEmptyObj(out ho_soBufferImage0);
            HOperatorSet.GenEmptyObj(out ho_soShowRegion0);
            HOperatorSet.GenEmptyObj(out ho_soSolarRegionThick);
            HOperatorSet.GenEmptyObj(out ho_soDifferenceRegion);
            HOperatorSet.GenEmptyObj(out ho_ImageReduced);
            HOperatorSet.GenEmptyObj(out ho_ImgEmphasize);
            HOperatorSet.GenEmptyObj(out ho_ImgEnphasize);
            HOperatorSet.GenEmptyObj(out ho_Region);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_RegionUnion);
            HOperatorSet.GenEmptyObj(out ho_RegionDilation);
            HOperatorSet.GenEmptyObj(out ho_ResultRegion);
            HOperatorSet.GenEmptyObj(out ho_ModifyImage);
            HOperatorSet.GenEmptyObj(out ho_RegionClosingTamp);
            HOperatorSet.GenEmptyObj(out ho_ImageMean);
            HOperatorSet.GenEmptyObj(out ho_ImageMeanTwo);
            HOperatorSet.GenEmptyObj(out ho_ImageSub);
            HOperatorSet.GenEmptyObj(out ho_ThresholdRegion);
            HOperatorSet.GenEmptyObj(out ho_RegionIntersection);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions2);
            HOperatorSet.GenEmptyObj(out ho_ImagColorStretch);
            HOperatorSet.GenEmptyObj(out ho_SolarRegion_relisable);
            HOperatorSet.GenEmptyObj(out ho_ImpurityRegion);
            try
            {
                try
                {
                    // An enable value of 0 or below ends the method early: the result is recorded
                    // as 1, the same value reported later when no spot is found, and all objects
                    // are released before the return.
                    if ((int)(new HTuple(ExpGetGlobalVar_alg_Edge_Enable().TupleLessEqual(
                        0))) != 0)
                    {
                        //使能为0，直接良品输出
                        AT_AddExecResultBool("DetectEdgeHideCrack", "断栅隐裂崩边设置为使能0跳过本算法", 1, "bad");
                        ho_SelectedRegions0.Dispose();
                        ho_CloseRegion.Dispose();
                        ho_soBufferImage0.Dispose();
                        ho_soShowRegion0.Dispose();
                        ho_soSolarRegionThick.Dispose();
                        ho_soDifferenceRegion.Dispose();
                        ho_ImageReduced.Dispose();
                        ho_ImgEmphasize.Dispose();
                        ho_ImgEnphasize.Dispose();
                        ho_Region.Dispose();
                        ho_ConnectedRegions.Dispose();
                        ho_RegionUnion.Dispose();
                        ho_RegionDilation.Dispose();
                        ho_ResultRegion.Dispose();
                        ho_ModifyImage.Dispose();
                        ho_RegionClosingTamp.Dispose();
                        ho_ImageMean.Dispose();
                        ho_ImageMeanTwo.Dispose();
                        ho_ImageSub.Dispose();
                        ho_ThresholdRegion.Dispose();
                        ho_RegionIntersection.Dispose();
                        ho_ConnectedRegions2.Dispose();
                        ho_ImagColorStretch.Dispose();
                        ho_SolarRegion_relisable.Dispose();
                        ho_ImpurityRegion.Dispose();

                        return;
                    }
                    // Every HALCON output is disposed before an operator refills it through an out
                    // parameter, since overwriting the variable would lose the previous handle.
                    // SelectedRegions0 and CloseRegion are reset to empty here so the unions
                    // further down always get valid inputs.
                    ho_SelectedRegions0.Dispose();
                    HOperatorSet.GenEmptyObj(out ho_SelectedRegions0);

                    ho_CloseRegion.Dispose();
                    HOperatorSet.GenEmptyObj(out ho_CloseRegion);
                    // The buffer matches the size of the corrected image and is of type real, so
                    // the filter difference computed later can hold negative and fractional
                    // values; pixels outside the pasted strip keep the buffer's constant value.
                    HOperatorSet.GetImageSize(ExpGetGlobalVar_glo_ImageCorrect(),
                        out HTuple hv_ImageWidth, out HTuple hv_ImageHeight);
                    ho_soBufferImage0.Dispose();
                    HOperatorSet.GenImageConst(out ho_soBufferImage0, "real", hv_ImageWidth, hv_ImageHeight);

                    ho_soShowRegion0.Dispose();
                    // Two erosions of the solar region give a border strip: with alg_Edge_Ero at
                    // 5, the difference keeps pixels lying about 5 to 45 pixels inside the edge,
                    // and a value of 45 or more leaves the strip empty. The region eroded by
                    // alg_Edge_Ero alone also bounds the line bands below.
                    HOperatorSet.ErosionCircle(ExpGetGlobalVar_glo_SolarRegion(),
                        out ho_soShowRegion0, ExpGetGlobalVar_alg_Edge_Ero());

                    ho_soSolarRegionThick.Dispose();
                    HOperatorSet.ErosionCircle(ExpGetGlobalVar_glo_SolarRegion(),
                        out ho_soSolarRegionThick, 45);

                    ho_soDifferenceRegion.Dispose();
                    HOperatorSet.Difference(ho_soShowRegion0, ho_soSolarRegionThick,
                        out ho_soDifferenceRegion);

                    ho_ImageReduced.Dispose();
                    HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(),
                        ho_soDifferenceRegion, out ho_ImageReduced);

                    // Scaling by 1 with offset 0 leaves the gray values unchanged; the result
                    // keeps the strip domain, so PaintGray writes only strip pixels into the real
                    // buffer.
                    ho_ImgEmphasize.Dispose();
                    HOperatorSet.ScaleImage(ho_ImageReduced, out ho_ImgEmphasize, 1, 0
                        );

                    ho_ImgEnphasize.Dispose();
                    HOperatorSet.PaintGray(ho_ImgEmphasize, ho_soBufferImage0, out ho_ImgEnphasize
                        );
                    if ((int)(new HTuple(new HTuple(1).TupleEqual(1))) != 0)
                    {
                        ho_Region.Dispose();
                        // The top and bottom line contours become thin margin regions, which are
                        // then united into one region.
                        HOperatorSet.GenRegionContourXld(ExpGetGlobalVar_glo_TopLineXLD(), out ho_Region,
                            "margin");
                        ho_ConnectedRegions.Dispose();
                        HOperatorSet.GenRegionContourXld(ExpGetGlobalVar_glo_BottomLineXLD(), out ho_ConnectedRegions,
                            "margin");
                        ho_RegionUnion.Dispose();
                        HOperatorSet.Union2(ho_Region, ho_ConnectedRegions, out ho_RegionUnion);
                        ho_RegionDilation.Dispose();
                        // A rectangle 1 pixel wide and alg_Edge_BDDil high grows the lines only
                        // vertically; a height of 21, for example, covers about 10 rows above and
                        // below each line.
                        HOperatorSet.DilationRectangle1(ho_RegionUnion, out ho_RegionDilation, 1,
                            ExpGetGlobalVar_alg_Edge_BDDil());
                        ho_ResultRegion.Dispose();
                        // Band pixels more than 45 pixels inside the edge lie outside the pasted
                        // strip, so in the buffer they read as the constant background value, not
                        // as image data.
                        HOperatorSet.Intersection(ho_RegionDilation, ho_soShowRegion0, out ho_ResultRegion
                            );
                        ho_ModifyImage.Dispose();
                        HOperatorSet.ReduceDomain(ho_ImgEnphasize, ho_ResultRegion, out ho_ModifyImage
                            );

                        ho_RegionClosingTamp.Dispose();
                        // This shrunk band later masks the threshold result, so candidates within
                        // about two pixels of the band border are dropped.
                        HOperatorSet.ErosionCircle(ho_ResultRegion, out ho_RegionClosingTamp,
                            2);

                        ho_ImageMean.Dispose();
                        // A 1x1 mean leaves the gray values unchanged.
                        HOperatorSet.MeanImage(ho_ModifyImage, out ho_ImageMean, 1, 1);
                        ho_ImageMeanTwo.Dispose();
                        // A 20x1 mean averages each pixel with its neighbours along the same row.
                        HOperatorSet.MeanImage(ho_ImageMean, out ho_ImageMeanTwo, 20, 1);
                        ho_ImageSub.Dispose();
                        // The difference is (row mean − pixel) × 3 + 0: a pixel of 100 beside a
                        // row mean of 130 gives 90, while a pixel brighter than its neighbours
                        // gives a negative value, which no positive threshold keeps.
                        HOperatorSet.SubImage(ho_ImageMeanTwo, ho_ImageMean, out ho_ImageSub,
                            3, 0);

                        // The difference image itself is recorded as a display element before
                        // thresholding.
                        AT_AddExecRegion(ho_ImageSub, "DetectEdgeHideCrack", "EdgeHideCrackOut", "ErrorRegion",
                            "断栅，隐裂，崩边缺陷要素", 0, "black");
                        ho_ThresholdRegion.Dispose();
                        // Any value from the configured threshold up to 765 counts as a defect
                        // candidate. The real difference is not clipped to 255: three times a
                        // difference of up to 255 gray levels reaches 765.
                        HOperatorSet.Threshold(ho_ImageSub, out ho_ThresholdRegion, ExpGetGlobalVar_alg_Edge_UpDownThthreshold(),
                            765);
                        ho_RegionIntersection.Dispose();
                        // Only thresholded pixels inside the shrunk band remain, and Connection
                        // then splits them into separate spots.
                        HOperatorSet.Intersection(ho_ThresholdRegion, ho_RegionClosingTamp, out ho_RegionIntersection
                            );

                        ho_ConnectedRegions2.Dispose();
                        HOperatorSet.Connection(ho_RegionIntersection, out ho_ConnectedRegions2);

                        ho_SelectedRegions0.Dispose();
                        // A spot is kept when its area lies between alg_Edge_BDCarckSize and 60
                        // pixels. With a lower limit of 10, spots of 5 or 100 pixels are both
                        // dropped, and a lower limit above 60 selects nothing.
                        HOperatorSet.SelectShape(ho_ConnectedRegions2, out ho_SelectedRegions0, "area",
                            "and", ExpGetGlobalVar_alg_Edge_BDCarckSize(), 60);

                        HOperatorSet.CountObj(ho_SelectedRegions0, out HTuple hv_Number1);
                        // Spots are drawn only when an HDevelop window is open, and drawing them
                        // has no effect on the result.
                        if ((int)(new HTuple(hv_Number1.TupleGreater(0))) != 0)
                        {
                            if (HDevWindowStack.IsOpen())
                            {
                                HOperatorSet.DispObj(ho_SelectedRegions0, HDevWindowStack.GetActive()
                                    );
                            }
                        }
                    }

                    ho_ImagColorStretch.Dispose();
                    HOperatorSet.GenEmptyObj(out ho_ImagColorStretch);
                    ho_SolarRegion_relisable.Dispose();
                    // With the empty ImagColorStretch as its second input, this union yields the
                    // selected spots unchanged and still separate, so SolarRegion_relisable starts
                    // as a copy of them.
                    HOperatorSet.Union2(ho_SelectedRegions0, ho_ImagColorStretch, out ho_SolarRegion_relisable
                        );

                    {
                        // The temporary output lets the old region be disposed before the variable
                        // is rebound, so no handle is leaked. The found regions come first: Union2
                        // gives one result per region of its first input, so the empty CloseRegion
                        // there would drop them all.
                        HObject ExpTmpOutVar_0;
                        HOperatorSet.Union2(ho_SolarRegion_relisable, ho_CloseRegion, out ExpTmpOutVar_0);
                        ho_SolarRegion_relisable.Dispose();
                        ho_SolarRegion_relisable = ExpTmpOutVar_0;
                    }

                    ho_ImpurityRegion.Dispose();
                    // Each spot is grown by a circle of radius 15, and the result is the region
                    // reported for the impurity check.
                    HOperatorSet.DilationCircle(ho_SolarRegion_relisable, out ho_ImpurityRegion, 15
                        );

                    // Any remaining spot fails the check: result 0 is recorded along with the
                    // spots and their dilated surroundings. Otherwise result 1 is recorded and no
                    // region is added.
                    HOperatorSet.CountObj(ho_SolarRegion_relisable, out HTuple hv_Number);
                    if ((int)(new HTuple(hv_Number.TupleGreater(0))) != 0)
                    {
                        AT_AddExecResultBool("DetectEdgeHideCrack", "EdgeHideCrackAlgRet", 0,
                            "bad");
                        AT_AddExecRegion(ho_SolarRegion_relisable, "DetectEdgeHideCrack", "EdgeHideCrackAlgRet",
                            "ErrorRegion", "断栅，隐裂，崩边缺陷要素", 0, "bad");
                        AT_AddExecRegion(ho_ImpurityRegion, "DetectEdgeHideCrack", "EdgeUpDownBDSetImpurities",
                            "LevelG", "夹杂判定要素", 0, "bad");
                    }
                    else
                    {
                        AT_AddExecResultBool("DetectEdgeHideCrack", "EdgeHideCrackAlgRet", 1,
                            "bad");
                    }
                }
                catch (HalconException HDevExpDefaultException)
                {
                    // A HALCON error raised during detection is converted to a tuple, logged, and
                    // recorded as result 0, and then AT_ThrowHalconException is called with it.
                    HDevExpDefaultException.ToHTuple(out hv_Exception);
                    AT_AddErrorInfor("DetectEdgeHideCrack", hv_Exception);
                    AT_AddExecResultBool("HALCONERROR: ", "DetectEdgeHideCrack", 0, hv_Exception);
                    AT_ThrowHalconException("DetectEdgeHideCrack", hv_Exception);
                }
                // This release runs after a normal finish, and also after the inner catch if that
                // catch returns without throwing.
                ho_SelectedRegions0.Dispose();
                ho_CloseRegion.Dispose();
                ho_soBufferImage0.Dispose();
                ho_soShowRegion0.Dispose();
                ho_soSolarRegionThick.Dispose();
                ho_soDifferenceRegion.Dispose();
                ho_ImageReduced.Dispose();
                ho_ImgEmphasize.Dispose();
                ho_ImgEnphasize.Dispose();
                ho_Region.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_RegionUnion.Dispose();
                ho_RegionDilation.Dispose();
                ho_ResultRegion.Dispose();
                ho_ModifyImage.Dispose();
                ho_RegionClosingTamp.Dispose();
                ho_ImageMean.Dispose();
                ho_ImageMeanTwo.Dispose();
                ho_ImageSub.Dispose();
                ho_ThresholdRegion.Dispose();
                ho_RegionIntersection.Dispose();
                ho_ConnectedRegions2.Dispose();
                ho_ImagColorStretch.Dispose();
                ho_SolarRegion_relisable.Dispose();
                ho_ImpurityRegion.Dispose();
            }
            catch (HalconException HDevExpDefaultException)
            {
                // A HalconException that escapes the inner block, including one raised from its
                // catch, ends up here; all objects are released before it is thrown on to the
                // caller.
                ho_SelectedRegions0.Dispose();
                ho_CloseRegion.Dispose();
                ho_soBufferImage0.Dispose();
                ho_soShowRegion0.Dispose();
                ho_soSolarRegionThick.Dispose();
                ho_soDifferenceRegion.Dispose();
                ho_ImageReduced.Dispose();
                ho_ImgEmphasize.Dispose();
                ho_ImgEnphasize.Dispose();
                ho_Region.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_RegionUnion.Dispose();
                ho_RegionDilation.Dispose();
                ho_ResultRegion.Dispose();
                ho_ModifyImage.Dispose();
                ho_RegionClosingTamp.Dispose();
                ho_ImageMean.Dispose();
                ho_ImageMeanTwo.Dispose();
                ho_ImageSub.Dispose();
                ho_ThresholdRegion.Dispose();
                ho_RegionIntersection.Dispose();
                ho_ConnectedRegions2.Dispose();
                ho_ImagColorStretch.Dispose();
                ho_SolarRegion_relisable.Dispose();
                ho_ImpurityRegion.Dispose();

                throw HDevExpDefaultException;
            }
        }
    }
}
