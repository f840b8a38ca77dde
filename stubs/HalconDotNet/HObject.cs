// Stand-in for HALCON's iconic objects (HalconDotNet), written from the plug-in's calls: an HObject
// is a tuple of images, regions (row runs) and XLD contours.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    public class HalconException : Exception
    {
        public HalconException(string message) : base(message) { }
        public void ToHTuple(out HTuple exception) => exception = new HTuple(Message);
    }

    public class HObjectBase : IDisposable
    {
        internal List<Iconic> items;
        internal HObjectBase(List<Iconic> list) { items = list; }
        public void Dispose() { items = null; }

        // The objects, or a HalconException for a disposed or uninitialised object.
        internal List<Iconic> Items => items ?? throw new HalconException("Uninitialized or disposed iconic object");
    }

    public class HObject : HObjectBase
    {
        public HObject() : base(null) { }
        internal HObject(IEnumerable<Iconic> list) : base(list.ToList()) { }
        internal HObject(Iconic one) : base(new List<Iconic> { one }) { }

        public HObject CopyObj(int index, int numObj)
        {
            HOperatorSet.CopyObj(this, out HObject copy, index, numObj);
            return copy;
        }

        internal IEnumerable<T> All<T>(string op) where T : Iconic
            => Items.Select(o => o as T ?? throw new HalconException(op + ": wrong type of iconic object (" + o.GetType().Name + ")"));
        internal T One<T>(string op) where T : Iconic
        {
            var list = Items;
            if (list.Count == 0) throw new HalconException(op + ": no input object");
            return list[0] as T ?? throw new HalconException(op + ": wrong type of iconic object (" + list[0].GetType().Name + ")");
        }
    }

    public class HObjectVector
    {
        /// <summary>
        /// The dimension is ignored and the vector can hold no objects, unlike HALCON's
        /// HObjectVector, which keeps the dimension it is given and stores iconic objects.
        /// </summary>
        public HObjectVector(int dimension) { }
    }

    public class HVector
    {
        internal readonly List<HTupleVector> Children = new List<HTupleVector>();
        public int Length => Children.Count;
    }

    public class HTupleVector : HVector
    {
        internal readonly HTuple Tuple;
        /// <summary>
        /// The dimension is ignored, unlike HALCON, which records it. A vector built this way has
        /// no tuple of its own, so ConvertVectorToTuple joins the tuples of its inserted children
        /// in order, and gives an empty tuple if it has none.
        /// </summary>
        public HTupleVector(int dimension) { }
        public HTupleVector(HTuple tuple) { Tuple = tuple; }
        public HTupleVector Insert(int index, HTupleVector vector) { Children.Insert(index, vector); return this; }
        public HTuple ConvertVectorToTuple()
        {
            if (Tuple != null) return new HTuple(Tuple);
            var r = new HTuple();
            foreach (var c in Children) r = r.TupleConcat(c.ConvertVectorToTuple());
            return r;
        }
    }

    // HDevelop's stack of open windows. The plug-in pushes none, so the stack stays empty.
    public static class HDevWindowStack
    {
        public static bool IsOpen() => false;
        public static HTuple GetActive() => new HTuple();
    }

    internal abstract class Iconic { }

    internal struct Run
    {
        public int Row, C1, C2;
        public Run(int row, int c1, int c2) { Row = row; C1 = c1; C2 = c2; }
    }

    // A region as HALCON keeps it: runs sorted by row, then by start column, not overlapping.
    internal sealed class Region : Iconic
    {
        public readonly Run[] Runs;
        public Region(Run[] runs) { Runs = runs; }
        public static readonly Region Empty = new Region(new Run[0]);

        public long Area { get { long a = 0; foreach (var r in Runs) a += r.C2 - r.C1 + 1; return a; } }

        // Normalises any set of runs: sorted, overlapping and touching runs merged.
        public static Region FromRuns(IEnumerable<Run> runs)
        {
            var list = runs.Where(r => r.C2 >= r.C1).ToList();
            list.Sort((a, b) => a.Row != b.Row ? a.Row.CompareTo(b.Row) : a.C1.CompareTo(b.C1));
            var res = new List<Run>(list.Count);
            foreach (var r in list)
            {
                if (res.Count > 0)
                {
                    var last = res[res.Count - 1];
                    if (last.Row == r.Row && r.C1 <= last.C2 + 1)
                    {
                        if (r.C2 > last.C2) { last.C2 = r.C2; res[res.Count - 1] = last; }
                        continue;
                    }
                }
                res.Add(r);
            }
            return new Region(res.ToArray());
        }

        public static Region Rect(int r1, int c1, int r2, int c2)
        {
            var runs = new List<Run>();
            for (int r = r1; r <= r2; r++) runs.Add(new Run(r, c1, c2));
            return new Region(c2 >= c1 ? runs.ToArray() : new Run[0]);
        }

        public Region Clip(int width, int height)
        {
            var res = new List<Run>();
            foreach (var r in Runs)
                if (r.Row >= 0 && r.Row < height && r.C2 >= 0 && r.C1 < width)
                    res.Add(new Run(r.Row, Math.Max(0, r.C1), Math.Min(width - 1, r.C2)));
            return new Region(res.ToArray());
        }

        public Region Intersect(Region o)
        {
            var res = new List<Run>();
            int j = 0;
            for (int i = 0; i < Runs.Length; i++)
            {
                var a = Runs[i];
                while (j < o.Runs.Length && (o.Runs[j].Row < a.Row || (o.Runs[j].Row == a.Row && o.Runs[j].C2 < a.C1))) j++;
                for (int k = j; k < o.Runs.Length && o.Runs[k].Row == a.Row && o.Runs[k].C1 <= a.C2; k++)
                {
                    int c1 = Math.Max(a.C1, o.Runs[k].C1), c2 = Math.Min(a.C2, o.Runs[k].C2);
                    if (c1 <= c2) res.Add(new Run(a.Row, c1, c2));
                }
            }
            return new Region(res.ToArray());
        }

        public void Bounds(out int r1, out int c1, out int r2, out int c2)
        {
            r1 = c1 = int.MaxValue; r2 = c2 = int.MinValue;
            foreach (var r in Runs)
            {
                r1 = Math.Min(r1, r.Row); r2 = Math.Max(r2, r.Row);
                c1 = Math.Min(c1, r.C1); c2 = Math.Max(c2, r.C2);
            }
        }
    }

    // An image: one float plane per channel, the pixel type ("byte", "real", ...) and its domain.
    internal sealed class Image : Iconic
    {
        public readonly int Width, Height;
        public readonly string Type;
        public readonly float[][] Ch;
        public Region Domain;

        public Image(int width, int height, string type, float[][] channels, Region domain = null)
        {
            Width = width; Height = height; Type = type; Ch = channels;
            Domain = domain ?? Region.Rect(0, 0, height - 1, width - 1);
        }

        public static Image Create(int width, int height, string type, int channels)
            => new Image(width, height, type, Enumerable.Range(0, channels).Select(_ => new float[width * height]).ToArray());

        public Image WithDomain(Region d) => new Image(Width, Height, Type, Ch, d);

        // Converts a value to the pixel type: byte values are rounded and clipped to 0..255.
        public static float ToType(string type, double v)
        {
            switch (type)
            {
                case "byte": return (float)Math.Max(0, Math.Min(255, Math.Round(v)));
                case "int2": return (float)Math.Max(-32768, Math.Min(32767, Math.Round(v)));
                case "uint2": return (float)Math.Max(0, Math.Min(65535, Math.Round(v)));
                case "int4": return (float)Math.Round(v);
                default: return (float)v;
            }
        }
    }

    // An XLD contour: its points, and whether it is closed.
    internal sealed class Xld : Iconic
    {
        public readonly double[] Rows, Cols;
        public Xld(double[] rows, double[] cols) { Rows = rows; Cols = cols; }
        public int Count => Rows.Length;
        public bool Closed => Count > 2 && Rows[0] == Rows[Count - 1] && Cols[0] == Cols[Count - 1];
    }
}
