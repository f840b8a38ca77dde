using ClassBase;
using System;
using System.ComponentModel;

namespace DALBENIA
{
    /// <summary>
    /// Settings object for the inspection station, grouped by check, with each group's first
    /// property tagged with a Description attribute that names the group. Every value is a public
    /// auto-property whose default comes from its initializer, so a plain new instance starts with
    /// AI off, classic checks on, a 0.18 base scale and a 35 font size. The class is marked
    /// Serializable and derives from AlgBase, so renaming or retyping a property changes the
    /// serialized shape any saved settings rely on. Nothing here clamps or cross-checks values:
    /// thresholds, sizes and scores are stored exactly as set, including negative, zero or
    /// out-of-order pairs, and any range rules must be enforced by the code that reads them. Most
    /// sizes and thresholds are doubles even where a whole number is expected, such as the element
    /// count and the direction values.
    /// </summary>
    [Serializable]
    public class AlgVar_TALRADOR : AlgBase
    {
        #region   AI参数

        /// <summary>
        /// AI使能
        /// </summary>
        [Description("使能")]
        public bool Enable_Ai { get; set; } = false;

        /// <summary>
        /// 超小破片
        /// </summary>
        public bool Enable_AiBraek { get; set; } = true;


        /// <summary>
        /// 小破片
        /// </summary>
        public bool Enable_AISubfissure { get; set; } = true;

        /// <summary>
        /// 破片
        /// </summary>
        public bool Enable_AIFragment { get; set; } = true;

        /// <summary>
        /// 脏污
        /// </summary>
        public bool Enable_AISmudgy { get; set; } = true;

        /// <summary>
        /// AI标注式使能
        /// </summary>
        public bool Enable_AiGpu { get; set; } = false;

        /// <summary>
        /// 传统使能
        /// </summary>
        public bool Enable_Tradion { get; set; } = true;


        /// <summary>
        /// 黑尽参数
        /// </summary>
        public bool Enable_BlackGroud { get; set; } = false;



        /// <summary>
        /// 小破片分数
        /// </summary>
        [Description("AI参数")]
        public double Score_AISubfissure { get; set; } = 0.4;


        /// <summary>
        /// 破片分数
        /// </summary>
        public double Score_AIFragment { get; set; } = 0.2;

        /// <summary>
        /// 污渍分数
        /// </summary>
        public double Score_AISmudgy { get; set; } = 0.2;

        /// <summary>
        /// 超小破片分数
        /// </summary>
        public double Score_AiBreak { get; set; } = 0.2;

        /// <summary>
        /// 小破片使能
        /// </summary>
        [Description("小破片")]
        public Boolean WhriteBreak_EnableBrokenNew { get; set; } = false;

        /// <summary>
        /// 角落小破片的白色框体
        /// </summary>
        public double WhriteBreak_ConerWith { get; set; } = 2;

        /// <summary>
        /// 角落小破片除外的区域
        /// </summary>
        public double WhriteBreak_ConerAare { get; set; } = 15;

        /// <summary>
        /// 边框小破片的白色框体
        /// </summary>
        public double WhriteBreak_LrWith { get; set; } = 2;

        /// <summary>
        /// 边框小破片除外的区域
        /// </summary>
        public double WhriteBreak_LrAare { get; set; } = 8;

        /// <summary>
        /// 上表面小破片的白色宽度
        /// </summary>
        public double WhriteBreak_UdHeght { get; set; } = 3;

        /// <summary>
        /// 上表面小破片除外的区域
        /// </summary>
        public double WhriteBreak_UdrAare { get; set; } = 8;

        /// <summary>
        /// 小破片二值化阈值
        /// </summary>
        public double WhriteBreak_ThredNew { get; set; } = 240;

        /// <summary>
        /// 小破片使能
        /// </summary>
        public Boolean WhriteBreak_EnableBrokenNewBig { get; set; } = false;

        #endregion

        #region  基础参数        
        /// <summary>
        /// 基础比例尺
        /// </summary>
        [Description("基础参数")]
        public Double Base_Scale { get; set; } = 0.18;
        #endregion

