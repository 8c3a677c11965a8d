// Helpers of the theme classes (C1.Win.C1Themes.Utils.Utils). The conversions that the shared theme
// utilities already hold (122_C1Win/src/Themes/Shared/Utils/Utils.cs) are handed on to them; the
// rest no part holds and is written from its callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using C1.Win.Themes.Shared;
using SharedUtils = C1.Win.Themes.Shared.Utils.Utils;

namespace C1.Win.C1Themes.Utils
{
    internal static partial class Utils
    {
        public static bool IsBlendEqual(Blend b1, Blend b2) { return SharedUtils.IsBlendEqual(b1, b2); }
        public static bool IsColorBlendEqual(ColorBlend cb1, ColorBlend cb2) { return SharedUtils.IsColorBlendEqual(cb1, cb2); }
        public static float GradientModeToAngle(GradientMode gradientMode) { return SharedUtils.GradientModeToAngle(gradientMode); }
        public static string ColorToString(Color value) { return SharedUtils.ColorToString(value); }
        public static Color ColorFromString(string s) { return SharedUtils.ColorFromString(s); }
        public static bool TryColorFromString(string s, out Color value) { return SharedUtils.TryColorFromString(s, out value); }
        public static string BoolToString(bool value) { return SharedUtils.BoolToString(value); }
        public static bool TryBoolFromString(string s, out bool value) { return SharedUtils.TryBoolFromString(s, out value); }
        public static string BlendToString(Blend blend) { return SharedUtils.BlendToString(blend); }
        public static bool TryBlendFromString(string s, out Blend value) { return SharedUtils.TryBlendFromString(s, out value); }
        public static string ColorBlendToString(ColorBlend blend) { return SharedUtils.ColorBlendToString(blend); }
        public static bool TryColorBlendFromString(string s, out ColorBlend value) { return SharedUtils.TryColorBlendFromString(s, out value); }
        public static string PointToString(Point value) { return SharedUtils.PointToString(value); }
        public static bool TryPointFromString(string s, out Point value) { return SharedUtils.TryPointFromString(s, out value); }

        public static Color EmptyIfTransparent(this Color color) { return SharedUtils.EmptyIfTransparent(color); }

        public static bool IsNull(object value)
        {
            return value == null;
        }

        public static bool IsEqual(object v1, object v2)
        {
            return object.Equals(v1, v2);
        }

        /// <summary>References are equal when both are null or both name the same full path.</summary>
        public static bool IsRefPathEqual(ThemeItem r1, ThemeItem r2)
        {
            if (r1 == null || r2 == null)
                return r1 == r2;
            return r1.FullName == r2.FullName;
        }

        /// <summary>A name may not be empty nor hold the path separator.</summary>
        public static bool IsNameValid(string name)
        {
            return !string.IsNullOrEmpty(name) && name.IndexOf('\\') < 0;
        }

        public static int IndexOfString(IList<string> list, string s, bool ignoreCase)
        {
            for (int i = 0; i < list.Count; i++)
                if (string.Compare(list[i], s, ignoreCase, CultureInfo.InvariantCulture) == 0)
                    return i;
            return -1;
        }

        /// <summary>A file or resource named *.c1themez is a compressed theme; any other is plain XML.</summary>
        public static C1ThemeFormat GetThemeFormat(string fileName)
        {
            return string.Equals(Path.GetExtension(fileName), "." + C1Theme.CompressedExt, StringComparison.OrdinalIgnoreCase)
                ? C1ThemeFormat.Compressed : C1ThemeFormat.Xml;
        }

        public static IEnumerable<string> GetResourceNames(Assembly assembly, string regex)
        {
            Regex re = new Regex(regex);
            foreach (string name in assembly.GetManifestResourceNames())
                if (re.IsMatch(name))
                    yield return name;
        }

        public static string GetXmlReaderPosition(XmlReader reader)
        {
            IXmlLineInfo li = reader as IXmlLineInfo;
            if (li == null || !li.HasLineInfo())
                return string.Empty;
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1})", li.LineNumber, li.LinePosition);
        }

        public static string PaddingToString(Padding value)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", value.Left, value.Top, value.Right, value.Bottom);
        }

        public static bool TryPaddingFromString(string s, out Padding value)
        {
            value = Padding.Empty;
            if (s == null) return false;
            string[] parts = s.Split(',');
            int[] v = new int[4];
            if (parts.Length == 1 && int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v[0]))
            {
                value = new Padding(v[0]);
                return true;
            }
            if (parts.Length != 4) return false;
            for (int i = 0; i < 4; i++)
                if (!int.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v[i]))
                    return false;
            value = new Padding(v[0], v[1], v[2], v[3]);
            return true;
        }

        public static Image LoadImageFromMemory(byte[] data)
        {
            // The stream stays open: GDI+ reads the image from it lazily.
            return Image.FromStream(new MemoryStream(data));
        }

        public static byte[] SaveImageToMemory(Image image)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return ms.ToArray();
            }
        }

        public static Icon LoadIconFromMemory(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
                return new Icon(ms);
        }

        public static byte[] SaveIconToMemory(Icon icon)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                icon.Save(ms);
                return ms.ToArray();
            }
        }
    }
}
