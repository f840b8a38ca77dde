// Stands in for ATvision_AI's YOLO scorer: runs a YOLOv5 ONNX model (through the NuGet package
// Microsoft.ML.OnnxRuntime) on one picture and gives the boxes it finds.
using Microsoft.ML.OnnxRuntime;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ATvision_AI
{
    public class YoloScorer<T> where T : YoloModel, new()
    {
        private readonly T model = new T();
        private readonly byte[] onnx;
        private readonly SessionOptions options;
        private readonly bool useGpu;

        public YoloScorer(byte[] onnx, SessionOptions options, bool useGpu)
        {
            this.onnx = onnx;
            this.options = options;
            this.useGpu = useGpu;
        }

        public List<YoloPrediction> Predict(Image image)
        {
            throw new NotSupportedException("YoloScorer.Predict");
        }
    }

    /// <summary>One box found by the model, in the picture's pixels.</summary>
    public class YoloPrediction
    {
        public YoloLabel Label { get; set; }
        public RectangleF Rectangle { get; set; }
        public float Score { get; set; }
    }

    public class YoloLabel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>Description of a YOLO model: the classes it tells apart.</summary>
    public abstract class YoloModel
    {
        public abstract List<YoloLabel> Labels { get; }
    }
}
