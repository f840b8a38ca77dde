// Stands in for the record types of the host vision program's SDK (ClassBase): the defect
// catalogue entry, the verdicts, recorded regions and values, and the AI result carriers.
using HalconDotNet;
using System.Collections.Generic;

namespace ClassBase
{
    /// <summary>One entry of the plug-in's defect catalogue.</summary>
    public class DetectClass
    {
        public string TestItemDisName { get; }
        public string TestItemName { get; }

        public DetectClass(int code, string className, string disName, string testItemName, Grade grade = default, string NoNeedAiClassName = null)
        {
            TestItemDisName = disName;
            TestItemName = testItemName;
        }
    }

    /// <summary>The verdict of one group of recorded results.</summary>
    public class DetectResult
    {
        public string TestItemName { get; }
        public bool TestResult { get; private set; } = true;
        /// <summary>The items of the group that failed.</summary>
        public List<string> TestItemDataList { get; } = new List<string>();

        public DetectResult(string testItemName)
        {
            TestItemName = testItemName;
        }

        internal void Fail(string item)
        {
            TestResult = false;
            if (!TestItemDataList.Contains(item))
            {
                TestItemDataList.Add(item);
            }
        }
    }

    /// <summary>A region recorded for the result picture.</summary>
    public class ExecRegion
    {
        public HObject regionHobj;
        public string regionName;
        public string regionItem;
        public string regionDisName;
        public string regionColor;
        public string regionId;

        public string Name => regionName;

        public ExecRegion(HObject obj, string name, string item, string disName, string color, string id)
        {
            regionHobj = obj;
            regionName = name;
            regionItem = item;
            regionDisName = disName;
            regionColor = color;
            regionId = id;
        }
    }

    /// <summary>A recorded pass (true) or fail (false) of one item.</summary>
    public class ExecResultBool
    {
        public string Label { get; }
        public string Name { get; }
        public bool Result { get; }

        public ExecResultBool(string label, string name, bool result, string info)
        {
            Label = label;
            Name = name;
            Result = result;
        }
    }

    /// <summary>A recorded measured value.</summary>
    public class ExecDataValue
    {
        public string Group { get; }
        public string Name { get; }
        public string Label { get; }
        public HTuple Value { get; }

        public ExecDataValue(string group, string name, string label, HTuple value)
        {
            Group = group;
            Name = name;
            Label = label;
            Value = value;
        }
    }

    /// <summary>Analysis rules the host may hand to GetTestResult; the plug-in passes none.</summary>
    public class ResultAnalysis
    {
    }

    /// <summary>A processed picture with the id of the wafer it shows.</summary>
    public class ImgProData
    {
        public HObject ho_Image;
        public string WaferId;

        public ImgProData(HObject image, string waferId)
        {
            ho_Image = image;
            WaferId = waferId;
        }
    }

    /// <summary>A defect point found by the AI pass, with the size of its tile.</summary>
    public class NgPoint
    {
        public string Name { get; }
        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }

        public NgPoint(string name, double x, double y, double width, double height)
        {
            Name = name;
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    /// <summary>Grade of a catalogue entry; A is the default.</summary>
    public enum Grade
    {
        A,
        C,
        K
    }

    /// <summary>The AI defect classes (H7 break, H9 fragment, H11 crack, H13 dirt) and Other.</summary>
    public enum DefectType
    {
        Other,
        H7,
        H9,
        H11,
        H13
    }

    public static class Constants
    {
        /// <summary>Name of the region the host takes as the inspected area.</summary>
        public const string DetectArea = "DetectArea";
        public const string H7 = "破裂";
        public const string H9 = "碎片";
        public const string H11 = "亚裂";
        public const string H13 = "脏污";
    }
}
