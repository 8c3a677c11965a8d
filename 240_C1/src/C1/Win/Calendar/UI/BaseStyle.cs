using System.Drawing;
using C1.Win.Calendar.Localization;
using C1.Win.Themes;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Contains base theme style for all elements.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class BaseStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// The constructors are internal, so only this assembly can derive concrete styles from
        /// this type.
        /// </summary>
        internal BaseStyle()
        {
        }

        internal BaseStyle(string name) : base(name)
        {
        }

        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [C1Description("BaseStyle.Padding",
            "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Framework.Thickness Padding
        {
            get { return (Framework.Thickness)GetProperty(nameof(Padding)); }
            set { SetProperty(value, nameof(Padding)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializePadding()
        {
            return !IsDefaultProperty(nameof(Padding));
        }

        [DoNotObfuscate]
        internal void ResetPadding()
        {
            // Reset clears padding to an empty thickness.
            ResetProperty(nameof(Padding), Framework.Thickness.Empty);
        }

        /// <summary>
        /// Gets or sets the thickness of the margins around the element.
        /// </summary>
        [C1Description("BaseStyle.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Framework.Thickness Margins
        {
            get { return (Framework.Thickness)GetProperty(nameof(Margins)); }
            set { SetProperty(value, nameof(Margins)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty(nameof(Margins));
        }

        [DoNotObfuscate]
        internal void ResetMargins()
        {
            ResetProperty(nameof(Margins), Framework.Thickness.Empty);
        }

        /// <summary>
        /// Gets or sets the <see cref="Color"/> used to paint the background.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("BaseStyle.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        public virtual Color BackColor
        {
            // When a brush provider is set, its back color overrides the stored value.
            get
            {
                if (BackBrushProvider != null)
                    return BackBrushProvider.BackColor;
                return (Color)GetProperty(nameof(BackColor));
            }
            set
            {
                // Setting an explicit color drops the brush provider first. Otherwise the getter
                // would keep returning the provider's color and the new value would never be seen.
                BackBrushProvider = null;
                SetProperty(value, nameof(BackColor));
            }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty(nameof(BackColor));
        }

        [DoNotObfuscate]
        internal void ResetBackColor()
        {
            // The reset default is white. A stored color that differs from it is serialized.
            ResetProperty(nameof(BackColor), Color.White);
        }

        /// <summary>
        /// Gets or sets the thickness of the border around the element.
        /// </summary>
        /// <value>
        /// A <see cref="Thickness"/> value that specifies the border thickness.
        /// </value>
        [C1Description("BaseStyle.Border", "Gets or sets the thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Framework.Thickness Border
        {
            get { return (Framework.Thickness)GetProperty(nameof(Border)); }
            set { SetProperty(value, nameof(Border)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeBorder()
        {
            return !IsDefaultProperty(nameof(Border));
        }

        [DoNotObfuscate]
        internal void ResetBorder()
        {
            // Reset means no border.
            ResetProperty(nameof(Border), Framework.Thickness.Empty);
        }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        [Description("Gets or sets the border color.")]
        [C1Description("BaseStyle.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color BorderColor
        {
            get { return (Color)GetProperty(nameof(BorderColor)); }
            set { SetProperty(value, nameof(BorderColor)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty(nameof(BorderColor));
        }

        [DoNotObfuscate]
        internal void ResetBorderColor()
        {
            // The border color defaults to black, though it has no visible effect while Border is
            // empty.
            ResetProperty(nameof(BorderColor), Color.Black);
        }

        /// <summary>
        /// Gets or sets how elements should be aligned in the horizontal direction.
        /// </summary>
        /// <value>
        /// Alignment value in the horizontal direction.
        /// </value>
        [C1Description("BaseStyle.HorizontalAlignment", "Gets or sets how elements should be aligned in the horizontal direction.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Framework.Alignment HorizontalAlignment
        {
            get { return (Framework.Alignment)GetProperty(nameof(HorizontalAlignment)); }
            set { SetProperty(value, nameof(HorizontalAlignment)); }
        }

        /// <summary>
        /// Horizontal alignment's serialize and reset members are virtual so a derived style can
        /// supply a different default.
        /// </summary>
        [DoNotObfuscate]
        internal virtual bool ShouldSerializeHorizontalAlignment()
        {
            return !IsDefaultProperty(nameof(HorizontalAlignment));
        }

        [DoNotObfuscate]
        internal virtual void ResetHorizontalAlignment()
        {
            // Both alignments reset to Center. ShouldSerialize compares against the stored
            // default, so the two must stay in agreement.
            ResetProperty(nameof(HorizontalAlignment), Framework.Alignment.Center);
        }

        /// <summary>
        /// Gets or sets how elements should be aligned in the vertical direction.
        /// </summary>
        /// <value>
        /// Alignment value in the vertical direction.
        /// </value>
        [C1Description("BaseStyle.VerticalAlignment", "Gets or sets how elements should be aligned in the vertical direction.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Framework.Alignment VerticalAlignment
        {
            get { return (Framework.Alignment)GetProperty(nameof(VerticalAlignment)); }
            set { SetProperty(value, nameof(VerticalAlignment)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeVerticalAlignment()
        {
            return !IsDefaultProperty(nameof(VerticalAlignment));
        }

        [DoNotObfuscate]
        internal void ResetVerticalAlignment()
        {
            ResetProperty(nameof(VerticalAlignment), Framework.Alignment.Center);
        }
    }
}
