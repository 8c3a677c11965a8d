/*
 * Keeps a shared cache of images loaded from assembly resources, expands one-letter standard date
 * and time format strings into the matching culture patterns, and turns a string into a single
 * character. All members are static, and both GetImage overloads share one cache.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using C1.Framework;

namespace C1.Win.Schedule
{
    using System.Drawing;
    using SmartAssembly.Attributes;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    static class Utils
    {
        #region Load Images
        /// <summary>
        /// Keyed by resource name only, not by assembly.
        /// </summary>
        static Dictionary<string, Image> _imageCollection;

        static Utils()
        {
            _imageCollection = new Dictionary<string, Image>();
        }

        /// <summary>
        /// A null load is not cached, so a missing name is looked up again on every call.
        /// </summary>
        internal static Image GetImage(string name)
        {
            if (_imageCollection.ContainsKey(name))
                return _imageCollection[name];

            Image image = ResourceLoader.GetImage(typeof(Utils).Assembly, name);
            if (image != null)
            {
                _imageCollection.Add(name, image);
                return image;
            }

            return null;
        }

        /// <summary>
        /// Because the cache ignores the assembly, a name first loaded from one assembly is
        /// returned for any other.
        /// </summary>
        internal static Image GetImage(Assembly asm, string name)
        {
            if (_imageCollection.ContainsKey(name))
                return _imageCollection[name];

            Image image = ResourceLoader.GetImage(asm, name);
            if (image != null)
            {
                _imageCollection.Add(name, image);
                return image;
            }

            return null;
        }
        #endregion

        internal static string ParseDateFormatIntoDatePattern(string sDateFormat, CultureInfo culture)
        {
            DateTimeFormatInfo info = culture.DateTimeFormat;

            string sFormat = sDateFormat;
            // Only empty or one-character strings are mapped; longer strings and unlisted letters
            // such as "M" pass through unchanged. "F", "f" and "U" give the long date pattern
            // alone, dropping any time part, and null throws on Length.
            if (sDateFormat.Length <= 1)
            {
                switch (sDateFormat)
                {
                    case "":
                    case "d":
                    case "g":
                    case "G": //		G	General date/time format.
                        sFormat = info.ShortDatePattern;
                        break;

                    case "D": // LongDatePattern
                    case "f":
                    case "F": //		D,F	Long date or full date/time format.
                    case "U":
                        sFormat = info.LongDatePattern;
                        break;
                }
            }

            return sFormat;
        }

        internal static string ParseDateFormatIntoDatePattern(string sDateFormat)
        {
            // Uses the culture held by CalendarInfo.Culture.
            return ParseDateFormatIntoDatePattern(sDateFormat, C1.Schedule.CalendarInfo.Culture);
        }

        internal static string ParseTimeFormatIntoTimePattern(string sTimeFormat, CultureInfo culture)
        {
            DateTimeFormatInfo info = culture.DateTimeFormat;

            string sFormat = sTimeFormat;
            // "%H" and "%h" carry the percent sign .NET needs for a lone custom specifier, so they
            // format just the hour; an empty string also maps to the 24-hour hour.
            if (sTimeFormat.Length <= 1)
            {
                switch (sTimeFormat)
                {
                    case "":
                    case "H":
                        sFormat = "%H";
                        break;
                    case "h":
                        sFormat = "%h";
                        break;
                    case "t":
                        sFormat = info.ShortTimePattern;
                        break;
                    case "T":
                        sFormat = info.LongTimePattern;
                        break;
                }
            }

            return sFormat;
        }

        internal static string ParseTimeFormatIntoTimePattern(string sTimeFormat)
        {
            return ParseTimeFormatIntoTimePattern(sTimeFormat, C1.Schedule.CalendarInfo.Culture);
        }

        internal static char? GetCharFromString(string source)
        {
            if (source.Length > 0)
            {
                // Two or more characters that parse as an integer are read as a Unicode code
                // point, e.g. "65" gives 'A'; an invalid code point throws and falls back to the
                // first character, and above U+FFFF only the high surrogate is returned. Single
                // characters come back as is; empty gives null.
                if (source.Length > 1 && int.TryParse(source, out int code))
                {
                    try
                    {
                        return char.ConvertFromUtf32(code)[0];
                    }
                    catch
                    {

                    }
                }
                return source[0];
            }
            return new char?();
        }
    }
}
