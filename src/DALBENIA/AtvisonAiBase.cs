/*
 * Turns a HALCON image of one or two roughly four-sided objects into square, perspective-corrected
 * crops, then into 24-bit bitmaps kept in the shared Images list. Both ImageSegmentation overloads
 * follow the same path. They threshold the image, keep connected regions within a size range and
 * close them. From each region's contour they fit four straight border lines and intersect them
 * into four corners. A projective transform then maps those corners onto a square of hv_newimgSize
 * pixels. The first overload handles one region, tiles the square into blocks and rethrows HALCON
 * errors; the second handles up to two regions, cuts each square into two pieces and reports
 * success through a flag instead. Tiles pass through HObject2Bpp24 and are appended to Images,
 * which grows across calls until DisposeImags frees the bitmaps; both overloads also dispose the
 * image handed to them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using HalconDotNet;

namespace DALBENIA
{
    /// <summary>
    /// Holds the bitmap list that every segmentation call on the same instance appends to; nothing
    /// here removes entries, so results from several calls sit in one list in call order.
    /// </summary>
    [Serializable]
    internal class AtvisonAiBase
    {
        //图片集合
        public List<Image> Images = new List<Image>();

        /// <summary>
        /// LineScan对短图的小分块，用图像宽度-2,12
        /// </summary>
        /// <param name="ho_glo_Image">原图</param>
        /// <param name="Imgsize">目标图长宽</param>
        /// <param name="block">每批数量</param>
        /// <param name="ImgCrop"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImageSegmentation(HObject ho_glo_Image, int Imgsize, int block, out HObject ImgCrop)
        {
            // Local iconic variables 
            HObject ho_Region, ho_ConnectedRegions, ho_SelectedRegions;
            HObject ho_RegionClosing, ho_ImageReduced, ho_HEdges, ho_HEdges2;
            HObject ho_SelectedXld, ho_VertEdges, ho_HorizEdges;
            HObject ho_Edges1, ho_Edges2, ho_Edges3, ho_Edges4, ho_UnionEdges;
            HObject ho_Smooth1, ho_Smooth2, ho_Smooth3, ho_Smooth4;
            HObject ho_Line1, ho_Line2, ho_Line3, ho_Line4, ho_Cross;
            HObject ho_Rectangle2, ho_ImageTrans, ho_ImageDomain, ho_ImageCropped;
            HObject ho_ImageCompose, ho_Partitioned, ho_PartRegion, ho_PartReduced, ho_PartImage;

            // Local control variables 
            HTuple hv_newimgSize, hv_Width, hv_Height, hv_MinTupleList;
            HTuple hv_Area4, hv_Row, hv_Column, hv_HomMat2D4, hv_Number, hv_index, hv_step;
            HTuple hv_RowBegin1, hv_ColBegin1, hv_RowEnd1, hv_ColEnd1;
            HTuple hv_RowBegin2, hv_ColBegin2, hv_RowEnd2, hv_ColEnd2;
            HTuple hv_RowBegin3, hv_ColBegin3, hv_RowEnd3, hv_ColEnd3;
            HTuple hv_RowBegin4, hv_ColBegin4, hv_RowEnd4, hv_ColEnd4;

            HOperatorSet.GenEmptyObj(out ho_Region);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions);
            HOperatorSet.GenEmptyObj(out ho_RegionClosing);
            HOperatorSet.GenEmptyObj(out ho_ImageReduced);
            HOperatorSet.GenEmptyObj(out ho_HEdges);
            HOperatorSet.GenEmptyObj(out ho_HEdges2);
            HOperatorSet.GenEmptyObj(out ho_SelectedXld);
            HOperatorSet.GenEmptyObj(out ho_VertEdges);
            HOperatorSet.GenEmptyObj(out ho_HorizEdges);
            HOperatorSet.GenEmptyObj(out ho_Edges1);
            HOperatorSet.GenEmptyObj(out ho_Edges2);
            HOperatorSet.GenEmptyObj(out ho_Edges3);
            HOperatorSet.GenEmptyObj(out ho_Edges4);
            HOperatorSet.GenEmptyObj(out ho_UnionEdges);
            HOperatorSet.GenEmptyObj(out ho_Smooth1);
            HOperatorSet.GenEmptyObj(out ho_Line1);
            HOperatorSet.GenEmptyObj(out ho_Smooth2);
            HOperatorSet.GenEmptyObj(out ho_Line2);
            HOperatorSet.GenEmptyObj(out ho_Smooth3);
            HOperatorSet.GenEmptyObj(out ho_Line3);
            HOperatorSet.GenEmptyObj(out ho_Smooth4);
            HOperatorSet.GenEmptyObj(out ho_Line4);
            HOperatorSet.GenEmptyObj(out ho_Cross);
            HOperatorSet.GenEmptyObj(out ho_Rectangle2);
            HOperatorSet.GenEmptyObj(out ho_ImageTrans);
            HOperatorSet.GenEmptyObj(out ho_ImageDomain);
            HOperatorSet.GenEmptyObj(out ho_ImageCropped);
            HOperatorSet.GenEmptyObj(out ho_ImageCompose);
            HOperatorSet.GenEmptyObj(out ho_Partitioned);
            HOperatorSet.GenEmptyObj(out ho_PartRegion);
            HOperatorSet.GenEmptyObj(out ho_PartReduced);
            HOperatorSet.GenEmptyObj(out ho_PartImage);

            HOperatorSet.GenEmptyObj(out ImgCrop);
            try
            {
                try
                {
                    // hv_newimgSize is the last pixel index of the output square, not its size:
                    // Imgsize 512 gives 511, and the rectangle 0..511 built later is 512 pixels
                    // wide.
                    hv_newimgSize = (Imgsize - 1);

                    HOperatorSet.GetImageSize(ho_glo_Image, out hv_Width, out hv_Height);

                    // The shorter image side decides whether the image is large enough to hold the
                    // target square.
                    HOperatorSet.TupleMin2(hv_Width, hv_Height, out hv_MinTupleList);
                    //判断截取图片
                    if ((int)(new HTuple(hv_MinTupleList.TupleLess(hv_newimgSize))) != 0)
                    {
                        HObject ho_ImageZoomed;
                        HOperatorSet.ZoomImageSize(ho_glo_Image, out ho_ImageZoomed, hv_newimgSize + 10, hv_newimgSize + 10, "constant");
                        // The caller's object is disposed here and the parameter is pointed at the
                        // zoomed image, so the finally block frees the zoomed copy instead.
                        ho_glo_Image.Dispose();
                        ho_glo_Image = ho_ImageZoomed;
                    }
                    ho_Region.Dispose();
                    // Keeps pixels with gray values 30 to 200; the two-half overload uses the
                    // wider range 10 to 220.
                    HOperatorSet.Threshold(ho_glo_Image, out ho_Region, 30, 200);
                    ho_ConnectedRegions.Dispose();
                    HOperatorSet.Connection(ho_Region, out ho_ConnectedRegions);
                    ho_SelectedRegions.Dispose();
                    // Keeps connected components whose value for the chosen shape feature lies
                    // between 500 and 5000; the 10×10 closing below then bridges small gaps and
                    // notches in what remains.
                    HOperatorSet.SelectShape(ho_ConnectedRegions, out ho_SelectedRegions, -5618, "and", 500, 5000);
                    ho_RegionClosing.Dispose();
                    HOperatorSet.ClosingRectangle1(ho_SelectedRegions, out ho_RegionClosing, 10, 10);
                    // AreaCenter yields one row/column per kept region; doubling them gives the
                    // limits that later split contour pieces into two bands each.
                    HOperatorSet.AreaCenter(ho_RegionClosing, out hv_Area4, out hv_Row, out hv_Column);
                    // Worked example with a single region centred at row 300, column 400:
                    // hv_Height is 600 and hv_Width 800, so the bands below are 0..300 and
                    // 300..600 for horizontal pieces and 0..400 and 400..800 for vertical ones.
                    hv_Height = hv_Row * 2;
                    hv_Width = hv_Column * 2;

                    ho_ImageReduced.Dispose();
                    // Restricting the domain to the closed region means the projective transform
                    // carries only the object's pixels and leaves the rest out of the result.
                    HOperatorSet.ReduceDomain(ho_glo_Image, ho_RegionClosing, out ho_ImageReduced);

                    ho_HEdges.Dispose();
                    // The region border becomes an XLD contour, which is then cut into shorter
                    // pieces so each straight side can be picked out separately.
                    HOperatorSet.GenContourRegionXld(ho_RegionClosing, out ho_HEdges, -5642);

                    ho_HEdges2.Dispose();
                    HOperatorSet.SegmentContoursXld(ho_HEdges, out ho_HEdges2, -5658, 2, 1, 2);

                    //轮廓
                    ho_SelectedXld.Dispose();
                    // Drops contour pieces whose selected feature is below 30, removing tiny
                    // fragments before they are sorted by angle.
                    HOperatorSet.SelectShapeXld(ho_HEdges2, out ho_SelectedXld, -5672, "and", 30, 999999);
                    ho_VertEdges.Dispose();
                    // Vertical candidates are the pieces whose angle falls in either of two bands,
                    // -105°..-75° or 75°..105°, given to HALCON in radians.
                    HOperatorSet.SelectShapeXld(ho_SelectedXld, out ho_VertEdges, new HTuple(-5696).TupleConcat(-5696), -5720, new HTuple(-105).TupleRad().TupleConcat(new HTuple(75).TupleRad()), new HTuple(-75).TupleRad().TupleConcat(new HTuple(105).TupleRad()));
                    ho_HorizEdges.Dispose();
                    // Horizontal candidates lie within ±15°; pieces between 15° and 75° in either
                    // direction belong to neither group and are ignored.
                    HOperatorSet.SelectShapeXld(ho_SelectedXld, out ho_HorizEdges, -5696, -5720, new HTuple(-15).TupleRad(), new HTuple(15).TupleRad());
                    ho_Edges1.Dispose();
                    // The four selections split horizontal pieces into a first and second band at
                    // hv_Height / 2 and vertical pieces at hv_Width / 2, giving one group per side
                    // of the object.
                    HOperatorSet.SelectShapeXld(ho_HorizEdges, out ho_Edges1, -5728, "and", 0, hv_Height / 2);
                    ho_Edges2.Dispose();
                    HOperatorSet.SelectShapeXld(ho_HorizEdges, out ho_Edges2, -5728, "and", hv_Height / 2, hv_Height);
                    ho_Edges3.Dispose();
                    HOperatorSet.SelectShapeXld(ho_VertEdges, out ho_Edges3, -5752, "and", 0, hv_Width / 2);
                    ho_Edges4.Dispose();
                    HOperatorSet.SelectShapeXld(ho_VertEdges, out ho_Edges4, -5752, "and", hv_Width / 2, hv_Width);

                    ho_UnionEdges.Dispose();
                    // Each side group is merged into longer collinear contours, smoothed, and then
                    // filtered to keep only contours whose feature reaches 500, so the line fit
                    // sees one long border rather than short fragments; ho_UnionEdges is reused as
                    // scratch for all four sides.
                    HOperatorSet.UnionCollinearContoursXld(ho_Edges1, out ho_UnionEdges, 500, 50, 35, 0.7, -5782);
                    ho_Smooth1.Dispose();
                    HOperatorSet.SmoothContoursXld(ho_UnionEdges, out ho_Smooth1, 3);
                    ho_Line1.Dispose();
                    HOperatorSet.SelectShapeXld(ho_Smooth1, out ho_Line1, -5672, "and", 500, 999999);

                    ho_UnionEdges.Dispose();
                    HOperatorSet.UnionCollinearContoursXld(ho_Edges2, out ho_UnionEdges, 500, 50, 35, 0.7, -5782);
                    ho_Smooth2.Dispose();
                    HOperatorSet.SmoothContoursXld(ho_UnionEdges, out ho_Smooth2, 3);
                    ho_Line2.Dispose();
                    HOperatorSet.SelectShapeXld(ho_Smooth2, out ho_Line2, -5672, "and", 500, 999999);

                    ho_UnionEdges.Dispose();
                    HOperatorSet.UnionCollinearContoursXld(ho_Edges3, out ho_UnionEdges, 500, 50, 35, 0.7, -5782);
                    ho_Smooth3.Dispose();
                    HOperatorSet.SmoothContoursXld(ho_UnionEdges, out ho_Smooth3, 3);
                    ho_Line3.Dispose();
                    HOperatorSet.SelectShapeXld(ho_Smooth3, out ho_Line3, -5672, "and", 500, 999999);

                    ho_UnionEdges.Dispose();
                    HOperatorSet.UnionCollinearContoursXld(ho_Edges4, out ho_UnionEdges, 500, 50, 35, 0.7, -5782);
                    ho_Smooth4.Dispose();
                    HOperatorSet.SmoothContoursXld(ho_UnionEdges, out ho_Smooth4, 3);
                    ho_Line4.Dispose();
                    HOperatorSet.SelectShapeXld(ho_Smooth4, out ho_Line4, -5672, "and", 500, 999999);

                    // If a side kept no contour or kept several, the fit returns an empty or
                    // multi-valued tuple and the corner computation fails or misbehaves; failures
                    // reach the caller with no bitmaps added.
                    HOperatorSet.FitLineContourXld(ho_Line1, "tukey", -1, 0, 5, 2, out hv_RowBegin1, out hv_ColBegin1, out hv_RowEnd1, out hv_ColEnd1, out _, out _, out _);
                    HOperatorSet.FitLineContourXld(ho_Line2, "tukey", -1, 0, 5, 2, out hv_RowBegin2, out hv_ColBegin2, out hv_RowEnd2, out hv_ColEnd2, out _, out _, out _);
                    HOperatorSet.FitLineContourXld(ho_Line3, "tukey", -1, 0, 5, 2, out hv_RowBegin3, out hv_ColBegin3, out hv_RowEnd3, out hv_ColEnd3, out _, out _, out _);
                    HOperatorSet.FitLineContourXld(ho_Line4, "tukey", -1, 0, 5, 2, out hv_RowBegin4, out hv_ColBegin4, out hv_RowEnd4, out hv_ColEnd4, out _, out _, out _);

                    //线段交点
                    HOperatorSet.IntersectionLines(hv_RowBegin1, hv_ColBegin1, hv_RowEnd1, hv_ColEnd1, hv_RowBegin3, hv_ColBegin3, hv_RowEnd3, hv_ColEnd3, out HTuple hv_Nr1, out HTuple hv_Nc1, out _);
                    ho_Cross.Dispose();
                    // Each cross overwrites the previous one and is disposed in finally.
                    HOperatorSet.GenCrossContourXld(out ho_Cross, hv_Nr1, hv_Nc1, 500, 0);
                    HOperatorSet.IntersectionLines(hv_RowBegin1, hv_ColBegin1, hv_RowEnd1, hv_ColEnd1, hv_RowBegin4, hv_ColBegin4, hv_RowEnd4, hv_ColEnd4, out HTuple hv_Nr2, out HTuple hv_Nc2, out _);
                    ho_Cross.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross, hv_Nr2, hv_Nc2, 500, 0);
                    HOperatorSet.IntersectionLines(hv_RowBegin2, hv_ColBegin2, hv_RowEnd2, hv_ColEnd2, hv_RowBegin3, hv_ColBegin3, hv_RowEnd3, hv_ColEnd3, out HTuple hv_Nr3, out HTuple hv_Nc3, out _);
                    ho_Cross.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross, hv_Nr3, hv_Nc3, 500, 0);
                    HOperatorSet.IntersectionLines(hv_RowBegin2, hv_ColBegin2, hv_RowEnd2, hv_ColEnd2, hv_RowBegin4, hv_ColBegin4, hv_RowEnd4, hv_ColEnd4, out HTuple hv_Nr4, out HTuple hv_Nc4, out _);
                    ho_Cross.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross, hv_Nr4, hv_Nc4, 500, 0);

                    // Rows and columns of the four corners are gathered in the order the
                    // intersections were made.
                    HTuple rows_Rec = hv_Nr1.TupleConcat(hv_Nr2).TupleConcat(hv_Nr3).TupleConcat(hv_Nr4);
                    HTuple cols_Rec = new HTuple();
                    cols_Rec = cols_Rec.TupleConcat(hv_Nc1);
                    cols_Rec = cols_Rec.TupleConcat(hv_Nc2);
                    cols_Rec = cols_Rec.TupleConcat(hv_Nc3);
                    cols_Rec = cols_Rec.TupleConcat(hv_Nc4);
                    HTuple rows_Rec_Crop = new HTuple();
                    // Target corners sit 2 pixels in from the square's edge: for hv_newimgSize 511
                    // the rows are 2, 2, 508, 508 and the columns 2, 509, 2, 509, so the
                    // line1/line3 corner lands at (2, 2) and the line2/line4 corner at (508, 509).
                    rows_Rec_Crop[0] = 2;
                    rows_Rec_Crop[1] = 2;
                    rows_Rec_Crop = rows_Rec_Crop.TupleConcat(hv_newimgSize - 1 - 2);
                    rows_Rec_Crop = rows_Rec_Crop.TupleConcat(hv_newimgSize - 1 - 2);

                    HTuple cols_Rec_Crop = new HTuple();
                    cols_Rec_Crop[0] = 2;
                    cols_Rec_Crop = cols_Rec_Crop.TupleConcat(hv_newimgSize - 2);
                    cols_Rec_Crop = cols_Rec_Crop.TupleConcat(2);
                    cols_Rec_Crop = cols_Rec_Crop.TupleConcat(hv_newimgSize - 2);

                    ho_Rectangle2.Dispose();
                    // Rectangle from (0, 0) to (hv_newimgSize, hv_newimgSize) inclusive, i.e.
                    // Imgsize pixels on each side; it defines the final crop and the area that is
                    // tiled.
                    HOperatorSet.GenRectangle1(out ho_Rectangle2, 0, 0, hv_newimgSize, hv_newimgSize);

                    //变换矩阵
                    HOperatorSet.HomVectorToProjHomMat2d(rows_Rec, cols_Rec, new HTuple(1).TupleConcat(1).TupleConcat(1).TupleConcat(1),
                        rows_Rec_Crop, cols_Rec_Crop, new HTuple(1).TupleConcat(1).TupleConcat(1).TupleConcat(1), -5822, out hv_HomMat2D4);

                    ho_ImageTrans.Dispose();
                    HOperatorSet.ProjectiveTransImage(ho_ImageReduced, out ho_ImageTrans, hv_HomMat2D4, -5832, -5852, -5852);

                    ho_ImageDomain.Dispose();
                    // Reducing to the square and cropping the domain leaves an image exactly
                    // Imgsize × Imgsize whose origin is the square's top-left.
                    HOperatorSet.ReduceDomain(ho_ImageTrans, ho_Rectangle2, out ho_ImageDomain);
                    ho_ImageCropped.Dispose();
                    HOperatorSet.CropDomain(ho_ImageDomain, out ho_ImageCropped);
                    ho_ImageCompose.Dispose();
                    // Three identical copies of the gray crop give a three-channel image, which is
                    // what the tiles are cut from before conversion to ARGB.
                    HOperatorSet.Compose3(ho_ImageCropped, ho_ImageCropped, ho_ImageCropped, out ho_ImageCompose);
                    ImgCrop.Dispose();
                    // ImgCrop receives its own copy of the one-channel crop, because
                    // ho_ImageCropped itself is disposed in finally.
                    ImgCrop = ho_ImageCropped.CopyObj(1, -1);

                    ho_Partitioned.Dispose();
                    // block 0 yields no tiles and avoids dividing by zero; ImgCrop is still filled
                    // and Images is left unchanged.
                    if (block == 0)
                    {
                        HOperatorSet.GenEmptyObj(out ho_Partitioned);
                    }
                    else
                    {
                        // Both operands are integers, so the step is truncated: Imgsize 512 and
                        // block 2 give 511 / 2 = 255, and the square is partitioned into pieces of
                        // about 255 pixels each side.
                        hv_step = hv_newimgSize / block;
                        HOperatorSet.PartitionRectangle(ho_Rectangle2, out ho_Partitioned, hv_step, hv_step);
                    }

                    HOperatorSet.CountObj(ho_Partitioned, out hv_Number);
                    HTuple end_val59 = hv_Number;
                    HTuple step_val59 = 1;
                    // HALCON-style loop over partition indices 1 to hv_Number inclusive; when the
                    // partition is empty the body never runs.
                    for (hv_index = 1; hv_index.Continue(end_val59, step_val59); hv_index = hv_index.TupleAdd(step_val59))
                    {
                        ho_PartRegion.Dispose();
                        HOperatorSet.SelectObj(ho_Partitioned, out ho_PartRegion, hv_index);
                        ho_PartReduced.Dispose();
                        HOperatorSet.ReduceDomain(ho_ImageCompose, ho_PartRegion, out ho_PartReduced);
                        ho_PartImage.Dispose();
                        HOperatorSet.CropDomain(ho_PartReduced, out ho_PartImage);
                        Bitmap bitmap1;
                        // Each tile becomes a new 24-bit bitmap owned by Images until DisposeImags
                        // runs.
                        HObject2Bpp24(ho_PartImage, out bitmap1);
                        Images.Add(bitmap1);
                    }
                }
                catch (HalconException HDevExpDefaultException)
                {
                    // HALCON errors are passed on to the caller, which records them; the objects
                    // are freed in finally.
                    HDevExpDefaultException.ToHTuple(out HTuple hv_Exception);
                    throw HDevExpDefaultException;
                }
            }
            finally
            {
                // The input parameter (or its zoomed replacement) is disposed here, so the
                // caller's HObject cannot be used after the call, whether it succeeded or threw.
                ho_glo_Image.Dispose();
                ho_Region.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionClosing.Dispose();
                ho_ImageReduced.Dispose();
                ho_HEdges.Dispose();
                ho_HEdges2.Dispose();
                ho_SelectedXld.Dispose();
                ho_VertEdges.Dispose();
                ho_HorizEdges.Dispose();
                ho_Edges1.Dispose();
                ho_Edges2.Dispose();
                ho_Edges3.Dispose();
                ho_Edges4.Dispose();
                ho_UnionEdges.Dispose();
                ho_Smooth1.Dispose();
                ho_Line1.Dispose();
                ho_Smooth2.Dispose();
                ho_Line2.Dispose();
                ho_Smooth3.Dispose();
                ho_Line3.Dispose();
                ho_Smooth4.Dispose();
                ho_Line4.Dispose();
                ho_Cross.Dispose();
                ho_Rectangle2.Dispose();
                ho_ImageTrans.Dispose();
                ho_ImageDomain.Dispose();
                ho_ImageCropped.Dispose();
                ho_ImageCompose.Dispose();
                ho_Partitioned.Dispose();
                ho_PartRegion.Dispose();
                ho_PartReduced.Dispose();
                ho_PartImage.Dispose();
            }
        }

        /// <summary>
        /// LineScan对长图的切割会变成两段结果集 用图像宽度-5,10)
        /// </summary>
        /// <param name="ho_glo_Image"></param>
        /// <param name="hv_newimgSize"></param>
        /// <param name="hv_IsOk"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImageSegmentation(HObject ho_glo_Image, HTuple hv_newimgSize, out HTuple hv_IsOk)
        {

            // Local iconic variables 

            HObject ho_Image, ho_Region, ho_Rectangle1, ho_ConnectedRegions;
            // Naming of the edge groups is shared between bands: HEdges3 and HEdges4 hold
            // horizontal groups, HEdges5 and HEdges6 vertical ones, and HEdges and HEdges7 are
            // scratch for the merge and smooth steps.
            HObject ho_SelectedRegions, ho_RegionClosing, ho_Partitioned;
            HObject ho_RegionSort, ho_ImageParts, ho_RegionPart, ho_ImageReduced;
            HObject ho_HEdges, ho_HEdges2, ho_SelectedXld, ho_VertEdges, ho_HorizEdges;
            HObject ho_HEdges3, ho_HEdges4, ho_HEdges5, ho_HEdges6, ho_HEdges7;
            HObject ho_Cross, ho_Rectangle3, ho_ImageTrans, ho_Region1, ho_ImageCrop;
            HObject ho_ImageFInal, ho_Halves, ho_HalfRegion, ho_HalfReduced, ho_HalfImage, ho_PartImage;

            // Local control variables 

            HTuple hv_Width, hv_Height, hv_MinTupleList, hv_Area, hv_Row, hv_Column;
            HTuple hv_Number, hv_index, hv_B, hv_C, hv_HomMat2D;
            HTuple hv_x, hv_Area1, hv_Index;
            HTuple hv_RowBegin4x, hv_ColBegin4x, hv_RowEnd4x, hv_ColEnd4x;
            HTuple hv_RowBegin5x, hv_ColBegin5x, hv_RowEnd5x, hv_ColEnd5x;
            HTuple hv_RowBegin6x, hv_ColBegin6x, hv_RowEnd6x, hv_ColEnd6x;
            HTuple hv_RowBegin7x, hv_ColBegin7x, hv_RowEnd7x, hv_ColEnd7x;
            HTuple hv_Nr1, hv_Nc1, hv_Nr2, hv_Nc2, hv_Nr3, hv_Nc3, hv_Nr4, hv_Nc4;
            HTuple hv_rows_Rec, hv_cols_Rec;
            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out ho_Image);
            HOperatorSet.GenEmptyObj(out ho_Region);
            HOperatorSet.GenEmptyObj(out ho_Rectangle1);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions);
            HOperatorSet.GenEmptyObj(out ho_RegionClosing);
            HOperatorSet.GenEmptyObj(out ho_Partitioned);
            HOperatorSet.GenEmptyObj(out ho_RegionSort);
            HOperatorSet.GenEmptyObj(out ho_ImageParts);
            HOperatorSet.GenEmptyObj(out ho_RegionPart);
            HOperatorSet.GenEmptyObj(out ho_ImageReduced);
            HOperatorSet.GenEmptyObj(out ho_HEdges);
            HOperatorSet.GenEmptyObj(out ho_HEdges2);
            HOperatorSet.GenEmptyObj(out ho_SelectedXld);
            HOperatorSet.GenEmptyObj(out ho_VertEdges);
            HOperatorSet.GenEmptyObj(out ho_HorizEdges);
            HOperatorSet.GenEmptyObj(out ho_HEdges3);
            HOperatorSet.GenEmptyObj(out ho_HEdges4);
            HOperatorSet.GenEmptyObj(out ho_HEdges5);
            HOperatorSet.GenEmptyObj(out ho_HEdges6);
            HOperatorSet.GenEmptyObj(out ho_HEdges7);
            HOperatorSet.GenEmptyObj(out ho_Cross);
            HOperatorSet.GenEmptyObj(out ho_Rectangle3);
            HOperatorSet.GenEmptyObj(out ho_ImageTrans);
            HOperatorSet.GenEmptyObj(out ho_Region1);
            HOperatorSet.GenEmptyObj(out ho_ImageCrop);
            HOperatorSet.GenEmptyObj(out ho_ImageFInal);
            HOperatorSet.GenEmptyObj(out ho_Halves);
            HOperatorSet.GenEmptyObj(out ho_HalfRegion);
            HOperatorSet.GenEmptyObj(out ho_HalfReduced);
            HOperatorSet.GenEmptyObj(out ho_HalfImage);
            HOperatorSet.GenEmptyObj(out ho_PartImage);
            ho_Image.Dispose();
            // All work is done on a copy; the caller's object is still disposed at the end, in
            // finally.
            HOperatorSet.CopyObj(ho_glo_Image, out ho_Image, 1, -1);

            // The flag is set to 1 as soon as work starts and cleared to 0 on a wrong piece count
            // or any HALCON exception, so callers must check it rather than catch errors.
            hv_IsOk = new HTuple();

            try
            {
                try
                {
                    hv_IsOk = 1;

                    ho_Region.Dispose();
                    HOperatorSet.GetDomain(ho_Image, out ho_Region);
                    HOperatorSet.GetImageSize(ho_Image, out hv_Width, out hv_Height);
                    ho_Rectangle1.Dispose();
                    // The image domain is split into parts Width/2 wide and full height, e.g. a
                    // 2000×800 image gives two 1000×800 rectangles; these are intersected with the
                    // found regions below.
                    HOperatorSet.PartitionRectangle(ho_Region, out ho_Rectangle1, hv_Width / 2, hv_Height);
                    HOperatorSet.TupleMin2(hv_Width, hv_Height, out hv_MinTupleList);
                    // For a short side below hv_newimgSize the image is resized to a square of
                    // hv_newimgSize + 10, so with 511 it becomes 521×521 and the halves are 521 /
                    // 2 = 260 columns wide.
                    if ((int)(new HTuple(hv_MinTupleList.TupleLess(hv_newimgSize))) != 0)
                    {
                        HObject ho_ImageZoomed;
                        HOperatorSet.ZoomImageSize(ho_Image, out ho_ImageZoomed, hv_newimgSize + 10, hv_newimgSize + 10, "constant");
                        ho_Image.Dispose();
                        ho_Image = ho_ImageZoomed;
                        // The halves are cut again from the zoomed image.
                        ho_Region.Dispose();
                        HOperatorSet.GetDomain(ho_Image, out ho_Region);
                        ho_Rectangle1.Dispose();
                        HOperatorSet.PartitionRectangle(ho_Region, out ho_Rectangle1, (hv_newimgSize + 10) / 2, hv_newimgSize + 10);
                    }

                    ho_Region.Dispose();
                    // Gray range 10 to 220 is wider than the 30 to 200 used by the block-tiling
                    // overload.
                    HOperatorSet.Threshold(ho_Image, out ho_Region, 10, 220);
                    ho_ConnectedRegions.Dispose();
                    HOperatorSet.Connection(ho_Region, out ho_ConnectedRegions);
                    ho_SelectedRegions.Dispose();
                    HOperatorSet.SelectShape(ho_ConnectedRegions, out ho_SelectedRegions, -5618, "and", 500, 5000);
                    ho_RegionClosing.Dispose();
                    HOperatorSet.ClosingRectangle1(ho_SelectedRegions, out ho_RegionClosing, 10, 10);

                    ho_Partitioned.Dispose();
                    // The closed regions are intersected with the half rectangles before sorting
                    // and counting.
                    HOperatorSet.Intersection(ho_RegionClosing, ho_Rectangle1, out ho_Partitioned);

                    ho_RegionSort.Dispose();
                    // Sorting fixes which region is index 1 and which is index 2, and the band
                    // rules and output order below depend on that order.
                    HOperatorSet.SortRegion(ho_Partitioned, out ho_RegionSort, -5866, -5888, -5900);
                    HOperatorSet.AreaCenter(ho_RegionSort, out hv_Area, out hv_Row, out hv_Column);
                    // Unlike the first overload, only the row is doubled; hv_Width keeps the plain
                    // centre column and serves as the band limit C below.
                    hv_Height = hv_Row * 2;
                    hv_Width = hv_Column.Clone();

                    // The number of regions decides how many times the loop runs; anything other
                    // than two regions ends with a piece count other than four.
                    HOperatorSet.CountObj(ho_Partitioned, out hv_Number);

                    ho_ImageParts.Dispose();
                    HOperatorSet.GenEmptyObj(out ho_ImageParts);
                    HTuple end_val99 = hv_Number;
                    HTuple step_val99 = 1;
                    for (hv_index = 1; hv_index.Continue(end_val99, step_val99); hv_index = hv_index.TupleAdd(step_val99))
                    {
                        ho_RegionPart.Dispose();
                        HOperatorSet.SelectObj(ho_RegionSort, out ho_RegionPart, hv_index);
                        // B and C are the per-region limits: twice the centre row and the centre
                        // column of region hv_index.
                        hv_B = hv_Height.TupleSelect(hv_index - 1);
                        hv_C = hv_Width.TupleSelect(hv_index - 1);
                        ho_ImageReduced.Dispose();
                        HOperatorSet.ReduceDomain(ho_Image, ho_RegionPart, out ho_ImageReduced);

                        ho_HEdges.Dispose();
                        HOperatorSet.GenContourRegionXld(ho_RegionPart, out ho_HEdges, -5642);

                        ho_HEdges2.Dispose();
                        HOperatorSet.SegmentContoursXld(ho_HEdges, out ho_HEdges2, -5658, 2, 1, 2);

                        //轮廓
                        ho_SelectedXld.Dispose();
                        HOperatorSet.SelectShapeXld(ho_HEdges2, out ho_SelectedXld, -5672, "and", 30, 999999);
                        ho_VertEdges.Dispose();
                        HOperatorSet.SelectShapeXld(ho_SelectedXld, out ho_VertEdges, new HTuple(-5696).TupleConcat(-5696), -5720, new HTuple(-105).TupleRad().TupleConcat(new HTuple(75).TupleRad()), new HTuple(-75).TupleRad().TupleConcat(new HTuple(105).TupleRad()));

                        ho_HorizEdges.Dispose();
                        HOperatorSet.SelectShapeXld(ho_SelectedXld, out ho_HorizEdges, -5696, -5720, new HTuple(-15).TupleRad(), new HTuple(15).TupleRad());
                        if ((int)(new HTuple(hv_index.TupleEqual(1))) != 0)
                        {
                            ho_HEdges3.Dispose();
                            HOperatorSet.SelectShapeXld(ho_HorizEdges, out ho_HEdges3, -5728, "and", 0, hv_B / 4);
                            ho_HEdges4.Dispose();
                            HOperatorSet.SelectShapeXld(ho_HorizEdges, out ho_HEdges4, -5728, "and", hv_B / 2, hv_B);
                            ho_HEdges5.Dispose();
                            HOperatorSet.SelectShapeXld(ho_VertEdges, out ho_HEdges5, -5752, "and", 0, hv_C);
                            ho_HEdges6.Dispose();
                            HOperatorSet.SelectShapeXld(ho_VertEdges, out ho_HEdges6, -5752, "and", hv_C, hv_C * 3);
                        }
                        else
                        {
                            ho_HEdges3.Dispose();
                            HOperatorSet.SelectShapeXld(ho_HorizEdges, out ho_HEdges3, -5728, "and", 0, hv_B / 4);
                            ho_HEdges4.Dispose();
                            HOperatorSet.SelectShapeXld(ho_HorizEdges, out ho_HEdges4, -5728, "and", (hv_B / 4), hv_B * 2);
                            ho_HEdges5.Dispose();
                            HOperatorSet.SelectShapeXld(ho_VertEdges, out ho_HEdges5, -5752, "and", hv_C / 4, hv_C);
                            ho_HEdges6.Dispose();
                            HOperatorSet.SelectShapeXld(ho_VertEdges, out ho_HEdges6, -5752, "and", hv_C, hv_C * 2);
                        }

                        ho_HEdges7.Dispose();
                        // Each group is merged, smoothed into the scratch object and re-filtered
                        // for a feature of at least 500, replacing the group with its long
                        // contours only.
                        HOperatorSet.UnionCollinearContoursXld(ho_HEdges3, out ho_HEdges7, 500, 50, 35, 0.7, -5782);
                        ho_HEdges.Dispose();
                        HOperatorSet.SmoothContoursXld(ho_HEdges7, out ho_HEdges, 3);
                        ho_HEdges3.Dispose();
                        HOperatorSet.SelectShapeXld(ho_HEdges, out ho_HEdges3, -5672, "and", 500, 999999);

                        ho_HEdges7.Dispose();
                        HOperatorSet.UnionCollinearContoursXld(ho_HEdges4, out ho_HEdges7, 500, 50, 35, 0.7, -5782);
                        ho_HEdges.Dispose();
                        HOperatorSet.SmoothContoursXld(ho_HEdges7, out ho_HEdges, 3);
                        ho_HEdges4.Dispose();
                        HOperatorSet.SelectShapeXld(ho_HEdges, out ho_HEdges4, -5672, "and", 500, 999999);

                        ho_HEdges7.Dispose();
                        HOperatorSet.UnionCollinearContoursXld(ho_HEdges5, out ho_HEdges7, 500, 50, 35, 0.7, -5782);
                        ho_HEdges.Dispose();
                        HOperatorSet.SmoothContoursXld(ho_HEdges7, out ho_HEdges, 3);
                        ho_HEdges5.Dispose();
                        HOperatorSet.SelectShapeXld(ho_HEdges, out ho_HEdges5, -5672, "and", 500, 999999);

                        ho_HEdges7.Dispose();
                        HOperatorSet.UnionCollinearContoursXld(ho_HEdges6, out ho_HEdges7, 500, 50, 35, 0.7, -5782);
                        ho_HEdges.Dispose();
                        HOperatorSet.SmoothContoursXld(ho_HEdges7, out ho_HEdges, 3);
                        ho_HEdges6.Dispose();
                        HOperatorSet.SelectShapeXld(ho_HEdges, out ho_HEdges6, -5672, "and", 500, 999999);

                        // Fit outputs are named by 4x to 7x: 4x from HEdges3, 5x from HEdges5, 6x
                        // from HEdges4 and 7x from HEdges6. The corners below are therefore
                        // HEdges3 with HEdges5, HEdges3 with HEdges6, HEdges4 with HEdges5 and
                        // HEdges4 with HEdges6.
                        HOperatorSet.FitLineContourXld(ho_HEdges3, "tukey", -1, 0, 5, 2, out hv_RowBegin4x, out hv_ColBegin4x, out hv_RowEnd4x, out hv_ColEnd4x, out _, out _, out _);
                        HOperatorSet.FitLineContourXld(ho_HEdges5, "tukey", -1, 0, 5, 2, out hv_RowBegin5x, out hv_ColBegin5x, out hv_RowEnd5x, out hv_ColEnd5x, out _, out _, out _);
                        HOperatorSet.FitLineContourXld(ho_HEdges4, "tukey", -1, 0, 5, 2, out hv_RowBegin6x, out hv_ColBegin6x, out hv_RowEnd6x, out hv_ColEnd6x, out _, out _, out _);
                        HOperatorSet.FitLineContourXld(ho_HEdges6, "tukey", -1, 0, 5, 2, out hv_RowBegin7x, out hv_ColBegin7x, out hv_RowEnd7x, out hv_ColEnd7x, out _, out _, out _);

                        //线段交点
                        HOperatorSet.IntersectionLines(hv_RowBegin4x, hv_ColBegin4x, hv_RowEnd4x, hv_ColEnd4x, hv_RowBegin5x, hv_ColBegin5x, hv_RowEnd5x, hv_ColEnd5x, out hv_Nr1, out hv_Nc1, out _);
                        ho_Cross.Dispose();
                        HOperatorSet.GenCrossContourXld(out ho_Cross, hv_Nr1, hv_Nc1, 500, 0);
                        HOperatorSet.IntersectionLines(hv_RowBegin4x, hv_ColBegin4x, hv_RowEnd4x, hv_ColEnd4x, hv_RowBegin7x, hv_ColBegin7x, hv_RowEnd7x, hv_ColEnd7x, out hv_Nr2, out hv_Nc2, out _);
                        ho_Cross.Dispose();
                        HOperatorSet.GenCrossContourXld(out ho_Cross, hv_Nr2, hv_Nc2, 500, 0);
                        HOperatorSet.IntersectionLines(hv_RowBegin6x, hv_ColBegin6x, hv_RowEnd6x, hv_ColEnd6x, hv_RowBegin5x, hv_ColBegin5x, hv_RowEnd5x, hv_ColEnd5x, out hv_Nr3, out hv_Nc3, out _);
                        ho_Cross.Dispose();
                        HOperatorSet.GenCrossContourXld(out ho_Cross, hv_Nr3, hv_Nc3, 500, 0);
                        HOperatorSet.IntersectionLines(hv_RowBegin6x, hv_ColBegin6x, hv_RowEnd6x, hv_ColEnd6x, hv_RowBegin7x, hv_ColBegin7x, hv_RowEnd7x, hv_ColEnd7x, out hv_Nr4, out hv_Nc4, out _);
                        ho_Cross.Dispose();
                        HOperatorSet.GenCrossContourXld(out ho_Cross, hv_Nr4, hv_Nc4, 500, 0);

                        hv_rows_Rec = new HTuple();
                        hv_rows_Rec = hv_rows_Rec.TupleConcat(hv_Nr1).TupleConcat(hv_Nr2).TupleConcat(hv_Nr3).TupleConcat(hv_Nr4);
                        hv_cols_Rec = new HTuple();
                        hv_cols_Rec = hv_cols_Rec.TupleConcat(hv_Nc1);
                        hv_cols_Rec = hv_cols_Rec.TupleConcat(hv_Nc2);
                        hv_cols_Rec = hv_cols_Rec.TupleConcat(hv_Nc3);
                        hv_cols_Rec = hv_cols_Rec.TupleConcat(hv_Nc4);
                        HTuple rows_Rec_Crop = new HTuple();
                        // Target corners sit 5 pixels in from the edge: for hv_newimgSize 511 the
                        // rows are 5, 5, 505, 505 and the columns 5, 506, 5, 506.
                        rows_Rec_Crop[0] = 5;
                        rows_Rec_Crop[1] = 5;
                        rows_Rec_Crop = rows_Rec_Crop.TupleConcat(hv_newimgSize - 1 - 5);
                        rows_Rec_Crop = rows_Rec_Crop.TupleConcat(hv_newimgSize - 1 - 5);

                        HTuple cols_Rec_Crop = new HTuple();
                        cols_Rec_Crop[0] = 5;
                        cols_Rec_Crop = cols_Rec_Crop.TupleConcat(hv_newimgSize - 5);
                        cols_Rec_Crop = cols_Rec_Crop.TupleConcat(5);
                        cols_Rec_Crop = cols_Rec_Crop.TupleConcat(hv_newimgSize - 5);

                        ho_Rectangle3.Dispose();
                        HOperatorSet.GenRectangle1(out ho_Rectangle3, 0, 0, hv_newimgSize, hv_newimgSize);

                        //变换矩阵
                        HOperatorSet.HomVectorToProjHomMat2d(hv_rows_Rec, hv_cols_Rec, new HTuple(1).TupleConcat(1).TupleConcat(1).TupleConcat(1),
                            rows_Rec_Crop, cols_Rec_Crop, new HTuple(1).TupleConcat(1).TupleConcat(1).TupleConcat(1), -5822, out hv_HomMat2D);

                        ho_ImageTrans.Dispose();
                        HOperatorSet.ProjectiveTransImage(ho_ImageReduced, out ho_ImageTrans, hv_HomMat2D, -5832, -5852, -5852);
                        ho_Region1.Dispose();
                        HOperatorSet.ReduceDomain(ho_ImageTrans, ho_Rectangle3, out ho_Region1);
                        ho_ImageCrop.Dispose();
                        HOperatorSet.CropDomain(ho_Region1, out ho_ImageCrop);
                        ho_ImageFInal.Dispose();
                        HOperatorSet.Compose3(ho_ImageCrop, ho_ImageCrop, ho_ImageCrop, out ho_ImageFInal);
                        ho_Halves.Dispose();
                        // The square is split into pieces that are full width and hv_newimgSize /
                        // 2 rows high, stacked vertically; with 511, each piece is 255 rows high,
                        // and only the first two pieces are used by the loop below.
                        HOperatorSet.PartitionRectangle(ho_Rectangle3, out ho_Halves, hv_newimgSize, hv_newimgSize / 2);

                        // Only shows the pieces when an HDevelop-style window is open; otherwise
                        // nothing is drawn.
                        if (HDevWindowStack.IsOpen())
                        {
                            HOperatorSet.DispObj(ho_Halves, HDevWindowStack.GetActive());
                        }

                        // Takes the first two pieces of the square in partition order.
                        for (hv_x = 1; (int)hv_x <= 2; hv_x = (int)hv_x + 1)
                        {
                            ho_HalfRegion.Dispose();
                            HOperatorSet.SelectObj(ho_Halves, out ho_HalfRegion, hv_x);
                            ho_HalfReduced.Dispose();
                            HOperatorSet.ReduceDomain(ho_ImageFInal, ho_HalfRegion, out ho_HalfReduced);
                            ho_HalfImage.Dispose();
                            HOperatorSet.CropDomain(ho_HalfReduced, out ho_HalfImage);
                            // ConcatObj puts each new piece in front of the list, while region 2's
                            // first piece is inserted at position 2. Tracing regions A and B gives
                            // [A1], then [A2, A1], then [A2, B1, A1], then [B2, A2, B1, A1], so
                            // the reversed loop below adds A1, B1, A2, B2.
                            if ((int)((new HTuple(hv_index.TupleEqual(2))).TupleAnd(new HTuple(hv_x.TupleEqual(1)))) != 0)
                            {
                                HObject ho_Inserted;
                                HOperatorSet.InsertObj(ho_ImageParts, ho_HalfImage, out ho_Inserted, 2);
                                ho_ImageParts.Dispose();
                                ho_ImageParts = ho_Inserted;
                            }
                            else
                            {
                                HObject ho_Concat;
                                HOperatorSet.ConcatObj(ho_HalfImage, ho_ImageParts, out ho_Concat);
                                ho_ImageParts.Dispose();
                                ho_ImageParts = ho_Concat;
                            }
                        }

                    }

                    // Exactly four pieces, meaning two regions times two pieces, are required
                    // before any bitmap is produced.
                    HOperatorSet.CountObj(ho_ImageParts, out hv_Area1);
                    if ((int)(new HTuple(hv_Area1.TupleEqual(4))) != 0)
                    {
                        // Walks the pieces from the last index down to 1, which undoes the prepend
                        // order built above.
                        for (hv_Index = hv_Area1; hv_Index.Continue(1, -1); hv_Index = hv_Index.TupleAdd(-1))
                        {
                            ho_PartImage.Dispose();
                            HOperatorSet.SelectObj(ho_ImageParts, out ho_PartImage, hv_Index);
                            Bitmap bitmap;
                            HObject2Bpp24(ho_PartImage, out bitmap);
                            Images.Add(bitmap);
                        }
                    }
                    else
                    {
                        // Any other count, such as one region giving two pieces, leaves Images
                        // untouched and reports failure through the flag.
                        hv_IsOk = 0;
                    }
                }
                catch (HalconException HDevExpDefaultException)
                {
                    // The exception is absorbed and only the flag reports it; bitmaps already
                    // appended by the final loop before the failure stay in Images.
                    HDevExpDefaultException.ToHTuple(out HTuple hv_Exception);
                    hv_IsOk = 0;
                }
            }
            finally
            {
                ho_Image.Dispose();
                ho_Region.Dispose();
                ho_Rectangle1.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionClosing.Dispose();
                ho_Partitioned.Dispose();
                ho_RegionSort.Dispose();
                ho_ImageParts.Dispose();
                ho_RegionPart.Dispose();
                ho_ImageReduced.Dispose();
                ho_HEdges.Dispose();
                ho_HEdges2.Dispose();
                ho_SelectedXld.Dispose();
                ho_VertEdges.Dispose();
                ho_HorizEdges.Dispose();
                ho_HEdges3.Dispose();
                ho_HEdges4.Dispose();
                ho_HEdges5.Dispose();
                ho_HEdges6.Dispose();
                ho_HEdges7.Dispose();
                ho_Cross.Dispose();
                ho_Rectangle3.Dispose();
                ho_ImageTrans.Dispose();
                ho_Region1.Dispose();
                ho_ImageCrop.Dispose();
                ho_ImageFInal.Dispose();
                ho_Halves.Dispose();
                ho_HalfRegion.Dispose();
                ho_HalfReduced.Dispose();
                ho_HalfImage.Dispose();
                ho_PartImage.Dispose();
                // The caller's image is disposed too, so it must not be used after this call.
                if (ho_glo_Image != null)
                {
                    ho_glo_Image.Dispose();
                }
            }
        }
        /// <summary>
        /// 释放图像集合
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DisposeImags()
        {
            // Any exception while disposing is swallowed, and bitmaps after the failing one are
            // then left undisposed.
            try
            {
                // If Images is null, the lifted comparison with a null count is false and the loop
                // does not run.
                for (int i = 0; i < (this.Images?.Count); i++)
                {
                    // Null entries are skipped, and the list itself keeps its entries; only the
                    // bitmaps are disposed.
                    this.Images[i]?.Dispose();//清空
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 将HALCON-HObject图像对象转为24位Bitmap对象，为什么要转24位图，因为24位和32位有透明区差别，通道数也不一样
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HObject2Bpp24(HObject ho_image, out Bitmap res24)
        {
            // This size is replaced by the interleaved image's size two lines down.
            HOperatorSet.GetImageSize(ho_image, out HTuple hv_image_width, out HTuple hv_image_height);
            // Interleaving packs the channels into one byte channel four times wider, with 255
            // passed as the alpha setting.
            HOperatorSet.InterleaveChannels(ho_image, out HObject ho_image1, "argb", "match", 255);
            // The width now counts bytes per row: a 256×128 tile gives width 1024 and height 128.
            HOperatorSet.GetImagePointer1(ho_image1, out HTuple pointer_image1, out HTuple type_image1, out hv_image_width, out hv_image_height);
            IntPtr intPtr = pointer_image1;
            // Wraps HALCON's pixel buffer without copying: width 1024 / 4 = 256 pixels and stride
            // 1024 bytes, so img1 is only valid while ho_image1 is alive.
            Bitmap img1 = new Bitmap((int)(hv_image_width / 4),
                (int)hv_image_height, (int)hv_image_width, System.Drawing.Imaging.PixelFormat.Format32bppArgb, intPtr);
            // Drawing the 32-bit wrapper into a new 24-bit bitmap copies the pixels into memory
            // that res24 owns and drops the alpha channel.
            res24 = new Bitmap(img1.Width, img1.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // 将 32 位图像绘制到 24 位图像上
            using (Graphics g = Graphics.FromImage(res24))
            {
                g.DrawImage(img1, new Rectangle(0, 0, img1.Width, img1.Height));
            }
            // The wrapper is disposed before the HALCON image whose buffer it points into; res24
            // no longer depends on either.
            img1.Dispose();
            ho_image1.Dispose();
        }
    }
}
