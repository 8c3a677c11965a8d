// PDF functions used by Separation/DeviceN colour spaces (types 0 and 2); no file holds them. Written from PDF 1.7, 7.10.
using System;
using System.Collections.Generic;

namespace C1.Pdf.Reader
{
    internal abstract class PdfFunction
    {
        public int Type;
        protected double[] Domain;
        protected double[] Range;

        /// <summary>
        /// Types 0 and 2 are built; other types give null.
        /// </summary>
        public static PdfFunction getFunction(Dictionary<string, object> dict)
        {
            if (dict == null)
                return null;
            PdfFunction f;
            switch (GetInt(dict, "/FunctionType"))
            {
                case 0: f = new FunctionType0(dict); break;
                case 2: f = new FunctionType2(dict); break;
                default: return null;
            }
            f.Domain = GetArray(dict, "/Domain");
            f.Range = GetArray(dict, "/Range");
            return f;
        }

        public abstract void calculate(double[] input, int inputOffset, double[] output, int outputOffset);

        protected static int GetInt(Dictionary<string, object> dict, string key)
        {
            object v;
            return dict.TryGetValue(key, out v) ? Util.ParseInt(PdfObject.Dereference(v)) : -1;
        }

        protected static double[] GetArray(Dictionary<string, object> dict, string key)
        {
            object v;
            if (!dict.TryGetValue(key, out v))
                return null;
            var list = PdfObject.AsList(v);
            if (list == null)
                return null;
            var r = new double[list.Count];
            for (int i = 0; i < r.Length; i++)
                r[i] = Util.ParseDouble(PdfObject.Dereference(list[i]));
            return r;
        }

        protected static double Clip(double v, double[] bounds, int i)
        {
            return bounds == null || bounds.Length < 2 * i + 2 ? v : Math.Max(bounds[2 * i], Math.Min(bounds[2 * i + 1], v));
        }

        protected static double Interpolate(double x, double xMin, double xMax, double yMin, double yMax)
        {
            return xMax == xMin ? yMin : yMin + (x - xMin) * (yMax - yMin) / (xMax - xMin);
        }
    }

    /// <summary>
    /// Exponential interpolation: C0 + x^N * (C1 - C0).
    /// </summary>
    internal class FunctionType2 : PdfFunction
    {
        double[] _c0, _c1;
        double _n;

        public FunctionType2(Dictionary<string, object> dict)
        {
            Type = 2;
            _c0 = GetArray(dict, "/C0") ?? new double[] { 0 };
            _c1 = GetArray(dict, "/C1") ?? new double[] { 1 };
            _n = GetArray(dict, "/N")?[0] ?? 1;
        }

        public override void calculate(double[] input, int inputOffset, double[] output, int outputOffset)
        {
            double x = Math.Pow(Clip(input[inputOffset], Domain, 0), _n);
            for (int i = 0; i < _c0.Length && outputOffset + i < output.Length; i++)
                output[outputOffset + i] = Clip(_c0[i] + x * (_c1[i] - _c0[i]), Range, i);
        }
    }

    /// <summary>
    /// Sampled function of one input, linearly interpolated between samples.
    /// </summary>
    internal class FunctionType0 : PdfFunction
    {
        int _size, _bits;
        double[] _encode, _decode;
        double[] _samples;

        public FunctionType0(Dictionary<string, object> dict)
        {
            Type = 0;
            _size = (int)(GetArray(dict, "/Size")?[0] ?? 1);
            _bits = GetInt(dict, "/BitsPerSample");
            _encode = GetArray(dict, "/Encode");
            _decode = GetArray(dict, "/Decode");
        }

        public void readSamples(byte[] data)
        {
            int outputs = Range.Length / 2;
            _samples = new double[_size * outputs];
            long bit = 0;
            double max = Math.Pow(2, _bits) - 1;
            for (int i = 0; i < _samples.Length && (bit + _bits) <= data.Length * 8L; i++)
            {
                long v = 0;
                for (int b = 0; b < _bits; b++, bit++)
                    v = (v << 1) | (uint)((data[bit >> 3] >> (int)(7 - (bit & 7))) & 1);
                var d = _decode ?? Range;
                int o = i % outputs;
                _samples[i] = Interpolate(v, 0, max, d[2 * o], d[2 * o + 1]);
            }
        }

        public override void calculate(double[] input, int inputOffset, double[] output, int outputOffset)
        {
            int outputs = Range.Length / 2;
            double x = Clip(input[inputOffset], Domain, 0);
            double e = Interpolate(x, Domain[0], Domain[1], _encode?[0] ?? 0, _encode?[1] ?? _size - 1);
            e = Math.Max(0, Math.Min(_size - 1, e));
            int i0 = (int)Math.Floor(e), i1 = Math.Min(i0 + 1, _size - 1);
            for (int o = 0; o < outputs && outputOffset + o < output.Length; o++)
            {
                double s0 = _samples[i0 * outputs + o], s1 = _samples[i1 * outputs + o];
                output[outputOffset + o] = Clip(s0 + (e - i0) * (s1 - s0), Range, o);
            }
        }
    }
}
