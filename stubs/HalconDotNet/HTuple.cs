// Stand-in for HALCON's HTuple (HalconDotNet), written from the plug-in's calls: a tuple of
// int (long), double, string or handle (IntPtr) values with HALCON's element-wise arithmetic.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace HalconDotNet
{
    public class HTuple
    {
        internal readonly List<object> V;

        public HTuple() { V = new List<object>(); }
        public HTuple(HTuple t) { V = t == null ? new List<object>() : new List<object>(t.V); }
        public HTuple(int v) : this() { V.Add((long)v); }
        public HTuple(long v) : this() { V.Add(v); }
        public HTuple(double v) : this() { V.Add(v); }
        public HTuple(string v) : this() { V.Add(v ?? ""); }
        public HTuple(IntPtr v) : this() { V.Add(v); }
        internal HTuple(IEnumerable<object> values) { V = new List<object>(values); }
        internal static HTuple Of(IEnumerable<double> d) => new HTuple(d.Select(x => (object)x));
        internal static HTuple Of(IEnumerable<long> l) => new HTuple(l.Select(x => (object)x));
        internal static HTuple Of(IEnumerable<int> l) => new HTuple(l.Select(x => (object)(long)x));

        public static implicit operator HTuple(int v) => new HTuple(v);
        public static implicit operator HTuple(long v) => new HTuple(v);
        public static implicit operator HTuple(double v) => new HTuple(v);
        public static implicit operator HTuple(string v) => new HTuple(v);
        public static implicit operator HTuple(IntPtr v) => new HTuple(v);
        public static implicit operator int(HTuple t) => t.I;
        public static implicit operator IntPtr(HTuple t) => t.Length == 1 && t.V[0] is IntPtr p ? p : new IntPtr(t.L);

        public int Length => V.Count;
        public object this[int i] { get => V[i]; set => Set(i, value); }
        public HTuple this[HTuple i] { get => TupleSelect(i); set => Set(i.I, value); }

        private void Set(int i, object value)
        {
            object v = value is HTuple t ? (t.Length == 1 ? t.V[0] : throw new HalconException("tuple element expects one value")) : Norm(value);
            if (i < 0) throw new HalconException("Wrong index for a tuple element: " + i);
            while (V.Count <= i) V.Add(0L);
            V[i] = v;
        }

        private static object Norm(object v)
        {
            switch (v)
            {
                case int i: return (long)i;
                case float f: return (double)f;
                case long _: case double _: case string _: case IntPtr _: return v;
                default: throw new HalconException("Unsupported tuple value: " + v);
            }
        }

        internal static bool IsNum(object o) => o is long || o is double;
        internal static double Num(object o)
        {
            if (o is long l) return l;
            if (o is double d) return d;
            if (o is IntPtr p) return p.ToInt64();
            throw new HalconException("Wrong type of control parameter: number expected, got '" + o + "'");
        }

        public int I => (int)L;
        internal long L
        {
            get
            {
                if (V.Count != 1) throw new HalconException("Tuple holds " + V.Count + " values where one is expected");
                object o = V[0];
                if (o is long l) return l;
                if (o is double d) return (long)d;
                if (o is IntPtr p) return p.ToInt64();
                throw new HalconException("Wrong type of control parameter: number expected, got '" + o + "'");
            }
        }
        internal double D => V.Count == 1 ? Num(V[0]) : throw new HalconException("Tuple holds " + V.Count + " values where one is expected");
        internal string S => V.Count == 1 && V[0] is string s ? s : throw new HalconException("Wrong type of control parameter: string expected");
        internal double[] DArr => V.Select(Num).ToArray();
        internal string[] SArr => V.Select(o => o is string s ? s : throw new HalconException("Wrong type of control parameter: string expected")).ToArray();

        public HTuple Clone() => new HTuple(this);

        public override string ToString() => V.Count == 1 ? Str(V[0]) : "[" + string.Join(",", V.Select(Str)) + "]";
        private static string Str(object o) => o is double d ? d.ToString(CultureInfo.InvariantCulture) : o.ToString();

        // Element-wise operation with HALCON's broadcasting of one-element tuples.
        internal static HTuple Elem(HTuple a, HTuple b, Func<object, object, object> f)
        {
            if (a.Length == 0 || b.Length == 0) return new HTuple();
            if (a.Length != 1 && b.Length != 1 && a.Length != b.Length)
                throw new HalconException("Tuples of different length (" + a.Length + ", " + b.Length + ")");
            int n = Math.Max(a.Length, b.Length);
            var r = new List<object>(n);
            for (int i = 0; i < n; i++) r.Add(f(a.V[a.Length == 1 ? 0 : i], b.V[b.Length == 1 ? 0 : i]));
            return new HTuple(r);
        }

        private static object Add(object x, object y)
        {
            if (x is string || y is string) return Str(x) + Str(y);
            if (x is long a && y is long b) return a + b;
            return Num(x) + Num(y);
        }
        private static object Sub(object x, object y) => x is long a && y is long b ? (object)(a - b) : Num(x) - Num(y);
        private static object Mul(object x, object y) => x is long a && y is long b ? (object)(a * b) : Num(x) * Num(y);
        private static object Div(object x, object y)
        {
            if (x is long a && y is long b)
            {
                if (b == 0) throw new HalconException("Division by zero");
                return a / b;
            }
            double d = Num(y);
            if (d == 0) throw new HalconException("Division by zero");
            return Num(x) / d;
        }

        public static HTuple operator +(HTuple a, HTuple b) => Elem(a, b, Add);
        public static HTuple operator +(HTuple a, int b) => Elem(a, b, Add);
        public static HTuple operator +(HTuple a, double b) => Elem(a, b, Add);
        public static HTuple operator +(int a, HTuple b) => Elem(a, b, Add);
        public static HTuple operator +(double a, HTuple b) => Elem(a, b, Add);
        public static HTuple operator -(HTuple a, HTuple b) => Elem(a, b, Sub);
        public static HTuple operator -(HTuple a, int b) => Elem(a, b, Sub);
        public static HTuple operator -(HTuple a, double b) => Elem(a, b, Sub);
        public static HTuple operator -(int a, HTuple b) => Elem(a, b, Sub);
        public static HTuple operator -(double a, HTuple b) => Elem(a, b, Sub);
        public static HTuple operator *(HTuple a, HTuple b) => Elem(a, b, Mul);
        public static HTuple operator *(HTuple a, int b) => Elem(a, b, Mul);
        public static HTuple operator *(HTuple a, double b) => Elem(a, b, Mul);
        public static HTuple operator *(int a, HTuple b) => Elem(a, b, Mul);
        public static HTuple operator *(double a, HTuple b) => Elem(a, b, Mul);
        public static HTuple operator /(HTuple a, HTuple b) => Elem(a, b, Div);
        public static HTuple operator /(HTuple a, int b) => Elem(a, b, Div);
        public static HTuple operator /(HTuple a, double b) => Elem(a, b, Div);
        public static HTuple operator /(int a, HTuple b) => Elem(a, b, Div);
        public static HTuple operator /(double a, HTuple b) => Elem(a, b, Div);

        public static bool operator <(HTuple a, HTuple b) => Compare(a, b) < 0;
        public static bool operator >(HTuple a, HTuple b) => Compare(a, b) > 0;
        public static bool operator <=(HTuple a, HTuple b) => Compare(a, b) <= 0;
        public static bool operator >=(HTuple a, HTuple b) => Compare(a, b) >= 0;
        public static bool operator <(HTuple a, int b) => Compare(a, b) < 0;
        public static bool operator >(HTuple a, int b) => Compare(a, b) > 0;
        public static bool operator <=(HTuple a, int b) => Compare(a, b) <= 0;
        public static bool operator >=(HTuple a, int b) => Compare(a, b) >= 0;
        public static bool operator <(int a, HTuple b) => Compare(a, b) < 0;
        public static bool operator >(int a, HTuple b) => Compare(a, b) > 0;
        public static bool operator <=(int a, HTuple b) => Compare(a, b) <= 0;
        public static bool operator >=(int a, HTuple b) => Compare(a, b) >= 0;
        public static bool operator <(HTuple a, double b) => Compare(a, b) < 0;
        public static bool operator >(HTuple a, double b) => Compare(a, b) > 0;
        public static bool operator <=(HTuple a, double b) => Compare(a, b) <= 0;
        public static bool operator >=(HTuple a, double b) => Compare(a, b) >= 0;

        private static int CompareElem(object x, object y)
        {
            if (IsNum(x) && IsNum(y)) return Num(x).CompareTo(Num(y));
            if (x is string s && y is string t) return string.CompareOrdinal(s, t);
            if (x is IntPtr || y is IntPtr) return Num(x).CompareTo(Num(y));
            return x is string ? 1 : -1;
        }

        // Whole-tuple comparison, element by element; a shorter tuple that is a prefix is smaller.
        internal static int Compare(HTuple a, HTuple b)
        {
            int n = Math.Min(a.Length, b.Length);
            for (int i = 0; i < n; i++)
            {
                int c = CompareElem(a.V[i], b.V[i]);
                if (c != 0) return Math.Sign(c);
            }
            return a.Length.CompareTo(b.Length);
        }

        private static HTuple Bool(bool b) => new HTuple(b ? 1 : 0);

        public HTuple TupleSelect(HTuple index)
        {
            var r = new List<object>();
            foreach (object o in index.V)
            {
                long i = o is long l ? l : o is double d && d == Math.Floor(d) ? (long)d : throw new HalconException("Wrong type of index: " + o);
                if (i < 0 || i >= V.Count) throw new HalconException("Wrong index " + i + " for a tuple of " + V.Count + " values");
                r.Add(V[(int)i]);
            }
            return new HTuple(r);
        }

        public HTuple TupleConcat(HTuple t) => new HTuple(V.Concat(t.V));
        public HTuple TupleLength() => new HTuple(V.Count);
        public HTuple TupleGreater(HTuple t) => Bool(Compare(this, t) > 0);
        public HTuple TupleGreaterEqual(HTuple t) => Bool(Compare(this, t) >= 0);
        public HTuple TupleLess(HTuple t) => Bool(Compare(this, t) < 0);
        public HTuple TupleLessEqual(HTuple t) => Bool(Compare(this, t) <= 0);
        public HTuple TupleEqual(HTuple t) => Bool(Compare(this, t) == 0);
        public HTuple TupleNotEqual(HTuple t) => Bool(Compare(this, t) != 0);
        public HTuple TupleGreaterEqualElem(HTuple t) => Elem(this, t, (x, y) => CompareElem(x, y) >= 0 ? 1L : 0L);
        public HTuple TupleAdd(HTuple t) => Elem(this, t, Add);
        public HTuple TupleSub(HTuple t) => Elem(this, t, Sub);
        public HTuple TupleDiv(HTuple t) => Elem(this, t, Div);
        public HTuple TupleAnd(HTuple t) => Elem(this, t, (x, y) => Num(x) != 0 && Num(y) != 0 ? 1L : 0L);
        public HTuple TupleRad() => new HTuple(V.Select(o => (object)(Num(o) * Math.PI / 180.0)));
        public HTuple TupleDeg() => new HTuple(V.Select(o => (object)(Num(o) * 180.0 / Math.PI)));
        public HTuple TupleAbs() => new HTuple(V.Select(o => o is long l ? (object)Math.Abs(l) : Math.Abs(Num(o))));
        public HTuple TupleInverse() { var r = new List<object>(V); r.Reverse(); return new HTuple(r); }
        public HTuple TupleMin2(HTuple t) => Elem(this, t, (x, y) => CompareElem(x, y) <= 0 ? x : y);
        public HTuple TupleSum() => new HTuple(new[] { V.Aggregate((object)0L, Add) });

        public HTuple TupleMin()
        {
            if (V.Count == 0) throw new HalconException("tuple_min: empty tuple");
            object m = V[0];
            foreach (object o in V) if (CompareElem(o, m) < 0) m = o;
            return new HTuple(new[] { m });
        }

        public HTuple TupleSortIndex()
        {
            var idx = Enumerable.Range(0, V.Count).ToList();
            idx.Sort((i, j) => { int c = CompareElem(V[i], V[j]); return c != 0 ? c : i.CompareTo(j); });
            return Of(idx);
        }

        // HDevelop's for-loop test: counting up while <= end, or down while >= end.
        public bool Continue(HTuple finalValue, HTuple increment)
            => Num(increment.V[0]) >= 0 ? Compare(this, finalValue) <= 0 : Compare(this, finalValue) >= 0;
    }
}
