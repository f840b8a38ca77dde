/*
 * Builds the closed outline region of the pattern described by glo_SolarRegion, using
 * glo_ImageCorrect for sizes and local edge searches. The region border is split into straight
 * pieces, sorted into top, bottom, left and right edges, merged and trimmed, and neighbouring
 * edges are extended and intersected to get four rough corners. At each corner a chord is cut
 * across it, a 200 by 200 box is laid over the chord, and this.FindLine runs inside that box. Its
 * result is intersected with the two adjoining edges, which replaces the corner points and gives a
 * short corner segment. The four corner segments and four edges go to the ExpSetGlobalVar_
 * setters, their lengths can be checked against a limit, and all eight are chained, closed and
 * filled into glo_RegionSolarModel. Corner points and the shared hv_Row..hv_Deviation outputs are
 * overwritten in place as the method runs, so its steps cannot be reordered freely.
 */
using ATvision_AI;
using HalconDotNet;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ClassBase.ImgProcessBase
    {
        /// <summary>
        /// NoInlining keeps this method in its own stack frame. Under the .NET Framework,
        /// HandleProcessCorruptedStateExceptions together with SecurityCritical lets this method's
        /// handlers receive corrupted-state exceptions, but both catch clauses below only take
        /// HalconException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions, System.Security.SecurityCritical]
        public void BlackGenSolarModel()
        {
            // The corner segments, the four edge lines and the final region start as null because
            // each one is made by a Gen call and then passed to an ExpSetGlobalVar_ setter. None
            // of them is in either disposal list at the end. Every other HObject is made an empty
            // object before the try block.
            HObject ho_RegionSolarModel = null;
            HObject ho_TopLine = null;
            HObject ho_BottomLine = null;
            HObject ho_LeftLine = null;
            HObject ho_RightLine = null;
            HObject ho_CornerTL = null;
            HObject ho_CornerTR = null;
            HObject ho_CornerBL = null;
            HObject ho_CornerBR = null;
            HObject ho_SolarContour = null;
            HObject ho_ContoursSplit = null;
            HObject ho_SelectedContours = null;
            HObject ho_VerticalContours = null;
            HObject ho_HorizontalContours = null;
            HObject ho_TopLines = null;
            HObject ho_BottomLines = null;
            HObject ho_LeftLines = null;
            HObject ho_RightLines = null;
            HObject ho_UnionContours = null;
            HObject ho_TopEdge = null;
            HObject ho_BottomEdge = null;
            HObject ho_LeftEdge = null;
            HObject ho_RightEdge = null;
            HObject ho_Circle1 = null;
            HObject ho_Cross1 = null;
            HObject ho_Circle2 = null;
            HObject ho_Cross2 = null;
            HObject ho_Circle3 = null;
            HObject ho_Cross3 = null;
            HObject ho_Circle4 = null;
            HObject ho_Cross4 = null;
            HObject ho_Circle5 = null;
            HObject ho_Cross5 = null;
            HObject ho_Cross6 = null;
            HObject ho_Cross7 = null;
            HObject ho_Cross8 = null;
            HObject ho_RegionLine1 = null;
            HObject ho_RegionLine2 = null;
            HObject ho_CrossCorner = null;
            HObject ho_CrossCornerTR = null;
            HObject ho_CrossCornerBL = null;
            HObject ho_CrossCornerBR = null;
            HObject ho_CrossBottom = null;
            HObject ho_RectangleCheck = null;
            HObject ho_ImageReducedCheck = null;
            HObject ho_RegionLight = null;
            HObject ho_RegionDifference = null;
            HObject ho_CrossEnd = null;
            HObject ho_TopPolygon = null;
            HObject ho_LeftPolygon = null;
            HObject ho_RegionLineTL = null;
            HObject ho_RectangleTL = null;
            HObject ho_ImageReducedTL = null;
            HObject ho_LineTL = null;
            HObject ho_RightPolygon = null;
            HObject ho_RegionLineTR = null;
            HObject ho_RectangleTR = null;
            HObject ho_ImageReducedTR = null;
            HObject ho_LineTR = null;
            HObject ho_BottomPolygon = null;
            HObject ho_RegionLineBL = null;
            HObject ho_RectangleBL = null;
            HObject ho_ImageReducedBL = null;
            HObject ho_LineBL = null;
            HObject ho_RegionLineBR = null;
            HObject ho_RectangleBR = null;
            HObject ho_ImageReducedBR = null;
            HObject ho_RegionDark = null;
            HObject ho_LineBR = null;
            HObject ho_ContoursAll = null;
            HObject ho_RectangleCorner = null;
            // Control tuples start empty, so TupleLength and index assignment work on them before
            // they are first filled. hv_Exception stays null unless the inner handler runs.
            HTuple hv_Width = new HTuple();
            HTuple hv_Height = new HTuple();
            HTuple hv_ClipLength = new HTuple();
            HTuple hv_TopRows = new HTuple();
            HTuple hv_TopCols = new HTuple();
            HTuple hv_BottomRows = new HTuple();
            HTuple hv_BottomCols = new HTuple();
            HTuple hv_LeftRows = new HTuple();
            HTuple hv_LeftCols = new HTuple();
            HTuple hv_RightRows = new HTuple();
            HTuple hv_RightCols = new HTuple();
            HTuple hv_Distance1 = new HTuple();
            HTuple hv_Intersection1Row = new HTuple();
            HTuple hv_Intersection1Col = new HTuple();
            HTuple hv_Intersection2Row = new HTuple();
            HTuple hv_Intersection2Col = new HTuple();
            HTuple hv_Intersection3Row = new HTuple();
            HTuple hv_Intersection3Col = new HTuple();
            HTuple hv_Intersection4Row = new HTuple();
            HTuple hv_Intersection4Col = new HTuple();
            HTuple hv_Cross1Row = new HTuple();
            HTuple hv_Cross1Col = new HTuple();
            HTuple hv_Cross2Row = new HTuple();
            HTuple hv_Cross2Col = new HTuple();
            HTuple hv_Cross3Row = new HTuple();
            HTuple hv_Cross3Col = new HTuple();
            HTuple hv_Cross4Row = new HTuple();
            HTuple hv_Cross4Col = new HTuple();
            HTuple hv_RadiusCorrect = new HTuple();
            HTuple hv_IntersectionRow = new HTuple();
            HTuple hv_IntersectionCol = new HTuple();
            HTuple hv_IsOverlapping = new HTuple();
            HTuple hv_IntersectionRow1 = new HTuple();
            HTuple hv_IntersectionCol1 = new HTuple();
            HTuple hv_IntersectionRow2 = new HTuple();
            HTuple hv_IntersectionCol2 = new HTuple();
            HTuple hv_IntersectionRow3 = new HTuple();
            HTuple hv_IntersectionCol3 = new HTuple();
            HTuple hv_TopEndRows = new HTuple();
            HTuple hv_TopEndCols = new HTuple();
            HTuple hv_RightEndRows = new HTuple();
            HTuple hv_RightEndCols = new HTuple();
            HTuple hv_BottomEndRows = new HTuple();
            HTuple hv_BottomEndCols = new HTuple();
            HTuple hv_LeftEndRows = new HTuple();
            HTuple hv_LeftEndCols = new HTuple();
            HTuple hv_Row1 = new HTuple();
            HTuple hv_Column1 = new HTuple();
            HTuple hv_Row2 = new HTuple();
            HTuple hv_Column2 = new HTuple();
            HTuple hv_RowCenter = new HTuple();
            HTuple hv_ColCenter = new HTuple();
            HTuple hv_Rect1CenterRow = new HTuple();
            HTuple hv_Rect1CenterCol = new HTuple();
            HTuple hv_Rect1Phi = new HTuple();
            HTuple hv_Rect1Length1 = new HTuple();
            HTuple hv_Rect1Length2 = new HTuple();
            HTuple hv_SearchLength = new HTuple();
            HTuple hv_Row = new HTuple();
            HTuple hv_Column = new HTuple();
            HTuple hv_Phi = new HTuple();
            HTuple hv_Length1 = new HTuple();
            HTuple hv_Length2 = new HTuple();
            HTuple hv_Deviation = new HTuple();
            HTuple hv_RowTL = new HTuple();
            HTuple hv_ColTL = new HTuple();
            HTuple hv_Num_Row1 = new HTuple();
            HTuple hv_Num_Column1 = new HTuple();
            HTuple hv_Num_Row2 = new HTuple();
            HTuple hv_Num_Column2 = new HTuple();
            HTuple hv_Num_CenterRow = new HTuple();
            HTuple hv_Num_CenterCol = new HTuple();
            HTuple hv_Num_Phi = new HTuple();
            HTuple hv_Num_Length1 = new HTuple();
            HTuple hv_Num_Length2 = new HTuple();
            HTuple hv_RowTR = new HTuple();
            HTuple hv_ColTR = new HTuple();
            HTuple hv_Row11 = new HTuple();
            HTuple hv_Column11 = new HTuple();
            HTuple hv_Row21 = new HTuple();
            HTuple hv_Column21 = new HTuple();
            HTuple hv_Rect3CenterRow = new HTuple();
            HTuple hv_Rect3CenterCol = new HTuple();
            HTuple hv_Rect3Phi = new HTuple();
            HTuple hv_Rect3Length1 = new HTuple();
            HTuple hv_Rect3Length2 = new HTuple();
            HTuple hv_RowBL = new HTuple();
            HTuple hv_ColBL = new HTuple();
            HTuple hv_Row3 = new HTuple();
            HTuple hv_Column3 = new HTuple();
            HTuple hv_Row4 = new HTuple();
            HTuple hv_Column4 = new HTuple();
            HTuple hv_Rect4CenterRow = new HTuple();
            HTuple hv_Rect4CenterCol = new HTuple();
            HTuple hv_Rect4Phi = new HTuple();
            HTuple hv_Rect4Length1 = new HTuple();
            HTuple hv_Rect4Length2 = new HTuple();
            HTuple hv_RowBR = new HTuple();
            HTuple hv_ColBR = new HTuple();
            HTuple hv_LengthTL = new HTuple();
            HTuple hv_LengthTR = new HTuple();
            HTuple hv_LengthBL = new HTuple();
            HTuple hv_LengthBR = new HTuple();
            HTuple hv_DiffTop = new HTuple();
            HTuple hv_DiffBottom = new HTuple();
            HTuple hv_CornerRows = new HTuple();
            HTuple hv_CornerCols = new HTuple();
            HTuple hv_Area = new HTuple();
            HTuple hv_Exception = null;
            // Each working object starts as an empty object so that the Dispose placed before each
            // reassignment, and both disposal lists, always act on a real object, even when the
            // step that would fill it is never reached. If one of these were left null, the first
            // Dispose would throw NullReferenceException.
            HOperatorSet.GenEmptyObj(out ho_SolarContour);
            HOperatorSet.GenEmptyObj(out ho_ContoursSplit);
            HOperatorSet.GenEmptyObj(out ho_SelectedContours);
            HOperatorSet.GenEmptyObj(out ho_VerticalContours);
            HOperatorSet.GenEmptyObj(out ho_HorizontalContours);
            HOperatorSet.GenEmptyObj(out ho_TopLines);
            HOperatorSet.GenEmptyObj(out ho_BottomLines);
            HOperatorSet.GenEmptyObj(out ho_LeftLines);
            HOperatorSet.GenEmptyObj(out ho_RightLines);
            HOperatorSet.GenEmptyObj(out ho_UnionContours);
            HOperatorSet.GenEmptyObj(out ho_TopEdge);
            HOperatorSet.GenEmptyObj(out ho_BottomEdge);
            HOperatorSet.GenEmptyObj(out ho_LeftEdge);
            HOperatorSet.GenEmptyObj(out ho_RightEdge);
            HOperatorSet.GenEmptyObj(out ho_Circle1);
            HOperatorSet.GenEmptyObj(out ho_Cross1);
            HOperatorSet.GenEmptyObj(out ho_Circle2);
            HOperatorSet.GenEmptyObj(out ho_Cross2);
            HOperatorSet.GenEmptyObj(out ho_Circle3);
            HOperatorSet.GenEmptyObj(out ho_Cross3);
            HOperatorSet.GenEmptyObj(out ho_Circle4);
            HOperatorSet.GenEmptyObj(out ho_Cross4);
            HOperatorSet.GenEmptyObj(out ho_Circle5);
            HOperatorSet.GenEmptyObj(out ho_Cross5);
            HOperatorSet.GenEmptyObj(out ho_Cross6);
            HOperatorSet.GenEmptyObj(out ho_Cross7);
            HOperatorSet.GenEmptyObj(out ho_Cross8);
            HOperatorSet.GenEmptyObj(out ho_RegionLine1);
            HOperatorSet.GenEmptyObj(out ho_RegionLine2);
            HOperatorSet.GenEmptyObj(out ho_CrossCorner);
            HOperatorSet.GenEmptyObj(out ho_CrossCornerTR);
            HOperatorSet.GenEmptyObj(out ho_CrossCornerBL);
            HOperatorSet.GenEmptyObj(out ho_CrossCornerBR);
            HOperatorSet.GenEmptyObj(out ho_CrossBottom);
            HOperatorSet.GenEmptyObj(out ho_RectangleCheck);
            HOperatorSet.GenEmptyObj(out ho_ImageReducedCheck);
            HOperatorSet.GenEmptyObj(out ho_RegionLight);
            HOperatorSet.GenEmptyObj(out ho_RegionDifference);
            HOperatorSet.GenEmptyObj(out ho_CrossEnd);
            HOperatorSet.GenEmptyObj(out ho_TopPolygon);
            HOperatorSet.GenEmptyObj(out ho_LeftPolygon);
            HOperatorSet.GenEmptyObj(out ho_RegionLineTL);
            HOperatorSet.GenEmptyObj(out ho_RectangleTL);
            HOperatorSet.GenEmptyObj(out ho_ImageReducedTL);
            HOperatorSet.GenEmptyObj(out ho_LineTL);
            HOperatorSet.GenEmptyObj(out ho_RightPolygon);
            HOperatorSet.GenEmptyObj(out ho_RegionLineTR);
            HOperatorSet.GenEmptyObj(out ho_RectangleTR);
            HOperatorSet.GenEmptyObj(out ho_ImageReducedTR);
            HOperatorSet.GenEmptyObj(out ho_LineTR);
            HOperatorSet.GenEmptyObj(out ho_BottomPolygon);
            HOperatorSet.GenEmptyObj(out ho_RegionLineBL);
            HOperatorSet.GenEmptyObj(out ho_RectangleBL);
            HOperatorSet.GenEmptyObj(out ho_ImageReducedBL);
            HOperatorSet.GenEmptyObj(out ho_LineBL);
            HOperatorSet.GenEmptyObj(out ho_RegionLineBR);
            HOperatorSet.GenEmptyObj(out ho_RectangleBR);
            HOperatorSet.GenEmptyObj(out ho_ImageReducedBR);
            HOperatorSet.GenEmptyObj(out ho_RegionDark);
            HOperatorSet.GenEmptyObj(out ho_LineBR);
            HOperatorSet.GenEmptyObj(out ho_ContoursAll);
            HOperatorSet.GenEmptyObj(out ho_RectangleCorner);
            try
            {
                try
                {
                    // Width and Height are only used to split the edge pieces into halves. When
                    // the sizes are integers, Height / 2 in HTuple is an integer division: for
                    // example, 3001 gives 1500.
                    HOperatorSet.GetImageSize(this.ExpGetGlobalVar_glo_ImageCorrect(), out hv_Width, out hv_Height);
                    ho_SolarContour.Dispose();
                    // The "border" mode turns the region's outer border into one XLD contour,
                    // which is what the segmentation below works on.
                    HOperatorSet.GenContourRegionXld(this.ExpGetGlobalVar_glo_SolarRegion(), out ho_SolarContour, "border");
                    ho_ContoursSplit.Dispose();
                    // Splits the border into straight lines and circular arcs, smoothing over 5
                    // points with distance limits 4 and 3. The split keeps the straight sides
                    // apart from the rounded or cut corners.
                    HOperatorSet.SegmentContoursXld(ho_SolarContour, out ho_ContoursSplit, "lines_circles", 5, 4, 3);
                    ho_SelectedContours.Dispose();
                    // Only pieces at least 60 pixels long go on, which drops the short bits left
                    // at corners and notches.
                    HOperatorSet.SelectShapeXld(ho_ContoursSplit, out ho_SelectedContours, "contour_length", "and", 60, 999999);
                    ho_VerticalContours.Dispose();
                    // Pieces whose line orientation is between 75 and 105 degrees, with either
                    // sign, count as vertical. The two ranges are joined with "or" so that a
                    // near-vertical piece is kept whichever sign its angle is reported with.
                    HOperatorSet.SelectShapeXld(ho_SelectedContours, out ho_VerticalContours, (new HTuple("orientation_line")).TupleConcat("orientation_line"), "or", (new HTuple((new HTuple(-105)).TupleRad())).TupleConcat((new HTuple(75)).TupleRad()), (new HTuple((new HTuple(-75)).TupleRad())).TupleConcat((new HTuple(105)).TupleRad()));
                    ho_HorizontalContours.Dispose();
                    // Horizontal pieces are those within 15 degrees of zero. A piece between 15
                    // and 75 degrees falls into neither set and is not used for any edge.
                    HOperatorSet.SelectShapeXld(ho_SelectedContours, out ho_HorizontalContours, "orientation_line", "and", (new HTuple(-15)).TupleRad(), (new HTuple(15)).TupleRad());
                    ho_TopLines.Dispose();
                    // row2 is the bottom row of a piece's bounding box. With a Height of 3000, the
                    // top set keeps row2 from 0 to 1500 and the bottom set from 1500 to 3000, so a
                    // piece whose row2 is exactly 1500 falls into both sets. Left and right are
                    // split the same way by column2 against Width / 2.
                    HOperatorSet.SelectShapeXld(ho_HorizontalContours, out ho_TopLines, "row2", "and", 0, hv_Height / 2);
                    ho_BottomLines.Dispose();
                    HOperatorSet.SelectShapeXld(ho_HorizontalContours, out ho_BottomLines, "row2", "and", hv_Height / 2, hv_Height);
                    ho_LeftLines.Dispose();
                    HOperatorSet.SelectShapeXld(ho_VerticalContours, out ho_LeftLines, "column2", "and", 0, hv_Width / 2);
                    ho_RightLines.Dispose();
                    HOperatorSet.SelectShapeXld(ho_VerticalContours, out ho_RightLines, "column2", "and", hv_Width / 2, hv_Width);
                    ho_UnionContours.Dispose();
                    // Collinear pieces of one side are merged, with distance limits 500 and 50,
                    // shift 35 and angle 0.7 rad, then smoothed over 5 points. Only results at
                    // least 500 long are kept as the edge. Each side reuses ho_UnionContours,
                    // which is why it is disposed before every merge.
                    HOperatorSet.UnionCollinearContoursXld(ho_TopLines, out ho_UnionContours, 500, 50, 35, 0.7, "attr_keep");
                    ho_TopLines.Dispose();
                    HOperatorSet.SmoothContoursXld(ho_UnionContours, out ho_TopLines, 5);
                    ho_TopEdge.Dispose();
                    HOperatorSet.SelectShapeXld(ho_TopLines, out ho_TopEdge, "contour_length", "and", 500, 999999);
                    ho_UnionContours.Dispose();
                    HOperatorSet.UnionCollinearContoursXld(ho_BottomLines, out ho_UnionContours, 500, 50, 35, 0.7, "attr_keep");
                    ho_BottomLines.Dispose();
                    HOperatorSet.SmoothContoursXld(ho_UnionContours, out ho_BottomLines, 5);
                    ho_BottomEdge.Dispose();
                    HOperatorSet.SelectShapeXld(ho_BottomLines, out ho_BottomEdge, "contour_length", "and", 500, 999999);
                    ho_UnionContours.Dispose();
                    HOperatorSet.UnionCollinearContoursXld(ho_LeftLines, out ho_UnionContours, 500, 50, 35, 0.7, "attr_keep");
                    ho_LeftLines.Dispose();
                    HOperatorSet.SmoothContoursXld(ho_UnionContours, out ho_LeftLines, 5);
                    ho_LeftEdge.Dispose();
                    HOperatorSet.SelectShapeXld(ho_LeftLines, out ho_LeftEdge, "contour_length", "and", 500, 999999);
                    ho_UnionContours.Dispose();
                    HOperatorSet.UnionCollinearContoursXld(ho_RightLines, out ho_UnionContours, 500, 50, 35, 0.7, "attr_keep");
                    ho_RightLines.Dispose();
                    HOperatorSet.SmoothContoursXld(ho_UnionContours, out ho_RightLines, 5);
                    ho_RightEdge.Dispose();
                    HOperatorSet.SelectShapeXld(ho_RightLines, out ho_RightEdge, "contour_length", "and", 500, 999999);
                    // Each edge is trimmed at its ends using length 20, so the rounded start of
                    // each corner is not part of the edge. The clipped object is written to a new
                    // variable first, then the old edge is disposed and replaced, so only one live
                    // object is held per name.
                    hv_ClipLength = 20;
                    HOperatorSet.ClipEndPointsContoursXld(ho_TopEdge, out HObject ho_ClippedTop, "all", hv_ClipLength);
                    ho_TopEdge.Dispose();
                    ho_TopEdge = ho_ClippedTop;
                    HOperatorSet.ClipEndPointsContoursXld(ho_BottomEdge, out HObject ho_ClippedBottom, "all", hv_ClipLength);
                    ho_BottomEdge.Dispose();
                    ho_BottomEdge = ho_ClippedBottom;
                    HOperatorSet.ClipEndPointsContoursXld(ho_LeftEdge, out HObject ho_ClippedLeft, "all", hv_ClipLength);
                    ho_LeftEdge.Dispose();
                    ho_LeftEdge = ho_ClippedLeft;
                    HOperatorSet.ClipEndPointsContoursXld(ho_RightEdge, out HObject ho_ClippedRight, "all", hv_ClipLength);
                    ho_RightEdge.Dispose();
                    ho_RightEdge = ho_ClippedRight;
                    // Reads the point coordinates of each trimmed edge. From here on the corners
                    // are worked out from these tuples, not from the contours.
                    HOperatorSet.GetContourXld(ho_TopEdge, out hv_TopRows, out hv_TopCols);
                    HOperatorSet.GetContourXld(ho_BottomEdge, out hv_BottomRows, out hv_BottomCols);
                    HOperatorSet.GetContourXld(ho_LeftEdge, out hv_LeftRows, out hv_LeftCols);
                    HOperatorSet.GetContourXld(ho_RightEdge, out hv_RightRows, out hv_RightCols);
                    // Makes the point order fixed: top and bottom are reversed when their first
                    // column is larger than their last, and left and right when their first row is
                    // larger than their last. For example, a top edge traced from column 2800 to
                    // column 200 is reversed so that index 0 is its left end. All the index
                    // choices below rely on this: top and bottom run left to right, and left and
                    // right run top to bottom.
                    if ((int)(new HTuple(hv_TopCols.TupleSelect(0).TupleGreater(hv_TopCols.TupleSelect(hv_TopCols.TupleLength() - 1)))) != 0)
                    {
                        HOperatorSet.TupleInverse(hv_TopRows, out hv_TopRows);
                        HOperatorSet.TupleInverse(hv_TopCols, out hv_TopCols);
                    }
                    if ((int)(new HTuple(hv_BottomCols.TupleSelect(0).TupleGreater(hv_BottomCols.TupleSelect(hv_BottomCols.TupleLength() - 1)))) != 0)
                    {
                        HOperatorSet.TupleInverse(hv_BottomRows, out hv_BottomRows);
                        HOperatorSet.TupleInverse(hv_BottomCols, out hv_BottomCols);
                    }
                    if ((int)(new HTuple(hv_LeftRows.TupleSelect(0).TupleGreater(hv_LeftRows.TupleSelect(hv_LeftRows.TupleLength() - 1)))) != 0)
                    {
                        HOperatorSet.TupleInverse(hv_LeftRows, out hv_LeftRows);
                        HOperatorSet.TupleInverse(hv_LeftCols, out hv_LeftCols);
                    }
                    if ((int)(new HTuple(hv_RightRows.TupleSelect(0).TupleGreater(hv_RightRows.TupleSelect(hv_RightRows.TupleLength() - 1)))) != 0)
                    {
                        HOperatorSet.TupleInverse(hv_RightRows, out hv_RightRows);
                        HOperatorSet.TupleInverse(hv_RightCols, out hv_RightCols);
                    }
                    // Around each end point of each edge, a circle of radius hv_Distance1 = 120 is
                    // cut with that same edge. This gives a second point about 120 pixels along
                    // the edge, and together the two points set the edge's direction near that
                    // end. The circles and crosses only mark these points, and ho_Circle5 is
                    // reused for the last four circles.
                    hv_Distance1 = 120;
                    HOperatorSet.IntersectionCircleContourXld(ho_TopEdge, hv_TopRows.TupleSelect(0), hv_TopCols.TupleSelect(0), hv_Distance1, 0, (new HTuple(360)).TupleRad(), "positive", out hv_Intersection1Row, out hv_Intersection1Col);
                    ho_Circle1.Dispose();
                    HOperatorSet.GenCircleContourXld(out ho_Circle1, hv_TopRows.TupleSelect(0), hv_TopCols.TupleSelect(0), hv_Distance1, 0, 6.28318, "positive", 1);
                    ho_Cross1.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross1, hv_Intersection1Row, hv_Intersection1Col, 36, (new HTuple(45)).TupleRad());
                    HOperatorSet.IntersectionCircleContourXld(ho_TopEdge, hv_TopRows.TupleSelect(hv_TopRows.TupleLength() - 1), hv_TopCols.TupleSelect(hv_TopCols.TupleLength() - 1), hv_Distance1, 0, (new HTuple(360)).TupleRad(), "positive", out hv_Intersection2Row, out hv_Intersection2Col);
                    ho_Circle2.Dispose();
                    HOperatorSet.GenCircleContourXld(out ho_Circle2, hv_TopRows.TupleSelect(hv_TopRows.TupleLength() - 1), hv_TopCols.TupleSelect(hv_TopCols.TupleLength() - 1), hv_Distance1, 0, 6.28318, "positive", 1);
                    ho_Cross2.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross2, hv_Intersection2Row, hv_Intersection2Col, 36, (new HTuple(45)).TupleRad());
                    HOperatorSet.IntersectionCircleContourXld(ho_BottomEdge, hv_BottomRows.TupleSelect(0), hv_BottomCols.TupleSelect(0), hv_Distance1, 0, (new HTuple(360)).TupleRad(), "positive", out hv_Intersection3Row, out hv_Intersection3Col);
                    ho_Circle3.Dispose();
                    HOperatorSet.GenCircleContourXld(out ho_Circle3, hv_BottomRows.TupleSelect(0), hv_BottomCols.TupleSelect(0), hv_Distance1, 0, 6.28318, "positive", 1);
                    ho_Cross3.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross3, hv_Intersection3Row, hv_Intersection3Col, 36, (new HTuple(45)).TupleRad());
                    HOperatorSet.IntersectionCircleContourXld(ho_BottomEdge, hv_BottomRows.TupleSelect(hv_BottomRows.TupleLength() - 1), hv_BottomCols.TupleSelect(hv_BottomCols.TupleLength() - 1), hv_Distance1, 0, (new HTuple(360)).TupleRad(), "positive", out hv_Intersection4Row, out hv_Intersection4Col);
                    ho_Circle4.Dispose();
                    HOperatorSet.GenCircleContourXld(out ho_Circle4, hv_BottomRows.TupleSelect(hv_BottomRows.TupleLength() - 1), hv_BottomCols.TupleSelect(hv_BottomCols.TupleLength() - 1), hv_Distance1, 0, 6.28318, "positive", 1);
                    ho_Cross4.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross4, hv_Intersection4Row, hv_Intersection4Col, 36, (new HTuple(45)).TupleRad());
                    // Along the left and right edges the second points are stored as hv_Cross1 to
                    // hv_Cross4: 1 and 2 are the top and bottom ends of the left edge, and 3 and 4
                    // the top and bottom ends of the right edge.
                    HOperatorSet.IntersectionCircleContourXld(ho_LeftEdge, hv_LeftRows.TupleSelect(0), hv_LeftCols.TupleSelect(0), hv_Distance1, 0, (new HTuple(360)).TupleRad(), "positive", out hv_Cross1Row, out hv_Cross1Col);
                    ho_Circle5.Dispose();
                    HOperatorSet.GenCircleContourXld(out ho_Circle5, hv_LeftRows.TupleSelect(0), hv_LeftCols.TupleSelect(0), hv_Distance1, 0, 6.28318, "positive", 1);
                    ho_Cross5.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross5, hv_Cross1Row, hv_Cross1Col, 36, (new HTuple(45)).TupleRad());
                    HOperatorSet.IntersectionCircleContourXld(ho_LeftEdge, hv_LeftRows.TupleSelect(hv_LeftRows.TupleLength() - 1), hv_LeftCols.TupleSelect(hv_LeftCols.TupleLength() - 1), hv_Distance1, 0, (new HTuple(360)).TupleRad(), "positive", out hv_Cross2Row, out hv_Cross2Col);
                    ho_Circle5.Dispose();
                    HOperatorSet.GenCircleContourXld(out ho_Circle5, hv_LeftRows.TupleSelect(hv_LeftRows.TupleLength() - 1), hv_LeftCols.TupleSelect(hv_LeftCols.TupleLength() - 1), hv_Distance1, 0, 6.28318, "positive", 1);
                    ho_Cross6.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross6, hv_Cross2Row, hv_Cross2Col, 36, (new HTuple(45)).TupleRad());
                    HOperatorSet.IntersectionCircleContourXld(ho_RightEdge, hv_RightRows.TupleSelect(0), hv_RightCols.TupleSelect(0), hv_Distance1, 0, (new HTuple(360)).TupleRad(), "positive", out hv_Cross3Row, out hv_Cross3Col);
                    ho_Circle5.Dispose();
                    HOperatorSet.GenCircleContourXld(out ho_Circle5, hv_RightRows.TupleSelect(0), hv_RightCols.TupleSelect(0), hv_Distance1, 0, 6.28318, "positive", 1);
                    ho_Cross7.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross7, hv_Cross3Row, hv_Cross3Col, 36, (new HTuple(45)).TupleRad());
                    HOperatorSet.IntersectionCircleContourXld(ho_RightEdge, hv_RightRows.TupleSelect(hv_RightRows.TupleLength() - 1), hv_RightCols.TupleSelect(hv_RightCols.TupleLength() - 1), hv_Distance1, 0, (new HTuple(360)).TupleRad(), "positive", out hv_Cross4Row, out hv_Cross4Col);
                    ho_Circle5.Dispose();
                    HOperatorSet.GenCircleContourXld(out ho_Circle5, hv_RightRows.TupleSelect(hv_RightRows.TupleLength() - 1), hv_RightCols.TupleSelect(hv_RightCols.TupleLength() - 1), hv_Distance1, 0, 6.28318, "positive", 1);
                    ho_Cross8.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross8, hv_Cross4Row, hv_Cross4Col, 36, (new HTuple(45)).TupleRad());
                    // A circle can cut the edge more than once. In that case only the first
                    // returned point is kept for each of the eight direction points, so that each
                    // line below is defined by exactly two points.
                    if ((int)(new HTuple((new HTuple(hv_Intersection1Row.TupleLength()))
                        .TupleGreater(1))) != 0)
                    {
                        hv_Intersection1Row = hv_Intersection1Row.TupleSelect(0);
                        hv_Intersection1Col = hv_Intersection1Col.TupleSelect(0);
                    }
                    if ((int)(new HTuple((new HTuple(hv_Intersection2Row.TupleLength()))
                        .TupleGreater(1))) != 0)
                    {
                        hv_Intersection2Row = hv_Intersection2Row.TupleSelect(0);
                        hv_Intersection2Col = hv_Intersection2Col.TupleSelect(0);
                    }
                    if ((int)(new HTuple((new HTuple(hv_Intersection3Row.TupleLength()))
                        .TupleGreater(1))) != 0)
                    {
                        hv_Intersection3Row = hv_Intersection3Row.TupleSelect(0);
                        hv_Intersection3Col = hv_Intersection3Col.TupleSelect(0);
                    }
                    if ((int)(new HTuple((new HTuple(hv_Intersection4Row.TupleLength()))
                        .TupleGreater(1))) != 0)
                    {
                        hv_Intersection4Row = hv_Intersection4Row.TupleSelect(0);
                        hv_Intersection4Col = hv_Intersection4Col.TupleSelect(0);
                    }
                    if ((int)(new HTuple((new HTuple(hv_Cross1Row.TupleLength()))
                        .TupleGreater(1))) != 0)
                    {
                        hv_Cross1Row = hv_Cross1Row.TupleSelect(0);
                        hv_Cross1Col = hv_Cross1Col.TupleSelect(0);
                    }
                    if ((int)(new HTuple((new HTuple(hv_Cross2Row.TupleLength()))
                        .TupleGreater(1))) != 0)
                    {
                        hv_Cross2Row = hv_Cross2Row.TupleSelect(0);
                        hv_Cross2Col = hv_Cross2Col.TupleSelect(0);
                    }
                    if ((int)(new HTuple((new HTuple(hv_Cross3Row.TupleLength()))
                        .TupleGreater(1))) != 0)
                    {
                        hv_Cross3Row = hv_Cross3Row.TupleSelect(0);
                        hv_Cross3Col = hv_Cross3Col.TupleSelect(0);
                    }
                    if ((int)(new HTuple((new HTuple(hv_Cross4Row.TupleLength()))
                        .TupleGreater(1))) != 0)
                    {
                        hv_Cross4Row = hv_Cross4Row.TupleSelect(0);
                        hv_Cross4Col = hv_Cross4Col.TupleSelect(0);
                    }
                    // hv_RadiusCorrect moves each end point half a pixel toward the inside: top
                    // rows +0.5, bottom rows −0.5, left columns +0.5 and right columns −0.5, as
                    // applied in the line intersections below.
                    hv_RadiusCorrect = 0.5;
                    if (HDevWindowStack.IsOpen())
                    {
                        HOperatorSet.SetColor(HDevWindowStack.GetActive(), "red");
                    }
                    // These two line regions show the top-left direction segments of the top and
                    // left edges.
                    ho_RegionLine1.Dispose();
                    HOperatorSet.GenRegionLine(out ho_RegionLine1, hv_TopRows.TupleSelect(0) + hv_RadiusCorrect, hv_TopCols.TupleSelect(0), hv_Intersection1Row, hv_Intersection1Col);
                    ho_RegionLine2.Dispose();
                    HOperatorSet.GenRegionLine(out ho_RegionLine2, hv_LeftRows.TupleSelect(0), hv_LeftCols.TupleSelect(0) + hv_RadiusCorrect, hv_Cross1Row, hv_Cross1Col);
                    // The top-left corner is where the extended top-edge line, from its left end
                    // toward Intersection1, meets the extended left-edge line, from its top end
                    // toward Cross1. Because both are treated as infinite lines, the corner is
                    // found even though the trimmed edges stop short of it. The same pattern gives
                    // TR in hv_IntersectionRow1, BL in hv_IntersectionRow2 and BR in
                    // hv_IntersectionRow3; hv_IsOverlapping is overwritten by each call.
                    HOperatorSet.IntersectionLines(hv_TopRows.TupleSelect(0) + hv_RadiusCorrect, hv_TopCols.TupleSelect(0), hv_Intersection1Row, hv_Intersection1Col, hv_LeftRows.TupleSelect(0), hv_LeftCols.TupleSelect(0) + hv_RadiusCorrect, hv_Cross1Row, hv_Cross1Col, out hv_IntersectionRow, out hv_IntersectionCol, out hv_IsOverlapping);
                    ho_CrossCorner.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossCorner, hv_IntersectionRow, hv_IntersectionCol, 36, 0.785398);
                    HOperatorSet.IntersectionLines(hv_TopRows.TupleSelect(hv_TopRows.TupleLength() - 1) + hv_RadiusCorrect, hv_TopCols.TupleSelect(hv_TopCols.TupleLength() - 1), hv_Intersection2Row, hv_Intersection2Col, hv_RightRows.TupleSelect(0), hv_RightCols.TupleSelect(0) - hv_RadiusCorrect, hv_Cross3Row, hv_Cross3Col, out hv_IntersectionRow1, out hv_IntersectionCol1, out hv_IsOverlapping);
                    ho_CrossCornerTR.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossCornerTR, hv_IntersectionRow1, hv_IntersectionCol1, 36, 0.785398);
                    HOperatorSet.IntersectionLines(hv_BottomRows.TupleSelect(0) - hv_RadiusCorrect, hv_BottomCols.TupleSelect(0), hv_Intersection3Row, hv_Intersection3Col, hv_LeftRows.TupleSelect(hv_LeftRows.TupleLength() - 1), hv_LeftCols.TupleSelect(hv_LeftCols.TupleLength() - 1) + hv_RadiusCorrect, hv_Cross2Row, hv_Cross2Col, out hv_IntersectionRow2, out hv_IntersectionCol2, out hv_IsOverlapping);
                    ho_CrossCornerBL.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossCornerBL, hv_IntersectionRow2, hv_IntersectionCol2, 36, 0.785398);
                    HOperatorSet.IntersectionLines(hv_BottomRows.TupleSelect(hv_BottomRows.TupleLength() - 1) - hv_RadiusCorrect, hv_BottomCols.TupleSelect(hv_BottomCols.TupleLength() - 1), hv_Intersection4Row, hv_Intersection4Col, hv_RightRows.TupleSelect(hv_RightRows.TupleLength() - 1), hv_RightCols.TupleSelect(hv_RightCols.TupleLength() - 1) - hv_RadiusCorrect, hv_Cross4Row, hv_Cross4Col, out hv_IntersectionRow3, out hv_IntersectionCol3, out hv_IsOverlapping);
                    ho_CrossCornerBR.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossCornerBR, hv_IntersectionRow3, hv_IntersectionCol3, 36, 0.785398);
                    ho_CrossBottom.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossBottom, hv_Intersection3Row, hv_Intersection3Col, 6, 0.785398);
                    // GenRectangle2 takes half lengths, so 200, 200 gives an axis-aligned 400 by
                    // 400 square centred on the BL corner. Inside it, the part not in the grey
                    // range 128 to 255 is kept in ho_RegionDifference.
                    ho_RectangleCheck.Dispose();
                    HOperatorSet.GenRectangle2(out ho_RectangleCheck, hv_IntersectionRow2, hv_IntersectionCol2, 0, 200, 200);
                    ho_ImageReducedCheck.Dispose();
                    HOperatorSet.ReduceDomain(this.ExpGetGlobalVar_glo_ImageCorrect(), ho_RectangleCheck, out ho_ImageReducedCheck);
                    ho_RegionLight.Dispose();
                    HOperatorSet.Threshold(ho_ImageReducedCheck, out ho_RegionLight, 128, 255);
                    ho_RegionDifference.Dispose();
                    HOperatorSet.Difference(ho_RectangleCheck, ho_RegionLight, out ho_RegionDifference);
                    // The outer end points of each edge tuple are replaced by the intersected
                    // corners: top becomes TL to TR, bottom BL to BR, left TL to BL and right TR
                    // to BR. Setting an existing index replaces that element, so the tuple lengths
                    // stay the same. The null checks only create a tuple when none exists.
                    if (hv_TopRows == null)
                        hv_TopRows = new HTuple();
                    hv_TopRows[0] = hv_IntersectionRow;
                    if (hv_TopCols == null)
                        hv_TopCols = new HTuple();
                    hv_TopCols[0] = hv_IntersectionCol;
                    if (hv_TopRows == null)
                        hv_TopRows = new HTuple();
                    hv_TopRows[hv_TopRows.TupleLength() - 1] = hv_IntersectionRow1;
                    if (hv_TopCols == null)
                        hv_TopCols = new HTuple();
                    hv_TopCols[hv_TopCols.TupleLength() - 1] = hv_IntersectionCol1;
                    if (hv_BottomRows == null)
                        hv_BottomRows = new HTuple();
                    hv_BottomRows[0] = hv_IntersectionRow2;
                    if (hv_BottomCols == null)
                        hv_BottomCols = new HTuple();
                    hv_BottomCols[0] = hv_IntersectionCol2;
                    if (hv_BottomRows == null)
                        hv_BottomRows = new HTuple();
                    hv_BottomRows[hv_BottomRows.TupleLength() - 1] = hv_IntersectionRow3;
                    if (hv_BottomCols == null)
                        hv_BottomCols = new HTuple();
                    hv_BottomCols[hv_BottomCols.TupleLength() - 1] = hv_IntersectionCol3;
                    if (hv_LeftRows == null)
                        hv_LeftRows = new HTuple();
                    hv_LeftRows[0] = hv_IntersectionRow;
                    if (hv_LeftCols == null)
                        hv_LeftCols = new HTuple();
                    hv_LeftCols[0] = hv_IntersectionCol;
                    if (hv_LeftRows == null)
                        hv_LeftRows = new HTuple();
                    hv_LeftRows[hv_LeftRows.TupleLength() - 1] = hv_IntersectionRow2;
                    if (hv_LeftCols == null)
                        hv_LeftCols = new HTuple();
                    hv_LeftCols[hv_LeftCols.TupleLength() - 1] = hv_IntersectionCol2;
                    if (hv_RightRows == null)
                        hv_RightRows = new HTuple();
                    hv_RightRows[0] = hv_IntersectionRow1;
                    if (hv_RightCols == null)
                        hv_RightCols = new HTuple();
                    hv_RightCols[0] = hv_IntersectionCol1;
                    if (hv_RightRows == null)
                        hv_RightRows = new HTuple();
                    hv_RightRows[hv_RightRows.TupleLength() - 1] = hv_IntersectionRow3;
                    if (hv_RightCols == null)
                        hv_RightCols = new HTuple();
                    hv_RightCols[hv_RightCols.TupleLength() - 1] = hv_IntersectionCol3;
                    // Reversing bottom and left makes the four tuples form a clockwise chain: top
                    // TL to TR, right TR to BR, bottom BR to BL, left BL to TL. After this, bottom
                    // index 0 is BR and its last is BL, and left index 0 is BL and its last is TL,
                    // which the corner updates below depend on.
                    HOperatorSet.TupleInverse(hv_BottomRows, out hv_BottomRows);
                    HOperatorSet.TupleInverse(hv_BottomCols, out hv_BottomCols);
                    HOperatorSet.TupleInverse(hv_LeftRows, out hv_LeftRows);
                    HOperatorSet.TupleInverse(hv_LeftCols, out hv_LeftCols);
                    // The drawing color is set only when an HDevelop window is open. Without one,
                    // this step is skipped and nothing else depends on it.
                    if (HDevWindowStack.IsOpen())
                    {
                        HOperatorSet.SetColored(HDevWindowStack.GetActive(), 12);
                    }
                    // Copies each edge's two corners into a separate pair: TopEnd (TL, TR),
                    // RightEnd (TR, BR), BottomEnd (BR, BL) and LeftEnd (BL, TL). These pairs stay
                    // fixed while the edge tuples are updated later, so every corner search is
                    // intersected with the straight line through the rough corners of that edge.
                    // ho_CrossEnd is disposed and remade for each mark.
                    hv_TopEndRows = new HTuple();
                    hv_TopEndRows = hv_TopEndRows.TupleConcat(hv_TopRows.TupleSelect(0));
                    hv_TopEndRows = hv_TopEndRows.TupleConcat(hv_TopRows.TupleSelect(hv_TopRows.TupleLength() - 1));
                    hv_TopEndCols = new HTuple();
                    hv_TopEndCols = hv_TopEndCols.TupleConcat(hv_TopCols.TupleSelect(0));
                    hv_TopEndCols = hv_TopEndCols.TupleConcat(hv_TopCols.TupleSelect(hv_TopCols.TupleLength() - 1));
                    ho_CrossEnd.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossEnd, hv_TopEndRows.TupleSelect(0), hv_TopEndCols.TupleSelect(0), 26, 0.785398);
                    ho_CrossEnd.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossEnd, hv_TopEndRows.TupleSelect(1), hv_TopEndCols.TupleSelect(1), 26, 0.785398);
                    hv_RightEndRows = new HTuple();
                    hv_RightEndRows = hv_RightEndRows.TupleConcat(hv_RightRows.TupleSelect(0));
                    hv_RightEndRows = hv_RightEndRows.TupleConcat(hv_RightRows.TupleSelect(hv_RightRows.TupleLength() - 1));
                    hv_RightEndCols = new HTuple();
                    hv_RightEndCols = hv_RightEndCols.TupleConcat(hv_RightCols.TupleSelect(0));
                    hv_RightEndCols = hv_RightEndCols.TupleConcat(hv_RightCols.TupleSelect(hv_RightCols.TupleLength() - 1));
                    ho_CrossEnd.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossEnd, hv_RightEndRows.TupleSelect(0), hv_RightEndCols.TupleSelect(0), 26, 0.785398);
                    ho_CrossEnd.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossEnd, hv_RightEndRows.TupleSelect(1), hv_RightEndCols.TupleSelect(1), 26, 0.785398);
                    hv_BottomEndRows = new HTuple();
                    hv_BottomEndRows = hv_BottomEndRows.TupleConcat(hv_BottomRows.TupleSelect(0));
                    hv_BottomEndRows = hv_BottomEndRows.TupleConcat(hv_BottomRows.TupleSelect(hv_BottomRows.TupleLength() - 1));
                    hv_BottomEndCols = new HTuple();
                    hv_BottomEndCols = hv_BottomEndCols.TupleConcat(hv_BottomCols.TupleSelect(0));
                    hv_BottomEndCols = hv_BottomEndCols.TupleConcat(hv_BottomCols.TupleSelect(hv_BottomCols.TupleLength() - 1));
                    ho_CrossEnd.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossEnd, hv_BottomEndRows.TupleSelect(0), hv_BottomEndCols.TupleSelect(0), 26, 0.785398);
                    ho_CrossEnd.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossEnd, hv_BottomEndRows.TupleSelect(1), hv_BottomEndCols.TupleSelect(1), 26, 0.785398);
                    hv_LeftEndRows = new HTuple();
                    hv_LeftEndRows = hv_LeftEndRows.TupleConcat(hv_LeftRows.TupleSelect(0));
                    hv_LeftEndRows = hv_LeftEndRows.TupleConcat(hv_LeftRows.TupleSelect(hv_LeftRows.TupleLength() - 1));
                    hv_LeftEndCols = new HTuple();
                    hv_LeftEndCols = hv_LeftEndCols.TupleConcat(hv_LeftCols.TupleSelect(0));
                    hv_LeftEndCols = hv_LeftEndCols.TupleConcat(hv_LeftCols.TupleSelect(hv_LeftCols.TupleLength() - 1));
                    ho_CrossEnd.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossEnd, hv_LeftEndRows.TupleSelect(0), hv_LeftEndCols.TupleSelect(0), 26, 0.785398);
                    ho_CrossEnd.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossEnd, hv_LeftEndRows.TupleSelect(1), hv_LeftEndCols.TupleSelect(1), 26, 0.785398);
                    // The top and left polygons pass through every edge point, with the rough
                    // corners as their ends. The corner chords below are cut from these polygons.
                    ho_TopPolygon.Dispose();
                    HOperatorSet.GenContourPolygonXld(out ho_TopPolygon, hv_TopRows, hv_TopCols);
                    ho_LeftPolygon.Dispose();
                    HOperatorSet.GenContourPolygonXld(out ho_LeftPolygon, hv_LeftRows, hv_LeftCols);
                    // hv_IntersectionRow still holds the rough TL corner here and must be read
                    // before the FindLine result overwrites it. A circle of radius CornerLenH + 5
                    // around the corner, cut with the top polygon, gives the top point (Row1,
                    // Column1); CornerLenV on the left polygon gives the left point (Row2,
                    // Column2). With both lengths at 40, these points are about 45 pixels right of
                    // the corner and 40 pixels below it.
                    HOperatorSet.IntersectionCircleContourXld(ho_TopPolygon, hv_IntersectionRow, hv_IntersectionCol, this.ExpGetGlobalVar_alg_Broken_CornerLenH() + 5, 0, (new HTuple(360)).TupleRad(), "positive", out hv_Row1, out hv_Column1);
                    ho_Cross2.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross2, hv_Row1, hv_Column1, 100, 0.785398);
                    HOperatorSet.IntersectionCircleContourXld(ho_LeftPolygon, hv_IntersectionRow, hv_IntersectionCol, this.ExpGetGlobalVar_alg_Broken_CornerLenV(), 0, (new HTuple(360)).TupleRad(), "positive", out hv_Row2, out hv_Column2);
                    ho_Cross2.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_Cross2, hv_Row2, hv_Column2, 100, 0.785398);
                    // The chord from the top point to the left point cuts across the corner.
                    // SmallestRectangle2 of this line region gives its centre and angle.
                    ho_RegionLineTL.Dispose();
                    HOperatorSet.GenRegionLine(out ho_RegionLineTL, hv_Row1, hv_Column1, hv_Row2, hv_Column2);
                    // hv_RowCenter and hv_ColCenter are the chord's midpoint, the mean of its two
                    // end points.
                    hv_RowCenter = (hv_Row1 + hv_Row2) / 2;
                    hv_ColCenter = (hv_Column1 + hv_Column2) / 2;
                    ho_RegionLineTL.Dispose();
                    HOperatorSet.GenRegionLine(out ho_RegionLineTL, hv_Row1, hv_Column1, hv_Row2, hv_Column2);
                    HOperatorSet.SmallestRectangle2(ho_RegionLineTL, out hv_Rect1CenterRow, out hv_Rect1CenterCol, out hv_Rect1Phi, out hv_Rect1Length1, out hv_Rect1Length2);
                    ho_RectangleTL.Dispose();
                    // The search box sits at the chord's centre, turned to its angle, with half
                    // lengths 100, which makes it 200 by 200.
                    HOperatorSet.GenRectangle2(out ho_RectangleTL, hv_Rect1CenterRow, hv_Rect1CenterCol, hv_Rect1Phi, 100, 100);
                    // The TL search box is passed to AT_AddExecRegion with the step name, labels
                    // and the color red. The same call follows each of the other three corner
                    // boxes.
                    AT_AddExecRegion(ho_RectangleTL, "m465_find_corner_TL_stander_1", "sar_measunit_black_block", "带框测量-黑色块状", "red", 0, "22d56f21-d3ae-4480-92d2-68ab07ecea81");
                    ho_ImageReducedTL.Dispose();
                    // The corrected image is cut to the box so that the line search only sees
                    // pixels near this corner.
                    HOperatorSet.ReduceDomain(this.ExpGetGlobalVar_glo_ImageCorrect(), ho_RectangleTL, out ho_ImageReducedTL);
                    // hv_SearchLength = 20 is shared by all four FindLine calls.
                    hv_SearchLength = 20;
                    ho_LineTL.Dispose();
                    // FindLine runs along the chord from the left point to the top point. Its six
                    // outputs, hv_Row to hv_Deviation, are shared by all four corners, so each
                    // corner's intersections must use them before the next FindLine call replaces
                    // them.
                    this.FindLine(ho_ImageReducedTL, out ho_LineTL, hv_Row2, hv_Column2, hv_Row1, hv_Column1, 90, "light_dark", "strongest", hv_SearchLength, 20,
                        "size_deviation", out hv_Row, out hv_Column, out hv_Phi, out hv_Length1, out hv_Length2, out hv_Deviation);
                    // IntersectionLines takes two points per line. The first line is the fixed
                    // TopEnd pair. The second takes hv_Phi, hv_Length1, hv_Length2 and
                    // hv_Deviation as its row1, column1, row2 and column2. The result overwrites
                    // hv_IntersectionRow.
                    HOperatorSet.IntersectionLines(hv_TopEndRows.TupleSelect(0), hv_TopEndCols.TupleSelect(0), hv_TopEndRows.TupleSelect(1), hv_TopEndCols.TupleSelect(1), hv_Phi, hv_Length1, hv_Length2, hv_Deviation, out hv_IntersectionRow, out hv_IntersectionCol, out hv_IsOverlapping);
                    ho_CrossCorner.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossCorner, hv_IntersectionRow, hv_IntersectionCol, 36, (new HTuple(45)).TupleRad());
                    // The new point replaces the TL end of the top tuple only when an intersection
                    // was returned. With an empty result, the rough corner stays.
                    if ((int)(new HTuple((new HTuple(hv_IntersectionRow.TupleLength()))
                        .TupleNotEqual(0))) != 0)
                    {
                        if (hv_TopRows == null)
                            hv_TopRows = new HTuple();
                        hv_TopRows[0] = hv_IntersectionRow;
                        if (hv_TopCols == null)
                            hv_TopCols = new HTuple();
                        hv_TopCols[0] = hv_IntersectionCol;
                    }
                    // The same second line is intersected with the fixed LeftEnd pair. A non-empty
                    // result replaces the last left entry, which after the reversal is the TL end.
                    // The column index is taken from the row tuple's length, and the two tuples
                    // always have equal length.
                    HOperatorSet.IntersectionLines(hv_LeftEndRows.TupleSelect(0), hv_LeftEndCols.TupleSelect(0), hv_LeftEndRows.TupleSelect(1), hv_LeftEndCols.TupleSelect(1), hv_Phi, hv_Length1, hv_Length2, hv_Deviation, out hv_RowTL, out hv_ColTL, out hv_IsOverlapping);
                    ho_CrossCorner.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossCorner, hv_RowTL, hv_ColTL, 36, (new HTuple(45)).TupleRad());
                    if ((int)(new HTuple((new HTuple(hv_RowTL.TupleLength()))
                        .TupleNotEqual(0))) != 0)
                    {
                        if (hv_LeftRows == null)
                            hv_LeftRows = new HTuple();
                        hv_LeftRows[hv_LeftRows.TupleLength() - 1] = hv_RowTL;
                        if (hv_LeftCols == null)
                            hv_LeftCols = new HTuple();
                        hv_LeftCols[hv_LeftRows.TupleLength() - 1] = hv_ColTL;
                    }
                    // CornerTL is a two-point contour from the new top-edge point to the new
                    // left-edge point, so its first point lies on the top edge. It is passed to
                    // the setter and later read back for its length and for the outline.
                    HOperatorSet.GenContourPolygonXld(out ho_CornerTL, hv_TopRows.TupleSelect(0).TupleConcat(hv_LeftRows.TupleSelect(hv_LeftRows.TupleLength() - 1)), hv_TopCols.TupleSelect(0).TupleConcat(hv_LeftCols.TupleSelect(hv_LeftCols.TupleLength() - 1)));
                    ExpSetGlobalVar_glo_CornerTL(ho_CornerTL);
                    ho_RightPolygon.Dispose();
                    // The right polygon runs from TR to BR through all right-edge points.
                    HOperatorSet.GenContourPolygonXld(out ho_RightPolygon, hv_RightRows, hv_RightCols);
                    // hv_IntersectionRow1 still holds the rough TR corner here. Unlike at TL, the
                    // radius on the top polygon is CornerLenH with no +5, and CornerLenV is used
                    // on the right polygon. This gives the top point (Num_Row1) and the right
                    // point (Num_Row2).
                    HOperatorSet.IntersectionCircleContourXld(ho_TopPolygon, hv_IntersectionRow1, hv_IntersectionCol1, this.ExpGetGlobalVar_alg_Broken_CornerLenH(), 0, (new HTuple(360)).TupleRad(), "positive", out hv_Num_Row1, out hv_Num_Column1);
                    HOperatorSet.IntersectionCircleContourXld(ho_RightPolygon, hv_IntersectionRow1, hv_IntersectionCol1, this.ExpGetGlobalVar_alg_Broken_CornerLenV(), 0, (new HTuple(360)).TupleRad(), "positive", out hv_Num_Row2, out hv_Num_Column2);
                    ho_RegionLineTR.Dispose();
                    HOperatorSet.GenRegionLine(out ho_RegionLineTR, hv_Num_Row1, hv_Num_Column1, hv_Num_Row2, hv_Num_Column2);
                    // SmallestRectangle2 of the TR chord gives the centre and angle that the final
                    // TR box uses.
                    HOperatorSet.SmallestRectangle2(ho_RegionLineTR, out hv_Num_CenterRow, out hv_Num_CenterCol, out hv_Num_Phi, out hv_Num_Length1, out hv_Num_Length2);
                    hv_RowCenter = (hv_Num_Row1 + hv_Num_Row2) / 2;
                    hv_ColCenter = (hv_Num_Column1 + hv_Num_Column2) / 2;
                    ho_RectangleTR.Dispose();
                    HOperatorSet.GenRectangle2(out ho_RectangleTR, hv_RowCenter, hv_ColCenter, (new HTuple(35)).TupleRad(), 60, 150);
                    ho_RectangleTR.Dispose();
                    // This is the box that is used for TR: centred on the chord, turned to its
                    // angle, and 200 by 200. It replaces the rectangle made just before it.
                    HOperatorSet.GenRectangle2(out ho_RectangleTR, hv_Num_CenterRow, hv_Num_CenterCol, hv_Num_Phi, 100, 100);
                    AT_AddExecRegion(ho_RectangleTR, "m465_find_corner_TL_stander_1", "sar_measunit_black_block", "带框测量-黑色块状", "red", 0, "cde1e371-f731-4cdb-880d-eb11589b739f");
                    ho_ImageReducedTR.Dispose();
                    HOperatorSet.ReduceDomain(this.ExpGetGlobalVar_glo_ImageCorrect(), ho_RectangleTR, out ho_ImageReducedTR);
                    ho_LineTR.Dispose();
                    // The search runs from the top point to the right point. This keeps the
                    // clockwise direction used at TL, where it ran from the left point to the top
                    // point.
                    this.FindLine(ho_ImageReducedTR, out ho_LineTR, hv_Num_Row1, hv_Num_Column1, hv_Num_Row2, hv_Num_Column2, 90, "light_dark", "strongest", hv_SearchLength, 20,
                        "size_deviation", out hv_Row, out hv_Column, out hv_Phi, out hv_Length1, out hv_Length2, out hv_Deviation);
                    // The intersection with the fixed TopEnd line overwrites hv_IntersectionRow1.
                    // When it is non-empty, it becomes the last, TR-end entry of the top tuple.
                    HOperatorSet.IntersectionLines(hv_TopEndRows.TupleSelect(0), hv_TopEndCols.TupleSelect(0), hv_TopEndRows.TupleSelect(1), hv_TopEndCols.TupleSelect(1), hv_Phi, hv_Length1, hv_Length2, hv_Deviation, out hv_IntersectionRow1, out hv_IntersectionCol1, out hv_IsOverlapping);
                    ho_CrossCorner.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossCorner, hv_IntersectionRow1, hv_IntersectionCol1, 36, (new HTuple(45)).TupleRad());
                    if ((int)(new HTuple((new HTuple(hv_IntersectionRow1.TupleLength()))
                        .TupleNotEqual(0))) != 0)
                    {
                        if (hv_TopRows == null)
                            hv_TopRows = new HTuple();
                        hv_TopRows[hv_TopRows.TupleLength() - 1] = hv_IntersectionRow1;
                        if (hv_TopCols == null)
                            hv_TopCols = new HTuple();
                        hv_TopCols[hv_TopCols.TupleLength() - 1] = hv_IntersectionCol1;
                    }
                    // The intersection with the fixed RightEnd line gives the new TR point on the
                    // right edge. When non-empty, it replaces right index 0.
                    HOperatorSet.IntersectionLines(hv_RightEndRows.TupleSelect(0), hv_RightEndCols.TupleSelect(0), hv_RightEndRows.TupleSelect(1), hv_RightEndCols.TupleSelect(1), hv_Phi, hv_Length1, hv_Length2, hv_Deviation, out hv_RowTR, out hv_ColTR, out hv_IsOverlapping);
                    ho_CrossCorner.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossCorner, hv_RowTR, hv_ColTR, 36, (new HTuple(45)).TupleRad());
                    if ((int)(new HTuple((new HTuple(hv_RowTR.TupleLength()))
                        .TupleNotEqual(0))) != 0)
                    {
                        if (hv_RightRows == null)
                            hv_RightRows = new HTuple();
                        hv_RightRows[0] = hv_RowTR;
                        if (hv_RightCols == null)
                            hv_RightCols = new HTuple();
                        hv_RightCols[0] = hv_ColTR;
                    }
                    // CornerTR runs from the last top point to the first right point, so its first
                    // point is on the top edge.
                    HOperatorSet.GenContourPolygonXld(out ho_CornerTR, hv_TopRows.TupleSelect(hv_TopRows.TupleLength() - 1).TupleConcat(hv_RightRows.TupleSelect(0)), hv_TopCols.TupleSelect(hv_TopCols.TupleLength() - 1).TupleConcat(hv_RightCols.TupleSelect(0)));
                    ExpSetGlobalVar_glo_CornerTR(ho_CornerTR);
                    ho_BottomPolygon.Dispose();
                    // The bottom polygon runs from BR to BL, because the bottom tuple was
                    // reversed.
                    HOperatorSet.GenContourPolygonXld(out ho_BottomPolygon, hv_BottomRows, hv_BottomCols);
                    // At the bottom-left corner the circle on the left edge uses CornerLenV and
                    // the one on the bottom edge CornerLenH, as at the top corners.
                    HOperatorSet.IntersectionCircleContourXld(ho_LeftPolygon, hv_IntersectionRow2, hv_IntersectionCol2, this.ExpGetGlobalVar_alg_Broken_CornerLenV(), 0, (new HTuple(360)).TupleRad(), "positive", out hv_Row11, out hv_Column11);
                    HOperatorSet.IntersectionCircleContourXld(ho_BottomPolygon, hv_IntersectionRow2, hv_IntersectionCol2, this.ExpGetGlobalVar_alg_Broken_CornerLenH(), 0, (new HTuple(360)).TupleRad(), "positive", out hv_Row21, out hv_Column21);
                    ho_RegionLineBL.Dispose();
                    // The left point is moved 40 px to the left and the bottom point 40 px down.
                    // These offsets apply both to the box and to the line passed to FindLine,
                    // which runs from the bottom point to the left one, the same way round the
                    // wafer as at the other corners.
                    HOperatorSet.GenRegionLine(out ho_RegionLineBL, hv_Row11, hv_Column11 - 40, hv_Row21 + 40, hv_Column21);
                    // The box for BL is built from the shifted chord, so its centre and angle
                    // include the 40-pixel offsets. Its half lengths of 100 again make it 200 by
                    // 200.
                    HOperatorSet.SmallestRectangle2(ho_RegionLineBL, out hv_Rect3CenterRow, out hv_Rect3CenterCol, out hv_Rect3Phi, out hv_Rect3Length1, out hv_Rect3Length2);
                    ho_RectangleBL.Dispose();
                    HOperatorSet.GenRectangle2(out ho_RectangleBL, hv_Rect3CenterRow, hv_Rect3CenterCol, hv_Rect3Phi, 100, 100);
                    AT_AddExecRegion(ho_RectangleBL, "m465_find_corner_TL_stander_1", "sar_measunit_black_block", "带框测量-黑色块状", "red", 0, "5c85c8e2-0102-41bb-8b31-65db278f6ff8");
                    ho_ImageReducedBL.Dispose();
                    HOperatorSet.ReduceDomain(this.ExpGetGlobalVar_glo_ImageCorrect(), ho_RectangleBL, out ho_ImageReducedBL);
                    ho_LineBL.Dispose();
                    this.FindLine(ho_ImageReducedBL, out ho_LineBL, hv_Row21 + 40, hv_Column21, hv_Row11, hv_Column11 - 40, 90, "light_dark", "strongest", hv_SearchLength, 20,
                        "size_deviation", out hv_Row, out hv_Column, out hv_Phi, out hv_Length1, out hv_Length2, out hv_Deviation);
                    // hv_IntersectionRow2 is read as the circle centre above before this call
                    // overwrites it with the point on the fixed BottomEnd line. A non-empty result
                    // replaces the last bottom entry, which is the BL end.
                    HOperatorSet.IntersectionLines(hv_BottomEndRows.TupleSelect(0), hv_BottomEndCols.TupleSelect(0), hv_BottomEndRows.TupleSelect(1), hv_BottomEndCols.TupleSelect(1), hv_Phi, hv_Length1, hv_Length2, hv_Deviation, out hv_IntersectionRow2, out hv_IntersectionCol2, out hv_IsOverlapping);
                    ho_CrossCorner.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossCorner, hv_IntersectionRow2, hv_IntersectionCol2, 36, (new HTuple(45)).TupleRad());
                    if ((int)(new HTuple((new HTuple(hv_IntersectionRow2.TupleLength()))
                        .TupleNotEqual(0))) != 0)
                    {
                        if (hv_BottomRows == null)
                            hv_BottomRows = new HTuple();
                        hv_BottomRows[hv_BottomRows.TupleLength() - 1] = hv_IntersectionRow2;
                        if (hv_BottomCols == null)
                            hv_BottomCols = new HTuple();
                        hv_BottomCols[hv_BottomCols.TupleLength() - 1] = hv_IntersectionCol2;
                    }
                    // The intersection with the fixed LeftEnd line gives the BL point on the left
                    // edge. A non-empty result replaces left index 0, which after the reversal is
                    // the BL end.
                    HOperatorSet.IntersectionLines(hv_LeftEndRows.TupleSelect(0), hv_LeftEndCols.TupleSelect(0), hv_LeftEndRows.TupleSelect(1), hv_LeftEndCols.TupleSelect(1), hv_Phi, hv_Length1, hv_Length2, hv_Deviation, out hv_RowBL, out hv_ColBL, out hv_IsOverlapping);
                    ho_CrossCorner.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossCorner, hv_RowBL, hv_ColBL, 36, (new HTuple(45)).TupleRad());
                    if ((int)(new HTuple((new HTuple(hv_RowBL.TupleLength()))
                        .TupleNotEqual(0))) != 0)
                    {
                        if (hv_LeftRows == null)
                            hv_LeftRows = new HTuple();
                        hv_LeftRows[0] = hv_RowBL;
                        if (hv_LeftCols == null)
                            hv_LeftCols = new HTuple();
                        hv_LeftCols[0] = hv_ColBL;
                    }
                    // CornerBL runs from the last bottom point to the first left point, so its
                    // first point lies on the bottom edge.
                    HOperatorSet.GenContourPolygonXld(out ho_CornerBL, hv_BottomRows.TupleSelect(hv_BottomRows.TupleLength() - 1).TupleConcat(hv_LeftRows.TupleSelect(0)), hv_BottomCols.TupleSelect(hv_BottomCols.TupleLength() - 1).TupleConcat(hv_LeftCols.TupleSelect(0)));
                    ExpSetGlobalVar_glo_CornerBL(ho_CornerBL);
                    // At the bottom-right corner the circle on the right edge uses CornerLenV and
                    // the one on the bottom edge CornerLenH.
                    HOperatorSet.IntersectionCircleContourXld(ho_RightPolygon, hv_IntersectionRow3, hv_IntersectionCol3, this.ExpGetGlobalVar_alg_Broken_CornerLenV(), 0, (new HTuple(360)).TupleRad(), "positive", out hv_Row3, out hv_Column3);
                    HOperatorSet.IntersectionCircleContourXld(ho_BottomPolygon, hv_IntersectionRow3, hv_IntersectionCol3, this.ExpGetGlobalVar_alg_Broken_CornerLenH(), 0, (new HTuple(360)).TupleRad(), "positive", out hv_Row4, out hv_Column4);
                    ho_RegionLineBR.Dispose();
                    // The BR chord goes from the right point to the bottom point, with no offsets,
                    // and gives the box centre and angle as at TL and TR.
                    HOperatorSet.GenRegionLine(out ho_RegionLineBR, hv_Row3, hv_Column3, hv_Row4, hv_Column4);
                    HOperatorSet.SmallestRectangle2(ho_RegionLineBR, out hv_Rect4CenterRow, out hv_Rect4CenterCol, out hv_Rect4Phi, out hv_Rect4Length1, out hv_Rect4Length2);
                    ho_RectangleBR.Dispose();
                    HOperatorSet.GenRectangle2(out ho_RectangleBR, hv_Rect4CenterRow, hv_Rect4CenterCol, hv_Rect4Phi, 100, 100);
                    AT_AddExecRegion(ho_RectangleBR, "m465_find_corner_TL_stander_1", "sar_measunit_black_block", "带框测量-黑色块状", "red", 0, "8b89a2e2-9293-4068-9191-dbab143e8246");
                    ho_ImageReducedBR.Dispose();
                    HOperatorSet.ReduceDomain(this.ExpGetGlobalVar_glo_ImageCorrect(), ho_RectangleBR, out ho_ImageReducedBR);
                    ho_RegionDark.Dispose();
                    // ho_RegionDark keeps the pixels with grey values 0 to 150 inside the BR box.
                    HOperatorSet.Threshold(ho_ImageReducedBR, out ho_RegionDark, 0, 150);
                    ho_LineBR.Dispose();
                    // The search runs from the right point to the bottom point, clockwise like the
                    // other three corners.
                    this.FindLine(ho_ImageReducedBR, out ho_LineBR, hv_Row3, hv_Column3, hv_Row4, hv_Column4, 90, "light_dark", "strongest", hv_SearchLength, 20,
                        "size_deviation", out hv_Row, out hv_Column, out hv_Phi, out hv_Length1, out hv_Length2, out hv_Deviation);
                    // At BR the right line is intersected first. A non-empty result replaces the
                    // last right entry, which is the BR end.
                    HOperatorSet.IntersectionLines(hv_RightEndRows.TupleSelect(0), hv_RightEndCols.TupleSelect(0), hv_RightEndRows.TupleSelect(1), hv_RightEndCols.TupleSelect(1), hv_Phi, hv_Length1, hv_Length2, hv_Deviation, out hv_RowBR, out hv_ColBR, out hv_IsOverlapping);
                    ho_CrossCorner.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossCorner, hv_RowBR, hv_ColBR, 36, (new HTuple(45)).TupleRad());
                    if ((int)(new HTuple((new HTuple(hv_RowBR.TupleLength()))
                        .TupleNotEqual(0))) != 0)
                    {
                        if (hv_RightRows == null)
                            hv_RightRows = new HTuple();
                        hv_RightRows[hv_RightRows.TupleLength() - 1] = hv_RowBR;
                        if (hv_RightCols == null)
                            hv_RightCols = new HTuple();
                        hv_RightCols[hv_RightCols.TupleLength() - 1] = hv_ColBR;
                    }
                    // This call overwrites hv_IntersectionRow3, which was used as the circle
                    // centre above. A non-empty result replaces bottom index 0, which after the
                    // reversal is the BR end.
                    HOperatorSet.IntersectionLines(hv_BottomEndRows.TupleSelect(0), hv_BottomEndCols.TupleSelect(0), hv_BottomEndRows.TupleSelect(1), hv_BottomEndCols.TupleSelect(1), hv_Phi, hv_Length1, hv_Length2, hv_Deviation, out hv_IntersectionRow3, out hv_IntersectionCol3, out hv_IsOverlapping);
                    ho_CrossCorner.Dispose();
                    HOperatorSet.GenCrossContourXld(out ho_CrossCorner, hv_IntersectionRow3, hv_IntersectionCol3, 36, (new HTuple(45)).TupleRad());
                    if ((int)(new HTuple((new HTuple(hv_IntersectionRow3.TupleLength()))
                        .TupleNotEqual(0))) != 0)
                    {
                        if (hv_BottomRows == null)
                            hv_BottomRows = new HTuple();
                        hv_BottomRows[0] = hv_IntersectionRow3;
                        if (hv_BottomCols == null)
                            hv_BottomCols = new HTuple();
                        hv_BottomCols[0] = hv_IntersectionCol3;
                    }
                    // CornerBR runs from the first bottom point to the last right point, so its
                    // first point lies on the bottom edge.
                    HOperatorSet.GenContourPolygonXld(out ho_CornerBR, hv_BottomRows.TupleSelect(0).TupleConcat(hv_RightRows.TupleSelect(hv_RightRows.TupleLength() - 1)), hv_BottomCols.TupleSelect(0).TupleConcat(hv_RightCols.TupleSelect(hv_RightCols.TupleLength() - 1)));
                    ExpSetGlobalVar_glo_CornerBR(ho_CornerBR);
                    // Each edge now runs between two refined corner points that are the same tuple
                    // values as the ends of the adjoining corner segments. So the eight contours
                    // stored here share end points exactly.
                    HOperatorSet.GenContourPolygonXld(out ho_TopLine, hv_TopRows, hv_TopCols);
                    ExpSetGlobalVar_glo_TopLineXLD(ho_TopLine);
                    HOperatorSet.GenContourPolygonXld(out ho_BottomLine, hv_BottomRows, hv_BottomCols);
                    ExpSetGlobalVar_glo_BottomLineXLD(ho_BottomLine);
                    HOperatorSet.GenContourPolygonXld(out ho_LeftLine, hv_LeftRows, hv_LeftCols);
                    ExpSetGlobalVar_glo_LeftLineXLD(ho_LeftLine);
                    HOperatorSet.GenContourPolygonXld(out ho_RightLine, hv_RightRows, hv_RightCols);
                    ExpSetGlobalVar_glo_RightLineXLD(ho_RightLine);
                    // Collection starts from a new empty object and adds the four corner segments
                    // read back through the getters. Each ConcatObj writes to a new variable, then
                    // the old collection is disposed and replaced.
                    ho_ContoursAll.Dispose();
                    HOperatorSet.GenEmptyObj(out ho_ContoursAll);
                    HOperatorSet.ConcatObj(ho_ContoursAll, this.ExpGetGlobalVar_glo_CornerTL(), out HObject ho_ConcatTL);
                    ho_ContoursAll.Dispose();
                    ho_ContoursAll = ho_ConcatTL;
                    HOperatorSet.ConcatObj(ho_ContoursAll, this.ExpGetGlobalVar_glo_CornerTR(), out HObject ho_ConcatTR);
                    ho_ContoursAll.Dispose();
                    ho_ContoursAll = ho_ConcatTR;
                    HOperatorSet.ConcatObj(ho_ContoursAll, this.ExpGetGlobalVar_glo_CornerBL(), out HObject ho_ConcatBL);
                    ho_ContoursAll.Dispose();
                    ho_ContoursAll = ho_ConcatBL;
                    HOperatorSet.ConcatObj(ho_ContoursAll, this.ExpGetGlobalVar_glo_CornerBR(), out HObject ho_ConcatBR);
                    ho_ContoursAll.Dispose();
                    ho_ContoursAll = ho_ConcatBR;
                    // These are the lengths of the four two-point corner segments, which are the
                    // lengths of the corner cuts.
                    HOperatorSet.LengthXld(this.ExpGetGlobalVar_glo_CornerTL(), out hv_LengthTL);
                    HOperatorSet.LengthXld(this.ExpGetGlobalVar_glo_CornerTR(), out hv_LengthTR);
                    HOperatorSet.LengthXld(this.ExpGetGlobalVar_glo_CornerBL(), out hv_LengthBL);
                    HOperatorSet.LengthXld(this.ExpGetGlobalVar_glo_CornerBR(), out hv_LengthBR);
                    // The length check runs only when alg_Broken_Enable is 1 or more. It compares
                    // the two top cuts with each other and the two bottom cuts with each other.
                    if ((int)(new HTuple(this.ExpGetGlobalVar_alg_Broken_Enable().TupleGreaterEqual(1))) != 0)
                    {
                        HOperatorSet.TupleAbs(hv_LengthTR - hv_LengthTL, out hv_DiffTop);
                        HOperatorSet.TupleAbs(hv_LengthBR - hv_LengthBL, out hv_DiffBottom);
                        // Both differences are passed to AT_AddExecDataValue whether or not they
                        // exceed the limit.
                        AT_AddExecDataValue("m465_find_corner_TL_stander_1", "良率指标", "上端图形框调整", hv_DiffTop, "m465_find_corner_TL_stander_1");
                        AT_AddExecDataValue("m465_find_corner_TL_stander_1", "良率指标1", "上端图形框调整", hv_DiffBottom, "sar_measunit_black_block");
                        // For example, with LengthTL 42, LengthTR 58 and connerLenthAbs 10,
                        // DiffTop is 16, which is over the limit, so a false result is added.
                        // Because TL is not longer than TR, the marker goes to the TR corner. When
                        // the lengths are equal, the else branch also picks TR.
                        if ((int)(new HTuple(hv_DiffTop.TupleGreater(this.ExpGetGlobalVar_alg_connerLenthAbs()))) != 0)
                        {
                            AT_AddExecResultBool("m465_find_corner_TL_stander_1", "上边的角的边长差异超罐", 0, "");
                            if ((int)(new HTuple(hv_LengthTL.TupleGreater(hv_LengthTR))) != 0)
                            {
                                // The marker box is 400 by 400, centred 50 pixels below and 50
                                // pixels left of CornerTL's first point, which is its top-edge
                                // end.
                                HOperatorSet.GetContourXld(this.ExpGetGlobalVar_glo_CornerTL(), out hv_CornerRows, out hv_CornerCols);
                                ho_RectangleCorner.Dispose();
                                HOperatorSet.GenRectangle2(out ho_RectangleCorner, hv_CornerRows.TupleSelect(0) + 50, hv_CornerCols.TupleSelect(0) - 50, 0, 200, 200);
                                AT_AddExecRegion(ho_RectangleCorner, "m465_find_corner_TL_stander_1", "图形调整-拐角块", "not_defined", "", 0, "8f46fda9-d8d1-4c4f-a3d3-3ebae728c357");
                            }
                            else
                            {
                                HOperatorSet.GetContourXld(this.ExpGetGlobalVar_glo_CornerTR(), out hv_CornerRows, out hv_CornerCols);
                                ho_RectangleCorner.Dispose();
                                // For TR, the box centre is 50 pixels below and 50 pixels right of
                                // the corner's top-edge end.
                                HOperatorSet.GenRectangle2(out ho_RectangleCorner, hv_CornerRows.TupleSelect(0) + 50, hv_CornerCols.TupleSelect(0) + 50, 0, 200, 200);
                                AT_AddExecRegion(ho_RectangleCorner, "m465_find_corner_TL_stander_1", "图形调整-拐角块", "not_defined", "", 0, "e04ac8b0-cce0-4bf8-980d-47b036133291");
                            }
                        }
                        // The bottom pair is checked the same way. A false result is added when
                        // the difference is over the limit, and the longer cut picks the corner,
                        // with BR chosen when the lengths are equal.
                        if ((int)(new HTuple(hv_DiffBottom.TupleGreater(this.ExpGetGlobalVar_alg_connerLenthAbs()))) != 0)
                        {
                            AT_AddExecResultBool("m465_find_corner_TL_stander_1", "下边的角的边长差异超罐", 0, "");
                            if ((int)(new HTuple(hv_LengthBL.TupleGreater(hv_LengthBR))) != 0)
                            {
                                HOperatorSet.GetContourXld(this.ExpGetGlobalVar_glo_CornerBL(), out hv_CornerRows, out hv_CornerCols);
                                ho_RectangleCorner.Dispose();
                                // For BL and BR, the first point is on the bottom edge, so the box
                                // centre moves 50 pixels up, then 50 pixels left for BL or 50
                                // pixels right for BR.
                                HOperatorSet.GenRectangle2(out ho_RectangleCorner, hv_CornerRows.TupleSelect(0) - 50, hv_CornerCols.TupleSelect(0) - 50, 0, 200, 200);
                                AT_AddExecRegion(ho_RectangleCorner, "m465_find_corner_TL_stander_1", "图形调整-拐角块", "not_defined", "", 0, "b7b07d0f-151b-40ee-be54-466780ab2719");
                            }
                            else
                            {
                                HOperatorSet.GetContourXld(this.ExpGetGlobalVar_glo_CornerBR(), out hv_CornerRows, out hv_CornerCols);
                                ho_RectangleCorner.Dispose();
                                HOperatorSet.GenRectangle2(out ho_RectangleCorner, hv_CornerRows.TupleSelect(0) - 50, hv_CornerCols.TupleSelect(0) + 50, 0, 200, 200);
                                AT_AddExecRegion(ho_RectangleCorner, "m465_find_corner_TL_stander_1", "图形调整-拐角块", "not_defined", "", 0, "2bb8719c-aecb-4a87-ab09-f641ed3a09d4");
                            }
                        }
                    }
                    // The four edges are added after the corner segments, making eight contours in
                    // all.
                    HOperatorSet.ConcatObj(ho_ContoursAll, this.ExpGetGlobalVar_glo_TopLineXLD(), out HObject ho_ConcatTop);
                    ho_ContoursAll.Dispose();
                    ho_ContoursAll = ho_ConcatTop;
                    HOperatorSet.ConcatObj(ho_ContoursAll, this.ExpGetGlobalVar_glo_BottomLineXLD(), out HObject ho_ConcatBottom);
                    ho_ContoursAll.Dispose();
                    ho_ContoursAll = ho_ConcatBottom;
                    HOperatorSet.ConcatObj(ho_ContoursAll, this.ExpGetGlobalVar_glo_LeftLineXLD(), out HObject ho_ConcatLeft);
                    ho_ContoursAll.Dispose();
                    ho_ContoursAll = ho_ConcatLeft;
                    HOperatorSet.ConcatObj(ho_ContoursAll, this.ExpGetGlobalVar_glo_RightLineXLD(), out HObject ho_ConcatRight);
                    ho_ContoursAll.Dispose();
                    ho_ContoursAll = ho_ConcatRight;
                    // Distance limits of 10000 let every pair of nearby ends be joined. Because
                    // neighbouring pieces share end points exactly, they can join end to end
                    // around the shape. CloseContoursXld then links each contour's last point to
                    // its first, and "filled" turns the closed outline into a solid region.
                    HOperatorSet.UnionAdjacentContoursXld(ho_ContoursAll, out HObject ho_UnionAll, 10000, 10000, "attr_keep");
                    ho_ContoursAll.Dispose();
                    ho_ContoursAll = ho_UnionAll;
                    HOperatorSet.CloseContoursXld(ho_ContoursAll, out HObject ho_Closed);
                    ho_ContoursAll.Dispose();
                    ho_ContoursAll = ho_Closed;
                    HOperatorSet.GenRegionContourXld(ho_ContoursAll, out ho_RegionSolarModel, "filled");
                    // The region is stored through the setter, and its area is then read back
                    // through the getter.
                    this.ExpSetGlobalVar_glo_RegionSolarModel(ho_RegionSolarModel);
                    HOperatorSet.AreaCenter(this.ExpGetGlobalVar_glo_RegionSolarModel(), out hv_Area, out hv_Num_CenterRow, out hv_Num_CenterCol);
                    // An empty region has area 0, so the flag is 1 only when the filled outline
                    // holds at least one pixel.
                    if ((int)(new HTuple(hv_Area.TupleGreater(0))) != 0)
                    {
                        AT_AddExecResultBool("m465_find_corner_TL_stander_1", "cf_pixel_greater_zero", 1, "");
                    }
                    else
                    {
                        AT_AddExecResultBool("m465_find_corner_TL_stander_1", "cf_pixel_greater_zero", 0, "");
                    }
                    // The final region is passed to AT_AddExecRegion with its label and the color
                    // red.
                    AT_AddExecRegion(this.ExpGetGlobalVar_glo_RegionSolarModel(), "m465_find_corner_TL_stander_1", "太阳区域", "sar_nordefined", "red", 0, "7e0ec4b3-8a73-48b2-ad3d-0f06b27f21eb");
                }
                catch (HalconException ex)
                {
                    // Any HALCON error in the steps above is turned into a tuple, reported as
                    // error info and as a 0 result under execRunMark, then given to
                    // AT_ThrowHalconException. If that call returns normally, control falls
                    // through to the disposal list below. If it raises a HalconException, the
                    // outer handler disposes and rethrows.
                    ex.ToHTuple(out hv_Exception);
                    AT_AddErrorInfor("m465_find_corner_TL_stander_1", hv_Exception);
                    AT_AddExecResultBool("execRunMark", "m465_find_corner_TL_stander_1", 0, hv_Exception);
                    AT_ThrowHalconException("m465_find_corner_TL_stander_1", hv_Exception);
                }
                // Frees every working object once the steps have finished or the inner handler has
                // returned. The objects handed to setters are not in this list.
                ho_SolarContour.Dispose();
                ho_ContoursSplit.Dispose();
                ho_SelectedContours.Dispose();
                ho_VerticalContours.Dispose();
                ho_HorizontalContours.Dispose();
                ho_TopLines.Dispose();
                ho_BottomLines.Dispose();
                ho_LeftLines.Dispose();
                ho_RightLines.Dispose();
                ho_UnionContours.Dispose();
                ho_TopEdge.Dispose();
                ho_BottomEdge.Dispose();
                ho_LeftEdge.Dispose();
                ho_RightEdge.Dispose();
                ho_Circle1.Dispose();
                ho_Cross1.Dispose();
                ho_Circle2.Dispose();
                ho_Cross2.Dispose();
                ho_Circle3.Dispose();
                ho_Cross3.Dispose();
                ho_Circle4.Dispose();
                ho_Cross4.Dispose();
                ho_Circle5.Dispose();
                ho_Cross5.Dispose();
                ho_Cross6.Dispose();
                ho_Cross7.Dispose();
                ho_Cross8.Dispose();
                ho_RegionLine1.Dispose();
                ho_RegionLine2.Dispose();
                ho_CrossCorner.Dispose();
                ho_CrossCornerTR.Dispose();
                ho_CrossCornerBL.Dispose();
                ho_CrossCornerBR.Dispose();
                ho_CrossBottom.Dispose();
                ho_RectangleCheck.Dispose();
                ho_ImageReducedCheck.Dispose();
                ho_RegionLight.Dispose();
                ho_RegionDifference.Dispose();
                ho_CrossEnd.Dispose();
                ho_TopPolygon.Dispose();
                ho_LeftPolygon.Dispose();
                ho_RegionLineTL.Dispose();
                ho_RectangleTL.Dispose();
                ho_ImageReducedTL.Dispose();
                ho_LineTL.Dispose();
                ho_RightPolygon.Dispose();
                ho_RegionLineTR.Dispose();
                ho_RectangleTR.Dispose();
                ho_ImageReducedTR.Dispose();
                ho_LineTR.Dispose();
                ho_BottomPolygon.Dispose();
                ho_RegionLineBL.Dispose();
                ho_RectangleBL.Dispose();
                ho_ImageReducedBL.Dispose();
                ho_LineBL.Dispose();
                ho_RegionLineBR.Dispose();
                ho_RectangleBR.Dispose();
                ho_ImageReducedBR.Dispose();
                ho_RegionDark.Dispose();
                ho_LineBR.Dispose();
                ho_ContoursAll.Dispose();
                ho_RectangleCorner.Dispose();
            }
            catch (HalconException)
            {
                // This handler is reached only by a HalconException that escapes the inner
                // handler. It frees the same working objects, then throw; passes the exception on
                // with its stack trace unchanged.
                ho_SolarContour.Dispose();
                ho_ContoursSplit.Dispose();
                ho_SelectedContours.Dispose();
                ho_VerticalContours.Dispose();
                ho_HorizontalContours.Dispose();
                ho_TopLines.Dispose();
                ho_BottomLines.Dispose();
                ho_LeftLines.Dispose();
                ho_RightLines.Dispose();
                ho_UnionContours.Dispose();
                ho_TopEdge.Dispose();
                ho_BottomEdge.Dispose();
                ho_LeftEdge.Dispose();
                ho_RightEdge.Dispose();
                ho_Circle1.Dispose();
                ho_Cross1.Dispose();
                ho_Circle2.Dispose();
                ho_Cross2.Dispose();
                ho_Circle3.Dispose();
                ho_Cross3.Dispose();
                ho_Circle4.Dispose();
                ho_Cross4.Dispose();
                ho_Circle5.Dispose();
                ho_Cross5.Dispose();
                ho_Cross6.Dispose();
                ho_Cross7.Dispose();
                ho_Cross8.Dispose();
                ho_RegionLine1.Dispose();
                ho_RegionLine2.Dispose();
                ho_CrossCorner.Dispose();
                ho_CrossCornerTR.Dispose();
                ho_CrossCornerBL.Dispose();
                ho_CrossCornerBR.Dispose();
                ho_CrossBottom.Dispose();
                ho_RectangleCheck.Dispose();
                ho_ImageReducedCheck.Dispose();
                ho_RegionLight.Dispose();
                ho_RegionDifference.Dispose();
                ho_CrossEnd.Dispose();
                ho_TopPolygon.Dispose();
                ho_LeftPolygon.Dispose();
                ho_RegionLineTL.Dispose();
                ho_RectangleTL.Dispose();
                ho_ImageReducedTL.Dispose();
                ho_LineTL.Dispose();
                ho_RightPolygon.Dispose();
                ho_RegionLineTR.Dispose();
                ho_RectangleTR.Dispose();
                ho_ImageReducedTR.Dispose();
                ho_LineTR.Dispose();
                ho_BottomPolygon.Dispose();
                ho_RegionLineBL.Dispose();
                ho_RectangleBL.Dispose();
                ho_ImageReducedBL.Dispose();
                ho_LineBL.Dispose();
                ho_RegionLineBR.Dispose();
                ho_RectangleBR.Dispose();
                ho_ImageReducedBR.Dispose();
                ho_RegionDark.Dispose();
                ho_LineBR.Dispose();
                ho_ContoursAll.Dispose();
                ho_RectangleCorner.Dispose();
                throw;
            }
        }

    }
}
