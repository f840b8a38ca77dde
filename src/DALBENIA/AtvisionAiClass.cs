/*
 * Runs a YOLO-style detector on one image tile and records the defects it finds, and also holds
 * small HALCON region records that can be written to disk. AtvisionAiClass loads the model from a
 * serialized file and builds four defect types in a fixed order. Predictions resets those types,
 * scores the tile and draws boxes and labels onto the passed image. For each detection it keeps,
 * it adds a score, an NgRegionInfo and an NgPoint to the matching type, with coordinates shifted
 * by the tile's offset. halconDataSmallRegion gathers rows of tuple data beside one HObject and
 * saves both under a file name built from its index.
 */
using ClassBase;
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace DALBENIA
{
    /// <summary>
    /// One defect category: the model label it matches (LableName), its display name, the score
    /// threshold, and the results of the latest prediction. Result starts true and is set false
    /// once a detection passes the threshold.
    /// </summary>
    class AtvisionAitype
    {
        private bool _result;

        public bool Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private string lableName;

        public string LableName
        {
            get { return lableName; }
            set { lableName = value; }
        }
        private string detectName;

        public string DetectName
        {
            get { return detectName; }
            set { detectName = value; }
        }
        private double setScore;

        public double SetScore
        {
            get { return setScore; }
            set { setScore = value; }
        }

        /// <summary>
        /// Filled by Predictions with each kept detection's center point; iniRes clears it before
        /// every prediction.
        /// </summary>
        public List<NgPoint> ngPoints;

        /// <summary>
        /// Rounded scores of kept detections, two decimals each; iniRes replaces it with a new list
        /// per prediction.
        /// </summary>
        private List<double> resScore;

        public List<double> ResScore
        {
            get { return resScore; }
            set { resScore = value; }
        }


        private List<NgRegionInfo> resRegions = new List<NgRegionInfo>();

        public List<NgRegionInfo> NgRegionInfos
        {
            get { return resRegions; }
            set { resRegions = value; }
        }

        public AtvisionAitype(string LableName, string DetectName, double setScore)
        {
            _result = true;
            ngPoints = new List<NgPoint>();
            resScore = new List<double>();
            this.LableName = LableName;
            this.DetectName = DetectName;
            this.setScore = setScore;
        }

        /// <summary>
        /// Same as the other constructor but with a default threshold of 0.2.
        /// </summary>
        public AtvisionAitype(string LableName, string DetectName)
        {
            _result = true;
            ngPoints = new List<NgPoint>();
            resScore = new List<double>();
            this.LableName = LableName;
            this.DetectName = DetectName;
            this.setScore = 0.2;
        }

    }

    /// <summary>
    /// Position, size and score of one kept detection; all fields except Score are fixed at
    /// construction.
    /// </summary>
    public class NgRegionInfo
    {
        private readonly string defectName;

        public string DefectName
        {
            get { return defectName; }
        }

        private readonly double x;

        public double Point_X
        {
            get { return x; }
        }

        private readonly double y;

        public double Point_Y
        {
            get { return y; }
        }

        private readonly double len1;

        public double Len1
        {
            get { return len1; }
        }

        private readonly double len2;

        public double Len2
        {
            get { return len2; }
        }

        /// <summary>
        /// Holds the model's unrounded score, widened from float.
        /// </summary>
        public double Score;

        public NgRegionInfo(string DefectName, double X, double Y, double width, double height, float score)
        {
            this.defectName = DefectName;
            this.len1 = width;
            this.len2 = height;
            // A width of 0.5 or less zeroes the X coordinate; for example width 0.3 with X 120
            // stores X as 0.0. Height does the same for Y.
            if (width <= 0.5)
            {
                this.x = 0.0;
            }
            else
            {
                this.x = X;
            }
            if (height <= 0.5)
            {
                this.y = 0.0;
            }
            else
            {
                this.y = Y;
            }
            this.Score = score;
        }
    }

    /// <summary>
    /// Wraps the loaded model and the four defect types for one image; ImgIsok and the type lists
    /// describe only the most recent call to Predictions.
    /// </summary>
    class AtvisionAiClass
    {

        public ATvision_AI.YoloScorer<ATvision_AI.Models.YoloCocoP5Model> Scorer;
        public bool ImgIsok;
        public int imageIndex;

        public List<AtvisionAitype> atvisionAitypesList;

        /// <summary>
        /// Clears every type's results and reloads thresholds from the settings. Thresholds are
        /// matched by list position, so the case numbers depend on the order the constructor adds
        /// types: 0 LI, 1 BREAK, 2 FRAGMENT, 3 AN. Types past index 3 keep their current threshold.
        /// </summary>
        private void iniRes(AlgVar_TALRADOR algVar)
        {
            ImgIsok = true;
            for (int i = 0; i < atvisionAitypesList.Count; i++)
            {
                atvisionAitypesList[i].Result = true;
                atvisionAitypesList[i].ResScore = new List<double>();
                atvisionAitypesList[i].ngPoints.Clear();
                atvisionAitypesList[i].NgRegionInfos.Clear();
                switch (i)
                {
                    case 0:
                        atvisionAitypesList[i].SetScore = algVar.Score_AISubfissure;
                        break;
                    case 1:
                        atvisionAitypesList[i].SetScore = algVar.Score_AiBreak;
                        break;
                    case 2:
                        atvisionAitypesList[i].SetScore = algVar.Score_AIFragment;
                        break;
                    case 3:
                        atvisionAitypesList[i].SetScore = algVar.Score_AISmudgy;
                        break;
                }
            }
        }
        /// <summary>
        /// Scores one tile and draws onto mapImage in place. The index picks the tile's offset in a
        /// 2×2 grid of 672-pixel steps. Any index outside 0–3 uses offset (0,0).
        /// </summary>
        public void Predictions(Image mapImage, int index, AlgVar_TALRADOR algVar)
        {
            int tileOffsetX = 0;
            int tileOffsetY = 0;
            switch (index)
            {
                case 0:
                    tileOffsetX = 0;
                    tileOffsetY = 0;
                    break;
                case 1:
                    tileOffsetX = 672;
                    tileOffsetY = 0;
                    break;
                case 2:
                    tileOffsetX = 0;
                    tileOffsetY = 672;
                    break;
                case 3:
                    tileOffsetX = 672;
                    tileOffsetY = 672;
                    break;
            }
            iniRes(algVar);
            var result = Scorer.Predict(mapImage);
            Graphics g = Graphics.FromImage(mapImage);
            foreach (var prediction in result)
            {
                // Rounded before the threshold test. For example, 0.396 becomes 0.40, which passes
                // a threshold of 0.4.
                double score = Math.Round(prediction.Score, 2);
                // A prediction whose label matches no type gives null and is dropped by both
                // checks below.
                AtvisionAitype atvisionAitype = atvisionAitypesList.Find(o => o.LableName == prediction.Label.Name);

                // A detection of a type whose enable setting is off is skipped completely: nothing
                // is drawn and nothing is recorded.
                if (atvisionAitype != null && ((atvisionAitype.DetectName == "碎片" && !algVar.Enable_AIFragment) || (atvisionAitype.DetectName == "亚裂" && !algVar.Enable_AISubfissure) || (atvisionAitype.DetectName == "脏污" && !algVar.Enable_AISmudgy) || (atvisionAitype.DetectName == "破裂" && !algVar.Enable_AiBraek)))
                {
                    continue;
                }
                if (atvisionAitype != null && score >= atvisionAitype.SetScore)
                {
                    ImgIsok = false;
                    // The box is widened by 20 in each direction. Its left edge is moved 5 left
                    // and clamped at 0, but its top edge is moved 10 up with no clamp.
                    Rectangle markBox = new Rectangle((int)prediction.Rectangle.X - 5 <= 0 ? 0 : (int)prediction.Rectangle.X - 5, (int)prediction.Rectangle.Y - 10, (int)prediction.Rectangle.Width + 20, (int)prediction.Rectangle.Height + 20);
                    using (Pen pen = new Pen(prediction.Label.Color, 2))
                    {
                        g.DrawRectangles(pen, new[] { markBox });
                    }
                    float showX = prediction.Rectangle.X;
                    float showY = prediction.Rectangle.Y;
                    // Moves the text away from tile edges. For example, X=10 with Height=40 gives
                    // showX=50. On the X axis the shift uses the box height, and on the Y axis it
                    // uses the box width.
                    if (prediction.Rectangle.X < 30f)
                    {
                        showX = prediction.Rectangle.X + prediction.Rectangle.Height;
                    }
                    if (prediction.Rectangle.X > 600f)
                    {
                        showX = prediction.Rectangle.X - prediction.Rectangle.Height;
                    }
                    if (showY < 30f)
                    {
                        showY = prediction.Rectangle.Y + prediction.Rectangle.Width;
                    }
                    if (showY > 600f)
                    {
                        showY = prediction.Rectangle.Y - prediction.Rectangle.Width;
                    }
                    float drawX = showX - 10f;
                    float drawY = showY - 30f;
                    using (Font font = new Font("宋体", 25f, GraphicsUnit.Pixel))
                    using (SolidBrush brush = new SolidBrush(prediction.Label.Color))
                    {
                        g.DrawString($"{atvisionAitype.DetectName}  {score.ToString()}", font, brush, new PointF(drawX, drawY));
                    }
                    atvisionAitype.ResScore.Add(score);
                    // Every type with a matching label is marked. The center is moved into
                    // full-image coordinates: in tile 3, X=100 and Width=40 give 100+20+672=792.
                    for (int i = 0; i < atvisionAitypesList.Count; i++)
                    {
                        if (atvisionAitypesList[i].LableName == prediction.Label.Name)
                        {
                            atvisionAitypesList[i].Result = false;
                            double pointX = prediction.Rectangle.X + prediction.Rectangle.Width / 2.0 + tileOffsetX;
                            double pointY = prediction.Rectangle.Y + prediction.Rectangle.Height / 2.0 + tileOffsetY;
                            float width = prediction.Rectangle.Width;
                            float height = prediction.Rectangle.Height;
                            atvisionAitypesList[i].NgRegionInfos.Add(new NgRegionInfo(atvisionAitypesList[i].DetectName, pointX, pointY, width, height, prediction.Score));
                            atvisionAitypesList[i].ngPoints.Add(new NgPoint(atvisionAitypesList[i].DetectName, pointX, pointY, 1344.0, 1344.0));
                        }
                    }

                }
            }
            g.Dispose();
        }

        /// <summary>
        /// Loads the model from a serialized container file. If anything in the try block throws,
        /// message boxes are shown, and the object is left with Scorer null, an empty type list and
        /// imageIndex 0.
        /// </summary>
        public AtvisionAiClass(int imageIndex, string modelPath, Boolean isGpu)
        {
            ImgIsok = true;

            atvisionAitypesList = new List<AtvisionAitype>();
            System.IO.FileStream fs = new System.IO.FileStream(modelPath, System.IO.FileMode.Open);

            try
            {

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binary = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                ATAiData.AT_Ai_Data classSaveData = binary.Deserialize(fs) as ATAiData.AT_Ai_Data;
                //从第三位截断
                byte[] decodebyte = new byte[classSaveData.aiData.Length - 4];
                // Also leaves out the last two bytes: the copy starts at index 2 and takes
                // Length−4 bytes.
                System.Array.Copy(classSaveData.aiData, 2, decodebyte, 0, decodebyte.Length);
                //模型实例
                Scorer = new ATvision_AI.YoloScorer<ATvision_AI.Models.YoloCocoP5Model>(decodebyte, null, isGpu);
                fs.Close();
                this.imageIndex = imageIndex;
                // The order added here must match the case numbers in iniRes, since thresholds are
                // reassigned by position.
                atvisionAitypesList.Add(new AtvisionAitype("LI", "亚裂", 0.4));
                atvisionAitypesList.Add(new AtvisionAitype("BREAK", "破裂", 0.2));
                atvisionAitypesList.Add(new AtvisionAitype("FRAGMENT", "碎片", 0.2));
                atvisionAitypesList.Add(new AtvisionAitype("AN", "脏污", 0.2));
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("模型路径错误：" + modelPath);
                System.Windows.Forms.MessageBox.Show("报错信息：" + e.ToString());
                Console.WriteLine(e.Message);
            }
            finally
            {
                fs.Close();
            }
        }
    }

    /// <summary>
    /// Pairs one HObject with a growing list of tuple rows. The files saveData writes are named
    /// after index.
    /// </summary>
    class halconDataSmallRegion
    {
        private HObject _hObject;


        public HObject hObject
        {
            get { return _hObject; }
            set { _hObject = value; }
        }

        public HTupleVector DataValueList;

        private int _index;

        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        public void AddData(HTuple hv_name1st, HTuple hv_name2nd, HTuple hv_type1, HTuple hv_row, HTuple hv_column, HTuple hv_width, HTuple hv_height, HTuple hv_note)
        {
            // Joins the eight tuples into one flat row and appends it at position Length, so rows
            // keep the order they were added in.
            DataValueList.Insert(new HTuple(DataValueList.Length), new HTupleVector(new HTuple(hv_name1st.TupleConcat(hv_name2nd).TupleConcat(hv_type1).TupleConcat(hv_row).TupleConcat(hv_column).TupleConcat(hv_width).TupleConcat(hv_height).TupleConcat(hv_note))));
        }

        /// <summary>
        /// Writes to the working directory. For example, index 3 gives "3_rs.hobj" and
        /// "3_rs.param", replacing any files with those names. The row vector is flattened into a
        /// single tuple before it is written.
        /// </summary>
        public void saveData()
        {
            HOperatorSet.WriteObject(hObject, (index + "_rs.hobj"));
            HOperatorSet.WriteTuple(DataValueList.ConvertVectorToTuple(), (index + "_rs.param"));
        }
        public halconDataSmallRegion(HObject hObject, int index)
        {
            // Creates a vector of dimension 1, so each entry added by AddData is one tuple row.
            DataValueList = new HTupleVector(1);
            this.hObject = hObject;
            this.index = index;
        }

    }

}
