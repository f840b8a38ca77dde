/*
 * Declares the state of SolorDetect_TALRADOR, an ImgProcessBase subclass. This state covers AI
 * object lists and helpers, environment tuples and vectors, HALCON iconic globals (image,
 * corrected image, regions, edge contours, corners, search ROI), many HTuple parameters and timing
 * fields. It also defines private get and set accessors through which values reach these fields.
 * HObject setters dispose the object they replace, while HTuple setters only overwrite. GloVar
 * fills the iconic fields with empty objects through those setters. Apart from isIniAi, no field
 * has an initializer, so each holds its default until assigned.
 */
using System.Runtime.CompilerServices;
using ClassBase;
using ATvision_AI;
using HalconDotNet;
using ATAiData;
using dog;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace DALBENIA
{
    public partial class SolorDetect_TALRADOR : ImgProcessBase
    {
        #region glo全局变量

        #region algback量
        /// <summary>
        /// These three references have no initializer and no accessor in this class, so they are
        /// null until assigned.
        /// </summary>
        private List<AtvisionAiClass> AtvisionAiClassList;
        private AlgVar_TALRADOR algVars;
        private DogUtil dogUtil;
        /// <summary>
        /// The = false only restates the bool default; the field is still false before any
        /// assignment.
        /// </summary>
        private bool isIniAi = false;
        /// <summary>
        /// This public field has no accessor, so any code holding the instance can read or set it
        /// directly; its default is false.
        /// </summary>
        public bool isAcqExcep;
        #endregion

        #region Env量
        /// <summary>
        /// The error and test tuples are the only environment fields with get and set pairs below.
        /// Those setters overwrite the tuple without disposing anything.
        /// </summary>
        private HTuple glo_errorInfor;
        private HTuple glo_testInfor;
        /// <summary>
        /// HObjectVector holds iconic objects and HTupleVector holds tuples, both in HALCON's
        /// nested-vector form. None of these has an initializer, so each is null until something
        /// assigns it.
        /// </summary>
        private HObjectVector glo_execRegion;
        private HTupleVector glo_execDataValueList;
        private HTupleVector glo_execResultBoolList;
        private HTupleVector glo_execRegionInfor;
        private HTupleVector glo_CountSeconds;
        #endregion

        #region alg图像和区域
        /// <summary>
        /// 图像
        /// </summary>
        private HObject glo_Image;
        /// <summary>
        /// 图像小**矫正
        /// </summary>
        private HObject glo_ImageCorrect;
        /// <summary>
        /// 太阳片的检测的大区域 
        /// </summary>
        private HObject glo_SolarRegion;

        /// <summary>
        /// 框太阳片模板+向外100的范围 优化处理
        /// </summary>
        private HObject glo_RegionSolarModel;
        /// <summary>
        ///  上边缘
        /// </summary>
        private HObject glo_TopLineXLD;
        /// <summary>
        /// 下边缘
        /// </summary>
        private HObject glo_BottomLineXLD;
        /// <summary>
        /// 左边缘
        /// </summary>
        private HObject glo_LeftLineXLD;
        /// <summary>
        /// 右边缘
        /// </summary>
        private HObject glo_RightLineXLD;
        /// <summary>
        /// 左上角 
        /// </summary>
        private HObject glo_CornerTL;
        /// <summary>
        /// 右上角 
        /// </summary>
        private HObject glo_CornerTR;
        /// <summary>
        /// 左下角 
        /// </summary>
        private HObject glo_CornerBL;
        /// <summary>
        /// 右下角 
        /// </summary>
        private HObject glo_CornerBR;
        /// <summary>
        /// 搜索图片区域
        /// </summary>
        private HObject glo_SearchRoi;
        #endregion
        #region alg参数

        /// <summary>
        /// alg_Base_Scale and the two Location tuples have get and set pairs near the end of this
        /// class. Like every HTuple field here, they start null.
        /// </summary>
        private HTuple alg_Base_Scale;
        private HTuple alg_Location_Thr;

        private HTuple alg_Location_BlackThrMin;

        /// <summary>
        /// There are nine broken tuples, from Enable to BlackGrayValue, and each has a plain get
        /// and set pair further down.
        /// </summary>
        private HTuple alg_Broken_Enable;
        private HTuple alg_Broken_Depth;
        private HTuple alg_Broken_Width;
        /// <summary>
        /// //斜的角的大小
        /// </summary>
        private HTuple alg_Broken_CornerLenH;
        /// <summary>
        /// CornerLenV is stored apart from CornerLenH, so the two lengths can differ and writing
        /// one leaves the other as it was.
        /// </summary>
        private HTuple alg_Broken_CornerLenV;
        private HTuple alg_Broken_GrayValue;
        /// <summary>
        /// //左右缺片的判断偏差值
        /// </summary>
        private HTuple alg_Broken_OffsetPix;

        private HTuple alg_Broken_Ero;
        /// <summary>
        /// BlackGrayValue and GrayValue are independent fields. Neither setter reads or limits the
        /// other value.
        /// </summary>
        private HTuple alg_Broken_BlackGrayValue;

        private HTuple alg_EdgeChip_Enable;
        private HTuple alg_EdgeChip_Thr;
        /// <summary>
        /// This is a different field from alg_EdgeChiprRightLeft_Thr declared below. The two
        /// spellings have separate accessor pairs, and writing one leaves the other unchanged.
        /// </summary>
        private HTuple alg_EdgeChip_RightLeftThr;

        private HTuple alg_EdgeChip_Area;
        private HTuple alg_EdgeChip_Width;
        private HTuple alg_EdgeChip_Height;

        /// <summary>
        /// The accessors for the hide-crack, edge, inner-hide, chamfer, line-invert and ROI tuples
        /// sit with GloVar, not in the accessor region below.
        /// </summary>
        private HTuple alg_HideCrack_Enable;
        private HTuple alg_HideCrack_Ero;
        private HTuple alg_HideCrack_Thr;
        private HTuple alg_HideCrack_Area;
        private HTuple alg_HideCrack_Length;
        private HTuple alg_HideCrack_Direction;


        private HTuple alg_Edge_Enable;
        private HTuple alg_Edge_Ero;
        /// <summary>
        /// 上下轴方向缺陷检测
        /// </summary>
        private HTuple alg_Edge_BDDil;
        /// <summary>
        ///  左右轴方向缺陷检测
        /// </summary>
        private HTuple alg_Edge_LRDil;
        private HTuple alg_Edge_BDCarckSize;
        private HTuple alg_Edge_LRCarckSize;
        /// <summary>
        /// The spelling Ththreshold is repeated in the accessor names, and alg_Chamfer_Ththreshold
        /// follows the same pattern.
        /// </summary>
        private HTuple alg_Edge_UpDownThthreshold;
        /// <summary>
        /// 当有两种光源的时候判断去除边的误检的（上下部分） 太亮的部分大于阈值的时候，去除上下过亮的边框部分
        /// </summary>
        private HTuple alg_DoubleSolor_GrayMean;
        /// <summary>
        /// 矫正的阈值
        /// </summary>
        private HTuple alg_Correct_Thr;


        private HTuple alg_InnerHide_Enable;
        private HTuple alg_InnerHide_Dil;
        private HTuple alg_InnerHide_Ero;
        private HTuple alg_InnerHide_SizeMin;
        private HTuple alg_InnerHide_ThrMin;
        private HTuple alg_InnerHide_ThrMax;


        private HTuple alg_Chamfer_Enable;
        private HTuple alg_Chamfer_Ththreshold;
        private HTuple alg_Chamfer_OldThr;
        private HTuple alg_Chamfer_OldSize;
        private HTuple alg_Chamfer_OldEro;
        private HTuple alg_Chamfer_Size;
        private HTuple alg_Chamfer_Ero;

        private HTuple alg_LineIvert_Enable;
        private HTuple alg_LIneIvert_Count;
        private HTuple alg_LineIvert_Direction;
        private HTuple alg_LineIvert_IsCrosswise;
        private HTuple alg_LineIvert_Thr;


        /// <summary>
        /// One declaration creates four separate fields, each with its own get and set pair.
        /// </summary>
        private HTuple alg_ROI_LeftX, alg_ROI_LeftY, alg_ROI_RightX, alg_ROI_RightY;


        /// <summary>
        /// Ten fields share one declaration. Each one has a get and set pair below in the same
        /// plain-overwrite form.
        /// </summary>
        private HTuple alg_EnableBrokenNewBig, alg_EnableBrokenNew, alg_ConerWith, alg_ConerAare, alg_LrWith, alg_LrAare, alg_UdHeght, alg_UdrAare, alg_ThredNew, alg_EnableAdgeChip;

        /// <summary>
        /// Its accessors are ExpGetGlobalVar_alg_EdgeChiprRightLeft_Thr and
        /// ExpSetGlobalVar_alg_EdgeChiprRightLeft_Thr, which read and write only this field.
        /// </summary>
        private HTuple alg_EdgeChiprRightLeft_Thr;

        private HTuple alg_connerLenthAbs;
        #endregion


        #region 右侧---Log
        /// <summary>
        /// 总程序时间
        /// </summary>
        private string TimeAi;
        /// <summary>
        /// 信号交换时间
        /// </summary>
        private string timeTradSignal;
        /// <summary>
        /// /总时间stewatch
        /// </summary>
        private Stopwatch stopwatch;
        /// <summary>
        /// AI时间stewatch
        /// </summary>
        private Stopwatch stopwatchAi;

        #endregion
        /// <summary>
        /// 主执行程序里面启动
        /// </summary>
        private HObject image;
        /// <summary>
        /// No access modifier is given, so the list is private. It has no initializer and is null
        /// until assigned.
        /// </summary>
        List<NgRegionInfo> ngRegionList;
        #endregion

        #region _hv

        /// <summary>
        /// Because the field is static, one handle is shared by every instance of the class; a
        /// value stored through one instance is seen by all the others.
        /// </summary>
        private static HTuple _halHandle;
        /// <summary>
        /// Width and height are instance tuples with no accessors here, and they stay null until
        /// assigned.
        /// </summary>
        private HTuple _hv_width;
        private HTuple _hv_height;

        #endregion

        #region 全局变量访问

        /// <summary>
        /// Returns the tuple object as stored, with no copy made in this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_glo_errorInfor()
        {
            return glo_errorInfor;
        }

        /// <summary>
        /// The previous tuple is dropped without Dispose, unlike the HObject setters below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_errorInfor(HTuple val)
        {
            glo_errorInfor = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_glo_testInfor()
        {
            return glo_testInfor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_testInfor(HTuple val)
        {
            glo_testInfor = val;
        }

        /// <summary>
        /// Returns the live object, not a copy. The caller must not dispose it, or the field would
        /// hold a disposed object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_Image()
        {
            return glo_Image;
        }

        /// <summary>
        /// The setter takes ownership: it disposes the object held before and then stores the new
        /// one. Passing in the object already stored would dispose it before keeping it, so each
        /// call needs a different object. For example, set A and then set B: A is disposed on the
        /// second call, and B stays until the next call or GloVar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_Image(HObject obj)
        {
            // The null check covers the first call, when the field has never been assigned and
            // there is nothing to free.
            if (glo_Image != null)
                glo_Image.Dispose();
            glo_Image = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_ImageCorrect()
        {
            return glo_ImageCorrect;
        }

        /// <summary>
        /// The corrected image follows the same dispose-then-store rule, so a reference taken
        /// earlier from its getter becomes invalid here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_ImageCorrect(HObject obj)
        {
            if (glo_ImageCorrect != null)
                glo_ImageCorrect.Dispose();
            glo_ImageCorrect = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_SolarRegion()
        {
            return glo_SolarRegion;
        }

        /// <summary>
        /// Replacing the solar region frees the old region. Regions derived from it and held
        /// elsewhere are separate objects, and this setter does not touch them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_SolarRegion(HObject obj)
        {
            if (glo_SolarRegion != null)
                glo_SolarRegion.Dispose();
            glo_SolarRegion = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_RegionSolarModel()
        {
            return glo_RegionSolarModel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_RegionSolarModel(HObject obj)
        {
            if (glo_RegionSolarModel != null)
                glo_RegionSolarModel.Dispose();
            glo_RegionSolarModel = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_TopLineXLD()
        {
            return glo_TopLineXLD;
        }

        /// <summary>
        /// The four edge-contour setters from here to the right line each free only their own
        /// previous contour.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_TopLineXLD(HObject obj)
        {
            if (glo_TopLineXLD != null)
                glo_TopLineXLD.Dispose();
            glo_TopLineXLD = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_BottomLineXLD()
        {
            return glo_BottomLineXLD;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_BottomLineXLD(HObject obj)
        {
            if (glo_BottomLineXLD != null)
                glo_BottomLineXLD.Dispose();
            glo_BottomLineXLD = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_LeftLineXLD()
        {
            return glo_LeftLineXLD;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_LeftLineXLD(HObject obj)
        {
            if (glo_LeftLineXLD != null)
                glo_LeftLineXLD.Dispose();
            glo_LeftLineXLD = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_RightLineXLD()
        {
            return glo_RightLineXLD;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_RightLineXLD(HObject obj)
        {
            if (glo_RightLineXLD != null)
                glo_RightLineXLD.Dispose();
            glo_RightLineXLD = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_CornerTL()
        {
            return glo_CornerTL;
        }

        /// <summary>
        /// The corner setters follow the same rule. Storing one object in two corner fields would
        /// let the first later replacement dispose an object the other field still holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_CornerTL(HObject obj)
        {
            if (glo_CornerTL != null)
                glo_CornerTL.Dispose();
            glo_CornerTL = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_CornerTR()
        {
            return glo_CornerTR;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_CornerTR(HObject obj)
        {
            if (glo_CornerTR != null)
                glo_CornerTR.Dispose();
            glo_CornerTR = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_CornerBL()
        {
            return glo_CornerBL;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_CornerBL(HObject obj)
        {
            if (glo_CornerBL != null)
                glo_CornerBL.Dispose();
            glo_CornerBL = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_CornerBR()
        {
            return glo_CornerBR;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_CornerBR(HObject obj)
        {
            if (glo_CornerBR != null)
                glo_CornerBR.Dispose();
            glo_CornerBR = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HObject ExpGetGlobalVar_glo_SearchRoi()
        {
            return glo_SearchRoi;
        }

        /// <summary>
        /// SearchRoi is the last iconic setter. It is also the last one GloVar calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_glo_SearchRoi(HObject obj)
        {
            if (glo_SearchRoi != null)
                glo_SearchRoi.Dispose();
            glo_SearchRoi = obj;
        }

        /// <summary>
        /// From here down the setters hold HTuple values: plain overwrite, no disposal, no
        /// validation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Correct_Thr()
        {
            return alg_Correct_Thr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Correct_Thr(HTuple val)
        {
            alg_Correct_Thr = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_DoubleSolor_GrayMean()
        {
            return alg_DoubleSolor_GrayMean;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_DoubleSolor_GrayMean(HTuple val)
        {
            alg_DoubleSolor_GrayMean = val;
        }

        /// <summary>
        /// alg_connerLenthAbs is spelled this way in both the field and its accessors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_connerLenthAbs()
        {
            return alg_connerLenthAbs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_connerLenthAbs(HTuple val)
        {
            alg_connerLenthAbs = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_EnableAdgeChip()
        {
            return alg_EnableAdgeChip;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_EnableAdgeChip(HTuple val)
        {
            alg_EnableAdgeChip = val;
        }

        /// <summary>
        /// This pair serves alg_EdgeChiprRightLeft_Thr only; alg_EdgeChip_RightLeftThr has its own
        /// getter at the end of this region.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_EdgeChiprRightLeft_Thr()
        {
            return alg_EdgeChiprRightLeft_Thr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_EdgeChiprRightLeft_Thr(HTuple val)
        {
            alg_EdgeChiprRightLeft_Thr = val;
        }

        /// <summary>
        /// The ten accessor pairs from here through EnableBrokenNewBig cover the ten fields of the
        /// shared declaration above, one pair per field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_ThredNew()
        {
            return alg_ThredNew;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_ThredNew(HTuple val)
        {
            alg_ThredNew = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_EnableBrokenNew()
        {
            return alg_EnableBrokenNew;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_EnableBrokenNew(HTuple val)
        {
            alg_EnableBrokenNew = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_ConerWith()
        {
            return alg_ConerWith;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_ConerWith(HTuple val)
        {
            alg_ConerWith = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_ConerAare()
        {
            return alg_ConerAare;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_ConerAare(HTuple val)
        {
            alg_ConerAare = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_LrWith()
        {
            return alg_LrWith;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_LrWith(HTuple val)
        {
            alg_LrWith = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_LrAare()
        {
            return alg_LrAare;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_LrAare(HTuple val)
        {
            alg_LrAare = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_UdHeght()
        {
            return alg_UdHeght;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_UdHeght(HTuple val)
        {
            alg_UdHeght = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_UdrAare()
        {
            return alg_UdrAare;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_UdrAare(HTuple val)
        {
            alg_UdrAare = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_EnableBrokenNewBig()
        {
            return alg_EnableBrokenNewBig;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_EnableBrokenNewBig(HTuple val)
        {
            alg_EnableBrokenNewBig = val;
        }

        /// <summary>
        /// The scale tuple is returned and replaced as a whole, with no conversion or range check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Base_Scale()
        {
            return alg_Base_Scale;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Base_Scale(HTuple val)
        {
            alg_Base_Scale = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Location_Thr()
        {
            return alg_Location_Thr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Location_Thr(HTuple val)
        {
            alg_Location_Thr = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Location_BlackThrMin()
        {
            return alg_Location_BlackThrMin;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Location_BlackThrMin(HTuple val)
        {
            alg_Location_BlackThrMin = val;
        }

        /// <summary>
        /// The nine broken accessor pairs follow in declaration order, each touching one field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Broken_Enable()
        {
            return alg_Broken_Enable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Broken_Enable(HTuple val)
        {
            alg_Broken_Enable = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Broken_Depth()
        {
            return alg_Broken_Depth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Broken_Depth(HTuple val)
        {
            alg_Broken_Depth = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Broken_Width()
        {
            return alg_Broken_Width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Broken_Width(HTuple val)
        {
            alg_Broken_Width = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Broken_CornerLenH()
        {
            return alg_Broken_CornerLenH;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Broken_CornerLenH(HTuple val)
        {
            alg_Broken_CornerLenH = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Broken_CornerLenV()
        {
            return alg_Broken_CornerLenV;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Broken_CornerLenV(HTuple val)
        {
            alg_Broken_CornerLenV = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Broken_GrayValue()
        {
            return alg_Broken_GrayValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Broken_GrayValue(HTuple val)
        {
            alg_Broken_GrayValue = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Broken_OffsetPix()
        {
            return alg_Broken_OffsetPix;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Broken_OffsetPix(HTuple val)
        {
            alg_Broken_OffsetPix = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Broken_Ero()
        {
            return alg_Broken_Ero;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Broken_Ero(HTuple val)
        {
            alg_Broken_Ero = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_Broken_BlackGrayValue()
        {
            return alg_Broken_BlackGrayValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_Broken_BlackGrayValue(HTuple val)
        {
            alg_Broken_BlackGrayValue = val;
        }

        /// <summary>
        /// The edge-chip Enable and Thr pairs are here, while the Area, Width and Height pairs sit
        /// with GloVar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_EdgeChip_Enable()
        {
            return alg_EdgeChip_Enable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_EdgeChip_Enable(HTuple val)
        {
            alg_EdgeChip_Enable = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_EdgeChip_Thr()
        {
            return alg_EdgeChip_Thr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpSetGlobalVar_alg_EdgeChip_Thr(HTuple val)
        {
            alg_EdgeChip_Thr = val;
        }

        /// <summary>
        /// Only the getter is here. ExpSetGlobalVar_alg_EdgeChip_RightLeftThr, declared beside
        /// GloVar, writes the same field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HTuple ExpGetGlobalVar_alg_EdgeChip_RightLeftThr()
        {
            return alg_EdgeChip_RightLeftThr;
        }

        #endregion
    }
}
