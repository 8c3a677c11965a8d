using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace C1.DataEngine
{
    /// <summary>
    /// Helpers for the workspace's file layout.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Marshalled size of a structure, e.g. of a column file header.
        /// </summary>
        public static int SizeOf(Type type) => Marshal.SizeOf(type);
    }

    /// <summary>
    /// One column stored in one file: a 32-byte header (long Count, int Type, 4-byte bool AllowNull,
    /// 16-byte null value), then Count values of the stored type. Type codes: 0 long, 1 int, 2 short,
    /// 3 byte, 4 char, 5 double, 6 float, 7 decimal. Strings are stored as int indexes into the list in
    /// the file "name.str"; DateTime and TimeSpan as ticks; bool as byte.
    /// </summary>
    internal static class ColumnFile
    {
        static readonly int[] Sizes = { 8, 4, 2, 1, 2, 8, 4, 16 };
        static readonly object[] Nulls = { long.MinValue, int.MinValue, short.MinValue, byte.MaxValue, '\uffff', double.NaN, float.NaN, decimal.MinValue };

        /// <summary>
        /// The type a column of values of this type holds: nullable types become their value type and
        /// types that have no stored form are held as strings.
        /// </summary>
        internal static Type Normalize(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return Code(type) == 1 && type != typeof(int) && type != typeof(ushort) ? typeof(string) : type;
        }

        static int Code(Type type)
        {
            if (type == typeof(long) || type == typeof(ulong) || type == typeof(uint) || type == typeof(DateTime) || type == typeof(TimeSpan)) return 0;
            if (type == typeof(short) || type == typeof(sbyte)) return 2;
            if (type == typeof(byte) || type == typeof(bool)) return 3;
            if (type == typeof(char)) return 4;
            if (type == typeof(double)) return 5;
            if (type == typeof(float)) return 6;
            if (type == typeof(decimal)) return 7;
            return 1;
        }

        internal static void Write(string path, Type type, object[] values)
        {
            int code = Code(type);
            var strings = new List<string>();
            var index = new Dictionary<string, int>();
            bool allowNull = Array.Exists(values, v => v == null);
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write((long)values.Length);
                w.Write(code);
                w.Write(allowNull ? 1 : 0);
                WriteValue(w, code, Nulls[code]);
                w.Write(new byte[16 - Sizes[code]]);
                foreach (var v in values)
                {
                    object stored = v;
                    if (v == null)
                        stored = Nulls[code];
                    else if (type == typeof(string))
                    {
                        var s = Convert.ToString(v, CultureInfo.InvariantCulture);
                        if (!index.TryGetValue(s, out int i))
                        {
                            index[s] = i = strings.Count;
                            strings.Add(s);
                        }
                        stored = i;
                    }
                    else if (v is DateTime d)
                        stored = d.Ticks;
                    else if (v is TimeSpan t)
                        stored = t.Ticks;
                    WriteValue(w, code, stored);
                }
            }
            if (type == typeof(string))
                File.WriteAllText(path + ".str", JsonSerializer.Serialize(strings));
        }

        static void WriteValue(BinaryWriter w, int code, object v)
        {
            switch (code)
            {
                case 0: w.Write(Convert.ToInt64(v)); break;
                case 1: w.Write(Convert.ToInt32(v)); break;
                case 2: w.Write(Convert.ToInt16(v)); break;
                case 3: w.Write(Convert.ToByte(v)); break;
                case 4: w.Write((ushort)Convert.ToChar(v)); break;
                case 5: w.Write(Convert.ToDouble(v)); break;
                case 6: w.Write(Convert.ToSingle(v)); break;
                default:
                    // In the order of the marshalled System.Decimal: flags, hi, lo, mid.
                    var bits = decimal.GetBits(Convert.ToDecimal(v));
                    w.Write(bits[3]); w.Write(bits[2]); w.Write(bits[0]); w.Write(bits[1]);
                    break;
            }
        }

        static object ReadValue(BinaryReader r, int code)
        {
            switch (code)
            {
                case 0: return r.ReadInt64();
                case 1: return r.ReadInt32();
                case 2: return r.ReadInt16();
                case 3: return r.ReadByte();
                case 4: return (char)r.ReadUInt16();
                case 5: return r.ReadDouble();
                case 6: return r.ReadSingle();
                default:
                    int flags = r.ReadInt32(), hi = r.ReadInt32(), lo = r.ReadInt32(), mid = r.ReadInt32();
                    return new decimal(new[] { lo, mid, hi, flags });
            }
        }

        internal static object[] Read(string path, Type type)
        {
            using (var r = new BinaryReader(File.OpenRead(path)))
            {
                long count = r.ReadInt64();
                int code = r.ReadInt32();
                bool allowNull = r.ReadInt32() != 0;
                var nullValue = ReadValue(r, code);
                r.ReadBytes(16 - Sizes[code]);
                var strings = type == typeof(string) ? JsonSerializer.Deserialize<string[]>(File.ReadAllText(path + ".str")) : null;
                var values = new object[count];
                for (long i = 0; i < count; i++)
                {
                    var v = ReadValue(r, code);
                    if (allowNull && v.Equals(nullValue))
                        values[i] = null;
                    else if (strings != null)
                        values[i] = strings[(int)v];
                    else if (type == typeof(DateTime))
                        values[i] = new DateTime((long)v);
                    else if (type == typeof(TimeSpan))
                        values[i] = new TimeSpan((long)v);
                    else
                        values[i] = Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
                }
                return values;
            }
        }
    }
}