        #region 定位参数

        /// <summary>
        /// 定位阈值
        /// </summary>
        [Description("定位参数")]
        public double Location_Thr { get; set; } = 200;

        /// <summary>
        /// 矫正定位图像
        /// </summary>
        public double Location_CorrectThr { get; set; } = 20;

        /// <summary>
        /// 定位黑框的最小值
        /// </summary>
        public double Location_BlackThrMin { get; set; } = 50;
        #endregion

        #region 大破片参数

        /// <summary>
        /// 破片检测使能
        /// </summary>
        [Description("破片参数")]
        public Boolean Broken_Enable { get; set; } = true;

        /// <summary>
        /// 破片深度 
        /// </summary>
        public double Broken_Depth { get; set; } = 0.3;

        /// <summary>
        /// 破片宽度
        /// </summary>
        public double Broken_Width { get; set; } = 0.3;

        /// <summary>
        /// 左右两侧角落长度
        /// </summary>
        public double Broken_CornerLenH { get; set; } = 60;

        /// <summary>
        /// 上下两侧角落长度
        /// </summary>
        public double Broken_CornerLenV { get; set; } = 60;

        /// <summary>
        /// 亮场特征
        /// </summary>
        public double Broken_GrayValue { get; set; } = 200;

        /// <summary>
        /// 图像外扩尺寸
        /// </summary>
        public double Broken_OffsetPix { get; set; } = 600;

        /// <summary>
        /// 破片区域缩小
        /// </summary>
        public double Broken_Ero { get; set; } = 3;

        /// <summary>
        /// 角落区域长度限制
        /// </summary>
        public double Broken_connerLenthAbs { get; set; } = 30;

        /// <summary>
        /// 黑场二值化
        /// </summary>
        public double Broken_BlackGrayValue { get; set; } = 30;


        #endregion


        #region 双片参数

        /// <summary>
        /// 亮场特征
        /// </summary>
        [Description("双片参数")]
        public double DoubleSolor_GrayMean { get; set; } = 40;

        #endregion


        #region 崩边参数
        /// <summary>
        /// 崩边检测使能
        /// </summary>
        [Description("崩边参数")]
        public Boolean EdgeChip_Enable { get; set; } = true;

        /// <summary>
        /// 异常阈值
        /// </summary>
        public double EdgeChip_Thr { get; set; } = 30;

        /// <summary>
        /// 左右两侧缩小
        /// </summary>
        public double EdgeChip_RightLeftThr { get; set; } = 32;

        /// <summary>
        /// 面积
        /// </summary>
        public double EdgeChip_Area { get; set; } = 7;

        /// <summary>
        /// 宽度
        /// </summary>
        public double EdgeChip_Width { get; set; } = 0.3;


        /// <summary>
        ///高度 
        /// </summary>
        public double EdgeChip_Height { get; set; } = 0.3;



        #endregion

        #region 隐裂参数   
        /// <summary>
        /// 隐裂方向 
        /// </summary>
        [Description("隐裂参数")]
        public double HideCrack_Direction { get; set; } = 1;

        /// <summary>
        /// 使能标志
        /// </summary>
        public Boolean HideCrack_Enable { get; set; } = true;

        /// <summary>
        /// 侵蚀
        /// </summary>
        public double HideCrack_Ero { get; set; } = 2;


        /// <summary>
        /// 隐裂的阈值
        /// </summary>
        public double HideCrack_Thr { get; set; } = 35;


        /// <summary>
        /// 面积
        /// </summary>
        public double HideCrack_Area { get; set; } = 2;


        /// <summary>
        /// 长度
        /// </summary>
        public double HideCrack_Length { get; set; } = 7;

        #endregion

        #region 边缘隐裂


        /// <summary>
        /// 边缘隐裂使能
        /// </summary>
        [Description("边缘隐裂参数")]
        public Boolean Edge_Enable { get; set; } = true;

        /// <summary>
        /// 侵蚀
        /// </summary>
        public double Edge_Ero { get; set; } = 2;

