/*
 * Checks an image for large foreground blobs that cover the inner edge band of its background
 * area, composes four images into one labelled 2×2 picture, and sets up the detector's shared
 * state. DetectUnregular thresholds a background gray range chosen by algVars and takes that
 * region's bounding box. It keeps a 10-pixel band just inside the box and reports through
 * hv_IsGoon1 whether large mid-gray blobs cover more than 1000 pixels of that band. The two
 * MergerImg overloads draw four images into quadrants and add colored text. The constructor
 * creates the collections, vectors and stopwatches that the class's members share.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using ClassBase;
using dog;
using HalconDotNet;
using ATvision_AI;
using static StringTable.StringTable;


namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        #region 上下透检测
        /// <summary>
        /// hv_IsGoon1 is assigned before every return. It is 1 when the image domain is empty, when
        /// the band overlap exceeds 1000 pixels, or when a Halcon error occurs inside the inner
        /// try, and 0 otherwise. Errors in the first threshold, the area check or the bounding box
        /// are rethrown after all region handles are disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DetectUnregular(HObject ho_Image, out HTuple hv_IsGoon1)
        {
            HObject ho_Region = null, ho_Border = null, ho_OuterBox = null;
            HObject ho_RegionDifference = null, ho_ConnectedRegions = null, ho_SelectedRegions = null;
            HObject ho_RegionIntersection = null;

            // Local control variables 

            HTuple hv_Row12 = null, hv_Column12 = null;
            HTuple hv_Row22 = null, hv_Column22 = null;
            HTuple hv_CountObj = new HTuple();
            HOperatorSet.GenEmptyObj(out ho_Region);
            HOperatorSet.GenEmptyObj(out ho_Border);
            HOperatorSet.GenEmptyObj(out ho_OuterBox);
            HOperatorSet.GenEmptyObj(out ho_RegionDifference);
            HOperatorSet.GenEmptyObj(out ho_ConnectedRegions);
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions);
            HOperatorSet.GenEmptyObj(out ho_RegionIntersection);
            try
            {
                // Each HObject is disposed before an operator writes into it, so the handle made
                // by GenEmptyObj or by an earlier step is released instead of leaked.
                ho_Region.Dispose();

                // The background is taken as gray values 0 to 10 on a dark setup and 240 to 255
                // otherwise.
                if (algVars.Enable_BlackGroud)
                 HOperatorSet.Threshold(ho_Image, out ho_Region, 0, 10);
                else
                    HOperatorSet.Threshold(ho_Image, out ho_Region, 240, 255);

                HTuple Area; HTuple Row; HTuple Column;
                HOperatorSet.AreaCenter(ho_Image, out Area, out Row, out Column);
                // AreaCenter here measures the image domain, not the thresholded region; an empty
                // domain gives area 0, and the method then reports 1 without running the band
                // test.
                if ((int)(new HTuple(Area.TupleGreater(0))) == 0)
                {
                    hv_IsGoon1 = 1;
                    ho_Region.Dispose();
                    ho_Border.Dispose();
                    ho_OuterBox.Dispose();
                    ho_RegionDifference.Dispose();
                    ho_ConnectedRegions.Dispose();
                    ho_SelectedRegions.Dispose();
                    ho_RegionIntersection.Dispose();
                    return;
                }

                HOperatorSet.SmallestRectangle1(ho_Region, out hv_Row12, out hv_Column12,
                    out hv_Row22, out hv_Column22);
                ho_Border.Dispose();
                HOperatorSet.GenRectangle1(out ho_Border, hv_Row12, hv_Column12, hv_Row22,
                    hv_Column22);

                try
                {
                    ho_Border.Dispose();
                    // The inner rectangle is the box shrunk by 10 pixels on each side, so
                    // subtracting it from the full box leaves a 10-pixel frame; e.g. a box from
                    // (0,0) to (1000,2000) gives an inner rectangle from (10,10) to (990,1990).
                    HOperatorSet.GenRectangle1(out ho_Border, hv_Row12 + 10, hv_Column12 + 10, hv_Row22 - 10,
                        hv_Column22 - 10);

                    ho_OuterBox.Dispose();
                    HOperatorSet.GenRectangle1(out ho_OuterBox, hv_Row12, hv_Column12,
      hv_Row22, hv_Column22);

                    ho_RegionDifference.Dispose();
                    HOperatorSet.Difference(ho_OuterBox, ho_Border, out ho_RegionDifference);

                    // ho_Region now holds gray values 20 to 240; the background region is no
                    // longer needed once its box has been taken.
                    ho_Region.Dispose();
                    HOperatorSet.Threshold(ho_Image, out ho_Region, 20, 240);

                    ho_ConnectedRegions.Dispose();
                    HOperatorSet.Connection(ho_Region, out ho_ConnectedRegions);
                    ho_SelectedRegions.Dispose();
                    // Keeps the large blobs: area from 100000 to 9999999 pixels and height from
                    // 200 to 10000 rows.
                    HOperatorSet.SelectShape(ho_ConnectedRegions, out ho_SelectedRegions, new HTuple((new HTuple("area"
                         )).TupleConcat(
                        "height")), "and", new HTuple(100000).TupleConcat(
                        200), new HTuple(9999999).TupleConcat(
                        10000));

                    ho_RegionIntersection.Dispose();
                    // Each selected blob is intersected with the frame, so Area1 holds one overlap
                    // area per blob.
                    HOperatorSet.Intersection(ho_SelectedRegions, ho_RegionDifference, out ho_RegionIntersection);

                    HTuple Area1; HTuple Row1; HTuple Column1;
                    HOperatorSet.AreaCenter(ho_RegionIntersection, out Area1, out Row1, out Column1);
                    HOperatorSet.CountObj(ho_RegionIntersection, out hv_CountObj);

                    hv_IsGoon1 = 0;

                    // The overlaps are summed over all blobs: two blobs covering 600 and 500 frame
                    // pixels give 1100, which is above 1000, so the flag is set; 600 alone leaves
                    // it at 0.
                    if ((int)(new HTuple(Area1.TupleSum().TupleGreater(1000))) != 0)
                    {
                        hv_IsGoon1 = 1;
                    }
                }

                catch (HalconDotNet.HalconException e)
                {
                    // Failures in the band test are logged and counted as a positive result, and
                    // execution then falls through to the shared disposal below.
                    HTuple jieguo;
                    e.ToHTuple(out jieguo);
                    LogUtil.LogError(e.ToString());

                    hv_IsGoon1 = 1;
                }



                ho_Region.Dispose();
                ho_Border.Dispose();
                ho_OuterBox.Dispose();
                ho_RegionDifference.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionIntersection.Dispose();

                return;
            }
            catch (HalconDotNet.HalconException ex)
            {
                // Releases every region handle before the exception reaches the caller; hv_IsGoon1
                // gets no value on this path.
                ho_Region.Dispose();
                ho_Border.Dispose();
                ho_OuterBox.Dispose();
                ho_RegionDifference.Dispose();
                ho_ConnectedRegions.Dispose();
                ho_SelectedRegions.Dispose();
                ho_RegionIntersection.Dispose();
                throw ex;
            }
        }
        #endregion

        #region 不规则合并
        /// <summary>
        /// Draws the four images into a fixed 1408×768 canvas, each scaled to a 704×384 quadrant:
        /// index 0 top-left, 1 top-right, 2 bottom-left, 3 bottom-right, so arrMap must hold at
        /// least four images. The 上 label is green when Left is true and red otherwise, and the 下
        /// label follows Right the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private System.Drawing.Image MergerImg(System.Drawing.Image[] arrMap, bool Left, bool Right)
        {
            int W = 1408;
            int H = 768;
            System.Drawing.Bitmap newImg = new System.Drawing.Bitmap(W, H);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newImg);//建立sImg Image对象的绘图面
            g.Clear(System.Drawing.Color.White);

            g.DrawImage(arrMap[0], 0, 0, 704, 384);            //将sImg复制到干净画布的0，0坐标处
            g.DrawImage(arrMap[1], 704, 0, 704, 384);
            g.DrawImage(arrMap[2], 0, 384, 704, 384);
            g.DrawImage(arrMap[3], 704, 384, 704, 384);
            // With a 50-pixel font, both labels start at y=337 and so sit across the row boundary
            // at y=384, one in each half of the canvas.
            using (System.Drawing.Font font = new System.Drawing.Font("Verdana",
                50F,
                System.Drawing.GraphicsUnit.Pixel))
            using (System.Drawing.SolidBrush leftBrush = new System.Drawing.SolidBrush(Left ? Color.LightGreen : Color.Red))
            using (System.Drawing.SolidBrush rightBrush = new System.Drawing.SolidBrush(Right ? Color.LightGreen : Color.Red))
            {
                g.DrawString("上", font,
                    leftBrush,
                    new System.Drawing.PointF(336, 337));//写出来的字符串的位置
                g.DrawString("下", font,
                    rightBrush,
                    new System.Drawing.PointF(1009, 337));//写出来的字符串的位置
            }
            // The Graphics object is disposed here, but the bitmap is returned and stays with the
            // caller.
            g.Dispose();

            return newImg;

        }


        /// <summary>
        /// The canvas is twice arrMap[0]'s size and every image is drawn at arrMap[0]'s size, so
        /// images of other sizes are scaled. For example, a 700×400 first image gives a 1400×800
        /// canvas with quadrants at x 0 or 700 and y 0 or 400, in the same index layout as the
        /// other overload.
        /// </summary>
        private System.Drawing.Image MergerImg(System.Drawing.Image[] arrMap, bool Res)
        {
            int W = arrMap[0].Width * 2;
            int H = arrMap[0].Height * 2;
            System.Drawing.Bitmap newImg = new System.Drawing.Bitmap(W, H);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newImg);//建立sImg Image对象的绘图面
            g.Clear(System.Drawing.Color.White);

            g.DrawImage(arrMap[0], 0, 0, arrMap[0].Width, arrMap[0].Height);            //将sImg复制到干净画布的0，0坐标处
            g.DrawImage(arrMap[2], 0, arrMap[0].Height, arrMap[0].Width, arrMap[0].Height);
            g.DrawImage(arrMap[1], arrMap[0].Width, 0, arrMap[0].Width, arrMap[0].Height);
            g.DrawImage(arrMap[3], arrMap[0].Width, arrMap[0].Height, arrMap[0].Width, arrMap[0].Height);
            using (System.Drawing.Font font = new System.Drawing.Font("Verdana",
                150F,
                System.Drawing.GraphicsUnit.Pixel))
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(Res ? Color.LightGreen : Color.Red))
            {
                // The string-table text starts 75 pixels up and left of the canvas center, so with
                // a 150-pixel font it covers the center; it is green when Res is true and red
                // otherwise.
                g.DrawString(Get(11210), font,
                    brush,
                    new System.Drawing.PointF(arrMap[0].Width - 75, arrMap[0].Height - 75));//写出来的字符串的位置
            }

            g.Dispose();

            return newImg;

        }
        #endregion

        #region 构造

        /// <summary>
        /// Creates the collections, the Halcon vectors of dimension 1 and the stopwatches; both
        /// stopwatches start stopped, and the two timing strings start empty, not null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SolorDetect_TALRADOR()
        {
            AtvisionAiClassList = new List<AtvisionAiClass>();
            algVars = new AlgVar_TALRADOR();
            dogUtil = new DogUtil();
            glo_execRegion = new HObjectVector(1);
            glo_execDataValueList = new HTupleVector(1);
            glo_execResultBoolList = new HTupleVector(1);
            glo_execRegionInfor = new HTupleVector(1);
            glo_CountSeconds = new HTupleVector(1);
            TimeAi = "";
            timeTradSignal = "";
            stopwatch = new System.Diagnostics.Stopwatch();
            stopwatchAi = new System.Diagnostics.Stopwatch();
            ngRegionList = new List<NgRegionInfo>();
        }
        #endregion
    }
}
