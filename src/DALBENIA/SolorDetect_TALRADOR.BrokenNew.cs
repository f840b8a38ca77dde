/*
 * Finds bright fragments in the corrected image that do not belong to long horizontal or vertical
 * runs, and reports them as a single result. The corrected image is thresholded inside a slightly
 * widened model region, and long horizontal and vertical structures are stripped out with
 * rectangular openings. Leftover pieces are then gathered into ho_CCDRegion in three passes:
 * off-axis parts of larger blobs, pieces inside the top/bottom line band, and pieces inside the
 * left/right line band. Inputs come only from the ExpGetGlobalVar_ accessors, and outputs go only
 * through the AT_ reporting methods. Every HObject is created empty up front and freed on each
 * exit path.
 */
using ClassBase;
using HalconDotNet;
using Microsoft.ML.OnnxRuntime.Tensors;
using Microsoft.ML.OnnxRuntime;
using System.Runtime.CompilerServices;
using ATAiData;
using ATvision_AI;
using System.Windows.Forms;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        #region  24.3.18导线分析
        /// <summary>
        /// NoInlining makes the JIT compile BrokenNew as its own method, so it is not merged into
        /// its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BrokenNew()
        {
            // Every region starts as an empty object so that the long Dispose lists on the early
            // return and in both catch blocks are valid even for steps never reached.
            HOperatorSet.GenEmptyObj(out HObject ho_TopLine);
            HOperatorSet.GenEmptyObj(out HObject ho_BottomLine);
            HOperatorSet.GenEmptyObj(out HObject ho_LineUD);
            HOperatorSet.GenEmptyObj(out HObject ho_LineUD_Exten);
            HOperatorSet.GenEmptyObj(out HObject ho_LeftLine);
            HOperatorSet.GenEmptyObj(out HObject ho_RightLine);
            HOperatorSet.GenEmptyObj(out HObject ho_LineLR);
            HOperatorSet.GenEmptyObj(out HObject ho_LineLR_Exten);
            HOperatorSet.GenEmptyObj(out HObject ho_DilationModel);
            HOperatorSet.GenEmptyObj(out HObject ho_ImageReduced);
            HOperatorSet.GenEmptyObj(out HObject ho_ShowRegion);
            HOperatorSet.GenEmptyObj(out HObject ho_OpeningRect);
            HOperatorSet.GenEmptyObj(out HObject ho_OpeningWithline);
            HOperatorSet.GenEmptyObj(out HObject ho_RegionDifference);
            HOperatorSet.GenEmptyObj(out HObject ho_RegionDifference1);
            HOperatorSet.GenEmptyObj(out HObject ho_ConnectedRegions2);
            HOperatorSet.GenEmptyObj(out HObject ho_SelectedRegions2);
            HOperatorSet.GenEmptyObj(out HObject ho_OpeningRectangle2);
            HOperatorSet.GenEmptyObj(out HObject ho_UnionRegion2);
            HOperatorSet.GenEmptyObj(out HObject ho_CCDRegion);
            HOperatorSet.GenEmptyObj(out HObject ho_ObjectSelected);
            HOperatorSet.GenEmptyObj(out HObject ho_rect);
            HOperatorSet.GenEmptyObj(out HObject ho_OpeningRegion);
            HOperatorSet.GenEmptyObj(out HObject ho_RegionDifference2);
            HOperatorSet.GenEmptyObj(out HObject ho_ErosionRegion);
            HOperatorSet.GenEmptyObj(out HObject ho_RegionIntersection);
            HOperatorSet.GenEmptyObj(out HObject ho_ConnectedRegions1);
            HOperatorSet.GenEmptyObj(out HObject ho_SelectedRegions);
            HOperatorSet.GenEmptyObj(out HObject ho_RegionIntersection2);
            HOperatorSet.GenEmptyObj(out HObject ho_RegionIntersection3);
            HOperatorSet.GenEmptyObj(out HObject ho_ErosionRegion1);
            HOperatorSet.GenEmptyObj(out HObject ho_RegionIntersection4);
            HOperatorSet.GenEmptyObj(out HObject ho_RegionIntersection5);
            HOperatorSet.GenEmptyObj(out HObject ho_DilationModel3);
            HOperatorSet.GenEmptyObj(out HObject ho_RegionDifference3);
            HOperatorSet.GenEmptyObj(out HObject ho_ErosionRegion3);
            HOperatorSet.GenEmptyObj(out HObject ho_RegionIntersection6);
            // Output tuples of the operators: hv_Number counts the candidate blobs, hv_Phi is each
            // blob's orientation, and hv_AreaCC is read for the final decision.
            HTuple hv_Number = new HTuple();
            HTuple hv_I = new HTuple();
            HTuple hv_Row1 = new HTuple();
            HTuple hv_Column1 = new HTuple();
            HTuple hv_Phi = new HTuple();
            HTuple hv_Length11 = new HTuple();
            HTuple hv_Length2 = new HTuple();
            HTuple hv_AreaCC = new HTuple();
            HTuple hv_RowCC = new HTuple();
            HTuple hv_ColumnCC = new HTuple(), exception = null;
            // Nested try: the inner catch records the error, and any HalconException that still
            // escapes, including one raised from the inner catch or the disposal after it, reaches
            // the outer catch, which frees everything and rethrows.
            try
            {
                try
                {
                    // TupleLessEqual yields 1 or 0, so a setting of 0 or any negative value
                    // disables the check; the method then frees its objects and returns without
                    // adding any result.
                    if ((int)new HTuple(ExpGetGlobalVar_alg_EnableBrokenNew().TupleLessEqual(0))!=0)
                    {
                        ho_TopLine.Dispose();
                        ho_BottomLine.Dispose();
                        ho_LineUD.Dispose();
                        ho_LineUD_Exten.Dispose();
                        ho_LeftLine.Dispose();
                        ho_RightLine.Dispose();
                        ho_LineLR.Dispose();
                        ho_LineLR_Exten.Dispose();
                        ho_DilationModel.Dispose();
                        ho_ImageReduced.Dispose();
                        ho_ShowRegion.Dispose();
                        ho_OpeningRect.Dispose();
                        ho_OpeningWithline.Dispose();
                        ho_RegionDifference.Dispose();
                        ho_RegionDifference1.Dispose();
                        ho_ConnectedRegions2.Dispose();
                        ho_SelectedRegions2.Dispose();
                        ho_OpeningRectangle2.Dispose();
                        ho_UnionRegion2.Dispose();
                        ho_CCDRegion.Dispose();
                        ho_ObjectSelected.Dispose();
                        ho_rect.Dispose();
                        ho_OpeningRegion.Dispose();
                        ho_RegionDifference2.Dispose();
                        ho_ErosionRegion.Dispose();
                        ho_RegionIntersection.Dispose();
                        ho_ConnectedRegions1.Dispose();
                        ho_SelectedRegions.Dispose();
                        ho_RegionIntersection2.Dispose();
                        ho_RegionIntersection3.Dispose();
                        ho_ErosionRegion1.Dispose();
                        ho_RegionIntersection4.Dispose();
                        ho_RegionIntersection5.Dispose();
                        ho_DilationModel3.Dispose();
                        ho_RegionDifference3.Dispose();
                        ho_ErosionRegion3.Dispose();
                        ho_RegionIntersection6.Dispose();
                        return;
                    }

                    // Each operator writes to its out variable without freeing the object it held,
                    // so the old object is disposed just before every call that reuses a variable.
                    ho_TopLine.Dispose();
                    // Turns the top-line contour into a filled region so it can be combined and
                    // morphed like any other region.
                    HOperatorSet.GenRegionContourXld(ExpGetGlobalVar_glo_TopLineXLD(), out ho_TopLine, "filled");
                    ho_BottomLine.Dispose();
                    HOperatorSet.GenRegionContourXld(ExpGetGlobalVar_glo_BottomLineXLD(), out ho_BottomLine, "filled");
                    ho_LineUD.Dispose();
                    HOperatorSet.Union2(ho_TopLine, ho_BottomLine, out ho_LineUD);
                    ho_LineUD_Exten.Dispose();
                    // Width 1, height 15: the combined top/bottom line region grows by about 7
                    // pixels up and down but not sideways.
                    HOperatorSet.DilationRectangle1(ho_LineUD, out ho_LineUD_Exten, 1, 15);
                    ho_LeftLine.Dispose();
                    HOperatorSet.GenRegionContourXld(ExpGetGlobalVar_glo_LeftLineXLD(), out ho_LeftLine, "filled");
                    ho_RightLine.Dispose();
                    HOperatorSet.GenRegionContourXld(ExpGetGlobalVar_glo_RightLineXLD(), out ho_RightLine, "filled");
                    ho_LineLR.Dispose();
                    HOperatorSet.Union2(ho_LeftLine, ho_RightLine, out ho_LineLR);
                    ho_LineLR_Exten.Dispose();
                    // Counterpart for the left/right lines: width 15, height 1, so the band grows
                    // about 7 pixels left and right only.
                    HOperatorSet.DilationRectangle1(ho_LineLR, out ho_LineLR_Exten, 15, 1);
                    ho_DilationModel.Dispose();
                    // The model is widened by radius 8, so the threshold also sees pixels just
                    // outside its border; later intersections with glo_RegionSolarModel clip
                    // results back to the model itself.
                    HOperatorSet.DilationCircle(ExpGetGlobalVar_glo_RegionSolarModel(), out ho_DilationModel, 8);
                    ho_ImageReduced.Dispose();
                    HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(), ho_DilationModel, out ho_ImageReduced
                        );
                    ho_ShowRegion.Dispose();
                    // Keeps pixels from alg_ThredNew up to 255; with a setting of 180, grey values
                    // 180 to 255 form the bright mask.
                    HOperatorSet.Threshold(ho_ImageReduced, out ho_ShowRegion, ExpGetGlobalVar_alg_ThredNew(), 255);

                    // The raw bright mask is added for display every time the check runs, whatever
                    // the outcome.
                    AT_AddExecRegion(ho_ShowRegion, "DALBENIA", "", "red", "fill", 0, "新断线_二值化");

                    ho_OpeningRect.Dispose();
                    // Opening with a 50 wide, 3 high rectangle keeps only parts of the mask that
                    // can hold such a rectangle, that is, horizontal runs at least 50 pixels long.
                    HOperatorSet.OpeningRectangle1(ho_ShowRegion, out ho_OpeningRect, 50, 3);

                    ho_OpeningWithline.Dispose();
                    // Same idea vertically: a 3 wide, 30 high rectangle keeps vertical runs at
                    // least 30 pixels tall.
                    HOperatorSet.OpeningRectangle1(ho_ShowRegion, out ho_OpeningWithline, 3, 30);

                    ho_RegionDifference.Dispose();
                    // Removing first the horizontal runs and then the vertical runs leaves bright
                    // pixels that belong to neither kind of run.
                    HOperatorSet.Difference(ho_ShowRegion, ho_OpeningRect, out ho_RegionDifference);
                    ho_RegionDifference1.Dispose();
                    HOperatorSet.Difference(ho_RegionDifference, ho_OpeningWithline, out ho_RegionDifference1);
                    ho_ConnectedRegions2.Dispose();
                    HOperatorSet.Connection(ho_RegionDifference1, out ho_ConnectedRegions2);

                    ho_SelectedRegions2.Dispose();
                    // Only connected pieces with an area from 500 to 99999 pixels go on; smaller
                    // and larger ones are dropped.
                    HOperatorSet.SelectShape(ho_ConnectedRegions2, out ho_SelectedRegions2, "area", "and"
                        , 500, 99999);

                    ho_OpeningRectangle2.Dispose();
                    // A 3 by 3 opening trims one-pixel spurs and thin bridges, which can split a
                    // piece in two; the count is taken after this step, so the loop indexes the
                    // opened set.
                    HOperatorSet.OpeningRectangle1(ho_SelectedRegions2, out ho_OpeningRectangle2, 3, 3);

                    ho_UnionRegion2.Dispose();
                    HOperatorSet.Union1(ho_OpeningRectangle2, out ho_UnionRegion2);

                    // CCDRegion is reset to empty here and collects fragments from all three
                    // passes.
                    HOperatorSet.CountObj(ho_OpeningRectangle2, out hv_Number);
                    ho_CCDRegion.Dispose();
                    HOperatorSet.GenEmptyObj(out ho_CCDRegion);
                    HTuple end_val75 = hv_Number;
                    HTuple step_val75 = 1;
                    // Runs hv_I from 1 to hv_Number inclusive, because SelectObj is 1-based; when
                    // no blob survives, the loop body never runs.
                    for (hv_I = 1; hv_I.Continue(end_val75, step_val75); hv_I = hv_I.TupleAdd(step_val75))
                    {
                        ho_ObjectSelected.Dispose();
                        HOperatorSet.SelectObj(ho_OpeningRectangle2, out ho_ObjectSelected, hv_I);
                        // Only hv_Phi is used afterwards, to orient the structuring element to the
                        // blob's main axis.
                        HOperatorSet.SmallestRectangle2(ho_ObjectSelected, out hv_Row1, out hv_Column1,
                            out hv_Phi, out hv_Length11, out hv_Length2);

                        ho_rect.Dispose();
                        // Structuring element: a 31 by 3 pixel bar at angle hv_Phi (half-lengths
                        // 15 and 1). The centre 300,200 does not change the opening result,
                        // because erosion and dilation use the same element.
                        HOperatorSet.GenRectangle2(out ho_rect, 300, 200, hv_Phi, 15, 1);

                        ho_OpeningRegion.Dispose();
                        // Keeps the parts of the blob wide enough along its own axis to contain
                        // the bar.
                        HOperatorSet.Opening(ho_ObjectSelected, ho_rect, out ho_OpeningRegion);

                        ho_RegionDifference2.Dispose();
                        // What the bar could not cover remains: parts of the blob that stick out
                        // from its main direction.
                        HOperatorSet.Difference(ho_ObjectSelected, ho_OpeningRegion, out ho_RegionDifference2);
                        ho_ErosionRegion.Dispose();
                        // Eroding by radius 1 removes the one-pixel fringe that the difference
                        // leaves along the opened edges.
                        HOperatorSet.ErosionCircle(ho_RegionDifference2, out ho_ErosionRegion, 1);
                        ho_RegionIntersection.Dispose();
                        HOperatorSet.Intersection(ho_ErosionRegion, ExpGetGlobalVar_glo_RegionSolarModel(), out ho_RegionIntersection);
                        ho_ConnectedRegions1.Dispose();
                        HOperatorSet.Connection(ho_RegionIntersection, out ho_ConnectedRegions1);

                        ho_SelectedRegions.Dispose();
                        // Both features are tested with 'and'. With alg_ConerWith at 5 and
                        // alg_ConerAare at 20, a piece is kept only if its outer radius is 5 to
                        // 99999 and its area is 20 to 99999.
                        HOperatorSet.SelectShape(ho_ConnectedRegions1, out ho_SelectedRegions, (new HTuple("outer_radius")).TupleConcat(
                            "area"), "and", ExpGetGlobalVar_alg_ConerWith().TupleConcat(ExpGetGlobalVar_alg_ConerAare()),

                            (new HTuple(99999)).TupleConcat(99999));

                        ho_RegionIntersection2.Dispose();
                        HOperatorSet.Intersection(ho_SelectedRegions, ExpGetGlobalVar_glo_RegionSolarModel(), out ho_RegionIntersection2);
                        HObject ExpTmpOutVar_0;
                        // ConcatObj appends rather than unions, so CCDRegion holds one object per
                        // added set. The result goes through a temporary because the input and
                        // output would otherwise be the same variable; the old tuple is then
                        // disposed.
                        HOperatorSet.ConcatObj(ho_CCDRegion, ho_RegionIntersection2, out ExpTmpOutVar_0);
                        ho_CCDRegion.Dispose();
                        ho_CCDRegion = ExpTmpOutVar_0;
                    }
                    ho_RegionIntersection3.Dispose();
                    // The radius 3.5 dilation is used only for the outline drawn below.
                    HOperatorSet.DilationCircle(ho_CCDRegion, out ho_RegionIntersection3, 3.5);

                    // These drawing calls run only when an HDevWindowStack window is open and do
                    // not affect the result.
                    if (HDevWindowStack.IsOpen()) HOperatorSet.ClearWindow(HDevWindowStack.GetActive());
                    if (HDevWindowStack.IsOpen()) HOperatorSet.DispObj(ExpGetGlobalVar_glo_ImageCorrect(), HDevWindowStack.GetActive());
                    if (HDevWindowStack.IsOpen()) HOperatorSet.DispObj(ho_CCDRegion, HDevWindowStack.GetActive());
                    if (HDevWindowStack.IsOpen()) HOperatorSet.SetDraw(HDevWindowStack.GetActive(), "margin");
                    if (HDevWindowStack.IsOpen()) HOperatorSet.DispObj(ho_RegionIntersection3, HDevWindowStack.GetActive());

                    // Rebuilds the mask with only the horizontal runs removed, as the starting
                    // point for the top/bottom pass.
                    ho_RegionDifference.Dispose();
                    HOperatorSet.Difference(ho_ShowRegion, ho_OpeningRect, out ho_RegionDifference);
                    ho_ErosionRegion1.Dispose();
                    // An 8 wide erosion shortens the top/bottom band by about 4 pixels at each
                    // horizontal end, so pixels at the band tips are excluded.
                    HOperatorSet.ErosionRectangle1(ho_LineUD_Exten, out ho_ErosionRegion1, 8, 1);
                    ho_RegionIntersection4.Dispose();
                    // Limits the candidates to leftovers lying inside the shortened top/bottom
                    // band.
                    HOperatorSet.Intersection(ho_RegionDifference, ho_ErosionRegion1, out ho_RegionIntersection4);
                    ho_RegionIntersection5.Dispose();
                    HOperatorSet.Intersection(ho_RegionIntersection4, ExpGetGlobalVar_glo_RegionSolarModel(), out ho_RegionIntersection5);
                    ho_ConnectedRegions1.Dispose();
                    HOperatorSet.Connection(ho_RegionIntersection5, out ho_ConnectedRegions1);

                    ho_SelectedRegions.Dispose();
                    // Keeps pieces whose height is at least alg_UdHeght and whose area is at least
                    // alg_UdrAare, with 99999 as the upper bound for both.
                    HOperatorSet.SelectShape(ho_ConnectedRegions1, out ho_SelectedRegions, (new HTuple("height")).TupleConcat(
                        "area"), "and", ExpGetGlobalVar_alg_UdHeght().TupleConcat(ExpGetGlobalVar_alg_UdrAare()), new HTuple(99999).TupleConcat(
                        99999));
                    ho_RegionIntersection2.Dispose();
                    HOperatorSet.Intersection(ho_SelectedRegions, ExpGetGlobalVar_glo_RegionSolarModel(), out ho_RegionIntersection2);
                    ho_DilationModel3.Dispose();
                    HOperatorSet.DilationCircle(ho_RegionIntersection2, out ho_DilationModel3, 9);
                    HObject ExpTmpOutVar_1;
                    // The top/bottom pieces, clipped to the model, join the fragments from the
                    // first pass.
                    HOperatorSet.ConcatObj(ho_CCDRegion, ho_RegionIntersection2, out ExpTmpOutVar_1
                        );
                    ho_CCDRegion.Dispose();
                    ho_CCDRegion = ExpTmpOutVar_1;
                    ho_RegionIntersection3.Dispose();
                    HOperatorSet.DilationCircle(ho_CCDRegion, out ho_RegionIntersection3, 3.5);
                    if (HDevWindowStack.IsOpen()) HOperatorSet.ClearWindow(HDevWindowStack.GetActive());
                    if (HDevWindowStack.IsOpen()) HOperatorSet.DispObj(ExpGetGlobalVar_glo_ImageCorrect(), HDevWindowStack.GetActive());
                    if (HDevWindowStack.IsOpen()) HOperatorSet.DispObj(ho_CCDRegion, HDevWindowStack.GetActive());
                    if (HDevWindowStack.IsOpen()) HOperatorSet.SetDraw(HDevWindowStack.GetActive(), "margin");
                    if (HDevWindowStack.IsOpen()) HOperatorSet.DispObj(ho_RegionIntersection3, HDevWindowStack.GetActive());


                    ho_RegionDifference3.Dispose();
                    // The third pass starts from the mask with only the vertical runs removed.
                    HOperatorSet.Difference(ho_ShowRegion, ho_OpeningWithline, out ho_RegionDifference3);
                    ho_ErosionRegion3.Dispose();
                    // A 15 high erosion shortens the left/right band by about 7 pixels at each
                    // vertical end.
                    HOperatorSet.ErosionRectangle1(ho_LineLR_Exten, out ho_ErosionRegion3, 1, 15);
                    ho_RegionIntersection6.Dispose();
                    HOperatorSet.Intersection(ho_RegionDifference3, ho_ErosionRegion3, out ho_RegionIntersection6);
                    ho_ConnectedRegions1.Dispose();
                    HOperatorSet.Connection(ho_RegionIntersection6, out ho_ConnectedRegions1);

                    ho_SelectedRegions.Dispose();
                    // Same kind of filter as the first pass, with its own minimums: alg_LrWith for
                    // outer radius and alg_LrAare for area.
                    HOperatorSet.SelectShape(ho_ConnectedRegions1, out ho_SelectedRegions, (new HTuple("outer_radius")).TupleConcat(
                        "area"), "and", ExpGetGlobalVar_alg_LrWith().TupleConcat(ExpGetGlobalVar_alg_LrAare()), new HTuple(99999).TupleConcat(
                        99999));
                    ho_RegionIntersection2.Dispose();
                    HOperatorSet.Intersection(ho_SelectedRegions, ExpGetGlobalVar_glo_RegionSolarModel(), out ho_RegionIntersection2);
                    ho_DilationModel3.Dispose();
                    HOperatorSet.DilationCircle(ho_RegionIntersection2, out ho_DilationModel3, 9);
                    HObject ExpTmpOutVar_2;
                    HOperatorSet.ConcatObj(ho_CCDRegion, ho_RegionIntersection2, out ExpTmpOutVar_2
                        );
                    ho_CCDRegion.Dispose();
                    ho_CCDRegion = ExpTmpOutVar_2;
                    ho_RegionIntersection3.Dispose();
                    // This radius 30 dilation of all collected fragments is the region that is
                    // reported.
                    HOperatorSet.DilationCircle(ho_CCDRegion, out ho_RegionIntersection3, 30);
                    if (HDevWindowStack.IsOpen()) HOperatorSet.ClearWindow(HDevWindowStack.GetActive());
                    if (HDevWindowStack.IsOpen()) HOperatorSet.DispObj(ExpGetGlobalVar_glo_ImageCorrect(), HDevWindowStack.GetActive());
                    if (HDevWindowStack.IsOpen()) HOperatorSet.DispObj(ho_CCDRegion, HDevWindowStack.GetActive());
                    if (HDevWindowStack.IsOpen()) HOperatorSet.SetDraw(HDevWindowStack.GetActive(), "margin");
                    if (HDevWindowStack.IsOpen()) HOperatorSet.DispObj(ho_RegionIntersection3, HDevWindowStack.GetActive());

                    // AreaCenter gives one area per object in the dilated fragment tuple; only
                    // hv_AreaCC is used.
                    HOperatorSet.AreaCenter(ho_RegionIntersection3, out hv_AreaCC, out hv_RowCC, out hv_ColumnCC);


                    // TupleGreater compares the area tuple with 0. When it yields 1, the check
                    // reports a 0 result and the dilated fragments in red; otherwise no result is
                    // added here.
                    if ((int)new HTuple(hv_AreaCC.TupleGreater(0))!=0)
                    {
                        AT_AddExecResultBool("DALBENIA", "BrokenNew", 0, "");
                        AT_AddExecRegion(ho_RegionIntersection3, "DALBENIA", "", "red", "fill", 0, "新断线");
                    }

                }
                catch (HalconException HDevExpDefaultException)
                {
                    // The Halcon error is captured into exception, logged, and reported as a 0
                    // result under the DALBENIA item with BrokenNew as the text.
                    HDevExpDefaultException.ToHTuple(out exception);
                    AT_AddErrorInfor("DALBENIA", "BrokenNew");
                    AT_AddExecResultBool("DALBENIA", "DALBENIA", 0, "BrokenNew");
                    AT_ThrowHalconException("DALBENIA", "BrokenNew");
                }
                // Cleanup on the normal path. It is also reached after the inner catch if
                // AT_ThrowHalconException returns.
                ho_TopLine.Dispose();
                ho_BottomLine.Dispose();
                ho_LineUD.Dispose();
                ho_LineUD_Exten.Dispose();
                ho_LeftLine.Dispose();
                ho_RightLine.Dispose();
                ho_LineLR.Dispose();
                ho_LineLR_Exten.Dispose();
                ho_DilationModel.Dispose();
                ho_ImageReduced.Dispose();
                ho_ShowRegion.Dispose();
                ho_OpeningRect.Dispose();
                ho_OpeningWithline.Dispose();
                ho_RegionDifference.Dispose();
                ho_RegionDifference1.Dispose();
                ho_ConnectedRegions2.Dispose();
                ho_SelectedRegions2.Dispose();
                ho_OpeningRectangle2.Dispose();
                ho_UnionRegion2.Dispose();
                ho_CCDRegion.Dispose();
                ho_ObjectSelected.Dispose();
                ho_rect.Dispose();
                ho_OpeningRegion.Dispose();
                ho_RegionDifference2.Dispose();
                ho_ErosionRegion.Dispose();
                ho_RegionIntersection.Dispose();
                ho_ConnectedRegions1.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionIntersection2.Dispose();
                ho_RegionIntersection3.Dispose();
                ho_ErosionRegion1.Dispose();
                ho_RegionIntersection4.Dispose();
                ho_RegionIntersection5.Dispose();
                ho_DilationModel3.Dispose();
                ho_RegionDifference3.Dispose();
                ho_ErosionRegion3.Dispose();
                ho_RegionIntersection6.Dispose();
            }
            catch (HalconException HDevExpDefaultException)
            {
                // Frees every object before passing the exception on to the caller.
                ho_TopLine.Dispose();
                ho_BottomLine.Dispose();
                ho_LineUD.Dispose();
                ho_LineUD_Exten.Dispose();
                ho_LeftLine.Dispose();
                ho_RightLine.Dispose();
                ho_LineLR.Dispose();
                ho_LineLR_Exten.Dispose();
                ho_DilationModel.Dispose();
                ho_ImageReduced.Dispose();
                ho_ShowRegion.Dispose();
                ho_OpeningRect.Dispose();
                ho_OpeningWithline.Dispose();
                ho_RegionDifference.Dispose();
                ho_RegionDifference1.Dispose();
                ho_ConnectedRegions2.Dispose();
                ho_SelectedRegions2.Dispose();
                ho_OpeningRectangle2.Dispose();
                ho_UnionRegion2.Dispose();
                ho_CCDRegion.Dispose();
                ho_ObjectSelected.Dispose();
                ho_rect.Dispose();
                ho_OpeningRegion.Dispose();
                ho_RegionDifference2.Dispose();
                ho_ErosionRegion.Dispose();
                ho_RegionIntersection.Dispose();
                ho_ConnectedRegions1.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionIntersection2.Dispose();
                ho_RegionIntersection3.Dispose();
                ho_ErosionRegion1.Dispose();
                ho_RegionIntersection4.Dispose();
                ho_RegionIntersection5.Dispose();
                ho_DilationModel3.Dispose();
                ho_RegionDifference3.Dispose();
                ho_ErosionRegion3.Dispose();
                ho_RegionIntersection6.Dispose();
                throw HDevExpDefaultException;
            }

        }
        #endregion

    }
}
