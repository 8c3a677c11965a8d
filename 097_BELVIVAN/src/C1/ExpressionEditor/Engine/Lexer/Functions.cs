namespace C1.ExpressionEditor.Engine.Lexer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    // The built-in functions that ScriptLexer registers with the engine. Each receives its
    // argument expressions unevaluated and reads them through the Expression conversions, so
    // numbers are doubles as in the engine's operators.

    internal static class MathFunctions
    {
        static Random _rnd = new Random();

        public static object Abs(List<Expression> p) { return Math.Abs((double)p[0]); }
        public static object Round(List<Expression> p) { return Math.Round((double)p[0], (int)(double)p[1]); }
        public static object Acos(List<Expression> p) { return Math.Acos((double)p[0]); }
        public static object Asin(List<Expression> p) { return Math.Asin((double)p[0]); }
        public static object Atan(List<Expression> p) { return Math.Atan((double)p[0]); }
        public static object Atan2(List<Expression> p) { return Math.Atan2((double)p[0], (double)p[1]); }
        public static object Ceiling(List<Expression> p) { return Math.Ceiling((double)p[0]); }
        public static object Cos(List<Expression> p) { return Math.Cos((double)p[0]); }
        public static object Cosh(List<Expression> p) { return Math.Cosh((double)p[0]); }
        public static object Exp(List<Expression> p) { return Math.Exp((double)p[0]); }
        public static object Floor(List<Expression> p) { return Math.Floor((double)p[0]); }
        public static object Log10(List<Expression> p) { return Math.Log10((double)p[0]); }
        public static object Log(List<Expression> p) { return p.Count > 1 ? Math.Log((double)p[0], (double)p[1]) : Math.Log((double)p[0]); }
        public static object Pow(List<Expression> p) { return Math.Pow((double)p[0], (double)p[1]); }
        public static object Rand(List<Expression> p) { return _rnd.NextDouble(); }
        public static object RandBetween(List<Expression> p) { return (double)_rnd.Next((int)(double)p[0], (int)(double)p[1] + 1); }
        public static object Sign(List<Expression> p) { return (double)Math.Sign((double)p[0]); }
        public static object Sin(List<Expression> p) { return Math.Sin((double)p[0]); }
        public static object Sinh(List<Expression> p) { return Math.Sinh((double)p[0]); }
        public static object Sqrt(List<Expression> p) { return Math.Sqrt((double)p[0]); }
        public static object Tan(List<Expression> p) { return Math.Tan((double)p[0]); }
        public static object Tanh(List<Expression> p) { return Math.Tanh((double)p[0]); }
    }

    internal static class LogicalFunctions
    {
        public static object IsNull(List<Expression> p) { var v = p[0].Evaluate(); return v == null || v is DBNull; }
        public static object Iif(List<Expression> p) { return (bool)p[0] ? p[1].Evaluate() : p[2].Evaluate(); }
    }

    internal static class TextFunctions
    {
        // LSet and RSet fit the text to the length (VB): longer text is cut, shorter is padded.
        static string Fit(List<Expression> p, bool left)
        {
            string s = p[0];
            int len = (int)(double)p[1];
            string pad = p.Count > 2 ? (string)p[2] : " ";
            char c = pad.Length > 0 ? pad[0] : ' ';
            if (s.Length >= len) return s.Substring(0, len);
            return left ? s.PadRight(len, c) : s.PadLeft(len, c);
        }

        public static object Replace(List<Expression> p) { return ((string)p[0]).Replace((string)p[1], (string)p[2]); }
        public static object RSet(List<Expression> p) { return Fit(p, false); }
        public static object LSet(List<Expression> p) { return Fit(p, true); }
        public static object Remove(List<Expression> p) { string s = p[0]; return p.Count > 2 ? s.Remove((int)(double)p[1], (int)(double)p[2]) : s.Remove((int)(double)p[1]); }
        public static object UCase(List<Expression> p) { return ((string)p[0]).ToUpper(); }
        public static object LCase(List<Expression> p) { return ((string)p[0]).ToLower(); }
        public static object Insert(List<Expression> p) { return ((string)p[0]).Insert((int)(double)p[1], (string)p[2]); }
        public static object Len(List<Expression> p) { return (double)((string)p[0]).Length; }
        public static object Trim(List<Expression> p) { return ((string)p[0]).Trim(); }
        public static object StartsWith(List<Expression> p) { return ((string)p[0]).StartsWith((string)p[1]); }
        public static object EndsWith(List<Expression> p) { return ((string)p[0]).EndsWith((string)p[1]); }
        public static object Contains(List<Expression> p) { return ((string)p[0]).Contains((string)p[1]); }
        public static object StrReverse(List<Expression> p) { var a = ((string)p[0]).ToCharArray(); Array.Reverse(a); return new string(a); }

        // InStr and Mid count positions from 1 (VB); InStr gives 0 when the value is not found.
        public static object InStr(List<Expression> p)
        {
            string s = p[0];
            int start = p.Count > 2 ? (int)(double)p[2] : 1;
            return (double)(s.IndexOf((string)p[1], start - 1) + 1);
        }

        public static object Mid(List<Expression> p)
        {
            string s = p[0];
            int start = (int)(double)p[1] - 1;
            if (start >= s.Length) return string.Empty;
            int len = p.Count > 2 ? Math.Min((int)(double)p[2], s.Length - start) : s.Length - start;
            return s.Substring(start, len);
        }

        public static object Chr(List<Expression> p) { return ((char)(int)(double)p[0]).ToString(); }
        public static object Asc(List<Expression> p) { string s = p[0]; return (double)s[0]; }
        // Substring of the filter syntax counts from 1, as Mid does.
        public static object Substring(List<Expression> p) { return Mid(p); }
        public static object Concat(List<Expression> p) { return string.Concat(p.Select(x => (string)x)); }
    }

    internal static class DateTimeFunctions
    {
        // DateDiff* count the unit boundaries crossed from the first date to the second.
        static double Diff(List<Expression> p, long unit)
        {
            DateTime d1 = p[0], d2 = p[1];
            return (double)(d2.Ticks / unit - d1.Ticks / unit);
        }

        public static object Now(List<Expression> p) { return DateTime.Now; }
        public static object Today(List<Expression> p) { return DateTime.Today; }
        public static object UtcNow(List<Expression> p) { return DateTime.UtcNow; }
        public static object AddDays(List<Expression> p) { return ((DateTime)p[0]).AddDays((double)p[1]); }
        public static object AddHours(List<Expression> p) { return ((DateTime)p[0]).AddHours((double)p[1]); }
        public static object AddMilliSeconds(List<Expression> p) { return ((DateTime)p[0]).AddMilliseconds((double)p[1]); }
        public static object AddMinutes(List<Expression> p) { return ((DateTime)p[0]).AddMinutes((double)p[1]); }
        public static object AddMonths(List<Expression> p) { return ((DateTime)p[0]).AddMonths((int)(double)p[1]); }
        public static object AddSeconds(List<Expression> p) { return ((DateTime)p[0]).AddSeconds((double)p[1]); }
        public static object AddTicks(List<Expression> p) { return ((DateTime)p[0]).AddTicks((long)(double)p[1]); }
        public static object AddTimeSpan(List<Expression> p) { return ((DateTime)p[0]).Add((TimeSpan)p[1]); }
        public static object AddYears(List<Expression> p) { return ((DateTime)p[0]).AddYears((int)(double)p[1]); }
        public static object DateDiffDay(List<Expression> p) { return Diff(p, TimeSpan.TicksPerDay); }
        public static object DateDiffHour(List<Expression> p) { return Diff(p, TimeSpan.TicksPerHour); }
        public static object DateDiffMilliSecond(List<Expression> p) { return Diff(p, TimeSpan.TicksPerMillisecond); }
        public static object DateDiffMinute(List<Expression> p) { return Diff(p, TimeSpan.TicksPerMinute); }
        public static object DateDiffSecond(List<Expression> p) { return Diff(p, TimeSpan.TicksPerSecond); }
        public static object DateDiffTick(List<Expression> p) { return Diff(p, 1); }
        public static object GetDate(List<Expression> p) { return ((DateTime)p[0]).Date; }
        public static object GetDay(List<Expression> p) { return (double)((DateTime)p[0]).Day; }
        public static object GetDayOfWeek(List<Expression> p) { return (double)((DateTime)p[0]).DayOfWeek; }
        public static object GetDayOfYear(List<Expression> p) { return (double)((DateTime)p[0]).DayOfYear; }
        public static object GetHour(List<Expression> p) { return (double)((DateTime)p[0]).Hour; }
        public static object GetMilliSecond(List<Expression> p) { return (double)((DateTime)p[0]).Millisecond; }
        public static object GetMinute(List<Expression> p) { return (double)((DateTime)p[0]).Minute; }
        public static object GetMonth(List<Expression> p) { return (double)((DateTime)p[0]).Month; }
        public static object GetSecond(List<Expression> p) { return (double)((DateTime)p[0]).Second; }
        public static object GetTimeOfDay(List<Expression> p) { return ((DateTime)p[0]).TimeOfDay; }
        public static object GetYear(List<Expression> p) { return (double)((DateTime)p[0]).Year; }
    }

    // The aggregates get one argument per row of the data source (see GetFunctionArgs), or the
    // values listed in the call; null values are skipped.
    internal static class AggregateFunctions
    {
        static List<object> Values(List<Expression> p) { return p.Select(x => x.Evaluate()).Where(v => v != null && !(v is DBNull)).ToList(); }
        static List<double> Numbers(List<Expression> p) { return p.Where(x => { var v = x.Evaluate(); return v != null && !(v is DBNull); }).Select(x => (double)x).ToList(); }

        public static object Average(List<Expression> p) { var n = Numbers(p); return n.Count == 0 ? null : (object)n.Average(); }
        public static object Count(List<Expression> p) { return (double)Values(p).Count; }
        public static object First(List<Expression> p) { return Values(p).FirstOrDefault(); }
        public static object Last(List<Expression> p) { return Values(p).LastOrDefault(); }
        public static object Max(List<Expression> p) { var n = Numbers(p); return n.Count == 0 ? null : (object)n.Max(); }
        public static object Min(List<Expression> p) { var n = Numbers(p); return n.Count == 0 ? null : (object)n.Min(); }
        public static object Sum(List<Expression> p) { return Numbers(p).Sum(); }

        // Sample variance and standard deviation, as the filter syntax (DataColumn) computes them.
        public static object Var(List<Expression> p)
        {
            var n = Numbers(p);
            if (n.Count < 2) return null;
            double avg = n.Average();
            return n.Sum(x => (x - avg) * (x - avg)) / (n.Count - 1);
        }

        public static object StDev(List<Expression> p) { var v = Var(p); return v == null ? null : (object)Math.Sqrt((double)v); }
    }

    internal static class ConvertFunctions
    {
        static CultureInfo _ci = CultureInfo.InvariantCulture;

        static object To(List<Expression> p, Type type) { return System.Convert.ChangeType(p[0].Evaluate(), type, _ci); }

        public static object CBool(List<Expression> p) { return (bool)p[0]; }
        public static object CByte(List<Expression> p) { return To(p, typeof(byte)); }
        public static object CChar(List<Expression> p) { string s = p[0]; return s[0]; }
        public static object CDate(List<Expression> p) { return (DateTime)p[0]; }
        public static object CDbl(List<Expression> p) { return (double)p[0]; }
        public static object CDec(List<Expression> p) { return To(p, typeof(decimal)); }
        public static object CInt(List<Expression> p) { return To(p, typeof(int)); }
        public static object CLng(List<Expression> p) { return To(p, typeof(long)); }
        public static object CObj(List<Expression> p) { return p[0].Evaluate(); }
        public static object CSByte(List<Expression> p) { return To(p, typeof(sbyte)); }
        public static object CShort(List<Expression> p) { return To(p, typeof(short)); }
        public static object CSng(List<Expression> p) { return To(p, typeof(float)); }
        public static object CStr(List<Expression> p) { return (string)p[0]; }
        public static object CUint(List<Expression> p) { return To(p, typeof(uint)); }
        public static object CULong(List<Expression> p) { return To(p, typeof(ulong)); }
        public static object CUShort(List<Expression> p) { return To(p, typeof(ushort)); }

        // The type is named by its full name or by its name in the System namespace ("Int32").
        public static object CType(List<Expression> p)
        {
            string name = p[1];
            Type type = Type.GetType(name, false, true) ?? Type.GetType("System." + name, true, true);
            return To(p, type);
        }

        public static object Convert(List<Expression> p) { return CType(p); }
    }
}
