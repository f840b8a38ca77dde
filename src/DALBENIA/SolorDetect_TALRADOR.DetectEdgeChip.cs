/*
 * Checks a solar cell image for chipped edges and records whether any defect big enough remains.
 * It builds a thin band just inside the cell outline, then runs two similar passes: one along
 * strips around the top and bottom edge lines and one along the left and right edge lines. Each
 * pass compares every pixel with the grey maximum of its run along the edge, filters the hits by
 * area or size, and keeps only the pieces whose mean grey is at least 10 below that of the piece
 * plus its surroundings. The results of both passes are merged for a final width and height test.
 * The image, cell region, edge contours and limits all come from the ExpGetGlobalVar_ accessors;
 * the verdict, sizes and display regions go to m_ObjectGroup through the AT_ methods.
 */
using ClassBase;
using HalconDotNet;

namespace DALBENIA
{
	/// <summary>
	/// SolorDetect_TALRADOR 的算法过程类，非线程安全。
	///
	/// 算法过程类作为算法过程的容器，相比普通类会多出一个通过属性获取到全局变量的方法，
	/// 这是由于算法迁移工具不支持输出到本地和全局变量，因此需要在这个类中自己实现对应的功能。
	/// </summary>
	public partial class SolorDetect_TALRADOR : ImgProcessBase
	{
		/// <summary>
		/// Runs one edge-chip check. It writes "是否存在边缺" as 0 when at least one merged region passes
		/// the final width and height test, and as 1 when none passes or the check is switched off.
		/// When a HALCON error is caught, it writes 0 under "算法异常" instead.
		/// </summary>
		public void DetectEdgeChip()
		#region 代码体
		{
			// Local iconic variables 
			HObject ho_ZeroImage, ho_ZP_EroRegion, ho_RegionErosion10;
			HObject ho_RegionErosion30, ho_RegionDifference, ho_FirstRegionDifference;
			HObject ho_ImageReduced5, ho_ImageScaled, ho_ImagePaint;
			HObject ho_ContLineTopDilation, ho_ContLineBottomDilation;
			HObject ho_ContLineTopBottomUnion, ho_ContLineTopBottomUnionDilation1;
			HObject ho_ImageReduced3, ho_ContLineTopBottomUnionDilation;
			HObject ho_ImageReduced6, ho_ImageMean, ho_DynThreshold8;
			HObject ho_Intersection34, ho_SelectedRegions1, ho_SelectedRegions2;
			HObject ho_RegionUnion2, ho_ConnectedRegions5, ho_ConnectedRegions7;
			HObject ho_SortedRegions4, ho_ExceptRegionsLeftAndRight, ho_ObjectSelected20;
			HObject ho_Rectangle35, ho_ObjectSelected21, ho_ObjectSelected22;
			HObject ho_RegionUnion6, ho_RegionDilation4_20, ho_Intersection14_8;
			HObject ho_ObjectSelected25, ho_ContLineLeft, ho_ContLineRight;
			HObject ho_ContLineLeftRight, ho_ContLineLeftRightUnionDilation;
			HObject ho_RegionIntersection12, ho_ConnectedRegions10, ho_SortedRegions7;
			HObject ho_ImageReduced10, ho_ImageMean5, ho_DynThreshold12;
			HObject ho_Intersection52, ho_ConnectedRegions14, ho_SelectedRegions4;
			HObject ho_SelectedRegions5, ho_RegionUnion5, ho_ConnectedRegions13;
			HObject ho_ExceptRegionsLeftAndRight1, ho_ObjectSelected23, ho_Rectangle36;
			HObject ho_LineInnerRegion, ho_LineBorderRegion, ho_RegionIntersection1;
			HObject ho_ObjectSelected27, ho_Intersection153, ho_Union2_8;
			HObject ho_EdgeRegionExt1, ho_EdgeRegionExt2, ho_RegionDilation4_18;

			// Local control variables 
			HTuple hv_Width = new HTuple(), hv_Height = new HTuple();
			HTuple hv_Feature126 = new HTuple(), hv_Index15 = new HTuple();
			HTuple hv_MoveRow = new HTuple(), hv_MoveColumn = new HTuple();
			HTuple hv_Row1 = new HTuple(), hv_Column1 = new HTuple();
			HTuple hv_Row2 = new HTuple(), hv_Column2 = new HTuple();
			HTuple hv_Area = new HTuple(), hv_Row = new HTuple(), hv_Column = new HTuple();
			HTuple hv_Feature27 = new HTuple(), hv_LastWidth = new HTuple();
			HTuple hv_LastHeight = new HTuple(), hv_Column2L = new HTuple();
			HTuple hv_ZL_WH = new HTuple(), hv_Feature37 = new HTuple();
			HTuple hv_RunThr = new HTuple(), hv_Index6 = new HTuple();
			HTuple hv_Feature6 = new HTuple(), hv_Number = new HTuple();
			HTuple hv_OldNum_Region = new HTuple(), hv_Width11 = new HTuple();
			HTuple hv_Height11 = new HTuple();
			HTuple hv_Exception = null;
			// Initialize local and output iconic variables 
			HOperatorSet.GenEmptyObj(out ho_ZeroImage);
			HOperatorSet.GenEmptyObj(out ho_ZP_EroRegion);
			HOperatorSet.GenEmptyObj(out ho_RegionErosion10);
			HOperatorSet.GenEmptyObj(out ho_RegionErosion30);
			HOperatorSet.GenEmptyObj(out ho_RegionDifference);
			HOperatorSet.GenEmptyObj(out ho_FirstRegionDifference);
			HOperatorSet.GenEmptyObj(out ho_ImageReduced5);
			HOperatorSet.GenEmptyObj(out ho_ImageScaled);
			HOperatorSet.GenEmptyObj(out ho_ImagePaint);
			HOperatorSet.GenEmptyObj(out ho_ContLineTopDilation);
			HOperatorSet.GenEmptyObj(out ho_ContLineBottomDilation);
			HOperatorSet.GenEmptyObj(out ho_ContLineTopBottomUnion);
			HOperatorSet.GenEmptyObj(out ho_ContLineTopBottomUnionDilation1);
			HOperatorSet.GenEmptyObj(out ho_ImageReduced3);
			HOperatorSet.GenEmptyObj(out ho_ContLineTopBottomUnionDilation);
			HOperatorSet.GenEmptyObj(out ho_ImageReduced6);
			HOperatorSet.GenEmptyObj(out ho_ImageMean);
			HOperatorSet.GenEmptyObj(out ho_DynThreshold8);
			HOperatorSet.GenEmptyObj(out ho_Intersection34);
			HOperatorSet.GenEmptyObj(out ho_SelectedRegions1);
			HOperatorSet.GenEmptyObj(out ho_SelectedRegions2);
			HOperatorSet.GenEmptyObj(out ho_RegionUnion2);
			HOperatorSet.GenEmptyObj(out ho_ConnectedRegions5);
			HOperatorSet.GenEmptyObj(out ho_ConnectedRegions7);
			HOperatorSet.GenEmptyObj(out ho_SortedRegions4);
			HOperatorSet.GenEmptyObj(out ho_ExceptRegionsLeftAndRight);
			HOperatorSet.GenEmptyObj(out ho_ObjectSelected20);
			HOperatorSet.GenEmptyObj(out ho_Rectangle35);
			HOperatorSet.GenEmptyObj(out ho_ObjectSelected21);
			HOperatorSet.GenEmptyObj(out ho_ObjectSelected22);
			HOperatorSet.GenEmptyObj(out ho_RegionUnion6);
			HOperatorSet.GenEmptyObj(out ho_RegionDilation4_20);
			HOperatorSet.GenEmptyObj(out ho_Intersection14_8);
			HOperatorSet.GenEmptyObj(out ho_ObjectSelected25);
			HOperatorSet.GenEmptyObj(out ho_ContLineLeft);
			HOperatorSet.GenEmptyObj(out ho_ContLineRight);
			HOperatorSet.GenEmptyObj(out ho_ContLineLeftRight);
			HOperatorSet.GenEmptyObj(out ho_ContLineLeftRightUnionDilation);
			HOperatorSet.GenEmptyObj(out ho_RegionIntersection12);
			HOperatorSet.GenEmptyObj(out ho_ConnectedRegions10);
			HOperatorSet.GenEmptyObj(out ho_SortedRegions7);
			HOperatorSet.GenEmptyObj(out ho_ImageReduced10);
			HOperatorSet.GenEmptyObj(out ho_ImageMean5);
			HOperatorSet.GenEmptyObj(out ho_DynThreshold12);
			HOperatorSet.GenEmptyObj(out ho_Intersection52);
			HOperatorSet.GenEmptyObj(out ho_ConnectedRegions14);
			HOperatorSet.GenEmptyObj(out ho_SelectedRegions4);
			HOperatorSet.GenEmptyObj(out ho_SelectedRegions5);
			HOperatorSet.GenEmptyObj(out ho_RegionUnion5);
			HOperatorSet.GenEmptyObj(out ho_ConnectedRegions13);
			HOperatorSet.GenEmptyObj(out ho_ExceptRegionsLeftAndRight1);
			HOperatorSet.GenEmptyObj(out ho_ObjectSelected23);
			HOperatorSet.GenEmptyObj(out ho_Rectangle36);
			HOperatorSet.GenEmptyObj(out ho_LineInnerRegion);
			HOperatorSet.GenEmptyObj(out ho_LineBorderRegion);
			HOperatorSet.GenEmptyObj(out ho_RegionIntersection1);
			HOperatorSet.GenEmptyObj(out ho_ObjectSelected27);
			HOperatorSet.GenEmptyObj(out ho_Intersection153);
			HOperatorSet.GenEmptyObj(out ho_Union2_8);
			HOperatorSet.GenEmptyObj(out ho_EdgeRegionExt1);
			HOperatorSet.GenEmptyObj(out ho_EdgeRegionExt2);
			HOperatorSet.GenEmptyObj(out ho_RegionDilation4_18);

			// The outer try catches a HalconException from the detection steps and also from the
			// inner catch handler. It disposes every object and passes the error on to the caller.
			try
			{
				// HALCON errors from the detection steps are reported to m_ObjectGroup in this
				// try's catch. If that handler returns normally, execution continues to the
				// disposals that follow it.
				try
				{
					// clip_region is a process-wide HALCON setting that clips region results to
					// the image size. It is not reset here, so it stays in force for later HALCON
					// calls.
					HOperatorSet.SetSystem("clip_region", "true");

					// A switch value of 0 or less skips the whole check and records the same 1
					// that is written when no defect is found.
					if ((int)(new HTuple(ExpGetGlobalVar_alg_EnableAdgeChip().TupleLessEqual(0))) != 0)
					{
						AT_AddExecResultBool(m_ObjectGroup, "是否存在边缺", 1, "");

						// The return leaves the method before the shared disposals that follow the
						// inner try, so every object has to be disposed here.
						ho_ZeroImage.Dispose();
						ho_ZP_EroRegion.Dispose();
						ho_RegionErosion10.Dispose();
						ho_RegionErosion30.Dispose();
						ho_RegionDifference.Dispose();
						ho_FirstRegionDifference.Dispose();
						ho_ImageReduced5.Dispose();
						ho_ImageScaled.Dispose();
						ho_ImagePaint.Dispose();
						ho_ContLineTopDilation.Dispose();
						ho_ContLineBottomDilation.Dispose();
						ho_ContLineTopBottomUnion.Dispose();
						ho_ContLineTopBottomUnionDilation1.Dispose();
						ho_ImageReduced3.Dispose();
						ho_ContLineTopBottomUnionDilation.Dispose();
						ho_ImageReduced6.Dispose();
						ho_ImageMean.Dispose();
						ho_DynThreshold8.Dispose();
						ho_Intersection34.Dispose();
						ho_SelectedRegions1.Dispose();
						ho_SelectedRegions2.Dispose();
						ho_RegionUnion2.Dispose();
						ho_ConnectedRegions5.Dispose();
						ho_ConnectedRegions7.Dispose();
						ho_SortedRegions4.Dispose();
						ho_ExceptRegionsLeftAndRight.Dispose();
						ho_ObjectSelected20.Dispose();
						ho_Rectangle35.Dispose();
						ho_ObjectSelected21.Dispose();
						ho_ObjectSelected22.Dispose();
						ho_RegionUnion6.Dispose();
						ho_RegionDilation4_20.Dispose();
						ho_Intersection14_8.Dispose();
						ho_ObjectSelected25.Dispose();
						ho_ContLineLeft.Dispose();
						ho_ContLineRight.Dispose();
						ho_ContLineLeftRight.Dispose();
						ho_ContLineLeftRightUnionDilation.Dispose();
						ho_RegionIntersection12.Dispose();
						ho_ConnectedRegions10.Dispose();
						ho_SortedRegions7.Dispose();
						ho_ImageReduced10.Dispose();
						ho_ImageMean5.Dispose();
						ho_DynThreshold12.Dispose();
						ho_Intersection52.Dispose();
						ho_ConnectedRegions14.Dispose();
						ho_SelectedRegions4.Dispose();
						ho_SelectedRegions5.Dispose();
						ho_RegionUnion5.Dispose();
						ho_ConnectedRegions13.Dispose();
						ho_ExceptRegionsLeftAndRight1.Dispose();
						ho_ObjectSelected23.Dispose();
						ho_Rectangle36.Dispose();
						ho_LineInnerRegion.Dispose();
						ho_LineBorderRegion.Dispose();
						ho_RegionIntersection1.Dispose();
						ho_ObjectSelected27.Dispose();
						ho_Intersection153.Dispose();
						ho_Union2_8.Dispose();
						ho_EdgeRegionExt1.Dispose();
						ho_EdgeRegionExt2.Dispose();
						ho_RegionDilation4_18.Dispose();
						return;
					}

					// The zero byte image matches the corrected image in size. It serves as the
					// black background that the band's grey values are painted onto.
					HOperatorSet.GetImageSize(ExpGetGlobalVar_glo_ImageCorrect(), out hv_Width, out hv_Height);
					// Each output is disposed just before the operator that refills it. The
					// operator hands back a new object, so without the Dispose the previous object
					// would leak.
					ho_ZeroImage.Dispose();
					HOperatorSet.GenImageConst(out ho_ZeroImage, "byte", hv_Width, hv_Height);

					//构建电池片1像素小的region
					ho_ZP_EroRegion.Dispose();
					// Eroding by 1 removes the outermost ring of cell pixels from both bands built
					// below.
					HOperatorSet.ErosionCircle(ExpGetGlobalVar_glo_SolarRegion(), out ho_ZP_EroRegion, 
						1);

					//算边缩小的亚硫面
					ho_RegionErosion10.Dispose();
					HOperatorSet.ErosionCircle(ExpGetGlobalVar_glo_SolarRegion(), out ho_RegionErosion10, 
						10);
					ho_RegionErosion30.Dispose();
					HOperatorSet.ErosionCircle(ExpGetGlobalVar_glo_SolarRegion(), out ho_RegionErosion30, 
						30);

					// The band consists of pixels removed by the 10-pixel erosion but not by the
					// 1-pixel one, a strip roughly 9 pixels wide along the outline. All detections
					// are later intersected with it.
					ho_RegionDifference.Dispose();
					HOperatorSet.Difference(ho_ZP_EroRegion, ho_RegionErosion10, out ho_RegionDifference);

					// This is the same construction with a 30-pixel erosion, giving a band out to
					// about 30 pixels inside the outline.
					ho_FirstRegionDifference.Dispose();
					HOperatorSet.Difference(ho_ZP_EroRegion, ho_RegionErosion30, out ho_FirstRegionDifference);

					HOperatorSet.GrayFeatures(ho_RegionDifference, ExpGetGlobalVar_glo_ImageCorrect(), "mean", 
						out hv_Feature126);

					ho_ImageReduced5.Dispose();
					HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(), ho_RegionDifference, 
						out ho_ImageReduced5);

					ho_ImageScaled.Dispose();
					// A factor of 1 with an offset of 0 leaves the grey values unchanged.
					HOperatorSet.ScaleImage(ho_ImageReduced5, out ho_ImageScaled, 
						1, 0);

					ho_ImagePaint.Dispose();
					// ImagePaint holds the original grey inside the band and 0 everywhere else.
					// Those zeros never raise a local maximum in the grey dilations below. Any
					// zero pixel that passes a threshold is removed later by the intersection with
					// RegionDifference.
					HOperatorSet.PaintGray(ho_ImageScaled, ho_ZeroImage, out ho_ImagePaint);

					//边检测
					ho_ContLineTopDilation.Dispose();
					HOperatorSet.GenRegionContourXld(ExpGetGlobalVar_glo_TopLineXLD(), out ho_ContLineTopDilation, 
						"filled");
					ho_ContLineBottomDilation.Dispose();
					HOperatorSet.GenRegionContourXld(ExpGetGlobalVar_glo_BottomLineXLD(), out ho_ContLineBottomDilation, 
						"filled");
					ho_ContLineTopBottomUnion.Dispose();
					HOperatorSet.Union2(ho_ContLineTopDilation, ho_ContLineBottomDilation, 
						out ho_ContLineTopBottomUnion);

					// A 1-wide, 15-high rectangle grows the top and bottom line regions by about 7
					// rows on each side without widening them.
					ho_ContLineTopBottomUnionDilation1.Dispose();
					HOperatorSet.DilationRectangle1(ho_ContLineTopBottomUnion, out ho_ContLineTopBottomUnionDilation1, 
						1, 15);

					ho_ImageReduced3.Dispose();
					HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(), ho_FirstRegionDifference, 
						out ho_ImageReduced3);

					ho_ContLineTopBottomUnionDilation.Dispose();
					// Clipping to the cell region keeps the strips from reaching outside the cell.
					HOperatorSet.Intersection(ho_ContLineTopBottomUnionDilation1, ExpGetGlobalVar_glo_SolarRegion(), 
						out ho_ContLineTopBottomUnionDilation);

					ho_ImageReduced6.Dispose();
					// Reducing the domain to the strips confines the grey dilation and the
					// threshold to them.
					HOperatorSet.ReduceDomain(ho_ImagePaint, ho_ContLineTopBottomUnionDilation, 
						out ho_ImageReduced6);

					ho_ImageMean.Dispose();
					// A 1-row by 5-column grey dilation gives the maximum over 5 columns. In the light
					// test that follows, a pixel passes only when its value is at least that
					// maximum plus the threshold. The window includes the pixel itself, so a
					// threshold above 0 selects nothing, and a negative one keeps pixels within
					// that many grey levels of their local maximum.
					HOperatorSet.GrayDilationRect(ho_ImageReduced6, out ho_ImageMean, 
						1, 5);

					ho_DynThreshold8.Dispose();
					HOperatorSet.DynThreshold(ho_ImageReduced6, ho_ImageMean, out ho_DynThreshold8, 
						ExpGetGlobalVar_alg_EdgeChip_Thr(), "light");

					// DynThreshold returns one region, and this intersection keeps it as one. The
					// area and size tests below therefore keep or drop all the hits together
					// rather than judging each blob separately.
					ho_Intersection34.Dispose();
					HOperatorSet.Intersection(ho_RegionDifference, ho_DynThreshold8, out ho_Intersection34);

					ho_SelectedRegions1.Dispose();
					// The area limit divides alg_EdgeChip_Area by alg_Base_Scale twice. Measured
					// lengths are multiplied by the scale before being reported in Um, so an area
					// needs the scale squared. Example: 900 with a scale of 3 gives a minimum of
					// 100 pixels.
					HOperatorSet.SelectShape(ho_Intersection34, out ho_SelectedRegions1, "area", "and", 
						ExpGetGlobalVar_alg_EdgeChip_Area() / ExpGetGlobalVar_alg_Base_Scale() / ExpGetGlobalVar_alg_Base_Scale(), 
						99999);

					ho_SelectedRegions2.Dispose();
					// A region passes only when its width is at least EdgeChip_Width/scale and its
					// height is at least EdgeChip_Height/scale. Example: 60 and 30 with a scale of
					// 3 give 20 and 10 pixels.
					HOperatorSet.SelectShape(ho_Intersection34, out ho_SelectedRegions2, (new HTuple("width")).TupleConcat(
						"height"), "and", (ExpGetGlobalVar_alg_EdgeChip_Width() / ExpGetGlobalVar_alg_Base_Scale()).TupleConcat(
						ExpGetGlobalVar_alg_EdgeChip_Height() / ExpGetGlobalVar_alg_Base_Scale()), 
						(new HTuple(99999)).TupleConcat(99999));
					ho_RegionUnion2.Dispose();
					// Because the two selections are united, passing either the area test or the
					// size test is enough.
					HOperatorSet.Union2(ho_SelectedRegions1, ho_SelectedRegions2, out ho_RegionUnion2);

					ho_ConnectedRegions5.Dispose();
					// The candidates are split into components and shown in red. They are what the
					// top/bottom loop below checks.
					HOperatorSet.Connection(ho_RegionUnion2, out ho_ConnectedRegions5);

					AT_AddExecRegion(ho_ConnectedRegions5, "边缺区域", "", "红色", "margin", 0, "");
					// *****************************真式亚硫边缺*******************************
					//边缺
					ho_ConnectedRegions7.Dispose();
					HOperatorSet.Connection(ho_ContLineTopBottomUnionDilation, out ho_ConnectedRegions7);

					ho_SortedRegions4.Dispose();
					// Sorting by the row of each strip's first point, ascending, puts the higher
					// strip at index 1. The loop below only uses the first two strips.
					HOperatorSet.SortRegion(ho_ConnectedRegions7, out ho_SortedRegions4, "first_point", 
						"true", "row");

					ho_ExceptRegionsLeftAndRight.Dispose();
					// The kept pieces from both loop passes are collected here, starting from
					// empty on every call.
					HOperatorSet.GenEmptyObj(out ho_ExceptRegionsLeftAndRight);
					for (hv_Index15 = 1; (int)hv_Index15 <= 2; hv_Index15 = (int)hv_Index15 + 1)
					{
						ho_ObjectSelected20.Dispose();
						HOperatorSet.SelectObj(ho_SortedRegions4, out ho_ObjectSelected20, hv_Index15);
						// The first strip is shifted 2 rows down and the second 2 rows up.
						hv_MoveRow = 2;
						if ((int)(new HTuple(hv_Index15.TupleEqual(2))) != 0)
						{
							hv_MoveRow = -2;
						}
						ho_Rectangle35.Dispose();
						HOperatorSet.MoveRegion(ho_ObjectSelected20, out ho_Rectangle35, 
							hv_MoveRow, 0);
						HOperatorSet.SmallestRectangle1(ho_Rectangle35, out hv_Row1, out hv_Column1, 
							out hv_Row2, out hv_Column2);
						// The strip's centre row becomes the bound of the column selection below.
						HOperatorSet.AreaCenter(ho_Rectangle35, out hv_Area, out hv_Row, out hv_Column);
						ho_ObjectSelected21.Dispose();
						// This yields one result per candidate region, in the same order, and a
						// result can be empty.
						HOperatorSet.Intersection(ho_ConnectedRegions5, ho_Rectangle35, out ho_ObjectSelected21);
						HOperatorSet.SmallestRectangle1(ho_ObjectSelected21, out hv_LastWidth, out hv_LastHeight, 
							out hv_Column2L, out hv_ZL_WH);
						if ((int)(new HTuple(hv_Index15.TupleEqual(1))) != 0)
						{
							ho_ObjectSelected22.Dispose();
							HOperatorSet.SelectShape(ho_ObjectSelected21, out ho_ObjectSelected22, "column", "and", 
								hv_Row - 10, hv_Row + 5);
						}
						else
						{
							ho_ObjectSelected22.Dispose();
							HOperatorSet.SelectShape(ho_ObjectSelected21, out ho_ObjectSelected22, "column", "and", 
								hv_Row - 10, hv_Row + 10);
						}
						ho_RegionUnion6.Dispose();
						// Uniting and then splitting again merges pieces that touch and drops
						// empty results, so each remaining object is one connected piece inside
						// the strip.
						HOperatorSet.Union1(ho_ObjectSelected21, out ho_RegionUnion6);
						ho_ObjectSelected21.Dispose();
						HOperatorSet.Connection(ho_RegionUnion6, out ho_ObjectSelected21);
						ho_RegionDilation4_20.Dispose();
						// Each piece is grown by an 8-pixel circle and then clipped to the strip.
						// The dilation and the intersection keep one output per piece in the same
						// order, so the i-th entries of the two mean tuples below belong to the
						// same piece.
						HOperatorSet.DilationCircle(ho_ObjectSelected21, out ho_RegionDilation4_20, 
							8);
						ho_Intersection14_8.Dispose();
						HOperatorSet.Intersection(ho_RegionDilation4_20, ho_Rectangle35, out ho_Intersection14_8
							);

						HOperatorSet.GrayFeatures(ho_ObjectSelected21, ExpGetGlobalVar_glo_ImageCorrect(), "mean", 
							out hv_Feature27);
						HOperatorSet.GrayFeatures(ho_Intersection14_8, ExpGetGlobalVar_glo_ImageCorrect(), "mean", 
							out hv_Feature37);
						// The difference is the mean of piece plus ring minus the mean of the
						// piece. A piece is flagged when the difference is at least 10. Example: a
						// 40-pixel piece with mean 80 inside a 100-pixel ring with mean 100 gives
						// (3200+10000)/140 ≈ 94.3, a difference of 14.3, so it is kept.
						HOperatorSet.TupleSub(hv_Feature37, hv_Feature27, out hv_RunThr);
						hv_Index6 = hv_RunThr.TupleGreaterEqualElem(10);

						ho_ObjectSelected25.Dispose();
						// Only the pieces flagged in hv_Index6 are passed on.
						select_mask_obj(ho_ObjectSelected21, out ho_ObjectSelected25, hv_Index6);
						{
							// The concatenation goes into a temporary first, so the old
							// accumulated object can be disposed after the new one has been built
							// from it.
							HObject ExpTmpOutVar_0;
							HOperatorSet.ConcatObj(ho_ObjectSelected25, ho_ExceptRegionsLeftAndRight, 
								out ExpTmpOutVar_0);
							ho_ExceptRegionsLeftAndRight.Dispose();
							ho_ExceptRegionsLeftAndRight = ExpTmpOutVar_0;
						}
					}
					//左右找边缺
					ho_ContLineLeft.Dispose();
					HOperatorSet.GenRegionContourXld(ExpGetGlobalVar_glo_LeftLineXLD(), out ho_ContLineLeft, 
						"filled");
					ho_ContLineRight.Dispose();
					HOperatorSet.GenRegionContourXld(ExpGetGlobalVar_glo_RightLineXLD(), out ho_ContLineRight, 
						"filled");
					ho_ContLineLeftRight.Dispose();
					HOperatorSet.Union2(ho_ContLineLeft, ho_ContLineRight, out ho_ContLineLeftRight);

					ho_ContLineLeftRightUnionDilation.Dispose();
					// A 15-wide, 1-high rectangle grows the left and right line regions by about 7
					// columns on each side.
					HOperatorSet.DilationRectangle1(ho_ContLineLeftRight, out ho_ContLineLeftRightUnionDilation, 
						15, 1);
					ho_RegionIntersection12.Dispose();
					HOperatorSet.Intersection(ho_ContLineLeftRightUnionDilation, ExpGetGlobalVar_glo_SolarRegion(), 
						out ho_RegionIntersection12);

					ho_ConnectedRegions10.Dispose();
					HOperatorSet.Connection(ho_RegionIntersection12, out ho_ConnectedRegions10);

					ho_SortedRegions7.Dispose();
					// The loop below takes the first two strips in this order, shifts the first
					// right and the second left.
					HOperatorSet.SortRegion(ho_ConnectedRegions10, out ho_SortedRegions7, "character", 
						"true", "column");

					ho_ImageReduced10.Dispose();
					HOperatorSet.ReduceDomain(ho_ImagePaint, ho_RegionIntersection12, 
						out ho_ImageReduced10);

					HOperatorSet.GrayFeatures(ho_SortedRegions7, ExpGetGlobalVar_glo_ImageCorrect(), "mean", 
						out hv_Feature6);

					ho_ImageMean5.Dispose();
					HOperatorSet.GrayDilationRect(ho_ImageReduced10, out ho_ImageMean5, 
						5, 1);

					ho_DynThreshold12.Dispose();
					// The same light test as the top and bottom edges, over 5 rows, with its
					// own threshold.
					HOperatorSet.DynThreshold(ho_ImageReduced10, ho_ImageMean5, out ho_DynThreshold12, 
						ExpGetGlobalVar_alg_EdgeChiprRightLeft_Thr(), "light");

					ho_Intersection52.Dispose();
					HOperatorSet.Intersection(ho_RegionDifference, ho_DynThreshold12, out ho_Intersection52);

					ho_ConnectedRegions14.Dispose();
					// Unlike the top/bottom pass, the hits are split into components before the
					// size tests, so each blob is judged on its own.
					HOperatorSet.Connection(ho_Intersection52, out ho_ConnectedRegions14);

					ho_SelectedRegions4.Dispose();
					HOperatorSet.SelectShape(ho_ConnectedRegions14, out ho_SelectedRegions4, "area", "and", 
						ExpGetGlobalVar_alg_EdgeChip_Area() / ExpGetGlobalVar_alg_Base_Scale() / ExpGetGlobalVar_alg_Base_Scale(), 
						99999);

					ho_SelectedRegions5.Dispose();
					// The limits are the same as in the top/bottom pass, only listed in a
					// different order. A region still has to pass the area test or this one.
					HOperatorSet.SelectShape(ho_ConnectedRegions14, out ho_SelectedRegions5, (new HTuple("height")).TupleConcat(
						"width"), "and", (ExpGetGlobalVar_alg_EdgeChip_Height() / ExpGetGlobalVar_alg_Base_Scale()).TupleConcat(
						ExpGetGlobalVar_alg_EdgeChip_Width() / ExpGetGlobalVar_alg_Base_Scale()), 
						(new HTuple(99999)).TupleConcat(99999));

					ho_RegionUnion5.Dispose();
					HOperatorSet.Union2(ho_SelectedRegions4, ho_SelectedRegions5, out ho_RegionUnion5);

					ho_ConnectedRegions13.Dispose();
					HOperatorSet.Connection(ho_RegionUnion5, out ho_ConnectedRegions13);

					ho_ExceptRegionsLeftAndRight1.Dispose();
					HOperatorSet.GenEmptyObj(out ho_ExceptRegionsLeftAndRight1);
					for (hv_Index15 = 1; (int)hv_Index15 <= 2; hv_Index15 = (int)hv_Index15 + 1)
					{
						ho_ObjectSelected23.Dispose();
						HOperatorSet.SelectObj(ho_SortedRegions7, out ho_ObjectSelected23, hv_Index15);
						// The first strip is shifted 2 columns right and the second 2 columns
						// left.
						hv_MoveColumn = 2;
						if ((int)(new HTuple(hv_Index15.TupleEqual(2))) != 0)
						{
							hv_MoveColumn = -2;
						}
						ho_Rectangle36.Dispose();
						HOperatorSet.MoveRegion(ho_ObjectSelected23, out ho_Rectangle36, 
							0, hv_MoveColumn);
						ho_LineInnerRegion.Dispose();
						// A 1-wide, 10-high erosion shortens the shifted strip by about 5 rows at
						// each end without narrowing it. The difference below holds the removed
						// end pieces.
						HOperatorSet.ErosionRectangle1(ho_Rectangle36, out ho_LineInnerRegion, 
							1, 10);
						ho_LineBorderRegion.Dispose();
						HOperatorSet.Difference(ho_Rectangle36, ho_LineInnerRegion, out ho_LineBorderRegion);
						HOperatorSet.GrayFeatures(ho_Rectangle36, ExpGetGlobalVar_glo_ImageCorrect(), "mean", 
							out hv_Feature27);
						ho_ObjectSelected21.Dispose();
						// As in the top/bottom loop, this gives one result per candidate, in the
						// same order.
						HOperatorSet.Intersection(ho_ConnectedRegions13, ho_Rectangle36, out ho_ObjectSelected21);
						ho_RegionIntersection1.Dispose();
						HOperatorSet.Intersection(ho_ConnectedRegions13, ho_LineBorderRegion, out ho_RegionIntersection1);
						ho_RegionUnion6.Dispose();
						HOperatorSet.Union1(ho_ObjectSelected21, out ho_RegionUnion6);
						ho_ObjectSelected21.Dispose();
						HOperatorSet.Connection(ho_RegionUnion6, out ho_ObjectSelected21);
						HOperatorSet.CountObj(ho_ObjectSelected21, out hv_Number);
						ho_RegionDilation4_20.Dispose();
						HOperatorSet.DilationCircle(ho_ObjectSelected21, out ho_RegionDilation4_20, 
							8);
						ho_Intersection14_8.Dispose();
						HOperatorSet.Intersection(ho_RegionDilation4_20, ho_Rectangle36, out ho_Intersection14_8
							);

						HOperatorSet.GrayFeatures(ho_ObjectSelected21, ExpGetGlobalVar_glo_ImageCorrect(), "mean", 
							out hv_Feature27);
						HOperatorSet.GrayFeatures(ho_Intersection14_8, ExpGetGlobalVar_glo_ImageCorrect(), "mean", 
							out hv_Feature37);
						HOperatorSet.TupleSub(hv_Feature37, hv_Feature27, out hv_RunThr);
						hv_Index6 = hv_RunThr.TupleGreaterEqualElem(10);

						ho_ObjectSelected27.Dispose();
						select_mask_obj(ho_ObjectSelected21, out ho_ObjectSelected27, hv_Index6);
						ho_Intersection153.Dispose();
						// Clipping the kept pieces to the shortened strip drops any part that lies
						// in the strip's end pieces.
						HOperatorSet.Intersection(ho_ObjectSelected27, ho_LineInnerRegion, out ho_Intersection153
							);
						{
							HObject ExpTmpOutVar_0;
							// This pass appends while the top/bottom pass prepends. The order does
							// not matter, because the union below merges everything.
							HOperatorSet.ConcatObj(ho_ExceptRegionsLeftAndRight1, ho_Intersection153, 
								out ExpTmpOutVar_0);
							ho_ExceptRegionsLeftAndRight1.Dispose();
							ho_ExceptRegionsLeftAndRight1 = ExpTmpOutVar_0;
						}
					}

					ho_Union2_8.Dispose();
					// Union2 merges every region of both collections into one region. The
					// connection then splits it again, so touching pieces from the two passes
					// become one component.
					HOperatorSet.Union2(ho_ExceptRegionsLeftAndRight, ho_ExceptRegionsLeftAndRight1, out ho_Union2_8
						);
					ho_EdgeRegionExt1.Dispose();
					HOperatorSet.Connection(ho_Union2_8, out ho_EdgeRegionExt1);

					ho_EdgeRegionExt2.Dispose();
					// The final test requires both the height and the width minimum. It has no
					// area alternative.
					HOperatorSet.SelectShape(ho_EdgeRegionExt1, out ho_EdgeRegionExt2, (new HTuple("height")).TupleConcat(
						"width"), "and", (ExpGetGlobalVar_alg_EdgeChip_Height() / ExpGetGlobalVar_alg_Base_Scale()).TupleConcat(
						ExpGetGlobalVar_alg_EdgeChip_Width() / ExpGetGlobalVar_alg_Base_Scale()), 
						(new HTuple(99999)).TupleConcat(99999));

					HOperatorSet.CountObj(ho_EdgeRegionExt2, out hv_OldNum_Region);

					if ((int)(new HTuple(hv_OldNum_Region.TupleGreater(0))) != 0)
					{
						ho_Union2_8.Dispose();
						// The same union is rebuilt and grown by a 15-pixel circle, and only this
						// grown copy is shown in blue.
						HOperatorSet.Union2(ho_ExceptRegionsLeftAndRight, ho_ExceptRegionsLeftAndRight1, out ho_Union2_8
							);
						ho_RegionDilation4_18.Dispose();
						HOperatorSet.DilationCircle(ho_Union2_8, out ho_RegionDilation4_18, 
							15);

						HOperatorSet.RegionFeatures(ho_EdgeRegionExt2, "width", out hv_Width11);
						HOperatorSet.RegionFeatures(ho_EdgeRegionExt2, "height", out hv_Height11);
						// TupleMin runs on widths and heights separately, so the two reported
						// values can come from different regions. Example: widths 12 and 20 and
						// heights 25 and 8 with a scale of 3 report 36 and 24 Um.
						AT_AddExecDataValue(m_ObjectGroup, "width", "检出区域外接矩形的宽", ((hv_Width11.TupleMin()
							)) * ExpGetGlobalVar_alg_Base_Scale(), "Um");
						AT_AddExecDataValue(m_ObjectGroup, "height", "检出区域外接矩形的高", ((hv_Height11.TupleMin()
							)) * ExpGetGlobalVar_alg_Base_Scale(), "Um");
						// The value 0 here and 1 in the else branch are the two outcomes of the
						// check.
						AT_AddExecResultBool(m_ObjectGroup, "是否存在边缺", 0, "");
						AT_AddExecRegion(ho_EdgeRegionExt2, "边缺区域", "", "red", "margin", 0, "");
						AT_AddExecRegion(ho_RegionDilation4_18, "边缺膨胀区域测试ng", "", "blue", "margin", 
							0, "");
					}
					else
					{
						AT_AddExecResultBool(m_ObjectGroup, "是否存在边缺", 1, "");
					}
				}
				catch (HalconException HDevExpDefaultException1)
				{
					HDevExpDefaultException1.ToHTuple(out hv_Exception);
					// The error is recorded both as information and as 0 under "算法异常", then passed
					// to AT_ThrowHalconException with the same message.
					AT_AddErrorInfor(m_ObjectGroup, "边缺检测异常");
					AT_AddExecResultBool("算法异常", m_ObjectGroup, 0, "边缺检测异常");
					AT_ThrowHalconException(m_ObjectGroup, "边缺检测异常");
				}
				// These disposals run after normal completion, or after the inner catch handler
				// returns without throwing.
				ho_ZeroImage.Dispose();
				ho_ZP_EroRegion.Dispose();
				ho_RegionErosion10.Dispose();
				ho_RegionErosion30.Dispose();
				ho_RegionDifference.Dispose();
				ho_FirstRegionDifference.Dispose();
				ho_ImageReduced5.Dispose();
				ho_ImageScaled.Dispose();
				ho_ImagePaint.Dispose();
				ho_ContLineTopDilation.Dispose();
				ho_ContLineBottomDilation.Dispose();
				ho_ContLineTopBottomUnion.Dispose();
				ho_ContLineTopBottomUnionDilation1.Dispose();
				ho_ImageReduced3.Dispose();
				ho_ContLineTopBottomUnionDilation.Dispose();
				ho_ImageReduced6.Dispose();
				ho_ImageMean.Dispose();
				ho_DynThreshold8.Dispose();
				ho_Intersection34.Dispose();
				ho_SelectedRegions1.Dispose();
				ho_SelectedRegions2.Dispose();
				ho_RegionUnion2.Dispose();
				ho_ConnectedRegions5.Dispose();
				ho_ConnectedRegions7.Dispose();
				ho_SortedRegions4.Dispose();
				ho_ExceptRegionsLeftAndRight.Dispose();
				ho_ObjectSelected20.Dispose();
				ho_Rectangle35.Dispose();
				ho_ObjectSelected21.Dispose();
				ho_ObjectSelected22.Dispose();
				ho_RegionUnion6.Dispose();
				ho_RegionDilation4_20.Dispose();
				ho_Intersection14_8.Dispose();
				ho_ObjectSelected25.Dispose();
				ho_ContLineLeft.Dispose();
				ho_ContLineRight.Dispose();
				ho_ContLineLeftRight.Dispose();
				ho_ContLineLeftRightUnionDilation.Dispose();
				ho_RegionIntersection12.Dispose();
				ho_ConnectedRegions10.Dispose();
				ho_SortedRegions7.Dispose();
				ho_ImageReduced10.Dispose();
				ho_ImageMean5.Dispose();
				ho_DynThreshold12.Dispose();
				ho_Intersection52.Dispose();
				ho_ConnectedRegions14.Dispose();
				ho_SelectedRegions4.Dispose();
				ho_SelectedRegions5.Dispose();
				ho_RegionUnion5.Dispose();
				ho_ConnectedRegions13.Dispose();
				ho_ExceptRegionsLeftAndRight1.Dispose();
				ho_ObjectSelected23.Dispose();
				ho_Rectangle36.Dispose();
				ho_LineInnerRegion.Dispose();
				ho_LineBorderRegion.Dispose();
				ho_RegionIntersection1.Dispose();
				ho_ObjectSelected27.Dispose();
				ho_Intersection153.Dispose();
				ho_Union2_8.Dispose();
				ho_EdgeRegionExt1.Dispose();
				ho_EdgeRegionExt2.Dispose();
				ho_RegionDilation4_18.Dispose();
			}
			catch (HalconException HDevExpDefaultException)
			{
				// The inner disposals are skipped when an error escapes, so they are repeated here
				// before the error is thrown on.
				ho_ZeroImage.Dispose();
				ho_ZP_EroRegion.Dispose();
				ho_RegionErosion10.Dispose();
				ho_RegionErosion30.Dispose();
				ho_RegionDifference.Dispose();
				ho_FirstRegionDifference.Dispose();
				ho_ImageReduced5.Dispose();
				ho_ImageScaled.Dispose();
				ho_ImagePaint.Dispose();
				ho_ContLineTopDilation.Dispose();
				ho_ContLineBottomDilation.Dispose();
				ho_ContLineTopBottomUnion.Dispose();
				ho_ContLineTopBottomUnionDilation1.Dispose();
				ho_ImageReduced3.Dispose();
				ho_ContLineTopBottomUnionDilation.Dispose();
				ho_ImageReduced6.Dispose();
				ho_ImageMean.Dispose();
				ho_DynThreshold8.Dispose();
				ho_Intersection34.Dispose();
				ho_SelectedRegions1.Dispose();
				ho_SelectedRegions2.Dispose();
				ho_RegionUnion2.Dispose();
				ho_ConnectedRegions5.Dispose();
				ho_ConnectedRegions7.Dispose();
				ho_SortedRegions4.Dispose();
				ho_ExceptRegionsLeftAndRight.Dispose();
				ho_ObjectSelected20.Dispose();
				ho_Rectangle35.Dispose();
				ho_ObjectSelected21.Dispose();
				ho_ObjectSelected22.Dispose();
				ho_RegionUnion6.Dispose();
				ho_RegionDilation4_20.Dispose();
				ho_Intersection14_8.Dispose();
				ho_ObjectSelected25.Dispose();
				ho_ContLineLeft.Dispose();
				ho_ContLineRight.Dispose();
				ho_ContLineLeftRight.Dispose();
				ho_ContLineLeftRightUnionDilation.Dispose();
				ho_RegionIntersection12.Dispose();
				ho_ConnectedRegions10.Dispose();
				ho_SortedRegions7.Dispose();
				ho_ImageReduced10.Dispose();
				ho_ImageMean5.Dispose();
				ho_DynThreshold12.Dispose();
				ho_Intersection52.Dispose();
				ho_ConnectedRegions14.Dispose();
				ho_SelectedRegions4.Dispose();
				ho_SelectedRegions5.Dispose();
				ho_RegionUnion5.Dispose();
				ho_ConnectedRegions13.Dispose();
				ho_ExceptRegionsLeftAndRight1.Dispose();
				ho_ObjectSelected23.Dispose();
				ho_Rectangle36.Dispose();
				ho_LineInnerRegion.Dispose();
				ho_LineBorderRegion.Dispose();
				ho_RegionIntersection1.Dispose();
				ho_ObjectSelected27.Dispose();
				ho_Intersection153.Dispose();
				ho_Union2_8.Dispose();
				ho_EdgeRegionExt1.Dispose();
				ho_EdgeRegionExt2.Dispose();
				ho_RegionDilation4_18.Dispose();

				throw HDevExpDefaultException;
			}
		}
		#endregion
	}
}
