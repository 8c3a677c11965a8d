// The measurement text format of a report's font with no right-to-left setting of its own (ParagraphText's items), as
// 090's ParagraphText asks for it (rightToLeft null).
using BELVIVAN.Document.Util;

namespace BELVIVAN.Report
{
    public abstract partial class FieldBase
    {
        internal static C1TextFormat GetMeasurementTextFormat(FlexReport parentReport, FontHolder fontHolder)
        {
            return GetMeasurementTextFormat(parentReport, fontHolder, null);
        }
    }
}
