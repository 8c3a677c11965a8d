// The document engine's helpers that 037's files call on the report's own Utils (inside namespace BELVIVAN.Report
// the name is the report's class) beyond those 090's added/Report/Utils.Shared.cs passes on (read by the step): each
// passes the call on to BELVIVAN.Document.Utils (075's, granted).
using System;
using System.Globalization;
using System.IO;
using System.Windows;

namespace BELVIVAN.Report
{
    static partial class Utils
    {
        public static readonly Point ZeroPoint = BELVIVAN.Document.Utils.ZeroPoint;

        public static bool IsCulturesSame(CultureInfo v1, CultureInfo v2) => BELVIVAN.Document.Utils.IsCulturesSame(v1, v2);

        public static void CopyStream(Stream src, Stream dst) => BELVIVAN.Document.Utils.CopyStream(src, dst);

        public static C1.BarCode.CodeType BarCodeEnumToCodeType(BELVIVAN.Document.BarCodeEnum bc) => BELVIVAN.Document.Utils.BarCodeEnumToCodeType(bc);

        public static System.Drawing.Imaging.ImageFormat WriteImageToStream(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat imageFormat, Stream stream) => BELVIVAN.Document.Utils.WriteImageToStream(image, imageFormat, stream);

        /// <summary>The script's value conversions (the document engine's).</summary>
        internal static class Conversions
        {
            public static DateTime ToDate(object value, CultureInfo culture) => BELVIVAN.Document.Utils.Conversions.ToDate(value, culture);
        }
    }
}
