// Builds a tiny YOLO-shaped ONNX model by writing its protobuf bytes (no weights can be downloaded).
// Input 'images' [1,3,672,672] (RGB/255); the picture is cut into 21x21 cells of 32 px. Per cell and
// for each of 2 anchors a 32x32/stride-32 convolution gives objectness = mean brightness (anchor 1:
// x0.9) and the scores LI = red, BREAK = green, FRAGMENT = blue, AN = grey; the box is the cell's
// centre, 32 px (anchor 1: 40 px, so NMS has to drop it). Output [1,882,9]: cx, cy, w, h, obj, 4 scores.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace SolorDetect_TALRADOR.Tests
{
    internal static class TinyOnnx
    {
        const int Cells = 21, Cell = 32;

        /// <summary>Writes the model file as the plug-in reads it: AT_Ai_Data by BinaryFormatter, 2 pad bytes at each end.</summary>
        public static void WriteModelFile(string path)
        {
            var data = new ATAiData.AT_Ai_Data { aiData = Cat(new byte[] { 0xA5, 0x5A }, Model(), new byte[] { 0x5A, 0xA5 }) };
            using (var fs = File.Create(path)) new BinaryFormatter().Serialize(fs, data);
        }

        public static byte[] Model()
        {
            var nodes = new[]
            {
                Node("Conv", new[] { "images", "W0" }, "a0", Attr("kernel_shape", Cell, Cell), Attr("strides", Cell, Cell)),
                Node("Conv", new[] { "images", "W1" }, "a1", Attr("kernel_shape", Cell, Cell), Attr("strides", Cell, Cell)),
                Node("Concat", new[] { "B0", "a0", "B1", "a1" }, "c", Cat(Str(1, "axis"), Int(3, 1), Int(20, 2))),
                Node("Reshape", new[] { "c", "S0" }, "r", new byte[0]),
                Node("Transpose", new[] { "r" }, "t", Attr("perm", 0, 1, 3, 2)),
                Node("Reshape", new[] { "t", "S1" }, "output", new byte[0]),
            };
            var inits = new[]
            {
                Tensor("W0", 1, Floats(Weights(1f)), 5, 3, Cell, Cell), Tensor("W1", 1, Floats(Weights(0.9f)), 5, 3, Cell, Cell),
                Tensor("B0", 1, Floats(Boxes(32)), 1, 4, Cells, Cells), Tensor("B1", 1, Floats(Boxes(40)), 1, 4, Cells, Cells),
                Tensor("S0", 7, Longs(1, 2, 9, Cells * Cells), 4), Tensor("S1", 7, Longs(1, 2 * Cells * Cells, 9), 3),
            };
            byte[] graph = Cat(Cat(nodes.Select(n => Bytes(1, n)).ToArray()), Str(2, "tiny"), Cat(inits.Select(t => Bytes(5, t)).ToArray()),
                Bytes(11, Value("images", 1, 3, 672, 672)), Bytes(12, Value("output")));
            return Cat(Int(1, 7), Bytes(7, graph), Bytes(8, Int(2, 13)));
        }

        static float[] Weights(float objScale)
        {
            var w = new float[5 * 3 * Cell * Cell];
            for (int c = 0; c < 3; c++)
                for (int i = 0; i < Cell * Cell; i++)
                {
                    w[(0 * 3 + c) * Cell * Cell + i] = objScale / (3f * Cell * Cell);      // objectness: brightness
                    w[((1 + c) * 3 + c) * Cell * Cell + i] = 1f / (Cell * Cell);           // LI, BREAK, FRAGMENT: R, G, B
                    w[(4 * 3 + c) * Cell * Cell + i] = 1f / (3f * Cell * Cell);            // AN: grey
                }
            return w;
        }

        static float[] Boxes(float size)
        {
            var b = new float[4 * Cells * Cells];
            for (int i = 0; i < Cells * Cells; i++)
            {
                b[i] = (i % Cells) * Cell + Cell / 2; b[Cells * Cells + i] = (i / Cells) * Cell + Cell / 2;
                b[2 * Cells * Cells + i] = size; b[3 * Cells * Cells + i] = size;
            }
            return b;
        }

        // protobuf: ModelProto, GraphProto, NodeProto, AttributeProto, TensorProto, ValueInfoProto fields by number
        static byte[] Node(string op, string[] ins, string output, params byte[][] attrs) =>
            Cat(Cat(ins.Select(i => Str(1, i)).ToArray()), Str(2, output), Str(4, op), Cat(attrs.Where(a => a.Length > 0).Select(a => Bytes(5, a)).ToArray()));
        static byte[] Attr(string name, params long[] ints) => Cat(Str(1, name), Cat(ints.Select(v => Int(8, v)).ToArray()), Int(20, 7));
        static byte[] Tensor(string name, int type, byte[] raw, params long[] dims) =>
            Cat(Cat(dims.Select(d => Int(1, d)).ToArray()), Int(2, type), Str(8, name), Bytes(9, raw));
        static byte[] Value(string name, params long[] dims) =>
            Cat(Str(1, name), Bytes(2, Bytes(1, Cat(Int(1, 1), dims.Length == 0 ? new byte[0] : Bytes(2, Cat(dims.Select(d => Bytes(1, Int(1, d))).ToArray()))))));
        static byte[] Floats(float[] v) => v.SelectMany(BitConverter.GetBytes).ToArray();
        static byte[] Longs(params long[] v) => v.SelectMany(BitConverter.GetBytes).ToArray();
        static byte[] Int(int field, long v) => Cat(Var(field << 3), Var(v));
        static byte[] Str(int field, string s) => Bytes(field, Encoding.UTF8.GetBytes(s));
        static byte[] Bytes(int field, byte[] b) => Cat(Var(field << 3 | 2), Var(b.Length), b);
        static byte[] Var(long v)
        {
            var o = new System.Collections.Generic.List<byte>();
            for (ulong u = (ulong)v; ; u >>= 7) { if (u < 0x80) { o.Add((byte)u); return o.ToArray(); } o.Add((byte)(u | 0x80)); }
        }
        static byte[] Cat(params byte[][] parts) => parts.SelectMany(p => p).ToArray();
    }
}
