using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Command.Localization;

namespace C1.Win.Command.Docking
{
    /// <summary>
    /// The options for the floating C1DockingTab controls.
    /// </summary>
    [
    TypeConverter(typeof(ExpandableObjectConverter))
    ]
    public sealed class FloatingWindowOptions
    {
        /// <summary>
        /// The constructor and Reset must stay in line with the DefaultValue attributes and
        /// IsDefault.
        /// </summary>
        internal FloatingWindowOptions()
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the only remained <see cref="C1DockingTabPage"/> must be closed on Close button click.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("FloatingWindowOptions.CloseSingleTab", "Defines whether a single page or the floating window should be closed.")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        public bool CloseSingleTab { get; set; }

        /// <summary>
        /// Gets or sets the border style of the floating window.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("FloatingWindowOptions.FormBorderStyle", "Border style of the floating window.")]
        [DefaultValue(FormBorderStyle.SizableToolWindow)]
        public FormBorderStyle FormBorderStyle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Maximize button is displayed on the title bar of the floating window.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("FloatingWindowOptions.MaximizeBox", "Specifies whether the Maximize button is displayed.")]
        [DefaultValue(false)]
        public bool MaximizeBox { get; set; }

        internal void Reset()
        {
            MaximizeBox = false;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            CloseSingleTab = false;
        }

        /// <summary>
        /// True only when every option equals the value set by Reset.
        /// </summary>
        internal bool IsDefault()
        {
            return !MaximizeBox && !CloseSingleTab && FormBorderStyle == FormBorderStyle.SizableToolWindow;
        }

    }
}
