// Stands in for the maker's ATvision_AI library: a YOLO (v5 style) scorer that hands the model to
// ONNX Runtime (NuGet Microsoft.ML.OnnxRuntime). Predict resizes the picture to the model's input,
// runs it, keeps the rows above the model's confidence, applies non-maximum suppression and scales
// the boxes back to the picture.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.ML.OnnxRuntime;
using Microsoft.ML.OnnxRuntime.Tensors;

namespace ATvision_AI
{
    public class YoloLabel
    {
        public string Name { get; set; }
        public Color Color { get; set; }
    }

    public class YoloPrediction
    {
        public YoloLabel Label { get; set; }
        public RectangleF Rectangle { get; set; }
        public float Score { get; set; }
    }

    public abstract class YoloModel
    {
        public abstract int Width { get; }
        public abstract int Height { get; }
        /// <summary>Values per output row: cx, cy, w, h, objectness, one score per label.</summary>
        public int Dimensions => 5 + Labels.Count;
        /// <summary>Rows are kept when objectness exceeds Confidence and objectness*class score exceeds MulConfidence.</summary>
        public abstract float Confidence { get; }
        public abstract float MulConfidence { get; }
        /// <summary>Non-maximum suppression: a box overlapping a better one of its label by more than this (IoU) is dropped.</summary>
        public abstract float Overlap { get; }
        public abstract List<YoloLabel> Labels { get; }
    }

    public class YoloScorer<T> where T : YoloModel, new()
    {
        private readonly T _model = new T();
        private readonly InferenceSession _session;

        public YoloScorer(byte[] onnx, SessionOptions options, bool useGpu)
        {
            NativeBeside();
            options = options ?? new SessionOptions();
            if (useGpu) options.AppendExecutionProvider_CUDA(0);
            _session = new InferenceSession(onnx, options);
        }

        // Mono's DllImport("onnxruntime") looks for libonnxruntime.so beside the loaded assembly (the build
        // puts it there). A runner that shadow-copies assemblies (xunit under Mono) leaves it behind in
        // the build folder, so it is copied beside the shadow copy first.
        private static void NativeBeside()
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix) return;
            Assembly ort = typeof(InferenceSession).Assembly;
            string lib = "libonnxruntime.so", src = Path.Combine(Path.GetDirectoryName(new Uri(ort.CodeBase).LocalPath), lib);
            string dst = Path.Combine(Path.GetDirectoryName(ort.Location), lib);
            lock (typeof(YoloModel))
                if (src != dst && File.Exists(src) && !File.Exists(dst)) File.Copy(src, dst);
        }

        public List<YoloPrediction> Predict(Image image)
        {
            int w = _model.Width, h = _model.Height;
            float[] buf = new float[3 * w * h];
            using (var input = new Bitmap(w, h, PixelFormat.Format24bppRgb))
            {
                using (var g = Graphics.FromImage(input))
                {
                    // Same size: a plain copy; else a bilinear stretch to the model's input.
                    g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                    g.InterpolationMode = image.Width == w && image.Height == h
                        ? System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor : System.Drawing.Drawing2D.InterpolationMode.Bilinear;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                    g.DrawImage(image, new Rectangle(0, 0, w, h), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                }
                BitmapData data = input.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                byte[] px = new byte[data.Stride * h];
                Marshal.Copy(data.Scan0, px, 0, px.Length);
                input.UnlockBits(data);
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                    {
                        int p = y * data.Stride + x * 3, q = y * w + x;
                        buf[q] = px[p + 2] / 255f;              // R
                        buf[w * h + q] = px[p + 1] / 255f;      // G
                        buf[2 * w * h + q] = px[p] / 255f;      // B
                    }
            }
            var tensor = new DenseTensor<float>(buf, new[] { 1, 3, h, w });

            string inputName = _session.InputMetadata.Keys.First();
            float[] output;
            int[] dims;
            using (var results = _session.Run(new[] { NamedOnnxValue.CreateFromTensor(inputName, tensor) }))
            {
                Tensor<float> t = results.First().AsTensor<float>();
                dims = t.Dimensions.ToArray();
                output = t.ToArray();
            }
            int dim = _model.Dimensions;
            if (dims.Length != 3 || dims[2] != dim)
                throw new InvalidOperationException($"model output [{string.Join(",", dims)}] is not [1,N,{dim}]");

            float xGain = image.Width / (float)w, yGain = image.Height / (float)h;
            var found = new List<YoloPrediction>();
            for (int r = 0; r < dims[1]; r++)
            {
                int o = r * dim;
                float obj = output[o + 4];
                if (obj <= _model.Confidence) continue;
                int best = 0;
                for (int k = 1; k < _model.Labels.Count; k++)
                    if (output[o + 5 + k] > output[o + 5 + best]) best = k;
                float score = obj * output[o + 5 + best];
                if (score <= _model.MulConfidence) continue;
                float cx = output[o], cy = output[o + 1], bw = output[o + 2], bh = output[o + 3];
                float x1 = Math.Max(0, (cx - bw / 2) * xGain), y1 = Math.Max(0, (cy - bh / 2) * yGain);
                float x2 = Math.Min(image.Width, (cx + bw / 2) * xGain), y2 = Math.Min(image.Height, (cy + bh / 2) * yGain);
                found.Add(new YoloPrediction { Label = _model.Labels[best], Score = score, Rectangle = new RectangleF(x1, y1, x2 - x1, y2 - y1) });
            }
            return Suppress(found);
        }

        private List<YoloPrediction> Suppress(List<YoloPrediction> items)
        {
            var kept = new List<YoloPrediction>();
            foreach (var p in items.OrderByDescending(i => i.Score))
            {
                if (kept.Any(k => k.Label == p.Label && IoU(k.Rectangle, p.Rectangle) > _model.Overlap)) continue;
                kept.Add(p);
            }
            return kept;
        }

        private static float IoU(RectangleF a, RectangleF b)
        {
            RectangleF i = RectangleF.Intersect(a, b);
            float inter = i.Width * i.Height, union = a.Width * a.Height + b.Width * b.Height - inter;
            return union <= 0 ? 0 : inter / union;
        }
    }
}
