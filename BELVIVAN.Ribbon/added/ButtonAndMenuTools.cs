// Written from the callers in part 014 (the pivot page's main menu and the header options' field buttons): a button
// tool, the label the page gives its generated toggle tools, and a drop-down tool whose tools the page fills
// (Tools.Add) and walks. No part holds the WPF ribbon's tools; WPF's Button and MenuItem give the rest of what the
// callers use (Click, Name, Tag, SetBinding).
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Ribbon
{
    /// <summary>
    /// A tool of a <see cref="C1ToolStrip"/> that raises Click when pressed.
    /// </summary>
    public class C1ButtonTool : Button
    {
        /// <summary>
        /// Gets or sets the text shown on the tool.
        /// </summary>
        public string Label
        {
            get { return Content as string; }
            set { Content = value; }
        }
    }

    public partial class C1ToggleButtonTool
    {
        /// <summary>
        /// Gets or sets the text shown on the tool.
        /// </summary>
        public string Label
        {
            get { return Content as string; }
            set { Content = value; }
        }
    }

    /// <summary>
    /// A tool of a <see cref="C1ToolStrip"/> that drops down a list of further tools.
    /// </summary>
    public class C1MenuTool : MenuItem
    {
        /// <summary>
        /// Gets or sets the text shown on the tool.
        /// </summary>
        public string Label
        {
            get { return Header as string; }
            set { Header = value; }
        }

        /// <summary>
        /// Gets the tools in the drop-down list.
        /// </summary>
        public IList Tools
        {
            get { return Items; }
        }
    }
}
