/*
 * Collects static helpers for a Gantt view: value and enum parsing, color and font strings, bitmap
 * recoloring, duration masks, a custom date formatter that can shift years to a fiscal calendar,
 * per-culture timescale format tables, and working-time arithmetic over calendars. FormatDateTime
 * relies on GetCharCount, GetCustomItem, GetYear, GetQuarter and a nested GregorianCalendar
 * subclass, and GetUnitWidthFromFormat measures its output and caches the widest sample.
 * GetFinish, GetStart, AddLag and GetDuration resolve each day's working time in one precedence
 * order: calendar exceptions, schedule exceptions, calendar work weeks, default work week, then
 * default working times. DurationToString fills EditPart positions that DurationFromString reads
 * back.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using C1.Win.GanttView.Localization;

#endregion

namespace C1.Win.GanttView
{
	internal static partial class Util
	{
        /// <summary>
        /// One generator is shared by every GenerateID call in the process and is seeded once, when
        /// the class is first initialized.
        /// </summary>
        private static Random _idGenerator = new Random();

		/// <summary>
		/// Random.Next yields 0 through int.MaxValue - 1, so adding 1 gives an ID from 1 to
		/// int.MaxValue. The result is never 0 or negative, the two kinds of value that
		/// GetColumnByID reads as no column or as an encoded task property.
		/// </summary>
		internal static int GenerateID()
        {
            return _idGenerator.Next() + 1;
        }

        /// <summary>
        /// Rounds half away from zero by moving toward the sign before the cast truncates. 2.5
        /// becomes 3 and -2.5 becomes -3, while -0.4 takes the first branch (-0.4 + 0.5 = 0.1) and
        /// becomes 0.
        /// </summary>
        internal static int DoubleToInt(double x)
        {
            return (int)(x >= -0.5 ? x + 0.5 : x - 0.5);
        }

        /// <summary>
        /// Returns the first name built from DesignStrings.UniqueCustomFieldName with index 1, 2, 3
        /// and so on that no CustomFieldColumn in coll already uses. Columns of other kinds are
        /// ignored, and names compare case-sensitively.
        /// </summary>
        internal static string GetUniqueCustomFieldName(ColumnCollection coll)
		{
            // Counting starts at 1, so if the names for indexes 1 and 2 are both taken, the loop
            // ends on 3.
            int index = 1;
            string name;
            bool found;
            do
            {
                // The candidate text comes from the localized resource string filled with the
                // current index, so the generated names follow the UI language.
                name = string.Format(DesignStrings.UniqueCustomFieldName, index);
                // found stays false only when a full pass over coll meets no clash, and that ends
                // the do loop. Each clash bumps index and restarts the scan from the first column,
                // so a column later in the list that holds the new candidate is still caught.
                found = false;
                foreach (BaseColumn column in coll)
                {
					CustomFieldColumn cfColumn = column as CustomFieldColumn;
					if (cfColumn != null && cfColumn.Name == name)
                    {
                        index++;
                        found = true;
                        break;
                    }
                }
            } while (found);
            return name;
		}

        /// <summary>
        /// Reports true for an OS major version of 6 or higher. For major version 5 it also needs
        /// minor version 1 or higher and a MajorRevision of at least 1; any version 5.x with
        /// MajorRevision 0 reports false.
        /// </summary>
        internal static bool IsWinXPOrBetter
        {
            get 
            {
                Version ver = Environment.OSVersion.Version;
                return ver.Major > 5 || ((ver.Major == 5) && (ver.Minor >= 1) && (ver.MajorRevision >= 1));
            }
        }

        /// <summary>
        /// Returns true as soon as one property that is not marked
        /// DesignerSerializationVisibility.Hidden reports ShouldSerializeValue. An object with no
        /// such property, or with none whose value would be serialized, gives false.
        /// </summary>
        internal static bool ShouldSerializeObject(object obj)
        {
            PropertyDescriptorCollection propsColl = TypeDescriptor.GetProperties(obj);
            foreach (PropertyDescriptor prop in propsColl)
            {
                if (((prop.SerializationVisibility != DesignerSerializationVisibility.Hidden) && prop.ShouldSerializeValue(obj)))
                {
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Resolves a column from a signed ID. Positive IDs match BaseColumn.ID, negative IDs
		/// encode a TaskProperty as its negation, and 0 or a null view yields null. In both
		/// searches the first matching column in view.Columns wins.
		/// </summary>
		internal static BaseColumn GetColumnByID(int id, RenvaLin view)
		{
			if (id == 0 || view == null)
            {
				return null;
            }
			if (id > 0)
			{
				foreach (BaseColumn column in view.Columns)
				{
					if (column.ID == id)
					{
						return column;
					}
				} 
			}
			else
			{
				// Negating undoes the encoding: an ID of -3 looks for the TaskPropertyColumn whose
				// Property is (TaskProperty)3. Columns of other types fail the as cast and are
				// skipped.
				TaskProperty property = (TaskProperty)(-id);
				foreach (BaseColumn column in view.Columns)
				{
				    TaskPropertyColumn tpColumn = column as TaskPropertyColumn;
					if (tpColumn != null && tpColumn.Property == property)
					{
						return column;
					}
				} 
			}
			// Reached when neither search finds a match.
			return null;
		}

        /// <summary>
        /// Gives the default number of units per timescale cell. Units with no case, such as Years,
        /// fall back to 50, the same as Minutes. Each value here is one less than the last entry of
        /// the matching GetCountSteps array, so the two tables must change together.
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
                // Years and any other unit without a case land here.
                default:
                    return 50;
            }
        }

        /// <summary>
        /// Despite the name, returns the 52 values 0 through 51. Its last value is one more than
        /// the default count of 50 that GetDefaultMaxCount gives the same units.
        /// </summary>
        internal static int[] FiftyNumbers()
		{
            int[] numbers = new int[52];

            for (int i = 0; i < 52; i++)
            {
                numbers[i] = i;
            }

            return numbers;
		}

        /// <summary>
        /// Lists the counts offered for a unit. Every array starts at 0 and ends one past that
        /// unit's GetDefaultMaxCount: Hours ends at 25 against a default of 24, and Days ends at 8
        /// against 7.
        /// </summary>
        internal static int[] GetCountSteps(TimescaleUnits units)
        {
            switch (units)
            {
                case TimescaleUnits.Minutes:
                    return new int[] { 0, 1, 50, 51 };
                case TimescaleUnits.Hours:
                    return new int[] { 0, 1, 2, 3, 4, 6, 12, 24, 25 };
                case TimescaleUnits.Days:
                    return new int[] { 0, 1, 2, 3, 4, 7, 8 };
                case TimescaleUnits.Weeks:
                    return new int[] { 0, 1, 2, 3 };
                case TimescaleUnits.ThirdsOfMonths:
                    return new int[] { 0, 1, 2, 3, 4 };
                case TimescaleUnits.Months:
                    return new int[] { 0, 1, 2, 3, 4 };
                case TimescaleUnits.Quarters:
                    return new int[] { 0, 1, 2, 3 };
                case TimescaleUnits.HalfYears:
                    return new int[] { 0, 1, 2 };
                default:
                    // Units without their own table, Years among them, get the full 0 to 51 range.
                    return FiftyNumbers();

            }
        }

        /// <summary>
        /// Treats Rectangle.Empty as no rectangle. Rectangle.Union takes the min and max of both
        /// rectangles' edges, so merging with an empty rectangle at the origin would stretch the
        /// result out to (0,0). If both inputs are empty, Empty is returned.
        /// </summary>
        public static Rectangle Union(Rectangle rect1, Rectangle rect2)
        {
            if (rect1 == Rectangle.Empty)
            {
                return rect2;
            }

            else if (rect2 == Rectangle.Empty)
            {
                return rect1;
            }

            else
            {
                return Rectangle.Union(rect1, rect2);
            }
        }

        /// <summary>
        /// TypeCode numbers the eleven numeric codes, SByte through Decimal, without gaps, so one
        /// range check covers every integer and floating type. Char, Boolean and DateTime fall
        /// outside it, and a null type gives TypeCode.Empty and false.
        /// </summary>
        public static bool IsNumericType(Type type)
        {
            TypeCode tc = Type.GetTypeCode(type);

            if (tc >= TypeCode.SByte && tc <= TypeCode.Decimal)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts value to type by reparsing its ToString text. It returns null when the text
        /// does not parse, or when the type code has no case here, such as SByte or DBNull. Numeric
        /// targets use NumberStyles.Any with the invariant culture, so "1,234" becomes 1234 for
        /// Int32.
        /// </summary>
        public static object ParseValue(object value, Type type)
        {
            // A null value passes through. A value already of exactly the target type is returned
            // as the same object without reparsing.
            if (value == null || type == value.GetType())
            {
                return value;
            }

            TypeCode typeCode = Type.GetTypeCode(type);

            object result = null;

            // Every parsing branch reads this text, so the value's own ToString decides what gets
            // parsed.
            string strValue = value.ToString();

            switch (typeCode)
            {
                // Any target whose type code is Object, including interfaces and custom classes,
                // receives value unchanged, with no conversion or type check.
                case TypeCode.Object:
                    result = value;
                    break;
                case TypeCode.String:
                    result = value.ToString();
                    break;
                case TypeCode.DateTime:
                    DateTime dt;
                    // DateTime.TryParse runs with the current culture, unlike the numeric cases,
                    // so date text is read in the user's regional format. An unparseable date
                    // leaves result null.
                    if (DateTime.TryParse(strValue, out dt))
                    {
                        result = dt;
                    }
                    break;
                case TypeCode.Decimal:
                    decimal d;
                    if (decimal.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                    {
                        result = d;
                    }
                    break;
                case TypeCode.Int16:
                    Int16 i16;
                    if (Int16.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out i16))
                    {
                        result = i16;
                    }
                    break;
                case TypeCode.Int32:
                    Int32 i32;
                    if (Int32.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out i32))
                    {
                        result = i32;
                    }
                    break;
                case TypeCode.Double:
                    Double dbl;
                    if (Double.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out dbl))
                    {
                        result = dbl;
                    }
                    break;
                case TypeCode.Boolean:
                    bool b;
                    // Boolean.TryParse accepts only the words True and False, ignoring case and
                    // surrounding white space, so "1" or "yes" gives null.
                    if (Boolean.TryParse(strValue, out b))
                    {
                        result = b;
                    }
                    break;
                case TypeCode.Byte:
                    byte B;
                    if (Byte.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out B))
                    {
                        result = B;
                    }
                    break;
                case TypeCode.Char:
                    char ch;
                    // Char.TryParse succeeds only for a string of exactly one character; longer
                    // text gives null.
                    if (Char.TryParse(strValue, out ch))
                    {
                        result = ch;
                    }
                    break;
                case TypeCode.Int64:
                    Int64 i64;
                    if (Int64.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out i64))
                    {
                        result = i64;
                    }
                    break;
                case TypeCode.Single:
                    Single sgl;
                    if (Single.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out sgl))
                    {
                        result = sgl;
                    }
                    break;
                case TypeCode.UInt16:
                    UInt16 ui16;
                    if (UInt16.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out ui16))
                    {
                        result = ui16;
                    }
                    break;
                case TypeCode.UInt32:
                    UInt32 ui32;
                    if (UInt32.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out ui32))
                    {
                        result = ui32;
                    }
                    break;
                case TypeCode.UInt64:
                    UInt64 ui64;
                    if (UInt64.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out ui64))
                    {
                        result = ui64;
                    }
                    break;
            }
            // Here null covers both a failed parse and a type code with no case.
            return result;
        }

        /// <summary>
        /// Accepts either a boxed TEnum, which is returned as is, or text that exactly equals one
        /// of the enum's member names. Numeric text, comma-joined flag names and unknown names all
        /// yield null, as does a null input.
        /// </summary>
        public static object ParseEnumValue<TEnum>(object obj) where TEnum : struct
        {
            if (obj != null)
            {
                // A boxed value of the exact enum type is returned as the same object.
                if (obj is TEnum)
                {
                    return obj;
                }

                string strValue = obj.ToString();

                if (!string.IsNullOrEmpty(strValue))
                {
                    // Checking the member names first keeps Enum.Parse from turning numeric
                    // strings such as "2" into values, and from throwing on names it does not
                    // know.
                    string[] enumNames = Enum.GetNames(typeof(TEnum));
                    foreach (string name in enumNames)
                    {
                        if (name.Equals(strValue))
                        {
                            return Enum.Parse(typeof(TEnum), strValue);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies all five intervals member by member into the TimeInterval objects target already
        /// holds, rather than replacing them, so any code holding target's intervals sees the new
        /// values.
        /// </summary>
        public static void UpdateWorkingTimes(WorkingTimes target, WorkingTimes source)
        {
            UpdateTimeInterval(target.Interval_1, source.Interval_1);
            UpdateTimeInterval(target.Interval_2, source.Interval_2);
            UpdateTimeInterval(target.Interval_3, source.Interval_3);
            UpdateTimeInterval(target.Interval_4, source.Interval_4);
            UpdateTimeInterval(target.Interval_5, source.Interval_5);
        }

        /// <summary>
        /// Only these three values are copied, and target stays the same object.
        /// </summary>
        public static void UpdateTimeInterval(TimeInterval target, TimeInterval source)
        {
            target.FromInMinutes = source.FromInMinutes;
            target.ToInMinutes = source.ToInMinutes;
            target.Empty = source.Empty;
        }

        /// <summary>
        /// Returns a nullable holding the same struct value, or null when source has none.
        /// </summary>
        public static T? CloneNullable<T>(T? source) where T: struct
        {
            if (source.HasValue)
            {
                return new T?(source.Value);
            }
            else
            {
                return null;
            }
        }

        #region Format and parse properties to string

        /// <summary>
        /// A single Color converter, fetched once through TypeDescriptor, serves both FormatColor
        /// and ParseColor.
        /// </summary>
        private static TypeConverter _tc = TypeDescriptor.GetConverter(typeof(Color));
        /// <summary>
        /// The invariant culture keeps the text independent of the current culture's list separator
        /// and number format, so ParseColor reads it back the same way on any machine.
        /// </summary>
        internal static string FormatColor(Color color)
        {
            return (string)_tc.ConvertToString(null, CultureInfo.InvariantCulture, color);
        }

        /// <summary>
        /// Reverses FormatColor under the same invariant culture. The cast expects the converter to
        /// return a Color.
        /// </summary>
        internal static Color ParseColor(string s)
        {
            return (Color)_tc.ConvertFromString(null, CultureInfo.InvariantCulture, s);
        }

        /// <summary>
        /// A single Font converter is fetched once and shared by FormatFont and ParseFont.
        /// </summary>
        private static TypeConverter _fc = TypeDescriptor.GetConverter(typeof(Font));
        /// <summary>
        /// The invariant culture fixes the decimal and list separators in the size text, so
        /// ParseFont can read the string back under any current culture.
        /// </summary>
        internal static string FormatFont(Font font)
        {
            return (string)_fc.ConvertToString(null, CultureInfo.InvariantCulture, font);
        }

        internal static Font ParseFont(string s)
        {
            return (Font)_fc.ConvertFromString(null, CultureInfo.InvariantCulture, s);
        }
		#endregion


        #region Color string

        /// <summary>
        /// Scale factor that PrepareLinkColor applies to each channel. It is below 1, so every
        /// channel moves toward 0.
        /// </summary>
        private const double _colorKoef = 0.7490196078431373;
        /// <summary>
        /// Dims each channel by _colorKoef and rounds to the nearest integer: a channel of 100
        /// gives 100 * 0.749... + 0.5 = 75.4, truncated to 75. The three-argument FromArgb makes
        /// the result fully opaque whatever alpha c had.
        /// </summary>
        static internal Color PrepareLinkColor(Color c)
        {
            int r = (int)(c.R * _colorKoef + 0.5);
            int g = (int)(c.G * _colorKoef + 0.5);
            int b = (int)(c.B * _colorKoef + 0.5);
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Keeps the alpha and flips the low eight bits of each channel, which equals 255 minus the
        /// channel: 200 becomes 55, and 0 becomes 255.
        /// </summary>
        internal static Color InvertColor(Color c)
        {
            return Color.FromArgb(c.A,
                ~c.R & 0xFF,
                ~c.G & 0xFF,
                ~c.B & 0xFF);
        }

        /// <summary>
        /// Moves each channel halfway toward 255 using integer division: 100 gives 100 + 155 / 2 =
        /// 177, and 255 stays 255. Alpha is not passed on, so the result is opaque.
        /// </summary>
        static internal Color LighterColor(Color c)
        {
            return Color.FromArgb((byte)(c.R + (255 - c.R) / 2),
                (byte)(c.G + (255 - c.G) / 2),
                (byte)(c.B + (255 - c.B) / 2));
        }

        /// <summary>
        /// Scales each channel to two thirds, truncating: 200 gives 400 / 3 = 133. Multiplying
        /// before dividing keeps small channels from being zeroed early, so 2 gives 1 rather than
        /// 0. Alpha is dropped and the result is opaque.
        /// </summary>
        static internal Color DarkerColor(Color c)
        {
            return Color.FromArgb((byte)(c.R * 2 / 3),
                (byte)(c.G * 2 / 3),
                (byte)(c.B * 2 / 3));
        }
        #endregion

        #region Image string

        /// <summary>
        /// Makes image transparent wherever patternImage has an opaque magenta pixel and leaves
        /// every other image pixel as it was. Both bitmaps are treated as flat arrays of 32-bit
        /// pixels whose size, width times height, comes from patternImage. So image must be at
        /// least that large, and both must use a 32-bit pixel format.
        /// </summary>
        internal static void MagentaToTransparent(Bitmap image, Bitmap patternImage)
        {
            // Pixels are compared as whole 32-bit values, so a magenta pixel with any alpha other
            // than full is not matched.
            int magenta = unchecked((int)0xffff00ff), //(255 << 24) | (255 << 16) | (0 << 8) | 255;
                transparent = (int)0x00ffffff;// (0 << 24) | (255 << 16) | (255 << 8) | 255;
            int width = patternImage.Width,
                height = patternImage.Height;

            // patternImage is read in one block and unlocked before image is locked. The two
            // bitmaps are therefore never locked at the same time, and passing the same bitmap as
            // both arguments does not run into a second lock.
            BitmapData data = patternImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, patternImage.PixelFormat);
            IntPtr ptr = data.Scan0;
            // The row stride is never consulted. The flat copy works because at 32 bits per pixel
            // each row is exactly width * 4 bytes, which leaves no padding between rows.
            int length = width * height;
            int[] pattern = new int[length];
            Marshal.Copy(ptr, pattern, 0, length);
            patternImage.UnlockBits(data);

            data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image.PixelFormat);
            ptr = data.Scan0;
            int[] ar = new int[length];
            // The image's current pixels are read first, so every position that is not magenta in
            // the pattern is written back unchanged.
            Marshal.Copy(ptr, ar, 0, length);
            for (int i = 0; i < length; i++)
            {
                // An exact match on the full opaque magenta value decides which pixels become
                // transparent.
                if (pattern[i] == magenta)
                {
                    ar[i] = transparent;
                }
            }
            // The edited array is written back into the locked buffer before UnlockBits commits it
            // to the bitmap.
            Marshal.Copy(ar, 0, ptr, length);

            image.UnlockBits(data);
        }

        /// <summary>
        /// A variant that rebuilds image entirely from the mask. Magenta pattern pixels become
        /// transparent and every other pixel becomes fillColor, so none of image's earlier content
        /// survives in the covered area. The same 32-bit, width-times-height layout rules apply.
        /// </summary>
        internal static void MagentaToTransparent(Bitmap image, Bitmap patternImage, Color fillColor)
        {
            int magenta = unchecked((int)0xffff00ff), //(255 << 24) | (255 << 16) | (0 << 8) | 255;
                transparent = (int)0x00ffffff;// (0 << 24) | (255 << 16) | (255 << 8) | 255;
            // ToArgb includes fillColor's alpha, so a semi-transparent fill stays semi-transparent
            // in the output.
            int fill = fillColor.ToArgb();
            int width = patternImage.Width,
                height = patternImage.Height;

            BitmapData data = patternImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, patternImage.PixelFormat);
            IntPtr ptr = data.Scan0;
            int length = width * height;
            int[] pattern = new int[length];
            Marshal.Copy(ptr, pattern, 0, length);
            patternImage.UnlockBits(data);

            // The pattern array doubles as the output buffer, so image never has to be read before
            // it is written.
            for (int i = 0; i < length; i++)
            {
                pattern[i] = (pattern[i] == magenta) ? transparent : fill;
            }

            data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image.PixelFormat);
            ptr = data.Scan0;
            Marshal.Copy(pattern, 0, ptr, length);

            image.UnlockBits(data);
        }

        /// <summary>
        /// Tints patternImage into image. Each pixel keeps its own alpha byte and takes fillColor's
        /// red, green and blue, so a pattern pixel with alpha 0x80 comes out half transparent in
        /// the fill color. Every pixel is recolored, whatever color it had before.
        /// </summary>
        internal static void WhiteToColor(Bitmap image, Bitmap patternImage, Color fillColor)
        {
            // ~0xffffff keeps only the top byte, which holds the alpha in a 32-bit ARGB pixel. The
            // fill is masked to its low three bytes so that its own alpha never leaks into the
            // result.
            int alphaMask = ~0xffffff;
            int fill = fillColor.ToArgb() & 0xffffff;

            int width = patternImage.Width,
                height = patternImage.Height;

            BitmapData data = patternImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, patternImage.PixelFormat);
            IntPtr ptr = data.Scan0;
            int length = width * height;
            int[] pattern = new int[length];
            Marshal.Copy(ptr, pattern, 0, length);
            patternImage.UnlockBits(data);

            for (int i = 0; i < length; i++)
            {
                // Combines the pattern's alpha with the fill's RGB: a pixel with alpha 0x80 and a
                // fill of 0x102030 becomes 0x80102030.
                pattern[i] = (pattern[i] & alphaMask) | fill;
            }

            data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image.PixelFormat);
            ptr = data.Scan0;
            Marshal.Copy(pattern, 0, ptr, length);

            image.UnlockBits(data);
        }

        /// <summary>
        /// Maps a HatchPattern onto a GDI+ HatchStyle. Any value with no case here keeps the
        /// SmallConfetti starting value.
        /// </summary>
        internal static HatchStyle PatternToHatchStyle(HatchPattern hp)
        {
            HatchStyle hs = HatchStyle.SmallConfetti;
            switch (hp)
            {
                case HatchPattern.Percent25:
                    hs = HatchStyle.Percent25;
                    break;
                case HatchPattern.Percent50:
                    hs = HatchStyle.Percent50;
                    break;
                case HatchPattern.Percent70:
                    hs = HatchStyle.Percent70;
                    break;
                case HatchPattern.ForwardDiagonal:
                    hs = HatchStyle.LightDownwardDiagonal;
                    break;
                case HatchPattern.BackwardDiagonal:
                    hs = HatchStyle.LightUpwardDiagonal;
                    break;
                case HatchPattern.DiagonalCross:
                    hs = HatchStyle.DiagonalCross;
                    break;
                case HatchPattern.Vertical:
                    hs = HatchStyle.LightVertical;
                    break;
                case HatchPattern.Horizontal:
                    hs = HatchStyle.LightHorizontal;
                    break;
                case HatchPattern.NarrowVertical:
                    hs = HatchStyle.NarrowVertical;
                    break;
                case HatchPattern.NarrowHorizontal:
                    hs = HatchStyle.NarrowHorizontal;
                    break;
                case HatchPattern.Confetti:
                    hs = HatchStyle.LargeConfetti;
                    break;
                case HatchPattern.ZigZag:
                    hs = HatchStyle.ZigZag;
                    break;
            }
            return hs;
        }

        #endregion

        #region Duration formats

        /// <summary>
        /// Letters that the mask parser looks for, in processing order. DurationToString subtracts
        /// what each unit takes before handling the next letter, so letters for larger units must
        /// come earlier for a value to be split from the top down.
        /// </summary>
        internal static string DurationFormatChars = "Mwdhms";

        /// <summary>
        /// Renders value, a count of minutes, into mask. It also returns editMask, where each unit
        /// run is replaced by 9s of the rendered width, and fills parts with each run's position in
        /// the mask. With HoursPerDay 8 and a mask holding a two-letter day run, a space and a
        /// two-letter hour run, 600 minutes gives 1 day and 2 hours, the text "01 02" and the edit
        /// mask "99 99".
        /// </summary>
        internal static string DurationToString(Schedule schedule, double value, string mask, out string editMask, Dictionary<char, EditPart> parts)
        {
            editMask = mask;
            string localized = mask;
            // parts belongs to the caller and is reused, so it is cleared before refilling. A unit
            // that does not appear in mask gets no entry.
            parts.Clear();

            string formatChars = DurationFormatChars;
            for (int i = 0; i < formatChars.Length; i++)
            {
                char c = formatChars[i];
                // A unit run must be bounded on the left by the string start or a non-word
                // character, and on the right by a non-word character or the end, so a letter
                // inside a word is ignored. Leading underscores are part of the run and ask for
                // space padding instead of zeros.
                string pattern = "(^|\\W)(_*" + c.ToString() + "+)(\\W|\\z)";
                Match m = Regex.Match(mask, pattern);
                // m.Length > 0 serves as the success test, because any match contains at least one
                // unit letter.
                if (m.Length > 0)
                {
                    int v = 0;
                    double taken = 0;
                    // Each case truncates to whole units. taken is the exact number of minutes
                    // those units cover, and it is removed from value before the next, smaller
                    // unit is read.
                    switch (c)
                    {
                        case Schedule.DurationFomatChar_Month:
                            v = (int)(value / (schedule.HoursPerDay * schedule.DaysPerMonth * 60));
                            taken = v * schedule.HoursPerDay * schedule.DaysPerMonth * 60;
                            break;
                        case Schedule.DurationFomatChar_Week:
                            v = (int)(value / (schedule.HoursPerWeek * 60));
                            taken = v * schedule.HoursPerWeek * 60;
                            break;
                        case Schedule.DurationFomatChar_Day:
                            v = (int)(value / (schedule.HoursPerDay * 60));
                            taken = v * schedule.HoursPerDay * 60;
                            break;
                        case Schedule.DurationFomatChar_Hour:
                            v = (int)(value / 60);
                            taken = v * 60;
                            break;
                        case Schedule.DurationFomatChar_Minute:
                            v = (int)(value);
                            taken = v;
                            break;
                        case Schedule.DurationFomatChar_Second:
                            // Seconds are read from the fractional minutes that remain: 0.5
                            // minutes gives 30.
                            v = (int)(value * 60);
                            taken = v;
                            break;
                    }
                    // value keeps only the remainder. A mask without a larger unit therefore folds
                    // those minutes into the smaller one: 600 minutes under a mask with only an
                    // hour run shows 10.
                    value -= taken;
                    Group g = m.Groups[2];
                    // A run that starts with an underscore is padded with spaces to the run's
                    // length, and any other run with zeros: 5 under a two-character underscore run
                    // gives " 5". Values wider than the run are not cut, so 123 under a two-letter
                    // run stays "123" and lengthens the text.
                    string sValue = (g.Value[0] == '_') ? v.ToString().PadLeft(g.Length) : v.ToString("D" + g.Length.ToString());
                    // Replaces every matching run in the text built so far. The other letters'
                    // patterns cannot match digits, so earlier substitutions are left alone.
                    localized = Regex.Replace(localized, pattern, delegate(Match match)
                    {
                        return match.Groups[1].Value + sValue + match.Groups[3].Value;
                    });
                    editMask = Regex.Replace(editMask, pattern, delegate(Match match)
                    {
                        // Each digit position becomes a 9, using the rendered width, so a value
                        // wider than its run also widens the edit field.
                        return match.Groups[1].Value + new string('9', sValue.Length) + match.Groups[3].Value;
                    });
                    // Start is the run's index in the original mask, not in the rendered text;
                    // DurationFromString corrects for any growth using the length difference
                    // between text and mask. If a letter appears in more than one run, only the
                    // first run's position is stored.
                    parts[c] = new EditPart() { Start = g.Index, Length = g.Length };
                }
            }

            return localized;
        }

        /// <summary>
        /// Reverses DurationToString: it reads each recorded run from the edited text, converts it
        /// to minutes and sums the results. Any extra length in value over mask is credited to the
        /// run that starts at index 0, and every other run is shifted right by that amount. With a
        /// day run at index 0 and the text "123 04", the day run reads "123" and the hour run reads
        /// "04".
        /// </summary>
        internal static double DurationFromString(Schedule schedule, string value, Dictionary<char, EditPart> parts, string mask)
        {
            double duration = 0;
            int addLength = value.Length - mask.Length;

            string formatChars = DurationFormatChars;
            for (int i = 0; i < formatChars.Length; i++)
            {
                char c = formatChars[i];
                EditPart ep;
                if (parts.TryGetValue(c, out ep))
                {
                    int v;
                    // A run that does not parse as an int, such as one left blank, adds nothing
                    // instead of failing the whole conversion. int.TryParse accepts leading and
                    // trailing spaces, so space-padded runs read back as numbers.
                    if (int.TryParse((ep.Start == 0) ? value.Substring(ep.Start, ep.Length + addLength) : value.Substring(ep.Start + addLength, ep.Length), out v))
                    {
                        switch (c)
                        {
                            case Schedule.DurationFomatChar_Month:
                                // The factors mirror those in DurationToString and
                                // ConvertDuration, so a unit count turns into the same number of
                                // minutes it was rendered from.
                                duration += v * schedule.HoursPerDay * schedule.DaysPerMonth * 60;
                                break;
                            case Schedule.DurationFomatChar_Week:
                                duration += v * schedule.HoursPerWeek * 60;
                                break;
                            case Schedule.DurationFomatChar_Day:
                                duration += v * schedule.HoursPerDay * 60;
                                break;
                            case Schedule.DurationFomatChar_Hour:
                                duration += v * 60;
                                break;
                            case Schedule.DurationFomatChar_Minute:
                                duration += v;
                                break;
                            case Schedule.DurationFomatChar_Second:
                                // Seconds are divided by 60 to give fractional minutes; the float
                                // literal makes this a floating-point division, so 30 gives 0.5
                                // rather than 0.
                                duration += v / 60.0f;
                                break;
                        }
                    }
                }
            }
            return duration;
        }

        /// <summary>
        /// Returns the localized name for the five units that have a case; any other value gives an
        /// empty string.
        /// </summary>
        internal static string DurationUnitsToString(DurationUnits units)
        {
            switch (units)
            {
                case DurationUnits.Days:
                    return Strings.GanttView.Duration_Days;
                case DurationUnits.Hours:
                    return Strings.GanttView.Duration_Hours;
                case DurationUnits.Minutes:
                    return Strings.GanttView.Duration_Minutes;
                case DurationUnits.Months:
                    return Strings.GanttView.Duration_Months;
                case DurationUnits.Weeks:
                    return Strings.GanttView.Duration_Weeks;
            }
            return string.Empty;
        }
        #endregion

        #region Format percent

        /// <summary>
        /// Multiplies by 100 here and quotes the percent sign so the format treats it as a literal
        /// and does not scale the value a second time. The #0 part rounds to a whole number, so
        /// 0.257 gives "26%" and 0 gives "0%".
        /// </summary>
        internal static string FormatPercent(double value, CultureInfo ci)
        {
            return (value * 100).ToString("#0'%'", ci);
        }
        #endregion

        #region Format Date/Time

        /// <summary>
        /// Counts how many times the character at i repeats in a row, stopping at len: in "nnn d"
        /// at index 0 it returns 3. The result is always at least 1.
        /// </summary>
        private static int GetCharCount(string format, int i, int len)
        {
            int j = 1;
            char c = format[i];
            while (((i + j) < len) && ((format[i + j]) == c))
            {
                j++;
            }
            return j;
        }

        /// <summary>
        /// Reads an optional item list that follows a run of count format characters at i. If the
        /// next character is Strings.CustomItemStart, the items are split on
        /// Strings.CustomItemSeparator up to Strings.CustomItemEnd, and the v-th item, counting
        /// from 1, is returned. count is then widened to cover the run plus the whole list, so the
        /// caller skips past it.
        /// </summary>
        private static string GetCustomItem(int v, string format, int i, ref int count)
        {
            int c = i + count;
            int fLen = format.Length;
            string s = null;
            // A run that ends the format string, or one not followed by the start marker, has no
            // list. null then tells the caller to use its built-in output, and count is left
            // unchanged.
            if (c < fLen)
            {
                if (format[c] != Strings.CustomItemStart)
                {
                    return null;
                }
                else
                {
                    c++;
                    // s starts as empty rather than null, so a list with fewer than v items yields
                    // an empty string and the caller prints nothing for that value instead of the
                    // default.
                    s = string.Empty;
                    int cnt = 1;
                    int ei = c;
                    while (c < fLen)
                    {
                        char ch = format[c];
                        c++;
                        if (ch == Strings.CustomItemSeparator || ch == Strings.CustomItemEnd)
                        {
                            if (cnt == v)
                            {
                                // c has already moved past the marker, hence the minus 1. For the
                                // items a and bb with v equal to 2, ei points at the first b and
                                // the substring is "bb".
                                s = format.Substring(ei, c - ei - 1);
                            }
                            if (ch == Strings.CustomItemEnd)
                            {
                                break;
                            }
                            else
                            {
                                ei = c;
                                cnt++;
                            }
                        }
                    }
                    // The count runs from i through the end marker, or to the end of format if no
                    // end marker comes, so FormatDateTime resumes right after the list.
                    count = (c - i);
                }
            }
            return s;
        }

        /// <summary>
        /// Shifts v's year into fiscal-year terms for the standard .NET formats that FormatDateTime
        /// hands on. With April as the first month, June moves to the next year when
        /// useStartingYear is false and stays put when it is true. February stays put when
        /// useStartingYear is false and moves back a year when it is true.
        /// </summary>
        private static DateTime UpdateForFY(DateTime v, FirstMonthOfFY firstMonth, bool useStartingYear)
        {
            if (firstMonth == FirstMonthOfFY.January)
            {
                return v;
            }

            int m = v.Month,
                d = v.Day;

            // February 29 is returned unshifted in either mode: the year before or after a leap
            // year is never a leap year, and the constructor below would throw for that day.
            if ((m < (int)firstMonth && !useStartingYear) || (!useStartingYear && m == 2 && d == 29) ||
                (m >= (int)firstMonth && useStartingYear) || (useStartingYear && m == 2 && d == 29))
            {
                return v;
            }

            // The date is rebuilt from its parts, so milliseconds are dropped and the Kind becomes
            // Unspecified.
            return new DateTime(useStartingYear ? v.Year - 1 : v.Year + 1,
                m, d, v.Hour, v.Minute, v.Second);
        }

        /// <summary>
        /// Turns a zero-based month position within fiscal year y into the first day of that
        /// calendar month. The position is offset by firstMonth and wraps past 12 into the next
        /// year. That year is used as is with useStartingYear, or one less otherwise. With April as
        /// the first month, position 9 lands on January of y + 1 when useStartingYear is true, or
        /// of y when it is false.
        /// </summary>
        internal static DateTime PosToDate(int y, int m, FirstMonthOfFY firstMonth, bool useStartingYear)
        {
            if (firstMonth == FirstMonthOfFY.January)
            {
                // With a January first month, positions line up with calendar months, so position
                // 0 is January of y whatever useStartingYear says.
                return new DateTime(y, m + 1, 1);
            }

            m += (int)firstMonth;
            if (m > 12)
            {
                y++;
                m -= 12;
            }
            return new DateTime(useStartingYear ? y : y - 1, m, 1);
        }

        /// <summary>
        /// Gives the day count of the month that PosToDate maps the same position to, using the
        /// same offset, wrap and year choice, so the two methods must stay in step. With April and
        /// useStartingYear false, position 10 is February of y, which has 29 days in a leap year.
        /// </summary>
        internal static int DaysInMonth(int y, int m, FirstMonthOfFY firstMonth, bool useStartingYear)
        {
            if (firstMonth == FirstMonthOfFY.January)
            {
                return DateTime.DaysInMonth(y, m + 1);
            }

            m += (int)firstMonth;
            if (m > 12)
            {
                y++;
                m -= 12;
            }
            return DateTime.DaysInMonth(useStartingYear ? y : y - 1, m);
        }

        /// <summary>
        /// Gives the fiscal year label for v by the same rule as UpdateForFY, without the February
        /// 29 exception. With April as the first month, a February date belongs to year - 1 when
        /// years are labeled by their start and keeps its year otherwise; a June date keeps its
        /// year or gets year + 1.
        /// </summary>
        internal static int GetYear(DateTime v, FirstMonthOfFY firstMonth, bool useStartingYear)
        {
            int y = v.Year;

            if (firstMonth == FirstMonthOfFY.January)
            {
                return y;
            }

            int m = v.Month;

            if ((m < (int)firstMonth && !useStartingYear) || (m >= (int)firstMonth && useStartingYear))
            {
                return y;
            }
            return useStartingYear ? v.Year - 1 : v.Year + 1;
        }

        /// <summary>
        /// Returns 0 for the first six months counted from firstMonth and 1 for the rest. Months
        /// before firstMonth are moved 12 ahead so the difference is never negative: with April,
        /// February gives (14 - 4) / 6 = 1.
        /// </summary>
        internal static int GetHalfOfYear(DateTime v, FirstMonthOfFY firstMonth)
        {
            int m = v.Month;

            int fm = (int)firstMonth;
            if (m < fm)
            {
                m += 12;
            }
            return (m - fm) / 6;
        }

        /// <summary>
        /// Works the same way in steps of three and gives 0 to 3. With April, February gives (14 -
        /// 4) / 3 = 3 and June gives (6 - 4) / 3 = 0.
        /// </summary>
        internal static int GetQuarter(DateTime v, FirstMonthOfFY firstMonth)
        {
            int m = v.Month;

            int fm = (int)firstMonth;
            if (m < fm)
            {
                m += 12;
            }
            return (m - fm) / 3;
        }

        /// <summary>
        /// Computes the week number through Cal, whose GetDayOfYear counts from the fiscal first
        /// month, so the base week calculation, which calls that virtual method, restarts at the
        /// fiscal year. The first weekday and week rule come from the caller's culture.
        /// </summary>
        private static int GetWeekOfYear(DateTime date, int firstDayOfWeek, FirstMonthOfFY firstMonth, CalendarWeekRule calendarWeekRule)
        {
            Cal c = new Cal(firstMonth);
            int week = c.GetWeekOfYear(date.Date, calendarWeekRule, (DayOfWeek)firstDayOfWeek);

            // we suppose that there is no the week of year 54
            if (week > 52)
            {
                // great care must be taken here
                if (c.GetWeekOfYear(date.Date.AddDays(7), calendarWeekRule, (DayOfWeek)firstDayOfWeek) == 2)
                {
                    // A week past 52 is reported as week 1 only when the date a week later falls
                    // in week 2, meaning the short trailing week belongs to the next numbering.
                    // Otherwise the high number is kept.
                    week = 1;
                }
            }
            return week;
        }

        /// <summary>
        /// Formats with January as the first month, so none of the fiscal shifting takes effect.
        /// </summary>
        internal static string FormatDateTime(DateTime v, string format, CultureInfo ci)
        {
            return FormatDateTime(v, format, ci, FirstMonthOfFY.January, true);
        }
        
        /// <summary>
        /// Walks format one token at a time and appends the result to r. Runs of the pattern
        /// letters defined in Strings become date parts, text inside Strings.Quote or Strings.Apos
        /// pairs is copied literally, Strings.Escape copies the next character, and any other
        /// character is copied as is. Year, quarter, half and week number follow the fiscal
        /// settings, while month, day and weekday names stay calendar-based.
        /// </summary>
        internal static string FormatDateTime(DateTime v, string format, CultureInfo ci, FirstMonthOfFY firstMonth, bool useStartingYear)
        {
            StringBuilder r = new StringBuilder();
            DateTimeFormatInfo dfi = ci.DateTimeFormat;
            int len = format.Length;

            // q and apos mark that the walk is inside a quoted literal. While one is set,
            // characters are copied until the same quote character closes it, and the closing
            // quote itself is dropped.
            bool q = false,
                 apos = false;
            int ys, i = 0;

            while (i < len)
            {
                char c = format[i];

                if (q)
                {
                    if (c != Strings.Quote)
                    {
                        r.Append(c);
                    }
                    else
                    {
                        q = false;
                    }
                    i++;
                }
                else if (apos)
                {
                    if (c != Strings.Apos)
                    {
                        r.Append(c);
                    }
                    else
                    {
                        apos = false;
                    }
                    i++;
                }
                else
                {
                    // count defaults to 1, so single-character tokens and literal characters
                    // advance by one. Handlers for repeated letters overwrite it with the run
                    // length, which GetCustomItem may widen further.
                    int count = 1;
                    string val = null;

                    switch (c)
                    {
                        case Strings.Seconds:
                            // Treats the next character as a standard .NET single-letter format
                            // and applies it to the fiscal-shifted date; a following d, for
                            // example, gives the culture's short date pattern. Both characters are
                            // passed over, because i was already advanced here and count adds one
                            // more. If nothing follows, nothing is appended.
                            i++;
                            if (i < len)
                            {
                                DateTime dt = UpdateForFY(v, firstMonth, useStartingYear);
                                r.Append(dt.ToString(format.Substring(i, 1), dfi));
                            }
                            break;
                        case Strings.Year:
                            count = GetCharCount(format, i, len);
                            ys = GetYear(v, firstMonth, useStartingYear);
                            // Two letters print the year modulo 100 and three letters modulo 1000,
                            // zero-padded; one letter, or four or more, print at least four
                            // digits. The year is GetYear's fiscal label, not v.Year.
                            if (count == 2)
                            {
                                r.Append((ys % 100).ToString("00", ci));
                            }
                            else if (count == 3)
                            {
                                r.Append((ys % 1000).ToString("000", ci));
                            }
                            else
                            {
                                r.Append(ys.ToString("0000", ci));
                            }
                            break;
                        case Strings.HalfOfYear:
                            count = GetCharCount(format, i, len);
                            // The half is shown 1-based, so GetHalfOfYear's 0 or 1 prints as 1 or
                            // 2. A single letter followed by an item list uses that number to pick
                            // the list entry; longer runs never look for a list.
                            int hif = GetHalfOfYear(v, firstMonth) + 1;
                            if (count == 1)
                            {
                                // GetCustomItem may widen count to include the list, so the
                                // advance after the switch skips it.
                                val = GetCustomItem(hif, format, i, ref count);
                            }
                            if (val != null)
                            {
                                r.Append(val);
                            }
                            else
                            {
                                r.Append(hif);
                            }
                            break;
                        case Strings.Quarter:
                            count = GetCharCount(format, i, len);
                            // The quarter is shown 1-based, as 1 to 4, and picks the matching item
                            // when a single letter is followed by a list.
                            int qif = GetQuarter(v, firstMonth) + 1;
                            if (count == 1)
                            {
                                val = GetCustomItem(qif, format, i, ref count);
                            }
                            if (val != null)
                            {
                                r.Append(val);
                            }
                            else
                            {
                                r.Append(qif);
                            }
                            break;
                        case Strings.Month:
                            count = GetCharCount(format, i, len);
                            // One letter prints the month number unpadded, and two or more pad it
                            // to two digits. The calendar month is used even when a fiscal first
                            // month is set.
                            r.Append(v.Month.ToString(count == 1 ? "0" : "00", ci));
                            break;
                        case Strings.MonthName:
                            count = GetCharCount(format, i, len);
                            int m = v.Month;
                            // A single letter may take a list indexed by the month, 1 to 12, and
                            // without one prints the first letter of the full month name. Three
                            // letters give the abbreviated name and any other count the full name,
                            // so two letters print the full name too.
                            if (count == 1)
                            {
                                val = GetCustomItem(m, format, i, ref count);
                            }
                            if (val != null)
                            {
                                r.Append(val);
                            }
                            else if (count == 1)
                            {
                                // Appending with start 0 and length 1 copies only the first
                                // character of the name.
                                r.Append(dfi.GetMonthName(m), 0, 1);
                            }
                            else if (count == 3)
                            {
                                r.Append(dfi.GetAbbreviatedMonthName(m));
                            }
                            else
                            {
                                r.Append(dfi.GetMonthName(m));
                            }
                            break;
                        case Strings.TierName:
                            count = GetCharCount(format, i, len);
                            if (count == 1)
                            {
                                int tier = v.Day;
                                // Splits the month into thirds by day: days 1 to 10 give 1, 11 to
                                // 20 give 2, and 21 onward, including 31, give 3. This token
                                // prints only through an item list; without one, or with a run
                                // longer than one letter, nothing is appended.
                                tier = (tier <= 10) ? 1 : (tier <= 20) ? 2 : 3;
                                val = GetCustomItem(tier, format, i, ref count);
                                if (val != null)
                                {
                                    r.Append(val);
                                }
                            }
                            break;
                        case Strings.WeekNumber:
                            count = GetCharCount(format, i, len);
                            // Uses the culture's first weekday and week rule with the fiscal Cal,
                            // padded to two digits for runs of two or more letters.
                            int w = GetWeekOfYear(v, (int)dfi.FirstDayOfWeek, firstMonth, dfi.CalendarWeekRule);
                            r.Append(w.ToString(count == 1 ? "0" : "00", ci));
                            break;
                        case Strings.Day:
                            count = GetCharCount(format, i, len);
                            r.Append(v.Day.ToString(count == 1 ? "0" : "00", ci));
                            break;
                        case Strings.DayOfYear:
                            count = GetCharCount(format, i, len);
                            // Day of year is calendar-based. One letter prints it unpadded and two
                            // or more pad it to three digits, so day 5 prints as 005.
                            r.Append(v.DayOfYear.ToString(count == 1 ? "0" : "000", ci));
                            break;
                        case Strings.WeekDay:
                            count = GetCharCount(format, i, len);
                            // Weekdays count from 1 for Sunday, which fits a seven-item list that
                            // starts with Sunday; dw - 1 below turns the number back into a
                            // DayOfWeek.
                            int dw = ((int)v.DayOfWeek) + 1;
                            if (count == 1)
                            {
                                val = GetCustomItem(dw, format, i, ref count);
                            }
                            if (val != null)
                            {
                                r.Append(val);
                            }
                            else
                            {
                                DayOfWeek day = (DayOfWeek)(dw - 1);
                                // Without a list, one letter prints a single character of the full
                                // day name, two the shortest name, three the abbreviated name, and
                                // more the full name.
                                if (count == 1)
                                {
                                    // For culture names ending in cn, ignoring case, the single
                                    // character is taken at offset 2 of the full day name instead
                                    // of the first, which skips its first two characters.
                                    int offset = ci.Name.EndsWith("cn", true, ci) ? 2 : 0;
                                    r.Append(dfi.GetDayName(day), offset, 1);
                                }
                                else if (count == 2)
                                {
                                    r.Append(dfi.GetShortestDayName(day));
                                }
                                else if (count == 3)
                                {
                                    r.Append(dfi.GetAbbreviatedDayName(day));
                                }
                                else
                                {
                                    r.Append(dfi.GetDayName(day));
                                }
                            }
                            break;
                        case Strings.Hour12:
                            count = GetCharCount(format, i, len);
                            // Converts to a 12-hour clock where hours 0 and 12 both print as 12
                            // and hour 13 prints as 1.
                            int h = v.Hour % 12;
                            if (h == 0)
                            {
                                h = 12;
                            }
                            r.Append(h.ToString(count == 1 ? "0" : "00", ci));
                            break;
                        case Strings.Hour24:
                            count = GetCharCount(format, i, len);
                            r.Append(v.Hour.ToString(count == 1 ? "0" : "00", ci));
                            break;
                        case Strings.Minute:
                            count = GetCharCount(format, i, len);
                            r.Append(v.Minute.ToString(count == 1 ? "0" : "00", ci));
                            break;
                        case Strings.AmPm:
                            count = GetCharCount(format, i, len);
                            // n is 1 before noon and 2 from noon on, and it picks the first or
                            // second entry of an item list. Without a list the culture's
                            // designator is printed, cut to its first character for a single
                            // letter.
                            int n = (v.Hour < 12 ? 1 : 2);
                            if (count == 1)
                            {
                                val = GetCustomItem(n, format, i, ref count);
                            }
                            if (val != null)
                            {
                                r.Append(val);
                            }
                            else
                            {
                                val = (n == 1) ? dfi.AMDesignator : dfi.PMDesignator;
                                if (count == 1)
                                {
                                    r.Append(val, 0, 1);
                                }
                                else
                                {
                                    r.Append(val);
                                }
                            }
                            break;
                        case Strings.Time:
                            // Both separators come from the culture, so a pattern written with
                            // these markers follows the regional setting.
                            r.Append(dfi.TimeSeparator);
                            break;
                        case Strings.Date:
                            r.Append(dfi.DateSeparator);
                            break;
                        case Strings.Quote:
                            // The opening quote is not printed; it only switches on literal
                            // copying for the characters that follow.
                            q = true;
                            break;
                        case Strings.Apos:
                            apos = true;
                            break;
                        case Strings.Escape:
                            // Skips the escape character and copies the one after it verbatim; a
                            // trailing escape prints nothing. i then moves past both.
                            i++;
                            if (i < len)
                            {
                                r.Append(format[i]);
                            }
                            break;
                        default:
                            r.Append(c);
                            break;
                    }
                    // Advances past the whole token, including any item list that GetCustomItem
                    // folded into count.
                    i += count;
                }
            }
            return r.ToString();
        }

        /// <summary>
        /// Returns the candidate label formats for a timescale unit in the culture's language: the
        /// ko, zh or ja prefix of the culture name picks a branch, and every other culture gets the
        /// last one. Within each unit the four lists have the same length and are read by position,
        /// because LocalizeFormat finds a format's index in the en-US list and takes the same index
        /// here. An entry added, removed or moved in one list must be mirrored in all four.
        /// </summary>
        static internal List<string> GetFormat(TimescaleUnits timescaleUnits, CultureInfo ci)
        {
            List<string> result = new List<string>();
            string uiCultureName = ci.Name;
            // Names such as ko-KR, zh-CN, zh-TW and ja-JP reach their branch by prefix, so every
            // region of a language shares one list.
            if (uiCultureName.StartsWith("ko"))
            {
                // Korean list. Its Days and Weeks cases each hold 28 entries and ThirdsOfMonths
                // holds 16, the same as the other branches.
                switch (timescaleUnits)
                {
                    case TimescaleUnits.Minutes:
                        result.Add("tt a:ii");
                        result.Add("uu:ii");
                        result.Add("i");
                        break;
                    case TimescaleUnits.Hours:
                        result.Add("www nnn d, tt a");
                        result.Add("nnn d, tt a");
                        result.Add("m/d tt a");
                        result.Add("tt a:ii");
                        result.Add("tt a");
                        result.Add("a");
                        result.Add("uu:ii");
                        result.Add("uu");
                        break;
                    case TimescaleUnits.Days:
                        result.Add("www nnn d, \\'yy");
                        result.Add("www nnnn d");
                        result.Add("www nnn d");
                        result.Add("www n d");
                        result.Add("ww n d");
                        result.Add("w n d");
                        result.Add("www m/d");
                        result.Add("ww m/d");
                        result.Add("w m/d");
                        result.Add("www d");
                        result.Add("ww d");
                        result.Add("w d");
                        result.Add("wd");
                        result.Add("nnn d, \\'yy");
                        result.Add("nnn d");
                        result.Add("n d");
                        result.Add("wwww");
                        result.Add("www");
                        result.Add("ww");
                        result.Add("w");
                        result.Add("m/d/yy");
                        result.Add("sd");
                        result.Add("www m/d/yy");
                        result.Add("m/d");
                        result.Add("d'일'");
                        result.Add("yyyy'년' b");
                        result.Add("b \\'yy");
                        result.Add("b");
                        break;
                    case TimescaleUnits.Weeks:
                        result.Add("nnnn d, yyyy");
                        result.Add("nnn d, \\'yy");
                        result.Add("nnnn d'일'");
                        result.Add("nnn d");
                        result.Add("n d");
                        result.Add("m/d/yy");
                        result.Add("sd");
                        result.Add("m/d");
                        result.Add("d'일'");
                        result.Add("www d");
                        result.Add("www m/d/yy");
                        result.Add("www nnnn d, \\'yy");
                        result.Add("www nnn d, \\'yy");
                        result.Add("www nnnn d");
                        result.Add("www nnn d");
                        result.Add("ww nnn d");
                        result.Add("w nnn d");
                        result.Add("www n d");
                        result.Add("ww n d");
                        result.Add("w n d");
                        result.Add("www m/d");
                        result.Add("ww m/d");
                        result.Add("w m/d");
                        result.Add("yyyy k");
                        result.Add("\\'yy k");
                        result.Add("k");
                        result.Add("www k");
                        result.Add("w{1,2,3,4,5,6,7} k");
                        break;
                    case TimescaleUnits.ThirdsOfMonths:
                        result.Add("d'일'");
                        result.Add("e{B,M,E}");
                        result.Add("e{시작,중간,끝}");
                        result.Add("m/d");
                        result.Add("m/e{B,M,E}");
                        result.Add("nnnn e{시작,중간,끝}");
                        result.Add("nnn d");
                        result.Add("nnn e{B,M,E}");
                        result.Add("nnnn d");
                        result.Add("m/d/yy");
                        result.Add("sd");
                        result.Add("m/e{B,M,E}/yy");
                        result.Add("nnn d, \\'yy");
                        result.Add("nnn e{B,M,E}, \\'yy");
                        result.Add("nnnn d, yyyy");
                        result.Add("yyyy'년' nnnn e{시작,중간,끝}");
                        break;
                    case TimescaleUnits.Months:
                        result.Add("nnnn yyyy");
                        result.Add("nnn \\'yy");
                        result.Add("nnnn");
                        result.Add("nnn");
                        result.Add("n");
                        result.Add("m");
                        result.Add("m \\'yy");
                        result.Add("m/yy");
                        break;
                    case TimescaleUnits.Quarters:
                        result.Add("'올' q{1,2,3,4} '분기'");
                        result.Add("yyyy'년 올' q{1,2,3,4} '분기'");
                        result.Add("'Qtr' q");
                        result.Add("'Q'q \\'yy");
                        result.Add("'Q'q");
                        result.Add("q");
                        result.Add("q'Q'yy");
                        break;
                    case TimescaleUnits.HalfYears:
                        result.Add("'년' h{상,하}'반기'");
                        result.Add("yyyy'년' h{상,하}'반기'");
                        result.Add("h{상,하}'반기'");
                        result.Add("'H'h \\'yy");
                        result.Add("'H'h");
                        result.Add("h");
                        result.Add("h'H'yy");
                        break;
                    case TimescaleUnits.Years:
                        result.Add("yyyy");
                        result.Add("\\'yy");
                        result.Add("yy");
                        result.Add("sy");
                        break;
                }
            }
            else if (uiCultureName.StartsWith("zh"))
            {
                // Chinese list, which serves both zh regions; its entries sit at the same
                // positions as the default list's.
                switch (timescaleUnits)
                {
                    case TimescaleUnits.Minutes:
                        result.Add("tt a:ii");
                        result.Add("uu:ii");
                        result.Add("i");
                        break;
                    case TimescaleUnits.Hours:
                        result.Add("www nnn d, tt a");
                        result.Add("nnn d, tt a");
                        result.Add("m/d tt a");
                        result.Add("tt a:ii");
                        result.Add("tt a");
                        result.Add("a");
                        result.Add("uu:ii");
                        result.Add("uu");
                        break;
                    case TimescaleUnits.Days:
                        result.Add("www nnn d, \\'yy");
                        result.Add("www nnnn d");
                        result.Add("www nnn d");
                        result.Add("www n d");
                        result.Add("ww n d");
                        result.Add("w n d");
                        result.Add("www m/d");
                        result.Add("ww m/d");
                        result.Add("w m/d");
                        result.Add("www d");
                        result.Add("ww d");
                        result.Add("w d");
                        result.Add("wd");
                        result.Add("nnn d, \\'yy");
                        result.Add("nnn d");
                        result.Add("n d");
                        result.Add("wwww");
                        result.Add("www");
                        result.Add("ww");
                        result.Add("w");
                        result.Add("m/d/yy");
                        result.Add("sd");
                        result.Add("www m/d/yy");
                        result.Add("m/d");
                        result.Add("d'日'");
                        result.Add("b yyyy");
                        result.Add("b \\'yy");
                        result.Add("b");
                        break;
                    case TimescaleUnits.Weeks:
                        result.Add("nnnn d, yyyy");
                        result.Add("nnn d, \\'yy");
                        result.Add("nnnn d'일'");
                        result.Add("nnn d");
                        result.Add("n d");
                        result.Add("m/d/yy");
                        result.Add("sd");
                        result.Add("m/d");
                        result.Add("d'日'");
                        result.Add("www d");
                        result.Add("www m/d/yy");
                        result.Add("www nnnn d, \\'yy");
                        result.Add("www nnn d, \\'yy");
                        result.Add("www nnnn d");
                        result.Add("www nnn d");
                        result.Add("ww nnn d");
                        result.Add("w nnn d");
                        result.Add("www n d");
                        result.Add("ww n d");
                        result.Add("w n d");
                        result.Add("www m/d");
                        result.Add("ww m/d");
                        result.Add("w m/d");
                        result.Add("yyyy k");
                        result.Add("\\'yy k");
                        result.Add("k");
                        result.Add("www k");
                        result.Add("w{1,2,3,4,5,6,7} k");
                        break;
                    case TimescaleUnits.ThirdsOfMonths:
                        result.Add("d'日'");
                        result.Add("e{B,M,E}");
                        result.Add("e{上旬,中旬,下旬}");
                        result.Add("m/d");
                        result.Add("m/e{B,M,E}");
                        result.Add("nnnne{上旬,中旬,下旬}");
                        result.Add("nnn d");
                        result.Add("nnn e{B,M,E}");
                        result.Add("nnnn d");
                        result.Add("m/d/yy");
                        result.Add("sd");
                        result.Add("m/e{B,M,E}/yy");
                        result.Add("nnn d, \\'yy");
                        result.Add("nnn e{B,M,E}, \\'yy");
                        result.Add("nnnn d, yyyy");
                        result.Add("yyyy'年'nnnne{上旬,中旬,下旬}");
                        break;
                    case TimescaleUnits.Months:
                        result.Add("nnnn yyyy");
                        result.Add("nnn \\'yy");
                        result.Add("nnnn");
                        result.Add("nnn");
                        result.Add("n");
                        result.Add("m");
                        result.Add("m \\'yy");
                        result.Add("m/yy");
                        break;
                    case TimescaleUnits.Quarters:
                        result.Add("q{第一,第二,第三,第四}'季度'");
                        result.Add("yyyy'年'q{第一,第二,第三,第四}'季度'");
                        result.Add("'Qtr' q");
                        result.Add("'Q'q \\'yy");
                        result.Add("'Q'q");
                        result.Add("q");
                        result.Add("q'Q'yy");
                        break;
                    case TimescaleUnits.HalfYears:
                        result.Add("h{上,下}'半年'");
                        result.Add("yyyy'年'h{上,下}'半'");
                        result.Add("h{上,下}'半'");
                        result.Add("'H'h \\'yy");
                        result.Add("'H'h");
                        result.Add("h");
                        result.Add("h'H'yy");
                        break;
                    case TimescaleUnits.Years:
                        result.Add("yyyy");
                        result.Add("\\'yy");
                        result.Add("yy");
                        result.Add("sy");
                        break;
                }
            }
            else if (uiCultureName.StartsWith("ja"))
            {
                // Japanese list, position-matched to the default list like the others.
                switch (timescaleUnits)
                {
                    case TimescaleUnits.Minutes:
                        result.Add("a:ii tt");
                        result.Add("uu:ii");
                        result.Add("i");
                        break;
                    case TimescaleUnits.Hours:
                        result.Add("www nnn d, a tt");
                        result.Add("nnn d, a tt");
                        result.Add("m/d a tt");
                        result.Add("a:ii tt");
                        result.Add("a tt");
                        result.Add("a");
                        result.Add("uu:ii");
                        result.Add("uu");
                        break;
                    case TimescaleUnits.Days:
                        result.Add("www nnn d, \\'yy");
                        result.Add("nnnn d'日' (www)");
                        result.Add("www nnn d");
                        result.Add("www n d");
                        result.Add("ww n d");
                        result.Add("w n d");
                        result.Add("www m/d");
                        result.Add("ww m/d");
                        result.Add("w m/d");
                        result.Add("www d");
                        result.Add("ww d");
                        result.Add("w d");
                        result.Add("wd");
                        result.Add("nnn d, \\'yy");
                        result.Add("nnn d");
                        result.Add("n d");
                        result.Add("wwww");
                        result.Add("www");
                        result.Add("ww");
                        result.Add("w");
                        result.Add("m/d/yy");
                        result.Add("sd");
                        result.Add("www m/d/yy");
                        result.Add("m/d");
                        result.Add("d'日'");
                        result.Add("yyyy'年' '第'b'日'");
                        result.Add("b \\'yy");
                        result.Add("'第'b'日'");
                        break;
                    case TimescaleUnits.Weeks:
                        result.Add("nnnn d, yyyy");
                        result.Add("nnn d, \\'yy");
                        result.Add("nnnn d'日'");
                        result.Add("nnn d");
                        result.Add("n d");
                        result.Add("m/d/yy");
                        result.Add("sd");
                        result.Add("m/d");
                        result.Add("d'日'");
                        result.Add("www d");
                        result.Add("www m/d/yy");
                        result.Add("www nnnn d, \\'yy");
                        result.Add("www nnn d, \\'yy");
                        result.Add("www nnnn d");
                        result.Add("www nnn d");
                        result.Add("ww nnn d");
                        result.Add("w nnn d");
                        result.Add("www n d");
                        result.Add("ww n d");
                        result.Add("w n d");
                        result.Add("www m/d");
                        result.Add("ww m/d");
                        result.Add("w m/d");
                        result.Add("yyyy k");
                        result.Add("\\'yy k");
                        result.Add("'第'k'週'");
                        result.Add("www k");
                        result.Add("'第'k'週' w{1,2,3,4,5,6,7} '日'");
                        break;
                    case TimescaleUnits.ThirdsOfMonths:
                        result.Add("d'日'");
                        result.Add("e{B,M,E}");
                        result.Add("e{上旬,中旬,下旬}");
                        result.Add("m/d");
                        result.Add("m/e{B,M,E}");
                        result.Add("nnnn e{上旬,中旬,下旬}");
                        result.Add("nnn d");
                        result.Add("nnn e{B,M,E}");
                        result.Add("nnnn d");
                        result.Add("m/d/yy");
                        result.Add("sd");
                        result.Add("yy/m/e{B,M,E}");
                        result.Add("nnn d, \\'yy");
                        result.Add("nnn e{B,M,E}, \\'yy");
                        result.Add("nnnn d, yyyy");
                        result.Add("yyyy'年'nnnne{上旬,中旬,下旬}");
                        break;
                    case TimescaleUnits.Months:
                        result.Add("nnnn yyyy");
                        result.Add("nnn \\'yy");
                        result.Add("nnnn");
                        result.Add("nnn");
                        result.Add("n");
                        result.Add("m");
                        result.Add("m \\'yy");
                        result.Add("m/yy");
                        break;
                    case TimescaleUnits.Quarters:
                        result.Add("q{第1,第2,第3,第4}'四半期'");
                        result.Add("yyyy'年' q{第1,第2,第3,第4}'四半期'");
                        result.Add("'Qtr' q");
                        result.Add("'Q'q \\'yy");
                        result.Add("'Q'q");
                        result.Add("q");
                        result.Add("q'Q'yy");
                        break;
                    case TimescaleUnits.HalfYears:
                        result.Add("h{上,下}'半期'");
                        result.Add("yyyy'年' h{上,下}'期'");
                        result.Add("h{上,下}'期'");
                        result.Add("'H'h \\'yy");
                        result.Add("'H'h");
                        result.Add("h");
                        result.Add("h'H'yy");
                        break;
                    case TimescaleUnits.Years:
                        result.Add("yyyy");
                        result.Add("\\'yy");
                        result.Add("yy");
                        result.Add("sy");
                        break;
                }
            }
            else
            {
                // This list also answers for en-US, the culture LocalizeFormat indexes against, so
                // its order defines the positions that the other three branches must follow.
                switch (timescaleUnits)
                {
                    case TimescaleUnits.Minutes:
                        result.Add("a:ii tt");
                        result.Add("uu:ii");
                        result.Add("i");
                        break;
                    case TimescaleUnits.Hours:
                        result.Add("www nnn d, a tt");
                        result.Add("nnn d, a tt");
                        result.Add("m/d a tt");
                        result.Add("a:ii tt");
                        result.Add("a tt");
                        result.Add("a");
                        result.Add("uu:ii");
                        result.Add("uu");
                        break;
                    case TimescaleUnits.Days:
                        result.Add("www nnn d, \\'yy");
                        result.Add("www nnnn d");
                        result.Add("www nnn d");
                        result.Add("www n d");
                        result.Add("ww n d");
                        result.Add("w n d");
                        result.Add("www m/d");
                        result.Add("ww m/d");
                        result.Add("w m/d");
                        result.Add("www d");
                        result.Add("ww d");
                        result.Add("w d");
                        result.Add("wd");
                        result.Add("nnn d, \\'yy");
                        result.Add("nnn d");
                        result.Add("n d");
                        result.Add("wwww");
                        result.Add("www");
                        result.Add("ww");
                        result.Add("w");
                        result.Add("m/d/yy");
                        result.Add("sd");
                        result.Add("www m/d/yy");
                        result.Add("m/d");
                        result.Add("d");
                        result.Add("b yyyy");
                        result.Add("b \\'yy");
                        result.Add("b");
                        break;
                    case TimescaleUnits.Weeks:
                        result.Add("nnnn d, yyyy");
                        result.Add("nnn d, \\'yy");
                        result.Add("nnnn d");
                        result.Add("nnn d");
                        result.Add("n d");
                        result.Add("m/d/yy");
                        result.Add("sd");
                        result.Add("m/d");
                        result.Add("d");
                        result.Add("www d");
                        result.Add("www m/d/yy");
                        result.Add("www nnnn d, \\'yy");
                        result.Add("www nnn d, \\'yy");
                        result.Add("www nnnn d");
                        result.Add("www nnn d");
                        result.Add("ww nnn d");
                        result.Add("w nnn d");
                        result.Add("www n d");
                        result.Add("ww n d");
                        result.Add("w n d");
                        result.Add("www m/d");
                        result.Add("ww m/d");
                        result.Add("w m/d");
                        result.Add("yyyy k");
                        result.Add("\\'yy k");
                        result.Add("k");
                        result.Add("www k");
                        result.Add("w{1,2,3,4,5,6,7} k");
                        break;
                    case TimescaleUnits.ThirdsOfMonths:
                        result.Add("d");
                        result.Add("e{B,M,E}");
                        result.Add("e{Beginning,Middle,End}");
                        result.Add("m/d");
                        result.Add("m/e{B,M,E}");
                        result.Add("nnnn e{Beginning,Middle,End}");
                        result.Add("nnn d");
                        result.Add("nnn e{B,M,E}");
                        result.Add("nnnn d");
                        result.Add("m/d/yy");
                        result.Add("sd");
                        result.Add("m/e{B,M,E}/yy");
                        result.Add("nnn d, \\'yy");
                        result.Add("nnn e{B,M,E}, \\'yy");
                        result.Add("nnnn d, yyyy");
                        result.Add("nnnn e{Beginning,Middle,End} yyyy");
                        break;
                    case TimescaleUnits.Months:
                        result.Add("nnnn yyyy");
                        result.Add("nnn \\'yy");
                        result.Add("nnnn");
                        result.Add("nnn");
                        result.Add("n");
                        result.Add("m");
                        result.Add("m \\'yy");
                        result.Add("m/yy");
                        break;
                    case TimescaleUnits.Quarters:
                        result.Add("q{1st,2nd,3rd,4th} 'Quarter'");
                        result.Add("'Qtr' q, yyyy");
                        result.Add("'Qtr' q");
                        result.Add("'Q'q \\'yy");
                        result.Add("'Q'q");
                        result.Add("q");
                        result.Add("q'Q'yy");
                        break;
                    case TimescaleUnits.HalfYears:
                        result.Add("h{1st,2nd} 'Half'");
                        result.Add("'Half' h, yyyy");
                        result.Add("'Half' h");
                        result.Add("'H'h \\'yy");
                        result.Add("'H'h");
                        result.Add("h");
                        result.Add("h'H'yy");
                        break;
                    case TimescaleUnits.Years:
                        result.Add("yyyy");
                        result.Add("\\'yy");
                        result.Add("yy");
                        result.Add("sy");
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the twelve zoom presets for one tier, from index 0 (50-year units) down to index
        /// 11, the finest unit for that tier. Each preset holds a unit, a count and a format
        /// localized through LocalizeFormat, so every format used here must appear in the en-US
        /// list for its unit. A tier value with no case returns an array of nulls.
        /// </summary>
        internal static ZoomLevel[] GetZoomLevelFromTier(TierLayer tier, CultureInfo ci)
        {
            ZoomLevel[] zl = new ZoomLevel[12];
            string uiCultureName = ci.Name;
            switch (tier)
            {
                case TierLayer.Bottom:
                    // Index 0 is the same 50-year level on all three tiers. From index 1 on, the
                    // bottom tier uses finer units than the middle tier, and the middle tier finer
                    // than the top.
                    zl[0] = new ZoomLevel(TimescaleUnits.Years, 50, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    zl[1] = new ZoomLevel(TimescaleUnits.HalfYears, 1, LocalizeFormat(TimescaleUnits.HalfYears, "'H'h", ci));
                    zl[2] = new ZoomLevel(TimescaleUnits.Quarters, 1, LocalizeFormat(TimescaleUnits.Quarters, "'Qtr' q", ci));
                    zl[3] = new ZoomLevel(TimescaleUnits.Months, 1, LocalizeFormat(TimescaleUnits.Months, "n", ci));
                    zl[4] = new ZoomLevel(TimescaleUnits.Months, 1, LocalizeFormat(TimescaleUnits.Months, "nnn", ci));
                    zl[5] = new ZoomLevel(TimescaleUnits.Days, 7, LocalizeFormat(TimescaleUnits.Days, "d", ci));
                    zl[6] = new ZoomLevel(TimescaleUnits.Days, 3, LocalizeFormat(TimescaleUnits.Days, "d", ci));
                    zl[7] = new ZoomLevel(TimescaleUnits.Days, 1, LocalizeFormat(TimescaleUnits.Days, "w", ci));
                    zl[8] = new ZoomLevel(TimescaleUnits.Hours, 6, LocalizeFormat(TimescaleUnits.Hours, "a tt", ci));
                    zl[9] = new ZoomLevel(TimescaleUnits.Hours, 2, LocalizeFormat(TimescaleUnits.Hours, "a tt", ci));
                    zl[10] = new ZoomLevel(TimescaleUnits.Minutes, 15, LocalizeFormat(TimescaleUnits.Minutes, "i", ci));
                    zl[11] = new ZoomLevel(TimescaleUnits.Minutes, 1, LocalizeFormat(TimescaleUnits.Minutes, "i", ci));
                    break;
                case TierLayer.Middle:
                    zl[0] = new ZoomLevel(TimescaleUnits.Years, 50, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    zl[1] = new ZoomLevel(TimescaleUnits.Years, 1, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    zl[2] = new ZoomLevel(TimescaleUnits.Years, 1, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    zl[3] = new ZoomLevel(TimescaleUnits.HalfYears, 1, LocalizeFormat(TimescaleUnits.HalfYears, "'Half' h, yyyy", ci));
                    zl[4] = new ZoomLevel(TimescaleUnits.Quarters, 1, LocalizeFormat(TimescaleUnits.Quarters, "'Qtr' q, yyyy", ci));
                    zl[5] = new ZoomLevel(TimescaleUnits.Months, 1, LocalizeFormat(TimescaleUnits.Months, "nnn \\'yy", ci));
                    zl[6] = new ZoomLevel(TimescaleUnits.Months, 1, LocalizeFormat(TimescaleUnits.Months, "nnnn yyyy", ci));
                    zl[7] = new ZoomLevel(TimescaleUnits.Weeks, 1, LocalizeFormat(TimescaleUnits.Weeks, "nnn d, \\'yy", ci));
                    zl[8] = new ZoomLevel(TimescaleUnits.Days, 1, LocalizeFormat(TimescaleUnits.Days, "www nnn d", ci));
                    zl[9] = new ZoomLevel(TimescaleUnits.Days, 1, LocalizeFormat(TimescaleUnits.Days, "www nnn d", ci));
                    zl[10] = new ZoomLevel(TimescaleUnits.Hours, 1, LocalizeFormat(TimescaleUnits.Hours, "www nnn d, a tt", ci));
                    zl[11] = new ZoomLevel(TimescaleUnits.Hours, 1, LocalizeFormat(TimescaleUnits.Hours, "www nnn d, a tt", ci));
                    break;
                // The top tier goes no finer than single days, while the bottom tier ends at
                // minutes and the middle tier at hours.
                case TierLayer.Top:
                    zl[0] = new ZoomLevel(TimescaleUnits.Years, 50, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    zl[1] = new ZoomLevel(TimescaleUnits.Years, 10, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    zl[2] = new ZoomLevel(TimescaleUnits.Years, 5, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    zl[3] = new ZoomLevel(TimescaleUnits.Years, 1, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    zl[4] = new ZoomLevel(TimescaleUnits.Years, 1, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    zl[5] = new ZoomLevel(TimescaleUnits.Years, 1, LocalizeFormat(TimescaleUnits.Years, "yyyy", ci));
                    zl[6] = new ZoomLevel(TimescaleUnits.Quarters, 1, LocalizeFormat(TimescaleUnits.Quarters, "'Qtr' q, yyyy", ci));
                    zl[7] = new ZoomLevel(TimescaleUnits.Months, 1, LocalizeFormat(TimescaleUnits.Months, "nnnn yyyy", ci));
                    zl[8] = new ZoomLevel(TimescaleUnits.Weeks, 1, LocalizeFormat(TimescaleUnits.Weeks, "nnnn d, yyyy", ci));
                    zl[9] = new ZoomLevel(TimescaleUnits.Weeks, 1, LocalizeFormat(TimescaleUnits.Weeks, "nnnn d, yyyy", ci));
                    zl[10] = new ZoomLevel(TimescaleUnits.Days, 1, LocalizeFormat(TimescaleUnits.Days, "www nnn d", ci));
                    zl[11] = new ZoomLevel(TimescaleUnits.Days, 1, LocalizeFormat(TimescaleUnits.Days, "www nnn d", ci));
                    break;
            }
            return zl;
        }

        /// <summary>
        /// Translates a format by position: it finds format in the en-US list for units and returns
        /// the entry at the same index in ci's list. A format missing from the en-US list gives
        /// index -1, and the list indexer then throws ArgumentOutOfRangeException.
        /// </summary>
        internal static string LocalizeFormat(TimescaleUnits units, string format, CultureInfo ci)
        {
            // A new CultureInfo is created on every call, and GetFormat reads only its name.
            int index = GetFormat(units, new CultureInfo("en-US")).IndexOf(format);
            return GetFormat(units, ci)[index];
        }

        /// <summary>
        /// Default format for each tier, unit and language, filled on first use by
        /// GetDefaultFormat.
        /// </summary>
        private static Hashtable _defaultFormats = null;
        /// <summary>
        /// Each key joins the TierLayer name, the TimescaleUnits name and a two-letter language
        /// code, such as "Bottom" + "Minutes" + "ko". The table holds 3 tiers by 9 units by 4
        /// languages, 108 entries in all. Hashtable.Add throws on a repeated key, so each
        /// combination may appear only once, and every en entry is needed as GetDefaultFormat's
        /// fallback.
        /// </summary>
        static Hashtable GenerateDefaultFormats()
        {
            Hashtable result = new Hashtable();
            // Bottom-tier defaults are identical for all four languages.
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Minutes.ToString() + "ko", "i");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Minutes.ToString() + "zh", "i");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Minutes.ToString() + "ja", "i");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Minutes.ToString() + "en", "i");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Hours.ToString() + "ko", "a");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Hours.ToString() + "zh", "a");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Hours.ToString() + "ja", "a");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Hours.ToString() + "en", "a");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Days.ToString() + "ko", "w");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Days.ToString() + "zh", "w");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Days.ToString() + "ja", "w");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Days.ToString() + "en", "w");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Weeks.ToString() + "ko", "m/d");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Weeks.ToString() + "zh", "m/d");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Weeks.ToString() + "ja", "m/d");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Weeks.ToString() + "en", "m/d");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "ko", "e{B,M,E}");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "zh", "e{B,M,E}");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "ja", "e{B,M,E}");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "en", "e{B,M,E}");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Months.ToString() + "ko", "nnn");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Months.ToString() + "zh", "nnn");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Months.ToString() + "ja", "nnn");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Months.ToString() + "en", "nnn");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Quarters.ToString() + "ko", "'Qtr' q");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Quarters.ToString() + "zh", "'Qtr' q");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Quarters.ToString() + "ja", "'Qtr' q");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Quarters.ToString() + "en", "'Qtr' q");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.HalfYears.ToString() + "ko", "'H'h");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.HalfYears.ToString() + "zh", "'H'h");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.HalfYears.ToString() + "ja", "'H'h");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.HalfYears.ToString() + "en", "'H'h");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Years.ToString() + "ko", "\\'yy");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Years.ToString() + "zh", "\\'yy");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Years.ToString() + "ja", "\\'yy");
            result.Add(TierLayer.Bottom.ToString() + TimescaleUnits.Years.ToString() + "en", "\\'yy");

            // Middle-tier defaults differ by language only for hours, quarters and half years.
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Minutes.ToString() + "ko", "i");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Minutes.ToString() + "zh", "i");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Minutes.ToString() + "ja", "i");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Minutes.ToString() + "en", "i");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Hours.ToString() + "ko", "tt a:ii");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Hours.ToString() + "zh", "tt a:ii");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Hours.ToString() + "ja", "a:ii tt");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Hours.ToString() + "en", "a:ii tt");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Days.ToString() + "ko", "www nnn d");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Days.ToString() + "zh", "www nnn d");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Days.ToString() + "ja", "www nnn d");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Days.ToString() + "en", "www nnn d");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Weeks.ToString() + "ko", "nnn d, \\'yy");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Weeks.ToString() + "zh", "nnn d, \\'yy");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Weeks.ToString() + "ja", "nnn d, \\'yy");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Weeks.ToString() + "en", "nnn d, \\'yy");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "ko", "nnnn d");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "zh", "nnnn d");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "ja", "nnnn d");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "en", "nnnn d");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Months.ToString() + "ko", "nnnn");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Months.ToString() + "zh", "nnnn");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Months.ToString() + "ja", "nnnn");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Months.ToString() + "en", "nnnn");
            // The language-specific quarter and half-year strings here also appear in the matching
            // GetFormat lists.
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Quarters.ToString() + "ko", "'올' q{1,2,3,4} '분기'");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Quarters.ToString() + "zh", "q{第一,第二,第三,第四}'季度'");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Quarters.ToString() + "ja", "q{第1,第2,第3,第4}'四半期'");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Quarters.ToString() + "en", "q{1st,2nd,3rd,4th} 'Quarter'");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.HalfYears.ToString() + "ko", "'년' h{상,하}'반기'");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.HalfYears.ToString() + "zh", "h{上,下}'半年'");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.HalfYears.ToString() + "ja", "h{上,下}'半期'");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.HalfYears.ToString() + "en", "h{1st,2nd} 'Half'");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Years.ToString() + "ko", "yyyy");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Years.ToString() + "zh", "yyyy");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Years.ToString() + "ja", "yyyy");
            result.Add(TierLayer.Middle.ToString() + TimescaleUnits.Years.ToString() + "en", "yyyy");

            // Top-tier defaults, which again differ by language only for hours, quarters and half
            // years.
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Minutes.ToString() + "ko", "i");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Minutes.ToString() + "zh", "i");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Minutes.ToString() + "ja", "i");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Minutes.ToString() + "en", "i");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Hours.ToString() + "ko", "tt a:ii");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Hours.ToString() + "zh", "tt a:ii");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Hours.ToString() + "ja", "a:ii tt");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Hours.ToString() + "en", "a:ii tt");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Days.ToString() + "ko", "www nnn d");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Days.ToString() + "zh", "www nnn d");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Days.ToString() + "ja", "www nnn d");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Days.ToString() + "en", "www nnn d");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Weeks.ToString() + "ko", "nnnn d, yyyy");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Weeks.ToString() + "zh", "nnnn d, yyyy");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Weeks.ToString() + "ja", "nnnn d, yyyy");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Weeks.ToString() + "en", "nnnn d, yyyy");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "ko", "e{B,M,E}");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "zh", "e{B,M,E}");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "ja", "e{B,M,E}");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.ThirdsOfMonths.ToString() + "en", "e{B,M,E}");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Months.ToString() + "ko", "nnnn yyyy");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Months.ToString() + "zh", "nnnn yyyy");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Months.ToString() + "ja", "nnnn yyyy");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Months.ToString() + "en", "nnnn yyyy");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Quarters.ToString() + "ko", "yyyy'년 올' q{1,2,3,4} '분기'");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Quarters.ToString() + "zh", "yyyy'年'q{第一,第二,第三,第四}'季度'");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Quarters.ToString() + "ja", "yyyy'年' q{第1,第2,第3,第4}'四半期'");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Quarters.ToString() + "en", "'Qtr' q, yyyy");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.HalfYears.ToString() + "ko", "'년' h{상,하}'반기'");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.HalfYears.ToString() + "zh", "h{上,下}'半年'");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.HalfYears.ToString() + "ja", "h{上,下}'半期'");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.HalfYears.ToString() + "en", "h{1st,2nd} 'Half'");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Years.ToString() + "ko", "yyyy");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Years.ToString() + "zh", "yyyy");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Years.ToString() + "ja", "yyyy");
            result.Add(TierLayer.Top.ToString() + TimescaleUnits.Years.ToString() + "en", "yyyy");
            return result;
        }

        /// <summary>
        /// Caches the widest sample string for each format and culture name; GetUnitWidthFromFormat
        /// fills it on demand. It stores text, not pixel widths, so each call measures again with
        /// the font it is given.
        /// </summary>
        private static Dictionary<string, string> _longestDateString = null;
        /// <summary>
        /// Returns the default format for a tier and unit in ci's language, using the first two
        /// letters of the culture name. Names shorter than two letters, such as the invariant
        /// culture's empty name, and languages with no entries fall back to the en entry.
        /// </summary>
        internal static string GetDefaultFormat(TimescaleUnits timescaleUnits, TierLayer tierLayer, CultureInfo ci)
        {
            if (_defaultFormats == null)
            {
                _defaultFormats = GenerateDefaultFormats();
            }
            string uiCulture = ci.Name.Length >= 2 ? ci.Name.Substring(0, 2) : string.Empty;
            // A longer culture name reduces to its language prefix, so zh-TW and zh-CN share the
            // zh entries.
            string key = tierLayer.ToString() + timescaleUnits.ToString() + uiCulture;

            if ((_defaultFormats.ContainsKey(key)))
            {
                return _defaultFormats[key].ToString();
            }
            // The fallback serves every language other than ko, zh and ja, and any culture with a
            // short name.
            key = tierLayer.ToString() + timescaleUnits.ToString() + "en";
            return _defaultFormats[key].ToString();
        }

        /// <summary>
        /// Estimates how many pixels one timescale cell label needs for format and font. It formats
        /// 365 sample date-times, keeps the text that measures widest, and caches that text under
        /// the format plus the culture name. The width returned is never below 18.
        /// </summary>
        internal static int GetUnitWidthFromFormat(string format, Font font, CultureInfo ci)
        {
            if (_longestDateString == null)
            {
                _longestDateString = new Dictionary<string, string>();
            }
            string str = string.Empty;

            // The font is not part of the key: the widest string is chosen with the first font
            // seen and reused for later fonts, which only come into play when measuring.
            string tag = format + ci.Name;
            if (_longestDateString.ContainsKey(tag))
            {
                str = (string)_longestDateString[tag];
            }
            else
            {
                // The samples start from the current time, so the text picked first can vary
                // between runs. Once cached, that choice is kept.
                DateTime dt = DateTime.Now;
                int w = 0;
                // The loop runs for i from 1 to 365. Each step adds one day, one hour and one
                // minute, so the samples move through every hour of the day and every weekday, and
                // over a year they reach every month.
                for (int i = 1; i < 366; i++)
                {
                    dt = dt.AddDays(1);
                    dt = dt.AddHours(1);
                    dt = dt.AddMinutes(1);

                    string s = Util.FormatDateTime(dt, format, ci);
                    int ww = TextRenderer.MeasureText(s, font).Width;

                    if (ww > w)
                    {
                        str = s;
                        w = ww;
                    }
                }

                _longestDateString[tag] = str;
            }
            int width = TextRenderer.MeasureText(str, font).Width;
            // The width is floored at 18 pixels, so a format that produces an empty label still
            // gets a cell 18 pixels wide.
            return Math.Max(width, 18);
        }

        /// <summary>
        /// Converts a cell's label width into pixels per day by dividing it by the nominal length
        /// of count units from TsToTimeSpan: a one-week cell 70 pixels wide gives 70 / 7 = 10
        /// pixels per day. A count of 0 gives a zero span and an infinite result.
        /// </summary>
        static internal double GetDayWidth(TimescaleUnits unit, int count, string format, Font font, CultureInfo ci)
        {
            int smallCellWidth = GetUnitWidthFromFormat(format, font, ci);
            double days = Util.TsToTimeSpan(unit, count).TotalDays;
            return ((double)smallCellWidth) / days;
        }

        /// <summary>
        /// Gives a weekday's position within a week that starts on firstDayOfWeek, with both as
        /// DayOfWeek numbers, 0 for Sunday to 6. With weeks starting Monday (1), Sunday (0) gives
        /// -1 + 7 = 6 and Wednesday (3) gives 2.
        /// </summary>
        internal static int DayOfWeekToIndex(int dayOfWeek, int firstDayOfWeek)
        {
            dayOfWeek -= firstDayOfWeek;
            if (dayOfWeek < 0)
            {
                dayOfWeek += 7;
            }
            return dayOfWeek;
        }

        /// <summary>
        /// Returns midnight of the week start on or before dt. If firstDayOfWeek comes after dt's
        /// weekday, it is moved back a week first, so the step is always zero or backward. With
        /// weeks starting Monday (1), a Sunday (0) goes back 6 days and a Wednesday (3) goes back
        /// 2, while a dt already on the start day only loses its time.
        /// </summary>
        static internal DateTime GetFirstDayOfWeek(DateTime dt, int firstDayOfWeek)
        {
            DateTime d = new DateTime(dt.Year, dt.Month, dt.Day);
            int dow = (int)d.DayOfWeek;
            if ((firstDayOfWeek > dow))
            {
                firstDayOfWeek -= 7;
            }
            if (firstDayOfWeek < dow)
            {
                d = d.AddDays(firstDayOfWeek - dow);
            }
            return d.Date;
        }

        /// <summary>
        /// Maps a DayOfWeek number, 0 for Sunday to 6 for Saturday, to that day's working times in
        /// ww; any other index gives null.
        /// </summary>
        static internal DayWorkingTimes GetDayWorkingTimes(BaseWorkWeek ww, int dayIndex)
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
        /// Uses the same Sunday-first 0 to 6 mapping onto the WeekDays flag that
        /// Schedule.DefaultDaysOff is tested against; any other index gives WeekDays.None.
        /// </summary>
        static internal WeekDays DayIndexToWeekDays(int dayIndex)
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
            }
            return WeekDays.None;
        }
        #endregion

		#region EditPart
		/// <summary>
		/// Position of one unit run in a duration mask; DurationToString writes it and
		/// DurationFromString reads it.
		/// </summary>
		internal class EditPart
		{
			/// <summary>
			/// Index of the run in the original mask, counting any leading underscores.
			/// </summary>
			internal int Start;
			/// <summary>
			/// Number of characters in the run. DurationFromString reads this many, plus any growth
			/// in length when Start is 0.
			/// </summary>
			internal int Length;
		}
		#endregion EditPart class
        #region Timescale
        /// <summary>
        /// A DateTime of zero ticks, equal to DateTime.MinValue.
        /// </summary>
        static internal readonly DateTime EmptyDate = new DateTime(0);

        /// <summary>
        /// Turns a date into a running period number for the calendar-based units, so periods can
        /// be counted and compared by subtraction. Months give year * 12 + month - 1, quarters year
        /// * 4 + quarter, half years year * 2 + half, and years the year itself. Units of fixed
        /// length, such as Days or Hours, have no case and return 0.
        /// </summary>
        static internal int GetTsPos(TimescaleUnits units, DateTime dt)
        {
            int m = 0;
            switch (units)
            {
                case TimescaleUnits.ThirdsOfMonths:
                    m = dt.Day;
                    // A month is split into thirds by day number (1 to 10, 11 to 20, 21 onward),
                    // and each month adds three positions. The 15th of March gives (year * 12 + 2)
                    // * 3 + 1.
                    m = m <= 10 ? 0 : m <= 20 ? 1 : 2;
                    m += (dt.Year * 12 + dt.Month - 1) * 3;
                    break;
                case TimescaleUnits.Months:
                    m = dt.Year * 12 + dt.Month - 1;
                    break;
                case TimescaleUnits.Quarters:
                    // Shifting the year left by 2 multiplies it by 4, leaving the low two bits for
                    // the quarter, 0 to 3.
                    m = (dt.Year << 2) + ((dt.Month - 1) / 3);
                    break;
                case TimescaleUnits.HalfYears:
                    m = (dt.Year << 1) + ((dt.Month - 1) / 6);
                    break;
                case TimescaleUnits.Years:
                    m = dt.Year;
                    break;
            }
            return m;
        }

        /// <summary>
        /// Reverses GetTsPos and returns the first day of the period. A third-of-month position
        /// gives day 1, 11 or 21, a quarter gives month 1, 4, 7 or 10, and a half year gives month
        /// 1 or 7. Other units give DateTime.MinValue.
        /// </summary>
        static internal DateTime TsPosToDateTime(TimescaleUnits units, int m)
        {
            switch (units)
            {
                case TimescaleUnits.ThirdsOfMonths:
                    // A third-of-month number m splits into year m / 36, month (m / 3) % 12 + 1
                    // and third m % 3. Reversing the March 15th example gives March 11th of the
                    // same year.
                    return new DateTime(
                        m / 36,
                        (m / 3) % 12 + 1,
                        (m % 3) * 10 + 1);
                case TimescaleUnits.Months:
                    return new DateTime(
                        m / 12,
                        m % 12 + 1,
                        1);
                case TimescaleUnits.Quarters:
                    return new DateTime(
                        m >> 2,
                        ((m & 3) * 3) + 1,
                        1);
                case TimescaleUnits.HalfYears:
                    return new DateTime(
                        m >> 1,
                        ((m & 1) * 6) + 1,
                        1);
                case TimescaleUnits.Years:
                    return new DateTime(m, 1, 1);
            }
            return DateTime.MinValue;
        }
        #endregion Timescale

        #region Calendar
        /// <summary>
        /// Converts a duration between units by way of minutes, using the schedule's factors: hours
        /// use 60, days HoursPerDay * 60, weeks HoursPerWeek * 60, and months DaysPerMonth *
        /// HoursPerDay * 60. Minutes have no case and pass through unchanged. With HoursPerDay 8, 2
        /// days become 960 minutes and then 16 hours; weeks do not depend on HoursPerDay.
        /// </summary>
        static internal double ConvertDuration(Schedule schedule, double value, DurationUnits source, DurationUnits dest)
        {
            if (source == dest)
            {
                return value;
            }

            switch (source)
            {
                case DurationUnits.Hours:
                    value *= 60;
                    break;
                case DurationUnits.Days:
                    value = value * schedule.HoursPerDay * 60;
                    break;
                case DurationUnits.Weeks:
                    value = value * schedule.HoursPerWeek * 60;
                    break;
                case DurationUnits.Months:
                    value = value * schedule.DaysPerMonth * schedule.HoursPerDay * 60;
                    break;
            }

            switch (dest)
            {
                case DurationUnits.Hours:
                    value /= 60;
                    break;
                case DurationUnits.Days:
                    value /= schedule.HoursPerDay * 60;
                    break;
                case DurationUnits.Weeks:
                    value /= schedule.HoursPerWeek * 60;
                    break;
                case DurationUnits.Months:
                    value /= schedule.DaysPerMonth * schedule.HoursPerDay * 60;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Counts working minutes between start and finish one date at a time and converts the
        /// total with the same factors as ConvertDuration. Minutes, and any unit without a case,
        /// return the raw minute count. A finish at or before start gives 0.
        /// </summary>
        static internal double GetDuration(CustomCalendar calendar, Schedule schedule, DurationUnits units, DateTime start, DateTime finish)
        {
            if (finish <= start)
            {
                return 0;
            }

            DateTime day = start.Date;
            // days is the number of midnights crossed. A start of Monday 10:00 and a finish of
            // Tuesday 12:00 give Floor(1.5) = 1, so the loop visits Monday and Tuesday.
            int days = DoubleToInt(Math.Floor(finish.Subtract(day).TotalDays));
            int totalMinutes = 0;
            for (int i = 0; i <= days; i++)
            {
                DateTime date = day.AddDays(i);
                int fromLimit = 0;
                // Only the first date begins at start's minute of the day, and only the last ends
                // at finish's. In the example, Monday counts minutes 600 to 1440 and Tuesday 0 to
                // 720. Seconds are ignored, and when start and finish fall on the same date both
                // limits apply to that single pass.
                if (i == 0)
                {
                    fromLimit = start.Hour * 60 + start.Minute;
                }
                int toLimit = 24 * 60;
                if (i == days)
                {
                    toLimit = finish.Hour * 60 + finish.Minute;
                }

                totalMinutes += GetDayWorkingMinutes(date, calendar, schedule, fromLimit, toLimit);
            }
            // Each divisor is the number of minutes in one unit under the schedule, and the 60.0
            // literal keeps the division in floating point.
            switch (units)
            {
                case DurationUnits.Months:
                    return totalMinutes / (schedule.DaysPerMonth * schedule.HoursPerDay * 60.0);
                case DurationUnits.Weeks:
                    return totalMinutes / (schedule.HoursPerWeek * 60.0);
                case DurationUnits.Days:
                    return totalMinutes / (schedule.HoursPerDay * 60.0);
                case DurationUnits.Hours:
                    return totalMinutes / 60.0;
            }
            return totalMinutes;
        }

        /// <summary>
        /// Walks forward from start with IncWorkingMinutes, skipping non-working time, until the
        /// duration, rounded to whole minutes, is used up. A duration that rounds to 0 returns
        /// start unchanged.
        /// </summary>
        static internal DateTime GetFinish(CustomCalendar calendar, Schedule schedule, DateTime start, double duration, DurationUnits units)
        {
            // DoubleToInt rounds half away from zero, so 0.5 minutes becomes 1 and 0.4 becomes 0.
            int durationMinutes = DoubleToInt(ConvertDuration(schedule, duration, units, DurationUnits.Minutes));
            if (durationMinutes == 0)
            {
                return start;
            }
            DateTime finish = start;
            // One extra minute is added so the loop below stops with a count of 1 rather than 0;
            // the closing branches use that leftover to decide where the finish lies.
            durationMinutes++;
            int n = 0;
            // The 30000-step cap bounds the walk when working time is scarce, because a
            // non-working day only moves the date forward without lowering the count.
            while (durationMinutes > 1 && n < 30000)
            {
                IncWorkingMinutes(ref finish, ref durationMinutes, calendar, schedule);
                n++;
            }
            // A count of 1 means the duration used up a day's working time exactly and the walk
            // rolled on to the next midnight: one working minute back, and its end, is the close
            // of that day's working time (a 2-day task from Wednesday finishes Thursday 17:00,
            // not Friday 0:00). A zero count means the last increment used up the extra minute
            // too, so one minute is subtracted to undo it.
            if (durationMinutes == 1)
            {
                DecWorkingMinutes(ref finish, ref durationMinutes, calendar, schedule);
                return finish.AddMinutes(1);
            }
            // A count above 1 is left only when the step cap stopped the loop, and finish is then
            // returned where the walk ended.
            return (durationMinutes != 0) ? finish : finish.AddMinutes(-1);
        }

        /// <summary>
        /// Walks backward from finish through working time until the duration, rounded to minutes,
        /// is used up. A zero or negative duration returns finish, and the same 30000-step cap
        /// limits the search.
        /// </summary>
        static internal DateTime GetStart(CustomCalendar calendar, Schedule schedule, DateTime finish, double duration, DurationUnits units)
        {
            int durationMinutes = DoubleToInt(ConvertDuration(schedule, duration, units, DurationUnits.Minutes));
            DateTime start = finish;
            int n = 0;
            while (durationMinutes > 0 && n < 30000)
            {
                n++;
                DecWorkingMinutes(ref start, ref durationMinutes, calendar, schedule);
            }
            return start;
        }

        /// <summary>
        /// Moves dt by a lag given in days, converted to minutes with HoursPerDay, through the
        /// task's own calendar. A positive lag walks forward with IncWorkingMinutes, and a negative
        /// one walks its absolute value backward with DecWorkingMinutes. With HoursPerDay 8, a lag
        /// of -0.5 moves 240 working minutes back.
        /// </summary>
        static internal DateTime AddLag(Task task, Schedule schedule, DateTime dt, double lagInDays)
        {
            CustomCalendar calendar = task.Calendar;
            int lagInMinutes = DoubleToInt(ConvertDuration(schedule, lagInDays, DurationUnits.Days, DurationUnits.Minutes));
            bool negative = false;
            if (lagInMinutes < 0)
            {
                negative = true;
                lagInMinutes = -lagInMinutes;
            }
            int n = 0;
            while (lagInMinutes > 0 && n < 30000)
            {
                if (!negative)// moveForward
                {
                    IncWorkingMinutes(ref dt, ref lagInMinutes, calendar, schedule);
                }
                else
                {
                    DecWorkingMinutes(ref dt, ref lagInMinutes, calendar, schedule);
                }
                n++;
            }
            return dt;
        }

        /// <summary>
        /// Picks the duration unit used for a timescale unit. Thirds of a month map to days, and
        /// months, quarters, half years, years and any other value map to months.
        /// </summary>
        static internal DurationUnits TsToDurationUnits(TimescaleUnits tu)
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
            }
            return DurationUnits.Months;
        }

        /// <summary>
        /// Gives the nominal span of count units, using fixed day counts for the calendar units: 10
        /// per third of a month, 31 per month, 91 per quarter, 183 per half year and 366 per year.
        /// GetDayWidth divides by this span.
        /// </summary>
        static internal TimeSpan TsToTimeSpan(TimescaleUnits tu, int count)
        {
            switch (tu)
            {
                case TimescaleUnits.Minutes:
                    return TimeSpan.FromMinutes((double)count);
                case TimescaleUnits.Hours:
                    return TimeSpan.FromHours((double)count);
                case TimescaleUnits.Days:
                    return TimeSpan.FromDays((double)count);
                case TimescaleUnits.Weeks:
                    return TimeSpan.FromDays((double)count * 7);
                case TimescaleUnits.ThirdsOfMonths:
                    return TimeSpan.FromDays((double)count * 10f);
                case TimescaleUnits.Months:
                    return TimeSpan.FromDays((double)count * 31f);
                case TimescaleUnits.Quarters:
                    return TimeSpan.FromDays((double)count * 91f);
                case TimescaleUnits.HalfYears:
                    return TimeSpan.FromDays((double)count * 183);
                case TimescaleUnits.Years:
                default:
                    return TimeSpan.FromDays((double)count * 366);
            }
        }

        /// <summary>
        /// Gives one date's working minutes between fromLimit and toLimit, counted in minutes from
        /// midnight, taking the sources in a fixed order. First come the task calendar's
        /// exceptions, then the schedule's exceptions unless the calendar turns
        /// HonorDefaultExceptions off. Next comes the first calendar work week whose range contains
        /// the date, then the schedule's default work week, and last the default working times,
        /// unless the weekday is in DefaultDaysOff. The first source that claims the day answers
        /// alone, and if none does the day has 0.
        /// </summary>
        static int GetDayWorkingMinutes(DateTime dt, CustomCalendar calendar, Schedule schedule, int fromLimit, int toLimit)
        {
            int di = (int)dt.DayOfWeek; // 0-Sunday,1-Monday,...
            bool hde = true;
            if (calendar != null)
            {
                // Exceptions are searched in collection order, and the first whose ContainsDay
                // accepts the date decides the day alone, even if a later exception also covers
                // it.
                foreach (CalendarException ce in calendar.CalendarExceptions)
                {
                    if (ce.ContainsDay(dt, di))
                    {
                        return ce.GetWorkingMinutes(fromLimit, toLimit);
                    }
                }
                // With no calendar, hde stays true, so the schedule's exceptions always apply to
                // tasks that have no calendar.
                hde = calendar.HonorDefaultExceptions;
            }
            if (hde)
            {
                foreach (CalendarException ce in schedule.CalendarExceptions)
                {
                    if (ce.ContainsDay(dt, di))
                    {
                        return ce.GetWorkingMinutes(fromLimit, toLimit);
                    }
                }
            }
            DayWorkingTimes dwt = null;
            if (calendar != null)
            {
                var wws = calendar.WorkWeeks;
                // Work weeks are checked in list order with both range ends inclusive, so when
                // ranges overlap the earliest one in the list wins.
                for (int i = 0; i < wws.Count; i++)
                {
                    WorkWeek ww = wws[i];
                    if (ww.StartDate <= dt && ww.FinishDate >= dt)
                    {
                        dwt = GetDayWorkingTimes(ww, di);
                        break;
                    }
                }

                // A work-week day marked DayTimesKind.Default passes the decision to the next
                // source instead of answering, and so does a date outside every work week.
                if (dwt != null && dwt.DayTimesKind != DayTimesKind.Default)
                {
                    return dwt.GetWorkingMinutes(fromLimit, toLimit);
                }
            }
            // DayOfWeek is always 0 to 6, so this lookup always reaches one of the default week's
            // day properties.
            dwt = GetDayWorkingTimes(schedule.DefaultWorkWeek, di);
            if (dwt.DayTimesKind != DayTimesKind.Default)
            {
                return dwt.GetWorkingMinutes(fromLimit, toLimit);
            }
            WeekDays wd = DayIndexToWeekDays(di);
            // DefaultDaysOff is a flag set, and the day counts as working unless its own flag is
            // set.
            if ((schedule.DefaultDaysOff & wd) != wd)
            {
                return schedule.DefaultWorkingTimes.GetWorkingMinutes(fromLimit, toLimit);
            }
            return 0;
        }

        /// <summary>
        /// Advances dt and lowers minuteCount through one date's working time, choosing the source
        /// in the same order as GetDayWorkingMinutes; the chosen source's IncWorkingMinutes does
        /// the stepping. Callers loop until the count is spent.
        /// </summary>
        static internal void IncWorkingMinutes(ref DateTime dt, ref int minuteCount, CustomCalendar calendar, Schedule schedule)
        {
            DateTime date = dt.Date;
            int di = (int)date.DayOfWeek; // 0-Sunday,1-Monday,...
            bool hde = true;
            if (calendar != null)
            {
                foreach (CalendarException ce in calendar.CalendarExceptions)
                {
                    if (ce.ContainsDay(date, di))
                    {
                        ce.IncWorkingMinutes(ref dt, ref minuteCount, date);
                        return;
                    }
                }
                hde = calendar.HonorDefaultExceptions;
            }
            if (hde)
            {
                foreach (CalendarException ce in schedule.CalendarExceptions)
                {
                    if (ce.ContainsDay(date, di))
                    {
                        ce.IncWorkingMinutes(ref dt, ref minuteCount, date);
                        return;
                    }
                }
            }
            DayWorkingTimes dwt = null;
            if (calendar != null)
            {
                var wws = calendar.WorkWeeks;
                for (int i = 0; i < wws.Count; i++)
                {
                    WorkWeek ww = wws[i];
                    if (ww.StartDate <= date && ww.FinishDate >= date)
                    {
                        dwt = GetDayWorkingTimes(ww, di);
                        break;
                    }
                }

                if (dwt != null && dwt.DayTimesKind != DayTimesKind.Default)
                {
                    dwt.IncWorkingMinutes(ref dt, ref minuteCount, date);
                    return;
                }
            }
            dwt = GetDayWorkingTimes(schedule.DefaultWorkWeek, di);
            if (dwt.DayTimesKind != DayTimesKind.Default)
            {
                dwt.IncWorkingMinutes(ref dt, ref minuteCount, date);
                return;
            }
            WeekDays wd = DayIndexToWeekDays(di);
            if ((schedule.DefaultDaysOff & wd) != wd)
            {
                schedule.DefaultWorkingTimes.IncWorkingMinutes(ref dt, ref minuteCount, date);
                return;
            }
            // On a non-working day dt jumps to the next midnight with the count unchanged, so the
            // next call examines the following date.
            dt = dt.AddDays(1).Date;
        }

        /// <summary>
        /// Mirrors IncWorkingMinutes, stepping backward with the same source order. On a day off,
        /// dt moves back to midnight at the start of that day, so the next call looks at the day
        /// before.
        /// </summary>
        static void DecWorkingMinutes(ref DateTime dt, ref int minuteCount, CustomCalendar calendar, Schedule schedule)
        {
            // Subtracting one second assigns a time exactly at midnight to the day that ends
            // there: dt at Tuesday 0:00 is handled as Monday, whose working time lies just before
            // it.
            DateTime date = dt.AddSeconds(-1).Date;
            int di = (int)date.DayOfWeek; // 0-Sunday,1-Monday,...
            bool hde = true;
            if (calendar != null)
            {
                foreach (CalendarException ce in calendar.CalendarExceptions)
                {
                    if (ce.ContainsDay(date, di))
                    {
                        ce.DecWorkingMinutes(ref dt, ref minuteCount, date);
                        return;
                    }
                }
                hde = calendar.HonorDefaultExceptions;
            }
            if (hde)
            {
                foreach (CalendarException ce in schedule.CalendarExceptions)
                {
                    if (ce.ContainsDay(date, di))
                    {
                        ce.DecWorkingMinutes(ref dt, ref minuteCount, date);
                        return;
                    }
                }
            }
            DayWorkingTimes dwt = null;
            if (calendar != null)
            {
                var wws = calendar.WorkWeeks;
                for (int i = 0; i < wws.Count; i++)
                {
                    WorkWeek ww = wws[i];
                    if (ww.StartDate <= date && ww.FinishDate >= date)
                    {
                        dwt = GetDayWorkingTimes(ww, di);
                        break;
                    }
                }

                if (dwt != null && dwt.DayTimesKind != DayTimesKind.Default)
                {
                    dwt.DecWorkingMinutes(ref dt, ref minuteCount, date);
                    return;
                }
            }
            dwt = GetDayWorkingTimes(schedule.DefaultWorkWeek, di);
            if (dwt.DayTimesKind != DayTimesKind.Default)
            {
                dwt.DecWorkingMinutes(ref dt, ref minuteCount, date);
                return;
            }
            WeekDays wd = DayIndexToWeekDays(di);
            if ((schedule.DefaultDaysOff & wd) != wd)
            {
                schedule.DefaultWorkingTimes.DecWorkingMinutes(ref dt, ref minuteCount, date);
                return;
            }
            dt = date;
        }
        #endregion

        static internal DateTime AdjustDateTime(DateTime dt)
        {
            if (dt < DateTime.MinValue)
            {
                dt = DateTime.MinValue;
            }
            if (dt > DateTime.MaxValue)
            {
                dt = DateTime.MaxValue;
            }
            return dt;
        }

        /// <summary>
        /// Always throws, so callers can raise the exception with a single call.
        /// </summary>
        internal static void ThrowArgumentOutOfRangeException(string paramName, string msg)
        {
            throw new ArgumentOutOfRangeException(paramName, msg);
        }

		#region Nested types

        /// <summary>
        /// A GregorianCalendar whose day of the year counts from the first day of the fiscal first
        /// month; GetWeekOfYear uses it so week numbers follow the fiscal year.
        /// </summary>
        private class Cal : GregorianCalendar
        {
            /// <summary>
            /// The January default leaves the plain Gregorian day count in place.
            /// </summary>
            private FirstMonthOfFY _firstMonth = FirstMonthOfFY.January;
            public Cal(FirstMonthOfFY firstMonth)
            {
                this._firstMonth = firstMonth;
            }

            /// <summary>
            /// Returns the 1-based day within the fiscal year, with firstMonth's integer value used
            /// as a month number. For April in non-leap years, May 1st gives 121 - 91 + 1 = 31.
            /// February 1st falls before April, so the previous year's 365 days are added: 32 + 365
            /// - 91 + 1 = 307.
            /// </summary>
            public override int GetDayOfYear(DateTime time)
            {
                int first = 1,
                    dayOfYear = base.GetDayOfYear(time);

                if (_firstMonth != FirstMonthOfFY.January)
                {
                    if (time.Month >= (int)_firstMonth)
                    {
                        first = new DateTime(time.Year, (int)_firstMonth, 1).DayOfYear;
                    }
                    else
                    {
                        first = new DateTime(time.Year - 1, (int)_firstMonth, 1).DayOfYear;
                        // Adding the previous year's length puts dates before the fiscal first
                        // month on the same scale as first, which is measured in that previous
                        // year.
                        dayOfYear += new DateTime(time.Year - 1, 12, 31).DayOfYear;
                    }
                }
                return dayOfYear - first + 1;
            }
        }

		#endregion Nested types
    }
}
