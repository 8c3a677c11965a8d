// The pivot controls' string table (BELVIVAN.Pivot.Resources.Resources, base of PivotResources). No part holds its .resx,
// so each string is looked up in the ResourceManager an application sets, else it is the string's name made readable
// ("DetailView" is "Detail view").
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Text;

namespace BELVIVAN.Pivot.Resources
{
    /// <summary>
    /// The strings the pivot controls show.
    /// </summary>
    public class Resources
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

        // A string whose readable name would not serve its callers (a list they split), with its English text.
        static string GetString(string name, string text)
        {
            string found = ResourceManager == null ? null : ResourceManager.GetString(name, Culture);
            return found ?? text;
        }

        // "DetailView" as "Detail view": a space before each further word, which starts lower case.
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

        public static string ChartTypes { get { return GetString("ChartTypes"); } }
        public static string Conditions { get { return GetString("Conditions"); } }
        public static string CustomFilter { get { return GetString("CustomFilter"); } }
        public static string DateFormats { get { return GetString("DateFormats"); } }
        public static string DefaultExtension { get { return GetString("DefaultExtension"); } }
        public static string DetailView { get { return GetString("DetailView"); } }
        public static string DocumentOptions { get { return GetString("DocumentOptions"); } }
        public static string ExportDialogDefaultExt { get { return GetString("ExportDialogDefaultExt"); } }
        public static string ExportDialogFilter { get { return GetString("ExportDialogFilter"); } }
        public static string FieldSettingsParam { get { return GetString("FieldSettingsParam"); } }
        public static string FileDialogFilter { get { return GetString("FileDialogFilter"); } }
        public static string FilterTypes { get { return GetString("FilterTypes"); } }
        public static string InvalidFormat { get { return GetString("InvalidFormat"); } }
        public static string Items { get { return GetString("Items"); } }
        public static string None { get { return GetString("None"); } }
        public static string NumberFormats { get { return GetString("NumberFormats"); } }
        /// <summary>The names of the ShowAs values, one a line, in the enum's order (the field editor's list).</summary>
        public static string ShowAsValues { get { return GetString("ShowAsValues", "No calculation\n% of grand total\n% of row total\n% of column total\nDifference from previous row\n% difference from previous row\nDifference from previous column\n% difference from previous column\nRunning total\n% running total"); } }
        public static string ShowBottom { get { return GetString("ShowBottom"); } }
        public static string ShowTop { get { return GetString("ShowTop"); } }
        public static string StyleConditions { get { return GetString("StyleConditions"); } }
        public static string Subtotal { get { return GetString("Subtotal"); } }
        public static string SubtotalFuncs { get { return GetString("SubtotalFuncs"); } }
        public static string TopNFilter { get { return GetString("TopNFilter"); } }
        public static string TopNValueField { get { return GetString("TopNValueField"); } }
        public static string Total { get { return GetString("Total"); } }
    }
}
