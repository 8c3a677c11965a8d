using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.ExpressionEditor.Localization;

namespace C1.Win.ExpressionEditor.UI
{
    /// <summary>
    /// Defines a style of the description pane of the <see cref="ExpressionEditorPanelTheme"/>.
    /// </summary>
    public class DescriptionStyle : BasePropStyle
    {
        internal DescriptionStyle()
        {
            ForeColor = Color.Black;
        }

        /// <summary>
        /// Gets or sets the color used to paint the text.
        /// </summary>
        [C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color ForeColor
        {
            get { return (Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }

        internal bool ShouldSerializeForeColor() { return !IsDefaultProperty("ForeColor"); }
        internal void ResetForeColor() { ResetProperty("ForeColor", Color.Black); }
    }

    /// <summary>
    /// Defines a style of the operator button row of the <see cref="ExpressionEditorPanelTheme"/>.
    /// </summary>
    public class ButtonPanelStyle : BasePropStyle
    {
        internal ButtonPanelStyle()
        {
            HorizontalAlignment = C1.Framework.Alignment.Near;
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the buttons in the row.
        /// </summary>
        [C1Description("Style.HorizontalAlignment", "Gets or sets the horizontal alignment of the content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual C1.Framework.Alignment HorizontalAlignment
        {
            get { return (C1.Framework.Alignment)GetProperty("HorizontalAlignment"); }
            set { SetProperty(value, "HorizontalAlignment"); }
        }

        internal bool ShouldSerializeHorizontalAlignment() { return !IsDefaultProperty("HorizontalAlignment"); }
        internal void ResetHorizontalAlignment() { ResetProperty("HorizontalAlignment", C1.Framework.Alignment.Near); }
    }
}
