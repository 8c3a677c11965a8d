/*
 * Formats Gantt timescale labels with a custom date-format language that knows fiscal years and
 * per-culture format lists, computes working-time durations by walking calendars day by day, and
 * converts colors and bitmaps between System.Drawing and WPF. GetZoomLevelFromTier translates its
 * formats through LocalizeFormat, which matches GetFormat's culture lists by position, while
 * GetDefaultFormat reads a fixed lookup table. GetUnitWidthFromFormat measures FormatDateTime
 * output with MeasureTextSize. GetDuration, GetFinish, GetStart and AddLag convert to minutes with
 * ConvertDuration, then consult calendar exceptions, work weeks and schedule defaults in one fixed
 * order. Shared state includes two lazily built caches, the type converters and one random
 * generator.
 */
using C1.GanttView;
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace BELVIVAN.GanttView
{
    internal static class Util
    {
        /// <summary>
        /// Imported GDI call that frees a GDI object handle. ConverBitmapToBitmapImage uses it to
        /// release the HBITMAP from Bitmap.GetHbitmap, which the garbage collector does not
        /// reclaim.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Shared source for GenerateID. Keeping one instance means successive IDs come from one
        /// sequence rather than from new generators that may be seeded alike.
        /// </summary>
        private static Random _idGenerator = new Random();

        /// <summary>
        /// Default label formats keyed by tier name, unit name and two-letter language. This stays
        /// null until GetDefaultFormat first builds it with GenerateDefaultFormats.
        /// </summary>
        static Hashtable _defaultFormats = null;
        /// <summary>
        /// Cache from format plus culture name to the widest sample label found by
        /// GetUnitWidthFromFormat. It stores the string, not its width, so each call re-measures
        /// the string in the caller's font.
        /// </summary>
        static Dictionary<string, string> _longestDateString = null;

        /// <summary>
        /// Converters shared by the color helpers: _tc handles WPF colors and _tcs handles
        /// System.Drawing colors. Both are always used with the invariant culture, so a color
        /// string written on one machine reads back the same on another.
        /// </summary>
        static TypeConverter _tc = TypeDescriptor.GetConverter(typeof(Color));
        static TypeConverter _tcs = TypeDescriptor.GetConverter(typeof(System.Drawing.Color));
        static TypeConverter _fc = TypeDescriptor.GetConverter(typeof(System.Drawing.Font));
        const double _colorKoef = 0.7490196078431373;

        /// <summary>
        /// Duration field letters used by DurationToString and DurationFromString, ordered from
        /// months down to seconds. DurationToString relies on this largest-first order: each field
        /// takes whole units and passes the remainder to the next smaller field. Letters are
        /// case-sensitive, so M is months and m is minutes.
        /// </summary>
        internal static string DurationFormatChars = "Mwdhms";

        /// <summary>
        /// Date with zero ticks, equal in value to DateTime.MinValue.
        /// </summary>
        internal static readonly DateTime EmptyDate = new DateTime(0L);

        /// <summary>
        /// Returns a random ID from 1 to int.MaxValue. Random.Next yields 0 through int.MaxValue -
        /// 1, so adding one keeps the result positive and never 0, which GetColumnByID treats as no
        /// column. Uniqueness is not checked.
        /// </summary>
        internal static int GenerateID()
        {
            return _idGenerator.Next() + 1;
        }

        /// <summary>
        /// Rounds half away from zero, unlike the banker's rounding that Math.Round uses by
        /// default. For example, 2.5 gives 3 and -2.5 gives -3, while -0.4 gives 0 because -0.4 is
        /// above -0.5 and 0.1 truncates to 0.
        /// </summary>
        internal static int DoubleToInt(double x)
        {
            return (int)(x >= -0.5 ? x + 0.5 : x - 0.5);
        }

        /// <summary>
        /// Builds the first prefix-plus-number name that no CustomFieldColumn in the collection
        /// uses. On a clash the number goes up and the whole collection is scanned again from the
        /// start, so column order does not matter. With existing names ending in 2 and then 1, the
        /// first pass moves n to 2, the second moves it to 3, and the third pass finds no clash.
        /// Columns of other types never block a name.
        /// </summary>
        internal static string GetUniqueCustomFieldName(ColumnCollection coll)
        {
            bool bfind;
            string utility;
            int n = 1;
            do
            {
                utility = string.Format("NeedLocaizedinWPF{0}", n);
                bfind = false;
                foreach (BaseColumn item in coll)
                {
                    CustomFieldColumn vfi = item as CustomFieldColumn;
                    if (vfi != null)
                    {
                        if (vfi.Name == utility)
                        {
                            n++;
                            bfind = true;
                            break;
                        }
                    }

                }
            } while (bfind);
            return utility;
        }

        internal static bool IsWinXPOrBetter
        {
            get
            {
                Version osVersion = Environment.OSVersion.Version;
                return (osVersion.Major > 5)
                   || ((osVersion.Major == 5) && (osVersion.Minor >= 1) && (osVersion.MajorRevision >= 1));
            }
        }

        /// <summary>
        /// Reports whether any property of obj has a value worth serializing. Properties marked
        /// DesignerSerializationVisibility.Hidden are skipped, and the first property whose
        /// ShouldSerializeValue returns true ends the scan. An object with no such property gives
        /// false.
        /// </summary>
        internal static bool ShouldSerializeObject(object obj)
        {
            PropertyDescriptorCollection propDescCol = TypeDescriptor.GetProperties(obj);
            foreach (PropertyDescriptor propDesc in propDescCol)
            {
                if (propDesc.SerializationVisibility == DesignerSerializationVisibility.Hidden)
                {
                    continue;
                }
                    if (propDesc.ShouldSerializeValue(obj))
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Measures a string laid out left to right in the current UI culture, with a normal-style
        /// typeface of the given family, size and weight. The black brush only satisfies the
        /// FormattedText constructor and does not affect the size. GetUnitWidthFromFormat uses the
        /// width to size timescale labels.
        /// </summary>
        internal static Size MeasureTextSize(string candidate, FontFamily fontFamily, double fontSize, FontWeight fontWeight)
        {
            Typeface typeface = new Typeface(fontFamily, FontStyles.Normal,
                fontWeight, FontStretches.Normal);

            FormattedText formattedText = new FormattedText(
                candidate,
                CultureInfo.CurrentUICulture, System.Windows.FlowDirection.LeftToRight,
                typeface, fontSize,
                Brushes.Black);

            return new Size(formattedText.Width, formattedText.Height);
        }

        /// <summary>
        /// Builds the same FormattedText as MeasureTextSize but returns the object itself, so
        /// callers can draw it or read more than its size.
        /// </summary>
        internal static FormattedText GetSymbolFormattedText(string candidate, FontFamily fontFamily, double fontSize, FontWeight fontWeight)
        {
            Typeface typeface = new Typeface(fontFamily, FontStyles.Normal,
                fontWeight, FontStretches.Normal);

            FormattedText formattedText = new FormattedText(
                candidate,
                CultureInfo.CurrentUICulture, System.Windows.FlowDirection.LeftToRight,
                typeface, fontSize,
                Brushes.Black);
            return formattedText;
        }

        /// <summary>
        /// Finds a column by ID in the view's Columns. Positive IDs match BaseColumn.ID. Negative
        /// IDs name a task property: -id is cast to TaskProperty and the first TaskPropertyColumn
        /// with that Property is returned, so -3 looks for the property with value 3. Zero or a
        /// null view returns null at once, as does an ID that matches nothing.
        /// </summary>
        internal static BaseColumn GetColumnByID(int id, RenvaLin view)
        {
            if (id == 0 || view == null)
                return null;
            BaseColumn retVal = null;
            if (id > 0)
            {
                foreach (BaseColumn item in view.Columns)
                {
                    if (item.ID == id)
                    {
                        retVal = item;
                        break;
                    }
                }
            }
            else
            {
                TaskProperty tp = (TaskProperty)(-id);
                foreach (BaseColumn item in view.Columns)
                {
                    TaskPropertyColumn tpc = item as TaskPropertyColumn;
                    if (tpc != null && tpc.Property == tp)
                    {
                        retVal = item;
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Default count for each timescale unit; each value also appears in GetCountSteps for the
        /// same unit, for example 24 for Hours and 7 for Days. Minutes, Years and any other unit
        /// fall back to 50.
        /// </summary>
        internal static int GetDefaultMaxCount(TimescaleUnits units)
        {
            switch (units)
            {
                case TimescaleUnits.Minutes:
                    return 50;
                case TimescaleUnits.Hours:
                    return 24;
                case TimescaleUnits.Days:
                    return 7;
                case TimescaleUnits.Weeks:
                    return 2;
                case TimescaleUnits.ThirdsOfMonths:
                    return 3;
                case TimescaleUnits.Months:
                    return 3;
                case TimescaleUnits.Quarters:
                    return 2;
                case TimescaleUnits.HalfYears:
                    return 1;
            }
            return 50;
        }

        /// <summary>
        /// Returns the integers 0 through 51 in order. GetCountSteps uses this list for units that
        /// have no list of their own.
        /// </summary>
        internal static int[] FiftyNumbers()
        {
            int[] steps = new int[52];
            for (int i = 0; i < 52; i++)
            {
                steps[i] = i;
            }
            return steps;
        }

        /// <summary>
        /// Step lists of count choices per unit, each ascending and starting with 0 and 1. Units
        /// outside the switch, such as Years, get 0 through 51 from FiftyNumbers. A new array is
        /// built on every call, so callers may change it freely.
        /// </summary>
        internal static int[] GetCountSteps(TimescaleUnits units)
        {
            switch (units)
            {
                case TimescaleUnits.Minutes:
                    return new int[4] { 0, 1, 50, 51 };
                case TimescaleUnits.Hours:
                    return new int[9] { 0, 1, 2, 3, 4, 6, 12, 24, 25 };
                case TimescaleUnits.Days:
                    return new int[7] { 0, 1, 2, 3, 4, 7, 8 };
                case TimescaleUnits.Weeks:
                    return new int[4] { 0, 1, 2, 3 };
                case TimescaleUnits.ThirdsOfMonths:
                    return new int[5] { 0, 1, 2, 3, 4 };
                case TimescaleUnits.Months:
                    return new int[5] { 0, 1, 2, 3, 4 };
                case TimescaleUnits.Quarters:
                    return new int[4] { 0, 1, 2, 3 };
                case TimescaleUnits.HalfYears:
                    return new int[3] { 0, 1, 2 };
            }
            return FiftyNumbers();
        }

        /// <summary>
        /// Returns true if the type indicated is a numeric data type.
        /// </summary>
        /// <param name="type">The <see cref="Type"/> to investigate.</param>
        /// <returns>True if the type is numeric, false otherwise.</returns>
        public static bool IsNumericType(Type type)
        {
            // Type.GetTypeCode gives Empty for a null type and Object for non-primitive types such
            // as nullable wrappers. Both therefore count as non-numeric here, as do Char and
            // Boolean.
            TypeCode typeCode = Type.GetTypeCode(type);
            switch (typeCode)
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Single:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Converts a value to the given type, parsing its string form where needed.
        /// </summary>
        /// <param name="value">The original object.</param>
        /// <param name="type">The target type.</param>
        /// <returns>The converted object, or null if the string form cannot be parsed to the target type.</returns>
        public static object ParseValue(object value, Type type)
        {
            // Null passes through, and so does a value that is already exactly the target type.
            // Subclasses do not count, because the check compares the types for equality.
            if (value == null || type == value.GetType())
                return value;

            // Every later branch works from the value's string form, so a boxed int headed for a
            // long goes through its text: 42 becomes "42" and then 42L.
            TypeCode typeCode = Type.GetTypeCode(type);
            string sValue = value.ToString();

            switch (typeCode)
            {
                // Object targets get the value back unconverted, and String targets get its
                // ToString result.
                case TypeCode.Object:
                    return value;
                case TypeCode.String:
                    return value.ToString();
                // Dates parse with the current culture. The numeric cases below parse with the
                // invariant culture and NumberStyles.Any, which accepts signs, thousands
                // separators, currency symbols and exponents. For example, "1,234.5" gives 1234.5
                // as a double, and "12.0" parses as the int 12 because integer types accept only
                // zero fractional digits. "12.5" fails for an int and ends as null.
                case TypeCode.DateTime:
                    DateTime dtValue;
                    if (DateTime.TryParse(sValue, out dtValue))
                        return dtValue;
                    break;
                case TypeCode.Decimal:
                    decimal decValue;
                    if (Decimal.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out decValue))
                        return decValue;
                    break;
                case TypeCode.Int16:
                    Int16 intValue1;
                    if (Int16.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out intValue1))
                        return intValue1;
                    break;
                case TypeCode.Int32:
                    Int32 intValue;
                    if (Int32.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out intValue))
                        return intValue;
                    break;
                case TypeCode.Double:
                    double doubleValue;
                    if (double.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
                        return doubleValue;
                    break;
                // Boolean and Char use the culture-free overloads. "True" or "false" in any letter
                // case becomes a bool, and only a one-character string becomes a char.
                case TypeCode.Boolean:
                    bool boolValue;
                    if (bool.TryParse(sValue, out boolValue))
                        return boolValue;
                    break;
                case TypeCode.Byte:
                    byte byteValue;
                    if (Byte.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out byteValue))
                        return byteValue;
                    break;
                case TypeCode.Char:
                    char charValue;
                    if (char.TryParse(sValue, out charValue))
                        return charValue;
                    break;
                case TypeCode.Int64:
                    Int64 intValue2;
                    if (Int64.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out intValue2))
                        return intValue2;
                    break;
                case TypeCode.Single:
                    Single floatValue;
                    if (Single.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out floatValue))
                        return floatValue;
                    break;
                case TypeCode.UInt16:
                    UInt16 uintValue1;
                    if (UInt16.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out uintValue1))
                        return uintValue1;
                    break;
                case TypeCode.UInt32:
                    UInt32 uintValue;
                    if (UInt32.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out uintValue))
                        return uintValue;
                    break;
                case TypeCode.UInt64:
                    UInt64 uintValue2;
                    if (UInt64.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out uintValue2))
                        return uintValue2;
                    break;
            }
            // This is reached when parsing fails or the type code has no case here, such as SByte,
            // DBNull or Empty. Callers then get null rather than an exception.
            return null;
        }

        /// <summary>
        /// Returns obj unchanged when it is already a TEnum. Otherwise its string must equal one of
        /// the enum's names exactly, including case, before Enum.Parse runs, so a different letter
        /// case, a number string or a comma-separated list returns null. Null or an empty string
        /// also gives null, and a success returns the enum boxed as object.
        /// </summary>
        public static object ParseEnumValue<TEnum>(object obj) where TEnum : struct
        {
            if (obj != null)
            {
                if (obj is TEnum)
                    return obj;
                string str = obj.ToString();
                if (!string.IsNullOrEmpty(str))
                {
                    string[] names = Enum.GetNames(typeof(TEnum));
                    foreach(string name in names)
                    {
                        if (name.Equals(str))
                            return Enum.Parse(typeof(TEnum), str);
                    }
                }
            }
            return null;
        }

        #region Code for clone
        /// <summary>
        /// This is util method, for private method can't call from another class.
        /// </summary>
        public static void UpdateWorkingTimes(WorkingTimes target, WorkingTimes source)
        {
            // Copies all five intervals member by member into the target's existing TimeInterval
            // objects. References held to those objects stay valid and now carry the source's
            // times.
            UpdateTimeInterval(target.Interval_1, source.Interval_1);
            UpdateTimeInterval(target.Interval_2, source.Interval_2);
            UpdateTimeInterval(target.Interval_3, source.Interval_3);
            UpdateTimeInterval(target.Interval_4, source.Interval_4);
            UpdateTimeInterval(target.Interval_5, source.Interval_5);
        }

        /// <summary>
        /// This is util method, for private method can't call from another class.
        /// </summary>
        public static void UpdateTimeInterval(TimeInterval target, TimeInterval source)
        {
            // Copies start, end and the Empty flag onto the existing target instance instead of
            // replacing it.
            target.FromInMinutes = source.FromInMinutes;
            target.ToInMinutes = source.ToInMinutes;
            target.Empty = source.Empty;
        }

        public static T? CloneNullable<T>(T? source) where T : struct
        {
            if (source.HasValue)
                return new T?(source.Value);
            else
                return null;
        }
        #endregion

        /// <summary>
        /// Climbs the visual tree from e itself. A match means the element is an instance of the
        /// given type. Non-FrameworkElement parents stop the search.
        /// </summary>
        public static object GetParentOfType(FrameworkElement e, Type type)
        {
            // The element itself is tested first, so a match on e returns e. Matching uses
            // IsAssignableFrom, so base types and interfaces also match.
            while (e != null)
            {
                if (type.IsAssignableFrom(e.GetType()))
                    return e;
                e = VisualTreeHelper.GetParent(e) as FrameworkElement;
            }
            return null;
        }

        /// <summary>
        /// Unwraps a grid row to its task. DataItem must implement IBindingListDataCollectionItem,
        /// otherwise the member access on the null cast result throws. An Item that is not a
        /// BaseTask yields null.
        /// </summary>
        internal static C1.GanttView.BaseTask GetRowBaseTask(BELVIVAN.Grid.GridRow row)
        {
            return (row.DataItem as IBindingListDataCollectionItem).Item as C1.GanttView.BaseTask;
        }

        #region Color Converter

        /// <summary>
        /// Writes a WPF color through the shared converter with the invariant culture; ParseMColor
        /// reads such strings back.
        /// </summary>
        internal static string FormatColor(Color color)
        {
             return (string)_tc.ConvertToString(null, CultureInfo.InvariantCulture, color); ;
        }

        /// <summary>
        /// Parses with the WPF converter first. If it raises FormatException, the text is retried
        /// with the System.Drawing converter and its A, R, G and B bytes are copied into a WPF
        /// color, so strings that either converter understands are accepted. Any exception the
        /// second converter throws reaches the caller.
        /// </summary>
        internal static Color ParseMColor(string s)
        {
             try
            {
                return (Color)_tc.ConvertFromString(null, CultureInfo.InvariantCulture, s);
            }
            catch (FormatException)
            {
                System.Drawing.Color sdColor;
                sdColor = (System.Drawing.Color)_tcs.ConvertFromString(null, CultureInfo.InvariantCulture, s);
                return Color.FromArgb(sdColor.A, sdColor.R, sdColor.G, sdColor.B);
            }
        }

        /// <summary>
        /// System.Drawing counterpart of the WPF FormatColor, also using the invariant culture so
        /// ParseColor can read the result back.
        /// </summary>
        internal static string FormatColor(System.Drawing.Color color)
        {
            return (string)_tcs.ConvertToString(null, CultureInfo.InvariantCulture, color);
        }

        /// <summary>
        /// Unlike ParseMColor, this has no fallback, so any exception from the converter goes
        /// straight to the caller.
        /// </summary>
        internal static System.Drawing.Color ParseColor(string s)
        {
            return (System.Drawing.Color)_tcs.ConvertFromString(null, CultureInfo.InvariantCulture, s);
        }

        /// <summary>
        /// Keeps the RGB bytes and drops alpha, because Color.FromRgb makes the result fully
        /// opaque. For example, a half-transparent red becomes solid red.
        /// </summary>
        internal static Color PrepareLinkColor(Color c)
        {
            return Color.FromRgb(c.R, c.G, c.B);
        }

        /// <summary>
        /// Subtracts each RGB byte from 255 and keeps alpha unchanged. For example, (10, 200, 255)
        /// becomes (245, 55, 0).
        /// </summary>
        internal static Color InvertColor(Color c)
        {
            return Color.FromArgb(c.A, (byte)(0xff - c.R), (byte)(0xff - c.G), (byte)(0xff - c.B));
        }

        /// <summary>
        /// Moves each channel halfway toward 255 using integer division. For example, 100 becomes
        /// 100 + 155 / 2 = 177, while 255 stays 255. The result is opaque because FromRgb discards
        /// alpha.
        /// </summary>
        internal static Color LighterColor(Color c)
        {
            return Color.FromRgb((byte)(c.R + (0xff - c.R) / 2), 
                (byte)(c.G + (0xff - c.G) / 2), (byte)(c.B + (0xff - c.B) / 2));
        }

        /// <summary>
        /// Scales each channel to two thirds with integer math, so 200 becomes 400 / 3 = 133. The
        /// byte is widened to int before the multiply, so 255 * 2 cannot wrap. Alpha is dropped as
        /// in LighterColor.
        /// </summary>
        internal static Color DarkerColor(Color c)
        {
            return Color.FromRgb((byte)(c.R * 2 / 3), (byte)(c.G * 2 / 3), (byte)(c.B * 2 / 3));
        }
        #endregion
        #region Convert Colors, Hatch Patterns and Shapes to Images

        /// <summary>
        /// Copies all four ARGB bytes from a WPF color into a System.Drawing color.
        /// </summary>
        internal static System.Drawing.Color ConverterToDrawColor(Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Copies the pattern's pixels as 32-bit ints, then writes colorTransparent into image at
        /// every index where the pattern pixel equals colorLink. Both bitmaps are read as width
        /// times height ints from Scan0, so they need 32-bit pixels, no row padding and at least
        /// the pattern's size. With isLinkData false both constants are 0, so pixels that are 0 in
        /// the pattern are set to 0. With isLinkData true, matching pixels get a value whose alpha
        /// byte is zero.
        /// </summary>
        internal static void MagentaToTransparent(System.Drawing.Bitmap image, System.Drawing.Bitmap patternImage, bool isLinkData = false)
        {
            int colorLink = (isLinkData == true) ? -65281 : 0;
            int colorTransparent = (isLinkData == true) ? 0xFFFFFF : 0;

            int w = patternImage.Width;
            int h = patternImage.Height;
            // The pattern is copied out and unlocked before the target is locked. The same bitmap
            // can therefore be passed as both arguments without being locked twice.
            System.Drawing.Imaging.BitmapData bd = patternImage.LockBits(new System.Drawing.Rectangle(0, 0, w, h),
                System.Drawing.Imaging.ImageLockMode.ReadOnly, patternImage.PixelFormat);
            IntPtr ptrSrc = bd.Scan0;
            int imageSize = w * h;
            int[] checkPixels = new int[imageSize];
            System.Runtime.InteropServices.Marshal.Copy(ptrSrc, checkPixels, 0, imageSize);
            patternImage.UnlockBits(bd);
            bd = image.LockBits(new System.Drawing.Rectangle(0, 0, w, h),
                System.Drawing.Imaging.ImageLockMode.ReadWrite, image.PixelFormat);
            ptrSrc = bd.Scan0;

            int[] imagePixels = new int[imageSize];
            System.Runtime.InteropServices.Marshal.Copy(ptrSrc, imagePixels, 0, imageSize);
            for (int i = 0; i < imageSize; i++)
            {
                if (checkPixels[i] == colorLink)
                    imagePixels[i] = colorTransparent;
            }
            // Copy the RGB values back to the bitmap
            System.Runtime.InteropServices.Marshal.Copy(imagePixels, 0, ptrSrc, imageSize);
            // Unlock the bits.
            image.UnlockBits(bd);
        }

        /// <summary>
        /// Rebuilds image from the pattern alone. Pattern pixels that are 0 or equal colorFrom
        /// become colorTransparent, and every other pixel becomes fillColor's ARGB value. The
        /// image's previous contents are overwritten, not read. The overload above requires the
        /// same layout: 32-bit pixels, no row padding and the pattern's size.
        /// </summary>
        internal static void MagentaToTransparent(System.Drawing.Bitmap image, System.Drawing.Bitmap patternImage, System.Drawing.Color fillColor)
        {
            int colorFrom = -65281;
            int colorTransparent = 16777215;
            int color = fillColor.ToArgb();
            int w = patternImage.Width;
            int h = patternImage.Height;
            System.Drawing.Imaging.BitmapData bd = patternImage.LockBits(new System.Drawing.Rectangle(0, 0, w, h),
                System.Drawing.Imaging.ImageLockMode.ReadOnly, patternImage.PixelFormat);
            IntPtr ptrSrc = bd.Scan0;
            int imageSize = w * h;
            int[] checkPixels = new int[imageSize];
            System.Runtime.InteropServices.Marshal.Copy(ptrSrc, checkPixels, 0, imageSize);
            patternImage.UnlockBits(bd);
            for (int i = 0; i < imageSize; i++)
            {
                checkPixels[i] = (checkPixels[i] == 0 || checkPixels[i] == colorFrom) ? colorTransparent : color;
            }
            bd = image.LockBits(new System.Drawing.Rectangle(0, 0, w, h),
                System.Drawing.Imaging.ImageLockMode.ReadWrite, image.PixelFormat);
            ptrSrc = bd.Scan0;
            System.Runtime.InteropServices.Marshal.Copy(checkPixels, 0, ptrSrc, imageSize);
            image.UnlockBits(bd);
        }

        /// <summary>
        /// Keeps each pattern pixel's alpha byte and replaces its RGB with fillColor's, writing the
        /// result into image. Masking with 0xffffff first strips fillColor's own alpha. For
        /// example, a pattern pixel with alpha 0x80 and a fill of (10, 20, 30) gives 0x800A141E.
        /// The image's existing pixels are read but fully overwritten.
        /// </summary>
        internal static void WhiteToColor(System.Drawing.Bitmap image, System.Drawing.Bitmap patternImage, System.Drawing.Color fillColor)
        {
            int color = fillColor.ToArgb() & 0xffffff;
            int w = patternImage.Width;
            int h = patternImage.Height;
            System.Drawing.Imaging.BitmapData bd = patternImage.LockBits(new System.Drawing.Rectangle(0, 0, w, h),
                System.Drawing.Imaging.ImageLockMode.ReadWrite, patternImage.PixelFormat);
            IntPtr ptrSrc = bd.Scan0;
            int imageSize = w * h;
            int[] checkPixels = new int[imageSize];
            System.Runtime.InteropServices.Marshal.Copy(ptrSrc, checkPixels, 0, imageSize);
            patternImage.UnlockBits(bd);
            bd = image.LockBits(new System.Drawing.Rectangle(0, 0, w, h),
                System.Drawing.Imaging.ImageLockMode.ReadWrite, image.PixelFormat);
            ptrSrc = bd.Scan0;
            int[] dstPixels = new int[imageSize];
            System.Runtime.InteropServices.Marshal.Copy(ptrSrc, dstPixels, 0, imageSize);
            for (int i = 0; i < imageSize; i++)
            {
                int newColor = (checkPixels[i] & unchecked((int)0xff000000)) | color;
                dstPixels[i] = newColor;
            }
            System.Runtime.InteropServices.Marshal.Copy(dstPixels, 0, ptrSrc, imageSize);
            image.UnlockBits(bd);
        }

        /// <summary>
        /// Maps hatch patterns to GDI+ hatch styles. The diagonal, vertical and horizontal patterns
        /// use the Light variants, and Confetti uses LargeConfetti. Any pattern outside the switch,
        /// including SolidBrush, Gradient and Empty, returns SmallConfetti.
        /// </summary>
        internal static System.Drawing.Drawing2D.HatchStyle PatternToHatchStyle(HatchPattern hp)
        {
            System.Drawing.Drawing2D.HatchStyle style = System.Drawing.Drawing2D.HatchStyle.SmallConfetti;
            switch (hp)
            {
                case HatchPattern.Percent25:
                    style = System.Drawing.Drawing2D.HatchStyle.Percent25;
                    break;
                case HatchPattern.Percent50:
                    style = System.Drawing.Drawing2D.HatchStyle.Percent50;
                    break;
                case HatchPattern.Percent70:
                    style = System.Drawing.Drawing2D.HatchStyle.Percent70;
                    break;
                case HatchPattern.ForwardDiagonal:
                    style = System.Drawing.Drawing2D.HatchStyle.LightDownwardDiagonal;
                    break;
                case HatchPattern.BackwardDiagonal:
                    style = System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal;
                    break;
                case HatchPattern.DiagonalCross:
                    style = System.Drawing.Drawing2D.HatchStyle.DiagonalCross;
                    break;
                case HatchPattern.Vertical:
                    style = System.Drawing.Drawing2D.HatchStyle.LightVertical;
                    break;
                case HatchPattern.Horizontal:
                    style = System.Drawing.Drawing2D.HatchStyle.LightHorizontal;
                    break;
                case HatchPattern.NarrowVertical:
                    style = System.Drawing.Drawing2D.HatchStyle.NarrowVertical;
                    break;
                case HatchPattern.NarrowHorizontal:
                    style = System.Drawing.Drawing2D.HatchStyle.NarrowHorizontal;
                    break;
                case HatchPattern.Confetti:
                    style = System.Drawing.Drawing2D.HatchStyle.LargeConfetti;
                    break;
                case HatchPattern.ZigZag:
                    style = System.Drawing.Drawing2D.HatchStyle.ZigZag;
                    break;
            }
            return style;
        }

        /// <summary>
        /// Saves the bitmap as BMP into a memory stream and hands the stream to a BitmapImage. No
        /// OnLoad cache option is set, so the image may still read from the stream after this
        /// method returns. For that reason the stream is left open and referenced by the image.
        /// </summary>
        internal static System.Windows.Media.ImageSource ConvertBitmapToImageSource(System.Drawing.Bitmap value)
        {
            var memoryStream = new MemoryStream();
            value.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);

            var imageSource = new System.Windows.Media.Imaging.BitmapImage();
            imageSource.BeginInit();
            // Save leaves the position at the end of the stream, so it is rewound for the decoder
            // to start at the first byte.
            memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
            imageSource.StreamSource = memoryStream;
            imageSource.EndInit();
            return imageSource;
        }

        /// <summary>
        /// Renders the bar style into a 66 by 11 bitmap, the size this file also uses for empty
        /// images. The bitmap is then round-tripped through PNG into a WriteableBitmap. A null
        /// drawing result gives null.
        /// </summary>
        internal static WriteableBitmap DrawPrintBarStyle(BarStyle barStyle)
        {
            System.Drawing.Bitmap barImage = barStyle.DrawBarStyle(66, 11);
            if (barImage != null)
            {
                WriteableBitmap draft;
                System.Drawing.Bitmap tmp = barImage;
                using (var stream = new System.IO.MemoryStream())
                {
                    BitmapImage bi = new BitmapImage();
                    tmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    stream.Position = 0;
                    bi.BeginInit();
                    // OnLoad makes EndInit decode the whole stream immediately, which is what
                    // allows the using block to dispose the stream right afterwards.
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.StreamSource = stream;
                    bi.EndInit();
                    draft = (new WriteableBitmap(bi));                
                }
                return draft;
            }
            return null;
        }       

        /// <summary>
        /// Copies a GDI+ bitmap into a WPF BitmapSource through an HBITMAP handle. GetHbitmap
        /// allocates a GDI object that the runtime does not free, so the finally block deletes it
        /// even if the interop call throws. A null source gives null.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapSource ConverBitmapToBitmapImage(System.Drawing.Bitmap source)
        {
            IntPtr hBitmap;
            if (source != null)
            {
                hBitmap = source.GetHbitmap();
                try
                {
                    return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        System.Windows.Int32Rect.Empty,
                        System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                }
                finally { DeleteObject(hBitmap); }
            }
            return null;
        }

        /// <summary>
        /// Makes the shape bitmap's magenta pixels transparent, which changes the caller's bitmap
        /// in place, and round-trips it through PNG. Preset.DrawBarShape then receives the
        /// WriteableBitmap by ref, and whatever it leaves in draft is returned. A null bitmap
        /// yields a blank, fully transparent 66 by 11 Pbgra32 image instead.
        /// </summary>
        internal static WriteableBitmap CreateShapeImageItem(System.Drawing.Bitmap bitmap, Color shapeColor)
        {
            WriteableBitmap draft = null;
            if (bitmap != null)
            {
                using (var stream = new System.IO.MemoryStream())
                {
                    BitmapImage bi = new BitmapImage();
                    bitmap.MakeTransparent(System.Drawing.Color.Magenta);
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    stream.Position = 0;
                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.StreamSource = stream;
                    bi.EndInit();
                    draft = (new WriteableBitmap(bi));
                    Preset.DrawBarShape(ref draft, shapeColor);
                }
            }
            else
            {
                //Empty Shape
                draft = new WriteableBitmap(66, 11, 96, 96, PixelFormats.Pbgra32, null);
            }
            return draft;
        }

        /// <summary>
        /// Draws a swatch of the pattern, width pixels wide and 12 high, with GDI+ and converts it
        /// through PNG into a WriteableBitmap. Empty returns a blank 66 by 11 image regardless of
        /// width, and SolidBrush fills dark gray. Gradient runs vertically from dim gray to light
        /// gray with a bell shape centered at 0.5, so the light color peaks in the middle. Every
        /// other pattern becomes a dark gray hatch on white, with the style chosen by
        /// PatternToHatchStyle.
        /// </summary>
        internal static WriteableBitmap CreateHatchPatternImageItem(HatchPattern pattern, int width)
        {
            System.Drawing.Rectangle r = new System.Drawing.Rectangle(0, 0, width, 12);
            System.Drawing.Bitmap patternImage = new System.Drawing.Bitmap(r.Width, r.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(patternImage))
            {
                switch (pattern)
                {
                    case HatchPattern.Empty:
                        return new WriteableBitmap(66, 11, 96, 96, PixelFormats.Pbgra32, null);
                    case HatchPattern.SolidBrush:
                        g.FillRectangle(System.Drawing.Brushes.DarkGray, r);
                        break;
                    case HatchPattern.Gradient:
                        System.Drawing.Drawing2D.LinearGradientBrush lgb = new System.Drawing.Drawing2D.LinearGradientBrush(r,
                          System.Drawing.Color.DimGray, System.Drawing.Color.LightGray, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                        lgb.SetSigmaBellShape(0.5f);
                        g.FillRectangle(lgb, r);
                        lgb.Dispose();
                        break;
                    default:
                        System.Drawing.Drawing2D.HatchBrush brush =
                            new System.Drawing.Drawing2D.HatchBrush(Util.PatternToHatchStyle(pattern), System.Drawing.Color.DarkGray, System.Drawing.Color.White);
                        g.FillRectangle(brush, r);
                        brush.Dispose();
                        break;
                }
            }

            // No cache option is set here, so the BitmapImage may keep reading from this stream,
            // and the stream is not disposed.
            BitmapImage bi = new BitmapImage();
            MemoryStream stream = new MemoryStream();
            patternImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Position = 0;
            bi.BeginInit();
            bi.StreamSource = stream;
            bi.EndInit();
            return (new WriteableBitmap(bi));
        }

        #endregion
        #region Duration to String and back

        /// <summary>
        /// Position and width of one duration field inside the mask. DurationToString records
        /// these, and DurationFromString uses them to find the field in edited text.
        /// </summary>
        internal class EditPart
        {
            internal int Start;
            internal int Length;
        }

        /// <summary>
        /// Formats a duration in minutes into the mask and produces a matching edit mask of 9s. For
        /// each letter of DurationFormatChars found in the mask, it takes the whole units of that
        /// size from the remaining minutes and subtracts them, so units missing from the mask fold
        /// into smaller ones. With HoursPerDay 8, mask "dd:hh:mm" and 600 minutes: d is 600 / 480 =
        /// 1, leaving 120; h is 2, leaving 0; m is 0. The result is "01:02:00" with edit mask
        /// "99:99:99". The same value in mask "hh:mm" gives "10:00".
        /// </summary>
        internal static string DurationToString(C1.GanttView.Schedule schedule, double value, string mask, out string editMask, Dictionary<Char, EditPart> parts)
        {
            editMask = mask;
            string resultString = mask;
            parts.Clear();

            string format = DurationFormatChars;
            for (int i = 0; i < format.Length; i++)
            {
                char ch = format[i];
                // A field is a run of the letter, optionally led by underscores, standing alone
                // between non-word characters or the ends of the string, so letters inside words
                // do not match. Group 2 is the field, and groups 1 and 3 capture the delimiters so
                // the replacement can put them back. Underscore is a word character, so it only
                // works as part of the field.
                string pattern = @"(^|\W)(_*" + ch + @"+)(\W|\z)";
                Match match = Regex.Match(mask, pattern);
                if (match.Length > 0)
                {
                    int n = 0;
                    double v1 = 0;
                    switch (ch)
                    {
                        // Months use HoursPerDay times DaysPerMonth, weeks use HoursPerWeek and
                        // days use HoursPerDay, each times 60 to reach minutes. The int cast
                        // truncates, so 1000 minutes over a 480-minute day gives 2 days.
                        case 'M':
                            n = (int)(value / (schedule.HoursPerDay * (schedule.DaysPerMonth * 60)));
                            v1 = n * schedule.HoursPerDay * (schedule.DaysPerMonth * 60);
                            break;
                        case 'w':
                            n = (int)(value / (schedule.HoursPerWeek * 60));
                            v1 = n * schedule.HoursPerWeek * 60;
                            break;
                        case 'd':
                            n = (int)(value / (schedule.HoursPerDay * 60));
                            v1 = n * schedule.HoursPerDay * 60;
                            break;
                        case 'h':
                            n = (int)(value / 60);
                            v1 = n * 60;
                            break;
                        case 'm':
                            n = (int)value;
                            v1 = n;
                            break;
                        // Seconds are the remaining minutes times 60, truncated, so 0.5 minutes
                        // gives 30.
                        case 's':
                            n = (int)(value * 60);
                            v1 = n;
                            break;
                    }
                    value -= v1;
                    Group g = match.Groups[2];
                    // A field that starts with an underscore is space-padded to the field width;
                    // otherwise it is zero-padded with a D format. For example, 5 in "hhh" gives
                    // "005" and in "_hh" gives "  5". Numbers wider than the field are not cut, so
                    // the output can be longer than the mask; DurationFromString allows for this.
                    string sValue = (g.Value[0] == '_') ? n.ToString().PadLeft(g.Length) : n.ToString("D" + g.Length.ToString());
                    // Replace rewrites every run of this letter in both the result and the edit
                    // mask. parts keeps only the first match's position, measured in the original
                    // mask.
                    resultString = Regex.Replace(resultString, pattern, match => match.Groups[1].Value + sValue + match.Groups[3].Value);
                    editMask = Regex.Replace(editMask, pattern, match => match.Groups[1].Value + new string('9', sValue.Length) + match.Groups[3].Value);
                    parts[ch] = new EditPart() { Start = g.Index, Length = g.Length };
                }
            }
            return resultString;
        }

        /// <summary>
        /// Reverses DurationToString: each recorded field is cut from the edited text, parsed as an
        /// int and turned back into minutes using the same unit sizes. n2 is how much longer the
        /// text is than the mask; a field starting at position 0 absorbs that extra length, and
        /// every other field is shifted by it. For example, mask "dd:hh" and text "123:04" give n2
        /// = 1, so d reads "123" and h reads "04" from index 4. A field that fails to parse adds
        /// nothing. Space padding parses because int.TryParse allows surrounding whitespace.
        /// </summary>
        internal static double DurationFromString(C1.GanttView.Schedule schedule, string value, Dictionary<Char, EditPart> parts, string mask)
        {
            double result = 0;
            int n2 = value.Length - mask.Length;
            string format = DurationFormatChars;
            for (int i = 0; i < format.Length; i++)
            {
                char ch = format[i];
                EditPart part;
                if (parts.TryGetValue(ch, out part))
                {
                    int n;
                    if (int.TryParse(part.Start == 0 ? value.Substring(part.Start, part.Length + n2) : value.Substring(part.Start + n2, part.Length), out n))
                    {
                        switch (ch)
                        {
                            case 'M':
                                result += n * schedule.HoursPerDay * (schedule.DaysPerMonth * 60);
                                break;
                            case 'w':
                                result += n * schedule.HoursPerWeek * 60;
                                break;
                            case 'd':
                                result += n * schedule.HoursPerDay * 60;
                                break;
                            case 'h':
                                result += n * 60;
                                break;
                            case 'm':
                                result += n;
                                break;
                            case 's':
                                // Seconds are divided as float, so 30 seconds add 0.5 minutes
                                // instead of truncating to 0.
                                result += (float)n / 60;
                                break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the display name of a duration unit by asking the localizer with a per-unit key
        /// and the English name. Units outside the switch return an empty string.
        /// </summary>
        internal static string DurationUnitsToString(DurationUnits units)
        {
            switch (units)
            {
                case DurationUnits.Days:
                    return BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "Duration_Days", "Days", (System.Reflection.Assembly)null);
                case DurationUnits.Hours:
                    return BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "Duration_Hours", "Hours", (System.Reflection.Assembly)null);
                case DurationUnits.Minutes:
                    return BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "Duration_Minutes", "Minutes", (System.Reflection.Assembly)null);
                case DurationUnits.Months:
                    return BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "Duration_Months", "Months", (System.Reflection.Assembly)null);
                case DurationUnits.Weeks:
                    return BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "Duration_Weeks", "Weeks", (System.Reflection.Assembly)null);
            }
            return string.Empty;
        }

        #region Formart percentage

        /// <summary>
        /// The value is multiplied by 100 here because the quoted '%' in the format is a literal
        /// and does not scale the value. Rounding comes from ToString, so 0.256 gives "26%" and 1.5
        /// gives "150%".
        /// </summary>
        internal static string FormatPercent(double value, CultureInfo ci)
        {
            return (value * 100D).ToString("#0'%'", ci);
        }
        #endregion
        #endregion

        #region Date and timespan formatting

        /// <summary>
        /// Counts how many times the character at i repeats from i onward, with a minimum of 1. For
        /// example, "yyyy" at 0 gives 4 and "yyMM" at 0 gives 2.
        /// </summary>
        static int GetCharCount(string format, int i, int len)
        {
            int ch = 1;
            char chi = format[i];
            while (i + ch < len && format[i + ch] == chi)
                ch++;
            return ch;
        }

        /// <summary>
        /// Reads an optional brace list right after a token run that starts at i and spans count
        /// characters, and returns the v-th item counting from 1. count is widened to cover the
        /// braces so FormatDateTime skips them. For example, "q{1st,2nd,3rd,4th}" at 0 with v 2
        /// gives "2nd" and sets count to 18. With no brace, the result is null and count is
        /// unchanged. A list too short for v returns an empty string, so nothing prints. An
        /// unclosed list runs to the end of the format.
        /// </summary>
        static string GetCustomItem(int v, string format, int i, ref int count)
        {
            int n = i + count;
            int len = format.Length;
            string result = null;
            if (n < len && format[n] == '{')
            {
                n++;
                result = string.Empty;
                int j = 1;
                int nn = n;
                while (n < len)
                {
                    char ch = format[n];
                    n++;
                    if (ch == ',' || ch == '}')
                    {
                        if (j == v)
                            result = format.Substring(nn, n - nn - 1);

                        if (ch == '}')
                            break;
                        nn = n;
                        j++;
                    }
                }
                count = n - i;
            }
            return result;
        }

        /// <summary>
        /// Shifts a date's year so it reads as its fiscal year; this serves the s token of
        /// FormatDateTime. A date already in the year that labels its fiscal year comes back
        /// unchanged. Otherwise the year moves back one when the fiscal year is named by its start,
        /// and forward one when it is named by its end. With a first month of value 4 and
        /// useStartingYear set, 10 Feb 2024 becomes 10 Feb 2023. 29 February is never moved, and
        /// milliseconds are dropped.
        /// </summary>
        static DateTime UpdateForFY(DateTime v, FirstMonthOfFY firstMonth, bool useStartingYear)
        {
            if (firstMonth == FirstMonthOfFY.January)
                return v;

            int m = v.Month;
            int d = v.Day;
            if ((!useStartingYear && m < (int)firstMonth) || (useStartingYear && m >= (int)firstMonth) || (m == 2 && d == 29))
                return v;

            return new DateTime(useStartingYear ? v.Year - 1 : v.Year + 1, m, d, v.Hour, v.Minute, v.Second);
        }

        /// <summary>
        /// Turns a year and a zero-based month position within the fiscal year into the first day
        /// of that month. Positions count from the first fiscal month and wrap past 12 into the
        /// next calendar year. The year is then lowered by one unless the fiscal year is named by
        /// its start. With a first month of value 4, y 2024 and m 10: m becomes 14 and wraps to
        /// February 2025, giving 1 Feb 2025, or 1 Feb 2024 without useStartingYear. January fiscal
        /// years simply use month m + 1.
        /// </summary>
        internal static DateTime PosToDate(int y, int m, FirstMonthOfFY firstMonth, bool useStartingYear)
        {
            if (firstMonth == FirstMonthOfFY.January)
                return new DateTime(y, m + 1, 1);

            m += (int)firstMonth;
            if (m > 12)
            {
                y++;
                m -= 12;
            }
            return new DateTime(useStartingYear ? y : y - 1, m, 1);
        }

        /// <summary>
        /// Maps the position to a month exactly as PosToDate does and returns that month's day
        /// count. For example, position 10 with a first month of value 4, y 2023 and
        /// useStartingYear gives February 2024, so 29.
        /// </summary>
        internal static int DaysInMonth(int y, int m, FirstMonthOfFY firstMonth, bool useStartingYear)
        {
            if (firstMonth == FirstMonthOfFY.January)
                return DateTime.DaysInMonth(y, m + 1);

            m += (int)firstMonth;
            if (m > 12)
            {
                y++;
                m -= 12;
            }
            return DateTime.DaysInMonth(useStartingYear ? y : y - 1, m);
        }

        /// <summary>
        /// Returns the fiscal year label for a date. With a first month of value 4, 1 May 2024 is
        /// 2025 when the year is named by its end and 2024 when named by its start, while 1 Feb
        /// 2024 is 2024 and 2023 respectively. Unlike UpdateForFY, 29 February is treated like any
        /// other day.
        /// </summary>
        internal static int GetYear(DateTime v, FirstMonthOfFY firstMonth, bool useStartingYear)
        {
            int year = v.Year;
            if (firstMonth == FirstMonthOfFY.January)
                return year;

            int m = v.Month;
            if ((!useStartingYear && m < (int)firstMonth) || (useStartingYear && m >= (int)firstMonth))
                return year;

            return useStartingYear ? v.Year - 1 : v.Year + 1;
        }

        /// <summary>
        /// Zero-based half of the fiscal year. Months before the first month count as 12 more, so
        /// with a first month of value 4, February gives (14 - 4) / 6 = 1. When firstMonth has
        /// value 1, this is the calendar half.
        /// </summary>
        internal static int GetHalfOfYear(DateTime v, FirstMonthOfFY firstMonth)
        {
            int m = v.Month;
            int fm = (int)firstMonth;
            if (m < fm)
                m += 12;

            return (m - fm) / 6;
        }

        /// <summary>
        /// Zero-based fiscal quarter, computed like GetHalfOfYear. With a first month of value 4,
        /// February gives (14 - 4) / 3 = 3 and April gives 0.
        /// </summary>
        internal static int GetQuarter(DateTime v, FirstMonthOfFY firstMonth)
        {
            int m = v.Month;
            int fm = (int)firstMonth;
            if (m < fm)
                m += 12;

            return (m - fm) / 3;
        }

        /// <summary>
        /// Gregorian calendar whose day numbers start on the first day of the fiscal first month.
        /// GetWeekOfYear creates one so that its week numbers count from the fiscal start.
        /// </summary>
        class Cal : GregorianCalendar
        {
            FirstMonthOfFY _firstMonth = FirstMonthOfFY.January;
            public Cal(FirstMonthOfFY firstMonth)
            {
                _firstMonth = firstMonth;
            }

            /// <summary>
            /// Subtracts the day number of the most recent fiscal start. Dates before the first
            /// month measure from that month in the previous year, so the previous year's length is
            /// added. With a first month of value 4, 10 Apr 2024 is 101 - 92 + 1 = 10, and 10 Feb
            /// 2024 is 41 + 365 - 91 + 1 = 316.
            /// </summary>
            public override int GetDayOfYear(DateTime time)
            {
                int n = 1;
                int v = base.GetDayOfYear(time);

                if (_firstMonth != FirstMonthOfFY.January)
                {
                    if (time.Month >= (int)_firstMonth)
                        n = new DateTime(time.Year, (int)_firstMonth, 1).DayOfYear;
                    else
                    {
                        n = new DateTime(time.Year - 1, (int)_firstMonth, 1).DayOfYear;
                        v += new DateTime(time.Year - 1, 12, 31).DayOfYear;
                    }
                }
                return v - n + 1;
            }
        }

        /// <summary>
        /// Week number of the date within the fiscal year, under the given week rule and first
        /// weekday. A result above 52 is replaced by 1 when the date a week later is already in
        /// week 2. A short trailing week is therefore counted as week 1 of the next year instead of
        /// week 53.
        /// </summary>
        private static int GetWeekOfYear(DateTime date, int firstDayOfWeek, FirstMonthOfFY firstMonth, CalendarWeekRule calendarWeekRule)
        {
            Cal cal = new Cal(firstMonth);
            int n = cal.GetWeekOfYear(date.Date, calendarWeekRule, (DayOfWeek)firstDayOfWeek);
            if (n > 52)
            {
                if (cal.GetWeekOfYear(date.Date.AddDays(7), calendarWeekRule, (DayOfWeek)firstDayOfWeek) == 2)
                    n = 1;
            }
            return n;
        }

        /// <summary>
        /// Shorthand for a fiscal year starting in January, for which the fiscal helpers leave
        /// dates unchanged.
        /// </summary>
        internal static string FormatDateTime(DateTime v, string format, CultureInfo ci)
        {
            return FormatDateTime(v, format, ci, FirstMonthOfFY.January, true);
        }

        /// <summary>
        /// Formats a date with this file's own token language, not .NET's: y year, h half, q
        /// quarter, m month number, n month name, e third of month, k week, d day, b day of year, w
        /// weekday, a 12-hour, u 24-hour, i minute, t AM/PM. Run length chooses the width, and some
        /// single letters take a {a,b,...} list. Quotes and backslash give literal text, : and /
        /// use the culture's separators, and other characters are copied through. For example, 5
        /// Mar 2024 with www nnn d, \'yy in en-US gives "Tue Mar 5, '24".
        /// </summary>
        internal static string FormatDateTime(DateTime v, string format, CultureInfo ci, FirstMonthOfFY firstMonth, bool useStartingYear)
        {
            StringBuilder result = new StringBuilder();
            DateTimeFormatInfo dtfInfo = ci.DateTimeFormat;
            int len = format.Length;

            bool isInDoubleQuote = false;
            bool isInSingleQuote = false;

            // i advances by count after each token, so runs and brace lists are consumed whole.
            // The quote states are checked first, so letters inside literals are never read as
            // tokens.
            for (int i = 0; i < len; )
            {
                // Inside quotes every character is literal until the matching quote, which is
                // consumed but not printed. A quote of the other kind prints as ordinary text.
                if (isInDoubleQuote)
                {
                    if (format[i] == '"')
                        isInDoubleQuote = false;
                    else
                        result.Append(format[i]);
                    i++;
                    continue;
                }

                if (isInSingleQuote)
                {
                    if (format[i] == '\'')
                        isInSingleQuote = false;
                    else
                        result.Append(format[i]);
                    i++;
                    continue;
                }

                // count is how far i advances after this token. Each case resets it to the run
                // length, or GetCustomItem widens it over a brace list.
                int count = 1;
                string customValue = null;
                switch (format[i])
                {
                    // s prints the next single character as a standard .NET date format applied to
                    // the fiscal-adjusted date, so sd gives the short date and sy the year-month
                    // pattern. count stays 1, so the loop then skips that character. A trailing s
                    // prints nothing.
                    case 's': //ForceStartOfFYFormat
                        i++;
                        if (i < len)
                        {
                            var nv = UpdateForFY(v, firstMonth, useStartingYear);
                            result.Append(nv.ToString(format.Substring(i, 1), dtfInfo));
                        }
                        break;
                    // Fiscal year: yy gives two digits and yyy three, while a single y or four or
                    // more give four. For example, 2024 with yy gives 24.
                    case 'y':
                        count = GetCharCount(format, i, len);
                        int yv = GetYear(v, firstMonth, useStartingYear);
                        if (count == 2)
                            result.Append((yv % 100).ToString("00", ci));
                        else if (count == 3)
                            result.Append((yv % 1000).ToString("000", ci));
                        else
                            result.Append(yv.ToString("0000", ci));
                        break;
                    // Half of the fiscal year, 1 or 2. Only a single h may take a brace list;
                    // h{1st,2nd} gives 2nd for the second half. Without a list, the number prints.
                    case 'h':
                        count = GetCharCount(format, i, len);
                        int hv = GetHalfOfYear(v, firstMonth) + 1;
                        if (count == 1)
                            customValue = GetCustomItem(hv, format, i, ref count);

                        if (customValue != null)
                            result.Append(customValue);
                        else
                            result.Append(hv);
                        break;
                    // Fiscal quarter from 1 to 4. For a July date in a January fiscal year,
                    // q{1st,2nd,3rd,4th} gives 3rd; without a list, the digit prints.
                    case 'q':
                        count = GetCharCount(format, i, len);
                        int qv = GetQuarter(v, firstMonth) + 1;
                        if (count == 1)
                            customValue = GetCustomItem(qv, format, i, ref count);

                        if (customValue != null)
                            result.Append(customValue);
                        else
                            result.Append(qv);
                        break;
                    // m is the calendar month number, not minutes (i is minutes). One m prints 3
                    // for March; two or more print 03.
                    case 'm':
                        count = GetCharCount(format, i, len);
                        result.Append(v.Month.ToString(count == 1 ? "0" : "00", ci));
                        break;
                    // Month name: a lone n takes a brace list when one follows, otherwise it
                    // prints the first character of the full name. nnn gives the abbreviation, and
                    // nn or four or more give the full name.
                    case 'n':
                        count = GetCharCount(format, i, len);
                        int n = v.Month;
                        if (count == 1)
                            customValue = GetCustomItem(n, format, i, ref count);

                        if (customValue != null)
                            result.Append(customValue);
                        else if (count == 1)
                            result.Append(dtfInfo.GetMonthName(n), 0, 1);
                        else if (count == 3)
                            result.Append(dtfInfo.GetAbbreviatedMonthName(n));
                        else
                            result.Append(dtfInfo.GetMonthName(n));
                        break;
                    // Third of the month: days 1 to 10 give 1, 11 to 20 give 2 and the rest give
                    // 3, and the matching brace item prints. For example, e{B,M,E} on the 15th
                    // gives M. Without a list, or with more than one e, nothing prints.
                    case 'e':
                        count = GetCharCount(format, i, len);
                        if (count == 1)
                        {
                            n = v.Day;
                            n = n <= 10 ? 1 : (n <= 20 ? 2 : 3);
                            customValue = GetCustomItem(n, format, i, ref count);
                            if (customValue != null)
                                result.Append(customValue);
                        }
                        break;
                    // Week number from GetWeekOfYear, using the culture's first weekday and week
                    // rule and counting from the fiscal start.
                    case 'k':
                        count = GetCharCount(format, i, len);
                        n = GetWeekOfYear(v, (int)dtfInfo.FirstDayOfWeek, firstMonth, dtfInfo.CalendarWeekRule);
                        result.Append(n.ToString(count == 1 ? "0" : "00", ci));
                        break;
                    case 'd':
                        count = GetCharCount(format, i, len);
                        result.Append(v.Day.ToString(count == 1 ? "0" : "00", ci));
                        break;
                    // b is the day of the calendar year, not the fiscal one. Any run longer than
                    // one pads it to three digits, so bb on 5 Feb gives 036.
                    case 'b':
                        count = GetCharCount(format, i, len);
                        result.Append(v.DayOfYear.ToString(count == 1 ? "0" : "000", ci));
                        break;
                    // Weekday, with Sunday as 1 for brace lists; w{1,2,3,4,5,6,7} prints 2 on a
                    // Monday. Without a list, w prints one character of the full day name, ww the
                    // shortest name, www the abbreviation, and four or more the full name. For
                    // culture names ending in cn, compared without case, the single character
                    // comes from index 2 of the name instead of index 0.
                    case 'w':
                        count = GetCharCount(format, i, len);
                        n = ((int)v.DayOfWeek) + 1;
                        if (count == 1)
                            customValue = GetCustomItem(n, format, i, ref count);

                        if (customValue != null)
                            result.Append(customValue);
                        else
                        {
                            DayOfWeek dw = (DayOfWeek)(n - 1);
                            if (count == 1)
                            {
                                int m = ci.Name.EndsWith("cn", true, ci) ? 2 : 0;
                                result.Append(dtfInfo.GetDayName(dw), m, 1);
                            }
                            else if (count == 2)
                                result.Append(dtfInfo.GetShortestDayName(dw));
                            else if (count == 3)
                                result.Append(dtfInfo.GetAbbreviatedDayName(dw));
                            else
                                result.Append(dtfInfo.GetDayName(dw));
                        }
                        break;
                    // 12-hour clock: hours 0 and 12 both print as 12, so 00:30 gives 12 and 13:00
                    // gives 1.
                    case 'a':
                        count = GetCharCount(format, i, len);
                        int h = v.Hour % 12;
                        if (h == 0)
                            h = 12;

                        result.Append(h.ToString(count == 1 ? "0" : "00", ci));
                        break;
                    // u is the 24-hour hour and i the minute. A single letter prints one digit
                    // when possible, and a longer run prints two.
                    case 'u':
                        count = GetCharCount(format, i, len);
                        result.Append(v.Hour.ToString(count == 1 ? "0" : "00", ci));
                        break;
                    case 'i':
                        count = GetCharCount(format, i, len);
                        result.Append(v.Minute.ToString(count == 1 ? "0" : "00", ci));
                        break;
                    // AM/PM selects item 1 before noon and 2 after when a brace list follows.
                    // Otherwise the culture's designator prints, and a single t prints only its
                    // first character. Cultures with an empty designator print nothing.
                    case 't':
                        count = GetCharCount(format, i, len);
                        n = v.Hour < 12 ? 1 : 2;
                        if (count == 1)
                            customValue = GetCustomItem(n, format, i, ref count);

                        if (customValue != null)
                            result.Append(customValue);
                        else
                        {
                            customValue = (n == 1) ? dtfInfo.AMDesignator : dtfInfo.PMDesignator;
                            if (!string.IsNullOrEmpty(customValue))
                            {
                                if (count == 1)
                                    result.Append(customValue, 0, 1);
                                else
                                    result.Append(customValue);
                            }
                        }
                        break;
                    // : and / become the culture's time and date separators, so m/d in de-DE gives
                    // 3.5 for 5 March.
                    case ':':
                        result.Append(dtfInfo.TimeSeparator);
                        break;
                    case '/':
                        result.Append(dtfInfo.DateSeparator);
                        break;
                    case '"':
                        isInDoubleQuote = true;
                        break;
                    case '\'':
                        isInSingleQuote = true;
                        break;
                    // Backslash prints the next character literally. The extra i++ plus the shared
                    // i += count skip both characters, so \'yy prints an apostrophe and then the
                    // year.
                    case '\\':
                        i++;
                        if (i < len)
                            result.Append(format[i]);
                        break;
                    default:
                        result.Append(format[i]);
                        break;
                }
                i += count;
            }
            return result.ToString();
        }

        /// <summary>
        /// Returns the label formats offered for a unit, in a fixed order per unit. Culture names
        /// starting with ko, zh or ja get their own lists; every other culture gets the English
        /// one. LocalizeFormat finds a format's index in the en-US list and reads the same index
        /// here. Entries at the same position must therefore stand for the same label, and each
        /// culture's list for a unit must be at least as long as the English one. A unit outside
        /// the switch gives an empty list.
        /// </summary>
        internal static List<string> GetFormat(TimescaleUnits timescaleUnits, CultureInfo ci)
        {
            List<string> format = new List<string>();
            string tag = ci.Name;
            if (tag.StartsWith("ko"))
            {
                switch (timescaleUnits)
                {
                    case TimescaleUnits.Minutes:
                        format.Add("tt a:ii");
                        format.Add("uu:ii");
                        format.Add("i");
                        break;

                    case TimescaleUnits.Hours:
                        format.Add("www nnn d, tt a");
                        format.Add("nnn d, tt a");
                        format.Add("m/d tt a");
                        format.Add("tt a:ii");
                        format.Add("tt a");
                        format.Add("a");
                        format.Add("uu:ii");
                        format.Add("uu");
                        break;

                    case TimescaleUnits.Days:
                        format.Add("www nnn d, \\'yy");
                        format.Add("www nnnn d");
                        format.Add("www nnn d");
                        format.Add("www n d");
                        format.Add("ww n d");
                        format.Add("w n d");
                        format.Add("www m/d");
                        format.Add("ww m/d");
                        format.Add("w m/d");
                        format.Add("www d");
                        format.Add("ww d");
                        format.Add("w d");
                        format.Add("wd");
                        format.Add("nnn d, \\'yy");
                        format.Add("nnn d");
                        format.Add("n d");
                        format.Add("wwww");
                        format.Add("www");
                        format.Add("ww");
                        format.Add("w");
                        format.Add("m/d/yy");
                        format.Add("sd");
                        format.Add("www m/d/yy");
                        format.Add("m/d");
                        format.Add("d'일'");
                        format.Add("yyyy'년' b");
                        format.Add("b \\'yy");
                        format.Add("b");
                        break;

                    case TimescaleUnits.Weeks:
                        format.Add("nnnn d, yyyy");
                        format.Add("nnn d, \\'yy");
                        format.Add("nnnn d'일'");
                        format.Add("nnn d");
                        format.Add("n d");
                        format.Add("m/d/yy");
                        format.Add("sd");
                        format.Add("m/d");
                        format.Add("d'일'");
                        format.Add("www d");
                        format.Add("www m/d/yy");
                        format.Add("www nnnn d, \\'yy");
                        format.Add("www nnn d, \\'yy");
                        format.Add("www nnnn d");
                        format.Add("www nnn d");
                        format.Add("ww nnn d");
                        format.Add("w nnn d");
                        format.Add("www n d");
                        format.Add("ww n d");
                        format.Add("w n d");
                        format.Add("www m/d");
                        format.Add("ww m/d");
                        format.Add("w m/d");
                        format.Add("yyyy k");
                        format.Add("\\'yy k");
                        format.Add("k");
                        format.Add("www k");
                        format.Add("w{1,2,3,4,5,6,7} k");
                        break;

                    case TimescaleUnits.ThirdsOfMonths:
                        format.Add("d'일'");
                        format.Add("e{B,M,E}");
                        format.Add("e{시작,중간,끝}");
                        format.Add("m/d");
                        format.Add("m/e{B,M,E}");
                        format.Add("nnnn e{시작,중간,끝}");
                        format.Add("nnn d");
                        format.Add("nnn e{B,M,E}");
                        format.Add("nnnn d");
                        format.Add("m/d/yy");
                        format.Add("sd");
                        format.Add("m/e{B,M,E}/yy");
                        format.Add("nnn d, \\'yy");
                        format.Add("nnn e{B,M,E}, \\'yy");
                        format.Add("nnnn d, yyyy");
                        format.Add("yyyy'년' nnnn e{시작,중간,끝}");
                        break;

                    case TimescaleUnits.Months:
                        format.Add("nnnn yyyy");
                        format.Add("nnn \\'yy");
                        format.Add("nnnn");
                        format.Add("nnn");
                        format.Add("n");
                        format.Add("m");
                        format.Add("m \\'yy");
                        format.Add("m/yy");
                        break;

                    case TimescaleUnits.Quarters:
                        format.Add("'올' q{1,2,3,4} '분기'");
                        format.Add("yyyy'년 올' q{1,2,3,4} '분기'");
                        format.Add("'Qtr' q");
                        format.Add("'Q'q \\'yy");
                        format.Add("'Q'q");
                        format.Add("q");
                        format.Add("q'Q'yy");
                        break;

                    case TimescaleUnits.HalfYears:
                        format.Add("'년' h{상,하}'반기'");
                        format.Add("yyyy'년' h{상,하}'반기'");
                        format.Add("h{상,하}'반기'");
                        format.Add("'H'h \\'yy");
                        format.Add("'H'h");
                        format.Add("h");
                        format.Add("h'H'yy");
                        break;

                    case TimescaleUnits.Years:
                        format.Add("yyyy");
                        format.Add("\\'yy");
                        format.Add("yy");
                        format.Add("sy");
                        break;
                }
                return format;
            }
            else if (tag.StartsWith("zh"))
            {
                switch (timescaleUnits)
                {
                    case TimescaleUnits.Minutes:
                        format.Add("tt a:ii");
                        format.Add("uu:ii");
                        format.Add("i");
                        break;

                    case TimescaleUnits.Hours:
                        format.Add("www nnn d, tt a");
                        format.Add("nnn d, tt a");
                        format.Add("m/d tt a");
                        format.Add("tt a:ii");
                        format.Add("tt a");
                        format.Add("a");
                        format.Add("uu:ii");
                        format.Add("uu");
                        break;

                    case TimescaleUnits.Days:
                        format.Add("www nnn d, \\'yy");
                        format.Add("www nnnn d");
                        format.Add("www nnn d");
                        format.Add("www n d");
                        format.Add("ww n d");
                        format.Add("w n d");
                        format.Add("www m/d");
                        format.Add("ww m/d");
                        format.Add("w m/d");
                        format.Add("www d");
                        format.Add("ww d");
                        format.Add("w d");
                        format.Add("wd");
                        format.Add("nnn d, \\'yy");
                        format.Add("nnn d");
                        format.Add("n d");
                        format.Add("wwww");
                        format.Add("www");
                        format.Add("ww");
                        format.Add("w");
                        format.Add("m/d/yy");
                        format.Add("sd");
                        format.Add("www m/d/yy");
                        format.Add("m/d");
                        format.Add("d'日'");
                        format.Add("b yyyy");
                        format.Add("b \\'yy");
                        format.Add("b");
                        break;

                    case TimescaleUnits.Weeks:
                        format.Add("nnnn d, yyyy");
                        format.Add("nnn d, \\'yy");
                        format.Add("nnnn d'일'");
                        format.Add("nnn d");
                        format.Add("n d");
                        format.Add("m/d/yy");
                        format.Add("sd");
                        format.Add("m/d");
                        format.Add("d'日'");
                        format.Add("www d");
                        format.Add("www m/d/yy");
                        format.Add("www nnnn d, \\'yy");
                        format.Add("www nnn d, \\'yy");
                        format.Add("www nnnn d");
                        format.Add("www nnn d");
                        format.Add("ww nnn d");
                        format.Add("w nnn d");
                        format.Add("www n d");
                        format.Add("ww n d");
                        format.Add("w n d");
                        format.Add("www m/d");
                        format.Add("ww m/d");
                        format.Add("w m/d");
                        format.Add("yyyy k");
                        format.Add("\\'yy k");
                        format.Add("k");
                        format.Add("www k");
                        format.Add("w{1,2,3,4,5,6,7} k");
                        break;

                    case TimescaleUnits.ThirdsOfMonths:
                        format.Add("d'日'");
                        format.Add("e{B,M,E}");
                        format.Add("e{上旬,中旬,下旬}");
                        format.Add("m/d");
                        format.Add("m/e{B,M,E}");
                        format.Add("nnnne{上旬,中旬,下旬}");
                        format.Add("nnn d");
                        format.Add("nnn e{B,M,E}");
                        format.Add("nnnn d");
                        format.Add("m/d/yy");
                        format.Add("sd");
                        format.Add("m/e{B,M,E}/yy");
                        format.Add("nnn d, \\'yy");
                        format.Add("nnn e{B,M,E}, \\'yy");
                        format.Add("nnnn d, yyyy");
                        format.Add("yyyy'年'nnnne{上旬,中旬,下旬}");
                        break;

                    case TimescaleUnits.Months:
                        format.Add("nnnn yyyy");
                        format.Add("nnn \\'yy");
                        format.Add("nnnn");
                        format.Add("nnn");
                        format.Add("n");
                        format.Add("m");
                        format.Add("m \\'yy");
                        format.Add("m/yy");
                        break;

                    case TimescaleUnits.Quarters:
                        format.Add("q{第一,第二,第三,第四}'季度'");
                        format.Add("yyyy'年'q{第一,第二,第三,第四}'季度'");
                        format.Add("'Qtr' q");
                        format.Add("'Q'q \\'yy");
                        format.Add("'Q'q");
                        format.Add("q");
                        format.Add("q'Q'yy");
                        break;

                    case TimescaleUnits.HalfYears:
                        format.Add("h{上,下}'半年'");
                        format.Add("yyyy'年'h{上,下}'半'");
                        format.Add("h{上,下}'半'");
                        format.Add("'H'h \\'yy");
                        format.Add("'H'h");
                        format.Add("h");
                        format.Add("h'H'yy");
                        break;

                    case TimescaleUnits.Years:
                        format.Add("yyyy");
                        format.Add("\\'yy");
                        format.Add("yy");
                        format.Add("sy");
                        break;
                }
                return format;
            }
            else if (tag.StartsWith("ja"))
            {
                switch (timescaleUnits)
                {
                    case TimescaleUnits.Minutes:
                        format.Add("a:ii tt");
                        format.Add("uu:ii");
                        format.Add("i");
                        break;
                    case TimescaleUnits.Hours:
                        format.Add("www nnn d, a tt");
                        format.Add("nnn d, a tt");
                        format.Add("m/d a tt");
                        format.Add("a:ii tt");
                        format.Add("a tt");
                        format.Add("a");
                        format.Add("uu:ii");
                        format.Add("uu");
                        break;

                    case TimescaleUnits.Days:
                        format.Add("www nnn d, \\'yy");
                        format.Add("nnnn d'日' (www)");
                        format.Add("www nnn d");
                        format.Add("www n d");
                        format.Add("ww n d");
                        format.Add("w n d");
                        format.Add("www m/d");
                        format.Add("ww m/d");
                        format.Add("w m/d");
                        format.Add("www d");
                        format.Add("ww d");
                        format.Add("w d");
                        format.Add("wd");
                        format.Add("nnn d, \\'yy");
                        format.Add("nnn d");
                        format.Add("n d");
                        format.Add("wwww");
                        format.Add("www");
                        format.Add("ww");
                        format.Add("w");
                        format.Add("m/d/yy");
                        format.Add("sd");
                        format.Add("www m/d/yy");
                        format.Add("m/d");
                        format.Add("d'日'");
                        format.Add("yyyy'年' '第'b'日'");
                        format.Add("b \\'yy");
                        format.Add("'第'b'日'");
                        break;

                    case TimescaleUnits.Weeks:
                        format.Add("nnnn d, yyyy");
                        format.Add("nnn d, \\'yy");
                        format.Add("nnnn d'日'");
                        format.Add("nnn d");
                        format.Add("n d");
                        format.Add("m/d/yy");
                        format.Add("sd");
                        format.Add("m/d");
                        format.Add("d'日'");
                        format.Add("www d");
                        format.Add("www m/d/yy");
                        format.Add("www nnnn d, \\'yy");
                        format.Add("www nnn d, \\'yy");
                        format.Add("www nnnn d");
                        format.Add("www nnn d");
                        format.Add("ww nnn d");
                        format.Add("w nnn d");
                        format.Add("www n d");
                        format.Add("ww n d");
                        format.Add("w n d");
                        format.Add("www m/d");
                        format.Add("ww m/d");
                        format.Add("w m/d");
                        format.Add("yyyy k");
                        format.Add("\\'yy k");
                        format.Add("'第'k'週'");
                        format.Add("www k");
                        format.Add("'第'k'週' w{1,2,3,4,5,6,7} '日'");
                        break;

                    case TimescaleUnits.ThirdsOfMonths:
                        format.Add("d'日'");
                        format.Add("e{B,M,E}");
                        format.Add("e{上旬,中旬,下旬}");
                        format.Add("m/d");
                        format.Add("m/e{B,M,E}");
                        format.Add("nnnn e{上旬,中旬,下旬}");
                        format.Add("nnn d");
                        format.Add("nnn e{B,M,E}");
                        format.Add("nnnn d");
                        format.Add("m/d/yy");
                        format.Add("sd");
                        format.Add("yy/m/e{B,M,E}");
                        format.Add("nnn d, \\'yy");
                        format.Add("nnn e{B,M,E}, \\'yy");
                        format.Add("nnnn d, yyyy");
                        format.Add("yyyy'年'nnnne{上旬,中旬,下旬}");
                        break;

                    case TimescaleUnits.Months:
                        format.Add("nnnn yyyy");
                        format.Add("nnn \\'yy");
                        format.Add("nnnn");
                        format.Add("nnn");
                        format.Add("n");
                        format.Add("m");
                        format.Add("m \\'yy");
                        format.Add("m/yy");
                        break;

                    case TimescaleUnits.Quarters:
                        format.Add("q{第1,第2,第3,第4}'四半期'");
                        format.Add("yyyy'年' q{第1,第2,第3,第4}'四半期'");
                        format.Add("'Qtr' q");
                        format.Add("'Q'q \\'yy");
                        format.Add("'Q'q");
                        format.Add("q");
                        format.Add("q'Q'yy");
                        break;

                    case TimescaleUnits.HalfYears:
                        format.Add("h{上,下}'半期'");
                        format.Add("yyyy'年' h{上,下}'期'");
                        format.Add("h{上,下}'期'");
                        format.Add("'H'h \\'yy");
                        format.Add("'H'h");
                        format.Add("h");
                        format.Add("h'H'yy");
                        break;

                    case TimescaleUnits.Years:
                        format.Add("yyyy");
                        format.Add("\\'yy");
                        format.Add("yy");
                        format.Add("sy");
                        break;
                }
                return format;
            }
            // Every culture not matched above, en-US included, uses these English lists.
            // LocalizeFormat treats them as the reference order.
            switch (timescaleUnits)
            {
                case TimescaleUnits.Minutes:
                    format.Add("a:ii tt");
                    format.Add("uu:ii");
                    format.Add("i");
                    break;

                case TimescaleUnits.Hours:
                    format.Add("www nnn d, a tt");
                    format.Add("nnn d, a tt");
                    format.Add("m/d a tt");
                    format.Add("a:ii tt");
                    format.Add("a tt");
                    format.Add("a");
                    format.Add("uu:ii");
                    format.Add("uu");
                    break;

                case TimescaleUnits.Days:
                    format.Add("www nnn d, \\'yy");
                    format.Add("www nnnn d");
                    format.Add("www nnn d");
                    format.Add("www n d");
                    format.Add("ww n d");
                    format.Add("w n d");
                    format.Add("www m/d");
                    format.Add("ww m/d");
                    format.Add("w m/d");
                    format.Add("www d");
                    format.Add("ww d");
                    format.Add("w d");
                    format.Add("wd");
                    format.Add("nnn d, \\'yy");
                    format.Add("nnn d");
                    format.Add("n d");
                    format.Add("wwww");
                    format.Add("www");
                    format.Add("ww");
                    format.Add("w");
                    format.Add("m/d/yy");
                    format.Add("sd");
                    format.Add("www m/d/yy");
                    format.Add("m/d");
                    format.Add("d");
                    format.Add("b yyyy");
                    format.Add("b \\'yy");
                    format.Add("b");
                    break;

                case TimescaleUnits.Weeks:
                    format.Add("nnnn d, yyyy");
                    format.Add("nnn d, \\'yy");
                    format.Add("nnnn d");
                    format.Add("nnn d");
                    format.Add("n d");
                    format.Add("m/d/yy");
                    format.Add("sd");
                    format.Add("m/d");
                    format.Add("d");
                    format.Add("www d");
                    format.Add("www m/d/yy");
                    format.Add("www nnnn d, \\'yy");
                    format.Add("www nnn d, \\'yy");
                    format.Add("www nnnn d");
                    format.Add("www nnn d");
                    format.Add("ww nnn d");
                    format.Add("w nnn d");
                    format.Add("www n d");
                    format.Add("ww n d");
                    format.Add("w n d");
                    format.Add("www m/d");
                    format.Add("ww m/d");
                    format.Add("w m/d");
                    format.Add("yyyy k");
                    format.Add("\\'yy k");
                    format.Add("k");
                    format.Add("www k");
                    format.Add("w{1,2,3,4,5,6,7} k");
                    break;

                case TimescaleUnits.ThirdsOfMonths:
                    format.Add("d");
                    format.Add("e{B,M,E}");
                    format.Add("e{Beginning,Middle,End}");
                    format.Add("m/d");
                    format.Add("m/e{B,M,E}");
                    format.Add("nnnn e{Beginning,Middle,End}");
                    format.Add("nnn d");
                    format.Add("nnn e{B,M,E}");
                    format.Add("nnnn d");
                    format.Add("m/d/yy");
                    format.Add("sd");
                    format.Add("m/e{B,M,E}/yy");
                    format.Add("nnn d, \\'yy");
                    format.Add("nnn e{B,M,E}, \\'yy");
                    format.Add("nnnn d, yyyy");
                    format.Add("nnnn e{Beginning,Middle,End} yyyy");
                    break;

                case TimescaleUnits.Months:
                    format.Add("nnnn yyyy");
                    format.Add("nnn \\'yy");
                    format.Add("nnnn");
                    format.Add("nnn");
                    format.Add("n");
                    format.Add("m");
                    format.Add("m \\'yy");
                    format.Add("m/yy");
                    break;

                case TimescaleUnits.Quarters:
                    format.Add("q{1st,2nd,3rd,4th} 'Quarter'");
                    format.Add("'Qtr' q, yyyy");
                    format.Add("'Qtr' q");
                    format.Add("'Q'q \\'yy");
                    format.Add("'Q'q");
                    format.Add("q");
                    format.Add("q'Q'yy");
                    break;

                case TimescaleUnits.HalfYears:
                    format.Add("h{1st,2nd} 'Half'");
                    format.Add("'Half' h, yyyy");
                    format.Add("'Half' h");
                    format.Add("'H'h \\'yy");
                    format.Add("'H'h");
                    format.Add("h");
                    format.Add("h'H'yy");
                    break;

                case TimescaleUnits.Years:
                    format.Add("yyyy");
                    format.Add("\\'yy");
                    format.Add("yy");
                    format.Add("sy");
                    break;
            }
            return format;
        }

        /// <summary>
        /// Builds the default-format table keyed by tier name, unit name and two-letter language;
        /// for example, "BottomMinutesen" maps to "i". The interpolated strings only wrap plain
        /// concatenation. Hashtable.Add throws on a repeated key, so each key may appear only once.
        /// Only ko, zh, ja and en entries exist, and GetDefaultFormat falls back to en for other
        /// languages.
        /// </summary>
        private static Hashtable GenerateDefaultFormats()
        {
            Hashtable result = new Hashtable();
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Minutes.ToString() + "ko"}", "i");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Minutes.ToString() + "zh"}", "i");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Minutes.ToString() + "ja"}", "i");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Minutes.ToString() + "en"}", "i");

            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Hours.ToString() + "ko"}", "a");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Hours.ToString() + "zh"}", "a");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Hours.ToString() + "ja"}", "a");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Hours.ToString() + "en"}", "a");

            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Days.ToString() + "ko"}", "w");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Days.ToString() + "zh"}", "w");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Days.ToString() + "ja"}", "w");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Days.ToString() + "en"}", "w");

            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Weeks.ToString() + "ko"}", "m/d");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Weeks.ToString() + "zh"}", "m/d");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Weeks.ToString() + "ja"}", "m/d");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Weeks.ToString() + "en"}", "m/d");

            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "ko"}", "e{B,M,E}");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "zh"}", "e{B,M,E}");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "ja"}", "e{B,M,E}");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "en"}", "e{B,M,E}");

            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Months.ToString() + "ko"}", "nnn");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Months.ToString() + "zh"}", "nnn");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Months.ToString() + "ja"}", "nnn");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Months.ToString() + "en"}", "nnn");

            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Quarters.ToString() + "ko"}", "'Qtr' q");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Quarters.ToString() + "zh"}", "'Qtr' q");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Quarters.ToString() + "ja"}", "'Qtr' q");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Quarters.ToString() + "en"}", "'Qtr' q");

            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.HalfYears.ToString() + "ko"}", "'H'h");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.HalfYears.ToString() + "zh"}", "'H'h");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.HalfYears.ToString() + "ja"}", "'H'h");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.HalfYears.ToString() + "en"}", "'H'h");

            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Years.ToString() + "ko"}", "\\'yy");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Years.ToString() + "zh"}", "\\'yy");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Years.ToString() + "ja"}", "\\'yy");
            result.Add($"{C1.GanttView.TierLayer.Bottom.ToString() + TimescaleUnits.Years.ToString() + "en"}", "\\'yy");


            // For the middle and top tiers, the formats differ by language only for Hours,
            // Quarters and HalfYears. Each one is an entry of that language's GetFormat list for
            // the unit.
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Minutes.ToString() + "ko"}", "i");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Minutes.ToString() + "zh"}", "i");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Minutes.ToString() + "ja"}", "i");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Minutes.ToString() + "en"}", "i");

            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Hours.ToString() + "ko"}", "tt a:ii");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Hours.ToString() + "zh"}", "tt a:ii");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Hours.ToString() + "ja"}", "a:ii tt");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Hours.ToString() + "en"}", "a:ii tt");

            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Days.ToString() + "ko"}", "www nnn d");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Days.ToString() + "zh"}", "www nnn d");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Days.ToString() + "ja"}", "www nnn d");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Days.ToString() + "en"}", "www nnn d");

            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Weeks.ToString() + "ko"}", "nnn d, \\'yy");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Weeks.ToString() + "zh"}", "nnn d, \\'yy");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Weeks.ToString() + "ja"}", "nnn d, \\'yy");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Weeks.ToString() + "en"}", "nnn d, \\'yy");

            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "ko"}", "nnnn d");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "zh"}", "nnnn d");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "ja"}", "nnnn d");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "en"}", "nnnn d");

            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Months.ToString() + "ko"}", "nnnn");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Months.ToString() + "zh"}", "nnnn");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Months.ToString() + "ja"}", "nnnn");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Months.ToString() + "en"}", "nnnn");

            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Quarters.ToString() + "ko"}", "'올' q{1,2,3,4} '분기'");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Quarters.ToString() + "zh"}", "q{第一,第二,第三,第四}'季度'");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Quarters.ToString() + "ja"}", "q{第1,第2,第3,第4}'四半期'");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Quarters.ToString() + "en"}", "q{1st,2nd,3rd,4th} 'Quarter'");

            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.HalfYears.ToString() + "ko"}", "'년' h{상,하}'반기'");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.HalfYears.ToString() + "zh"}", "h{上,下}'半年'");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.HalfYears.ToString() + "ja"}", "h{上,下}'半期'");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.HalfYears.ToString() + "en"}", "h{1st,2nd} 'Half'");

            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Years.ToString() + "ko"}", "yyyy");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Years.ToString() + "zh"}", "yyyy");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Years.ToString() + "ja"}", "yyyy");
            result.Add($"{C1.GanttView.TierLayer.Middle.ToString() + TimescaleUnits.Years.ToString() + "en"}", "yyyy");


            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Minutes.ToString() + "ko"}", "i");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Minutes.ToString() + "zh"}", "i");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Minutes.ToString() + "ja"}", "i");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Minutes.ToString() + "en"}", "i");

            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Hours.ToString() + "ko"}", "tt a:ii");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Hours.ToString() + "zh"}", "tt a:ii");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Hours.ToString() + "ja"}", "a:ii tt");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Hours.ToString() + "en"}", "a:ii tt");

            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Days.ToString() + "ko"}", "www nnn d");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Days.ToString() + "zh"}", "www nnn d");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Days.ToString() + "ja"}", "www nnn d");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Days.ToString() + "en"}", "www nnn d");

            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Weeks.ToString() + "ko"}", "nnnn d, yyyy");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Weeks.ToString() + "zh"}", "nnnn d, yyyy");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Weeks.ToString() + "ja"}", "nnnn d, yyyy");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Weeks.ToString() + "en"}", "nnnn d, yyyy");

            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "ko"}", "e{B,M,E}");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "zh"}", "e{B,M,E}");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "ja"}", "e{B,M,E}");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "en"}", "e{B,M,E}");

            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Months.ToString() + "ko"}", "nnnn yyyy");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Months.ToString() + "zh"}", "nnnn yyyy");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Months.ToString() + "ja"}", "nnnn yyyy");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Months.ToString() + "en"}", "nnnn yyyy");

            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Quarters.ToString() + "ko"}", "yyyy'년 올' q{1,2,3,4} '분기'");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Quarters.ToString() + "zh"}", "yyyy'年'q{第一,第二,第三,第四}'季度'");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Quarters.ToString() + "ja"}", "yyyy'年' q{第1,第2,第3,第4}'四半期'");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Quarters.ToString() + "en"}", "'Qtr' q, yyyy");

            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.HalfYears.ToString() + "ko"}", "'년' h{상,하}'반기'");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.HalfYears.ToString() + "zh"}", "h{上,下}'半年'");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.HalfYears.ToString() + "ja"}", "h{上,下}'半期'");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.HalfYears.ToString() + "en"}", "h{1st,2nd} 'Half'");

            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Years.ToString() + "ko"}", "yyyy");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Years.ToString() + "zh"}", "yyyy");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Years.ToString() + "ja"}", "yyyy");
            result.Add($"{C1.GanttView.TierLayer.Top.ToString() + TimescaleUnits.Years.ToString() + "en"}", "yyyy");

            return result;
        }

        /// <summary>
        /// Returns twelve zoom levels for a tier. Each level has a unit, a number and a format
        /// translated by LocalizeFormat, and they run from index 0, Years with 50, to finer units
        /// at index 11. At index 11 the bottom tier reaches Minutes with 1, the middle tier Hours
        /// and the top tier Days. Every format named here must be in the en-US list for its unit,
        /// or LocalizeFormat's index lookup throws. A tier outside the switch returns twelve nulls.
        /// </summary>
        internal static ZoomLevel[] GetZoomLevelFromTier(C1.GanttView.TierLayer tier, CultureInfo ci)
        {
            ZoomLevel[] z = new ZoomLevel[12];
            switch (tier)
            {
                case C1.GanttView.TierLayer.Bottom:
                    z[0] = new ZoomLevel(TimescaleUnits.Years, 50, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    z[1] = new ZoomLevel(TimescaleUnits.HalfYears, 1, LocalizeFormat(TimescaleUnits.HalfYears, "'H'h", ci));
                    z[2] = new ZoomLevel(TimescaleUnits.Quarters, 1, LocalizeFormat(TimescaleUnits.Quarters, "'Qtr' q", ci));
                    z[3] = new ZoomLevel(TimescaleUnits.Months, 1, LocalizeFormat(TimescaleUnits.Months, "n", ci));
                    z[4] = new ZoomLevel(TimescaleUnits.Months, 1, LocalizeFormat(TimescaleUnits.Months, "nnn", ci));
                    z[5] = new ZoomLevel(TimescaleUnits.Days, 7, LocalizeFormat(TimescaleUnits.Days, "d", ci));
                    z[6] = new ZoomLevel(TimescaleUnits.Days, 3, LocalizeFormat(TimescaleUnits.Days, "d", ci));
                    z[7] = new ZoomLevel(TimescaleUnits.Days, 1, LocalizeFormat(TimescaleUnits.Days, "w", ci));
                    z[8] = new ZoomLevel(TimescaleUnits.Hours, 6, LocalizeFormat(TimescaleUnits.Hours, "a tt", ci));
                    z[9] = new ZoomLevel(TimescaleUnits.Hours, 2, LocalizeFormat(TimescaleUnits.Hours, "a tt", ci));
                    z[10] = new ZoomLevel(TimescaleUnits.Minutes, 15, LocalizeFormat(TimescaleUnits.Minutes, "i", ci));
                    z[11] = new ZoomLevel(TimescaleUnits.Minutes, 1, LocalizeFormat(TimescaleUnits.Minutes, "i", ci));
                    break;
                case C1.GanttView.TierLayer.Middle:
                    z[0] = new ZoomLevel(TimescaleUnits.Years, 50, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    z[1] = new ZoomLevel(TimescaleUnits.Years, 1, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    z[2] = new ZoomLevel(TimescaleUnits.Years, 1, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    z[3] = new ZoomLevel(TimescaleUnits.HalfYears, 1, LocalizeFormat(TimescaleUnits.HalfYears, "'Half' h, yyyy", ci));
                    z[4] = new ZoomLevel(TimescaleUnits.Quarters, 1, LocalizeFormat(TimescaleUnits.Quarters, "'Qtr' q, yyyy", ci));
                    z[5] = new ZoomLevel(TimescaleUnits.Months, 1, LocalizeFormat(TimescaleUnits.Months, "nnn \\'yy", ci));
                    z[6] = new ZoomLevel(TimescaleUnits.Months, 1, LocalizeFormat(TimescaleUnits.Months, "nnnn yyyy", ci));
                    z[7] = new ZoomLevel(TimescaleUnits.Weeks, 1, LocalizeFormat(TimescaleUnits.Weeks, "nnn d, \\'yy", ci));
                    z[8] = new ZoomLevel(TimescaleUnits.Days, 1, LocalizeFormat(TimescaleUnits.Days, "www nnn d", ci));
                    z[9] = new ZoomLevel(TimescaleUnits.Days, 1, LocalizeFormat(TimescaleUnits.Days, "www nnn d", ci));
                    z[10] = new ZoomLevel(TimescaleUnits.Hours, 1, LocalizeFormat(TimescaleUnits.Hours, "www nnn d, a tt", ci));
                    z[11] = new ZoomLevel(TimescaleUnits.Hours, 1, LocalizeFormat(TimescaleUnits.Hours, "www nnn d, a tt", ci));
                    break;
                case C1.GanttView.TierLayer.Top:
                    z[0] = new ZoomLevel(TimescaleUnits.Years, 50, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    z[1] = new ZoomLevel(TimescaleUnits.Years, 10, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    z[2] = new ZoomLevel(TimescaleUnits.Years, 5, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    z[3] = new ZoomLevel(TimescaleUnits.Years, 1, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    z[4] = new ZoomLevel(TimescaleUnits.Years, 1, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    z[5] = new ZoomLevel(TimescaleUnits.Years, 1, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    z[6] = new ZoomLevel(TimescaleUnits.Quarters, 1, LocalizeFormat(TimescaleUnits.Quarters, "'Qtr' q, yyyy", ci));
                    z[7] = new ZoomLevel(TimescaleUnits.Months, 1, LocalizeFormat(TimescaleUnits.Months, "nnnn yyyy", ci));
                    z[8] = new ZoomLevel(TimescaleUnits.Weeks, 1, LocalizeFormat(TimescaleUnits.Weeks, "nnnn d, yyyy", ci));
                    z[9] = new ZoomLevel(TimescaleUnits.Weeks, 1, LocalizeFormat(TimescaleUnits.Weeks, "nnnn d, yyyy", ci));
                    z[10] = new ZoomLevel(TimescaleUnits.Days, 1, LocalizeFormat(TimescaleUnits.Days, "www nnn d", ci));
                    z[11] = new ZoomLevel(TimescaleUnits.Days, 1, LocalizeFormat(TimescaleUnits.Days, "www nnn d", ci));
                    break;
            }
            return z;
        }

        /// <summary>
        /// Finds an English format's position in the en-US list for the unit and returns the entry
        /// at that position for ci; en-US falls to GetFormat's English branch. For example,
        /// Quarters "'Qtr' q, yyyy" sits at index 1, which in ja is "yyyy'年' q{第1,第2,第3,第4}'四半期'".
        /// A format missing from the English list gives index -1, and the list indexer throws.
        /// </summary>
        internal static string LocalizeFormat(TimescaleUnits units, string format, CultureInfo ci)
        {
            int i = GetFormat(units, new CultureInfo("en-US")).IndexOf(format);
            return GetFormat(units, ci)[i];
        }

        /// <summary>
        /// Looks up the default label format for a unit and tier, building the table on first use.
        /// The key uses the first two letters of the culture name, so zh-TW and zh-CN share zh. A
        /// language not in the table, such as de, falls back to the en entry. A unit or tier with
        /// no en entry makes the Hashtable indexer return null, and ToString then throws.
        /// </summary>
        internal static string GetDefaultFormat(TimescaleUnits timescaleUnits, C1.GanttView.TierLayer tierLayer, CultureInfo ci)
        {
            //init
            if (_defaultFormats == null)
                _defaultFormats = GenerateDefaultFormats();
            string tag = ci.Name.Substring(0, 2);
            string key = tierLayer.ToString() + timescaleUnits.ToString() + tag;
            if (_defaultFormats.ContainsKey(key))
                return _defaultFormats[key].ToString();

            string en = tierLayer.ToString() + timescaleUnits.ToString() + "en";
            return _defaultFormats[en].ToString();
        }

        /// <summary>
        /// Finds the widest label a format can produce for a culture and returns its width in the
        /// view's font, never less than 24. The first call per format and culture formats 365
        /// sample dates starting from now. Each sample is one day, one hour and one minute after
        /// the previous one, so weekdays, months, hours and minutes all vary. The widest text,
        /// measured in the current view's font, is kept. Later calls reuse that text, keyed only by
        /// format and culture, and re-measure it.
        /// </summary>
        internal static double GetUnitWidthFromFormat(string format, RenvaLin view, CultureInfo ci)
        {
            if (_longestDateString == null)
            {
                _longestDateString = new Dictionary<string, string>();                
            }

            string result = "";
            string key = format + ci.Name;
            if (_longestDateString.ContainsKey(key))
            {
                result = _longestDateString[key];
            }
            else
            {
                DateTime dtTemp = DateTime.Now;
                int maxWith = 0;
                for (int i = 1; i < 366; i++)
                {
                    dtTemp = dtTemp.AddDays(1);
                    dtTemp = dtTemp.AddHours(1);
                    dtTemp = dtTemp.AddMinutes(1);
                    string candidate = FormatDateTime(dtTemp, format, ci);
                    int w = (int)MeasureTextSize(candidate, view.FontFamily, view.FontSize, view.FontWeight).Width;
                    if (w > maxWith)
                    {
                        result = candidate;
                        maxWith = w;
                    }
                }
                _longestDateString[key] = result;
            }

            return Math.Max(MeasureTextSize(result, view.FontFamily, view.FontSize, view.FontWeight).Width, 24);
        }

        /// <summary>
        /// Converts a label width into pixels per day by dividing by the unit's approximate length
        /// from TsToTimeSpan. For example, a 60-wide label for one week gives 60 / 7, about 8.57;
        /// months count as 31 days.
        /// </summary>
        internal static double GetDayWidth(TimescaleUnits unit, int count, string format, RenvaLin view, CultureInfo ci)
        {
            double width = GetUnitWidthFromFormat(format, view, ci);
            double days = TsToTimeSpan(unit, count).TotalDays;
            return width / days;
        }
        #endregion
        #region TimeScaleEntries code

        /// <summary>
        /// Given a day of the week returns its position in the week that
        /// starts with firstDayOfWeek.
        /// </summary>
        /// <param name="dayOfWeek">The day of week to convert.</param>
        /// <param name="firstDayOfWeek">The first day of the week.</param>
        /// <returns>The corresponding index.</returns>
        internal static int DayOfWeekToIndex(int dayOfWeek, int firstDayOfWeek)
        {
            // For example, Sunday (0) in a week starting Monday (1) gives -1 + 7 = 6.
            dayOfWeek -= firstDayOfWeek;
            if (dayOfWeek < 0)
                dayOfWeek += 7; // force positive index
            return dayOfWeek;
        }

        /// <summary>
        /// Given a date/day, find the first day of the current week.
        /// </summary>
        /// <param name="dt">The DateTime to start scanning from.</param>
        /// <param name="firstDayOfWeek">The first day of the week.</param>
        /// <returns>The first day of the week which contains dt.</returns>
        internal static DateTime GetFirstDayOfWeek(DateTime dt, int firstDayOfWeek)
        {
            // Drops the time, then moves back to the most recent firstDayOfWeek; GetHashCode on
            // DayOfWeek returns its int value, with Sunday as 0. A Wednesday with first day 1
            // steps back 2 days to Monday. A Sunday with first day 1 makes the target -6 and steps
            // back 6 days to the previous Monday. A date already on that weekday stays.
            DateTime date = new DateTime(dt.Year, dt.Month, dt.Day);
            int first = date.DayOfWeek.GetHashCode();
            if (firstDayOfWeek > first)
                firstDayOfWeek -= 7;
            if (firstDayOfWeek < first)
                date = date.AddDays(firstDayOfWeek - first);
            return date.Date;
        }

        /// <summary>
        /// Maps a DayOfWeek-style index, Sunday 0 through Saturday 6, to the work week's times for
        /// that day. Any other index gives null.
        /// </summary>
        internal static DayWorkingTimes GetDayWorkingTimes(BaseWorkWeek ww, int dayIndex)
        {
            switch (dayIndex)
            {
                case 0:
                    return ww.SundayTimes;
                case 1:
                    return ww.MondayTimes;
                case 2:
                    return ww.TuesdayTimes;
                case 3:
                    return ww.WednesdayTimes;
                case 4:
                    return ww.ThursdayTimes;
                case 5:
                    return ww.FridayTimes;
                case 6:
                    return ww.SaturdayTimes;
            }
            return null;
        }

        /// <summary>
        /// Same index mapping as GetDayWorkingTimes, but to a WeekDays value, which the duration
        /// code tests against DefaultDaysOff with a bitwise AND. Indexes outside 0 to 6 give None.
        /// </summary>
        internal static WeekDays DayIndexToWeekDays(int dayIndex)
        {
            switch (dayIndex)
            {
                case 0:
                    return WeekDays.Sunday;
                case 1:
                    return WeekDays.Monday;
                case 2:
                    return WeekDays.Tuesday;
                case 3:
                    return WeekDays.Wednesday;
                case 4:
                    return WeekDays.Thursday;
                case 5:
                    return WeekDays.Friday;
                case 6:
                    return WeekDays.Saturday;
                default:
                    return WeekDays.None;
            }
        }

        /// <summary>
        /// Turns a date into a running index of its period, so consecutive periods differ by 1. For
        /// 15 May 2024 this gives 2024 * 12 + 4 = 24292 in Months, 24292 * 3 + 1 = 72877 in
        /// ThirdsOfMonths, 2024 * 4 + 1 = 8097 in Quarters and 2024 * 2 + 0 = 4048 in HalfYears.
        /// Units without a case, such as Days, return 0.
        /// </summary>
        internal static int GetTsPos(TimescaleUnits units, DateTime dt)
        {
            int retVal = 0;
            switch (units)
            {
                case TimescaleUnits.ThirdsOfMonths:
                    retVal = dt.Day;
                    retVal = retVal <= 10 ? 0 : (retVal <= 20 ? 1 : 2);
                    retVal += ((dt.Year * 12) + dt.Month - 1) * 3;
                    break;

                case TimescaleUnits.Months:
                    retVal = ((dt.Year * 12) + dt.Month - 1);
                    break;

                case TimescaleUnits.Quarters:
                    retVal = (dt.Year << 2) + ((dt.Month - 1) / 3);
                    break;

                case TimescaleUnits.HalfYears:
                    retVal = (dt.Year << 1) + ((dt.Month - 1) / 6);
                    break;

                case TimescaleUnits.Years:
                    retVal = dt.Year;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Inverse of GetTsPos, returning the first day of the period. For example, 72877 in
        /// ThirdsOfMonths gives year 72877 / 36 = 2024, month (24292 % 12) + 1 = 5 and day 1 * 10 +
        /// 1 = 11, so 11 May 2024. Thirds start on days 1, 11 and 21. Units without a case return
        /// DateTime.MinValue.
        /// </summary>
        internal static DateTime TsPosToDateTime(TimescaleUnits units, int m)
        {
            switch (units)
            {
                case TimescaleUnits.ThirdsOfMonths:
                    return new DateTime(m / (12 * 3), (m / 3) % 12 + 1, (m % 3) * 10 + 1);
                case TimescaleUnits.Months:
                    return new DateTime(m / 12, (m % 12) + 1, 1);
                case TimescaleUnits.Quarters:
                    return new DateTime(m >> 2, (m & 3) * 3 + 1, 1);
                case TimescaleUnits.HalfYears:
                    return new DateTime(m >> 1, (m & 1) * 6 + 1, 1);
                case TimescaleUnits.Years:
                    return new DateTime(m, 1, 1);
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Converts through minutes: the source unit is scaled up to minutes, then the result is
        /// scaled down to dest, using the schedule's HoursPerDay, HoursPerWeek and DaysPerMonth.
        /// With HoursPerDay 8, 2 days is 960 minutes, which is 16 hours. Minutes and any unit
        /// without a case pass through each step unchanged, and equal units return the input as is.
        /// </summary>
        internal static double ConvertDuration(C1.GanttView.Schedule schedule, double value, DurationUnits source, DurationUnits dest)
        {
            if (source == dest)
                return value;

            switch (source)
            {
                case DurationUnits.Hours:
                    value = value * 60;
                    break;
                case DurationUnits.Days:
                    value = value * schedule.HoursPerDay * 60;
                    break;
                case DurationUnits.Weeks:
                    value = value * schedule.HoursPerWeek * 60;
                    break;
                case DurationUnits.Months:
                    value = value * schedule.HoursPerDay * (schedule.DaysPerMonth * 60);
                    break;
            }

            switch (dest)
            {
                case DurationUnits.Hours:
                    value = value / 60;
                    break;
                case DurationUnits.Days:
                    value = value / (schedule.HoursPerDay * 60);
                    break;
                case DurationUnits.Weeks:
                    value = value / (schedule.HoursPerWeek * 60);
                    break;
                case DurationUnits.Months:
                    value = value / (schedule.HoursPerDay * (schedule.DaysPerMonth * 60));
                    break;
            }
            return value;
        }

        /// <summary>
        /// Counts working minutes between start and finish day by day, then expresses them in
        /// units. The first day counts from start's hour and minute, the last day up to finish's,
        /// and days in between count from 0 to 1440; seconds are ignored. For example, start Monday
        /// 10:00 and finish Tuesday 12:00 give days = 1, so Monday counts from 600 to 1440 and
        /// Tuesday from 0 to 720. A finish not after start returns 0, and Minutes or units without
        /// a case return the raw minute count.
        /// </summary>
        internal static double GetDuration(CustomCalendar calendar, C1.GanttView.Schedule schedule, DurationUnits units, DateTime start, DateTime finish)
        {
            if (finish <= start)
                return 0;

            DateTime startTemp = start.Date;
            int days = DoubleToInt(Math.Floor(finish.Subtract(startTemp).TotalDays));
            int minutes = 0;
            for (int i = 0; i <= days; i++)
            {
                DateTime dt = startTemp.AddDays(i);
                int from = 0;
                if (i == 0)
                    from = start.Hour * 60 + start.Minute;

                int to = 24 * 60;
                if (i == days)
                    to = finish.Hour * 60 + finish.Minute;
                minutes += GetDayWorkingMinutes(dt, calendar, schedule, from, to);
            }

            switch (units)
            {
                case DurationUnits.Months:
                    return (double)minutes / (schedule.DaysPerMonth * schedule.HoursPerDay * 60);
                case DurationUnits.Weeks:
                    return (double)minutes / (schedule.HoursPerWeek * 60);
                case DurationUnits.Days:
                    return (double)minutes / (schedule.HoursPerDay * 60);
                case DurationUnits.Hours:
                    return (double)minutes / 60;
            }
            return (double)minutes;
        }

        /// <summary>
        /// Walks forward from start through working minutes until the duration is used up. The
        /// count is raised by one, and the loop stops once it is down to one or after 30000
        /// IncWorkingMinutes calls. The cap ends the loop even when no working time is ever found,
        /// since non-working days only move the date forward. A duration that rounds to zero
        /// minutes returns start unchanged.
        /// </summary>
        internal static DateTime GetFinish(CustomCalendar calendar, C1.GanttView.Schedule schedule, DateTime start, double duration, DurationUnits units)
        {
            int minutesToFinish = DoubleToInt(ConvertDuration(schedule, duration, units, DurationUnits.Minutes));
            if (minutesToFinish == 0)
                return start;

            DateTime result = start;
            minutesToFinish++;
            for (int i = 0; minutesToFinish > 1 && i < 30000; i++)
            {
                IncWorkingMinutes(ref result, ref minutesToFinish, calendar, schedule);
            }
            return result;
        }

        /// <summary>
        /// Walks backward from finish with DecWorkingMinutes until the minutes are used up, with
        /// the same 30000-call cap as GetFinish. Zero or negative durations skip the loop and
        /// return finish.
        /// </summary>
        internal static DateTime GetStart(CustomCalendar calendar, C1.GanttView.Schedule schedule, DateTime finish, double duration, DurationUnits units)
        {
            int minutesToStart = DoubleToInt(ConvertDuration(schedule, duration, units, DurationUnits.Minutes));
            DateTime result = finish;
            for (int i = 0; minutesToStart > 0 && i < 30000; i++)
            {
                DecWorkingMinutes(ref result, ref minutesToStart, calendar, schedule);
            }
            return result;
        }

        /// <summary>
        /// Moves dt by a lag given in days, converted to minutes with the schedule's HoursPerDay
        /// and walked through the task's calendar; a null Calendar leaves only the schedule's
        /// exceptions and defaults. A negative lag is made positive and walked backward, so -0.5
        /// days with 8-hour days walks 240 working minutes back. The same 30000-call cap applies.
        /// </summary>
        internal static DateTime AddLag(C1.GanttView.Task task, C1.GanttView.Schedule schedule, DateTime dt, double lagInDays)
        {
            var cal = task.Calendar;
            int MinLagCount = DoubleToInt(ConvertDuration(schedule, lagInDays, DurationUnits.Days, DurationUnits.Minutes));
            bool dec = false;
            if (MinLagCount < 0)
            {
                dec = true;
                MinLagCount = -MinLagCount;
            }
            for (int i = 0; MinLagCount > 0 && i < 30000; i++)
            {
                if (!dec)
                {
                    IncWorkingMinutes(ref dt, ref   MinLagCount, cal, schedule);
                }
                else
                {
                    DecWorkingMinutes(ref dt, ref   MinLagCount, cal, schedule);
                }
            }
            return dt;
        }
        /// <summary>
        /// Maps a timescale unit to the duration unit that measures it. ThirdsOfMonths counts in
        /// Days, while Quarters, HalfYears, Years and any other unit count in Months.
        /// </summary>
        internal static DurationUnits TsToDurationUnits(TimescaleUnits tu)
        {
            switch (tu)
            {
                case TimescaleUnits.Minutes:
                    return DurationUnits.Minutes;
                case TimescaleUnits.Hours:
                    return DurationUnits.Hours;
                case TimescaleUnits.Days:
                case TimescaleUnits.ThirdsOfMonths:
                    return DurationUnits.Days;
                case TimescaleUnits.Weeks:
                    return DurationUnits.Weeks;
                default:
                    return DurationUnits.Months;
            }
        }

        /// <summary>
        /// Approximate length of count units: thirds of months are 10 days, months 31, quarters 91,
        /// half years 183, and years or any other unit 366. A value too large for TimeSpan raises
        /// OverflowException, which is caught and turned into TimeSpan.Zero.
        /// </summary>
        internal static TimeSpan TsToTimeSpan(TimescaleUnits tu, int count)
        {
            try
            {
                switch (tu)
                {
                    case TimescaleUnits.Minutes:
                        return TimeSpan.FromMinutes(count);
                    case TimescaleUnits.Hours:
                        return TimeSpan.FromHours(count);
                    case TimescaleUnits.Days:
                        return TimeSpan.FromDays(count);
                    case TimescaleUnits.Weeks:
                        return TimeSpan.FromDays(count * 7);
                    case TimescaleUnits.ThirdsOfMonths:
                        return TimeSpan.FromDays(10F * count);
                    case TimescaleUnits.Months:
                        return TimeSpan.FromDays(31F * count);
                    case TimescaleUnits.Quarters:
                        return TimeSpan.FromDays(91F * count);
                    case TimescaleUnits.HalfYears:
                        return TimeSpan.FromDays(183 * count);
                    default:
                        return TimeSpan.FromDays(366 * count);
                }
            }
            catch (OverflowException )
            {
                return TimeSpan.Zero;
            }
        }
        #endregion
        #region Duration methods

        /// <summary>
        /// Working minutes of one day between fromLimit and toLimit, taken from the first source
        /// that applies. The order is: an exception in the task calendar; a schedule exception,
        /// unless HonorDefaultExceptions is false; the day in the first calendar work week covering
        /// dt; the schedule's default work week; DefaultWorkingTimes, unless the day is in
        /// DefaultDaysOff. Otherwise the result is 0. A calendar work week whose day is DayOff
        /// falls through to the schedule's default week. A null calendar skips its own steps.
        /// </summary>
        private static int GetDayWorkingMinutes(DateTime dt, CustomCalendar calendar, C1.GanttView.Schedule schedule, int fromLimit, int toLimit)
        {
            int dayIndex = (int)dt.DayOfWeek;
            bool honor = true;
            if (calendar != null)
            {
                foreach (CalendarException ex in calendar.CalendarExceptions)
                {
                    if (ex.ContainsDay(dt, dayIndex))
                        return ex.GetWorkingMinutes(fromLimit, toLimit);
                }
                // This is read after the calendar's own exceptions, so a calendar that ignores
                // schedule-wide exceptions still applies its own.
                honor = calendar.HonorDefaultExceptions;
            }
            if (honor)
            {
                foreach (CalendarException ex in schedule.CalendarExceptions)
                {
                    if (ex.ContainsDay(dt, dayIndex))
                        return ex.GetWorkingMinutes(fromLimit, toLimit);
                }
            }
            DayWorkingTimes dayTimes = null;
            if (calendar != null)
            {
                WorkWeekCollection wwKol = calendar.WorkWeeks;
                for (int i = 0; i < wwKol.Count; i++)
                {
                    WorkWeek ww = wwKol[i];
                    if (ww.StartDate <= dt && ww.FinishDate >= dt)
                    {
                        dayTimes = GetDayWorkingTimes(ww, dayIndex);
                        break;
                    }
                }
                if (dayTimes != null && dayTimes.DayTimesKind != DayTimesKind.DayOff)
                    return dayTimes.GetWorkingMinutes(fromLimit, toLimit);
            }
            dayTimes = GetDayWorkingTimes(schedule.DefaultWorkWeek, dayIndex);
            // The default week's day is used without a null check; GetDayWorkingTimes returns null
            // only for indexes outside 0 to 6, which DayOfWeek never yields.
            if (dayTimes.DayTimesKind != DayTimesKind.DayOff)
                return dayTimes.GetWorkingMinutes(fromLimit, toLimit);
            WeekDays wd = DayIndexToWeekDays(dayIndex);
            // DefaultDaysOff is a flag set, so the day counts as off only when its WeekDays bit is
            // set; otherwise DefaultWorkingTimes applies.
            if ((schedule.DefaultDaysOff & wd) != wd)
                return schedule.DefaultWorkingTimes.GetWorkingMinutes(fromLimit, toLimit);
            return 0;
        }

        /// <summary>
        /// Advances dt through the working minutes of its own day and lowers minuteCount, choosing
        /// the source with the same precedence as GetDayWorkingMinutes; the chosen exception or day
        /// times does the stepping. When no source gives working time, dt moves to the next
        /// midnight and minuteCount is left unchanged, so callers must loop, as GetFinish and
        /// AddLag do.
        /// </summary>
        internal static void IncWorkingMinutes(ref DateTime dt, ref int minuteCount, CustomCalendar calendar, C1.GanttView.Schedule schedule)
        {
            DateTime date = dt.Date;
            int dayIndex = (int)date.DayOfWeek;
            bool honor = true;
            if (calendar != null)
            {
                foreach (CalendarException ex in calendar.CalendarExceptions)
                {
                    if (ex.ContainsDay(date, dayIndex))
                    {
                        ex.IncWorkingMinutes(ref dt, ref minuteCount, date);
                        return;
                    }
                }
                honor = calendar.HonorDefaultExceptions;
            }
            if (honor)
            {
                foreach (CalendarException ex in schedule.CalendarExceptions)
                {
                    if (ex.ContainsDay(date, dayIndex))
                    {
                        ex.IncWorkingMinutes(ref dt, ref minuteCount, date);
                        return;
                    }
                }
            }
            DayWorkingTimes dayTimes = null;
            if (calendar != null)
            {
                WorkWeekCollection wwKol = calendar.WorkWeeks;
                for (int i = 0; i < wwKol.Count; i++)
                {
                    WorkWeek ww = wwKol[i];
                    if (ww.StartDate <= date && ww.FinishDate >= date)
                    {
                        dayTimes = GetDayWorkingTimes(ww, dayIndex);
                        break;
                    }
                }
                if (dayTimes != null && dayTimes.DayTimesKind != DayTimesKind.DayOff)
                {
                    dayTimes.IncWorkingMinutes(ref dt, ref minuteCount, date);
                    return;
                }
            }
            dayTimes = GetDayWorkingTimes(schedule.DefaultWorkWeek, dayIndex);
            if (dayTimes.DayTimesKind != DayTimesKind.DayOff)
            {
                dayTimes.IncWorkingMinutes(ref dt, ref minuteCount, date);
                return;
            }
            WeekDays wd = DayIndexToWeekDays(dayIndex);
            if ((schedule.DefaultDaysOff & wd) != wd)
            {
                schedule.DefaultWorkingTimes.IncWorkingMinutes(ref dt, ref minuteCount, date);
                return;
            }
            dt = dt.AddDays(1).Date;
        }

        /// <summary>
        /// Backward counterpart of IncWorkingMinutes, with the same precedence. The day is taken
        /// from one second before dt, so a dt at midnight works on the previous day: Tuesday 00:00
        /// consumes Monday. When that day has no working time, dt moves to that day's midnight
        /// without changing minuteCount, so Tuesday 00:00 with Monday off becomes Monday 00:00.
        /// </summary>
        private static void DecWorkingMinutes(ref DateTime dt, ref int minuteCount, CustomCalendar calendar, C1.GanttView.Schedule schedule)
        {
            DateTime val = dt.AddSeconds(-1);
            DateTime date = val.Date;
            int dayIndex = (int)date.DayOfWeek;
            bool honor = true;
            if (calendar != null)
            {
                foreach (CalendarException ex in calendar.CalendarExceptions)
                {
                    if (ex.ContainsDay(date, dayIndex))
                    {
                        ex.DecWorkingMinutes(ref dt, ref minuteCount, date);
                        return;
                    }
                }
                honor = calendar.HonorDefaultExceptions;
            }
            if (honor)
            {
                foreach (CalendarException ex in schedule.CalendarExceptions)
                {
                    if (ex.ContainsDay(date, dayIndex))
                    {
                        ex.DecWorkingMinutes(ref dt, ref minuteCount, date);
                        return;
                    }
                }
            }
            DayWorkingTimes dayTimes = null;
            if (calendar != null)
            {
                WorkWeekCollection wwKol = calendar.WorkWeeks;
                for (int i = 0; i < wwKol.Count; i++)
                {
                    WorkWeek ww = wwKol[i];
                    if (ww.StartDate <= date && ww.FinishDate >= date)
                    {
                        dayTimes = GetDayWorkingTimes(ww, dayIndex);
                        break;
                    }
                }
                if (dayTimes != null && dayTimes.DayTimesKind != DayTimesKind.DayOff)
                {
                    dayTimes.DecWorkingMinutes(ref dt, ref minuteCount, date);
                    return;
                }
            }
            dayTimes = GetDayWorkingTimes(schedule.DefaultWorkWeek, dayIndex);
            if (dayTimes.DayTimesKind != DayTimesKind.DayOff)
            {
                dayTimes.DecWorkingMinutes(ref dt, ref minuteCount, date);
                return;
            }
            WeekDays wd = DayIndexToWeekDays(dayIndex);
            if ((schedule.DefaultDaysOff & wd) != wd)
            {
                schedule.DefaultWorkingTimes.DecWorkingMinutes(ref dt, ref minuteCount, date);
                return;
            }
            dt = date;
        }
        #endregion

        internal static DateTime AdjustDateTime(DateTime dt)
        {
            if (dt < DateTime.MinValue)
                dt = DateTime.MinValue;
            if (dt > DateTime.MaxValue)
                dt = DateTime.MaxValue;

            return dt;
        }

        /// <summary>
        /// Returns the element's Language, or null when it is en-us and still comes from the
        /// property's default value, meaning it was neither set nor inherited. An en-US value that
        /// was set explicitly or comes from a style or a parent is returned.
        /// </summary>
        internal static System.Windows.Markup.XmlLanguage GetLanguage(FrameworkElement element)
        {
            var lang = (System.Windows.Markup.XmlLanguage)element.GetValue(FrameworkElement.LanguageProperty);
            var source = DependencyPropertyHelper.GetValueSource(element, FrameworkElement.LanguageProperty);
            if (lang.IetfLanguageTag.ToLower() == "en-us" && source.BaseValueSource == BaseValueSource.Default)
                return null;
            return lang;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException with the given parameter name and message; it never
        /// returns normally.
        /// </summary>
        internal static void ThrowArgumentOutOfRangeException(string paramName, string msg)
        {
            throw new ArgumentOutOfRangeException(paramName, msg);
        }
    }
}
