// Stands in for ImgProcessBase of the host vision program's SDK (ClassBase). The host is not
// part of this repository; this replacement keeps what the plug-in calls: the overridable jobs,
// the recorders every detector reports through, and the run's verdicts and result picture.
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ClassBase
{
    public abstract class ImgProcessBase
    {
        /// <summary>Regions recorded by AT_AddExecRegion during the run.</summary>
        public List<ExecRegion> hObjList = new List<ExecRegion>();
        public List<ExecResultBool> execResultBoolList = new List<ExecResultBool>();
        public List<ExecDataValue> execDataValueList = new List<ExecDataValue>();
        public List<DetectClass> detectClassesList = new List<DetectClass>();
        public List<DetectResult> DetectResultList = new List<DetectResult>();
        public List<NgPoint> NgPointList = new List<NgPoint>();

        public string testInfo = string.Empty;
        public string testError = string.Empty;
        public string testTime = string.Empty;
        public Stopwatch SW = new Stopwatch();

        /// <summary>The image the result picture is drawn on.</summary>
        public HObject ho_ImageOri;
        /// <summary>The result picture; a field, because the plug-in passes it as out.</summary>
        public HObject ho_imageDisp;

        /// <summary>Group name the plug-in records its own verdicts under.</summary>
        public string m_ObjectGroup;

        /// <summary>The host's project; the plug-in reads its files from Config\ProjectName.</summary>
        public string ProjectName { get; set; } = string.Empty;

        public List<ExecRegion> HObjectList => hObjList;
        public List<DetectClass> DetectClassesList => detectClassesList;
        public HObject Ho_ImageOri => ho_ImageOri;

        private readonly Dictionary<string, Stopwatch> countSeconds = new Dictionary<string, Stopwatch>();
        private readonly List<KeyValuePair<string, string>> errorList = new List<KeyValuePair<string, string>>();

        public ImgProcessBase()
        {
            m_ObjectGroup = GetType().Name;
            HOperatorSet.GenEmptyObj(out ho_ImageOri);
            HOperatorSet.GenEmptyObj(out ho_imageDisp);
        }

        public virtual void Init(AlgBase alg) { }
        public virtual void InitAlgVar(AlgBase alg) { }
        public virtual void LoadUserData() { }
        public virtual void Reset() { }
        public virtual void SaveUserData() { }
        public virtual void UpdataPare(HObject imgs, List<object> vars) { }
        public virtual void InitDetectList() { }
        public virtual void TestMain() { }

        public virtual HObject DrawDisplayImg()
        {
            HOperatorSet.GenEmptyObj(out HObject empty);
            return empty;
        }

        /// <summary>
        /// Starts a new run: forgets the verdicts, errors, points and timers of the last one, and
        /// starts the run's images empty (the plug-in has disposed the last ones).
        /// </summary>
        public void AT_InitAlgorithmBase()
        {
            HOperatorSet.GenEmptyObj(out ho_ImageOri);
            HOperatorSet.GenEmptyObj(out ho_imageDisp);
            DetectResultList.Clear();
            NgPointList.Clear();
            errorList.Clear();
            countSeconds.Clear();
        }

        /// <summary>
        /// Records a region for the result picture. The region is copied, because the detectors
        /// dispose their own objects after recording them.
        /// </summary>
        public void AT_AddExecRegion(HObject obj, HTuple name, HTuple item, HTuple disName, HTuple color, HTuple flag, HTuple id)
        {
            HObject copy = HalconUtil.IsHObjValid(obj) ? obj.CopyObj(1, -1) : null;
            hObjList.Add(new ExecRegion(copy, Text(name), Text(item), Text(disName), Text(color), Text(id)));
        }

        /// <summary>Records a verdict: result 1 (every entry non-zero) passes, anything else fails.</summary>
        public void AT_AddExecResultBool(HTuple group, HTuple item, HTuple result, HTuple info)
        {
            execResultBoolList.Add(new ExecResultBool(Text(group), Text(item), IsPass(result), Text(info)));
        }

        public void AT_AddExecDataValue(HTuple group, HTuple name, HTuple label, HTuple value, HTuple unit)
        {
            execDataValueList.Add(new ExecDataValue(Text(group), Text(name), Text(label), value));
        }

        public void AT_AddErrorInfor(HTuple name, HTuple err)
        {
            errorList.Add(new KeyValuePair<string, string>(Text(name), Text(err)));
            testError += Text(name) + ":" + Text(err) + ";";
        }

        /// <summary>Raises the error again; the callers rely on it leaving the routine.</summary>
        public void AT_ThrowHalconException(HTuple name, HTuple err)
        {
            throw new HalconException(Text(name) + ":" + Text(err));
        }

        public void AT_CountSecondsStart(HTuple name)
        {
            Stopwatch watch = Stopwatch.StartNew();
            countSeconds[Text(name)] = watch;
        }

        /// <summary>Gives the seconds since AT_CountSecondsStart of the same name (0 if none).</summary>
        public void AT_CountSecondsStop(HTuple name, ref HTuple elapsed)
        {
            double seconds = 0.0;
            if (countSeconds.TryGetValue(Text(name), out Stopwatch watch))
            {
                watch.Stop();
                seconds = watch.Elapsed.TotalSeconds;
                countSeconds.Remove(Text(name));
            }
            elapsed = seconds;
        }

        public void AT_AddTestInfo(HTuple name, HTuple value)
        {
            testInfo += Text(name) + ":" + Text(value) + ";";
        }

        public void AddNgPoint(List<NgPoint> points)
        {
            if (points != null)
            {
                NgPointList.AddRange(points);
            }
        }

        /// <summary>
        /// One DetectResult per group of recorded verdicts, in the order the groups first appear.
        /// A group fails when one of its verdicts is 0 or an error was recorded under its name;
        /// TestItemDataList names what failed. Errors under a name that is no group fail on their
        /// own, and so does an error the plug-in wrote into testError itself (under m_ObjectGroup).
        /// A run that recorded nothing passes under m_ObjectGroup.
        /// </summary>
        public void GetTestResult(List<ResultAnalysis> analyses)
        {
            DetectResultList.Clear();
            foreach (ExecResultBool verdict in execResultBoolList)
            {
                DetectResult dr = Result(verdict.Label);
                if (!verdict.Result)
                {
                    dr.Fail(verdict.Name.Length > 0 ? verdict.Name : verdict.Label);
                }
            }
            foreach (KeyValuePair<string, string> error in errorList)
            {
                Result(error.Key).Fail(error.Key);
            }
            // An error the plug-in wrote into testError itself fails the run under its own group.
            if (errorList.Count == 0 && !string.IsNullOrEmpty(testError))
            {
                Result(m_ObjectGroup).Fail(m_ObjectGroup);
            }
            if (DetectResultList.Count == 0)
            {
                DetectResultList.Add(new DetectResult(m_ObjectGroup));
            }
        }

        /// <summary>The result picture of the run.</summary>
        public void GenerateDisplayImg()
        {
            ho_imageDisp = DrawDisplayImg();
        }

        private DetectResult Result(string group)
        {
            DetectResult dr = DetectResultList.Find(t => t.TestItemName == group);
            if (dr == null)
            {
                dr = new DetectResult(group);
                DetectResultList.Add(dr);
            }
            return dr;
        }

        private static bool IsPass(HTuple result)
        {
            if (result == null)
            {
                return false;
            }
            int length = (int)result.TupleLength();
            if (length == 0)
            {
                return false;
            }
            for (int i = 0; i < length; i++)
            {
                if ((int)result.TupleSelect(i) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        private static string Text(HTuple value)
        {
            return value == null ? string.Empty : value.ToString();
        }
    }
}
