/*
 * Decides whether an image holds a wafer at all (empty), finds broken pieces of a wafer on a black
 * background (DetectBlackBroken), and wraps two HDevelop helper procedures. empty works on the
 * image it is given and only returns a flag. DetectBlackBroken reads the corrected image, the
 * wafer model, the found wafer region and its settings through ExpGetGlobalVar_ getters, so
 * whatever sets those values must run before it. It reports through the base class recorders: a
 * verdict, piece sizes, a red region and its run time. The routines that create iconic objects
 * create them empty up front and dispose them both on return and on a HalconException, which is
 * then thrown on.
 */
using ClassBase;
using HalconDotNet;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        #region 站名和显示参数
        /// <summary>
        /// Station name and display settings of the recorded regions. Nothing sets them yet, so
        /// they are read as null tuples.
        /// </summary>
        private HTuple alg_CurStationName;
        private HTuple alg_ROI_DispColor;
        private HTuple alg_ROI_BrokenColor;
        private HTuple alg_ROI_DispText_Grude_Broken;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_CurStationName()
        {
            return alg_CurStationName;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_ROI_DispColor()
        {
            return alg_ROI_DispColor;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_ROI_BrokenColor()
        {
            return alg_ROI_BrokenColor;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_ROI_DispText_Grude_Broken()
        {
            return alg_ROI_DispText_Grude_Broken;
        }
        #endregion

        #region AI前检查
        /// <summary>
        /// 空片检测（AI前），无片时背景色占满整图。hv_IsWafer = 0 when the image holds no wafer, 1
        /// otherwise. The rule is DetectEmpty's: the background band (bright 230..255, or dark
        /// 0..10 on a black background) covering more than 0.8 of the image domain means no wafer.
        /// Records nothing.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical, MethodImpl(MethodImplOptions.NoInlining)]
        public void empty(HObject ho_Image, out HTuple hv_IsWafer)
        {
            // Local iconic variables 

            HObject ho_Region, ho_Domain;

            // Local control variables 

            HTuple hv_Area = new HTuple(), hv_Row = new HTuple();
            HTuple hv_Column = new HTuple(), hv_Area1 = new HTuple();
            HTuple hv_Row1 = new HTuple(), hv_Column1 = new HTuple();
            HTuple hv_Ratio = new HTuple(), hv_RatioMax = new HTuple();
            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out ho_Region);
            HOperatorSet.GenEmptyObj(out ho_Domain);
            hv_IsWafer = new HTuple();
            try
            {
                // Starts as "wafer present"; only the two checks below clear it.
                hv_IsWafer = 1;
                ho_Region.Dispose();
                // Enable_BlackGroud chooses the background band: on a black background an empty
                // station reads 0..10, otherwise 230..255.
                if (algVars.Enable_BlackGroud)
                {
                    HOperatorSet.Threshold(ho_Image, out ho_Region, 0, 10);
                }
                else
                {
                    HOperatorSet.Threshold(ho_Image, out ho_Region, 230, 255);
                }
                // If no pixel falls in the band, the region is empty, its area is 0, the ratio is
                // 0 and the wafer flag stays 1.
                HOperatorSet.AreaCenter(ho_Region, out hv_Area, out hv_Row, out hv_Column);

                ho_Domain.Dispose();
                // The domain is measured rather than width times height, so an image with a
                // reduced domain is judged only on its own pixels, as the threshold above is.
                HOperatorSet.GetDomain(ho_Image, out ho_Domain);
                HOperatorSet.AreaCenter(ho_Domain, out hv_Area1, out hv_Row1, out hv_Column1);

                // An image without pixels holds no wafer either.
                if ((int)(new HTuple(hv_Area1.TupleLessEqual(0))) != 0)
                {
                    hv_IsWafer = 0;
                }
                else
                {
                    // Multiplying by 1.0 makes this a real division, so the ratio is not cut down
                    // to an integer. Example: 4,200,000 of 5,000,000 pixels gives 0.84 > 0.8, so
                    // no wafer; 4,000,000 gives exactly 0.8, which is not greater, so the flag
                    // stays 1.
                    HOperatorSet.TupleDiv(hv_Area * 1.0, hv_Area1 * 1.0, out hv_Ratio);
                    hv_RatioMax = 0.8;
                    if ((int)(new HTuple(hv_Ratio.TupleGreater(hv_RatioMax))) != 0)
                    {
                        hv_IsWafer = 0;
                    }
                }
                ho_Region.Dispose();
                ho_Domain.Dispose();

                return;
            }
            catch (HalconException HDevExpDefaultException)
            {
                ho_Region.Dispose();
                ho_Domain.Dispose();

                throw HDevExpDefaultException;
            }
        }
        #endregion

        #region 黑底破片
        /// <summary>
        /// Last step of the black chain, the black-background twin of DetectBroken: inside the
        /// eroded wafer model, the parts the wafer lacks and the pixels as dark as the background
        /// (Broken_BlackGrayValue) are the broken pieces.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical, MethodImpl(MethodImplOptions.NoInlining),
         System.ComponentModel.Description("DebugBase，BlackBroken_黑底破片检测")]
        public void DetectBlackBroken()
        {
            // Local iconic variables 

            HObject hvErosionImage, hvImage, hvBlackRegion, hvMissRegion, hvBrokenRegion, hvConnectedRegions,
                hvSelectRegions, hvUnionRegion, hvExpImg;

            // Local control variables 

            HTuple hvDepthPixels, hvWidthPixels, hvAreaRegion, hvRowRegion, hvColumnRegion, hvValueWidthPixels, hvValueDepthPixels;
            // Filled through ref by AT_CountSecondsStop.
            HTuple hvExecTime = null;

            // Initialize local and output iconic variables 

            HOperatorSet.GenEmptyObj(out hvErosionImage);
            HOperatorSet.GenEmptyObj(out hvImage);
            HOperatorSet.GenEmptyObj(out hvBlackRegion);
            HOperatorSet.GenEmptyObj(out hvMissRegion);
            HOperatorSet.GenEmptyObj(out hvBrokenRegion);
            HOperatorSet.GenEmptyObj(out hvConnectedRegions);
            HOperatorSet.GenEmptyObj(out hvSelectRegions);
            HOperatorSet.GenEmptyObj(out hvUnionRegion);
            HOperatorSet.GenEmptyObj(out hvExpImg);
            // Disposes each object given and skips any that are null.
            void DisposeAll(params HObject[] objects)
            {
                foreach (HObject obj in objects)
                {
                    obj?.Dispose();
                }
            }

            // The inner catch records the error and then throws through AT_ThrowHalconException;
            // this outer catch receives that exception, disposes every object and passes it on.
            try
            {
                AT_CountSecondsStart("DetectBlackBroken");
                try
                {
                    // With the broken check switched off (0 or less), the run records a passing
                    // verdict and returns. The timer has already started and is never stopped, so
                    // no test time is recorded.
                    if (new HTuple(ExpGetGlobalVar_alg_Broken_Enable().TupleLessEqual(0)) != 0)
                    {
                        // Arguments are group, item, result and info; result 1 passes.
                        AT_AddExecResultBool("DetectBlackBroken", "broken", 1, "defect");
                        DisposeAll(hvErosionImage, hvImage, hvBlackRegion, hvMissRegion, hvBrokenRegion, hvConnectedRegions, hvSelectRegions, hvUnionRegion, hvExpImg);
                        return;
                    }

                    // Depth and width are in the same units as the "um" values reported below, and
                    // dividing by Base_Scale turns them into pixels. Example: depth 300, width
                    // 200, scale 10 gives 30 and 20 pixels, so a piece needs at least 600 pixels
                    // of area.
                    hvDepthPixels = ExpGetGlobalVar_alg_Broken_Depth() / ExpGetGlobalVar_alg_Base_Scale();
                    hvWidthPixels = ExpGetGlobalVar_alg_Broken_Width() / ExpGetGlobalVar_alg_Base_Scale();
                    hvErosionImage.Dispose();
                    // Eroding by Broken_Ero pulls the search area in from the model's edge.
                    HOperatorSet.ErosionCircle(ExpGetGlobalVar_glo_RegionSolarModel(), out hvErosionImage, ExpGetGlobalVar_alg_Broken_Ero());
                    hvImage.Dispose();
                    // The threshold below then only sees pixels inside the eroded model.
                    HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(), hvErosionImage, out hvImage);
                    // Inside the model, a piece broken out shows the black background.
                    hvBlackRegion.Dispose();
                    HOperatorSet.Threshold(hvImage, out hvBlackRegion, 0, ExpGetGlobalVar_alg_Broken_BlackGrayValue());
                    // The model minus the wafer found leaves the pieces missing at its border.
                    hvMissRegion.Dispose();
                    HOperatorSet.Difference(hvErosionImage, ExpGetGlobalVar_glo_SolarRegion(), out hvMissRegion);
                    hvBrokenRegion.Dispose();
                    // Both kinds are merged before Connection, so dark pixels touching a missing
                    // edge piece count as one piece.
                    HOperatorSet.Union2(hvBlackRegion, hvMissRegion, out hvBrokenRegion);
                    hvConnectedRegions.Dispose();
                    HOperatorSet.Connection(hvBrokenRegion, out hvConnectedRegions);
                    hvSelectRegions.Dispose();
                    HOperatorSet.SelectShape(hvConnectedRegions, out hvSelectRegions, "area", "and", 5, 99999999); // 噪声
                    // hvConnectedRegions is freed and reused for the pieces that pass the size
                    // test.
                    hvConnectedRegions.Dispose();
                    // A piece counts when it is at least Broken_Width by Broken_Depth in area.
                    HOperatorSet.SelectShape(hvSelectRegions, out hvConnectedRegions, "area", "and", hvWidthPixels * hvDepthPixels, 99999999);
                    hvUnionRegion.Dispose();
                    // A single region serves the area test and the drawing; with no piece left its
                    // area is 0.
                    HOperatorSet.Union1(hvConnectedRegions, out hvUnionRegion);
                    hvExpImg.Dispose();
                    // The 2-pixel dilation applies only to the drawn region, so its outline sits
                    // just outside the piece; the area test below uses the undilated union.
                    HOperatorSet.DilationCircle(hvUnionRegion, out hvExpImg, 2);
                    HOperatorSet.AreaCenter(hvUnionRegion, out hvAreaRegion, out hvRowRegion, out hvColumnRegion);
                    if (new HTuple(hvAreaRegion.TupleGreater(0)) != 0)
                    {
                        // Width and height are taken per piece, and the minimum of each is taken
                        // separately, so the two values may come from different pieces. Example:
                        // pieces of 40x10 and 12x30 pixels at scale 10 report width 120 and height
                        // 100.
                        HOperatorSet.RegionFeatures(hvConnectedRegions, "width", out hvValueWidthPixels);
                        HOperatorSet.RegionFeatures(hvConnectedRegions, "height", out hvValueDepthPixels);
                        AT_AddExecDataValue("DetectBlackBroken", "width", "value", hvValueWidthPixels.TupleMin() * ExpGetGlobalVar_alg_Base_Scale(), "um");
                        AT_AddExecDataValue("DetectBlackBroken", "height", "value", hvValueDepthPixels.TupleMin() * ExpGetGlobalVar_alg_Base_Scale(), "um");
                        // Result 0 makes GetTestResult fail the DetectBlackBroken group, naming
                        // the item "broken".
                        AT_AddExecResultBool("DetectBlackBroken", "broken", 0, "defect");
                        // AT_AddExecRegion copies the region, so hvExpImg can still be disposed
                        // below.
                        AT_AddExecRegion(hvExpImg, "DetectBlackBroken", "err-broken", "err-broken", "red", 0, "err-broken");
                    }
                    else
                    {
                        // No piece passed the size test, so the check passes.
                        AT_AddExecResultBool("DetectBlackBroken", "broken", 1, "defect");
                    }
                }
                catch (HalconException toExp)
                {
                    // The exception's error tuple is used for both the error record and the
                    // verdict.
                    toExp.ToHTuple(out HTuple hv_ExpErrInfor);
                    AT_AddErrorInfor("DetectBlackBroken", hv_ExpErrInfor);
                    // Fails a separate "result-cal" group whose item names this routine.
                    AT_AddExecResultBool("result-cal", "DetectBlackBroken", 0, hv_ExpErrInfor);
                    // This throws, so the timing and disposal lines that follow are skipped on
                    // error; the outer catch disposes instead.
                    AT_ThrowHalconException("DetectBlackBroken", hv_ExpErrInfor);
                }

                // The time is recorded only on the successful path.
                AT_CountSecondsStop("DetectBlackBroken", ref hvExecTime);
                AT_AddTestInfo("DetectBlackBroken", hvExecTime);
                DisposeAll(hvErosionImage, hvImage, hvBlackRegion, hvMissRegion, hvBrokenRegion, hvConnectedRegions, hvSelectRegions, hvUnionRegion, hvExpImg);
            }
            catch (HalconException HDevExpDefaultException)
            {
                DisposeAll(hvErosionImage, hvImage, hvBlackRegion, hvMissRegion, hvBrokenRegion, hvConnectedRegions, hvSelectRegions, hvUnionRegion, hvExpImg);
                throw HDevExpDefaultException;
            }
        }
        #endregion

        #region HDevelop标准过程
        /// <summary>
        /// HDevelop's disp_message: writes the text into the window at (row, column), in window
        /// or image coordinates, in the colour; the host SDK's HalconUtil holds the procedure.
        /// </summary>
        public void disp_message(HTuple hv_WindowHandle, HTuple hv_String, HTuple hv_CoordSystem,
            HTuple hv_Row, HTuple hv_Column, HTuple hv_Color, HTuple hv_Box)
        {
            // In HalconUtil, any coordinate system other than "window" is treated as image, box
            // "false" draws no box, and any value other than "true" sets the box colour.
            HalconUtil.disp_message(hv_WindowHandle, hv_String, hv_CoordSystem, hv_Row, hv_Column, hv_Color, hv_Box);
        }

        /// <summary>
        /// HDevelop's select_mask_obj: keeps the objects whose mask entry is 1, in their order.
        /// The mask needs one entry per object.
        /// </summary>
        public void select_mask_obj(HObject ho_Objects, out HObject ho_SelectedObjects, HTuple hv_Mask)
        {
            // Local iconic variables 

            HObject ho_ObjectSelected = null;

            // Local control variables 

            HTuple hv_Number = new HTuple(), hv_Index = new HTuple();
            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out ho_SelectedObjects);
            HOperatorSet.GenEmptyObj(out ho_ObjectSelected);
            try
            {
                HOperatorSet.CountObj(ho_Objects, out hv_Number);
                // A mask of the wrong length throws; the catch below disposes the working object
                // and throws the exception on.
                if ((int)(new HTuple((new HTuple(hv_Mask.TupleLength())).TupleNotEqual(hv_Number))) != 0)
                {
                    throw new HalconException("select_mask_obj: the mask needs one entry per object");
                }
                // HALCON object indices start at 1 and tuple indices at 0, hence Index - 1 below.
                // Example: mask [1,0,1] on three objects keeps objects 1 and 3.
                HTuple end_val = hv_Number;
                HTuple step_val = 1;
                // With no objects the loop does not run and the output stays empty.
                for (hv_Index = 1; hv_Index.Continue(end_val, step_val); hv_Index = hv_Index.TupleAdd(step_val))
                {
                    // Only entries equal to exactly 1 select an object; 0, 2 or -1 do not.
                    if ((int)(new HTuple(((hv_Mask.TupleSelect(hv_Index - 1))).TupleEqual(1))) != 0)
                    {
                        ho_ObjectSelected.Dispose();
                        HOperatorSet.SelectObj(ho_Objects, out ho_ObjectSelected, hv_Index);
                        {
                            // ConcatObj builds a new object, so the old collection is disposed and
                            // then replaced, and none is left behind.
                            HObject ExpTmpOutVar_0;
                            HOperatorSet.ConcatObj(ho_SelectedObjects, ho_ObjectSelected, out ExpTmpOutVar_0);
                            ho_SelectedObjects.Dispose();
                            ho_SelectedObjects = ExpTmpOutVar_0;
                        }
                    }
                }
                // Only the working object is disposed; the collected objects go to the caller.
                ho_ObjectSelected.Dispose();

                return;
            }
            catch (HalconException HDevExpDefaultException)
            {
                ho_ObjectSelected.Dispose();

                throw HDevExpDefaultException;
            }
        }
        #endregion
    }
}
