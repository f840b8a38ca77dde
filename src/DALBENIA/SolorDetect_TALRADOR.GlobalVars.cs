/*
 * Holds the get and set accessors for the edge-chip, hide-crack, edge, inner-hide, chamfer,
 * line-invert and ROI parameter tuples of SolorDetect_TALRADOR, and GloVar, which resets the
 * thirteen iconic globals. Each getter returns its field as stored and each setter overwrites it,
 * so the fields are the only shared state and the accessors need no call order among themselves.
 * GloVar goes through the HObject setters declared with the fields, and those setters dispose the
 * object they replace. A call to GloVar therefore releases any image, region, contour or corner
 * left from earlier work and leaves an empty object in each of those slots.
 */
using HalconDotNet;

namespace DALBENIA
{
    #region  ServoSolorDetect_TALRADOR
    public partial class SolorDetect_TALRADOR : ClassBase.ImgProcessBase
    {
        #region 全局变量声明 
        /// <summary>
        /// Only the setter for alg_EdgeChip_RightLeftThr is here; its getter sits with the field
        /// declarations, and both touch the same field. NoInlining tells the JIT not to inline the
        /// method. This method and each accessor below therefore stay real calls and show up as
        /// their own frames in stack traces and profilers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ExpSetGlobalVar_alg_EdgeChip_RightLeftThr(HTuple val)
        {
            // The new tuple replaces the old one with no Dispose call and no range or type check,
            // so a null or empty tuple is stored exactly as passed. The HObject setters work
            // differently: they free the object they replace.
            alg_EdgeChip_RightLeftThr = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_EdgeChip_Area()
        {
            // Returns the stored tuple itself, with no conversion. The field has no initializer,
            // so it is null until something assigns it.
            return alg_EdgeChip_Area;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_EdgeChip_Area(HTuple val)
        {
            // The whole tuple is replaced in one step. If the caller passes a tuple with several
            // elements, all of them are kept; nothing here reduces it to a single number.
            alg_EdgeChip_Area = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_EdgeChip_Width()
        {
            return alg_EdgeChip_Width;
        }
        /// <summary>
        /// Width, height and area are separate fields with separate setters. Nothing keeps them
        /// consistent with each other; each call changes exactly one value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_EdgeChip_Width(HTuple val)
        {
            alg_EdgeChip_Width = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_EdgeChip_Height()
        {
            return alg_EdgeChip_Height;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_EdgeChip_Height(HTuple val)
        {
            alg_EdgeChip_Height = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_HideCrack_Enable()
        {
            // The six hide-crack tuples (Enable, Ero, Thr, Area, Length, Direction) follow, each
            // with a getter and a setter of the same shape. None of these methods reads another
            // field, so they can be set in any order.
            return alg_HideCrack_Enable;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_HideCrack_Enable(HTuple val)
        {
            alg_HideCrack_Enable = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_HideCrack_Ero()
        {
            return alg_HideCrack_Ero;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_HideCrack_Ero(HTuple val)
        {
            alg_HideCrack_Ero = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_HideCrack_Thr()
        {
            return alg_HideCrack_Thr;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_HideCrack_Thr(HTuple val)
        {
            // The threshold is not clamped to any range. If 300 is passed, 300 is stored, and the
            // getter above returns it unchanged.
            alg_HideCrack_Thr = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_HideCrack_Area()
        {
            return alg_HideCrack_Area;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_HideCrack_Area(HTuple val)
        {
            alg_HideCrack_Area = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_HideCrack_Length()
        {
            return alg_HideCrack_Length;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_HideCrack_Length(HTuple val)
        {
            alg_HideCrack_Length = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_HideCrack_Direction()
        {
            // The direction tuple comes back exactly as the last setter call stored it. This
            // method maps it to no enumeration and checks no value.
            return alg_HideCrack_Direction;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_HideCrack_Direction(HTuple val)
        {
            alg_HideCrack_Direction = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Edge_Enable()
        {
            // There are seven edge tuples: Enable, Ero, BDDil, LRDil, BDCarckSize, LRCarckSize and
            // UpDownThthreshold. The accessor names copy each field's spelling exactly, so
            // renaming one field means changing the field, its getter and its setter together.
            return alg_Edge_Enable;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Edge_Enable(HTuple val)
        {
            alg_Edge_Enable = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Edge_Ero()
        {
            return alg_Edge_Ero;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Edge_Ero(HTuple val)
        {
            alg_Edge_Ero = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Edge_BDDil()
        {
            // BDDil and LRDil are independent tuples. Setting one leaves the other as it was, so
            // the two can hold different dilation values.
            return alg_Edge_BDDil;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Edge_BDDil(HTuple val)
        {
            alg_Edge_BDDil = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Edge_LRDil()
        {
            return alg_Edge_LRDil;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Edge_LRDil(HTuple val)
        {
            alg_Edge_LRDil = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Edge_BDCarckSize()
        {
            // The crack-size tuples follow the same split: BDCarckSize and LRCarckSize are written
            // by separate setters, and neither write changes the other.
            return alg_Edge_BDCarckSize;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Edge_BDCarckSize(HTuple val)
        {
            alg_Edge_BDCarckSize = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Edge_LRCarckSize()
        {
            return alg_Edge_LRCarckSize;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Edge_LRCarckSize(HTuple val)
        {
            alg_Edge_LRCarckSize = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Edge_UpDownThthreshold()
        {
            return alg_Edge_UpDownThthreshold;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Edge_UpDownThthreshold(HTuple val)
        {
            alg_Edge_UpDownThthreshold = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_InnerHide_Enable()
        {
            // There are six inner-hide tuples: Enable, Dil, Ero, SizeMin, ThrMin and ThrMax. Each
            // accessor pair reads and writes only its own field.
            return alg_InnerHide_Enable;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_InnerHide_Enable(HTuple val)
        {
            alg_InnerHide_Enable = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_InnerHide_Dil()
        {
            return alg_InnerHide_Dil;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_InnerHide_Dil(HTuple val)
        {
            alg_InnerHide_Dil = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_InnerHide_Ero()
        {
            return alg_InnerHide_Ero;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_InnerHide_Ero(HTuple val)
        {
            alg_InnerHide_Ero = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_InnerHide_SizeMin()
        {
            return alg_InnerHide_SizeMin;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_InnerHide_SizeMin(HTuple val)
        {
            alg_InnerHide_SizeMin = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_InnerHide_ThrMin()
        {
            // Nothing here keeps ThrMin at or below ThrMax. If ThrMin is set to 200 while ThrMax
            // still holds 100, both values are stored as given and both getters return them.
            return alg_InnerHide_ThrMin;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_InnerHide_ThrMin(HTuple val)
        {
            alg_InnerHide_ThrMin = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_InnerHide_ThrMax()
        {
            return alg_InnerHide_ThrMax;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_InnerHide_ThrMax(HTuple val)
        {
            alg_InnerHide_ThrMax = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Chamfer_Enable()
        {
            // There are seven chamfer tuples. The Old* fields (OldThr, OldSize, OldEro) are
            // separate from alg_Chamfer_Size and alg_Chamfer_Ero, so writing Size leaves OldSize
            // untouched and both sets of values stay stored side by side.
            return alg_Chamfer_Enable;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Chamfer_Enable(HTuple val)
        {
            alg_Chamfer_Enable = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Chamfer_Ththreshold()
        {
            return alg_Chamfer_Ththreshold;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Chamfer_Ththreshold(HTuple val)
        {
            alg_Chamfer_Ththreshold = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Chamfer_OldThr()
        {
            return alg_Chamfer_OldThr;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Chamfer_OldThr(HTuple val)
        {
            alg_Chamfer_OldThr = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Chamfer_OldSize()
        {
            return alg_Chamfer_OldSize;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Chamfer_OldSize(HTuple val)
        {
            alg_Chamfer_OldSize = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Chamfer_OldEro()
        {
            return alg_Chamfer_OldEro;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Chamfer_OldEro(HTuple val)
        {
            alg_Chamfer_OldEro = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Chamfer_Size()
        {
            return alg_Chamfer_Size;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Chamfer_Size(HTuple val)
        {
            alg_Chamfer_Size = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_Chamfer_Ero()
        {
            return alg_Chamfer_Ero;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_Chamfer_Ero(HTuple val)
        {
            alg_Chamfer_Ero = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_LineIvert_Enable()
        {
            // There are five line-invert tuples. The count field is spelled alg_LIneIvert_Count
            // with a capital I, and its accessor names repeat that spelling, so callers must use
            // the same casing.
            return alg_LineIvert_Enable;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_LineIvert_Enable(HTuple val)
        {
            alg_LineIvert_Enable = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_LIneIvert_Count()
        {
            return alg_LIneIvert_Count;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_LIneIvert_Count(HTuple val)
        {
            alg_LIneIvert_Count = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_LineIvert_Direction()
        {
            return alg_LineIvert_Direction;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_LineIvert_Direction(HTuple val)
        {
            alg_LineIvert_Direction = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_LineIvert_IsCrosswise()
        {
            // IsCrosswise is held as an HTuple, not a bool. The getter returns the tuple, so
            // turning it into a flag is left to the code that reads it.
            return alg_LineIvert_IsCrosswise;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_LineIvert_IsCrosswise(HTuple val)
        {
            alg_LineIvert_IsCrosswise = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_LineIvert_Thr()
        {
            return alg_LineIvert_Thr;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_LineIvert_Thr(HTuple val)
        {
            alg_LineIvert_Thr = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_ROI_LeftX()
        {
            // The four ROI coordinates have independent setters, and no method updates them as a
            // unit. Between two setter calls, a corner can hold one new coordinate and one old
            // one.
            return alg_ROI_LeftX;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_ROI_LeftX(HTuple val)
        {
            alg_ROI_LeftX = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_ROI_LeftY()
        {
            return alg_ROI_LeftY;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_ROI_LeftY(HTuple val)
        {
            alg_ROI_LeftY = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_ROI_RightX()
        {
            return alg_ROI_RightX;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_ROI_RightX(HTuple val)
        {
            alg_ROI_RightX = val;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        HTuple ExpGetGlobalVar_alg_ROI_RightY()
        {
            return alg_ROI_RightY;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void ExpSetGlobalVar_alg_ROI_RightY(HTuple val)
        {
            alg_ROI_RightY = val;
        }

        #endregion
        #region 重载函数 GloVar
        /// <summary>
        /// Public method that puts all thirteen iconic globals into a known empty state. Each block
        /// makes a fresh empty object with GenEmptyObj and passes it to the matching setter, which
        /// disposes the object held before and keeps the new one. The blocks write distinct fields,
        /// so their order does not matter, and a second call just swaps one set of empty objects
        /// for another. HTuple fields, including the alg_ parameters, glo_errorInfor and
        /// glo_testInfor, are left as they are.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GloVar()
        {
            // The null start only gives the local a value before the out call; GenEmptyObj assigns
            // it. Ownership then passes to the setter, so this method must not dispose the object
            // afterwards.
            HObject temp_HObject = null;
            HOperatorSet.GenEmptyObj(out temp_HObject);
            // Replacing glo_Image disposes the previous image. Any reference taken earlier from
            // ExpGetGlobalVar_glo_Image points to a disposed object after this line.
            ExpSetGlobalVar_glo_Image(temp_HObject);

            HObject temp_HObject1 = null;
            HOperatorSet.GenEmptyObj(out temp_HObject1);
            // The corrected image has its own slot. Resetting it here does not depend on the
            // glo_Image reset above, and the previous corrected image is freed in the same way.
            ExpSetGlobalVar_glo_ImageCorrect(temp_HObject1);

            HObject temp_HObject2 = null;
            HOperatorSet.GenEmptyObj(out temp_HObject2);
            // The solar region and the region model below are reset separately. Each setter frees
            // only the object it held.
            ExpSetGlobalVar_glo_SolarRegion(temp_HObject2);

            HObject temp_HObject3 = null;
            HOperatorSet.GenEmptyObj(out temp_HObject3);
            ExpSetGlobalVar_glo_RegionSolarModel(temp_HObject3);

            HObject temp_HObject4 = null;
            HOperatorSet.GenEmptyObj(out temp_HObject4);
            // The four edge contours (top, bottom, left, right) are reset one after another. Until
            // its block runs, each slot still holds the contour its last setter call stored.
            ExpSetGlobalVar_glo_TopLineXLD(temp_HObject4);

            HObject temp_HObject5 = null;
            HOperatorSet.GenEmptyObj(out temp_HObject5);
            ExpSetGlobalVar_glo_BottomLineXLD(temp_HObject5);

            HObject temp_HObject6 = null;
            HOperatorSet.GenEmptyObj(out temp_HObject6);
            ExpSetGlobalVar_glo_LeftLineXLD(temp_HObject6);

            HObject temp_HObject7 = null;
            HOperatorSet.GenEmptyObj(out temp_HObject7);
            ExpSetGlobalVar_glo_RightLineXLD(temp_HObject7);

            HObject temp_HObject8 = null;
            HOperatorSet.GenEmptyObj(out temp_HObject8);
            // The four corner slots get four separate empty objects. A single shared empty object
            // is never stored in two fields, which matters because every setter disposes its own
            // previous value.
            ExpSetGlobalVar_glo_CornerTL(temp_HObject8);

            HObject temp_HObject9 = null;
            HOperatorSet.GenEmptyObj(out temp_HObject9);
            ExpSetGlobalVar_glo_CornerTR(temp_HObject9);

            HObject temp_HObject10 = null;
            HOperatorSet.GenEmptyObj(out temp_HObject10);
            ExpSetGlobalVar_glo_CornerBL(temp_HObject10);

            HObject temp_HObject11 = null;
            HOperatorSet.GenEmptyObj(out temp_HObject11);
            ExpSetGlobalVar_glo_CornerBR(temp_HObject11);

            HObject temp_HObject12 = null;
            HOperatorSet.GenEmptyObj(out temp_HObject12);
            // SearchRoi is the last slot reset. After this line all thirteen setters have run, and
            // each of their fields holds an empty object, in which HALCON counts zero objects.
            ExpSetGlobalVar_glo_SearchRoi(temp_HObject12);
        }
        #endregion
    }
    #endregion
}
