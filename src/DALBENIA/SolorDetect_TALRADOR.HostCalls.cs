/*
 * Adapts the TALRADOR solar-cell inspection to the host framework by filling in the ImgProcessBase
 * overrides. Init loads the parameter object after a key check and calls AtAiIni. Before each run,
 * UpdataPare pushes the general and algorithm settings into global variables, releases the
 * previous run's regions and images, and copies in the new image. InitDetectList maps result item
 * names to display names. DrawDisplayImg later renders the image, the enabled regions and a
 * verdict line from DetectResultList into a snapshot.
 */
using ClassBase;
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        /// <summary>
        /// Copies every field of algVars into its matching ExpSetGlobalVar_alg_ setter, and each
        /// bool flag is passed as 1 or 0. UpdataPare calls this on every run, so a change to
        /// algVars takes effect at the next UpdataPare. algVars must already be set by Init or
        /// InitAlgVar, or the first access fails.
        /// </summary>
        public void AlgVar()
        {
            // Each setter takes one value, so the order of these calls does not matter between
            // them.
            ExpSetGlobalVar_alg_Base_Scale(algVars.Base_Scale);
            ExpSetGlobalVar_alg_Location_Thr(algVars.Location_Thr);
            ExpSetGlobalVar_alg_Location_BlackThrMin(algVars.Location_BlackThrMin);
            ExpSetGlobalVar_alg_Broken_Enable(algVars.Broken_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_Broken_Depth(algVars.Broken_Depth);
            ExpSetGlobalVar_alg_Broken_Width(algVars.Broken_Width);
            ExpSetGlobalVar_alg_Broken_CornerLenH(algVars.Broken_CornerLenH);
            ExpSetGlobalVar_alg_Broken_CornerLenV(algVars.Broken_CornerLenV);
            ExpSetGlobalVar_alg_Broken_GrayValue(algVars.Broken_GrayValue);
            ExpSetGlobalVar_alg_Broken_OffsetPix(algVars.Broken_OffsetPix);
            ExpSetGlobalVar_alg_Broken_Ero(algVars.Broken_Ero);
            ExpSetGlobalVar_alg_Broken_BlackGrayValue(algVars.Broken_BlackGrayValue);
            ExpSetGlobalVar_alg_EdgeChip_Enable(algVars.EdgeChip_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_EdgeChip_Thr(algVars.EdgeChip_Thr);
            ExpSetGlobalVar_alg_EdgeChip_RightLeftThr(algVars.EdgeChip_RightLeftThr);
            ExpSetGlobalVar_alg_EdgeChip_Area(algVars.EdgeChip_Area);
            ExpSetGlobalVar_alg_EdgeChip_Width(algVars.EdgeChip_Width);
            ExpSetGlobalVar_alg_EdgeChip_Height(algVars.EdgeChip_Height);
            ExpSetGlobalVar_alg_HideCrack_Direction(algVars.HideCrack_Direction);
            ExpSetGlobalVar_alg_HideCrack_Enable(algVars.HideCrack_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_HideCrack_Ero(algVars.HideCrack_Ero);
            ExpSetGlobalVar_alg_HideCrack_Thr(algVars.HideCrack_Thr);
            ExpSetGlobalVar_alg_HideCrack_Area(algVars.HideCrack_Area);
            ExpSetGlobalVar_alg_HideCrack_Length(algVars.HideCrack_Length);
            ExpSetGlobalVar_alg_Edge_Enable(algVars.Edge_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_Edge_Ero(algVars.Edge_Ero);
            ExpSetGlobalVar_alg_Edge_BDDil(algVars.Edge_BDDil);
            ExpSetGlobalVar_alg_Edge_LRDil(algVars.Edge_LRDil);
            ExpSetGlobalVar_alg_Edge_BDCarckSize(algVars.Edge_BDCarckSize);
            ExpSetGlobalVar_alg_Edge_LRCarckSize(algVars.Edge_LRCarckSize);
            ExpSetGlobalVar_alg_Edge_UpDownThthreshold(algVars.Edge_UpDownThthreshold);
            ExpSetGlobalVar_alg_InnerHide_Enable(algVars.InnerHide_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_InnerHide_Dil(algVars.InnerHide_Dil);
            ExpSetGlobalVar_alg_InnerHide_Ero(algVars.InnerHide_Ero);
            ExpSetGlobalVar_alg_InnerHide_ThrMin(algVars.InnerHide_ThrMin);
            ExpSetGlobalVar_alg_InnerHide_ThrMax(algVars.InnerHide_ThrMax);
            ExpSetGlobalVar_alg_InnerHide_SizeMin(algVars.InnerHide_SizeMin);
            ExpSetGlobalVar_alg_Chamfer_Enable(algVars.Chamfer_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_Chamfer_OldThr(algVars.Chamfer_OldThr);
            ExpSetGlobalVar_alg_Chamfer_OldSize(algVars.Chamfer_OldSize);
            ExpSetGlobalVar_alg_Chamfer_OldEro(algVars.Chamfer_OldEro);
            ExpSetGlobalVar_alg_Chamfer_Size(algVars.Chamfer_Size);
            ExpSetGlobalVar_alg_Chamfer_Ero(algVars.Chamfer_Ero);
            ExpSetGlobalVar_alg_Chamfer_Ththreshold(algVars.Chamfer_Ththreshold);
            ExpSetGlobalVar_alg_LineIvert_IsCrosswise(algVars.LineIvert_IsCrosswise ? 1 : 0);
            ExpSetGlobalVar_alg_LineIvert_Enable(algVars.LineIvert_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_LineIvert_Thr(algVars.LineIvert_Thr);
            ExpSetGlobalVar_alg_LIneIvert_Count(algVars.LineIvert_Count);
            ExpSetGlobalVar_alg_LineIvert_Direction(algVars.LineIvert_Direction);
            ExpSetGlobalVar_alg_ROI_LeftX(algVars.ROI_LeftX);
            ExpSetGlobalVar_alg_ROI_LeftY(algVars.ROI_LeftY);
            ExpSetGlobalVar_alg_ROI_RightX(algVars.ROI_RightX);
            ExpSetGlobalVar_alg_ROI_RightY(algVars.ROI_RightY);
            ExpSetGlobalVar_alg_EnableBrokenNew(algVars.WhriteBreak_EnableBrokenNew ? 1 : 0);
            ExpSetGlobalVar_alg_ConerAare(algVars.WhriteBreak_ConerAare);
            ExpSetGlobalVar_alg_ConerWith(algVars.WhriteBreak_ConerWith);
            ExpSetGlobalVar_alg_LrWith(algVars.WhriteBreak_LrWith);
            ExpSetGlobalVar_alg_LrAare(algVars.WhriteBreak_LrAare);
            ExpSetGlobalVar_alg_UdHeght(algVars.WhriteBreak_UdHeght);
            ExpSetGlobalVar_alg_UdrAare(algVars.WhriteBreak_UdrAare);
            ExpSetGlobalVar_alg_ThredNew(algVars.WhriteBreak_ThredNew);
            ExpSetGlobalVar_alg_EnableBrokenNewBig(algVars.WhriteBreak_EnableBrokenNewBig ? 1 : 0);
            // EdgeChip_RightLeftThr and EdgeChip_Enable were already passed above. They are sent
            // again here to two more setters, so each of these values reaches two globals.
            ExpSetGlobalVar_alg_EdgeChiprRightLeft_Thr(algVars.EdgeChip_RightLeftThr);
            ExpSetGlobalVar_alg_EnableAdgeChip(algVars.EdgeChip_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_connerLenthAbs(algVars.Broken_connerLenthAbs);
            ExpSetGlobalVar_alg_DoubleSolor_GrayMean(algVars.DoubleSolor_GrayMean);
            ExpSetGlobalVar_alg_Correct_Thr(algVars.Location_CorrectThr);
        }

        public override void InitAlgVar(AlgBase alg)
        {
            // Unlike Init, this path does no key check and does not call AtAiIni, so it only swaps
            // the parameter object.
            LogUtil.Init("", null);
            // The cast throws InvalidCastException unless alg is really an AlgVar_TALRADOR.
            algVars = (AlgVar_TALRADOR)alg;
        }
        public override void Init(AlgBase alg)
        {
            // LogUtil is set up first so that later failures, such as those in DrawDisplayImg, can
            // be logged.
            LogUtil.Init("", null);
            // When dogUtil.CheckKeyStatus(9001) returns false, a message box is shown and Init
            // returns. algVars is then not assigned and AtAiIni is not called.
            if (!dogUtil.CheckKeyStatus(9001))
            {
                MessageBox.Show("密钥检查失败！", "系统提示", MessageBoxButtons.OK);
                return;
            }
            // The cast throws InvalidCastException when alg is not an AlgVar_TALRADOR.
            algVars = (AlgVar_TALRADOR)alg;
            // AtAiIni runs only after algVars is set and the key check has passed.
            AtAiIni();
        }
        /// <summary>
        /// Left empty; there is no user data to load for this detector.
        /// </summary>
        public override void LoadUserData()
        {
        }
        /// <summary>
        /// Left empty; no state is cleared here, since UpdataPare does the per-run cleanup.
        /// </summary>
        public override void Reset() { }
        /// <summary>
        /// Left empty; nothing is written back.
        /// </summary>
        public override void SaveUserData()
        {
        }
        /// <summary>
        /// Prepares a new run. Globals are set first, then the previous run's regions, lists,
        /// images and text are cleared. The input is copied into glo_Image and the caller's imgs
        /// object is disposed, so the caller must not use imgs after this call.
        /// </summary>
        public override void UpdataPare(HObject imgs, List<object> vars)
        {
            // SW is restarted here, so its elapsed time counts from the start of the parameter
            // push.
            SW.Restart();
            GloVar();
            AlgVar();

            // The region objects in hObjList are disposed before the list is cleared. Clearing the
            // list alone would drop the references without releasing the HALCON objects.
            foreach (ExecRegion exe in hObjList)
            {
                exe.regionHobj?.Dispose();
            }

            hObjList.Clear();
            execDataValueList.Clear();
            execResultBoolList.Clear();
            ho_imageDisp?.Dispose();
            ho_ImageOri?.Dispose();
            // Called after the old images are disposed and before glo_Image is set, so the base
            // initialisation starts from an empty image state.
            AT_InitAlgorithmBase();
            testTime = string.Empty;
            testInfo = string.Empty;
            testError = string.Empty;
            // CopyObj with index 1 and count -1 copies every object in imgs, so glo_Image stays
            // valid after imgs is disposed on the next line.
            HOperatorSet.CopyObj(imgs, out glo_Image, 1, -1);
            imgs?.Dispose();
            // Sets HALCON's do_low_error system option to "false" after each image load.
            HOperatorSet.SetSystem("do_low_error", "false");
        }

        public override void InitDetectList()
        {
            // The list is cleared first, so calling this more than once gives no duplicate
            // entries.
            detectClassesList.Clear();
            detectClassesList.Add(new DetectClass(1,"DieOutCrack","外侧崩缺","DieOutCrack"));
            detectClassesList.Add(new DetectClass(6,"DieScratch","表面油污","DieScratch_Low"));
            detectClassesList.Add(new DetectClass(4,"DieOSpot","大亮斑","DieOSpot"));
            // Only this entry and CrackTexture4 pass an explicit Grade; the others use the
            // constructor's default.
            detectClassesList.Add(new DetectClass(8,"Location","定位异常","Location", Grade.C));
            // Many item names share id 1 and the display name 外侧崩缺, so DrawDisplayImg shows that
            // display name only once when several of them fail. These entries also set
            // NoNeedAiClassName equal to their own item name.
            detectClassesList.Add(new DetectClass(1, "DieOutCrack", "外侧崩缺", "SolarCellOutCrack",NoNeedAiClassName:"SolarCellOutCrack"));
            detectClassesList.Add(new DetectClass(1, "DieOutCrack", "外侧崩缺", "CrackPositive2", NoNeedAiClassName: "CrackPositive2"));
            detectClassesList.Add(new DetectClass(1, "DieOutCrack", "外侧崩缺", "CrackPositive3", NoNeedAiClassName: "CrackPositive3"));
            detectClassesList.Add(new DetectClass(1, "DieOutCrack", "外侧崩缺", "CrackPositive4", NoNeedAiClassName: "CrackPositive4"));
            detectClassesList.Add(new DetectClass(1, "DieOutCrack", "外侧崩缺", "CrackBackground2", NoNeedAiClassName: "CrackBackground2"));
            detectClassesList.Add(new DetectClass(1, "DieOutCrack", "外侧崩缺", "CrackBackground3", NoNeedAiClassName: "CrackBackground3"));
            detectClassesList.Add(new DetectClass(1, "DieOutCrack", "外侧崩缺", "CrackBackground4", NoNeedAiClassName: "CrackBackground4"));
            detectClassesList.Add(new DetectClass(1, "DieOutCrack", "外侧崩缺", "CrackTexture2", NoNeedAiClassName: "CrackTexture2"));
            detectClassesList.Add(new DetectClass(1, "DieOutCrack", "外侧崩缺", "CrackTexture3", NoNeedAiClassName: "CrackTexture3"));
            detectClassesList.Add(new DetectClass(1, "DieOutCrack", "外侧崩缺", "CrackTexture4", Grade.K, NoNeedAiClassName: "CrackTexture4"));
            detectClassesList.Add(new DetectClass(1, "DieOutCrack", "外侧崩缺", "CrackExtra1", NoNeedAiClassName: "CrackExtra1"));
            detectClassesList.Add(new DetectClass(1, "DieOutCrack", "外侧崩缺", "CrackExtra2", NoNeedAiClassName: "CrackExtra2"));
        }
        /// <summary>
        /// Renders the original image, the enabled regions and the result text into an off-screen
        /// buffer window, then returns a snapshot of it. On an exception, the empty object created
        /// at the start is returned, the error text is appended to testError and the window is
        /// closed.
        /// </summary>
        public override HObject DrawDisplayImg()
        {
            Stopwatch sw = new Stopwatch();
            sw.Restart();
            HObject res = null;
            HTuple hw = null;
            HOperatorSet.GenEmptyObj(out res);
            try
            {
                HOperatorSet.GetImageSize(Ho_ImageOri, out HTuple hWidth, out HTuple hHeight);
                // The window is half the image size, while SetPart maps the full image onto it.
                // The drawing is therefore scaled down: a 4000×2000 image gives a 2000×1000
                // window, and the snapshot has that size.
                HOperatorSet.OpenWindow(0, 0, hWidth / 2, hHeight / 2, 0, "buffer", "", out hw);
                HOperatorSet.SetPart(hw, 0, 0, hHeight - 1, hWidth - 1);
                // The font name is built from Font_Size; for example, 20 gives "mono_bold_ext-20".
                string fontName = "mono_bold_ext-" + algVars.Font_Size;
                HOperatorSet.SetFont(hw, fontName);
                HOperatorSet.SetLineWidth(hw, 2);
                HOperatorSet.DispObj(Ho_ImageOri, hw);
                bool OK = true;
                // testResults has one slot per result and is filled in the same order as
                // DetectResultList.
                bool[] testResults = new bool[DetectResultList.Count];
                int j = 0;
                string verdictText = String.Empty;
                // verdictText collects the display names of the failed items; "合格" when every result passed.
                foreach (DetectResult dr in DetectResultList)
                {
                    OK = OK && dr.TestResult;
                    testResults[j] = dr.TestResult;
                    if (!dr.TestResult)
                    {
                        // A ':' parts these names from those of an earlier failed result.
                        if (verdictText.Length > 0)
                        {
                            verdictText += ":";
                        }
                        foreach (String itemName in dr.TestItemDataList)
                        {
                            // Item names with no entry in DetectClassesList add nothing to
                            // verdictText.
                            DetectClass dc = DetectClassesList.Find(t => t.TestItemName == itemName);
                            if (dc != null)
                            {
                                // This check matches substrings, so a display name already present
                                // anywhere in verdictText is not added again. For example, two
                                // failed results whose items map to 外侧崩缺 and 定位异常 give
                                // "外侧崩缺:定位异常".
                                if (!verdictText.Contains(dc.TestItemDisName))
                                {
                                    verdictText += dc.TestItemDisName + ":";
                                }
                            }

                        }
                        // The names are joined with ':'; the ':' after the last name is stripped.
                        if (verdictText.Length > 0 && verdictText[verdictText.Length - 1] == ':')
                        {
                            verdictText = verdictText.Substring(0, verdictText.Length - 1);
                        }
                    }
                    j++;
                }
                // With an empty DetectResultList, OK stays true and the verdict is 合格. testResults
                // is then empty, so no text is drawn.
                if (OK)
                {
                    verdictText = "合格";
                }

                // Only regions whose regionName maps to true in algVars.ShowRegion are drawn, on
                // top of the image drawn earlier.
                foreach (ExecRegion exe in HObjectList.FindAll(t => algVars.ShowRegion[t.regionName]))
                {
                    HalconUtil.DispObj(hw, exe.regionHobj, exe.regionColor, "1");
                }

                j = 0;
                // The same verdictText text is drawn at the same position once for each result, in the
                // colour of the whole verdict.
                foreach (bool res1 in testResults)
                {
                    HalconUtil.disp_message(hw, new HTuple(verdictText), new HTuple("window"),
                        0, 50, OK ? new HTuple("forest green") : new HTuple("dark red"), "false");
                    j++;
                }

                // The dump is taken before the window is closed. If an exception happens earlier,
                // the catch block closes the window.
                res.Dispose();
                // res held only the empty object from GenEmptyObj, so it is disposed just before
                // DumpWindowImage replaces it.
                HOperatorSet.DumpWindowImage(out res, hw);
                HOperatorSet.CloseWindow(hw);

            }
            catch (Exception ex)
            {
                // The exception text is appended, not assigned, so errors from earlier steps of
                // the run stay in testError.
                testError += "执行DrawDisplayImg异常:\r\n" + ex.ToString();
                LogUtil.LogError("SolorInspect.详细报错:" + testError);
                // hw is still null if the failure happened before OpenWindow returned; in that
                // case there is no window to close.
                if (hw != null)
                {
                    HOperatorSet.CloseWindow(hw);
                }
            }
            finally
            {
                sw.Stop();
                // This runs in the finally block, so the timing and region count are appended to
                // testInfo whether or not rendering failed.
                testInfo += $"执行DrawDisplayImg用时:{sw.ElapsedMilliseconds}ms,测试区域{HObjectList.Count}";
            }
            // On failure this returns the empty object from GenEmptyObj, unless the exception came
            // after res was disposed.
            return res;
        }
    }
}
