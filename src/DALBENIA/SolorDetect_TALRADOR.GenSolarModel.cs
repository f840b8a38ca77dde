/*
 * Builds a model of the solar region's outline from the global corrected image and the global
 * solar region, then checks that its corners are cut evenly. The region's border is split into
 * straight segments and sorted into four sides. Each side is merged into one edge, and rough
 * corners are found where the edge directions meet. The line that FindLine reports near each
 * corner then refines that corner. The corner cuts, the four sides and the closed outline region
 * go into globals. Along the way, search regions, corner-length differences and pass/fail results
 * are reported through the AT_ methods.
 */
namespace DALBENIA
{
    using ClassBase;
    using HalconDotNet;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Security;

    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        [HandleProcessCorruptedStateExceptions, SecurityCritical, MethodImpl(MethodImplOptions.NoInlining)]
        public void GenSolarModel()
        {
            // Every operator parameter string and every report label is fetched from the string
            // table by number through this helper.
            HTuple Text(int id) => StringTable.StringTable.Get(id);

            // Every local HObject starts as a valid empty object, so each later Dispose before an
            // out assignment works, and the finally block can dispose all of them even if an
            // exception occurs early.
            HObject Empty()
            {
                HOperatorSet.GenEmptyObj(out HObject empty);
                return empty;
            }

            // On an empty tuple this gives -1.
            HTuple LastIndex(HTuple values) => values.TupleLength() - 1;
            // Picks the final element, for example the last point of a contour's row or column
            // tuple.
            HTuple Last(HTuple values) => values.TupleSelect(LastIndex(values));
            // Converts degrees to radians; Radians(45) is about 0.785398, the same value written
            // out as a literal in many cross markers below.
            HTuple Radians(int degrees) => new HTuple(degrees).TupleRad();
            // An intersection that produced no point comes back as an empty tuple, and callers use
            // this to keep their previous value in that case.
            bool Found(HTuple rows) => (int)rows.TupleLength().TupleNotEqual(0) != 0;

            // Used only by the finally block to release every local object in one call.
            void DisposeAll(params HObject[] objects)
            {
                foreach (HObject item in objects)
                {
                    item.Dispose();
                }
            }

            // Holding all working objects here, outside the try, keeps them reachable from the
            // finally block no matter where processing stops.
            HObject solarContour = Empty(), contourSegments = Empty(), longSegments = Empty(), verticalSegments = Empty();
            HObject horizontalSegments = Empty(), topSegments = Empty(), bottomSegments = Empty(), leftSegments = Empty();
            HObject rightSegments = Empty(), unitedSegments = Empty(), topEdge = Empty(), bottomEdge = Empty();
            HObject leftEdge = Empty(), rightEdge = Empty(), topStartCircle = Empty(), topStartCross = Empty();
            HObject topEndCircle = Empty(), topEndCross = Empty(), bottomStartCircle = Empty(), bottomStartCross = Empty();
            HObject bottomEndCircle = Empty(), bottomEndCross = Empty(), sideCircle = Empty(), leftStartCross = Empty();
            HObject leftEndCross = Empty(), rightStartCross = Empty(), rightEndCross = Empty(), topStartLine = Empty();
            HObject leftStartLine = Empty(), cornerCross = Empty(), cornerTrCross = Empty(), cornerBlCross = Empty();
            HObject cornerBrCross = Empty(), bottomStartMarker = Empty(), cornerBlBox = Empty(), cornerBlImage = Empty();
            HObject cornerBlBright = Empty(), cornerBlDark = Empty(), endPointCross = Empty(), topPolygon = Empty();
            HObject leftPolygon = Empty(), tlChordLine = Empty(), tlSearchBox = Empty(), tlSearchImage = Empty();
            HObject tlFoundLine = Empty(), rightPolygon = Empty(), trChordLine = Empty(), trSearchBox = Empty();
            HObject trSearchImage = Empty(), trFoundLine = Empty(), bottomPolygon = Empty(), blChordLine = Empty();
            HObject blSearchBox = Empty(), blSearchImage = Empty(), blDarkRegion = Empty(), blFoundLine = Empty();
            HObject brChordLine = Empty(), brSearchBox = Empty(), brSearchImage = Empty(), brDarkRegion = Empty();
            HObject brFoundLine = Empty(), outline = Empty(), defectBox = Empty();

            try
            {
                // Only the width and height are used here; they split segments into halves below.
                HOperatorSet.GetImageSize(ExpGetGlobalVar_glo_ImageCorrect(), out HTuple imageWidth, out HTuple imageHeight);

                solarContour.Dispose();
                // The global solar region's border becomes an XLD contour, which is then broken
                // into pieces by segmentation with the parameters 5, 4 and 3.
                HOperatorSet.GenContourRegionXld(ExpGetGlobalVar_glo_SolarRegion(), out solarContour, Text(5642));
                contourSegments.Dispose();
                HOperatorSet.SegmentContoursXld(solarContour, out contourSegments, Text(5658), 5, 4, 3);
                longSegments.Dispose();
                // Keeps segments whose feature named by Text(5672) lies between 60 and 999999,
                // which drops the very small pieces before sorting.
                HOperatorSet.SelectShapeXld(contourSegments, out longSegments, Text(5672), Text(5632), 60, 999999);
                verticalSegments.Dispose();
                // Two ranges on one feature are combined by the operation Text(5720): -105 to -75
                // degrees and 75 to 105 degrees, both converted to radians. The next call keeps
                // -15 to 15 degrees for the other group.
                HOperatorSet.SelectShapeXld(longSegments, out verticalSegments, Text(5696).TupleConcat(Text(5696)), Text(5720),
                    Radians(-105).TupleConcat(Radians(75)), Radians(-75).TupleConcat(Radians(105)));
                horizontalSegments.Dispose();
                HOperatorSet.SelectShapeXld(longSegments, out horizontalSegments, Text(5696), Text(5720), Radians(-15), Radians(15));

                topSegments.Dispose();
                // Horizontal segments are split at half the image height. With a height of 2000,
                // the range 0 to 1000 feeds the top list and 1000 to 2000 feeds the bottom list.
                HOperatorSet.SelectShapeXld(horizontalSegments, out topSegments, Text(5728), Text(5632), 0, imageHeight / 2);
                bottomSegments.Dispose();
                HOperatorSet.SelectShapeXld(horizontalSegments, out bottomSegments, Text(5728), Text(5632), imageHeight / 2, imageHeight);
                leftSegments.Dispose();
                // Vertical segments are split the same way at half the image width, into left and
                // right lists.
                HOperatorSet.SelectShapeXld(verticalSegments, out leftSegments, Text(5752), Text(5632), 0, imageWidth / 2);
                rightSegments.Dispose();
                HOperatorSet.SelectShapeXld(verticalSegments, out rightSegments, Text(5752), Text(5632), imageWidth / 2, imageWidth);

                // Replaces the segment list with its merged and smoothed version, then writes into
                // edge only the contours that reach 500 or more on the Text(5672) feature.
                // unitedSegments is shared scratch space and is overwritten on each call.
                void MergeEdge(ref HObject segments, ref HObject edge)
                {
                    unitedSegments.Dispose();
                    // Joins collinear pieces along the same side, with a maximum gap of 500, so
                    // that one long contour per side can come out.
                    HOperatorSet.UnionCollinearContoursXld(segments, out unitedSegments, 500, 50, 35, 0.7, Text(5782));
                    segments.Dispose();
                    HOperatorSet.SmoothContoursXld(unitedSegments, out segments, 5);
                    edge.Dispose();
                    // The threshold here is 500 rather than the 60 used before merging, so only
                    // the long merged side survives.
                    HOperatorSet.SelectShapeXld(segments, out edge, Text(5672), Text(5632), 500, 999999);
                }

                // The order of these four calls does not matter, because each one writes only its
                // own segment and edge objects.
                MergeEdge(ref topSegments, ref topEdge);
                MergeEdge(ref bottomSegments, ref bottomEdge);
                MergeEdge(ref leftSegments, ref leftEdge);
                MergeEdge(ref rightSegments, ref rightEdge);

                // Twenty units are clipped from each end of every edge below, using the mode given
                // by Text(8764).
                HTuple clipLength = 20;

                // The clipped contour replaces the edge and the old one is disposed, so each edge
                // always refers to exactly one live object.
                void ClipEnds(ref HObject edge)
                {
                    HOperatorSet.ClipEndPointsContoursXld(edge, out HObject clipped, Text(8764), clipLength);
                    edge.Dispose();
                    edge = clipped;
                }

                ClipEnds(ref topEdge);
                ClipEnds(ref bottomEdge);
                ClipEnds(ref leftEdge);
                ClipEnds(ref rightEdge);

                // Each edge's point coordinates are read out; everything after this works on these
                // row and column tuples.
                HOperatorSet.GetContourXld(topEdge, out HTuple topRows, out HTuple topCols);
                HOperatorSet.GetContourXld(bottomEdge, out HTuple bottomRows, out HTuple bottomCols);
                HOperatorSet.GetContourXld(leftEdge, out HTuple leftRows, out HTuple leftCols);
                HOperatorSet.GetContourXld(rightEdge, out HTuple rightRows, out HTuple rightCols);

                // Order the horizontal edges left to right and the vertical edges top to bottom.
                if ((int)topCols.TupleSelect(0).TupleGreater(Last(topCols)) != 0)
                {
                    // Reversing both tuples together keeps each point's row and column paired. For
                    // example, top columns 1900 … 100 become 100 … 1900, so index 0 is always the
                    // left end.
                    HOperatorSet.TupleInverse(topRows, out topRows);
                    HOperatorSet.TupleInverse(topCols, out topCols);
                }
                if ((int)bottomCols.TupleSelect(0).TupleGreater(Last(bottomCols)) != 0)
                {
                    HOperatorSet.TupleInverse(bottomRows, out bottomRows);
                    HOperatorSet.TupleInverse(bottomCols, out bottomCols);
                }
                // Vertical edges are compared by row, so after this index 0 is the top end of the
                // left and right edges.
                if ((int)leftRows.TupleSelect(0).TupleGreater(Last(leftRows)) != 0)
                {
                    HOperatorSet.TupleInverse(leftRows, out leftRows);
                    HOperatorSet.TupleInverse(leftCols, out leftCols);
                }
                if ((int)rightRows.TupleSelect(0).TupleGreater(Last(rightRows)) != 0)
                {
                    HOperatorSet.TupleInverse(rightRows, out rightRows);
                    HOperatorSet.TupleInverse(rightCols, out rightCols);
                }

                // Radius of the circle used to sample a second point on each edge near its end.
                HTuple searchRadius = 120;

                // Intersects a circle of radius 120 centred on an edge endpoint with that same
                // edge. This gives the point where the edge is 120 away from its end, and together
                // with the endpoint it fixes the edge's direction there. The circle and a cross at
                // the hit point are also created as display objects.
                void FindEndPoint(HObject edge, HTuple row, HTuple col, ref HObject circle, ref HObject cross, out HTuple hitRow, out HTuple hitCol)
                {
                    HOperatorSet.IntersectionCircleContourXld(edge, row, col, searchRadius, 0, Radians(360), Text(8780), out hitRow, out hitCol);
                    circle.Dispose();
                    HOperatorSet.GenCircleContourXld(out circle, row, col, searchRadius, 0, 6.28318, Text(8780), 1);
                    cross.Dispose();
                    HOperatorSet.GenCrossContourXld(out cross, hitRow, hitCol, 36, Radians(45));
                }

                // Start and end points of the top and bottom edges are handled here; the four
                // calls for the side edges reuse sideCircle, each disposing the previous circle.
                FindEndPoint(topEdge, topRows.TupleSelect(0), topCols.TupleSelect(0), ref topStartCircle, ref topStartCross, out HTuple topStartRow, out HTuple topStartCol);
                FindEndPoint(topEdge, Last(topRows), Last(topCols), ref topEndCircle, ref topEndCross, out HTuple topEndRow, out HTuple topEndCol);
                FindEndPoint(bottomEdge, bottomRows.TupleSelect(0), bottomCols.TupleSelect(0), ref bottomStartCircle, ref bottomStartCross, out HTuple bottomStartRow, out HTuple bottomStartCol);
                FindEndPoint(bottomEdge, Last(bottomRows), Last(bottomCols), ref bottomEndCircle, ref bottomEndCross, out HTuple bottomEndRow, out HTuple bottomEndCol);
                FindEndPoint(leftEdge, leftRows.TupleSelect(0), leftCols.TupleSelect(0), ref sideCircle, ref leftStartCross, out HTuple leftStartRow, out HTuple leftStartCol);
                FindEndPoint(leftEdge, Last(leftRows), Last(leftCols), ref sideCircle, ref leftEndCross, out HTuple leftEndRow, out HTuple leftEndCol);
                FindEndPoint(rightEdge, rightRows.TupleSelect(0), rightCols.TupleSelect(0), ref sideCircle, ref rightStartCross, out HTuple rightStartRow, out HTuple rightStartCol);
                FindEndPoint(rightEdge, Last(rightRows), Last(rightCols), ref sideCircle, ref rightEndCross, out HTuple rightEndRow, out HTuple rightEndCol);

                // A circle can cross an edge more than once. Only the first hit is kept so that
                // later line calls get a single point. An empty result stays empty.
                void KeepFirst(ref HTuple rows, ref HTuple cols)
                {
                    if ((int)rows.TupleLength().TupleGreater(1) != 0)
                    {
                        rows = rows.TupleSelect(0);
                        cols = cols.TupleSelect(0);
                    }
                }

                KeepFirst(ref topStartRow, ref topStartCol);
                KeepFirst(ref topEndRow, ref topEndCol);
                KeepFirst(ref bottomStartRow, ref bottomStartCol);
                KeepFirst(ref bottomEndRow, ref bottomEndCol);
                KeepFirst(ref leftStartRow, ref leftStartCol);
                KeepFirst(ref leftEndRow, ref leftEndCol);
                KeepFirst(ref rightStartRow, ref rightStartCol);
                KeepFirst(ref rightEndRow, ref rightEndCol);

                // Half-pixel shifts move each endpoint toward the inside of the part: plus on top
                // rows and left columns, minus on bottom rows and right columns.
                HTuple halfPixel = 0.5;
                topStartLine.Dispose();
                HOperatorSet.GenRegionLine(out topStartLine, topRows.TupleSelect(0) + halfPixel, topCols.TupleSelect(0), topStartRow, topStartCol);
                leftStartLine.Dispose();
                HOperatorSet.GenRegionLine(out leftStartLine, leftRows.TupleSelect(0), leftCols.TupleSelect(0) + halfPixel, leftStartRow, leftStartCol);

                // Rough corners from the edge end directions.
                HOperatorSet.IntersectionLines(topRows.TupleSelect(0) + halfPixel, topCols.TupleSelect(0), topStartRow, topStartCol,
                    leftRows.TupleSelect(0), leftCols.TupleSelect(0) + halfPixel, leftStartRow, leftStartCol,
                    out HTuple tlRow, out HTuple tlCol, out HTuple isOverlapping);
                cornerCross.Dispose();
                // The top-left rough corner is where the top edge's start direction meets the left
                // edge's start direction. The three calls below repeat this for the top-right,
                // bottom-left and bottom-right corners.
                HOperatorSet.GenCrossContourXld(out cornerCross, tlRow, tlCol, 36, 0.785398);

                HOperatorSet.IntersectionLines(Last(topRows) + halfPixel, Last(topCols), topEndRow, topEndCol,
                    rightRows.TupleSelect(0), rightCols.TupleSelect(0) - halfPixel, rightStartRow, rightStartCol,
                    out HTuple trRow, out HTuple trCol, out isOverlapping);
                cornerTrCross.Dispose();
                HOperatorSet.GenCrossContourXld(out cornerTrCross, trRow, trCol, 36, 0.785398);

                HOperatorSet.IntersectionLines(bottomRows.TupleSelect(0) - halfPixel, bottomCols.TupleSelect(0), bottomStartRow, bottomStartCol,
                    Last(leftRows), Last(leftCols) + halfPixel, leftEndRow, leftEndCol,
                    out HTuple blRow, out HTuple blCol, out isOverlapping);
                cornerBlCross.Dispose();
                HOperatorSet.GenCrossContourXld(out cornerBlCross, blRow, blCol, 36, 0.785398);

                HOperatorSet.IntersectionLines(Last(bottomRows) - halfPixel, Last(bottomCols), bottomEndRow, bottomEndCol,
                    Last(rightRows), Last(rightCols) - halfPixel, rightEndRow, rightEndCol,
                    out HTuple brRow, out HTuple brCol, out isOverlapping);
                cornerBrCross.Dispose();
                HOperatorSet.GenCrossContourXld(out cornerBrCross, brRow, brCol, 36, 0.785398);

                bottomStartMarker.Dispose();
                HOperatorSet.GenCrossContourXld(out bottomStartMarker, bottomStartRow, bottomStartCol, 6, 0.785398);
                cornerBlBox.Dispose();
                HOperatorSet.GenRectangle2(out cornerBlBox, blRow, blCol, 0, 200, 200);
                cornerBlImage.Dispose();
                HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(), cornerBlBox, out cornerBlImage);
                cornerBlBright.Dispose();
                HOperatorSet.Threshold(cornerBlImage, out cornerBlBright, 128, 255);
                cornerBlDark.Dispose();
                HOperatorSet.Difference(cornerBlBox, cornerBlBright, out cornerBlDark);

                // Writing the rough corners over the edge endpoints makes adjacent edges share
                // exactly the same corner points, for example topRows[0] and leftRows[0] both
                // become the top-left corner row.
                topRows[0] = tlRow;
                topCols[0] = tlCol;
                topRows[LastIndex(topRows)] = trRow;
                topCols[LastIndex(topCols)] = trCol;
                bottomRows[0] = blRow;
                bottomCols[0] = blCol;
                bottomRows[LastIndex(bottomRows)] = brRow;
                bottomCols[LastIndex(bottomCols)] = brCol;
                leftRows[0] = tlRow;
                leftCols[0] = tlCol;
                leftRows[LastIndex(leftRows)] = blRow;
                leftCols[LastIndex(leftCols)] = blCol;
                rightRows[0] = trRow;
                rightCols[0] = trCol;
                rightRows[LastIndex(rightRows)] = brRow;
                rightCols[LastIndex(rightCols)] = brCol;

                // After reversing the bottom and left tuples, the four sides run around the part
                // in one direction: top from left to right, right from top to bottom, bottom from
                // right to left, and left from bottom to top. After this, bottom index 0 is the
                // bottom-right corner and left index 0 is the bottom-left corner.
                HOperatorSet.TupleInverse(bottomRows, out bottomRows);
                HOperatorSet.TupleInverse(bottomCols, out bottomCols);
                HOperatorSet.TupleInverse(leftRows, out leftRows);
                HOperatorSet.TupleInverse(leftCols, out leftCols);

                void MarkEnds(HTuple rows, HTuple cols)
                {
                    endPointCross.Dispose();
                    HOperatorSet.GenCrossContourXld(out endPointCross, rows.TupleSelect(0), cols.TupleSelect(0), 26, 0.785398);
                    endPointCross.Dispose();
                    HOperatorSet.GenCrossContourXld(out endPointCross, rows.TupleSelect(1), cols.TupleSelect(1), 26, 0.785398);
                }

                // These two-point tuples are new copies holding each side's two rough corners.
                // Later refinements write into topRows and the other point lists, but these tuples
                // keep the rough corners, so they still define each side's full straight line.
                HTuple topEndRows = topRows.TupleSelect(0).TupleConcat(Last(topRows));
                HTuple topEndCols = topCols.TupleSelect(0).TupleConcat(Last(topCols));
                MarkEnds(topEndRows, topEndCols);
                HTuple rightEndRows = rightRows.TupleSelect(0).TupleConcat(Last(rightRows));
                HTuple rightEndCols = rightCols.TupleSelect(0).TupleConcat(Last(rightCols));
                MarkEnds(rightEndRows, rightEndCols);
                HTuple bottomEndRows = bottomRows.TupleSelect(0).TupleConcat(Last(bottomRows));
                HTuple bottomEndCols = bottomCols.TupleSelect(0).TupleConcat(Last(bottomCols));
                MarkEnds(bottomEndRows, bottomEndCols);
                HTuple leftEndRows = leftRows.TupleSelect(0).TupleConcat(Last(leftRows));
                HTuple leftEndCols = leftCols.TupleSelect(0).TupleConcat(Last(leftCols));
                MarkEnds(leftEndRows, leftEndCols);

                // Polygons built from the current point lists give the contours that the corner
                // circles are intersected with below.
                topPolygon.Dispose();
                HOperatorSet.GenContourPolygonXld(out topPolygon, topRows, topCols);
                leftPolygon.Dispose();
                HOperatorSet.GenContourPolygonXld(out leftPolygon, leftRows, leftCols);

                void MarkCorner(HTuple row, HTuple col)
                {
                    cornerCross.Dispose();
                    HOperatorSet.GenCrossContourXld(out cornerCross, row, col, 36, Radians(45));
                }

                // Each of the four corner steps below follows the same plan: take two points on
                // the adjacent sides at configured distances from the rough corner, build a search
                // box around the chord between them, and let FindLine fit a line in that part of
                // the image. Then intersect that line with both sides' straight lines to get the
                // two ends of the corner cut.
                HTuple findLineThreshold;
                HTuple lineRows, lineCols, lineRow1, lineCol1, lineRow2, lineCol2;
                HTuple midRow, midCol;

                // Top left corner.
                HOperatorSet.IntersectionCircleContourXld(topPolygon, tlRow, tlCol, ExpGetGlobalVar_alg_Broken_CornerLenH() + 5, 0, Radians(360), Text(8780), out HTuple tlTopRow, out HTuple tlTopCol);
                topEndCross.Dispose();
                HOperatorSet.GenCrossContourXld(out topEndCross, tlTopRow, tlTopCol, 100, 0.785398);
                // The top distance was CornerLenH plus 5 and this left distance is CornerLenV, so
                // the two sampled points can sit at different distances from the corner.
                HOperatorSet.IntersectionCircleContourXld(leftPolygon, tlRow, tlCol, ExpGetGlobalVar_alg_Broken_CornerLenV(), 0, Radians(360), Text(8780), out HTuple tlLeftRow, out HTuple tlLeftCol);
                topEndCross.Dispose();
                HOperatorSet.GenCrossContourXld(out topEndCross, tlLeftRow, tlLeftCol, 100, 0.785398);
                tlChordLine.Dispose();
                // The chord between the two sampled points sets the position and angle of the
                // search box.
                HOperatorSet.GenRegionLine(out tlChordLine, tlTopRow, tlTopCol, tlLeftRow, tlLeftCol);
                midRow = (tlTopRow + tlLeftRow) / 2;
                midCol = (tlTopCol + tlLeftCol) / 2;
                tlChordLine.Dispose();
                HOperatorSet.GenRegionLine(out tlChordLine, tlTopRow, tlTopCol, tlLeftRow, tlLeftCol);
                tlSearchBox.Dispose();
                HOperatorSet.GenRectangle2(out tlSearchBox, midRow, midCol, Radians(45), 100, 80);
                // The smallest enclosing rectangle of the chord gives its centre and angle. The
                // box built from it has half-lengths 100 and 50, so it covers the chord and a band
                // around it.
                HOperatorSet.SmallestRectangle2(tlChordLine, out HTuple tlBoxRow, out HTuple tlBoxCol, out HTuple tlBoxPhi, out HTuple tlBoxLen1, out HTuple tlBoxLen2);
                tlSearchBox.Dispose();
                HOperatorSet.GenRectangle2(out tlSearchBox, tlBoxRow, tlBoxCol, tlBoxPhi, 100, 50);
                // The search box is registered for reporting with its labels before it is used to
                // restrict the image.
                AT_AddExecRegion(tlSearchBox, Text(6190), Text(8800), Text(8560), Text(6758), 0, Text(8822));
                tlSearchImage.Dispose();
                // Restricting the corrected image to the box limits FindLine to pixels near this
                // corner.
                HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(), tlSearchBox, out tlSearchImage);
                findLineThreshold = 20;
                tlFoundLine.Dispose();
                // findLineThreshold stays at 20 for all four corners. The sampled points are
                // passed in left-then-top order, and the values 80 and 60 are specific to this
                // corner.
                FindLine(tlSearchImage, out tlFoundLine, tlLeftRow, tlLeftCol, tlTopRow, tlTopCol, 80, Text(8834), Text(8854), findLineThreshold, 60, Text(8868),
                    out lineRows, out lineCols, out lineRow1, out lineCol1, out lineRow2, out lineCol2);
                // The fitted line meets the top side's full line at the new top-left point. If
                // that intersection is empty, topRows[0] keeps the rough corner.
                HOperatorSet.IntersectionLines(topEndRows.TupleSelect(0), topEndCols.TupleSelect(0), topEndRows.TupleSelect(1), topEndCols.TupleSelect(1),
                    lineRow1, lineCol1, lineRow2, lineCol2, out tlRow, out tlCol, out isOverlapping);
                MarkCorner(tlRow, tlCol);
                if (Found(tlRow))
                {
                    topRows[0] = tlRow;
                    topCols[0] = tlCol;
                }
                // The same fitted line meets the left side's full line. After the earlier
                // reversal, the top-left end of the left side is its last element.
                HOperatorSet.IntersectionLines(leftEndRows.TupleSelect(0), leftEndCols.TupleSelect(0), leftEndRows.TupleSelect(1), leftEndCols.TupleSelect(1),
                    lineRow1, lineCol1, lineRow2, lineCol2, out HTuple tlLeftHitRow, out HTuple tlLeftHitCol, out isOverlapping);
                MarkCorner(tlLeftHitRow, tlLeftHitCol);
                if (Found(tlLeftHitRow))
                {
                    leftRows[LastIndex(leftRows)] = tlLeftHitRow;
                    leftCols[LastIndex(leftCols)] = tlLeftHitCol;
                }
                // The corner cut is a two-point polygon from the top-side point to the left-side
                // point. If both intersections are empty, both points are still the rough corner,
                // and the cut has zero length.
                HOperatorSet.GenContourPolygonXld(out HObject cornerTl, topRows.TupleSelect(0).TupleConcat(Last(leftRows)), topCols.TupleSelect(0).TupleConcat(Last(leftCols)));
                ExpSetGlobalVar_glo_CornerTL(cornerTl);

