/*
 * Runs a chain of HALCON checks on the grayscale image from the shared global getters. Each check
 * reports a go-on flag: 1 lets the chain continue and 0 means a defect was found. Each check
 * records its findings through AT_AddExecRegion and AT_AddExecResultBool. TestTradionBlack runs
 * the steps in a fixed order and stops at the first step that returns 0. It also records each
 * step's time and finally leaves a copy of an image in ho_ImageOri. BlackGenSeachRoi publishes its
 * bounding box only through the global ROI setters. Every check frees its HObjects on each exit
 * path and reports HALCON errors before rethrowing them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Security;
using ATAiData;
using ClassBase;
using HalconDotNet;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        #region 分步流程

        /// <summary>
        /// Looks for indentations along the outline of the largest dark region. It compares that
        /// region with a copy whose gaps have been closed by very long closings. hv_isGoon comes
        /// back as 1 when the check is disabled or nothing is found, and as 0 when a gap passes the
        /// size filter.
        /// </summary>
        public void DetectBrokenBig(out HTuple hv_isGoon)
        {
            HObject ho_RegionThreshold = default(HObject);

            HObject ho_OpeningOri = default(HObject);
            HObject ho_ImageFillUp = default(HObject);
            HObject ho_OpeningBord = default(HObject);
            HObject ho_SolorGrugECO_temp = default(HObject);
            HObject ho_SolorGrugECO2 = default(HObject);
            HObject ho_SolorGrugECO3 = default(HObject);
            HObject ho_ConnectedRegions1 = default(HObject);
            HObject ho_ClosingMask = default(HObject);
            HObject ho_ClosingBordGuai = default(HObject);
            HObject ho_solarGrud = default(HObject);
            HObject ho_SolarGrudempty = default(HObject);

            // Local control variables 
            HTuple hv_Area = new HTuple(), hv_Row = new HTuple();
            HTuple hv_Column = new HTuple(), hv_err = null;
            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out ho_RegionThreshold);

            // Every iconic variable starts as an empty object, so the Dispose calls on every exit
            // path are valid even for variables the run never reached.
            HOperatorSet.GenEmptyObj(out ho_OpeningOri);
            HOperatorSet.GenEmptyObj(out ho_ImageFillUp);
            HOperatorSet.GenEmptyObj(out ho_OpeningBord);
            HOperatorSet.GenEmptyObj(out ho_SolorGrugECO_temp);
            HOperatorSet.GenEmptyObj(out ho_SolorGrugECO2);
            HOperatorSet.GenEmptyObj(out ho_SolorGrugECO3);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions1);
            HOperatorSet.GenEmptyObj(out ho_ClosingMask);
            HOperatorSet.GenEmptyObj(out ho_ClosingBordGuai);
            HOperatorSet.GenEmptyObj(out ho_solarGrud);
            HOperatorSet.GenEmptyObj(out ho_SolarGrudempty);

            // The out parameter is assigned before any HALCON call, so it holds a value even if
            // the first operator throws.
            hv_isGoon = new HTuple();
            try
            {
                try
                {
                    hv_isGoon = 1;
                    // A configured value of zero or below skips the check, and hv_isGoon stays 1
                    // so the caller goes on to its next step.
                    if ((int)(new HTuple(ExpGetGlobalVar_alg_EnableBrokenNewBig().TupleLessEqual(0))) != 0)
                    {

                        // The cleanup after the try block is bypassed by this early return, so the
                        // objects are freed here instead.
                        ho_RegionThreshold.Dispose();

                        ho_OpeningOri.Dispose();
                        ho_ImageFillUp.Dispose();
                        ho_OpeningBord.Dispose();
                        ho_SolorGrugECO_temp.Dispose();
                        ho_SolorGrugECO2.Dispose();
                        ho_SolorGrugECO3.Dispose();
                        ho_ConnectedRegions1.Dispose();
                        ho_ClosingMask.Dispose();
                        ho_ClosingBordGuai.Dispose();
                        ho_solarGrud.Dispose();
                        ho_SolarGrudempty.Dispose();


                        return;
                    }

                    ho_RegionThreshold.Dispose();
                    // Keeps pixels from 0 up to the configured location threshold, which is the
                    // dark part of the image.
                    HOperatorSet.Threshold(ExpGetGlobalVar_glo_Image(), out ho_RegionThreshold, 0, ExpGetGlobalVar_alg_Location_Thr());


                    ho_OpeningOri.Dispose();
                    // An opening with a 1-wide, 20-tall rectangle keeps only places where a
                    // vertical 20-row bar fits. For example, a horizontal strip 10 rows tall
                    // vanishes completely.
                    HOperatorSet.OpeningRectangle1(ho_RegionThreshold, out ho_OpeningOri, 1, 20);

                    ho_ImageFillUp.Dispose();
                    // Filling holes stops brighter details inside the region from splitting it
                    // into pieces in the steps that follow.
                    HOperatorSet.FillUp(ho_OpeningOri, out ho_ImageFillUp);

                    ho_OpeningBord.Dispose();
                    // This is the same opening turned 90 degrees: features narrower than 20
                    // columns are removed.
                    HOperatorSet.OpeningRectangle1(ho_ImageFillUp, out ho_OpeningBord, 20, 1);


                    ho_SolorGrugECO_temp.Dispose();
                    HOperatorSet.Connection(ho_OpeningBord, out ho_SolorGrugECO_temp);

                    ho_SolorGrugECO2.Dispose();
                    // Only the largest connected piece is carried forward.
                    HOperatorSet.SelectShapeStd(ho_SolorGrugECO_temp, out ho_SolorGrugECO2, "max_area", 70);

                    ho_SolorGrugECO3.Dispose();
                    // Closing and then opening with the same vertical bar first bridges vertical
                    // gaps shorter than 20 rows. It then strips slivers shorter than 20 rows that
                    // the closing may have left.
                    HOperatorSet.ClosingRectangle1(ho_SolorGrugECO2, out ho_SolorGrugECO3, 1, 20);

                    ho_ClosingMask.Dispose();
                    HOperatorSet.OpeningRectangle1(ho_SolorGrugECO3, out ho_ClosingMask, 1, 20);
                    ho_ConnectedRegions1.Dispose();
                    HOperatorSet.Connection(ho_ClosingMask, out ho_ConnectedRegions1);
                    {
                        ho_ClosingBordGuai.Dispose();
                        // The opening can split the region again, so the largest piece is picked
                        // once more. ho_ClosingBordGuai keeps this outline before the big closings
                        // as the reference for the difference below.
                        HOperatorSet.SelectShapeStd(ho_ConnectedRegions1, out ho_ClosingBordGuai, "max_area", 70);
                        ho_ClosingMask.Dispose();
                        // A 240x1 closing followed by a 1x240 closing fills indentations up to 239
                        // pixels across, first horizontally and then vertically. For example, a
                        // notch 100 columns wide and 30 rows deep on the top edge is filled by the
                        // first pass.
                        HOperatorSet.ClosingRectangle1(ho_ClosingBordGuai, out ho_ClosingMask, 240, 1);
                        ho_solarGrud.Dispose();
                        HOperatorSet.ClosingRectangle1(ho_ClosingMask, out ho_solarGrud, 1, 240);

                        ho_SolarGrudempty.Dispose();
                        // Eroding by 3 pixels trims the filled outline so that boundary
                        // differences only a few pixels wide do not survive the difference step.
                        HOperatorSet.ErosionCircle(ho_solarGrud, out ho_SolarGrudempty, 3);
                        AT_AddExecRegion(ho_SolarGrudempty, (new HTuple("confirm破边mask")), "", (new HTuple(1)), ExpGetGlobalVar_alg_ROI_DispColor(),
                                        0, (new HTuple("confirm去掉角点内segment到边上框")));

                        ho_OpeningBord.Dispose();
                        // The difference is the set of pixels added by the big closings, which are
                        // the indentations. The 100x30 notch, after the 3-pixel erosion, remains
                        // as a region of roughly 94x27.
                        HOperatorSet.Difference(ho_SolarGrudempty, ho_ClosingBordGuai, out ho_OpeningBord);
                        ho_SolorGrugECO3.Dispose();
                        HOperatorSet.Connection(ho_OpeningBord, out ho_SolorGrugECO3);
                        ho_ClosingBordGuai.Dispose();


                        // Both area and height must be at least 5 ("and"). The roughly 94x27 notch
                        // passes, while a speck 3 rows tall is dropped.
                        HOperatorSet.SelectShape(ho_SolorGrugECO3, out ho_ClosingBordGuai, (new HTuple("area")).TupleConcat("height"),
                            "and", (new HTuple(5)).TupleConcat(5), (new HTuple(999999)).TupleConcat(999999));

                        // AreaCenter gives one area per remaining region. When nothing passed the
                        // filter, the object is empty and the tuples are empty.
                        HOperatorSet.AreaCenter(ho_ClosingBordGuai, out hv_Area, out hv_Row, out hv_Column);

                        if ((int)(new HTuple(hv_Area.TupleGreater(0))) != 0)
                        {
                            // The display calls run only when a HALCON development window is open.
                            // They have no effect on the result.
                            if (HDevWindowStack.IsOpen())
                            {
                                HOperatorSet.ClearWindow(HDevWindowStack.GetActive());
                            }
                            if (HDevWindowStack.IsOpen())
                            {
                                HOperatorSet.DispObj(ExpGetGlobalVar_glo_Image(), HDevWindowStack.GetActive());
                            }
                            if (HDevWindowStack.IsOpen())
                            {
                                HOperatorSet.DispObj(ho_ClosingBordGuai, HDevWindowStack.GetActive());
                            }

                            ho_solarGrud.Dispose();
                            // The reported region is enlarged by 15 pixels on each side of the
                            // found gaps.
                            HOperatorSet.DilationCircle(ho_ClosingBordGuai, out ho_solarGrud, 15);
                            AT_AddExecResultBool((new HTuple("幅条")), (new HTuple("Is_Goon")), 0, "");

                            AT_AddExecRegion(ho_solarGrud, (new HTuple("幅条")), "", (new HTuple("ROI_10")), ExpGetGlobalVar_alg_ROI_BrokenColor(),
                                        0, ExpGetGlobalVar_alg_ROI_DispText_Grude_Broken());
                            // A value of 0 tells the caller to stop its chain at this check.
                            hv_isGoon = 0;
                        }


                    }
                }
                catch (HalconException HDevExpDefaultException1)
                {
                    // A HALCON error is converted to a tuple and recorded as error info and as a
                    // false result under the same name. It is then passed to
                    // AT_ThrowHalconException.
                    HDevExpDefaultException1.ToHTuple(out hv_err);
                    AT_AddErrorInfor((new HTuple("幅条")), hv_err);
                    AT_AddExecResultBool((new HTuple("幅条")), (new HTuple("幅条")), 0, hv_err);
                    AT_ThrowHalconException((new HTuple("幅条")), hv_err);
                }
                // This is the normal path's cleanup; the early-return branch above frees the same
                // objects on its own.
                ho_RegionThreshold.Dispose();

                ho_OpeningOri.Dispose();
                ho_ImageFillUp.Dispose();
                ho_OpeningBord.Dispose();
                ho_SolorGrugECO_temp.Dispose();
                ho_SolorGrugECO2.Dispose();
                ho_SolorGrugECO3.Dispose();
                ho_ConnectedRegions1.Dispose();
                ho_ClosingMask.Dispose();
                ho_ClosingBordGuai.Dispose();
                ho_solarGrud.Dispose();
                ho_SolarGrudempty.Dispose();
            }
            catch (HalconException HDevExpDefaultException)
            {
                // If an exception escapes the inner handler, all objects are freed here and the
                // exception is rethrown to the caller.
                ho_RegionThreshold.Dispose();

                ho_OpeningOri.Dispose();
                ho_ImageFillUp.Dispose();
                ho_OpeningBord.Dispose();
                ho_SolorGrugECO_temp.Dispose();
                ho_SolorGrugECO2.Dispose();
                ho_SolorGrugECO3.Dispose();
                ho_ConnectedRegions1.Dispose();
                ho_ClosingMask.Dispose();
                ho_ClosingBordGuai.Dispose();
                ho_solarGrud.Dispose();
                ho_SolarGrudempty.Dispose();

                throw HDevExpDefaultException;
            }

            return;
        }




        #endregion

        #region 流程节点

        #region 激光隐裂

        /// <summary>
        /// On .NET Framework, HandleProcessCorruptedStateExceptions lets the catch (Exception)
        /// below also receive corrupted-state exceptions such as access violations.
        /// SecurityCritical is required alongside it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        [Description("激光隐裂")]
        public void TestTradionBlack()
        {
            // t1 to t10 hold elapsed milliseconds for each timed stage. A stage that is never
            // reached keeps its empty string, which shows up as a blank in the summary built in
            // finally.
            string t1 = string.Empty;
            string t2 = string.Empty;
            string t3 = string.Empty;
            string t4 = string.Empty;
            string t5 = string.Empty;
            string t6 = string.Empty;
            string t7 = string.Empty;
            string t8 = string.Empty;
            string t9 = string.Empty;
            string t10 = string.Empty;
            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Restart();
                // When the traditional chain is disabled, no check runs and ho_ImageOri simply
                // becomes a copy of glo_Image.
                if (algVars.Enable_Tradion)
                {
                    // isOK0 is reused as the out flag of every step. A step runs only while the
                    // previous one returned 1 or more.
                    HTuple isOK0 = 1;
                    HTuple isOKDoubleColor = 1;
                    BlackGenSeachRoi();
                    watch.Stop();
                    t1 = watch.ElapsedMilliseconds.ToString();

                    watch.Restart();
                    DetectBlackLargeBreak(out isOK0);
                    watch.Stop();
                    t2 = watch.ElapsedMilliseconds.ToString();

                    if (isOK0 >= 1)
                    {
                        watch.Restart();
                        DetectBlackEmpty(out isOK0);
                        watch.Stop();
                        t3 = watch.ElapsedMilliseconds.ToString();
                        if (isOK0 >= 1)
                        {
                            watch.Restart();
                            DetectBlackPosition(out isOK0);
                            watch.Stop();
                            t4 = watch.ElapsedMilliseconds.ToString();
                            if (isOK0 >= 1)
                            {
                                watch.Restart();
                                // DetectBlackLargeBreak runs a second time here, and this run is
                                // timed as t5; t2 timed the first run.
                                DetectBlackLargeBreak(out isOK0);
                                watch.Stop();
                                t5 = watch.ElapsedMilliseconds.ToString();
                                if (isOK0 >= 1)
                                {
                                    watch.Restart();
                                    DetectBlackBrokenBig(out isOK0);//特小面积破片
                                    watch.Stop();
                                    t6 = watch.ElapsedMilliseconds.ToString();
                                    if (isOK0 >= 1)
                                    {
                                        watch.Restart();
                                        // Edge correction and location are timed together as t7.
                                        BlackImageCorrect();//边沿矫正、
                                        BlackLocation();//片位置定位
                                        watch.Stop();
                                        t7 = watch.ElapsedMilliseconds.ToString();

                                        watch.Restart();
                                        // The double-colour check reports through its own flag,
                                        // and that flag must equal exactly 1 for the remaining
                                        // steps to run.
                                        DetectBlackDoubleSolor(out isOKDoubleColor);
                                        watch.Stop();
                                        t8 = watch.ElapsedMilliseconds.ToString();
                                        if (isOKDoubleColor == 1)
                                        {
                                            watch.Restart();
                                            DetectBlackLineIvert();//颠倒片异常检测
                                            watch.Stop();
                                            t9 = watch.ElapsedMilliseconds.ToString();
                                            if (isOK0 >= 1)
                                            {
                                                watch.Restart();
                                                BlackGenSolarModel();
                                                DetectBlackBroken();//正常亮破片黑破片
                                                watch.Stop();
                                                t10 = watch.ElapsedMilliseconds.ToString();
                                            }
                                        }

                                    }
                                }

                            }
                        }
                    }

                    // Wherever the chain stopped, ho_ImageOri is replaced with a copy of every
                    // object in glo_ImageCorrect, even when BlackImageCorrect never ran. The
                    // previous object is disposed first so it is not leaked.
                    ho_ImageOri?.Dispose();
                    ho_ImageOri = glo_ImageCorrect.CopyObj(1, -1);


                }
                else
                {
                    ho_ImageOri?.Dispose();
                    ho_ImageOri = glo_Image.CopyObj(1, -1);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown. The message is appended to testError and logged,
                // the method returns normally, and the finally block still builds the timing
                // summary.
                testError += "自定义流程错误:" + ex.Message + ";";
                LogUtil.LogError($"算法流程：{testError}");


            }
            finally
            {
                // The ten labelled timings are concatenated in order t1 to t10, and the result
                // overwrites timeTradSignal on every call.
                string tt1 = $"控制定位:{t1}；控制片缺失:{t2}；片是否存在:{t3}；区分AB面:{t4}；";
                string tt2 = $"EL2.5大尺寸破片:{t5}；找到fov:{t6}；anchor定位:{t7}；";
                string tt3 = $"基础点:{t8}；白色片:{t9}；透光问题图像矫正:{t10}";
                timeTradSignal = tt1 + tt2 + tt3;
                HTuple area = new HTuple(), row, col;
                // AreaCenter runs only on a valid object: if the chain failed right after
                // ho_ImageOri was released, it would otherwise throw out of the finally block.
                if (HalconUtil.IsHObjValid(ho_ImageOri))
                {
                    HOperatorSet.AreaCenter(ho_ImageOri, out area, out row, out col);
                }
                // The fallback copy of glo_Image is taken when the object is invalid or has no
                // positive area.
                if (!HalconUtil.IsHObjValid(ho_ImageOri) || !(area > 0))
                {
                    ho_ImageOri?.Dispose();
                    ho_ImageOri = glo_Image.CopyObj(1, -1);
                }
            }

        }



        /// <summary>
        /// Takes the axis-aligned bounding box of the very dark pixels and stores its corners
        /// through the global ROI setters. Only those globals outlive the call.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public void BlackGenSeachRoi()
        {
            HObject ho_Image = null;

            HTuple LeftX = null, LeftY = null, RightX = null;
            HTuple RightY = null, err = null;
            HOperatorSet.GenEmptyObj(out ho_Image);

            try
            {
                try
                {
                    //生成主ROI
                    ho_Image.Dispose();
                    // Keeps grey values 0 to 10.
                    HOperatorSet.Threshold(ExpGetGlobalVar_glo_Image(), out ho_Image, 0, 10);

                    // SmallestRectangle1 returns top row, left column, bottom row and right
                    // column. So LeftX receives the top row, LeftY the left column, RightX the
                    // bottom row and RightY the right column.
                    HOperatorSet.SmallestRectangle1(ho_Image, out LeftX, out LeftY, out RightX, out RightY);

                    ExpSetGlobalVar_alg_ROI_LeftX(LeftX);
                    ExpSetGlobalVar_alg_ROI_LeftY(LeftY);
                    ExpSetGlobalVar_alg_ROI_RightX(RightX);
                    ExpSetGlobalVar_alg_ROI_RightY(RightY);

                    ho_Image.Dispose();
                    // The rectangle built from the stored globals is disposed just below. Only the
                    // values in the global ROI settings remain after the call.
                    HOperatorSet.GenRectangle1(out ho_Image, ExpGetGlobalVar_alg_ROI_LeftX(), ExpGetGlobalVar_alg_ROI_LeftY(),
                        ExpGetGlobalVar_alg_ROI_RightX(), ExpGetGlobalVar_alg_ROI_RightY());
                }
                catch (HalconException HDevExpDefaultException1)
                {


                    // Errors are recorded under the current station name rather than a fixed tag.
                    HDevExpDefaultException1.ToHTuple(out err);
                    AT_AddErrorInfor(ExpGetGlobalVar_alg_CurStationName(), err);
                    AT_AddExecResultBool(ExpGetGlobalVar_alg_CurStationName(), ExpGetGlobalVar_alg_CurStationName(), 0, err);
                    AT_ThrowHalconException(ExpGetGlobalVar_alg_CurStationName(), err);
                }

                ho_Image.Dispose();
            }
            catch (HalconException HDevExpDefaultException)
            {
                ho_Image.Dispose();

                throw HDevExpDefaultException;
            }

            return;
        }

        /// <summary>
        /// Detects a large missing part inside the oriented bounding box of the main mid-grey
        /// region. hv_isDetectOK is 1 to continue and 0 when such a part is found, and each outcome
        /// is recorded under "oppFAR4".
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical, Description("DebugBase，BlackLargeBreak_特大破片")]
        public void DetectBlackLargeBreak(out HTuple hv_isDetectOK)
        {
            HObject ho_ImageFillUp = null, ho_ConnectedRegions = null;
            HObject ho_SelectedRegions = null, ho_RegionDifference = null;
            HObject ho_ConnectedRegions2 = null, ho_ProcessRegionsesEco1 = null;
            HObject ho_ProcessRegions = null;
            // Local control variables 
            HTuple hv_Area = new HTuple();
            HTuple hv_Row = new HTuple(), hv_Column = new HTuple();
            HTuple hv_Row1 = new HTuple(), hv_Column1 = new HTuple();
            HTuple hv_Phi = new HTuple(), hv_Length1 = new HTuple();
            HTuple hv_Length2 = new HTuple(), hv_BreakArea = new HTuple();
            HTuple hv_BreakRow = new HTuple(), hv_BreakColumn = new HTuple();

            HTuple hv_Exception = null;
            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out ho_ImageFillUp);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions);
            HOperatorSet.GenEmptyObj(out ho_RegionDifference);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions2);
            HOperatorSet.GenEmptyObj(out ho_ProcessRegionsesEco1);
            HOperatorSet.GenEmptyObj(out ho_ProcessRegions);
            hv_isDetectOK = new HTuple();
            try
            {
                try
                {
                    hv_isDetectOK = 1;

                    ho_ImageFillUp.Dispose();
                    // Keeps grey values from 20 to 200.
                    HOperatorSet.Threshold(ExpGetGlobalVar_glo_Image(), out ho_ImageFillUp, 20, 200);
                    ho_ConnectedRegions.Dispose();
                    // Filling holes means that dark defects enclosed by the region are not counted
                    // as missing area.
                    HOperatorSet.FillUp(ho_ImageFillUp, out ho_ConnectedRegions);
                    ho_SelectedRegions.Dispose();
                    HOperatorSet.Connection(ho_ConnectedRegions, out ho_SelectedRegions);

                    ho_ImageFillUp.Dispose();
                    // The variables are reused: ho_ImageFillUp now holds the largest connected
                    // piece.
                    HOperatorSet.SelectShapeStd(ho_SelectedRegions, out ho_ImageFillUp, "max_area",
                        70);
                    HOperatorSet.AreaCenter(ho_ImageFillUp, out hv_Area, out hv_Row, out hv_Column);

                    // With no region found, the check records go-on 1 in the else branch and does
                    // nothing else.
                    if ((int)(new HTuple(hv_Area.TupleGreater(0))) != 0)
                    {
                        // The oriented bounding rectangle gives a centre, an angle and two
                        // half-lengths.
                        HOperatorSet.SmallestRectangle2(ho_ImageFillUp, out hv_Row1, out hv_Column1,
                            out hv_Phi, out hv_Length1, out hv_Length2);

                        ho_SelectedRegions.Dispose();
                        HOperatorSet.GenRectangle2(out ho_SelectedRegions, hv_Row1, hv_Column1, hv_Phi,
                            hv_Length1, hv_Length2);
                        ho_ConnectedRegions.Dispose();
                        // Eroding by a circle of radius 90 shrinks the rectangle by 90 pixels on
                        // every side. For example, half-lengths of 2500 and 2000 become about 2410
                        // and 1910.
                        HOperatorSet.ErosionCircle(ho_SelectedRegions, out ho_ConnectedRegions, 90);
                        ho_RegionDifference.Dispose();
                        // Removing the region from the shrunken rectangle leaves only the places
                        // inside it that the region does not cover.
                        HOperatorSet.Difference(ho_ConnectedRegions, ho_ImageFillUp, out ho_RegionDifference);
                        ho_ConnectedRegions2.Dispose();
                        HOperatorSet.Connection(ho_RegionDifference, out ho_ConnectedRegions2);
                        ho_ProcessRegionsesEco1.Dispose();
                        // Only pieces whose "hor_dist" feature is at least 9000 are kept.
                        HOperatorSet.SelectShape(ho_ConnectedRegions2, out ho_ProcessRegionsesEco1,
                            "hor_dist", "and", 9000, 99999999999L);
                        ho_ProcessRegions.Dispose();
                        // The kept pieces are enlarged by 80 pixels before they are reported.
                        HOperatorSet.DilationCircle(ho_ProcessRegionsesEco1, out ho_ProcessRegions,
                            80);
                        HOperatorSet.AreaCenter(ho_ProcessRegions, out hv_BreakArea, out hv_BreakRow, out hv_BreakColumn);
                        // This tests how many areas were returned, not their values. Any selected
                        // piece sets the flag to 0.
                        if ((int)(new HTuple((new HTuple(hv_BreakArea.TupleLength())).TupleGreater(
                            0))) != 0)
                        {
                            hv_isDetectOK = 0;
                            // The found region is recorded in red as ROI_9, and "Is_Goon" is
                            // recorded as false.
                            AT_AddExecRegion(ho_ProcessRegions, (new HTuple("oppFAR4")), "", (new HTuple("ROI_9")), "red", 0, "ROI_LargeBreak");
                            AT_AddExecResultBool((new HTuple("oppFAR4")), "Is_Goon", 0, "无");
                        }
                        else
                        {
                            AT_AddExecResultBool((new HTuple("oppFAR4")), "Is_Goon", 1, "无");
                        }

                    }
                    else
                    {
                        AT_AddExecResultBool((new HTuple("oppFAR4")), "Is_Goon", 1, "无");
                    }
                }
                catch (HalconException HDevExpDefaultException1)
                {
                    // Same error pattern as the other checks: record error info and a false result
                    // under "oppFAR4", then pass the error on to AT_ThrowHalconException.
                    HDevExpDefaultException1.ToHTuple(out hv_Exception);
                    AT_AddErrorInfor((new HTuple("oppFAR4")), hv_Exception);
                    AT_AddExecResultBool((new HTuple("oppFAR4")), (new HTuple("oppFAR4")), 0, hv_Exception);
                    AT_ThrowHalconException((new HTuple("oppFAR4")), hv_Exception);
                }

                ho_ImageFillUp.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionDifference.Dispose();
                ho_ConnectedRegions2.Dispose();
                ho_ProcessRegionsesEco1.Dispose();
                ho_ProcessRegions.Dispose();
            }
            catch (HalconException HDevExpDefaultException)
            {
                ho_ImageFillUp.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionDifference.Dispose();
                ho_ConnectedRegions2.Dispose();
                ho_ProcessRegionsesEco1.Dispose();
                ho_ProcessRegions.Dispose();

                throw HDevExpDefaultException;
            }

            return;
        }






        #endregion

        #endregion
    }
}
