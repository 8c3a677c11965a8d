using System.ComponentModel;
using System.Windows.Forms;

// The scroll bars the designer control lays beside its content (C1FlexReportDesigner: bounds, range, value, visibility,
// ValueChanged); no part holds the maker's scroll bar library, so they are the WinForms scroll bars.
namespace C1.Win.C1ScrollBar
{
    [ToolboxItem(false)]
    public class C1VScrollBar : VScrollBar
    {
    }

    [ToolboxItem(false)]
    public class C1HScrollBar : HScrollBar
    {
    }
}