                // Top right corner.
                rightPolygon.Dispose();
                // The right polygon is built here, after the rough corners were written into
                // rightRows, so its first point is the top-right corner.
                HOperatorSet.GenContourPolygonXld(out rightPolygon, rightRows, rightCols);
                // Unlike the top-left step, the top distance here is CornerLenH without the extra
                // 5.
                HOperatorSet.IntersectionCircleContourXld(topPolygon, trRow, trCol, ExpGetGlobalVar_alg_Broken_CornerLenH(), 0, Radians(360), Text(8780), out HTuple trTopRow, out HTuple trTopCol);
                HOperatorSet.IntersectionCircleContourXld(rightPolygon, trRow, trCol, ExpGetGlobalVar_alg_Broken_CornerLenV(), 0, Radians(360), Text(8780), out HTuple trRightRow, out HTuple trRightCol);
                trChordLine.Dispose();
                HOperatorSet.GenRegionLine(out trChordLine, trTopRow, trTopCol, trRightRow, trRightCol);
                HOperatorSet.SmallestRectangle2(trChordLine, out HTuple trBoxRow, out HTuple trBoxCol, out HTuple trBoxPhi, out HTuple trBoxLen1, out HTuple trBoxLen2);
                midRow = (trTopRow + trRightRow) / 2;
                midCol = (trTopCol + trRightCol) / 2;
                trSearchBox.Dispose();
                HOperatorSet.GenRectangle2(out trSearchBox, midRow, midCol, Radians(35), 60, 150);
                trSearchBox.Dispose();
                // The box is again taken from the chord's smallest enclosing rectangle, with
                // half-lengths 100 and 50.
                HOperatorSet.GenRectangle2(out trSearchBox, trBoxRow, trBoxCol, trBoxPhi, 100, 50);
                AT_AddExecRegion(trSearchBox, Text(6190), Text(8880), Text(8560), Text(6758), 0, Text(8902));
                trSearchImage.Dispose();
                HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(), trSearchBox, out trSearchImage);
                trFoundLine.Dispose();
                // The points go top first, then right, and this corner uses 60 and 20 with the
                // Text(8078) and Text(8914) settings.
                FindLine(trSearchImage, out trFoundLine, trTopRow, trTopCol, trRightRow, trRightCol, 60, Text(8078), Text(8854), findLineThreshold, 20, Text(8914),
                    out lineRows, out lineCols, out lineRow1, out lineCol1, out lineRow2, out lineCol2);
                // The new top-right point replaces the last top point only when the intersection
                // is not empty.
                HOperatorSet.IntersectionLines(topEndRows.TupleSelect(0), topEndCols.TupleSelect(0), topEndRows.TupleSelect(1), topEndCols.TupleSelect(1),
                    lineRow1, lineCol1, lineRow2, lineCol2, out trRow, out trCol, out isOverlapping);
                MarkCorner(trRow, trCol);
                if (Found(trRow))
                {
                    topRows[LastIndex(topRows)] = trRow;
                    topCols[LastIndex(topCols)] = trCol;
                }
                // On the right side, the top-right end is index 0 because the right list was not
                // reversed.
                HOperatorSet.IntersectionLines(rightEndRows.TupleSelect(0), rightEndCols.TupleSelect(0), rightEndRows.TupleSelect(1), rightEndCols.TupleSelect(1),
                    lineRow1, lineCol1, lineRow2, lineCol2, out HTuple trRightHitRow, out HTuple trRightHitCol, out isOverlapping);
                MarkCorner(trRightHitRow, trRightHitCol);
                if (Found(trRightHitRow))
                {
                    rightRows[0] = trRightHitRow;
                    rightCols[0] = trRightHitCol;
                }
                // The top-right cut runs from the last top point to the first right point.
                HOperatorSet.GenContourPolygonXld(out HObject cornerTr, Last(topRows).TupleConcat(rightRows.TupleSelect(0)), Last(topCols).TupleConcat(rightCols.TupleSelect(0)));
                ExpSetGlobalVar_glo_CornerTR(cornerTr);

                // Bottom left corner.
                bottomPolygon.Dispose();
                // The bottom polygon is built from the reversed bottom list, so it runs from the
                // bottom-right corner to the bottom-left corner.
                HOperatorSet.GenContourPolygonXld(out bottomPolygon, bottomRows, bottomCols);
                // The left side is sampled at CornerLenV and the bottom side at CornerLenH, both
                // measured from the rough bottom-left corner.
                HOperatorSet.IntersectionCircleContourXld(leftPolygon, blRow, blCol, ExpGetGlobalVar_alg_Broken_CornerLenV(), 0, Radians(360), Text(8780), out HTuple blLeftRow, out HTuple blLeftCol);
                HOperatorSet.IntersectionCircleContourXld(bottomPolygon, blRow, blCol, ExpGetGlobalVar_alg_Broken_CornerLenH(), 0, Radians(360), Text(8780), out HTuple blBottomRow, out HTuple blBottomCol);
                blChordLine.Dispose();
                // The chord's ends are pushed 40 units outward, left on the column and down on the
                // row. The same shifted points are passed to FindLine below.
                HOperatorSet.GenRegionLine(out blChordLine, blLeftRow, blLeftCol - 40, blBottomRow + 40, blBottomCol);
                HOperatorSet.SmallestRectangle2(blChordLine, out HTuple blBoxRow, out HTuple blBoxCol, out HTuple blBoxPhi, out HTuple blBoxLen1, out HTuple blBoxLen2);
                blSearchBox.Dispose();
                // This box has half-lengths 100 and 80, wider across than the 50 used at the other
                // corners.
                HOperatorSet.GenRectangle2(out blSearchBox, blBoxRow, blBoxCol, blBoxPhi, 100, 80);
                AT_AddExecRegion(blSearchBox, Text(6190), Text(8928), Text(8560), Text(6758), 0, Text(8950));
                blSearchImage.Dispose();
                HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(), blSearchBox, out blSearchImage);
                blDarkRegion.Dispose();
                HOperatorSet.Threshold(blSearchImage, out blDarkRegion, 0, 105);
                HOperatorSet.Convexity(blDarkRegion, out HTuple blConvexity);
                blFoundLine.Dispose();
                FindLine(blSearchImage, out blFoundLine, blLeftRow, blLeftCol - 40, blBottomRow + 40, blBottomCol, 80, Text(8078), Text(8854), findLineThreshold, 20, Text(8868),
                    out lineRows, out lineCols, out lineRow1, out lineCol1, out lineRow2, out lineCol2);
                // After the reversal, the bottom-left end of the bottom side is its last element,
                // and it is replaced only on a non-empty hit.
                HOperatorSet.IntersectionLines(bottomEndRows.TupleSelect(0), bottomEndCols.TupleSelect(0), bottomEndRows.TupleSelect(1), bottomEndCols.TupleSelect(1),
                    lineRow1, lineCol1, lineRow2, lineCol2, out blRow, out blCol, out isOverlapping);
                MarkCorner(blRow, blCol);
                if (Found(blRow))
                {
                    bottomRows[LastIndex(bottomRows)] = blRow;
                    bottomCols[LastIndex(bottomCols)] = blCol;
                }
                // The bottom-left end of the reversed left side is index 0, so the left list is
                // now refined at both ends.
                HOperatorSet.IntersectionLines(leftEndRows.TupleSelect(0), leftEndCols.TupleSelect(0), leftEndRows.TupleSelect(1), leftEndCols.TupleSelect(1),
                    lineRow1, lineCol1, lineRow2, lineCol2, out HTuple blLeftHitRow, out HTuple blLeftHitCol, out isOverlapping);
                MarkCorner(blLeftHitRow, blLeftHitCol);
                if (Found(blLeftHitRow))
                {
                    leftRows[0] = blLeftHitRow;
                    leftCols[0] = blLeftHitCol;
                }
                // The bottom-left cut runs from the last bottom point to the first left point.
                HOperatorSet.GenContourPolygonXld(out HObject cornerBl, Last(bottomRows).TupleConcat(leftRows.TupleSelect(0)), Last(bottomCols).TupleConcat(leftCols.TupleSelect(0)));
                ExpSetGlobalVar_glo_CornerBL(cornerBl);

                // Bottom right corner.
                HOperatorSet.IntersectionCircleContourXld(rightPolygon, brRow, brCol, ExpGetGlobalVar_alg_Broken_CornerLenV(), 0, Radians(360), Text(8780), out HTuple brRightRow, out HTuple brRightCol);
                // The right side is sampled at CornerLenV and the bottom side at CornerLenH, both
                // from the rough bottom-right corner, and with no outward shift.
                HOperatorSet.IntersectionCircleContourXld(bottomPolygon, brRow, brCol, ExpGetGlobalVar_alg_Broken_CornerLenH(), 0, Radians(360), Text(8780), out HTuple brBottomRow, out HTuple brBottomCol);
                brChordLine.Dispose();
                HOperatorSet.GenRegionLine(out brChordLine, brRightRow, brRightCol, brBottomRow, brBottomCol);
                HOperatorSet.SmallestRectangle2(brChordLine, out HTuple brBoxRow, out HTuple brBoxCol, out HTuple brBoxPhi, out HTuple brBoxLen1, out HTuple brBoxLen2);
                brSearchBox.Dispose();
                // Half-lengths 100 and 50, as at the top corners.
                HOperatorSet.GenRectangle2(out brSearchBox, brBoxRow, brBoxCol, brBoxPhi, 100, 50);
                AT_AddExecRegion(brSearchBox, Text(6190), Text(8962), Text(8560), Text(6758), 0, Text(8984));
                brSearchImage.Dispose();
                HOperatorSet.ReduceDomain(ExpGetGlobalVar_glo_ImageCorrect(), brSearchBox, out brSearchImage);
                brDarkRegion.Dispose();
                HOperatorSet.Threshold(brSearchImage, out brDarkRegion, 0, 150);
                brFoundLine.Dispose();
                FindLine(brSearchImage, out brFoundLine, brRightRow, brRightCol, brBottomRow, brBottomCol, 60, Text(8078), Text(8854), findLineThreshold, 20, Text(8914),
                    out lineRows, out lineCols, out lineRow1, out lineCol1, out lineRow2, out lineCol2);
                // The bottom-right end of the right side is its last element.
                HOperatorSet.IntersectionLines(rightEndRows.TupleSelect(0), rightEndCols.TupleSelect(0), rightEndRows.TupleSelect(1), rightEndCols.TupleSelect(1),
                    lineRow1, lineCol1, lineRow2, lineCol2, out HTuple brRightHitRow, out HTuple brRightHitCol, out isOverlapping);
                MarkCorner(brRightHitRow, brRightHitCol);
                if (Found(brRightHitRow))
                {
                    rightRows[LastIndex(rightRows)] = brRightHitRow;
                    rightCols[LastIndex(rightCols)] = brRightHitCol;
                }
                // The reversed bottom side starts at the bottom-right corner, so index 0 is the
                // point replaced here.
                HOperatorSet.IntersectionLines(bottomEndRows.TupleSelect(0), bottomEndCols.TupleSelect(0), bottomEndRows.TupleSelect(1), bottomEndCols.TupleSelect(1),
                    lineRow1, lineCol1, lineRow2, lineCol2, out brRow, out brCol, out isOverlapping);
                MarkCorner(brRow, brCol);
                if (Found(brRow))
                {
                    bottomRows[0] = brRow;
                    bottomCols[0] = brCol;
                }
                // The bottom-right cut runs from the first bottom point to the last right point.
                HOperatorSet.GenContourPolygonXld(out HObject cornerBr, bottomRows.TupleSelect(0).TupleConcat(Last(rightRows)), bottomCols.TupleSelect(0).TupleConcat(Last(rightCols)));
                ExpSetGlobalVar_glo_CornerBR(cornerBr);

                // Each side polygon now runs between refined corner points where a refinement was
                // found. The four polygons are stored as global line contours.
                HOperatorSet.GenContourPolygonXld(out HObject topLine, topRows, topCols);
                ExpSetGlobalVar_glo_TopLineXLD(topLine);
                HOperatorSet.GenContourPolygonXld(out HObject bottomLine, bottomRows, bottomCols);
                ExpSetGlobalVar_glo_BottomLineXLD(bottomLine);
                HOperatorSet.GenContourPolygonXld(out HObject leftLine, leftRows, leftCols);
                ExpSetGlobalVar_glo_LeftLineXLD(leftLine);
                HOperatorSet.GenContourPolygonXld(out HObject rightLine, rightRows, rightCols);
                ExpSetGlobalVar_glo_RightLineXLD(rightLine);

                // Each append builds a new combined object, disposes the old outline and keeps the
                // new one. The parts passed in come from globals and are not disposed here.
                void AppendToOutline(HObject part)
                {
                    HOperatorSet.ConcatObj(outline, part, out HObject joined);
                    outline.Dispose();
                    outline = joined;
                }

                // The outline is reset to empty before the four corner cuts are added.
                outline.Dispose();
                HOperatorSet.GenEmptyObj(out outline);
                AppendToOutline(ExpGetGlobalVar_glo_CornerTL());
                AppendToOutline(ExpGetGlobalVar_glo_CornerTR());
                AppendToOutline(ExpGetGlobalVar_glo_CornerBL());
                AppendToOutline(ExpGetGlobalVar_glo_CornerBR());

                // Compare the chamfer lengths of the two corners on each side.
                HOperatorSet.LengthXld(ExpGetGlobalVar_glo_CornerTL(), out HTuple lengthTl);
                // Each corner cut is a two-point polygon, so its length is the straight distance
                // between its two ends.
                HOperatorSet.LengthXld(ExpGetGlobalVar_glo_CornerTR(), out HTuple lengthTr);
                HOperatorSet.LengthXld(ExpGetGlobalVar_glo_CornerBL(), out HTuple lengthBl);
                HOperatorSet.LengthXld(ExpGetGlobalVar_glo_CornerBR(), out HTuple lengthBr);
                // The top pair and the bottom pair are compared. For example, lengths of 30 for
                // the top-left cut and 10 for the top-right cut give a top difference of 20.
                HOperatorSet.TupleAbs(lengthTr - lengthTl, out HTuple topCornerDiff);
                HOperatorSet.TupleAbs(lengthBr - lengthBl, out HTuple bottomCornerDiff);
                // Both differences are reported as data values whether or not they pass.
                AT_AddExecDataValue(Text(6378), Text(8996), Text(9016), topCornerDiff, Text(9032));
                AT_AddExecDataValue(Text(6378), Text(9048), Text(9016), bottomCornerDiff, Text(9066));

                // Draws a box with half-lengths 200 and 200 at the given point and reports it as a
                // defect region. Each call replaces the previous box.
                void MarkDefect(HTuple row, HTuple col)
                {
                    defectBox.Dispose();
                    HOperatorSet.GenRectangle2(out defectBox, row, col, 0, 200, 200);
                    AT_AddExecRegion(defectBox, Text(6378), Text(8622), Text(8696), Text(6748), 0, Text(9082));
                }

                HTuple cornerRows, cornerCols;
                // A difference above alg_connerLenthAbs fails the check. With the example
                // difference of 20 and a limit of 15, a fail result is added here.
                if ((int)topCornerDiff.TupleGreater(ExpGetGlobalVar_alg_connerLenthAbs()) != 0)
                {
                    AT_AddExecResultBool(Text(6378), Text(8660), 0, Text(6406));
                    // The longer of the two cuts is marked. The box is placed 50 units from that
                    // cut's first point, on the side of the matching corner.
                    if ((int)lengthTl.TupleGreater(lengthTr) != 0)
                    {
                        HOperatorSet.GetContourXld(ExpGetGlobalVar_glo_CornerTL(), out cornerRows, out cornerCols);
                        // For the top-left corner the box is moved 50 units down and 50 units
                        // left.
                        MarkDefect(cornerRows.TupleSelect(0) + 50, cornerCols.TupleSelect(0) - 50);
                    }
                    else
                    {
                        HOperatorSet.GetContourXld(ExpGetGlobalVar_glo_CornerTR(), out cornerRows, out cornerCols);
                        MarkDefect(cornerRows.TupleSelect(0) + 50, cornerCols.TupleSelect(0) + 50);
                    }
                }
                // The bottom pair is checked on its own, so a part can report both a top and a
                // bottom failure.
                if ((int)bottomCornerDiff.TupleGreater(ExpGetGlobalVar_alg_connerLenthAbs()) != 0)
                {
                    AT_AddExecResultBool(Text(6378), Text(8660), 0, Text(6406));
                    if ((int)lengthBl.TupleGreater(lengthBr) != 0)
                    {
                        HOperatorSet.GetContourXld(ExpGetGlobalVar_glo_CornerBL(), out cornerRows, out cornerCols);
                        // Bottom corners move the box up by 50 and then left or right depending on
                        // the corner.
                        MarkDefect(cornerRows.TupleSelect(0) - 50, cornerCols.TupleSelect(0) - 50);
                    }
                    else
                    {
                        HOperatorSet.GetContourXld(ExpGetGlobalVar_glo_CornerBR(), out cornerRows, out cornerCols);
                        MarkDefect(cornerRows.TupleSelect(0) - 50, cornerCols.TupleSelect(0) + 50);
                    }
                }

                // The side lines are appended after the four corner cuts, so the outline holds
                // eight separate contours before joining.
                AppendToOutline(ExpGetGlobalVar_glo_TopLineXLD());
                AppendToOutline(ExpGetGlobalVar_glo_BottomLineXLD());
                AppendToOutline(ExpGetGlobalVar_glo_LeftLineXLD());
                AppendToOutline(ExpGetGlobalVar_glo_RightLineXLD());

                // Adjacent contours are joined into a chain, using very large distance limits so
                // that the corner cuts and side lines end up in one contour.
                HOperatorSet.UnionAdjacentContoursXld(outline, out HObject unitedOutline, 15000, 145000, Text(5782));
                outline.Dispose();
                outline = unitedOutline;
                // Closing the contour joins its last point to its first, so the next call can fill
                // it as a region.
                HOperatorSet.CloseContoursXld(outline, out HObject closedOutline);
                outline.Dispose();
                outline = closedOutline;

                // The filled outline becomes the global solar model region. It is handed off to
                // the global and not disposed here.
                HOperatorSet.GenRegionContourXld(outline, out HObject solarModelRegion, Text(9098));
                ExpSetGlobalVar_glo_RegionSolarModel(solarModelRegion);
                HOperatorSet.AreaCenter(ExpGetGlobalVar_glo_RegionSolarModel(), out HTuple modelArea, out HTuple modelRow, out HTuple modelCol);
                // A positive area counts as success and an empty model counts as failure; each
                // case reports its own label.
                if ((int)modelArea.TupleGreater(0) != 0)
                {
                    AT_AddExecResultBool(Text(6190), Text(6220), 1, Text(9114));
                }
                else
                {
                    AT_AddExecResultBool(Text(6190), Text(6220), 0, Text(9136));
                }
                // The final model region is also registered for reporting.
                AT_AddExecRegion(ExpGetGlobalVar_glo_RegionSolarModel(), Text(6190), Text(8622), Text(8560), Text(6758), 0, Text(9158));
            }
            catch (HalconException exception)
            {
                // Any HALCON failure in the steps above is converted into a tuple, logged as an
                // error, reported as a failed result, and then passed to AT_ThrowHalconException.
                exception.ToHTuple(out HTuple errorInfo);
                AT_AddErrorInfor(Text(6190), errorInfo);
                AT_AddExecResultBool(Text(7974), Text(6190), 0, errorInfo);
                AT_ThrowHalconException(Text(6190), errorInfo);
            }
            finally
            {
                // Only the local working objects are released here. The corner cuts, side lines
                // and model region stored in globals are not in this list, so they stay alive
                // after the method returns.
                DisposeAll(solarContour, contourSegments, longSegments, verticalSegments,
                    horizontalSegments, topSegments, bottomSegments, leftSegments,
                    rightSegments, unitedSegments, topEdge, bottomEdge,
                    leftEdge, rightEdge, topStartCircle, topStartCross,
                    topEndCircle, topEndCross, bottomStartCircle, bottomStartCross,
                    bottomEndCircle, bottomEndCross, sideCircle, leftStartCross,
                    leftEndCross, rightStartCross, rightEndCross, topStartLine,
                    leftStartLine, cornerCross, cornerTrCross, cornerBlCross,
                    cornerBrCross, bottomStartMarker, cornerBlBox, cornerBlImage,
                    cornerBlBright, cornerBlDark, endPointCross, topPolygon,
                    leftPolygon, tlChordLine, tlSearchBox, tlSearchImage,
                    tlFoundLine, rightPolygon, trChordLine, trSearchBox,
                    trSearchImage, trFoundLine, bottomPolygon, blChordLine,
                    blSearchBox, blSearchImage, blDarkRegion, blFoundLine,
                    brChordLine, brSearchBox, brSearchImage, brDarkRegion,
                    brFoundLine, outline, defectBox);
            }
        }
    }
}
