// Stand-in for HALCON's window and file operators (HalconDotNet.HOperatorSet).
using System;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        public static void OpenWindow(HTuple row, HTuple column, HTuple width, HTuple height, HTuple fatherWindow, HTuple mode, HTuple machine, out HTuple out1) => throw new NotSupportedException("OpenWindow");
        public static void SetPart(HTuple windowHandle, HTuple row1, HTuple column1, HTuple row2, HTuple column2) => throw new NotSupportedException("SetPart");
        public static void SetFont(HTuple windowHandle, HTuple font) => throw new NotSupportedException("SetFont");
        public static void SetColor(HTuple windowHandle, HTuple color) => throw new NotSupportedException("SetColor");
        public static void SetColored(HTuple windowHandle, HTuple numberOfColors) => throw new NotSupportedException("SetColored");
        public static void SetDraw(HTuple windowHandle, HTuple mode) => throw new NotSupportedException("SetDraw");
        public static void SetLineWidth(HTuple windowHandle, HTuple width) => throw new NotSupportedException("SetLineWidth");
        public static void DispObj(HObject objectVal, HTuple windowHandle) => throw new NotSupportedException("DispObj");
        public static void ClearWindow(HTuple windowHandle) => throw new NotSupportedException("ClearWindow");
        public static void DumpWindowImage(out HObject objOut, HTuple windowHandle) => throw new NotSupportedException("DumpWindowImage");
        public static void CloseWindow(HTuple windowHandle) => throw new NotSupportedException("CloseWindow");
        public static void WriteObject(HObject objectVal, HTuple fileName) => throw new NotSupportedException("WriteObject");
        public static void WriteTuple(HTuple tuple, HTuple fileName) => throw new NotSupportedException("WriteTuple");
        public static void DispText(HTuple windowHandle, HTuple stringVal, HTuple coordSystem, HTuple row, HTuple column, HTuple color, HTuple genParamName, HTuple genParamValue) => throw new NotSupportedException("DispText");
        public static void WriteImage(HObject image, HTuple format, HTuple fillColor, HTuple fileName) => throw new NotSupportedException("WriteImage");
    }
}
