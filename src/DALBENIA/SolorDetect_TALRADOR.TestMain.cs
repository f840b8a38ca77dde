/*
 * Runs one inspection pass on the global image. The pass is an optional AI check on four tiles,
 * then a classic check chosen by background colour, and it ends by building the display image.
 * AtAiIni must run first: it loads four AI instances, one per tile, sets isIniAi and runs a
 * warm-up pass. Until then AtAiimageDetect does nothing except dispose its input. AtAiimageDetect
 * fills NgRegionInfos, execResultBoolList and TimeAi. It returns a merged tile image joined to a
 * copy of the segmented image with the defects marked, and TestMain appends that result to
 * ho_imageDisp. EnhanceImage enlarges and sharpens each defect area in place, draws a labelled
 * outline in a HALCON buffer window kept across calls, and copies the window out as an image.
 */
using ClassBase;
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        /// <summary>
        /// Times the AI step and the classic step separately, builds the display image and writes
        /// one timing log line. Any exception is added to testError and logged, and the timing log
        /// still runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void TestMain()
        {
            // stopwatchTotal only covers the AI and classic steps; stopwatch2 times the
            // display-image work that follows.
            System.Diagnostics.Stopwatch stopwatchTotal = new System.Diagnostics.Stopwatch();
            string timeAi = string.Empty;
            string timeCrackAndDust = string.Empty;
            string timeTotal = string.Empty;
            System.Diagnostics.Stopwatch stopwatch2 = new System.Diagnostics.Stopwatch();
            string time = string.Empty;
            try
            {
                stopwatchTotal.Start();
                stopwatchAi.Restart();
                // The AI step gets its own copy of the global image because AtAiimageDetect
                // disposes the image it is given, both after detection and when the AI pass is
                // skipped (AI disabled or its models not loaded).
                ImgProData imgProData = AtAiimageDetect(new AcqImageInfo(ExpGetGlobalVar_glo_Image().CopyObj(1, -1)), this.algVars, false);
                stopwatchAi.Stop();
                timeAi = stopwatchAi.ElapsedMilliseconds.ToString();

                stopwatch.Restart();
                // Runs either the black-background or the white-background classic detection,
                // never both.
                TestTradion();
                stopwatch.Stop();
                timeCrackAndDust = stopwatch.ElapsedMilliseconds.ToString();

                stopwatchTotal.Stop();
                timeTotal = stopwatchTotal.ElapsedMilliseconds.ToString();
                stopwatch2.Restart();
                // With AI on and no region named Constants.DetectArea, a copy of the whole global
                // image is added as an "Other" region with "不检测" labels.
                if (algVars.Enable_Ai)
                {
                    ExecRegion item = HObjectList.Find((ExecRegion p) => p.Name == Constants.DetectArea);
                    if (item == null)
                    {
                        AT_AddExecRegion(ExpGetGlobalVar_glo_Image().CopyObj(1, -1), DefectType.Other.ToString(), "不检测", "不检测", "不检测", 0, "");
                    }
                }
                GetTestResult(new List<ResultAnalysis>());

                base.GenerateDisplayImg();
                HObject ExpTmpOutVar_0;
                // imgProData is null when AI is off, not initialised, gave fewer than four tiles
                // or failed. The display then gets the plain global image instead of the AI
                // result.
                if (imgProData == null)
                {
                    HOperatorSet.ConcatObj(ho_imageDisp, ExpGetGlobalVar_glo_Image(), out ExpTmpOutVar_0);
                }
                else
                {
                    HOperatorSet.ConcatObj(ho_imageDisp, imgProData.ho_Image, out ExpTmpOutVar_0);
                }
                // ConcatObj writes a new object, so the old display object is disposed and
                // replaced to avoid leaking it.
                ho_imageDisp.Dispose();
                ho_imageDisp = ExpTmpOutVar_0;
                stopwatch2.Stop();
                time = stopwatch2.ElapsedMilliseconds.ToString();
            }
            catch (Exception ex)
            {
                testError = testError + "   发生异常" + ex.ToString();
                LogUtil.LogError("算子执行异常，异常原因" + testError);
            }
            finally
            {
                // SW is only stopped here, so testTime is whatever interval SW was measuring when
                // this pass ended.
                SW.Stop();
                this.testTime = SW.ElapsedMilliseconds.ToString();
                // TimeAi holds the AI sub-step timings set by AtAiimageDetect; it keeps the
                // previous pass's text when the AI step did not reach the merge stage.
                LogUtil.LogResult(TimeAi + "   MURA等缺陷算法耗时" + timeAi + "   " + timeTradSignal + "   TVRAddust算法耗时" + timeCrackAndDust + "  timeCrackAndDust算法耗时" + timeTotal + "   裁剪显示图像时间" + time + "  总时间：" + testTime);
            }
        }

        /// <summary>
        /// Loads the AI models once per instance, after the licence-key check passes. A second call
        /// does nothing while isIniAi is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Description("AtAiIni_参数平台AI初始化")]
        public void AtAiIni()
        {
            // When the key check fails, a message box is shown and isIniAi stays false, so every
            // later AI call is skipped.
            if (!this.dogUtil.CheckKeyStatus(9002))
            {
                MessageBox.Show("检测加密狗异常，请检查！", "错误提示", MessageBoxButtons.OK);
                return;
            }
            if (!isIniAi)
            {
                AtvisionAiClassList.Clear();
                // Four instances with indices 0 to 3, all loading the same model file.
                // AtAiimageDetect indexes this list from 0 to 3 directly, one entry per image
                // tile.
                for (int i = 0; i < 4; i++)
                {
                    string path = "Config\\" + base.ProjectName + "\\model_000002.onnx";
                    AtvisionAiClassList.Add(new AtvisionAiClass(i, path, algVars.Enable_AiGpu));
                }
                // isIniAi must be true before the warm-up, because AtAiimageDetect skips all work
                // unless it is set.
                isIniAi = true;
                AtAiWarmUp();
                testInfo += "\r\nAI初始化";
                LogUtil.LogResult("\r\nAI初始化");
            }
        }

        /// <summary>
        /// Runs one detection on Config\&lt;ProjectName&gt;\test.bmp so the first real image does
        /// not pay the start-up cost.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AtAiWarmUp()
        {
            try
            {
                HOperatorSet.GenEmptyObj(out image);
                var testPath = Environment.CurrentDirectory + "\\Config\\" + base.ProjectName + "\\test.bmp";
                // The loaded image stays in the image field, and AtAiimageDetect segments that
                // field's image whenever the empty check returns 0 or the irregular check returns
                // 1.
                HOperatorSet.ReadImage(out image, testPath);
                // The true flag only adds the warm-up prefix to the timing text. The pass still
                // clears and fills NgRegionInfos, adds exec regions and may add results.
                AtAiimageDetect(new AcqImageInfo(this.image.CopyObj(1, -1)), this.algVars, true);
            }
            catch (Exception ex)
            {
                // On failure a message box is shown and the error is logged, but isIniAi stays
                // true.
                MessageBox.Show("算子比对异常，异常原因为" + ex.ToString());

                testError = testError + "   发生异常" + ex.ToString();
                LogUtil.LogError("算子执行异常，异常原因" + testError);
            }
        }

        /// <summary>
        /// Converts a bitmap to a three-channel byte HALCON image and disposes the bitmap, so the
        /// caller must not use it afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Bitmap24ToHObject(Bitmap bitmap, out HObject image)
        {
            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Locking as Format24bppRgb gives pixel bytes in blue, green, red order in memory,
            // which is why "bgr" is passed below.
            BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

            HOperatorSet.GenImageInterleaved(out image, bitmapData.Scan0, "bgr",
                                             bitmap.Width, bitmap.Height, 0, "byte",
                                             0, 0, 0, 0, -1, 0);
            bitmap.UnlockBits(bitmapData);

            bitmap?.Dispose();
        }

        /// <summary>
        /// NgRegionInfos and ngRegionList are the same list, so clearing one clears the other.
        /// </summary>
        public List<NgRegionInfo> NgRegionInfos { [MethodImpl(MethodImplOptions.NoInlining)] get => ngRegionList; [MethodImpl(MethodImplOptions.NoInlining)] set => ngRegionList = value; }
     

        /// <summary>
        /// Runs the AI check on one image, which it disposes on every path. It returns null unless
        /// all four tiles were predicted and merged without an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ImgProData AtAiimageDetect(AcqImageInfo aiBitmap, AlgVar_TALRADOR algVar, bool isINI)
        {
            ImgProData result = null;
            if (algVars.Enable_Ai && isIniAi)
            {
                try
                {
                    // The list is cleared first because it gathers NG regions only from this call,
                    // and EnhanceImage reads it later.
                    this.NgRegionInfos.Clear();

                    System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                    stopwatch.Restart();
                    this.empty(aiBitmap.Ho_Image, out HTuple empty);
                    stopwatch.Stop();
                    string emptyTime = (isINI ? "预热" : "") + "Is_EmptyExec耗时:" + stopwatch.ElapsedMilliseconds.ToString();

                    stopwatch.Restart();
                    this.DetectUnregular(aiBitmap.Ho_Image, out HTuple unregular);
                    stopwatch.Stop();
                    string unregularTime = "不规则检测耗时:" + stopwatch.ElapsedMilliseconds.ToString();

                    AtvisonAiBase atvisonAiBase = new AtvisonAiBase();
                    stopwatch.Restart();
                    HObject segmentedImage;
                    // When the empty check gives 0 or the irregular check gives 1, the field image
                    // is split instead of the input; otherwise a copy of the input is split.
                    if (empty.I == 0 || unregular.I == 1)
                    {
                        atvisonAiBase.ImageSegmentation(this.image.CopyObj(1, -1), 1344, 2, out segmentedImage);
                    }
                    else
                    {
                        atvisonAiBase.ImageSegmentation(aiBitmap.Ho_Image.CopyObj(1, -1), 1344, 2, out segmentedImage);
                    }
                    stopwatch.Stop();
                    string segmentTime = "图像分割耗时:" + stopwatch.ElapsedMilliseconds.ToString();

                    stopwatch.Restart();
                    // With fewer than four tiles nothing is predicted, result stays null and
                    // TimeAi is left unchanged.
                    if (atvisonAiBase.Images.Count >= 4)
                    {
                        // Tile i goes to instance i, so each tile's results sit in the instance
                        // with the same index.
                        AtvisionAiClassList[0].Predictions(atvisonAiBase.Images[0], 0, algVar);
                        AtvisionAiClassList[1].Predictions(atvisonAiBase.Images[1], 1, algVar);
                        AtvisionAiClassList[2].Predictions(atvisonAiBase.Images[2], 2, algVar);
                        AtvisionAiClassList[3].Predictions(atvisonAiBase.Images[3], 3, algVar);
                        stopwatch.Stop();
                        string predictTime = "AI子图_Exec耗时:" + stopwatch.ElapsedMilliseconds.ToString();
                        stopwatch.Restart();
                        #region 合并结果，输出小图
                        List<AtvisionAitype> summaryList = new List<AtvisionAitype>();
                        summaryList.Add(new AtvisionAitype(DefectType.H11.ToString(), Constants.H11));
                        summaryList.Add(new AtvisionAitype(DefectType.H7.ToString(), Constants.H7));
                        summaryList.Add(new AtvisionAitype(DefectType.H9.ToString(), Constants.H9));
                        summaryList.Add(new AtvisionAitype(DefectType.H13.ToString(), Constants.H13));

                        // tileIndex counts instances in list order, which matches the tile index
                        // because instance i predicted tile i.
                        int tileIndex = 0;
                        // reportedNames starts as "|" and gets each reported name plus "|", for
                        // example "|A|" after name A. A name already contained in it is reported
                        // only once per call.
                        string reportedNames = "|";
                        bool evenColumns_captureArea = true;
                        bool oddColumns_captureArea = true;

                        foreach (AtvisionAiClass aiClass in AtvisionAiClassList)
                        {
                            foreach (AtvisionAitype aiType in aiClass.atvisionAitypesList)
                            {
                                if (!aiType.Result)
                                {
                                    this.AddNgPoint(aiType.ngPoints);
                                    NgRegionInfos.AddRange(aiType.NgRegionInfos);

                                    if (!reportedNames.Contains(aiType.DetectName))
                                    {
                                        // A result is added only when the enable flag for its
                                        // label (H13, H11, H7 or H9) is on. Labels outside these
                                        // four are always added. Tiles 0 and 2 clear the
                                        // even-column flag and tiles 1 and 3 clear the odd-column
                                        // flag.
                                        if (!(aiType.LableName == DefectType.H13.ToString() && !algVars.Enable_AISmudgy) &&
                                            !(aiType.LableName == DefectType.H11.ToString() && !algVars.Enable_AISubfissure) &&
                                            !(aiType.LableName == DefectType.H7.ToString() && !algVars.Enable_AiBraek) &&
                                            !(aiType.LableName == DefectType.H9.ToString() && !algVars.Enable_AIFragment)
                                            )
                                        { execResultBoolList.Add(new ExecResultBool(aiType.LableName, aiType.DetectName, false, tileIndex.ToString())); reportedNames += aiType.DetectName + "|"; if (tileIndex == 0 || tileIndex == 2) { evenColumns_captureArea = false; } else { oddColumns_captureArea = false; } }//检出类别不应该有重复
                                    }
                                    AtvisionAitype atvisionAitype = summaryList.Find((AtvisionAitype p) => p.DetectName == aiType.DetectName);
                                    if (atvisionAitype != null)
                                    {
                                        atvisionAitype.Result = false;
                                    }
                                }
                            }
                            tileIndex++;
                        }

                        #region 无论正常区还是异常区，最后都显示缺陷的小图
                        // The second argument is true only when no tile added a result.
                        Image enhancedImg = MergerImg(new Image[4]
                        {
                            atvisonAiBase.Images[0],
                            atvisonAiBase.Images[1],
                            atvisonAiBase.Images[2],
                            atvisonAiBase.Images[3]
                        }, evenColumns_captureArea && oddColumns_captureArea);
                        // Follows the file's HALCON pattern of creating an empty object and
                        // disposing it before the out call replaces it.
                        HOperatorSet.GenEmptyObj(out HObject ho_enhanced);
                        ho_enhanced.Dispose();
                        // The merged image is cast to Bitmap; Bitmap24ToHObject disposes it, so it
                        // is not disposed here.
                        Bitmap24ToHObject((Bitmap)enhancedImg, out  ho_enhanced);

                        HObject highlightedImage;
                        // With no NG regions, a copy is used so that disposing highlightedImage
                        // never disposes segmentedImage itself.
                        if (NgRegionInfos.Count == 0)
                        {
                            highlightedImage = segmentedImage.CopyObj(1, -1);
                        }
                        else
                        {
                            EnhanceImage(segmentedImage, NgRegionInfos, out highlightedImage);
                        }

                        HObject ExpTmpOutVar_0;
                        // The merged tile image comes first in the object tuple, followed by the
                        // marked segmented image.
                        HOperatorSet.ConcatObj(ho_enhanced, highlightedImage, out ExpTmpOutVar_0);
                        ho_enhanced.Dispose();
                        ho_enhanced = ExpTmpOutVar_0;

                        highlightedImage?.Dispose();
                        segmentedImage?.Dispose();



                        // One independent copy goes into the result and another into the exec
                        // region, so disposing ho_enhanced right after leaves both valid.
                        result = new ImgProData(ho_enhanced.CopyObj(1, -1), aiBitmap.WaferId);

                        AT_AddExecRegion(ho_enhanced.CopyObj(1, -1), DefectType.Other.ToString(), "不检测", "不检测", "不检测", 0, "");
                        ho_enhanced?.Dispose();
                        #endregion
                        // The tile bitmaps are only needed for prediction and merging, so they are
                        // released here.
                        foreach (System.Drawing.Image image in atvisonAiBase.Images)
                        {
                            image?.Dispose();
                        }
                        stopwatch.Stop();
                        string mergeTime = "AI结果处理耗时:" + stopwatch.ElapsedMilliseconds.ToString();
                        this.TimeAi = emptyTime + "   " + unregularTime + "   " + segmentTime + "   " + predictTime + "   " + mergeTime;
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    testError = testError + "   发生异常" + ex.ToString();
                    LogUtil.LogError("算子执行异常，异常原因" + testError);
                }
                finally
                {
                    // The input image is released here even after an exception.
                    aiBitmap.Ho_Image?.Dispose();
                }
            }
            // This second check disposes the input when the AI block was skipped, so every path
            // releases it exactly once.
            if (!algVars.Enable_Ai || !isIniAi)
            {
               aiBitmap.Ho_Image?.Dispose();
            }
            return result;
        }


        /// <summary>
        /// Draws an enlarged, sharpened view of each defect area onto oriImg, then returns a window
        /// capture that shows the image with a labelled outline. oriImg itself is changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EnhanceImage(HObject oriImg, List<NgRegionInfo> ngRegionInfos, out HObject enhancedImg)
        {
            // With no regions the input object itself is returned, not a copy, so disposing the
            // output also disposes the input.
            if (ngRegionInfos.Count <= 0)
            {
                enhancedImg = oriImg;
                return;
            }
            enhancedImg = null;
            HTuple hv_width, hv_height;
            HTuple scaleFactor = 3;
            HTuple homMat2DIdentity, homMat2DScale;
            HObject rect;
            HObject imageReduced = null;
            HObject imageConst = null;
            HObject reducedImage = null;
            HObject transRegion;
            HObject reduced1 = null;
            HObject image = null;

            try
            {
                HOperatorSet.GetImageSize(oriImg, out hv_width, out hv_height);

                HObject unionMask = null;
                HObject unionRect = null;
                HObject connectedRegions = null;
                HOperatorSet.GenEmptyObj(out unionMask);
                HOperatorSet.GenEmptyObj(out unionRect);
                HOperatorSet.GenEmptyObj(out connectedRegions);

                List<string> defectNames = new List<string>();

                foreach (var item in ngRegionInfos)
                {
                    var row = item.Point_Y;
                    var column = item.Point_X;
                    var phi = 0;
                    var length1 = item.Len1;
                    var length2 = item.Len2;

                    // Each NG entry becomes an unrotated rectangle centred at (Point_Y, Point_X)
                    // with half lengths Len1 and Len2.
                    HOperatorSet.GenRectangle2(out rect, row, column, phi, length1, length2);
                    HObject ExpTmpOutVar_0;
                    // A 5 by 5 dilation grows each side by 2 pixels. A rectangle with half lengths
                    // 10 and 4 becomes 12 and 6, so nearby defects can touch and merge.
                    HOperatorSet.DilationRectangle1(rect, out ExpTmpOutVar_0, 5, 5);
                    rect.Dispose();
                    rect = ExpTmpOutVar_0;
                    HObject ExpTmpOutVar_1;
                    HOperatorSet.ConcatObj(unionMask, rect, out ExpTmpOutVar_1);
                    unionMask.Dispose();
                    unionMask = ExpTmpOutVar_1;
                    rect.Dispose();

                    defectNames.Add(item.DefectName);
                }

                unionRect.Dispose();
                // Union then Connection turns overlapping rectangles into one region each, so
                // numRegions can be smaller than the entry count.
                HOperatorSet.Union1(unionMask, out unionRect);
                unionMask.Dispose();
                connectedRegions.Dispose();
                HOperatorSet.Connection(unionRect, out connectedRegions);

                unionRect.Dispose();
                HTuple numRegions;
                HOperatorSet.CountObj(connectedRegions, out numRegions);
                // Connected regions can be fewer than defect entries. The label for region i is
                // taken by position from defectNames[i-1], the defect name of the i-th entry.
                for (int i = 1; i <= numRegions; i++)
                {
                    HObject region = null;
                    HOperatorSet.GenEmptyObj(out region);
                    region.Dispose();
                    HOperatorSet.SelectObj(connectedRegions, out region, i);

                    HTuple region_x, region_y, region_phi, region_length1, region_length2;
                    // Only the centre (region_y, region_x) and the half lengths are used: the
                    // centre for scaling and the half lengths for the sharpen mask.
                    HOperatorSet.SmallestRectangle2(region, out region_y, out region_x, out region_phi, out region_length1, out region_length2);

                    imageReduced?.Dispose();
                    HOperatorSet.ReduceDomain(oriImg, region, out imageReduced);
                    imageConst?.Dispose();
                    HOperatorSet.GenImageConst(out imageConst, "byte", hv_width, hv_height);

                    HOperatorSet.HomMat2dIdentity(out homMat2DIdentity);
                    // Scaling by 3 about the region centre keeps the centre fixed. A region
                    // centred at row 100, column 200 with half lengths 10 and 5 becomes one with
                    // half lengths 30 and 15 at the same centre.
                    HOperatorSet.HomMat2dScale(homMat2DIdentity, scaleFactor, scaleFactor, region_y, region_x, out homMat2DScale);
                    reducedImage?.Dispose();
                    HOperatorSet.AffineTransImage(imageReduced, out reducedImage, homMat2DScale, "constant", "false");
                    HOperatorSet.AffineTransRegion(region, out transRegion, homMat2DScale, "true");
                    reduced1?.Dispose();
                    HOperatorSet.ReduceDomain(reducedImage, transRegion, out reduced1);
                    image?.Dispose();
                    // The sharpen mask width and height are the region's half lengths, with factor
                    // 1.
                    HOperatorSet.Emphasize(reduced1, out image, region_length1, region_length2, 1);
                    // OverpaintGray writes the enlarged patch straight into oriImg, so the
                    // caller's image changes; the area outside the scaled region stays as it was.
                    HOperatorSet.OverpaintGray(oriImg, image);

                    region.Dispose();

                    // The buffer window is opened once at the first image's size and reused across
                    // calls through _halHandle.
                    if (_halHandle is null)
                    {
                        HOperatorSet.GetImageSize(oriImg, out _hv_width, out _hv_height);
                        HOperatorSet.OpenWindow(0, 0, _hv_width, _hv_height, 0, "buffer", "", out _halHandle);

                        HOperatorSet.SetFont(_halHandle, "-Verdana-18-*-*-*-*-*-1-");
                        HOperatorSet.SetLineWidth(_halHandle, 3);
                    }
                    HOperatorSet.GetImageSize(oriImg, out _hv_width, out _hv_height);
                    // The part is reset for each image so an image of another size still maps one
                    // to one onto the window.
                    HOperatorSet.SetPart(_halHandle, 0, 0, _hv_height - 1, _hv_width - 1);

                    HOperatorSet.DispObj(oriImg, _halHandle);

                    HOperatorSet.SetDraw(_halHandle, "margin");
                    HOperatorSet.SetColor(_halHandle, "green");
                    HOperatorSet.DispObj(transRegion, _halHandle);
                    HTuple region_row1, region_col1, region_row2, region_col2;
                    HOperatorSet.SmallestRectangle1(transRegion, out region_row1, out region_col1, out region_row2, out region_col2);
                    // The label is placed at the top-right corner of the scaled region's bounding
                    // box.
                    disp_message(_halHandle, defectNames[i - 1], "image", region_row1, region_col2, "green", "false");
                    transRegion.Dispose();
                }
                connectedRegions.Dispose();

                if (!(_halHandle is null))
                {
                    // DumpWindowImage returns a new image of the window contents, which the caller
                    // disposes as highlightedImage.
                    HOperatorSet.DumpWindowImage(out enhancedImg, _halHandle);
                }
                else
                {
                    // Without a window, oriImg itself is returned, as in the empty-list case.
                    enhancedImg = oriImg;
                }
            }
            finally
            {
                // Only the intermediates are disposed here; enhancedImg and oriImg belong to the
                // caller.
                imageReduced?.Dispose();
                imageConst?.Dispose();
                reducedImage?.Dispose();
                reduced1?.Dispose();
                image?.Dispose();
            }
        }

        /// <summary>
        /// Enable_BlackGroud picks the black-background routine; the return stops the white routine
        /// from also running.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TestTradion()
        {
            if (algVars.Enable_BlackGroud)
            {
                TestTradionBlack();
                return;
            }
            this.TestTradionWhite();
        }

    }
}
