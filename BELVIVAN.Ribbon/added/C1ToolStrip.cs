// Written from the callers in part 219 (the Gantt view): the tool bar of the Gantt view's template ("MainToolBar") and its toggle
// tools, which the view finds by name and checks. No part holds the WPF ribbon's tool strip; WPF's ToolBar and
// ToggleButton give what the view calls (DataContext, IsEnabled, FindName; IsChecked). In BELVIVAN.Ribbon, with the
// tools the pivot page (014) calls (ButtonAndMenuTools.cs).
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BELVIVAN.Ribbon
{
    /// <summary>
    /// A strip of tools (buttons, toggle buttons, drop-downs) in one row.
    /// </summary>
    public class C1ToolStrip : ToolBar
    {
    }

    /// <summary>
    /// A tool of a <see cref="C1ToolStrip"/> that stays pressed until clicked again.
    /// </summary>
    public partial class C1ToggleButtonTool : ToggleButton
    {
    }
}
