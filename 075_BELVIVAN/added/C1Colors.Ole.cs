// The colour helper's member the report script's RGB() and ARGB() call (the expression nodes, read by the WPF report
// engine 037 from 090): the OLE (COLORREF) value of a colour's components, as infra/C1.Win.Interop's C1Colors gives it
// to the WinForms report.
namespace BELVIVAN.Document
{
    internal static partial class C1Colors
    {
        /// <summary>The OLE (COLORREF) value of the given components: red in the low byte, then green and blue.</summary>
        public static int ToOle(byte r, byte g, byte b)
        {
            return r | (g << 8) | (b << 16);
        }
    }
}
