// The designer's texts (C1.Win.C1ReportDesigner.Strings), which no part holds: the static resource manager and culture
// the shared C1DescriptionAttribute/C1CategoryAttribute look descriptions up through (null here, so their own text
// shows), and the messages the designer's files name, in their plain English form.
using System.Globalization;
using System.Resources;

namespace C1.Win.C1ReportDesigner
{
    internal static class Strings
    {
        public static ResourceManager ResourceManager { get; set; }
        public static CultureInfo UICulture { get; set; }

        public static class Errors
        {
            public static string ZoomIntervalErrorFmt => "ZoomFactor must be between {0} and {1}.";
        }

        public static class ReportDesignerDesigner
        {
            public static string About => "About C1ReportDesigner...";
        }
    }
}
