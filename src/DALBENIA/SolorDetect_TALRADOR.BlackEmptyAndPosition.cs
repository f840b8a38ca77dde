/*
 * Two checks run on the shared global image, read through ExpGetGlobalVar_glo_Image, and each sets
 * its out flag hv_isGoon to 1, then to 0 when its defect is found. DetectBlackEmpty thresholds
 * near-black pixels and flags the image when the selected dark components cover more than 90% of
 * the filled dark region. DetectBlackPosition builds a 10-pixel ring along the image domain's edge
 * and flags the image when large, tall mid-gray components overlap that ring by more than 1000
 * pixels. Both follow the same pattern: the inner catch records the HALCON error under the check's
 * name, and the outer catch disposes every region before rethrowing.
 */
using ClassBase;
using HalconDotNet;
using System.Runtime.ExceptionServices;
using System.Security;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        [System.ComponentModel.Description("DebugBase，BlackEmpty_空片")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DetectBlackEmpty(out HTuple hv_isGoon)
        {
            // Local iconic variables 

            HObject ho_Region = null, ho_ConnectedRegions = null;
            HObject ho_SelectedRegions = null, ho_RegionFillUp = null;

            // Local control variables 

            HTuple hv_Area0 = new HTuple(), hv_Area1 = new HTuple();
            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out ho_Region);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions);
            HOperatorSet.GenEmptyObj(out ho_RegionFillUp);
            HTuple exception = new HTuple();
            hv_isGoon = new HTuple();
            try
            {
                try
                {
                    hv_isGoon = 1;
                    // Each operator writes a new object into its out variable, so the previous one
                    // is disposed first to release its HALCON memory.
                    ho_Region.Dispose();
                    // Gray values from 0 to 10 form the near-black region.
                    HOperatorSet.Threshold(ExpGetGlobalVar_glo_Image(), out ho_Region, 0, 10);
                    ho_ConnectedRegions.Dispose();
                    HOperatorSet.Connection(ho_Region, out ho_ConnectedRegions);
                    ho_SelectedRegions.Dispose();
                    HOperatorSet.SelectShapeStd(ho_ConnectedRegions, out ho_SelectedRegions, "area", 70);
                    HOperatorSet.RegionFeatures(ho_SelectedRegions, "area", out hv_Area0);
                    ho_RegionFillUp.Dispose();
                    // The fill is taken from the whole dark region, not from the selected
                    // components, so Area1 is the denominator of the coverage ratio.
                    HOperatorSet.FillUp(ho_Region, out ho_RegionFillUp);
                    HOperatorSet.RegionFeatures(ho_RegionFillUp, "area", out hv_Area1);
                    // Multiplying by 1.0 makes the division floating point; HALCON divides two
                    // integer tuples as integers. Example: Area0 = 95000 and Area1 = 100000 give
                    // 0.95, which is above 0.9, so the image is flagged and hv_isGoon becomes 0.
                    if ((int)(new HTuple(((((hv_Area0 * 1.0) / hv_Area1)).TupleGreater(0.9)))) != 0)
                    {
                        AT_AddExecResultBool("zp_empty", "errorflag", 1, "繁忙中");
                        hv_isGoon = 0;
                    }
                    // The selected components are added for display whether or not the ratio test
                    // flagged the image.
                    AT_AddExecRegion(ho_SelectedRegions, "zp_empty", "result_disp", "white", "栳??", 1, 
                        "硉");
                    // Error flags for the four further result names are set only when this check
                    // has cleared hv_isGoon.
                    if ((int)(new HTuple(hv_isGoon.TupleEqual(0))) != 0)
                    {
                        AT_AddExecResultBool("下4m侧RX除渣", "errorflag", 1, "凳册");
                        AT_AddExecResultBool("下3m侧RX除渣", "errorflag", 1, "⑷3");
                        AT_AddExecResultBool("下1m侧RX除渣", "errorflag", 1, "瞲足");
                        AT_AddExecResultBool("下2m侧RX除渣", "errorflag", 1, "瞲刓");
                    }
                }
                catch (HalconException HDevExpDefaultException1)
                {
                    // The exception is converted to a tuple, so the same value can go to the error
                    // log, the result entry and the rethrow helper.
                    HDevExpDefaultException1.ToHTuple(out exception);
                    AT_AddErrorInfor("zp_empty", exception);
                    AT_AddExecResultBool("result_zpqz", "zp_empty", 0, exception);
                    AT_ThrowHalconException("zp_empty", exception);
                }

                // This normal-path cleanup runs only if no HalconException leaves the inner block.
                // Otherwise the outer handler releases the same objects.
                ho_Region.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionFillUp.Dispose();
            }
            catch (HalconException HDevExpDefaultException)
            {
                ho_Region.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionFillUp.Dispose();

                throw HDevExpDefaultException;
            }
        }

        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DetectBlackPosition(out HTuple hv_isGoon)
        {
            HObject ho_Domain = null;
            HObject ho_ErosionRegion = null, ho_RegionDifference = null;
            HObject ho_THD = null, ho_RegionFillUp = null, ho_ConnectedRegions = null;
            HObject ho_SelectedRegions = null, ho_RegionIntersection1 = null;
            HTuple hv_Row3 = new HTuple(), hv_Column3 = new HTuple();
            HTuple hv_Area = new HTuple();
            HOperatorSet.GenEmptyObj(out ho_Domain);
            HOperatorSet.GenEmptyObj(out ho_ErosionRegion);
            HOperatorSet.GenEmptyObj(out ho_RegionDifference);
            HOperatorSet.GenEmptyObj(out ho_THD);
            HOperatorSet.GenEmptyObj(out ho_RegionFillUp);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions);
            HOperatorSet.GenEmptyObj(out ho_RegionIntersection1);
            hv_isGoon = new HTuple();
            HTuple exception = new HTuple();
            try
            {
                try
                {
                    hv_isGoon = 1;
                    ho_Domain.Dispose();
                    HOperatorSet.GetDomain(ExpGetGlobalVar_glo_Image(), out ho_Domain);
                    ho_ErosionRegion.Dispose();
                    // Eroding the domain with a radius-10 circle and subtracting the result from
                    // the domain leaves a band about 10 pixels wide along the image border.
                    HOperatorSet.ErosionCircle(ho_Domain, out ho_ErosionRegion, 10);
                    ho_RegionDifference.Dispose();
                    HOperatorSet.Difference(ho_Domain, ho_ErosionRegion, out ho_RegionDifference);
                    ho_THD.Dispose();
                    // Gray values from 20 to 200 form the candidate region. Its holes are filled
                    // before it is split into components.
                    HOperatorSet.Threshold(ExpGetGlobalVar_glo_Image(), out ho_THD, 20, 200);
                    ho_RegionFillUp.Dispose();
                    HOperatorSet.FillUp(ho_THD, out ho_RegionFillUp);
                    ho_ConnectedRegions.Dispose();
                    HOperatorSet.Connection(ho_RegionFillUp, out ho_ConnectedRegions);
                    ho_SelectedRegions.Dispose();
                    // A component is kept only if both conditions hold: area from 100000 to
                    // 9999999, and height from 200 to 10000.
                    HOperatorSet.SelectShape(ho_ConnectedRegions, out ho_SelectedRegions, 
                        (new HTuple("area")).TupleConcat("height"), "and", 
                        (new HTuple(100000)).TupleConcat(200), 
                        (new HTuple(9999999)).TupleConcat(10000));
                    ho_RegionIntersection1.Dispose();
                    // Only the parts of the kept components that lie inside the border band
                    // remain.
                    HOperatorSet.Intersection(ho_SelectedRegions, ho_RegionDifference, out ho_RegionIntersection1);
                    HOperatorSet.AreaCenter(ho_RegionIntersection1, out hv_Area, out hv_Row3, 
                        out hv_Column3);
                    // An empty intersection has area 0 and passes the test. An overlap of, for
                    // example, 1500 pixels exceeds 1000, so the region is shown in red and the
                    // result is set.
                    if ((int)(new HTuple(hv_Area.TupleGreater(1000))) != 0)
                    {
                        hv_isGoon = 0;
                        AT_AddExecRegion(ho_RegionIntersection1, "zp_black", "result_disp", "red", 
                            "栳??", 1, "");
                        AT_AddExecResultBool("zp_black", "result_disp", 1, "");
                    }
                }
                catch (HalconException HDevExpDefaultException1)
                {
                    // Errors are recorded under zp_black, the name this check also uses for its
                    // display and its result.
                    HDevExpDefaultException1.ToHTuple(out exception);
                    AT_AddErrorInfor("zp_black", exception);
                    AT_AddExecResultBool("result_zpqz", "zp_black", 0, exception);
                    AT_ThrowHalconException("zp_black", exception);
                }

                ho_Domain.Dispose();
                ho_ErosionRegion.Dispose();
                ho_RegionDifference.Dispose();
                ho_THD.Dispose();
                ho_RegionFillUp.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionIntersection1.Dispose();
            }
            catch (HalconException HDevExpDefaultException)
            {
                // These disposals release the HALCON objects when an exception escapes the inner
                // block. The caught exception is then thrown again to the caller.
                ho_Domain.Dispose();
                ho_ErosionRegion.Dispose();
                ho_RegionDifference.Dispose();
                ho_THD.Dispose();
                ho_RegionFillUp.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionIntersection1.Dispose();

                throw HDevExpDefaultException;
            }
        }

    }
}
