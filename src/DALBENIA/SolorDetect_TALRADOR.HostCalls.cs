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
        /// Copies every tuning value from algVars into the HALCON engine globals. Booleans become 1
        /// or 0, because the engine globals hold numbers. Call it before each run so the procedures
        /// see the current settings.
        /// </summary>
        public void AlgVar()
        {
            HTuple hTuple = (HTuple)algVars.Base_Scale;
            ExpSetGlobalVar_alg_Base_Scale(hTuple);
            HTuple globalParam_ = (HTuple)algVars.Location_Thr;
            ExpSetGlobalVar_alg_Location_Thr(globalParam_);
            HTuple globalParam_2 = (HTuple)algVars.Location_BlackThrMin;
            ExpSetGlobalVar_alg_Location_BlackThrMin(globalParam_2);
            HTuple globalParam_3 = (algVars.Broken_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_Broken_Enable(globalParam_3);
            HTuple globalParam_4 = (HTuple)algVars.Broken_Depth;
            ExpSetGlobalVar_alg_Broken_Depth(globalParam_4);
            HTuple globalParam_5 = (HTuple)algVars.Broken_Width;
            ExpSetGlobalVar_alg_Broken_Width(globalParam_5);
            HTuple globalParam_6 = (HTuple)algVars.Broken_CornerLenH;
            ExpSetGlobalVar_alg_Broken_CornerLenH(globalParam_6);
            HTuple globalParam_7 = (HTuple)algVars.Broken_CornerLenV;
            ExpSetGlobalVar_alg_Broken_CornerLenV(globalParam_7);
            HTuple globalParam_8 = (HTuple)algVars.Broken_GrayValue;
            ExpSetGlobalVar_alg_Broken_GrayValue(globalParam_8);
            HTuple globalParam_9 = (HTuple)algVars.Broken_OffsetPix;
            ExpSetGlobalVar_alg_Broken_OffsetPix(globalParam_9);
            HTuple globalParam_10 = (HTuple)algVars.Broken_Ero;
            ExpSetGlobalVar_alg_Broken_Ero(globalParam_10);
            HTuple globalParam_11 = (HTuple)algVars.Broken_BlackGrayValue;
            ExpSetGlobalVar_alg_Broken_BlackGrayValue(globalParam_11);
            HTuple globalParam_12 = (algVars.EdgeChip_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_EdgeChip_Enable(globalParam_12);
            HTuple globalParam_13 = (HTuple)algVars.EdgeChip_Thr;
            ExpSetGlobalVar_alg_EdgeChip_Thr(globalParam_13);
            HTuple globalParam_14 = (HTuple)algVars.EdgeChip_RightLeftThr;
            ExpSetGlobalVar_alg_EdgeChip_RightLeftThr(globalParam_14);
            HTuple globalParam_15 = (HTuple)algVars.EdgeChip_Area;
            ExpSetGlobalVar_alg_EdgeChip_Area(globalParam_15);
            HTuple globalParam_16 = (HTuple)algVars.EdgeChip_Width;
            ExpSetGlobalVar_alg_EdgeChip_Width(globalParam_16);
            HTuple globalParam_17 = (HTuple)algVars.EdgeChip_Height;
            ExpSetGlobalVar_alg_EdgeChip_Height(globalParam_17);
            HTuple globalParam_18 = (HTuple)algVars.HideCrack_Direction;
            ExpSetGlobalVar_alg_HideCrack_Direction(globalParam_18);
            HTuple globalParam_19 = (algVars.HideCrack_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_HideCrack_Enable(globalParam_19);
            HTuple globalParam_20 = (HTuple)algVars.HideCrack_Ero;
            ExpSetGlobalVar_alg_HideCrack_Ero(globalParam_20);
            HTuple globalParam_21 = (HTuple)algVars.HideCrack_Thr;
            ExpSetGlobalVar_alg_HideCrack_Thr(globalParam_21);
            HTuple globalParam_22 = (HTuple)algVars.HideCrack_Area;
            ExpSetGlobalVar_alg_HideCrack_Area(globalParam_22);
            HTuple globalParam_23 = (HTuple)algVars.HideCrack_Length;
            ExpSetGlobalVar_alg_HideCrack_Length(globalParam_23);
            HTuple globalParam_24 = (algVars.Edge_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_Edge_Enable(globalParam_24);
            HTuple globalParam_25 = (HTuple)algVars.Edge_Ero;
            ExpSetGlobalVar_alg_Edge_Ero(globalParam_25);
            HTuple globalParam_26 = (HTuple)algVars.Edge_BDDil;
            ExpSetGlobalVar_alg_Edge_BDDil(globalParam_26);
            HTuple globalParam_27 = (HTuple)algVars.Edge_LRDil;
            ExpSetGlobalVar_alg_Edge_LRDil(globalParam_27);
            HTuple globalParam_28 = (HTuple)algVars.Edge_BDCarckSize;
            ExpSetGlobalVar_alg_Edge_BDCarckSize(globalParam_28);
            HTuple globalParam_29 = (HTuple)algVars.Edge_LRCarckSize;
            ExpSetGlobalVar_alg_Edge_LRCarckSize(globalParam_29);
            HTuple globalParam_30 = (HTuple)algVars.Edge_UpDownThthreshold;
            ExpSetGlobalVar_alg_Edge_UpDownThthreshold(globalParam_30);
            HTuple globalParam_31 = (algVars.InnerHide_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_InnerHide_Enable(globalParam_31);
            HTuple globalParam_32 = (HTuple)algVars.InnerHide_Dil;
            ExpSetGlobalVar_alg_InnerHide_Dil(globalParam_32);
            HTuple globalParam_33 = (HTuple)algVars.InnerHide_Ero;
            ExpSetGlobalVar_alg_InnerHide_Ero(globalParam_33);
            HTuple globalParam_34 = (HTuple)algVars.InnerHide_ThrMin;
            ExpSetGlobalVar_alg_InnerHide_ThrMin(globalParam_34);
            HTuple globalParam_35 = (HTuple)algVars.InnerHide_ThrMax;
            ExpSetGlobalVar_alg_InnerHide_ThrMax(globalParam_35);
            HTuple globalParam_36 = (HTuple)algVars.InnerHide_SizeMin;
            ExpSetGlobalVar_alg_InnerHide_SizeMin(globalParam_36);
            HTuple globalParam_37 = (algVars.Chamfer_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_Chamfer_Enable(globalParam_37);
            HTuple globalParam_38 = (HTuple)algVars.Chamfer_OldThr;
            ExpSetGlobalVar_alg_Chamfer_OldThr(globalParam_38);
            HTuple globalParam_39 = (HTuple)algVars.Chamfer_OldSize;
            ExpSetGlobalVar_alg_Chamfer_OldSize(globalParam_39);
            HTuple globalParam_40 = (HTuple)algVars.Chamfer_OldEro;
            ExpSetGlobalVar_alg_Chamfer_OldEro(globalParam_40);
            HTuple globalParam_41 = (HTuple)algVars.Chamfer_Size;
            ExpSetGlobalVar_alg_Chamfer_Size(globalParam_41);
            HTuple globalParam_42 = (HTuple)algVars.Chamfer_Ero;
            ExpSetGlobalVar_alg_Chamfer_Ero(globalParam_42);
            HTuple globalParam_43 = (HTuple)algVars.Chamfer_Ththreshold;
            ExpSetGlobalVar_alg_Chamfer_Ththreshold(globalParam_43);
            HTuple globalParam_44 = (algVars.LineIvert_IsCrosswise ? 1 : 0);
            ExpSetGlobalVar_alg_LineIvert_IsCrosswise(globalParam_44);
            HTuple globalParam_45 = (algVars.LineIvert_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_LineIvert_Enable(globalParam_45);
            HTuple globalParam_46 = (HTuple)algVars.LineIvert_Thr;
            ExpSetGlobalVar_alg_LineIvert_Thr(globalParam_46);
            HTuple globalParam_47 = (HTuple)algVars.LineIvert_Count;
            ExpSetGlobalVar_alg_LIneIvert_Count(globalParam_47);
            HTuple globalParam_48 = (HTuple)algVars.LineIvert_Direction;
            ExpSetGlobalVar_alg_LineIvert_Direction(globalParam_48);
            HTuple globalParam_49 = (HTuple)algVars.ROI_LeftX;
            ExpSetGlobalVar_alg_ROI_LeftX(globalParam_49);
            HTuple globalParam_50 = (HTuple)algVars.ROI_LeftY;
            ExpSetGlobalVar_alg_ROI_LeftY(globalParam_50);
            HTuple globalParam_51 = (HTuple)algVars.ROI_RightX;
            ExpSetGlobalVar_alg_ROI_RightX(globalParam_51);
            HTuple globalParam_52 = (HTuple)algVars.ROI_RightY;
            ExpSetGlobalVar_alg_ROI_RightY(globalParam_52);
            HTuple globalParam_53 = (algVars.WhriteBreak_EnableBrokenNew ? 1 : 0);
            ExpSetGlobalVar_alg_EnableBrokenNew(globalParam_53);
            HTuple globalParam_54 = (HTuple)algVars.WhriteBreak_ConerAare;
            ExpSetGlobalVar_alg_ConerAare(globalParam_54);
            HTuple globalParam_55 = (HTuple)algVars.WhriteBreak_ConerWith;
            ExpSetGlobalVar_alg_ConerWith(globalParam_55);
            HTuple globalParam_56 = (HTuple)algVars.WhriteBreak_LrWith;
            ExpSetGlobalVar_alg_LrWith(globalParam_56);
            HTuple globalParam_57 = (HTuple)algVars.WhriteBreak_LrAare;
            ExpSetGlobalVar_alg_LrAare(globalParam_57);
            HTuple globalParam_58 = (HTuple)algVars.WhriteBreak_UdHeght;
            ExpSetGlobalVar_alg_UdHeght(globalParam_58);
            HTuple globalParam_59 = (HTuple)algVars.WhriteBreak_UdrAare;
            ExpSetGlobalVar_alg_UdrAare(globalParam_59);
            HTuple globalParam_60 = (HTuple)algVars.WhriteBreak_ThredNew;
            ExpSetGlobalVar_alg_ThredNew(globalParam_60);
            HTuple globalParam_61 = (algVars.WhriteBreak_EnableBrokenNewBig ? 1 : 0);
            ExpSetGlobalVar_alg_EnableBrokenNewBig(globalParam_61);
            // EdgeChip_RightLeftThr and EdgeChip_Enable were already pushed above under other
            // global names. They are pushed again here so that both global names the engine reads
            // carry the same value; if one copy is removed, the two can drift apart.
            HTuple globalParam_62 = 0;
            globalParam_62 = (HTuple)algVars.EdgeChip_RightLeftThr;
            ExpSetGlobalVar_alg_EdgeChiprRightLeft_Thr(globalParam_62);
            HTuple globalParam_63 = 0;
            globalParam_63 = (algVars.EdgeChip_Enable ? 1 : 0);
            ExpSetGlobalVar_alg_EnableAdgeChip(globalParam_63);
            // The C# property name and the engine global name do not match in spelling. Keep both
            // exactly as written, because a renamed setter would bind to a different global.
            HTuple globalParam_64 = (HTuple)algVars.Broken_connerLenthAbs;
            ExpSetGlobalVar_alg_connerLenthAbs(globalParam_64);
            HTuple globalParam_65 = (HTuple)algVars.DoubleSolor_GrayMean;
            ExpSetGlobalVar_alg_DoubleSolor_GrayMean(globalParam_65);
            HTuple globalParam_66 = (HTuple)algVars.Location_CorrectThr;
            ExpSetGlobalVar_alg_Correct_Thr(globalParam_66);
        }

        /// <summary>
        /// Binds the parameter object without checking the licence key. Init binds it only after
        /// the key check passes.
        /// </summary>
        public override void InitAlgVar(AlgBase alg)
        {
            LogUtil.Init("", null);
            // The cast through object throws InvalidCastException unless alg is really an
            // AlgVar_TALRADOR.
            algVars = (AlgVar_TALRADOR)(object)alg;
        }
        public override void Init(AlgBase alg)
        {
            LogUtil.Init("", null);
            // If the key check fails, the method returns before algVars is set and before AtAiIni
            // runs. After that, later calls that read algVars depend on an earlier InitAlgVar call
            // having bound it.
            if (!dogUtil.CheckKeyStatus(9001))
            {
                MessageBox.Show("密钥检查失败！", "系统提示", MessageBoxButtons.OK);
                return;
            }
            algVars = (AlgVar_TALRADOR)(object)alg;
            AtAiIni();
        }
        public override void LoadUserData()
        {
        }
        public override void Reset() { }
        public override void SaveUserData()
        {
        }
        /// <summary>
        /// Prepares one inspection run. It pushes the parameters, frees the previous run's regions
        /// and images, and takes its own copy of the incoming image.
        /// </summary>
        public override void UpdataPare(HObject imgs, List<object> vars)
        {
            SW.Restart();
            // GloVar runs before AlgVar, so when both write the same engine global, AlgVar's value
            // is the one kept.
            GloVar();
            AlgVar();

            // Each region holds unmanaged HALCON memory, so it is disposed before the list is
            // cleared. Clearing alone would leak that memory on every image.
            foreach (ExecRegion exe in hObjList)
            {
                exe.regionHobj?.Dispose();
            }

            hObjList.Clear();
            execDataValueList.Clear();
            execResultBoolList.Clear();
            if (ho_imageDisp != null)
            {
                ho_imageDisp?.Dispose();
            }
            if (ho_ImageOri != null)
            {
                ho_ImageOri?.Dispose();
            }
            AT_InitAlgorithmBase();
            testTime = string.Empty;
            testInfo = string.Empty;
            testError = string.Empty;
            // The image is copied first, and the caller's object is disposed only after the copy.
            // The caller must not use imgs after this call.
            HOperatorSet.CopyObj(imgs, out glo_Image, 1, -1);
            imgs?.Dispose();
            // Turns off HALCON's low-level error reporting from here on. This setting is
            // process-wide, not limited to this instance.
            HOperatorSet.SetSystem("do_low_error", "false");
        }

        /// <summary>
        /// Several entries share the code 1 and the name DieOutCrack but have different test item
        /// names. This lets many detector outputs map onto the one "outer chip" display name. Any
        /// name looked up in DrawDisplayImg must appear here, or it gets no label.
        /// </summary>
        public override void InitDetectList()
        {
            detectClassesList.Clear();
            detectClassesList.Add(new DetectClass(1,"DieOutCrack","外侧崩缺","DieOutCrack"));
            detectClassesList.Add(new DetectClass(6,"DieScratch","表面油污","DieScratch_Low"));
            detectClassesList.Add(new DetectClass(4,"DieOSpot","大亮斑","DieOSpot"));
            // Location uses Grade.C. The other entries keep the constructor's default grade,
            // except CrackTexture4, which uses Grade.K.
            detectClassesList.Add(new DetectClass(8,"Location","定位异常","Location", Grade.C));
            // NoNeedAiClassName is set to the entry's own test item name for each of these crack
            // variants.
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
                HOperatorSet.GetImageSize(Ho_ImageOri, out HTuple hWidth, out HTuple hHeigh);
                // The window is opened at half size, but SetPart maps the full image onto it. The
                // dumped image is therefore half resolution. For example, a 4000x3000 image gives
                // a 2000x1500 result.
                HOperatorSet.OpenWindow(0, 0, hWidth / 2, hHeigh / 2, 0, "buffer", "", out hw);
                HOperatorSet.SetPart(hw, 0, 0, hHeigh - 1, hWidth - 1);
                // This builds the font name from the configured size. For example, a Font_Size of
                // 20 gives "mono_bold_ext-20".
                string st = "mono_bold_ext-" + algVars.Font_Size;
                HOperatorSet.SetFont(hw, st);
                HOperatorSet.SetLineWidth(hw, 2);
                HOperatorSet.DispObj(Ho_ImageOri, hw);
                bool OK = true;
                bool[] ExecError = new bool[DetectResultList.Count];
                int j = 0;
                string st1 = String.Empty;
                // st1 collects the display names of the failed items; "合格" when every result passed.
                foreach (DetectResult dr in DetectResultList)
                {
                    {
                        OK = OK && dr.TestResult;
                        ExecError[j] = dr.TestResult;
                        if (!dr.TestResult)
                        {
                            // A ':' parts these names from those of an earlier failed result.
                            if (st1.Length > 0)
                            {
                                st1 += ":";
                            }
                            foreach (String item2 in dr.TestItemDataList)
                            {
                                // Only the first class with a matching TestItemName is used. Names
                                // not found in the list add nothing to the label.
                                DetectClass dc = DetectClassesList.Find(t => t.TestItemName == item2);
                                if (dc != null)
                                {
                                    // The check for an existing entry stops a display name from
                                    // being added twice when several test items share it, such as
                                    // all the DieOutCrack variants.
                                    if (!st1.Contains(dc.TestItemDisName))
                                    {
                                        st1 += dc.TestItemDisName + ":";
                                    }
                                }

                            }
                            // The names are joined with ':'; the ':' after the last name is stripped.
                            if (st1.Length > 0 && st1[st1.Length - 1] == ':')
                            {
                                st1 = st1.Substring(0, st1.Length - 1);
                            }
                        }
                        j++;
                    };
                }
                if (OK)
                {
                    st1 = "合格";
                }

                // The ShowRegion indexer is called once for each region name. With a dictionary, a
                // name that is not in it throws an exception, and that exception lands in the
                // catch block.
                foreach (ExecRegion exe in HObjectList.FindAll(t => algVars.ShowRegion[t.regionName]))
                {
                    HalconUtil.DispObj(hw, exe.regionHobj, exe.regionColor, "1");
                }

                j = 0;
                // The same st1 text is drawn at the same position once for each result, in the
                // colour of the whole verdict.
                foreach (bool res1 in ExecError)
                {
                    HalconUtil.disp_message(hw, new HTuple(st1), new HTuple("window"),
                        0, 50, OK ? new HTuple("forest green") : new HTuple("dark red"), "false");
                    j++;
                }

                // The dump is taken before the window is closed. If an exception happens earlier,
                // the catch block closes the window.
                res.Dispose();
                HOperatorSet.DumpWindowImage(out res, hw);
                HOperatorSet.CloseWindow(hw);

            }
            catch (Exception ex)
            {
                testError += "执行DrawDisplayImg异常:\r\n" + ex.ToString();
                LogUtil.LogError("SolorInspect.详细报错:" + testError);
                if (hw != null)
                {
                    HOperatorSet.CloseWindow(hw);
                }
            }
            finally
            {
                sw.Stop();
                // This is appended even when the method fails, so testInfo always records the
                // elapsed time and the region count.
                testInfo += $"执行DrawDisplayImg用时:{sw.ElapsedMilliseconds}ms,测试区域{HObjectList.Count}";
            }
            return res;
        }
    }
}