        /// <summary>
        /// 上下膨胀
        /// </summary>
        public double Edge_BDDil { get; set; } = 60;

        /// <summary>
        /// 左右膨胀
        /// </summary>
        public double Edge_LRDil { get; set; } = 30;

        /// <summary>
        /// 上下
        /// </summary>
        public double Edge_BDCarckSize { get; set; } = 4;


        /// <summary>
        /// 左右大小
        /// </summary>
        public double Edge_LRCarckSize { get; set; } = 4;


        /// <summary>
        /// 上下黑阈值
        /// </summary>
        public double Edge_UpDownThthreshold { get; set; } = 25;
        #endregion

        #region 内部

        /// <summary>
        /// 使能
        /// </summary>
        [Description("内部隐裂")]
        public Boolean InnerHide_Enable { get; set; } = true;

        /// <summary>
        /// 膨胀系数
        /// </summary>
        public double InnerHide_Dil { get; set; } = 15;

        /// <summary>
        /// 腐蚀系数
        /// </summary>
        public double InnerHide_Ero { get; set; } = 50;


        /// <summary>
        /// 最小阈值
        /// </summary>
        public double InnerHide_ThrMin { get; set; } = 50;

        /// <summary>
        /// 最大阈值
        /// </summary>
        public double InnerHide_ThrMax { get; set; } = 40;


        /// <summary>
        /// 最小有效尺寸
        /// </summary>
        public double InnerHide_SizeMin { get; set; } = 30;

        #endregion


        #region  倒角
        /// <summary>
        /// 使能
        /// </summary>
        [Description("倒角隐裂")]
        public Boolean Chamfer_Enable { get; set; } = true;

        /// <summary>
        /// 旧阈值
        /// </summary>
        public double Chamfer_OldThr { get; set; } = 10;

        /// <summary>
        /// 旧尺寸
        /// </summary>
        public double Chamfer_OldSize { get; set; } = 6;

        /// <summary>
        /// 旧腐蚀
        /// </summary>
        public double Chamfer_OldEro { get; set; } = 3.5;


        /// <summary>
        /// 尺寸
        /// </summary>
        public double Chamfer_Size { get; set; } = 4;

        /// <summary>
        /// 腐蚀
        /// </summary>
        public double Chamfer_Ero { get; set; } = 3.5;

        /// <summary>
        /// 阈值
        /// </summary>
        public double Chamfer_Ththreshold { get; set; } = 6;

        #endregion



        #region 线痕

        /// <summary>
        /// 线痕是否为横向线痕
        /// </summary>
        [Description("线痕参数")]
        public Boolean LineIvert_IsCrosswise { get; set; } = true;


        /// <summary>
        /// 线痕开关
        /// </summary>
        public Boolean LineIvert_Enable { get; set; } = true;

        /// <summary>
        /// 阈值
        /// </summary>
        public double LineIvert_Thr { get; set; } = 20;

        /// <summary>
        /// 元素个数
        /// </summary>
        public double LineIvert_Count { get; set; } = 50;
        /// <summary>
        /// 线痕方向
        /// </summary>
        public double LineIvert_Direction { get; set; } = 0;


        #endregion


        #region  ROI区域
        /// <summary>
        /// 边缘区域X
        /// </summary>
        [Description("ROI区域")]
        public double ROI_LeftX { get; set; } = 0;

        /// <summary>
        /// 边缘区域Y
        /// </summary>
        public double ROI_LeftY { get; set; } = 0;

        /// <summary>
        /// 中间区域X
        /// </summary>
        public double ROI_RightX { get; set; } = 1;


        /// <summary>
        /// 中间区域
        /// </summary>
        public double ROI_RightY { get; set; } = 1;





        #endregion


        /// <summary>
        /// 字体序号
        /// </summary>
        [Description("Ng显示字体")]
        public double Font_Size { get; set; } = 35;



        /// <summary>
        /// 字符串
        /// </summary>
        [Description("测试字符串")]
        public String test_stringType { get; set; } = "test";
    }
}
