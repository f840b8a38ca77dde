// Stands in for HalconUtil of the host vision program's SDK (ClassBase): drawing helpers for the
// result picture, done with HALCON's window operators.
using HalconDotNet;

namespace ClassBase
{
    public static class HalconUtil
    {
        /// <summary>Colour used for a region whose colour the window does not know (e.g. "红色").</summary>
        private const string FallbackColor = "red";

        /// <summary>Outlines obj in the colour and line width; skips objects that hold nothing.</summary>
        public static void DispObj(HTuple window, HObject obj, string color, string lineWidth)
        {
            if (!IsHObjValid(obj))
            {
                return;
            }
            try
            {
                HOperatorSet.SetColor(window, color ?? string.Empty);
            }
            catch (HalconException)
            {
                HOperatorSet.SetColor(window, FallbackColor);
            }
            if (double.TryParse(lineWidth, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out double width) && width >= 1)
            {
                HOperatorSet.SetLineWidth(window, width);
            }
            HOperatorSet.SetDraw(window, "margin");
            HOperatorSet.DispObj(obj, window);
        }

        /// <summary>
        /// HDevelop's disp_message: writes the text at (row, column) of the window or image
        /// coordinates in the colour; box "false" draws no box behind it, another value a box in
        /// that colour.
        /// </summary>
        public static void disp_message(HTuple window, HTuple text, HTuple coordSystem, HTuple row, HTuple column, HTuple color, HTuple box)
        {
            HTuple genParamName = new HTuple(), genParamValue = new HTuple();
            if ((int)(new HTuple(box.TupleLength().TupleGreater(0))) != 0)
            {
                if ((int)(new HTuple(box.TupleSelect(0).TupleEqual("false"))) != 0)
                {
                    genParamName = genParamName.TupleConcat("box");
                    genParamValue = genParamValue.TupleConcat("false");
                }
                else if ((int)(new HTuple(box.TupleSelect(0).TupleNotEqual("true"))) != 0)
                {
                    genParamName = genParamName.TupleConcat("box_color");
                    genParamValue = genParamValue.TupleConcat(box.TupleSelect(0));
                }
            }
            if ((int)(new HTuple(coordSystem.TupleNotEqual("window"))) != 0)
            {
                coordSystem = "image";
            }
            HOperatorSet.DispText(window, text, coordSystem, row, column, color, genParamName, genParamValue);
        }

        /// <summary>True when obj is initialised, not disposed and holds at least one object.</summary>
        public static bool IsHObjValid(HObject obj)
        {
            if (obj == null)
            {
                return false;
            }
            try
            {
                HOperatorSet.CountObj(obj, out HTuple number);
                return (int)number > 0;
            }
            catch (HalconException)
            {
                return false;
            }
        }
    }
}
