// The report's user-facing string table (C1.Win.FlexReport.Resources.C1_FlexReport_Strings, read by 037's Strings.cs).
// No part holds its .resx, so each string is looked up in the ResourceManager an application sets, else it is the
// string's name made readable ("InvalidReportParameters" is "Invalid report parameters"), as 014's table does.
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Text;

namespace C1.Win.FlexReport.Resources
{
    public class C1_FlexReport_Strings
    {
        /// <summary>The resources to look strings up in; null (none) until an application sets it.</summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager { get; set; }

        /// <summary>The culture to look strings up for; null means the current UI culture.</summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture { get; set; }

        static string GetString(string name)
        {
            string text = ResourceManager == null ? null : ResourceManager.GetString(name, Culture);
            return text ?? Readable(name);
        }

        // "InvalidReportParameters" as "Invalid report parameters": a space before each further word, which starts lower case.
        static string Readable(string name)
        {
            var sb = new StringBuilder(name.Length + 4);
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (i > 0 && char.IsUpper(c))
                {
                    sb.Append(' ');
                    c = char.ToLowerInvariant(c);
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        public static string InvalidReportParameters { get { return GetString("InvalidReportParameters"); } }
        public static string InvalidValueForReportParameter { get { return GetString("InvalidValueForReportParameter"); } }
        public static string None { get { return GetString("None"); } }
        public static string Picture { get { return GetString("Picture"); } }
        public static string ReportLinkTagetBookmarkToStringFmt { get { return GetString("ReportLinkTagetBookmarkToStringFmt"); } }
        public static string ReportLinkTagetUrlToStringFmt { get { return GetString("ReportLinkTagetUrlToStringFmt"); } }
        public static string UnsupportedFieldType { get { return GetString("UnsupportedFieldType"); } }
    }
}
