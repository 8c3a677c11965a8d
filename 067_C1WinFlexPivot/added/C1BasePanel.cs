using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.FlexPivot
{
    /// <summary>
    /// Base of the FlexPivot container controls (the pivot page and panel): a user control that hosts
    /// child controls and scales them by DPI.
    /// </summary>
    [ToolboxItem(false)]
    public class C1BasePanel : UserControl
    {
    }
}
